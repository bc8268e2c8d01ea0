using System.Collections;
using UnityEngine;

public class WaterMaker : MonoBehaviour
{
    public bool gotWood;
    public bool gotWater;
    public bool gotCup;
    public int cupCond;
    public bool ready;
    public float timer;
    public float boilTime = 60;
    public GameObject wood;
    public GameObject water;
    public GameObject cup;
    public GameObject fire;

    bool boiling;

    // Shows what it holds (the tutorial waits for the cup and the wood); with water too it boils the water into the cup.
    public void SetStuff()
    {
        wood.SetActive(gotWood);
        water.SetActive(gotWater);
        cup.SetActive(gotCup || ready);

        if (gotWood && gotCup)
            if (TutorialManager.waterMaker)
                TutorialManager.waterMaker = false;

        if (gotWood && gotWater && gotCup && !ready && !boiling)
            StartCoroutine(Boil());
    }

    IEnumerator Boil()
    {
        boiling = true;
        fire.SetActive(true);
        if (TutorialManager.watermakerFire)
            TutorialManager.watermakerFire = false;
        if (timer <= 0)
            timer = boilTime;

        while (timer > 0)
        {
            while (WeatherMaster.pause)
                yield return null;
            timer -= 1;
            yield return new WaitForSeconds(1);
        }

        //the cup of fresh water waits to be taken
        gotWood = false;
        gotWater = false;
        gotCup = false;
        ready = true;
        boiling = false;
        fire.SetActive(false);
        if (TutorialManager.fire)
            TutorialManager.fire = false;
        SetStuff();
    }
}
