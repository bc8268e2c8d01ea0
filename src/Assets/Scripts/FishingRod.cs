/*
 * Runs the fishing-rod cycle from cast to reel-in. Holding E or FishingStart calls Swing, which
 * frees the cork onto a short spring joint; letting go calls Release, which lengthens the joint
 * and enters the fishing state. While fishing, F calls Pull and R calls Finish; both restore the
 * fishing zone and start RopeCut, which reels the joint in and resets the cork. The doOnce and
 * canReset flags, shared by Update and RopeCut, decide whether a reel-in adds a fish through
 * Crafting.AddFish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public partial class FishingRod : MonoBehaviour
{
    public Rigidbody corkRB;
    public GUI_manager guiManager;
    private FishingZone fzScript;
    private bool corkFloat = false;
    public SpringJoint joint;
    public LineRenderer lr;
    public bool inUse = false;
    private bool swing = false;
    public bool fishing = false;
    public Cork corkScript;
    private Quaternion armsBaseZeroRot;
    public float mouseX;
    public float angle = 0.0f;
    public ActiveItem activeSlot;
    public Crafting craftScript;
    public SaveLoadManager slManager;
    public Button invButton;
    public Animator anim;
    public Transform armsBase;
    public GameObject bttnStart;
    public GameObject bttnStop;
    public GameObject bttnFinish;
    public GameObject crossHair;
    public GameObject fzGO;
    public Transform corkTrans;
    public Transform corkParent;
    public Transform corkTop;
    public Transform rodTop;
    public Vector3 corkPos;
    public Vector3 corkRot;
    public Vector3 rodRot;
    public Vector3 toCork;
    private bool doOnce = false;
    private bool canReset = false;

    [FMODUnity.EventRef]
    public string FMODEvent_boolk;
    FMOD.Studio.EventInstance FMODEventInstance_boolk;


    void OnEnable()
    {
        bttnStart.SetActive(true);
        joint.anchor = new Vector3(0.0f, 0.001f, 0.0f);
    }

    void OnDisable()
    {
        if (!invButton.interactable)
            invButton.interactable = true;

        // Putting the rod away resets the cork at once: Pull(true) reparents it, makes it
        // kinematic and restores its rest pose without a reel-in.
        Pull(true);
    }

    void Start()
    {
        corkPos = corkTrans.localPosition;
        corkRot = corkTrans.localEulerAngles;
        rodRot = transform.localEulerAngles;
        fzScript = fzGO.GetComponent<FishingZone>();
        armsBaseZeroRot = armsBase.localRotation;
    }

    public void MoveRod(float rodX)
    {
        // Maps rodX from 0..1 onto -15..15 degrees of arm yaw, e.g. 0.5 gives 0 and 1 gives 15;
        // GetAngle is its inverse.
        angle = rodX * 30.0f - 15.0f;
        armsBase.localEulerAngles = new Vector3(armsBase.localEulerAngles.x, angle, armsBase.localEulerAngles.z);
    }

    public float GetAngle()
    {
        angle = armsBase.localEulerAngles.y;
        // Euler angles come back in 0..360, so values above 180 are folded to negative: 350
        // becomes -10, which returns (-10 + 15) / 30 ≈ 0.167.
        angle = (angle > 180.0f) ? angle - 360.0f : angle;

        return (angle + 15.0f) / 30.0f;
    }

    public bool CanMove
    {
        get
        {
            return !fzGO.activeInHierarchy;
        }
    }

    void Update()
    {
        // Read input
        mouseX = CrossPlatformInputManager.GetAxis("Mouse X");
            
        //Leash

        if (inUse)
        {
            lr.enabled = true;
            lr.SetPosition(1, rodTop.position);
            lr.SetPosition(0, corkTop.position);
        }
        else
            lr.enabled = false;

        // Mouse rot
        if (!fzGO.activeInHierarchy)
        {
            // Mouse movement accumulates into the same angle field that MoveRod and GetAngle
            // write, clamped to -45..15, only while the fishing zone is hidden.
            angle += mouseX;
            angle = Mathf.Clamp(angle, -45f, 15f);
        }

        // Manipulator lerp fix
        if (fzGO.activeInHierarchy && armsBase.localRotation != armsBaseZeroRot)
        {
            // Restarts the cork's "to left" clip each frame the arms are off their rest rotation;
            // the lerp closes part of the gap per frame, and Unity's approximate Quaternion
            // equality ends this once close.
            corkScript.anim.Play("to left", 0, 0.0f);
            armsBase.localRotation = Quaternion.Lerp(armsBase.localRotation, armsBaseZeroRot, Time.deltaTime * 5.0f);
        }

        //Throw
        if (!fishing)
            if (Input.GetKeyDown(KeyCode.E) || CrossPlatformInputManager.GetButtonDown("FishingStart"))
                Swing();
            
        if (swing)
            if (Input.GetKeyUp(KeyCode.E) || CrossPlatformInputManager.GetButtonUp("FishingStart"))
                Release();

        //Rotate Cork
        if (corkScript.rodRotator)
        {
            // Takes the negated direction to the cork in the rod's local space and rolls the rod
            // about its local z by that direction's atan2 angle, multiplied onto the current
            // rotation each frame.
            toCork = corkTrans.position - transform.position;
            Vector3 dirToCork = -transform.worldToLocalMatrix.MultiplyVector(toCork.normalized);
            transform.rotation *= Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(-dirToCork.y, -dirToCork.x) * Mathf.Rad2Deg);
        }

        // End Fishing
        if (fishing)
            if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonDown("FishingStop"))
            {
                doOnce = true;
                Pull(false);
            }

        if (fishing)
            if (Input.GetKeyUp(KeyCode.F) || CrossPlatformInputManager.GetButtonUp("FishingStop"))
            {
                // Releasing F while still fishing clears doOnce, so the canReset block adds no
                // fish for this reel-in; once RopeCut sets fishing false this branch no longer
                // runs.
                if (doOnce)
                {
                    doOnce = false;
                    anim.SetBool("RodPull", false);
                    transform.localEulerAngles = rodRot;
                    swing = false;
                    invButton.interactable = true;
                    guiManager.GUI_BotPanel(true);
                }
                    
                Debug.Log("Stop fishing");
            }

        if (fishing)
            if (Input.GetKeyDown(KeyCode.R) || CrossPlatformInputManager.GetButtonDown("FishingFinish"))
            {
                // R keeps doOnce set until the reel-in ends, so this is the path that gives a
                // fish; it also shows the fish model and damages the held item.
                doOnce = true;
                corkScript.fish_1.SetActive(true);
                invButton.interactable = true;
                guiManager.GUI_BotPanel(true);
                Finish(false);
                activeSlot.DamageItem();
            }

        // Catch the fish and stop fishing

        if (canReset)
        {
            // Runs once per reel-in: adds a fish, saves the slots and hides the finish button.
            // canReset is cleared whether or not doOnce was set.
            if (doOnce)
            {
                doOnce = false;
                anim.SetBool("FishCatch", false);
                transform.localEulerAngles = rodRot;
                swing = false;
                craftScript.AddFish();
                slManager.SaveSlots();
                if (bttnFinish.activeInHierarchy)
                    bttnFinish.SetActive(false);

                AppMetrica.Instance.ReportEvent ("Fishing", new Dictionary<string, object>{{ "Got fish", string.Empty }});
            }
                
            canReset = false;
        }
    }

    IEnumerator WaitBeforeReset()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        canReset = true;
    }

    public void Stop()
    {
        anim.SetBool("RodPull", false);
        anim.SetBool("FishCatch", false);
        corkScript.fish_1.SetActive(false);
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void StartUse()
    {
        inUse = true;
    }

    public void StopUse()
    {
        inUse = false;
    }

    public void Swing()
    {
        // Frees the cork from the rod and hands it to physics on a 1-unit joint; the inventory
        // button stays disabled until F is released, R is pressed or the rod is disabled.
        guiManager.GUI_BotPanel(false);
        joint.maxDistance = 1.0f;
        swing = true;
        corkTrans.parent = null;
        corkRB.isKinematic = false;
        anim.SetBool("RodSwing", true);
        invButton.interactable = false;
    }

    public void Release()
    {
        // Lengthens the joint to 4.5 so the cork can fly out, and sets fzScript.working false,
        // which ends the zone's raft search loop and lets its camera-aim coroutine run.
        if (bttnStart.activeInHierarchy)
            bttnStart.SetActive(false);
        bttnStop.SetActive(true);
        fzScript.working = false;
        crossHair.SetActive(false);
        corkScript.floating = true;
        fishing = true;
        anim.SetBool("RodSwing", false);
        joint.maxDistance = 4.5f;
    }

    public void Pull(bool disabled)
    {
        // Off fish throw
        corkScript.rodRotator = false;
        corkScript.floating = false;
        corkRB.isKinematic = false;
        // Fishing zone
        fzGO.SetActive(true);
        fzGO.transform.localPosition = new Vector3(0.0f, -0.85f, 5f);
        fzScript.Enable();
        anim.SetBool("RodPull", true);

        fzScript.fpsc.enabled = true;

        // Cancel fish
        corkScript.angryFish = false;
        corkScript.idleWaves.SetActive(false);
        corkScript.activeWaves.SetActive(false);

        // disabled true skips the reel-in and restores the rest pose at once, as OnDisable needs;
        // false kicks the cork up with a 15-unit impulse and lets RopeCut reel it in.
        if (!disabled)
        {
            corkRB.AddForce(corkTrans.up * 15.0f, ForceMode.Impulse);
            crossHair.SetActive(true);
            StartCoroutine(RopeCut());
            
        }
        else
        {
            anim.SetBool("RodPull", false);
            transform.localEulerAngles = rodRot;
            swing = false;
            fishing = false;
            corkTrans.parent = corkParent;
            corkRB.isKinematic = true;
            corkTrans.localPosition = corkPos;
            corkTrans.localEulerAngles = corkRot;
        }
    }

    public void Finish(bool disabled)
    {
        // Off fish throw
        corkScript.rodRotator = false;
        corkScript.floating = false;
        corkRB.isKinematic = false;
        // Fishing zone
        fzGO.SetActive(true);
        fzGO.transform.localPosition = new Vector3(0.0f, -0.85f, 5f);
        fzScript.Enable();
        anim.SetBool("FishCatch", true);

        fzScript.fpsc.enabled = true;

        // Cancel fish
        corkScript.angryFish = false;
        corkScript.idleWaves.SetActive(false);
        corkScript.activeWaves.SetActive(false);

        if (!disabled)
        {
            corkRB.AddForce(corkTrans.up * 15.0f, ForceMode.Impulse);
            crossHair.SetActive(true);
            StartCoroutine(RopeCut());
            
        }
        else
        {
            anim.SetBool("RodPull", false);
            transform.localEulerAngles = rodRot;
            swing = false;
            fishing = false;
            corkTrans.parent = corkParent;
            corkRB.isKinematic = true;
            corkTrans.localPosition = corkPos;
            corkTrans.localEulerAngles = corkRot;
        }
    }

    IEnumerator RopeCut()
    {
        FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_boolk, corkTrans.position);

        // Shortens the joint by 5 units per second toward 0.5, one step per physics tick; from 4.5
        // that takes about 0.8 seconds.
        while (joint.maxDistance > 0.5f)
        {
            joint.maxDistance = Mathf.MoveTowards(joint.maxDistance, 0.5f, Time.deltaTime * 5.0f);
            yield return new WaitForFixedUpdate();
        }

        if (joint.maxDistance == 0.5f)
        {
            canReset = true;
            corkTrans.parent = corkParent;
            corkRB.isKinematic = true;
            corkTrans.localPosition = corkPos;
            corkTrans.localEulerAngles = corkRot;
            fishing = false;
            // Turning the rod off and on runs OnDisable, which calls Pull(true) and re-enables the
            // inventory button, then OnEnable, which shows the start button again.
            gameObject.SetActive(false);
            Enable();
        }
    }
}
