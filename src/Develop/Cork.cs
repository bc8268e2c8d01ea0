/*
 * Drives a fishing float: once it lands on water it bobs on two phase-shifted sine waves, waits a
 * random time for a bite, dips during the bite, and if the mouse moves during a bite it switches
 * to a tug-of-war. In that tug-of-war the player's sideways input and a wandering fish share one
 * sideways position. Control passes between coroutines through shared fields: OnCollisionEnter
 * starts SineWave and WaitForFish, WaitForFish raises startFishAttack, Update turns that flag into
 * FishAttack, and FishAttack either schedules another WaitForFish or starts AngryFish. Update also
 * swaps the idle and active wave effects and places the catch zone from those same flags.
 */
using FMOD.Studio;
using FMODUnity;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using CrossInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
public partial class Cork : MonoBehaviour
{
    public bool randomizeRotation;
    public bool randomizeHeight;
    /// <summary>
    /// Height offset added to every wave sample, chosen in CorkFloat.
    /// </summary>
    private float rnd;
    /// <summary>
    /// Scales both the bob height and the tilt; 0 holds the cork flat at its rest point.
    /// </summary>
    public float multiplier = 1;
    public Rigidbody rb;
    public bool floating;
    public bool gotFish;
    public bool startFishAttack;
    public bool angryFish;
    public FishingZone fishZone;
    public FishCatchZone catchZoneScript;
    private float xMove;
    private float yMove;
    private float yMoveTarget;
    public FishingRod fishRodScript;
    public float ropeLength;
    public bool rodRotator;
    public float corkX, rodX;
    public Animator anim;
    public GameObject activeWaves;
    public GameObject idleWaves;
    public GameObject splash;
    public GameObject catchZoneGo;
    public GameObject fish_1;
    public GameObject fish_2;
    public Transform corkTop;
    public Transform rodTop;
    public Transform fprsRot;
    public Vector3 corkPos;
    public Vector3 thisPosition;
    public Vector3 thisRotation;
    public Vector3 thisTransformPosition;
    /// <summary>
    /// Phases of a dip: corkDown while yMove heads to yMoveTarget, corkUp while it returns to 0.
    /// </summary>
    private bool corkDown, corkUp;
    private float time;
    private float fishAttackTimer;
    private float animTime;
    private float angle;
    private float fishAttackWaitTimer;
    private float angryFishTimer;
    private ParticleSystem ps;
    [SerializeField] private float _sensetivity = 1;
    [FMODUnity.EventRef]
    public string FMODEvent_splash;
    FMOD.Studio.EventInstance FMODEventInstance_splash;
    private void Start()
    {
        // ps is the system on activeWaves, so the ps.loop test in Update reads the same component
        // that StopWaves clears.
        ps = activeWaves.GetComponent<ParticleSystem>();
    }
    void Update()
    {
        // startFishAttack is raised by WaitForFish; this block freezes the float animation and
        // starts FishAttack.
        if (startFishAttack)
        {
            anim.speed = 0;
            gotFish = true;
        
            // FishAttack lowers this by 0.02 per fixed step, so 1 to 3 gives about 50 to 150 steps
            // of biting.
            fishAttackTimer = Random.Range(1f, 3f);
            StartCoroutine(FishAttack()); 
        }
        if (startFishAttack)
        {
            // Cleared in the same frame so the next Update does not start a second FishAttack.
            startFishAttack = false;
            if (idleWaves.activeInHierarchy)
                idleWaves.SetActive(false);
            if (!activeWaves.activeInHierarchy)
            {
                ps.GetComponent<ParticleSystem>().time = 0;
                activeWaves.SetActive(true);
                var ma = ps.main;
                ma.loop = true;
                ma.prewarm = true;
            }
        }
        else if (!gotFish && !angryFish)
        {
            // Idle waves return only after landing, since rodRotator is set in OnCollisionEnter.
            if (!idleWaves.activeInHierarchy)
            {
                if (rodRotator)
                idleWaves.SetActive(true);
            }
            // StopWaves clears loop at once, so this test fails on later frames and only one
            // StopWaves starts.
            if (activeWaves.activeInHierarchy && ps.loop)
                StartCoroutine(StopWaves());
            if (splash.activeInHierarchy)
                splash.SetActive(false);
        }
        // While the hooked fish fights, the catch zone sits at the cork's landing point.
        if (angryFish)
        {
            catchZoneGo.SetActive(true);
            catchZoneGo.transform.position = corkPos;
        }
        else
            catchZoneGo.SetActive(false);
    }
    IEnumerator StopWaves()
    {
        // With loop off the current particles finish; the object is hidden 2 seconds later.
        activeWaves.GetComponent<ParticleSystem>().loop = false;
        yield return new WaitForSeconds(2);
        activeWaves.SetActive(false);
    }
    public void CorkFloat()
    {
        // With randomizeHeight the offset is uniform in -0.2 to 0.2, e.g. Random.value 0.75 gives
        // 0.1; otherwise it is a fixed -0.025.
        rnd = randomizeHeight ? (Random.value * 2 - 1) * 0.2f : -0.025f;
        thisPosition = transform.localPosition;
        thisTransformPosition = thisPosition;
        if (randomizeRotation)
            transform.eulerAngles = transform.localEulerAngles + new Vector3(0, Random.value * 360, 0);
        thisRotation = transform.localEulerAngles;
        StartCoroutine(SineWave());
    }
    IEnumerator WaitForFish()
    {
        // Counts down 1 per real second, so 7.4 takes 8 ticks; realtime waits ignore
        // Time.timeScale.
        while(fishAttackWaitTimer > 0)
        {
            fishAttackWaitTimer -= 1;
            yield return new WaitForSecondsRealtime(1);
        }
        if (fishAttackWaitTimer <= 0)
            startFishAttack = true;
    }
    private void OnDisable()
    {
        // AngryFish loops forever, so stopping every coroutine here is what ends it.
        StopAllCoroutines();
    }

