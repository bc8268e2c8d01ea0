/*
 * A component with no behaviour of its own: a public flag and a Pickable reference, both
 * serialized by Unity.
 */
using UnityEngine;

public class ResourceNet : MonoBehaviour
{
    public bool gotProp;
    public Pickable propScript;
}
