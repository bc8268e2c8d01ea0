/*
 * Bobs and tilts an object on the waves each frame. Two sine samples taken one unit apart along x,
 * from the start position and WeatherMaster.ioTime, give the height as their average. The roll
 * about z is the arcsine of their difference, turned into degrees.
 */
using UnityEngine;

public class WaveObjectMover : MonoBehaviour
{
    Vector3 thisPosition;
    Vector3 thisRotation;
    float h1, h2;

    void Start()
    {
        thisPosition = transform.position;
        thisRotation = transform.eulerAngles;
    }

    void Update()
    {
        h1 = Mathf.Sin(thisPosition.x - 1 + (WeatherMaster.ioTime * 4)) * .2f * WeatherMaster.WaveHeightMultiplyer;
        h2 = Mathf.Sin(thisPosition.x + (WeatherMaster.ioTime * 4)) * .2f * WeatherMaster.WaveHeightMultiplyer;

        transform.position = new Vector3(transform.position.x, thisPosition.y + (h1 + h2) * 0.5f, transform.position.z);
        transform.eulerAngles = thisRotation + new Vector3(0, 0, 57.29578f * Mathf.Asin((h2 - h1) / 1f));
    }
}
