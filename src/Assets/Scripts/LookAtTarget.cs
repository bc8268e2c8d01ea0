using UnityEngine;

public partial class LookAtTarget : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Re-aims every frame, so the object keeps facing a moving target.
		transform.LookAt (target);
	}
}
