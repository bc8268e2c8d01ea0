/*
 * Runs one planter box: it shows the dirt, swaps wet and dry dirt materials, drives the palm's
 * grow animation and starts the three coconuts growing once the palm is fully grown. Use is the
 * central switch. When the box is dry it refills the timer and starts RainCheck. RainCheck waits
 * for rain, marks the box wet and calls Use again. When the box is wet and has dirt, Use starts
 * Wetness, which counts down and then marks the box dry and calls Use, so the box keeps cycling
 * between the two states. Creative mode skips all of this and shows a fully grown palm.
 */
using System.Collections;
using UnityEngine;

public partial class PalmBox : MonoBehaviour
{
	/// <summary>
	/// Prefix for every save key, so each box needs its own value; for example, 7 gives
	/// "7_WetTimer".
	/// </summary>
	public int parentId;
	public Coconut nut_1_script;
	public Coconut nut_2_script;
	public Coconut nut_3_script;
	private Animation grow;
	private Coroutine rainCheck;
	private Coroutine wetness;
	public bool gotDirt;
	public bool gotSeeds;
	public bool wet;
	public float wetTimer;
	/// <summary>
	/// Starting value copied into wetTimer when Wetness begins; Use resets it to wetnessTime each
	/// time the box turns dry.
	/// </summary>
	public float newWetTimer;
	public float newAnimTime = 0f;
	/// <summary>
	/// Normalized grow time from 0 to 1; reaching 1 switches from growing the palm to growing the
	/// nuts.
	/// </summary>
	public float currAnimTime = 0f;
	public float animSpeed = 0.25f;
	public float wetnessTime = 60f;
	public Material dirtDry;
	public Material dirtWet;
	public WeatherMaster wm;
	public GameObject dirt;
	public GameObject palm;
	public Animator palmAnim;

