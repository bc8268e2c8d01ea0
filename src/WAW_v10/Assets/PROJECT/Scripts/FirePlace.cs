using UnityEngine;

public class FirePlace : MonoBehaviour
{
    public bool gotWood;
    public bool gotFood;
    public bool gotFat;
    public int foodType;
    public float timer;

    public SaveLoadManager slManager;

    // Interactions passes the held item's id: 1 is wood, 15/17 raw food.
    public void SetFood(int t)
    {
        if (t == 1)
            gotWood = true;
        else if (t != 0)
        {
            foodType = t;
            gotFood = true;
        }
    }

    public void FoodTaken()
    {
        gotFood = false;
        foodType = 0;
        timer = 0;
    }
}
