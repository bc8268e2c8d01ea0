/*
 * Runs support checks on every object tagged Ceil and named Ceil(Clone). Once checkNow is set,
 * CheckNow runs one pass per frame and re-arms itself, and Update stops it after three passes;
 * with no tagged objects only a single pass runs.
 */
using UnityEngine;

public class CheckSupports : MonoBehaviour {

    public bool checkNow;
    public int numOfChecks;

    public bool runInEditMode;

    // Update is called once per frame
    void Update () {
        if(numOfChecks == 3)
        {
            numOfChecks = 0;
            checkNow = false;
        }
        if (checkNow) CheckNow();
    }

    public void CheckNow()
    {
        checkNow = false;
        GameObject[] floors = GameObject.FindGameObjectsWithTag("Ceil");
        foreach(GameObject floor in floors)
        {
            if (floor && floor.name == "Ceil(Clone)")
                floor.GetComponent<Floor>().CheckSupport();
            if(floor == floors[floors.Length-1])
            {
                numOfChecks++;
                checkNow = true;
            }
        }
        
    }
}
