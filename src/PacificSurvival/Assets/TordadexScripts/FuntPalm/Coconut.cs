/*
 * Grows a coconut on a palm by scaling it in small steps. When it reaches maxSize, it spawns the
 * coconut prefab under parent and resets its size. Begingrow resumes a partly grown coconut at
 * once; otherwise it resets it and first waits a random 1–59 seconds. Growth pauses while
 * WeatherMaster.pause is set or the PalmBox is not wet.
 */
using System.Collections;
using UnityEngine;


public partial class Coconut : MonoBehaviour
{
    public float maxSize = 0.03f;
    public float growTime = 60;
    public float currSize;
    public int waitTimer;
    float t;

    public WeatherMaster wm;
    public PalmBox pb;
    public GameObject coconut;
    public Transform parent;

    public bool grow;

    void Awake()
    {
        wm = GameObject.Find("WeatherMaster").GetComponent<WeatherMaster>();
        // The PalmBox is looked up on the grandparent, so the coconut must sit two levels below
        // it.
        pb = transform.parent.parent.GetComponent<PalmBox>();
    }

    void Start() => transform.localScale = new Vector3(currSize, currSize, currSize);


    IEnumerator Grow()
    {
        while (currSize < maxSize)
        {
            while (WeatherMaster.pause || !pb.wet)
            {
                yield return 0;
            }

            // Grows 0.00001 every half real second. From 0.001 to 0.03 that is about 2900 steps,
            // roughly 1450 seconds not counting pauses.
            currSize += 0.00001f;
            transform.localScale = new Vector3(currSize, currSize, currSize);
            yield return new WaitForSecondsRealtime(0.5f);
        }
      
            // localScale is not updated here, so the model stays at full size until Begingrow's
            // reset branch rescales it.
            currSize = 0.001f;
            GameObject coc = Instantiate(coconut);

            coc.transform.position = transform.position;
            coc.transform.rotation = transform.rotation;
            coc.transform.parent = parent;

            grow = false;
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(waitTimer);
        StartCoroutine(Grow());
    }

    public void Begingrow()
    {
        // A partly grown coconut skips the random wait, and nothing new starts while grow is
        // already true.
        if (currSize > 0.001f && currSize < maxSize)
        {
            if (!grow)
            {
                grow = true;
                StartCoroutine(Grow());
            }

            return;
        }

        t = 0;
        currSize = 0.001f;
        transform.localScale = new Vector3(currSize, currSize, currSize);

        // The integer Range excludes the upper bound, so the wait is 1–59 seconds.
        waitTimer = Random.Range(1, 60);

        if (!grow)
        {
            grow = true;
            StartCoroutine(Wait());  
        }
    }
}
