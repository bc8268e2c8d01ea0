using UnityEngine;
using System.Collections;
public class CoconutReady : MonoBehaviour
{
	/// <summary>
	/// rigidbody
	/// </summary>
	public Rigidbody rb;
	/// <summary>
	/// flag to know, that coconut is completed
	/// </summary>
	private bool velChck = false;
	/// <summary>
	/// start coroutine
	/// </summary>
	void Start ()
	{
		StartCoroutine (Wait ());
	}
	/// <summary>
	/// to wait some time after coconut creation
	/// </summary>
	/// <returns>The wait.</returns>
	IEnumerator Wait ()
	{
		// Without this delay a body still at rest right after creation would be frozen before
		// physics moves it.
		yield return new WaitForSeconds (0.5f);
		velChck = true;
	}
	/// <summary>
	/// if coconut's complete and less move than 0.01, than set kinematic to true, and not use physics anymore
	/// </summary>
	void FixedUpdate ()
	{
		if (velChck)
			if (rb.velocity.magnitude <= 0.01f) {
				// Cleared so kinematic is switched only once.
				velChck = false;
				rb.isKinematic = true;
			}
	}
}
