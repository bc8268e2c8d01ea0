/*
 * Moves to the target's x and z at height 2 when enabled, then turns speed degrees every frame.
 */
using UnityEngine;

public partial class CameraOrbit : MonoBehaviour
{
    public float speed = 0.1f;
    public Transform lookAtPoint;

    private void OnEnable()
    {
        transform.position = new Vector3(lookAtPoint.position.x, 2, lookAtPoint.position.z);
    }

    void Update()
    {
        transform.Rotate(Vector3.up, speed);
    }
}