    IEnumerator SineWave()
    {
        while (floating)
        {
            // Two samples one radian apart: their mean gives the bob height and their difference
            // the tilt, both scaled by the weather's wave height.
            float wa = Mathf.Sin(thisTransformPosition.x - 1 + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
            float wb = Mathf.Sin(thisTransformPosition.x + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
            ropeLength = Distance(corkTop.position, rodTop.position);
            // Stretch past the joint limit, e.g. rope 5.5 against limit 5 gives 0.5.
            if (ropeLength > fishRodScript.joint.maxDistance)
                xMove = ropeLength - fishRodScript.joint.maxDistance;
            else
                xMove = 0;
            if (!fishRodScript.fishing)
                fishRodScript.fishing = true;
            transform.position = (thisPosition + new Vector3(0, (wa + wb) * 0.5f + yMove, 0) * multiplier);
            // Pulls the rest point sideways toward the rod tip in proportion to the stretch; with
            // xMove 0 it stays put.
            thisPosition = Vector3.Lerp(thisPosition, thisPosition + new Vector3((rodTop.position.x - transform.position.x) * xMove, 0, (rodTop.position.z - transform.position.z) * xMove), 2 * Time.deltaTime);
            // 57.29578 converts the Asin result from radians to degrees before it is added as
            // roll.
            transform.eulerAngles = thisRotation + new Vector3(0, 0, (57.29578f * Mathf.Asin((wb - wa) / 1)) * multiplier);
            yield return new WaitForFixedUpdate();
        }
    }
    [SerializeField] private float limpFactor = 1;
    [SerializeField] private float fishSpeed = 1;
    [SerializeField, Range(0, 1)] private float fishRandomizeDirection = 0.1f;
    [SerializeField] private float fishDirectionChangeSpeed = 1;
    private float fishDirection = -1;
    /// <summary>
    /// Runs every fixed step while gotFish, repeating cork dips and watching for mouse movement,
    /// which hooks the fish.
    /// </summary>
    IEnumerator FishAttack()
    {
        while(gotFish)
        {
            // Once the bite time is spent and the cork is back at rest, a new 3 to 15 second wait
            // is scheduled and this loop ends.
            if (fishAttackTimer <= 0 && yMove == 0)
            {
                fishAttackWaitTimer = Random.Range(3f, 15f);
                StartCoroutine(WaitForFish());
                gotFish = false;
            }
            if (yMove == 0)
            {
                splash.SetActive(true);
                corkUp = false;
                corkDown = true;
                // A new dip starts whenever yMove is back at 0.
                yMoveTarget = Random.Range(0.1f, -0.15f);
                time = Random.Range(2f, 4f);
            }
            if (corkDown)
            {
                // Factor deltaTime/time*100, e.g. 0.02/2*100 = 1, reaches the target in one step;
                // a negative target is snapped to within 0.0001, a positive one passes the test at
                // once.
                yMove = Mathf.Lerp(yMove, yMoveTarget, (Time.deltaTime / time) * 100);
                if (yMove <= yMoveTarget + 0.0001f)
                    yMove = yMoveTarget;
            }
            if (yMove == yMoveTarget)
            {
                corkDown = false;
                corkUp = true;
            }
            if (corkUp)
                yMove = Mathf.MoveTowards(yMove, 0, Time.deltaTime);
            // Normalized time of the "to left" state follows depth, so a dip of -0.1 shows 0.1.
            anim.Play("to left", 0, -yMove);
            // Mouse input during a bite hooks the fish: clearing floating ends SineWave, the rope
            // limit becomes the current length, and AngryFish takes over.
            if (CrossInput.GetAxis("Mouse X") != 0)
            {
                gotFish = false;
                floating = false;
                // GetMove clamps this to -1..1 only after its first FishMoving call has used it.
                xMove = -3f;
                float dist = Distance(corkTop.position, rodTop.position);
                fishRodScript.joint.maxDistance = dist;
                ropeLength = dist;
                animTime = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
                thisTransformPosition = transform.position;
                idleWaves.SetActive(false);
                activeWaves.SetActive(true);
                angryFish = true;
                StartCoroutine(AngryFish());
            }
            fishAttackTimer -= 0.02f;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// One fight step from AngryFish; does nothing while the rod reports it can't move.
    /// </summary>
    private void GetMove()
    {
        if (!fishRodScript.CanMove)
            return;
        // Scales per-frame mouse input by fixedDeltaTime/deltaTime for this fixed-step loop.
        float move = CrossInput.GetAxis("Mouse X") * _sensetivity * (Time.fixedDeltaTime / Time.deltaTime);
        if (yMove == 0)
        {
            corkUp = false;
            corkDown = true;
            yMoveTarget = Random.Range(0.1f, -0.15f);
            time = Random.Range(3f, 5f);
        }
        if (corkDown)
        {
            yMove = Mathf.Lerp(yMove, yMoveTarget, (Time.deltaTime / time) * 100);
            if (yMove <= yMoveTarget + 0.0001f)
                yMove = yMoveTarget;
        }
        if (yMove == yMoveTarget)
        {
            corkDown = false;
            corkUp = true;
        }
        if (corkUp)
            yMove = Mathf.MoveTowards(yMove, 0, Time.deltaTime);

        // rodX and corkX are sideways positions kept in -1..1.
        rodX = Mathf.Clamp(rodX + move, -1, 1);
        FishMoving();


        // corkX closes fixedDeltaTime of the gap per step, e.g. gap 1 at 0.02 moves it 0.02.
        corkX = Mathf.Clamp(corkX + (rodX - corkX) * Time.fixedDeltaTime, -1, 1);

        // Past a gap of 0.5 the rod is dragged back toward the cork the same way.
        if (Mathf.Abs(rodX - corkX) > 0.5f)
            rodX = Mathf.Clamp(rodX + (corkX - rodX) * Time.fixedDeltaTime, -1, 1);
        // At either end the fish turns to swim away from that side; fishRandomizeDirection is the
        // chance per step of a reversal.
        if (Mathf.Abs(rodX) == 1)
            fishDirection = rodX;
        if (Random.value > (1f - fishRandomizeDirection))
            fishDirection = -fishDirection;
        // E.g. rodX 1 sets fishDirection 1, and with change speed 1 xMove falls to -1, pulling
        // corkX left via FishMoving.
        xMove = Mathf.Clamp(xMove - fishDirection * fishDirectionChangeSpeed, -1, 1);

        // Rod bend counts only the gap beyond springTreshold: gap 1.4, threshold 1, factor 0.05
        // gives 0.02.
        animTime = Mathf.Max(0, (Mathf.Abs(rodX - corkX) - springTreshold)) * springFactor;

        anim.Play("to left", 0, animTime - yMove / 2);
        fishRodScript.MoveRod(rodX);
        MoveCork();
    }
    void FishMoving()
    {
        corkX += xMove * fishSpeed * Time.fixedDeltaTime;
        
    }
    void MoveCork()
    {
        float wa = Mathf.Sin(thisTransformPosition.x - 1 + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
        float wb = Mathf.Sin(thisTransformPosition.x + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
        // corkX of ±1 puts the cork 3 units either side of its landing point along the camera's
        // right, with the same wave bob as SineWave.
        transform.position = corkPos + Camera.main.transform.right * corkX * 3 + new Vector3(0, (wa + wb) * 0.5f + yMove, 0) * multiplier;
    }
    IEnumerator AngryFish()
    {
        while (true)
        {
            GetMove();
            yield return new WaitForFixedUpdate();
        }
    }
    public float springTreshold = 1;
    public float springFactor = 0.05f;
    bool moveLeft = true;
    bool moveRight;
    private void OnCollisionEnter(Collision collision)
    {
        // Landing counts only while floating is set; the cork then pins itself and starts the
        // fishing cycle.
        if (collision.transform.tag == "Water")
        {
            if (floating)
            {
                RuntimeManager.PlayOneShot(FMODEvent_splash, transform.position);
                rodRotator = true;
                // corkPos is the fixed centre for MoveCork; thisPosition is the drifting rest
                // point for SineWave.
                corkPos = thisPosition = transform.position;
                corkX = 0;
                rodX = fishRodScript.GetAngle();
                transform.eulerAngles = fprsRot.localEulerAngles;
                thisRotation = transform.eulerAngles;
                // Kinematic, so only the coroutines move the cork from here on.
                rb.isKinematic = true;
                fishRodScript.joint.maxDistance = Distance(corkTop.position, rodTop.position);
                idleWaves.SetActive(true);
                fishAttackWaitTimer = Random.Range(3f, 15f);
                fishZone.Check();
                // Only a zone that Check colours green gets a bite scheduled; otherwise the cork
                // just bobs.
                if (fishZone.sr.color == Color.green)
                    StartCoroutine(WaitForFish());
                CorkFloat();
            }
        }
    }
    /// <summary>
    /// Straight-line distance between two points.
    /// </summary>
    public static float Distance(Vector3 a, Vector3 b)
    {
        float vecX = a.x - b.x;
        float vecY = a.y - b.y;
        float vecZ = a.z - b.z;
        return Mathf.Sqrt((vecX * vecX) + (vecY * vecY) + (vecZ * vecZ));
    }
}
