/*
 * Swings a door transform between a closed yaw of 0 degrees and an open yaw of 105 degrees. Action
 * picks the direction from the closed flag, and Update eases the angle each frame until it snaps
 * within one degree of the target.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;


public partial class Door : MonoBehaviour
{
    /// <summary>
    /// This flips as soon as a swing starts, not when it ends, so calling Action mid-swing reverses
    /// the direction.
    /// </summary>
    public bool closed;
    public Transform door;

    bool open;
    bool close;

    void Update()
    {
        if (open)
        {
            closed = false;
            door.localEulerAngles = Vector3.Lerp(door.localEulerAngles, new Vector3(door.localEulerAngles.x, 105, door.localEulerAngles.z), Time.deltaTime * 2);
        }
        if (close)
        {
            closed = true;
            door.localEulerAngles = Vector3.Lerp(door.localEulerAngles, new Vector3(door.localEulerAngles.x, 0, door.localEulerAngles.z), Time.deltaTime * 2);
        }
        if (open) {
            // Lerp only approaches its target, so reaching 104 snaps the door to exactly 105 and
            // ends the swing.
            if (door.localEulerAngles.y >= 104) {
                door.localEulerAngles = new Vector3(door.localEulerAngles.x, 105, door.localEulerAngles.z);
                open = false;
            }
        }
        if (close) {
            if (door.localEulerAngles.y <= 1) {
                door.localEulerAngles = new Vector3(door.localEulerAngles.x, 0, door.localEulerAngles.z);
                close = false;
            }
        }
    }

    public void Action()
    {
        if (closed)
        {
            open = true;
            close = false;
        }
        else
        {
            close = true;
            open = false;
        }
    }
}
