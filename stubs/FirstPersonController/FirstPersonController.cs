// Stand-in for Unity Standard Assets' FirstPersonController (Characters.FirstPerson), as modified by the game:
// walks by the "Horizontal"/"Vertical" axes, turns by "Mouse X" (body yaw) and "Mouse Y" (child camera pitch),
// and keeps onRaft true while a collider on layer "Raft" is just below the player. No gravity or jumping.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public float walkSpeed = 5f;
		public float lookSpeed = 2f;      // degrees per unit of Mouse X/Y

		public bool onRaft;
		public bool lookToCork;
		public bool lookToHook;

		const float raftCheckDistance = 1.5f; // from the player's pivot down past its feet

		Camera cam;

		void Start()
		{
			cam = GetComponentInChildren<Camera>();
		}

		void Update()
		{
			onRaft = Physics.Raycast(transform.position, -Vector3.up, raftCheckDistance, LayerMask.GetMask("Raft"));

			float h = CrossPlatformInputManager.GetAxis("Horizontal");
			float v = CrossPlatformInputManager.GetAxis("Vertical");
			Vector3 move = transform.forward * v + transform.right * h;
			move.y = 0;
			if (move.magnitude > 1)
				move = move.normalized;
			transform.position = transform.position + move * walkSpeed * Time.deltaTime;

			float yaw = CrossPlatformInputManager.GetAxis("Mouse X") * lookSpeed;
			if (yaw != 0)
				transform.Rotate(0, yaw, 0);

			float pitch = CrossPlatformInputManager.GetAxis("Mouse Y") * lookSpeed;
			if (pitch != 0 && cam != null && cam.transform != transform)
			{
				Vector3 e = cam.transform.localEulerAngles;
				float x = e.x > 180 ? e.x - 360 : e.x;
				// Clamped to ±80 degrees; the Standard Assets MouseLook clamps pitch at ±90.
				x = Mathf.Clamp(x - pitch, -80f, 80f);
				cam.transform.localEulerAngles = new Vector3(x, e.y, e.z);
			}
		}
	}
}
