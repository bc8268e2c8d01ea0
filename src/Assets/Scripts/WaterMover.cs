/*
 * Makes this object follow a character on X and Z in whole units while keeping its own height. It
 * moves only when the truncated position changes.
 */
using UnityEngine;

public partial class WaterMover : MonoBehaviour
{
    public Transform charTrans;
    public Vector3 prevCharPos;
    public Vector3 currCharPos;

    // Use this for initialization
    void Start()
    {
        prevCharPos = new Vector3((int)charTrans.position.x, transform.position.y, (int)charTrans.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        // The int cast truncates toward zero, so x values of 2.7 and -2.7 give 2 and -2.
        currCharPos = new Vector3((int)charTrans.position.x, transform.position.y, (int)charTrans.position.z);

        if (currCharPos != prevCharPos)
        {
            transform.position = currCharPos;
            prevCharPos = currCharPos;
        }

    }
}
