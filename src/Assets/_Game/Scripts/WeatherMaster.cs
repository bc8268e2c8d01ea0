/*
 * Runs a 24-hour day cycle and the weather, and pushes the results to global shader values, the
 * sun light, the fog and the main camera background. Update advances cycle unless the static pause
 * is set and calls NextDay when the hour wraps to midnight. At the hours NextDay chose, it starts
 * RainStart or RainEnd; the rest of the time it drifts cloudiness toward a random target.
 * Cloudiness sets the wind speed, the wave height and how gray the sky looks, and cycle picks the
 * two ColorsPack entries to blend. The static fields, along with rainy and cloudiness, are what
 * other scripts such as PalmBox read.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public partial class WeatherMaster : MonoBehaviour {

	#region "Parameters"
	/// <summary>
	/// Hour of the day, wrapped into 0–24 by Mathf.Repeat; values below 0.01 trigger NextDay.
	/// </summary>
	[Range(0f, 24f)]
	public float cycle = 12f;
	[Range(0f, 1f)]
	public float west = 0.5f;
	[Range(0f, 1f)]
	public float cloudiness = 0.5f;
	public Color highStormFactor;
	public Color lowStormFactor;
	[Range(0f, 1f)]
	public float windSpeed = 0.5f;
	[Range(0f, 1f)]
	public float waveHeightMultiplyer = 1f;
	/// <summary>
	/// Overwritten by Update: 0.5 at night and 0.25 by day, so an hour lasts 48 s or 96 s. At
	/// exactly 5 or 18 the previous value stays.
	/// </summary>
	public float hourInSeconds = 1f;
	public bool timeLapse;
	public bool randomizeCloudiness;
	/// <summary>
	/// Latch that makes NextDay fire once per wrap: it is cleared below 0.01 and re-armed above
	/// 0.1.
	/// </summary>
	private bool doOnce = true;
	/// <summary>
	/// Records that drift was on when pause began, so the drift resumes afterwards.
	/// </summary>
	private bool resumeCloudiness = true;
	public static float WindSpeed;
	public static float WaveHeightMultiplyer;
	/// <summary>
	/// Wind-scaled time that feeds _IOTime.
	/// </summary>
	public static float ioTime;
	public Light sun;
	public Transform sunTransform;
	private float currentCloudinessTime;
	private float nextCloudinessTime;
	private float currentCloudiness;
	private float nextCloudiness;
	private float randomCloudinessTime;
	public Text daystext;
	public int days;
	public bool rain;
	public bool rainy;
	public int rainStart;
	public int rainEnd;
	public GameObject rainChar_1;
	public GameObject rainPause;
	public GameObject splashChar;
	public GameObject splashPause;
	public SaveLoadManager slManager;
	/// <summary>
	/// Shared pause flag; Pause keeps isPause in step with it.
	/// </summary>
	public static bool pause;
	public bool isPause;
	public Color tempColorHigh;
	public Color tempColorLow;
	[System.Serializable]
	public struct ColorsPack {
		public Color highGradientColor;
		public Color lowGradientColor;
		public Color sunHaloColor;
		public Color sunColor;
	}
	/// <summary>
	/// Six packs; Update blends pack n into pack n+1, and pack 5 wraps to pack 0.
	/// </summary>
	public ColorsPack[] colors = new ColorsPack[6];
	#endregion
	#region "Mono"
	void Start () {

		daystext.text = "" + days;
		sunTransform = sun.transform;
		isPause = pause;
	}
	public void Pause(bool value)
	{
		pause = value;
		isPause = pause;
	}
	/// <summary>
	/// Coroutine for rain beginning
	/// </summary>
	/// <returns>The start.</returns>
	IEnumerator RainStart () {
		// Raises cloudiness by 0.004 every 0.1 s, so going from 0.5 to 0.9 takes about 10 s. It
		// stops early if rain is cleared. With t=(cloudiness-0.7)/0.2, a cloudiness of 0.8 gives
		// t=0.5: rain size 0.15, speed (-0.75,-2), splash speed 3.5 and splash size 0.2.
		while (cloudiness < 0.9f && rain) {
			cloudiness = Mathf.MoveTowards (cloudiness, 0.9f, 0.1f / 25);
			currentCloudiness = cloudiness;
			if (cloudiness > 0.7f) {
				rainChar_1.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.05f + (cloudiness - 0.7f) / 0.2f * 0.2f);
				rainChar_1.GetComponent<MeshRenderer> ().material.SetVector ("_Speed", new Vector4 ((cloudiness - 0.7f) / 0.2f * -1.5f, -1f + (cloudiness - 0.7f) / 0.2f * -2f, 0f, 0f));
				rainPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.05f + (cloudiness - 0.7f) / 0.2f * 0.2f);
				rainPause.GetComponent<MeshRenderer> ().material.SetVector ("_Speed", new Vector4 ((cloudiness - 0.7f) / 0.2f * -1.5f, -1f + (cloudiness - 0.7f) / 0.2f * -2f, 0f, 0f));

				splashChar.GetComponent<MeshRenderer> ().material.SetFloat ("_Speed", 2f + (cloudiness - 0.7f) / 0.2f * 3f);
				splashChar.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.1f + (cloudiness - 0.7f) / 0.2f * 0.2f);

				splashPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Speed", 2f + (cloudiness - 0.7f) / 0.2f * 3f);
				splashPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.1f + (cloudiness - 0.7f) / 0.2f * 0.2f);
			}

			// A pause holds cloudiness where it is.
			while (pause) {
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	/// <summary>
	/// Coroutine to end rain
	/// </summary>
	/// <returns>The end.</returns>
	IEnumerator RainEnd () {
		// Lowers cloudiness by about 0.00286 per step, so going from 0.9 to 0.2 takes about 245
		// steps, roughly 25 s. Shader values change only while cloudiness is above 0.7.
		while (cloudiness > 0.2f) {
			cloudiness = Mathf.MoveTowards (cloudiness, 0.2f, 0.1f / 35);
			currentCloudiness = cloudiness;
			if (cloudiness > 0.7f) {
				rainChar_1.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.05f + (cloudiness - 0.7f) / 0.2f * 0.2f);
				rainChar_1.GetComponent<MeshRenderer> ().material.SetVector ("_Speed", new Vector4 ((cloudiness - 0.7f) / 0.2f * -1.5f, -1f + (cloudiness - 0.7f) / 0.2f * -2f, 0f, 0f));
				rainPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.05f + (cloudiness - 0.7f) / 0.2f * 0.2f);
				rainPause.GetComponent<MeshRenderer> ().material.SetVector ("_Speed", new Vector4 ((cloudiness - 0.7f) / 0.2f * -1.5f, -1f + (cloudiness - 0.7f) / 0.2f * -2f, 0f, 0f));

				splashChar.GetComponent<MeshRenderer> ().material.SetFloat ("_Speed", 2f + (cloudiness - 0.7f) / 0.2f * 3f);
				splashChar.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.1f + (cloudiness - 0.7f) / 0.2f * 0.2f);

				splashPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Speed", 2f + (cloudiness - 0.7f) / 0.2f * 3f);
				splashPause.GetComponent<MeshRenderer> ().material.SetFloat ("_Size", 0.1f + (cloudiness - 0.7f) / 0.2f * 0.2f);
			}
			while (pause) {
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Counts the day, saves character stats, bumps the persisted TotalDays and reports both as
	/// analytics events. Names are zero-padded, so day 7 becomes "Days0007".
	/// </summary>
	public void NextDay () {
		days += 1;
		slManager.SaveCharStats ();
		int totDays = PlayerPrefs.GetInt ("TotalDays");
		totDays += 1;
		PlayerPrefs.SetInt ("TotalDays", totDays);
		AppMetrica.Instance.ReportEvent ("Days", new System.Collections.Generic.Dictionary<string, object>{
			{ "Days"+days.ToString("D4"), string.Empty }
		});
		AppMetrica.Instance.ReportEvent ("TotalDays", new System.Collections.Generic.Dictionary<string, object>{
			{ "TotalDays"+totDays.ToString("D4"), string.Empty }
		});
		daystext.text = "" + days;
		nextCloudiness = Random.Range (0.1f, 0.5f);
		// The integer Range(1,4) yields 1, 2 or 3, so rain has a one-in-three chance from day 3
		// on.
		rain = days > 2 && Random.Range (1, 4) == 1;
		if (rain) {
			// The start hour is 3–18 and the end is 2 to 22; for example, a start of 18 gives an
			// end of 20–22.
			rainStart = Random.Range (3, 19);
			rainEnd = Random.Range (rainStart + 2, 23);
		}
	}
	void Update () {
		if (cycle > 18 || cycle < 5)
			hourInSeconds = 0.5f;
		if (cycle > 5 && cycle < 18)
			hourInSeconds = 0.25f;
		if (cycle < 0.01f && doOnce) {
			doOnce = false;
			NextDay ();
		}
		if (cycle > 0.1f)
			doOnce = true;
		if (pause) {
			if (randomizeCloudiness) {
				randomizeCloudiness = false;
				resumeCloudiness = true;
			}
		} else {
			// Adds hourInSeconds/24 hours per second; for example, 0.25/24 means one hour takes 96
			// s.
			cycle = Mathf.Repeat (cycle + Time.deltaTime * (hourInSeconds / 24), 24f);
			if (resumeCloudiness) {
				randomizeCloudiness = true;
				resumeCloudiness = false;
			}
		}
		// rainy stops the coroutine from restarting, and turning off drift stops it from fighting
		// RainStart.
		if (days > 2 && rain && !rainy && cycle >= rainStart) {
			rainy = true;
			randomizeCloudiness = false;
			StartCoroutine (RainStart ());
		}
		// Rain meshes appear once rainy and above 0.7, and hide again when cloudiness drops below
		// 0.7.
		if (rainChar_1.activeInHierarchy == false && rainy && cloudiness > 0.7f) {
			rainChar_1.SetActive (true);
			splashChar.SetActive (true);
			rainPause.SetActive (true);
			splashPause.SetActive (true);
		} else if (rainChar_1.activeInHierarchy == true && cloudiness < 0.7f) {
			rainChar_1.SetActive (false);
			splashChar.SetActive (false);
			rainPause.SetActive (false);
			splashPause.SetActive (false);
		}
		// Clearing rain keeps the same day's rain from restarting.
		if (rainy && cycle >= rainEnd) {
			rain = false;
			rainy = false;
			StartCoroutine (RainEnd ());
		}
		// When the sky has cleared to 0.2 after rain, drift resumes toward a new target.
		if (!rain && cloudiness <= 0.2f && !randomizeCloudiness) {
			nextCloudiness = Random.Range (0.1f, 0.5f);
			randomizeCloudiness = true;
		}
		// MoveTowards lands exactly on its target, so exact equality means the target was reached.
		if (cloudiness == nextCloudiness)
			nextCloudiness = Random.Range (0.1f, 0.5f);
		// Wind is cloudiness + 0.1 with a floor of 0.5, and waves are wind − 0.3 clamped to
		// 0.1–0.7. Cloudiness 0.9 gives 1.0 and 0.7; cloudiness 0.2 gives 0.5 and 0.2.
		windSpeed = cloudiness + 0.1f;
		if (windSpeed < 0.5f)
			windSpeed = 0.5f;
		waveHeightMultiplyer = windSpeed - 0.3f;
		waveHeightMultiplyer = Mathf.Clamp (waveHeightMultiplyer, 0.1f, 0.7f);
		WindSpeed = windSpeed;
		WaveHeightMultiplyer = waveHeightMultiplyer;

		ioTime += Time.deltaTime * windSpeed * (timeLapse ? (1f + hourInSeconds) : 1f);
		if (randomizeCloudiness)
			cloudiness = Mathf.MoveTowards (cloudiness, nextCloudiness, Time.deltaTime / 250);
		if (sunTransform == null)
			sunTransform = sun.transform;
		// Pitch is (cycle/24+0.25)*360 wrapped at 180: hour 6 gives 0 and hour 9 gives 45. Yaw
		// comes from west.
		sunTransform.eulerAngles = new Vector3 (Mathf.Repeat ((cycle / 24f + 0.25f) * 360f, 180f), west * 360f, 0f);
		int currentPack = 0;
		float lerpWeight = 0f;
		bool lerpMorning = false;
		// Pack 0 holds until 3, then blends toward 1 until 5.5. Dawn (5.5–6.5) goes from 1 to 2,
		// then 2 to 3 until 9, and pack 3 holds until 15. It then blends 3 to 4, dusk (17.5–18.5)
		// goes from 4 to 5, 5 blends back to 0 by 21, and pack 0 holds.
		if(cycle < 3){
			currentPack = 0;
			lerpWeight = 0f;
		}else if (cycle < 5.5f) {
			currentPack = 0;
			lerpWeight = (cycle - 3f) / 2.5f;
		}else if (cycle < 6.5f) {
			currentPack = 1;
			lerpWeight = cycle - 5.5f;
			lerpMorning = true;
		}else if (cycle < 9) {
			currentPack = 2;
			lerpWeight = (cycle - 6.5f) / 2.5f;
		}else if (cycle < 12) {
			currentPack = 3;
			lerpWeight = 0f;
		}else if (cycle < 15) {
			currentPack = 3;
			lerpWeight = 0f;
		}else if (cycle < 17.5f) {
			currentPack = 3;
			lerpWeight = (cycle-15f)/2.5f;
		}else if (cycle < 18.5f) {
			currentPack = 4;
			lerpWeight = cycle-17.5f;
			lerpMorning = true;
		}else if (cycle < 21f) {
			currentPack = 5;
			lerpWeight = (cycle-18.5f)/2.5f;
		}else if (cycle < 24f) {
			currentPack = 0;
			lerpWeight = 0f;
		}
		int nextPack = ((currentPack >= 5) ? 0 : currentPack+1);
		Vector4 lerpedSunColor = Vector4.Lerp (colors [currentPack].sunColor, colors [nextPack].sunColor, lerpWeight);
		Shader.SetGlobalColor ("_SunColor", lerpedSunColor);
		Color lerpedHighGradientColor = Vector4.Lerp (colors [currentPack].highGradientColor, colors [nextPack].highGradientColor, lerpWeight);
		Color lerpedLowGradientColor = Vector4.Lerp (colors [currentPack].lowGradientColor, colors [nextPack].lowGradientColor, lerpWeight);
		// Fully desaturated copy of the sky color, used to gray the sky under clouds.
		Color gray = lerpedHighGradientColor;
		Vector3 hsv;
		Color.RGBToHSV (gray, out hsv.x, out hsv.y, out hsv.z);
		hsv.y = 0f;
		gray = Color.HSVToRGB (hsv.x, hsv.y, hsv.z);
		// Weight (1.2c−0.2)*2, clamped by Lerp: cloudiness 0.5 gives 0.8, 0.58 and above is fully
		// gray, and 1/6 and below gives none.
		lerpedHighGradientColor = Vector4.Lerp (lerpedHighGradientColor, gray, (cloudiness*1.2f-0.2f)*2);
		lerpedLowGradientColor = Vector4.Lerp (lerpedLowGradientColor, gray, (cloudiness * 1.2f - 0.2f)*2);
		sun.color = Vector4.Lerp (lerpedSunColor, gray, cloudiness);
		// Intensity comes from the blended sun color's alpha.
		sun.intensity = lerpedSunColor.w;
		// Storm tint applies only while drift is off, which covers the rain phases. It scales with
		// (c−0.2)/0.7, so 0.9 gives the full tint.
		if (!randomizeCloudiness && cloudiness > 0.2f && cloudiness <= 0.9f) {
			lerpedHighGradientColor = Color.Lerp (lerpedHighGradientColor, lerpedHighGradientColor*highStormFactor,(cloudiness - 0.2f) / 0.7f);
			lerpedLowGradientColor = Color.Lerp (lerpedLowGradientColor, lerpedLowGradientColor*lowStormFactor,(cloudiness - 0.2f) / 0.7f);
		}
		Shader.SetGlobalColor ("_HighGradientColor",lerpedHighGradientColor);
		Shader.SetGlobalColor ("_LowGradientColor",lerpedLowGradientColor);
		Shader.SetGlobalFloat ("_Cloudiness", cloudiness);
		Shader.SetGlobalFloat ("_IOTime", ioTime);
		Shader.SetGlobalFloat ("_WindSpeed", WindSpeed);
		Shader.SetGlobalFloat ("_WaveHeightMultiplyer", WaveHeightMultiplyer);
		// |2w−1| dips from 1 to 0 at 6:00 or 18:00 and back to 1; at all other hours it is 1.
		if (lerpMorning)
			Shader.SetGlobalFloat ("_LerpMorning",Mathf.Abs(lerpWeight*2-1));
		else
			Shader.SetGlobalFloat ("_LerpMorning", 1f);
		RenderSettings.fogColor = lerpedLowGradientColor;
		RenderSettings.fog = true;
		if (Camera.main)
			Camera.main.backgroundColor = lerpedLowGradientColor;

		// _NIGHT is on at 6 and 18 themselves and at every hour outside them.
		if (cycle > 6f && cycle < 18)
			Shader.DisableKeyword ("_NIGHT");
		else
			Shader.EnableKeyword ("_NIGHT");
	}
	#endregion
}
