/*
 * Holds renderer and collider references; Activate and Deactivate do nothing.
 */
using UnityEngine;

public class PhantomScript : MonoBehaviour
{
    public MeshRenderer[] renderers;
    public Collider collider;

    public void Activate()
    {
    }

    public void Deactivate()
    {
    }
}
