/*
 * At start, sets a 30 fps target and, off iPad, caps resolution to 1280 wide while keeping the
 * aspect ratio.
 */
using UnityEngine;

public class InitCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CheckResolution ();
	}

	void CheckResolution(){
		if (!SystemInfo.deviceModel.Contains ("iPad")) {
			if (Screen.width > 1280 || Screen.height > 720) {
				// 1920x1080 becomes 1280x720.
				float ratio = 1280f / Screen.width;
				Screen.SetResolution (1280, Mathf.RoundToInt(ratio * Screen.height), true);
			}
		}
		Application.targetFrameRate = 30;
	}
}
