using UnityEngine;

public class Floor : MonoBehaviour
{
    public int id;
    public float health = 100f;
    public bool attacked;

    // The shark bites the floor it holds on to (Shark sets attacked) until the floor breaks off the raft.
    void Update()
    {
        if (!attacked)
            return;
        health -= Time.deltaTime * 10f;
        if (health <= 0f)
            SaveLoadManager.Instance.RemoveBuildable(gameObject);
    }

    // A ceiling stays only while something holds it: the same rule CheckFreeSpace uses to place one.
    public void CheckSupport()
    {
        Collider[] cs = Physics.OverlapBox(transform.position, new Vector3(1.01f, 0.05f, 1.01f));
        int column = 0, wall = 0, ceil = 0, door = 0, window = 0;
        foreach (Collider col in cs)
        {
            if (col.gameObject == gameObject)
                continue;
            if (col.name == "Column(Clone)")
                column++;
            if (col.name == "Wall(Clone)")
                wall++;
            if (col.name == "Ceil(Clone)")
                ceil++;
            if (col.name == "Door(Clone)")
                door++;
            if (col.name == "Window(Clone)")
                window++;
        }
        if (column == 0 && wall == 0 && door == 0 && window == 0 && ceil <= 2)
            SaveLoadManager.Instance.RemoveBuildable(gameObject);
    }
}
