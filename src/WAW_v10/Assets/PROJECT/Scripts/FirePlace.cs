/*
 * Cooks raw food over wood. SetFood records what is put in and shows it, and once wood and a raw
 * type are both in, it starts Cook. Cook counts the timer down by one each second, waiting frame
 * by frame while WeatherMaster.pause is set, then uses up the wood. FoodTaken clears the food and
 * the timer but leaves gotWood and gotFat as they are.
 */
using System.Collections;
using UnityEngine;

public class FirePlace : MonoBehaviour
{
    public bool gotWood;
    public bool gotFood;
    public bool gotFat;
    public int foodType;
    public float timer;
    public float cookTime = 30;
    public GameObject wood;
    public GameObject food;
    public GameObject fire;

    public SaveLoadManager slManager;

    /// <summary>
    /// Keeps a second Cook from starting when SetFood is called again mid-cook.
    /// </summary>
    bool cooking;

    // Interactions passes the held item's id: 1 is wood, 15/17 raw food; SaveLoadManager the saved type.
    public void SetFood(int t)
    {
        if (t == 1)
            gotWood = true;
        else if (t != 0)
        {
            foodType = t;
            gotFood = true;
        }

        wood.SetActive(gotWood);
        food.SetActive(gotFood);

        if (gotWood && (foodType == 15 || foodType == 17) && !cooking)
            StartCoroutine(Cook());
    }

    IEnumerator Cook()
    {
        cooking = true;
        fire.SetActive(true);
        // A timer above zero, such as a loaded one, resumes rather than restarting at cookTime.
        if (timer <= 0)
            timer = cookTime;

        while (timer > 0)
        {
            while (WeatherMaster.pause)
                yield return null;
            timer -= 1;
            yield return new WaitForSeconds(1);
        }

        //15 -> 16, 17 -> 18; the wood burns out and leaves fat
        foodType += 1;
        gotWood = false;
        gotFat = true;
        cooking = false;
        fire.SetActive(false);
        wood.SetActive(false);
        if (TutorialManager.firePlace)
            TutorialManager.firePlace = false;
    }

    public void FoodTaken()
    {
        gotFood = false;
        foodType = 0;
        timer = 0;
        food.SetActive(false);
    }
}
