using UnityEngine;

public class WaterMaker : MonoBehaviour
{
    public bool gotWood;
    public bool gotWater;
    public bool gotCup;
    public int cupCond;
    public bool ready;
    public float timer;

    public void SetStuff()
    {
    }
}
