using UnityEngine;

public class CamCullingMatrix : MonoBehaviour
{
	public Camera _camera;

	/// <summary>
	/// This function is called just before any of the
	/// camera's rendering methods are called.
	/// </summary>
	public void OnPreCull()
	{
		// Resetting first keeps the halving from compounding every frame.
		_camera.ResetCullingMatrix();
		var m = _camera.cullingMatrix;

		// Halving the x and y rows culls as if the view were twice as wide and tall, so objects
		// just off screen still render.
		m.SetRow(0, m.GetRow(0) * 0.5f);
		m.SetRow(1, m.GetRow(1) * 0.5f);

		_camera.cullingMatrix = m;
	}
}
