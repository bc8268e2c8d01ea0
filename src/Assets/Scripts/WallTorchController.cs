/*
 * Controls a wall fixture that holds a right and a left torch. hasTorches records which torches
 * are mounted and activeTorch records which are lit, both as 0 none, 1 right, 2 left, 3 both. Each
 * lit torch runs a coroutine that spends one unit of its timer per second. In heavy rain it starts
 * a roof check that puts the flame out when no Raft-layer collider is overhead. The looping FMOD
 * work sound plays while a flame is lit, and the pshh sound plays when one goes out. CheckTorch
 * and CheckFire rebuild the codes from the active objects and report to SaveLoadManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class WallTorchController : MonoBehaviour {
	public SaveLoadManager slm;
	public WeatherMaster wm;
	public int hasTorches;
	public int activeTorch;
	/// <summary>
	/// Burn seconds for a fresh torch; a timer equal to this is read as never lit.
	/// </summary>
	public float burnTime = 300f;
	public float timerR;
	public float timerL;
	public Material fired;
	public GameObject torchLeft;
	public GameObject torchRight;
	public GameObject fireLeft;
	public GameObject fireRight;
	private bool doOnceR = false;
	private bool doOnceL = false;
	private Coroutine burnR;
	private Coroutine burnL;



	[FMODUnity.EventRef]
	public string FMODEvent_work;
	FMOD.Studio.EventInstance FMODEventInstance_work;
	[FMODUnity.EventRef]
	public string FMODEvent_pshh;
	FMOD.Studio.EventInstance FMODEventInstance_pshh;
		

	/// <summary>
	/// Both FMOD instances are created once and reused for every start and stop.
	/// </summary>
	void Awake () {
		FMODEventInstance_work = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_work);
		FMODEventInstance_pshh = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_pshh);
	}

	public void Init(){
		// Shows the torch models to match a loaded hasTorches; values outside 0 to 3 change
		// nothing.
		switch(hasTorches){
		case 0:
			if (torchRight.activeSelf == true)
					torchRight.SetActive (false);
			if (torchLeft.activeSelf == true)
					torchLeft.SetActive (false);
			break;
		case 1:
			if (torchRight.activeSelf == false)
					torchRight.SetActive (true);
			if (torchLeft.activeSelf == true)
					torchLeft.SetActive (false);
			break;
		case 2:
			if (torchRight.activeSelf == true)
					torchRight.SetActive (false);
			if (torchLeft.activeSelf == false)
					torchLeft.SetActive (true);
			break;
		case 3:
			if (torchRight.activeSelf == false)
					torchRight.SetActive (true);
			if (torchLeft.activeSelf == false)
					torchLeft.SetActive (true);
			break;
		}
		// A timer above 0 but not full means the torch was burning, so its flame and burn loop
		// resume. The loop only runs while activeTorch includes that side, so this relies on
		// activeTorch already holding its loaded value.
		if (fireRight.activeSelf == false && timerR > 0f && timerR != burnTime) {
			fireRight.SetActive (true);
			burnR = StartCoroutine (RightTorchBurn ());
		}
		if (fireLeft.activeSelf == false && timerL > 0f && timerL != burnTime) {
			fireLeft.SetActive (true);
			burnL = StartCoroutine (LeftTorchBurn ());
		}
			
		// A spent timer swaps in the fired material.
		if (timerR <= 0f) {
			torchRight.GetComponent<MeshRenderer> ().material = fired;
		}
		if (timerL <= 0f) {
			torchLeft.GetComponent<MeshRenderer> ().material = fired;
		}
	}




	IEnumerator RoofCheckR(){
		while (doOnceR)
		{
			// Casts 5 units straight up from the torch; no Raft hit means the flame is open to the
			// rain.
			if (!Physics.Raycast(torchRight.transform.position, Vector3.up, 5f, LayerMask.GetMask("Raft"))){
				// After a random delay of 1 to 2.5 real-time seconds the flame goes out, without
				// casting again.
				yield return new WaitForSecondsRealtime (Random.Range(1f, 2.5f));

				doOnceR = false;
				// Writing activeTorch directly drops the right side from the code, which makes
				// RightTorchBurn leave its loop on its next check.
				if (fireLeft.activeSelf == true)
					activeTorch = 2;
				else
					activeTorch = 0;
				if (fireRight.activeSelf == true) {
					fireRight.SetActive (false);

					if (fireLeft.activeSelf == false)
						FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
			}
			// While the torch is covered, the check repeats each real second until doOnceR is
			// cleared, either by RightTorchBurn ending or by UseTorch.
			yield return new WaitForSecondsRealtime (1f);
		}
	}



	IEnumerator RoofCheckL(){
		while (doOnceL)
		{
			if (!Physics.Raycast(torchLeft.transform.position, Vector3.up, 5f, LayerMask.GetMask("Raft"))){
				yield return new WaitForSecondsRealtime (Random.Range(1f, 2.5f));

				doOnceL = false;
				if (fireRight.activeSelf == true)
					activeTorch = 1;
				else
					activeTorch = 0;
				if (fireLeft.activeSelf == true) {
					fireLeft.SetActive (false);

					if (fireRight.activeSelf == false)
						FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
			}
			yield return new WaitForSecondsRealtime (1f);
		}
	}

	IEnumerator RightTorchBurn(){
		// Each pass costs 1 from timerR and waits one scaled second, so a full 300 gives about
		// five minutes of burning. Creative mode leaves the timer unchanged.
		while (((activeTorch == 1) || (activeTorch == 3)) && timerR > 0f)
		{
			// While the weather system is paused, the loop waits frame by frame without spending
			// time.
			while (WeatherMaster.pause)
				yield return null;
			if (SaveLoadManager.isCreative == false)
				timerR -= 1f;
			// doOnceR keeps only one roof check running for this torch; a check starts when it is
			// rainy and cloudiness is above 0.72.
			if (doOnceR == false && wm.rainy && wm.cloudiness > 0.72f){
				doOnceR = true;
				StartCoroutine (RoofCheckR ());
			}
			yield return new WaitForSeconds (1f);
		}

		if (timerR <= 0f) {
			torchRight.GetComponent<MeshRenderer> ().material = fired;
		}
		// The work loop stops only when the other flame is also out.
		if (fireRight.activeSelf == true) {			fireRight.SetActive (false);
			if (fireLeft.activeSelf == false)
				FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMODEventInstance_pshh.start();
			FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
		}

		doOnceR = false;
		CheckFire ();
	}

	IEnumerator LeftTorchBurn(){
		// Mirrors RightTorchBurn for the left torch, using timerL, doOnceL and RoofCheckL.
		while (((activeTorch == 2) || (activeTorch == 3)) && timerL > 0f)
		{
			while (WeatherMaster.pause)
				yield return null;
			if (SaveLoadManager.isCreative == false)
				timerL -= 1f;
			if (doOnceL == false && wm.rainy && wm.cloudiness > 0.72f){
				doOnceL = true;
				StartCoroutine (RoofCheckL ());
			}
			yield return new WaitForSeconds (1f);
		}

		if (timerL <= 0f) {
			torchLeft.GetComponent<MeshRenderer> ().material = fired;
		}
		if (fireLeft.activeSelf == true) {
			fireLeft.SetActive (false);
			
			if (fireRight.activeSelf == false)
				FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMODEventInstance_pshh.start();
			FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
		}

		doOnceL = false;
		CheckFire ();
	}

	/// <summary>
	/// Mounts 1 right or 2 left and updates hasTorches in place; a side that is already mounted is
	/// left as it is.
	/// </summary>
	public void AddTorch(int torch){
		switch (torch) {
		case 1:
			if (hasTorches == 0) {
				torchRight.SetActive (true);
				hasTorches = 1;
			} else if (hasTorches == 2) {
				torchRight.SetActive (true);
				hasTorches = 3;
			}
			break;
		case 2:
			if (hasTorches == 0) {
				torchLeft.SetActive (true);
				hasTorches = 2;
			} else if (hasTorches == 1) {
				torchLeft.SetActive (true);
				hasTorches = 3;
			}
			break;
		}
	}
	public void RemoveTorch(int torch){
		switch (torch) {
		case 1:
			if (hasTorches == 1) {
				if (fireRight.activeSelf == true) {
					fireRight.SetActive (false);
					
					// hasTorches 1 means only the right torch is mounted, so the work loop is
					// stopped without checking the left flame.
					FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
				torchRight.SetActive (false);
				hasTorches = 0;
				// With the timer at zero, UseTorch will not light this side until the timer is set
				// elsewhere.
				timerR = 0f;
				CheckFire ();
			} else if (hasTorches == 3) {
				if (fireRight.activeSelf == true) {
					fireRight.SetActive (false);
					
					if (fireLeft.activeSelf == false)
						FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
				torchRight.SetActive (false);
				hasTorches = 2;
				timerR = 0f;
				CheckFire ();
			}
			break;
		case 2:
			if (hasTorches == 2) {
				if (fireLeft.activeSelf == true) {
					fireLeft.SetActive (false);
					
					FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
				torchLeft.SetActive (false);
				hasTorches = 0;
				timerL = 0f;
				CheckFire ();
			} else if (hasTorches == 3) {
				if (fireLeft.activeSelf == true) {
					fireLeft.SetActive (false);
					
					if (fireRight.activeSelf == false)
						FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					FMODEventInstance_pshh.start();
					FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				}
				torchLeft.SetActive (false);
				hasTorches = 1;
				timerL = 0f;
				CheckFire ();
			}
			break;
		}
	}
	public void UseTorch(int torch){
		switch (torch) {
		case 1:
			// Toggles: lights an unlit torch that has time left, otherwise puts a lit flame out.
			if (fireRight.activeSelf == false && timerR > 0f) {
				fireRight.SetActive (true);
				
				FMODEventInstance_work.start();
				FMODEventInstance_work.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				
				// CheckFire runs before the coroutine starts, so the coroutine's loop condition
				// already sees this side as lit.
				CheckFire ();
				burnR = StartCoroutine (RightTorchBurn ());
			} else if (fireRight.activeSelf == true) {
				fireRight.SetActive (false);
				
				if (fireLeft.activeSelf == false)
					FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				FMODEventInstance_pshh.start();
				FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				
				CheckFire ();
				// Clearing doOnceR after stopping the burn ends any RoofCheckR at its next loop
				// test.
				StopCoroutine (burnR);
				doOnceR = false;
			}
			break;
		case 2:
			if (fireLeft.activeSelf == false && timerL > 0f) {
				fireLeft.SetActive (true);
				
				FMODEventInstance_work.start();
				FMODEventInstance_work.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				
				CheckFire ();
				burnL = StartCoroutine (LeftTorchBurn ());
			} else if (fireLeft.activeSelf == true) {
				fireLeft.SetActive (false);
				
				if (fireRight.activeSelf == false)
					FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				FMODEventInstance_pshh.start();
				FMODEventInstance_pshh.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				
				CheckFire ();
				StopCoroutine (burnL);
				doOnceL = false;
			}
			break;
		}
	}

	/// <summary>
	/// Derives hasTorches from which torch models are active, using the same encoding as CheckFire.
	/// </summary>
	public void CheckTorch(){
		if (torchRight.activeSelf == true) {
			if (torchLeft.activeSelf == true) {
				hasTorches = 3;
			} else {
				hasTorches = 1;
			}
		} else if (torchLeft.activeSelf == true) {
			hasTorches = 2;
		} else {
			hasTorches = 0;
		}
		slm.TorchUpdate ();
	}

	/// <summary>
	/// Derives activeTorch from the flame objects; for example, right lit and left out gives 1.
	/// </summary>
	public void CheckFire(){
		if (fireRight.activeSelf == true) {
			if (fireLeft.activeSelf == true) {
				activeTorch = 3;
			} else {
				activeTorch = 1;
			}
		} else if (fireLeft.activeSelf == true) {
			activeTorch = 2;
		} else {
			activeTorch = 0;
		}
		slm.TorchUpdate ();
	}
}
