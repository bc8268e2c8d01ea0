/*
 * Declares an empty DeadScreen component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadScreen : MonoBehaviour
{
}