	/// <summary>
	/// get components, or turn fully completed palm box in creative mode
	/// </summary>
	void Awake ()
	{
		if (!SaveLoadManager.isCreative) {
			wm = GameObject.Find ("WeatherMaster").GetComponent<WeatherMaster> ();
			palmAnim.speed = animSpeed;
		} else {
			dirt.SetActive (true);
			palm.SetActive (true);
			palmAnim.speed = 0f;
			// Normalized time 1 with speed 0 freezes the palm on its last frame.
			palmAnim.Play ("grow", 0, 1f);
		}
	}
	#region "Data Control"
	/// <summary>
	/// Load palm box state from ES2
	/// </summary>
	public void Load ()
	{
		if (!SaveLoadManager.isCreative) {
			if (ES2.Exists (parentId + "_WetTimer")) {
				newWetTimer = ES2.Load<float> (parentId + "_WetTimer");
				// Nut sizes load only if at least one size key exists; Save writes all three
				// together.
				if (ES2.Exists (parentId + "_Nut_1_Size") || ES2.Exists (parentId + "_Nut_2_Size") || ES2.Exists (parentId + "_Nut_3_Size")) {
					nut_1_script.currSize = ES2.Load<float> (parentId + "_Nut_1_Size");
					nut_2_script.currSize = ES2.Load<float> (parentId + "_Nut_2_Size");
					nut_3_script.currSize = ES2.Load<float> (parentId + "_Nut_3_Size");
				}
			}
			if (newWetTimer <= 0f)
				wet = false;
			// Resumes the animation at the stored normalized time before Use sets its speed.
			palmAnim.Play ("grow", 0, currAnimTime);
			Use ();
		}
	}
	/// <summary>
	/// switch objects for full state and start/stop coroutines
	/// </summary>
	public void Use ()
	{
		if (!SaveLoadManager.isCreative) {
			if (gotDirt) {
				dirt.SetActive (true);
			} else {
				dirt.SetActive (false);
			}
			// Without seeds the palm is rewound to frame 0 and frozen.
			if (!gotSeeds) {
				currAnimTime = 0f;
				palmAnim.Play ("grow", 0, 0f);
				palmAnim.speed = 0f;
			}
			if (!wet) {
				dirt.GetComponent<Renderer> ().material = dirtDry;
				palmAnim.speed = 0f;
				newWetTimer = wetnessTime;
				// Stopping the previous poller first keeps only one RainCheck running.
				if (rainCheck != null)
					StopCoroutine (rainCheck);
				rainCheck = StartCoroutine (RainCheck ());
			} else if (wet && gotDirt) {
				dirt.GetComponent<Renderer> ().material = dirtWet;
				palmAnim.speed = animSpeed;
				if (rainCheck != null)
					StopCoroutine (rainCheck);
				if (wetness != null)
					StopCoroutine (wetness);
				wetness = StartCoroutine (Wetness ());
			}
		} else {
			dirt.SetActive (true);
			palm.SetActive (true);
		}
	}
	#endregion
	/// <summary>
	/// Wetness coroutine for standard mode fot control wetness time and animation speeds
	/// </summary>
	/// <returns>The ness.</returns>
	IEnumerator Wetness ()
	{
		wetTimer = newWetTimer;
		// Each pass subtracts 0.1 after a scaled 0.1 s wait, so a wetnessTime of 60 gives about
		// 600 passes, or roughly 60 s of game time.
		while (wetTimer > -1) {
			// While paused the animation is frozen and the timer does not count down.
			while (WeatherMaster.pause) {
				palmAnim.speed = 0f;
				yield return null;
			}
			if (gotSeeds) {
				if (currAnimTime < 1) {
					palmAnim.speed = animSpeed;
					currAnimTime = palmAnim.GetCurrentAnimatorStateInfo (0).normalizedTime;
				} else {
					// A nonzero speed acts as a one-shot flag: the first pass at the end starts
					// all three nuts and freezes the palm, and later passes only restart nuts
					// whose grow is false.
					if (palmAnim.speed != 0f) {
						nut_1_script.Begingrow ();
						nut_2_script.Begingrow ();
						nut_3_script.Begingrow ();
						palmAnim.speed = 0f;
					}
					if (!nut_1_script.grow)
						nut_1_script.Begingrow ();
					if (!nut_2_script.grow)
						nut_2_script.Begingrow ();
					if (!nut_3_script.grow)
						nut_3_script.Begingrow ();
				}
			}
			// Calling Use with wet cleared turns the dirt dry and restarts RainCheck.
			if (wetTimer <= 0f)
			{
				wet = false;
				Use ();
				yield break;
			}
			yield return new WaitForSeconds (0.1f);
			wetTimer -= 0.1f;
		}
	}
	/// <summary>
	/// Raincheck coroutine for standard mode for wetness start
	/// </summary>
	/// <returns>The check.</returns>
	IEnumerator RainCheck ()
	{
		// Polls in unscaled seconds, so the time scale does not slow the check.
		while (!(wm.cloudiness >= 0.75f&&wm.rainy))
			yield return new WaitForSecondsRealtime (1);
		wet = true;
		Use ();
	}
	#region "Data Control"
	/// <summary>
	/// Save palm box state by ES2
	/// </summary>
	public void Save ()
	{
		// Stores the running countdown; Load reads it back into newWetTimer.
		ES2.Save (wetTimer, parentId + "_WetTimer");
		// Sizes are written only once some nut has grown past 0.001, so earlier saved sizes are
		// not overwritten with zeros.
		if (nut_1_script.currSize > 0.001 || nut_2_script.currSize > 0.001 || nut_3_script.currSize > 0.001) {
			ES2.Save<float> (nut_1_script.currSize, parentId + "_Nut_1_Size");
			ES2.Save<float> (nut_2_script.currSize, parentId + "_Nut_2_Size");
			ES2.Save<float> (nut_3_script.currSize, parentId + "_Nut_3_Size");
		}
	}
	/// <summary>
	/// Makes the same writes as Save, but only outside creative mode.
	/// </summary>
	void OnApplicationQuit ()
	{
		if (!SaveLoadManager.isCreative) {
			ES2.Save (wetTimer, parentId + "_WetTimer");
			if (nut_1_script.currSize > 0.001 || nut_2_script.currSize > 0.001 || nut_3_script.currSize > 0.001) {
				ES2.Save<float> (nut_1_script.currSize, parentId + "_Nut_1_Size");
				ES2.Save<float> (nut_2_script.currSize, parentId + "_Nut_2_Size");
				ES2.Save<float> (nut_3_script.currSize, parentId + "_Nut_3_Size");
			}
		}
	}
	#endregion
}
