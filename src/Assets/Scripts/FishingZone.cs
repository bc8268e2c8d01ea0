/*
 * Drives the aiming marker for a cast. While working, FindClosest finds the nearest Raft-tagged
 * object every 0.25 seconds and colours the marker red within 4 units of it, else colorBlue. Check
 * accepts a cast only on a blue marker near the cork; SetCamVector then turns the camera onto the
 * cork, sets the rod's rope length and hides the zone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class FishingZone : MonoBehaviour
{
    public SpriteRenderer sr;
    public Cork corkScript;
    public bool floating = false;
    public bool working = false;
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpsc;
    public Color colorBlue;
    public Transform cam;
    public Transform cork;
    public Transform raft;
    public Vector3 thisPosition;
    public Vector3 thisTransformPosition;

    void OnEnable()
    {
        working = true;
        StartCoroutine(FindClosest());
    }

    public void Enable()
    {
        fpsc.lookToCork = false;
        working = true;
        // Coroutines cannot be started on an inactive object, so the loop is started here only
        // when active; OnEnable starts it otherwise.
        if (gameObject.activeInHierarchy)
            StartCoroutine(FindClosest());
    }

    void OnDisable()
    {
        working = false;
        StopAllCoroutines();
    }

    IEnumerator FindClosest()
    {
        while (working)
        {
            HowFarFromRaft(GameObject.FindGameObjectsWithTag("Raft"));

            if (Distance(transform.position, raft.position) <= 4.0f)
                sr.color = Color.red;
            else
                sr.color = colorBlue;

            yield return new WaitForSeconds(0.25f);
        }
    }

    Transform HowFarFromRaft(GameObject[] rafts)
    {
        // Compares squared distances to skip the square root; with no rafts found, raft keeps its
        // previous value.
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in rafts)
        {
            Vector3 diff = go.transform.position - position;
            float currDistance = diff.sqrMagnitude;
            if (currDistance < distance)
            {
                distance = currDistance;
                raft = go.transform;
            }
        }
        return raft;
    }

    public void Check()
    {
        thisPosition = transform.position;
        thisTransformPosition = thisPosition;

        // A miss stops the search loop and leaves the marker red.
        if (sr.color == colorBlue && Distance(transform.position, cork.position) < 0.9f)
        {
            sr.color = Color.green;
            fpsc.lookToCork = true;
            if (gameObject.activeInHierarchy)
                StartCoroutine(SetCamVector());
        }
        else
        {
            working = false;
            sr.color = Color.red;
            fpsc.lookToCork = false;
        }
    }

    IEnumerator SetCamVector()
    {
        // Runs only while working is false, which FishingRod.Release sets; cam.forward moves
        // toward the cork vector by at most deltaTime per step and stops within 1 degree of it.
        while (!working && cam.forward.normalized != (corkScript.corkPos - cam.position).normalized)
        {
            cam.forward = Vector3.MoveTowards(cam.forward, corkScript.corkPos - cam.position, Time.deltaTime);

            if (Vector3.Angle((corkScript.corkPos - cam.position).normalized, cam.forward.normalized) <= 1.0f)
            {
                corkScript.ropeLength = FishingZone.Distance(corkScript.corkTop.position, corkScript.rodTop.position);
                corkScript.fishRodScript.joint.maxDistance = corkScript.ropeLength;
                fpsc.lookToCork = false;
                fpsc.enabled = false;
                // Deactivating the zone runs OnDisable, which stops this coroutine.
                gameObject.SetActive(false);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 c = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        return Mathf.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z);
    }
}
