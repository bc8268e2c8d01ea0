/*
 * Runs the catch window: a ring that shrinks while the cork stays inside it and grows back when
 * the cork leaves. Once it has shrunk to endSize with the cork inside, the finish button appears
 * and the ring turns green.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class FishCatchZone : MonoBehaviour
{
    public SpriteRenderer sr;
    public Color colorBlue;
    public ActiveItem activeSlot;
    public GameObject bttnFinish;
    public Transform corkPos;
    public Vector3 startSize;
    public Vector3 endSize;
    public Vector3 currSize;
    private bool damage = false;

    public FishCatchZone()
    {
        startSize = new Vector3(3.0f, 3.0f, 3.0f);
        endSize = new Vector3(1.5f, 1.5f, 1.5f);
    }

    void OnEnable()
    {
        // Each enable restarts the window at full size.
        transform.localScale = startSize;
        currSize = transform.localScale;
    }

    void Update()
    {
        // The cork is inside when within half the x scale, e.g. 1.5 units when the scale is 3.
        if (Mathf.Abs(Distance(corkPos.position, transform.position)) <= transform.localScale.x / 2.0f)
        {
            sr.color = colorBlue;

            if (transform.localScale.x > endSize.x)
            {
                // Steps are per frame: 3 down to 1.5 takes about 150 frames, while growing back at
                // 0.0075 takes about 200.
                transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
            }
            else
            {
                if (!bttnFinish.activeInHierarchy)
                    bttnFinish.SetActive(true);

                sr.color = Color.green;
            }

        }
        else
        {
            if (bttnFinish.activeInHierarchy)
                bttnFinish.SetActive(false);
                
            if (transform.localScale.x < startSize.x)
            {
                transform.localScale += new Vector3(0.0075f, 0.0075f, 0.0075f);
            }
            sr.color = Color.red;
        }
    }

    IEnumerator DamageRod()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        damage = false;
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 c = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        return Mathf.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z);
    }
}
