/*
 * Drives a grappling hook held by the first-person player. Holding the Hook button on the raft
 * charges force up to about 10 and shows a fill bar. Releasing above 2 plays the throw, and after
 * 0.25 seconds the hook detaches and is launched as a physics body toward hookTarget. While the
 * hook is out, holding the button turns the camera toward it, animates the arms, pushes the
 * handFinder body toward the hand and redraws the rope through the rope points. The hook
 * reattaches when it comes within 1.5 units, hits something tagged Raft or Spikes, or Death runs.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;
using FMOD;
using FMODUnity;
using UnityEngine.UI;
using PROJECT.Scripts;

public partial class Hook : MonoBehaviour
{
    public IOTouchPad touchPad;
    public GUI_manager guiManager;
    public Image buttonNorm;
    public Image buttonPress;
    public Sprite hookThrow;
    public Sprite hookPull;
    public ActiveItem activeSlot;
    public Animator armsAnim;
    public Transform armsTrans;
    public Transform cam;
    public Transform hand;
    public Transform handFinder;
    public Transform hookTarget;
    public Transform playerTrans;
    /// <summary>
    /// This is captured once in Start, so distances measured from it use the player's starting
    /// position.
    /// </summary>
    public Vector3 playerPos;
    public Transform ropePosL;
    public Transform ropePosR;
    public Transform ropePosZ;
    public GameObject fillBar;
    public GameObject blocker_1;
    public GameObject blocker_2;

    Rigidbody rb;
    /// <summary>
    /// Grows at 10 per second while the button is held and stops growing once it reaches 10. It is
    /// divided by 40 when applied as the throw impulse.
    /// </summary>
    float force;
    public LineRenderer lr;
    public MeshCollider col;
    /// <summary>
    /// Set by a press on the raft while the item still has condition. Charging and launching only
    /// run while it is set.
    /// </summary>
    public bool rdy2go;
    public bool inHand = true;

    public bool hookThrowBool;
    /// <summary>
    /// Counts down the 0.25 seconds between the start of the throw animation and the launch.
    /// </summary>
    float throwTimer;

    public bool cycleRL;
    public bool cycleLR;
    public bool handR;
    public bool handL;
    public FirstPersonController fpsc;

    LookAtTarget lookAt;

    /// <summary>
    /// Hook-to-hand distance, recomputed at the top of every Update. Every proximity threshold
    /// below uses it.
    /// </summary>
    float distance;
    float fillBarDistance;
    bool getDistance;
    /// <summary>
    /// When set, the next Update disables the item, resets the rope and skips the rest of the
    /// frame.
    /// </summary>
    bool disable;

    public Button invButton;

    /// <summary>
    /// onScreen_1 is a narrow viewport window where the arms pull. onScreen_2 is a wider window;
    /// outside it the arms are hidden.
    /// </summary>
    public bool onScreen_1;
    public bool onScreen_2;

    public Material matInHand;
    public Material matOffHand;

    [EventRef]
    public string FMODEvent_hook;
    FMOD.Studio.EventInstance FMODEventInstance_hook;

    public bool death;
    /// <summary>
    /// X sensitivity saved in OnEnable. It is written back to both axes when a charge, throw or
    /// pickup ends, and to X in OnDisable.
    /// </summary>
    public float prevTouchSens;

    public bool isShop;
    public void IsShop(bool value) { isShop = value; }

    void Awake()
    {
        FMODEventInstance_hook = RuntimeManager.CreateInstance(FMODEvent_hook);
    }

    void OnDisable()
    {
        touchPad.sensitivityX = prevTouchSens;
    }

    void OnEnable()
    {
        armsAnim.SetBool("Idle", false);
        // Starts with the two-point in-hand rope, from the hand end to ropePosZ.
        lr.positionCount = 2;
        lr.SetPosition(1, ropePosZ.position);
        lr.SetPosition(0, handFinder.position);
        prevTouchSens = touchPad.sensitivityX;
    }

    void Start()
    {
        rb = transform.GetComponent<Rigidbody>();
        lookAt = transform.GetComponent<LookAtTarget>();
        playerPos = playerTrans.position;
    }

    void Update()
    {
        // The collider is re-enabled whenever the hook is a free physics body.
        if (!rb.isKinematic)
            col.enabled = true;

        #region Compare Distance between Hook and Player
        distance = Distance(transform.position, hand.position);
        #endregion
        #region Currently In Hand
        if (inHand && CrossPlatformInputManager.GetButtonDown("Hook"))
            if (fpsc.onRaft)
            {
                // If the first propCond of the active slot is zero or less, a press drops any
                // charge and sets disable instead of rdy2go.
                if (activeSlot.theirSlot.propCond[0] <= 0)
                {
                    fillBar.SetActive(false);
                    armsAnim.SetBool("HookSwing", false);
                    armsAnim.SetBool("HookIdle", true);
                    disable = true;
                }
                else
                {
                    fillBar.GetComponent<Image>().fillAmount = 0;
                    rdy2go = true;
                }
            }
        // Both branches do the same thing, so the item is disabled on this frame whatever the
        // button state.
        if (disable)
        {
            if (CrossPlatformInputManager.GetButtonUp("Hook"))
            {
                activeSlot.DisableItem();
                disable = false;
            }
            else
            {
                activeSlot.DisableItem();
                disable = false;
            }
            lr.positionCount = 2;
            lr.SetPosition(1, ropePosZ.position);
            lr.SetPosition(0, handFinder.position);
            return;
        }

        RaycastHit hit;

        if (rdy2go && inHand)
        {
            if (CrossPlatformInputManager.GetButton("Hook"))
            {
                if (disable) return;
                // Charging is allowed only when the camera ray hits no Raft-layer object within 50
                // units and nothing within 3 units. Otherwise the swing is cancelled and force is
                // reset.
                if (!Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 50, LayerMask.GetMask("Raft")) && !Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3))
                {
                    if (guiManager.fast_inventory_panel_is_active)
                        guiManager.GUI_BotPanel(false);
                    fillBar.SetActive(true);
                    lr.SetPosition(1, ropePosL.position);
                    lr.SetPosition(0, handFinder.position);
                    if (force < 10)
                        force += Time.deltaTime * 10;
                    // This equals (force + 0.01) / 10. For example, force 5 gives 0.501, so the
                    // bar fills in about one second.
                    fillBar.GetComponent<Image>().fillAmount = 1 / ((10 / (0.01f + force)));
                    armsAnim.SetBool("HookSwing", true);
                }
                else
                {
                    touchPad.sensitivityX = prevTouchSens;
                    touchPad.sensitivityY = prevTouchSens;
                    fillBar.SetActive(false);
                    armsAnim.SetBool("HookSwing", false);
                    armsAnim.SetBool("HookIdle", true);
                    force = 0;
                }
            }
        }

        // A release after more than 2 units of force, about 0.2 seconds of holding, throws. A
        // smaller charge goes to the cancel branch below.
        if (inHand && CrossPlatformInputManager.GetButtonUp("Hook") && force > 2)
        {
            FMODEventInstance_hook.start();
            touchPad.sensitivityX = prevTouchSens;
            touchPad.sensitivityY = prevTouchSens;
            fillBar.SetActive(false);
            getDistance = true;
            armsAnim.SetBool("HookSwing", false);
            armsAnim.SetBool("HookThrow", true);
            throwTimer = 0.25f;
            GetComponent<MeshRenderer>().material = matOffHand;
        }

        if (throwTimer > 0)
        {
            throwTimer -= Time.deltaTime;
        }

        // throwTimer is 0 when idle, so the launch waits for the release branch's countdown to
        // drop below zero. The impulse is the offset to hookTarget times force/40; a target 10
        // units away at force 8 gives an impulse of 2.
        if (rdy2go && throwTimer < 0)
        {
            transform.parent = null;
            rb.isKinematic = false;
            rb.AddForce((hookTarget.position - transform.position) * force / 40, ForceMode.Impulse);
            force = 0;
            rdy2go = false;
            throwTimer = 0;
            // LookAtTarget stays on during flight and is turned off at every reattach.
            transform.GetComponent<LookAtTarget>().enabled = true;
        }

        // A short press restores sensitivity and the bottom panel and clears the charge without
        // throwing.
        if (inHand && CrossPlatformInputManager.GetButtonUp("Hook") && force < 2)
        {
            touchPad.sensitivityX = prevTouchSens;
            touchPad.sensitivityY = prevTouchSens;
            if (!guiManager.fast_inventory_panel_is_active && !isShop)
                guiManager.GUI_BotPanel(true);
            fillBar.SetActive(false);
            armsAnim.SetBool("HookSwing", false);
            armsAnim.SetBool("HookIdle", true);
            rdy2go = false;
            force = 0;
        }
        #endregion

        // Viewport x and y run from 0 to 1 across the screen, and z > 0 means the hook is in front
        // of the camera.
        Vector3 screenPos = cam.GetComponent<Camera>().WorldToViewportPoint(transform.position);
        onScreen_1 = screenPos.z > 0 && screenPos.x >= 0.2 && screenPos.x <= 0.8 && screenPos.y >= -1.5 && screenPos.y <= 0.8;
        onScreen_2 = screenPos.z > 0 && screenPos.x > -0.5 && screenPos.x < 1.5 && screenPos.y > -1.6 && screenPos.y < 1.2;

        #region Currently NOT In Hand
        if (!inHand && CrossPlatformInputManager.GetButton("Hook"))
            if (fpsc.onRaft)
            {
                fpsc.lookToHook = true;
                // Turns the camera toward the hook, changing its direction by at most 5 per
                // second.
                cam.forward = Vector3.MoveTowards(cam.forward, transform.position - cam.position, Time.deltaTime * 5);
                if (!onScreen_2)
                {
                    armsAnim.SetBool("HideArms", true);
                    lr.positionCount = 3;
                    lr.SetPosition(2, ropePosZ.position);
                    lr.SetPosition(1, ropePosR.position);
                    lr.SetPosition(0, handFinder.position);
                }
                else if (!onScreen_1)
                {
                    armsAnim.SetBool("HookPull", false);
                    armsAnim.SetBool("HideArms", false);
                    armsTrans.forward = Vector3.Lerp(armsTrans.forward, cam.forward, Time.deltaTime * 0.5f);
                    lr.positionCount = 3;
                    lr.SetPosition(2, ropePosZ.position);
                    lr.SetPosition(1, ropePosR.position);
                    lr.SetPosition(0, handFinder.position);
                }
                else
                {
                    armsAnim.SetBool("HideArms", false);
                    armsAnim.SetBool("HookPull", true);
                    armsTrans.forward = Vector3.Lerp(armsTrans.forward, transform.position - armsTrans.position, Time.deltaTime * 0.5f);
                }

                // Reeling only happens once the hook is inside the narrow centre window.
                if (!onScreen_1)
                    return;

                // Impulses of 4 toward the hand are only added while the handFinder body moves
                // slower than 3 when the hook is more than 4 units away, or slower than 2 when it
                // is nearer. This caps the reel speed.
                if (distance > 4)
                {
                    if (!rb.isKinematic)
                        if (handFinder.GetComponent<Rigidbody>().velocity.magnitude < 3)
                            handFinder.GetComponent<Rigidbody>().AddForce((hand.position - handFinder.position).normalized * 4, ForceMode.Impulse);
                }
                else
                {
                    if (!rb.isKinematic)
                        if (handFinder.GetComponent<Rigidbody>().velocity.magnitude < 2)
                            handFinder.GetComponent<Rigidbody>().AddForce((hand.position - handFinder.position).normalized * 4, ForceMode.Impulse);
                }
            }
        // With the button up, the camera is released and the arms keep tracking the hook without
        // pulling.
        if (!CrossPlatformInputManager.GetButton("Hook"))
        {
            fpsc.lookToHook = false;

            if (!inHand)
            {
                if (!onScreen_2)
                {
                    armsAnim.SetBool("HideArms", true);
                }
                else if (!onScreen_1)
                {
                    armsAnim.SetBool("HideArms", false);
                    armsTrans.forward = Vector3.Lerp(armsTrans.forward, cam.forward, Time.deltaTime * 1);
                }
                else
                {
                    armsAnim.SetBool("HookPull", false);
                    armsTrans.forward = Vector3.Lerp(armsTrans.forward, transform.position - armsTrans.position, Time.deltaTime * 0.25f);
                }
            }
            fillBar.SetActive(false);

            if (fillBarDistance < Distance(transform.position, playerPos / distance))
                fillBarDistance = Distance(transform.position, playerPos / distance);
        }
        #endregion
        #region Distance for Animation (Close to Player) and Button
        // The hook counts as out once it is more than 1.5 units from the hand. Pickup uses the
        // same radius, so the hook has to come back inside it.
        if (inHand && distance > 1.5f)
        {
            armsAnim.SetBool("HookThrow", false);
            inHand = false;
        }

        // Draws a three-point rope: hand end, right rope point, then ropePosZ.
        if (!handL && !handR)
            if (distance > 0.1f)
            {
                armsAnim.SetBool("HookIdle", false);
                lr.positionCount = 3;
                lr.SetPosition(2, ropePosZ.position);
                lr.SetPosition(1, ropePosR.position);
                lr.SetPosition(0, handFinder.position);
            }
        if (handR && !inHand)
        {
            lr.SetPosition(2, ropePosZ.position);
            lr.SetPosition(1, ropePosR.position);
            lr.SetPosition(0, handFinder.position);
        }
        if (handL && !inHand)
        {
            lr.SetPosition(2, ropePosZ.position);
            lr.SetPosition(1, ropePosL.position);
            lr.SetPosition(0, handFinder.position);
        }

        // While the hook is out, the button shows the hookThrow sprite and the blockers and
        // inventory button stay locked. In hand, they unlock unless the player is sleeping or
        // sitting.
        if (!inHand)
        {
            buttonNorm.sprite = hookThrow;
            buttonPress.sprite = hookThrow;
            blocker_1.SetActive(true);
            blocker_2.SetActive(true);
            invButton.interactable = false;
        }
        else
        {
            // Resets the arms to a fixed local pose each frame the hook is held.
            armsTrans.localEulerAngles = new Vector3(180, 180, 180);
            buttonNorm.sprite = hookPull;
            buttonPress.sprite = hookPull;
            if (!Interactions.isSleeping && !Interactions.isSitting)
            {
                blocker_1.SetActive(false);
                blocker_2.SetActive(false);
                invButton.interactable = true;
            }
        }
        // The two-point rope is restored once the swing animation is off.
        if (inHand)
            if (!armsAnim.GetBool("HookSwing"))
            {
                lr.positionCount = 2;
                lr.SetPosition(1, ropePosZ.position);
                lr.SetPosition(0, handFinder.position);
            }
        #endregion
        #region Distance for Pick up
        // Only a free, non-kinematic hook within 1.5 units is picked up. The hook then turns
        // kinematic, so DamageItem runs once per return.
        if (!inHand && distance <= 1.5f && !rb.isKinematic)
        {
            activeSlot.DamageItem();

            // A spent item puts the button into its in-hand look at once.
            if (activeSlot.theirSlot.propCond[0] <= 0)
            {
                fpsc.lookToHook = false;
                buttonNorm.sprite = hookPull;
                buttonPress.sprite = hookPull;
                if (!Interactions.isSleeping && !Interactions.isSitting)
                {
                    blocker_1.SetActive(false);
                    blocker_2.SetActive(false);
                    invButton.interactable = true;
                }
            }

            if (!guiManager.fast_inventory_panel_is_active && !isShop)
                guiManager.GUI_BotPanel(true);
            fpsc.lookToHook = false;
            fillBar.SetActive(false);
            lookAt.enabled = false;
            transform.parent = hand;
            rb.isKinematic = true;
            transform.localPosition = Vector3.zero;
            // This fixed local rotation is the held pose, and every reattach path uses it.
            transform.localEulerAngles = new Vector3(106.749f, 27.08199f, 206.088f);
            inHand = true;
            armsAnim.SetBool("HookIdle", true);
            armsAnim.SetBool("HookPull", false);
            touchPad.sensitivityX = prevTouchSens;
            touchPad.sensitivityY = prevTouchSens;
            GetComponent<MeshRenderer>().material = matInHand;
        }
        #endregion
    }

    void OnCollisionEnter(Collision collision)
    {
        // Water contact stops the hook turning toward its target.
        if (collision.transform.CompareTag("Water"))
        {
            rb.isKinematic = true;
            transform.GetComponent<LookAtTarget>().enabled = false;
            rb.isKinematic = false;
        }
        // The first collision after a throw stores the distance from the starting player position,
        // minus 1.5.
        if (getDistance == true)
        {
            fillBarDistance = Distance(transform.position, playerPos) - 1.5f;
            getDistance = false;
        }
        // Hitting the raft reattaches the hook as a pickup does, but without DamageItem or
        // resetting sensitivity. A spent item is flagged for disabling.
        if (collision.transform.CompareTag("Raft"))
        {
            if (activeSlot.theirSlot.propCond[0] <= 0)
                disable = true;
            fpsc.lookToHook = false;
            fillBar.SetActive(false);
            lookAt.enabled = false;
            transform.parent = hand;
            rb.isKinematic = true;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(106.749f, 27.08199f, 206.088f);
            inHand = true;
            armsAnim.SetBool("HookIdle", true);
            armsAnim.SetBool("HookPull", false);
            GetComponent<MeshRenderer>().material = matInHand;
        }   
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger contact with Raft or Spikes reattaches the hook the same way as a Raft
        // collision.
        if (other.CompareTag("Raft"))
        {
            if (activeSlot.theirSlot.propCond[0] <= 0)
                disable = true;
            fpsc.lookToHook = false;
            fillBar.SetActive(false);
            lookAt.enabled = false;
            transform.parent = hand;
            rb.isKinematic = true;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(106.749f, 27.08199f, 206.088f);
            inHand = true;
            armsAnim.SetBool("HookIdle", true);
            armsAnim.SetBool("HookPull", false);
            GetComponent<MeshRenderer>().material = matInHand;
        }

        if (other.CompareTag("Spikes"))
        {
            if (activeSlot.theirSlot.propCond[0] <= 0)
                disable = true;
            fpsc.lookToHook = false;
            fillBar.SetActive(false);
            lookAt.enabled = false;
            transform.parent = hand;
            rb.isKinematic = true;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(106.749f, 27.08199f, 206.088f);
            inHand = true;
            armsAnim.SetBool("HookIdle", true);
            armsAnim.SetBool("HookPull", false);
            GetComponent<MeshRenderer>().material = matInHand;
        }
    }

    /// <summary>
    /// Reattaches a hook that is out, then in both cases deactivates the player controller's
    /// object.
    /// </summary>
    public void Death()
    {
        if (!inHand)
        {
            death = true;

            if (activeSlot.theirSlot.propCond[0] <= 0)
            {
                fpsc.lookToHook = false;
                disable = true;
            }
            fillBar.SetActive(false);
            lookAt.enabled = false;
            transform.parent = hand;
            rb.isKinematic = true;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(106.749f, 27.08199f, 206.088f);
            inHand = true;
            armsAnim.SetBool("HookIdle", true);
            armsAnim.SetBool("HookPull", false);
            GetComponent<MeshRenderer>().material = matInHand;
            fpsc.gameObject.SetActive(false);
        }
        else
            fpsc.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plain Euclidean distance; for example, (3,4,0) to the origin gives 5.
    /// </summary>
    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 vector = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        return Mathf.Sqrt((vector.x * vector.x) + (vector.y * vector.y) + (vector.z * vector.z));
    }

    /// <summary>
    /// Turning the behaviour back on makes Unity call OnEnable, which saves the current touch
    /// sensitivity again.
    /// </summary>
    void Enable()
    {
        this.enabled = true;
    }
}
