/*
 * Runs a fat-fuelled torch. UseTorch(1) loads fat and refills the timer, UseTorch(2) toggles
 * burning, and Init relights from restored state. While the torch is active, the TorchBurn
 * coroutine takes one unit of fuel per one-second wait, holds while WeatherMaster.pause is set,
 * and burns no fuel in creative mode. In heavy rain, RoofCheck looks for Raft-layer cover overhead
 * and clears isActive if there is none, which ends the burn. The FMOD burning and extinguish
 * sounds are created once in Awake and reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FMOD;
using FMODUnity;

public partial class FloorTorch : MonoBehaviour
{
    public bool gotFat;
    public bool isActive;
    public float timer;
    /// <summary>
    /// Each WaitForSeconds(1) step in TorchBurn takes 1 from the timer, so 600 lasts ten minutes of
    /// game time.
    /// </summary>
    public float burnTime = 600;
    public SaveLoadManager slm;
    public WeatherMaster wm;
    public GameObject fat;
    public GameObject fire;

    /// <summary>
    /// This keeps a single RoofCheck running. Clearing it also ends a running RoofCheck loop at its
    /// next check.
    /// </summary>
    bool doOnce;
    Coroutine burn;

    [EventRef]
    public string FMODEvent_work;
    FMOD.Studio.EventInstance FMODEventInstance_work;
    [EventRef]
    public string FMODEvent_pshh;
    FMOD.Studio.EventInstance FMODEventInstance_pshh;

    void Awake()
    {
        FMODEventInstance_work = RuntimeManager.CreateInstance(FMODEvent_work);
        FMODEventInstance_pshh = RuntimeManager.CreateInstance(FMODEvent_pshh);

        // Creative mode gives fat and a full timer at once. It only lights the torch if isActive
        // was already set.
        if (SaveLoadManager.isCreative)
        {
            gotFat = true;
            timer = burnTime;
            Init();
        }
    }

    public void Init()
    {
        if (gotFat)
            if (!fat.activeSelf)
                fat.SetActive(true);
        // A torch restored with a timer of 0 stays dark even if isActive is set.
        if (isActive)
            if (timer > 0)
            {
                if (!fire.activeSelf)
                {
                    fire.SetActive(true);
                    FMODEventInstance_work.start();
                    FMODEventInstance_work.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                }
                burn = StartCoroutine(TorchBurn());
            }
    }

    public void UseTorch(int reason)
    {
        switch (reason)
        {
            case 1: //Put fat into burner
                {
                    gotFat = true;
                    fat.SetActive(true);
                    timer = burnTime;
                    break;
                }
            case 2: //Activate/Deactivate burner
                {
                    // Lighting does not check gotFat or the timer. With a timer of 0, TorchBurn
                    // skips its loop, then its cleanup empties the fat, clears isActive and plays
                    // the extinguish sound.
                    if (!isActive)
                    {
                        isActive = true;
                        fire.SetActive(true);
                        FMODEventInstance_work.start();
                        FMODEventInstance_work.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        burn = StartCoroutine(TorchBurn());
                    }
                    else
                    {
                        isActive = false;
                        fire.SetActive(false);
                        FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                        FMODEventInstance_pshh.start();
                        FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        // Stopping the coroutine skips its cleanup, which is why the fire and the
                        // sounds are handled here. Clearing doOnce lets RoofCheck exit.
                        StopCoroutine(burn);
                        doOnce = false;
                    }
                    break;
                }
        }
    }

    IEnumerator TorchBurn()
    {
        while (isActive && timer > 0)
        {
            // While the weather is paused the tick holds, so no fuel burns.
            while (WeatherMaster.pause)
                yield return null; 
            if (!SaveLoadManager.isCreative)
                timer -= 1;
            // Rain only counts as exposure when cloudiness is above 0.72.
            if (!doOnce && wm.rainy && wm.cloudiness > 0.72f)
            {
                doOnce = true;
                StartCoroutine(RoofCheck());
            }
            yield return new WaitForSeconds(1);
        }
        // This runs both when fuel runs out and when isActive was cleared, for example by
        // RoofCheck. Only running out of fuel also removes the fat.
        if (timer <= 0)
        {
            fat.SetActive(false);
            gotFat = false;
            isActive = false;
        }
        if (fire.activeSelf)
        {
            fire.SetActive(false);
            FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            FMODEventInstance_pshh.start();
            FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
        }
        doOnce = false;
    }

    IEnumerator RoofCheck()
    {
        while (doOnce)
        {
            // The ray goes 5 units straight up and only hits the Raft layer. With no cover, it
            // waits 1 to 2.5 real seconds and then clears isActive, so TorchBurn stops at its next
            // tick.
            if (!Physics.Raycast(transform.position, Vector3.up, 5f, LayerMask.GetMask("Raft")))
            {
                yield return new WaitForSecondsRealtime(Random.Range(1.0f, 2.5f));
                doOnce = false;
                if (fire.activeSelf)
                    isActive = false;
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
