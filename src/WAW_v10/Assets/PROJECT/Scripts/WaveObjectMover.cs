using UnityEngine;

public class WaveObjectMover : MonoBehaviour
{
}
