/*
 * Drives a shark that wanders the water, chases the player when they are off the raft, and now and
 * then attacks a raft tile. Update runs every frame: it handles knockback, then an ongoing raft
 * attack (which returns early), then the timer that calls MakeDecision, then the movement flags
 * that MakeDecision set. Trigger contacts destroy nets and building parts, tag pickables, and arm
 * the thorn reaction. FMOD plays the splash, hit and ouch sounds once, while a looping approach
 * sound and the "SharkAttack" indicator object are shared statics that every shark starts and
 * stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using FMODUnity;
using FMOD.Studio;

public partial class Shark : MonoBehaviour
{
    /// <summary>
    /// Value copied into attackChanceTarget when attacks are allowed; with the default 250, every
    /// roll of 1..149 in MakeDecision passes the chance test.
    /// </summary>
    public int attackChance = 250;
    /// <summary>
    /// Compared against Random.Range(1, 150), which gives 1..149, so 0 turns raft attacks off and
    /// 149 or more makes the roll always succeed.
    /// </summary>
    public int attackChanceTarget = 5;

    public bool swimForward;
    public bool swimRight;
    public bool swimLeft;
    public bool swimToRaft;
    public bool swimToPlayer;
    public float speed = 2f;
    /// <summary>
    /// Counts down in Update, and MakeDecision runs when it reaches zero; MakeDecision then resets
    /// it to 2, 3 or 5 seconds.
    /// </summary>
    public float timer;
    /// <summary>
    /// Yaw rate in degrees per second, eased by 25 per second toward 0, -25 or 25 by the steering
    /// modes.
    /// </summary>
    public float angle;
    public float timeToThink = 5.0f;
    /// <summary>
    /// Turn direction while swimming to the raft, rolled in MakeDecision: true steers left, false
    /// steers right.
    /// </summary>
    bool dir;
    bool play = true;
    public int rnd = 100;
    public Rigidbody rb;
    public FirstPersonController fpc;
    public CharacterStats statsScript;
    public SaveLoadManager slManager;
    public Animator animator;
    public Transform attackPoint;
    public Transform raft;
    public Vector3 newPos;
    public GameObject menu;
    public GameObject prevNet;
    public GameObject spikesColl;
    public static GameObject sharkIndi;
    public bool raftAttack;
    public bool hit;

    /// <summary>
    /// Set on each frame of a raft attack, so the frame after it ends runs the cleanup once.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// Makes the snap to the attack point happen once per attack.
    /// </summary>
    private bool doOnce;
    /// <summary>
    /// Seconds left in the net-destroy cooldown; while it is 1 or more, a net contact does not
    /// raise netAttkProb.
    /// </summary>
    public float netAttkCD;
    /// <summary>
    /// Percent-style chance, out of a 1..99 roll, that touching a net destroys it.
    /// </summary>
    public int netAttkProb = 1;
    /// <summary>
    /// Extra spear hits the shark absorbs before it is knocked back, rolled as 0..2 when a raft
    /// attack starts.
    /// </summary>
    public int hitsToHurt;

    public bool isCreative;

    /// <summary>
    /// FMOD
    /// </summary>
    [EventRef]
    public string FMODEvent_destroy;
    private EventInstance FMODEventInstance_destroy;
    [EventRef]
    public string FMODEvent_approach;
    /// <summary>
    /// Static, so all sharks share it; each Awake replaces it with a new instance, and the last one
    /// created is the one that Update, StopMusic and DamagePlayer control.
    /// </summary>
    private static EventInstance FMODEventInstance_approach;
    [EventRef]
    public string FMODEvent_splash;
    private EventInstance FMODEventInstance_splash;
    [EventRef]
    public string FMODEvent_hit;
    private EventInstance FMODEventInstance_hit;
    [EventRef]
    public string FMODEvent_ouch;
    private EventInstance FMODEventInstance_ouch;
    private Rigidbody cachedRigidBody;

    public bool spikes;
    public bool canHurt;

    /// <summary>
    /// FMOD_END
    /// </summary>

    void Awake()
    {
        FMODEventInstance_destroy = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_destroy);
        FMODEventInstance_approach = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_approach);
        FMODEventInstance_splash = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_splash);
        FMODEventInstance_hit = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_hit);
        
        FMODEventInstance_ouch = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_ouch);
    }

    void Start()
    {
        // The indicator is found by name into a static field, so each shark's Start assigns the
        // same object.
        sharkIndi = GameObject.Find("SharkAttack");
        cachedRigidBody = GetComponent<Rigidbody>();

        // The tutorial hides the indicator; Update also keeps attacks off while
        // TutorialManager.isTutor is set.
        if (TutorialManager.isTutor)
            sharkIndi.SetActive(false);
    }

    /// <summary>
    /// Sets the attack roll target to attackChance or to zero.
    /// </summary>
    public void SharkAttack(bool can)
    {
        if (can)
            attackChanceTarget = attackChance;
        else
            attackChanceTarget = 0;
    }


    public void PlaySplash() => FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_splash, this.transform.position);
    void PlayHit() => FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_hit, this.transform.position);
    void PlayPlayerOuch()
    {
        // The ouch sound plays only when the player is not on the raft, which matches the only
        // case where DamagePlayer deals damage.
        if (!fpc.onRaft)
            FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_ouch, this.transform.position);
    }
    public static void StopMusic() => FMODEventInstance_approach.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);


    void Update()
    {
        // Moves the shared approach sound to this shark's position and velocity each frame.
        FMODEventInstance_approach.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject, cachedRigidBody));

        // Knockback: while hit is set, the shark slides toward newPos at 10 units per second, and
        // any raft attack is cancelled.
        if (hit)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, newPos, Time.deltaTime * 10f);

            raftAttack = false;
        }

        // Recomputed every frame: with a single floor, an open menu or the tutorial active, the
        // target is 0 and no raft attack can start.
        if (slManager.floorsT.Count == 1 || menu.activeInHierarchy || TutorialManager.isTutor)
            attackChanceTarget = 0;
        else
            attackChanceTarget = attackChance;

        if (raftAttack)
        {
            // attackPoint is a Unity object, so it tests false once its tile is destroyed, and
            // that ends the attack.
            if (attackPoint)
            {
                if (Distance(attackPoint.position, transform.position) > 1f)
                {
                    PLAYBACK_STATE state;
                    FMODEventInstance_approach.getPlaybackState(out state);
                    if (state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
                        FMODEventInstance_approach.start();

                    // Steers toward the attack point only on the horizontal plane, because the y
                    // component is zero.
                    transform.forward = Vector3.Lerp(transform.forward, new Vector3(attackPoint.position.x - transform.position.x, 0, attackPoint.position.z - transform.position.z), Time.deltaTime * 2f);
                    transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed);
                }

                // The attack animation starts at 2 units, before the snap at 1 unit.
                if (Distance(attackPoint.position, transform.position) <= 2f)
                    animator.SetBool("RaftAttack", true);

                if ((Distance(attackPoint.position, transform.position) <= 1f) && !doOnce)
                {
                    doOnce = true;
                    // Marks the targeted floor as under attack; the cleanup below clears the flag
                    // if the attack ends while the tile still exists.
                    attackPoint.root.GetComponent<Floor>().attacked = true;
                    transform.position = attackPoint.position;
                    transform.rotation = attackPoint.rotation;
                    // Kinematic, so physics does not push the shark off the tile while it holds
                    // the attack pose.
                    rb.isKinematic = true;
                    if (TutorialManager.fire)
                        TutorialManager.fire = false;

                    sharkIndi.GetComponent<Animator>().Play("Step2");
                }

                attacking = true;
                // Skips the wandering and chasing logic below for as long as the raft attack
                // lasts.
                return;
            }
            else
                raftAttack = false;
        }
        else if (attacking)
        {
            // The tile still exists, so the attack was cancelled (for example by a hit), and only
            // its flag is reset.
            if (attackPoint)
                attackPoint.root.GetComponent<Floor>().attacked = false;
            else
            {
                // The tile is gone, so the player's CheckSupports component is asked to check
                // again.
                fpc.GetComponent<CheckSupports>().checkNow = true;
                StopMusic();

                if (sharkIndi.activeSelf)
                    sharkIndi.SetActive(false);
            }
            doOnce = false;
            attacking = false;
            animator.SetBool("RaftAttack", false);
            // Removes the pitch and roll taken from the attack point's rotation and keeps only the
            // heading.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }

        timer -= Time.deltaTime;
        if (timer <= 0f)
            MakeDecision();

        if (swimForward == true)
        {
            angle = Mathf.MoveTowards(angle, 0, Time.deltaTime * 25);
            // Translate works in local space by default, so converting world forward to local
            // moves the shark along its own forward axis.
            transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed);
            transform.Rotate(0f, angle * Time.deltaTime, 0f);
        }
        if (swimLeft == true)
        {
            angle = Mathf.MoveTowards(angle, -25, Time.deltaTime * 25);
            transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed);
            transform.Rotate(0f, angle * Time.deltaTime, 0f);
        }
        if (swimRight == true)
        {
            angle = Mathf.MoveTowards(angle, 25, Time.deltaTime * 25);
            transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed);
            transform.Rotate(0f, angle * Time.deltaTime, 0f);
        }
        if (swimToRaft == true)
        {
            transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed);

            if (dir) //left
                angle = Mathf.MoveTowards(angle, -25, Time.deltaTime * 25);
            else//right
                angle = Mathf.MoveTowards(angle, 25, Time.deltaTime * 25);

            if (raft)
            {
                // Turns only while the player's direction is more than 15 degrees off the shark's
                // heading; inside that cone the turn rate eases back to zero.
                if (Vector3.Angle(fpc.transform.position - transform.position, transform.forward) > 15f)
                    transform.Rotate(0f, angle * Time.deltaTime, 0f);
                else
                    angle = Mathf.MoveTowards(angle, 0, Time.deltaTime * 25);
            }
        }

        // A speed of 0 is set only in the 2..3 unit band of the chase, so damage starts while the
        // shark holds position near a player in the water; canHurt limits this to one coroutine
        // per second.
        if (Mathf.Abs(speed) < 0.001f && canHurt && !fpc.onRaft && !WeatherMaster.pause)
        {
            StartCoroutine(DamagePlayer());
        }
        if (WeatherMaster.pause && sharkIndi.activeSelf)
        {
            StopMusic();
            sharkIndi.SetActive(false);
        }
        if (swimToPlayer)
        {
            // Chase bands by distance d: d of 5 or less plays the bite animation; d under 2 breaks
            // off sideways; d over 2 and up to 3 stops; d from 3.5 to 5.5 gives speed 3; d over
            // 5.5 gives speed 4. For d between 3 and 3.5, speed stays as it was.
            if (Distance(fpc.transform.position, transform.position) <= 5f + 0f)
                animator.SetBool("NomNom", true);

            if (Distance(fpc.transform.position, transform.position) < 2f + 0f)
            {
                animator.SetBool("NomNom", false);
                swimToPlayer = false;
                // After a pass, the shark darts away at speed 10 in a random direction, and
                // MakeDecision runs again after 1 second.
                speed = 10;
                timer = 1f;

                if (Random.Range(0, 2) == 0)
                    swimRight = true;
                else
                    swimLeft = true;
            }

            if (Distance(fpc.transform.position, transform.position) <= 3f + 0f && Distance(fpc.transform.position, transform.position) > 2f + 0f)
            {
                sharkIndi.GetComponent<Animator>().Play("Step2");
                speed = 0;
            }
            else if (Distance(fpc.transform.position, transform.position) > 3.5f + 0f && Distance(fpc.transform.position, transform.position) < 5.5f + 0f)
                speed = 3;
            else if(Distance(fpc.transform.position, transform.position) > 5.5f + 0f)
            {
                PLAYBACK_STATE state;
                FMODEventInstance_approach.getPlaybackState(out state);
                if (state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
                    FMODEventInstance_approach.start();

                speed = 4;
                animator.SetBool("NomNom", false);
            }

            // Moves at twice the band speed, then turns toward the player on the horizontal plane.
            transform.Translate(transform.InverseTransformDirection(transform.forward) * Time.deltaTime * speed * 2);
            transform.forward = Vector3.Lerp(transform.forward, new Vector3(fpc.transform.position.x - transform.position.x, 0, fpc.transform.position.z - transform.position.z), Time.deltaTime * 2f);
        }
        else
        {
            PLAYBACK_STATE state;
            FMODEventInstance_approach.getPlaybackState(out state);
            // Out of the chase, the approach sound and indicator stop only once the player is more
            // than 5.5 units away and no raft attack is running.
            if (!raftAttack && Distance(fpc.transform.position, transform.position) > 5.5f + 0f && state == FMOD.Studio.PLAYBACK_STATE.PLAYING)
            {
                StopMusic();
                if (sharkIndi.activeSelf) sharkIndi.SetActive(false);
            }


            speed = 4;
            animator.SetBool("NomNom", false);

            RaycastHit hit;

            // If another shark is ahead within 15 units on the "Shark" layer and within 10 units,
            // this shark sinks toward y = -1 so they pass at different depths. Otherwise it rises
            // back to -0.13, at a third of the speed when nothing is hit.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 15f, LayerMask.GetMask("Shark")))
            {
                Transform other = hit.transform;

                if (other.gameObject.CompareTag("Shark") && Distance(other.position, transform.position) <= 10)
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -1f, transform.position.z), Time.deltaTime);
                else if (Distance(other.position, transform.position) > 10)
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -0.13f, transform.position.z), Time.deltaTime);

            }
            else
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -0.13f, transform.position.z), Time.deltaTime / 3f);
        }

    }

    IEnumerator DamagePlayer()
    {
        // Waits out a pause before dealing damage.
        while (WeatherMaster.pause)
            yield return null;

        FMOD.Studio.PLAYBACK_STATE state;
        FMODEventInstance_approach.getPlaybackState(out state);
        if (state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
            FMODEventInstance_approach.start();

        if (!sharkIndi.activeSelf) sharkIndi.SetActive(true);

        // Cleared before the one-second wait, so Update cannot start a second coroutine; the
        // result is 0.2 health per second.
        canHurt = false;
        if (statsScript.currentHealth > 0)
        {
            PlayPlayerOuch();
            statsScript.currentHealth -= 0.2f;
        }
        yield return new WaitForSeconds(1);
        canHurt = true;
    }

    /// <summary>
    /// Euclidean distance, the same result as Vector3.Distance.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b) //distance between two objects
    {
        Vector3 dif = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        return Mathf.Sqrt(dif.x * dif.x + dif.y * dif.y + dif.z * dif.z);
    }

    /// <summary>
    /// Stores the nearest object in the raft field and returns it, comparing squared distances
    /// because they give the same order. With an empty array, raft keeps its previous value.
    /// </summary>
    Transform HowFarFromRaft(GameObject[] rafts)
    {
        float min = Mathf.Infinity;
        Vector3 currentPos = transform.position;

        foreach (GameObject buildable in rafts)
        {
            Vector3 diff = buildable.transform.position - currentPos;
            float disSq = diff.sqrMagnitude;
            if (disSq < min)
            {
                min = disSq;
                raft = buildable.transform;
            }
        }

        return raft;
    }

    public void Attack()
    {
        PlayHit();

        // With hitsToHurt at 2, the first two hits only reduce it, and the third knocks the shark
        // about 2 units backward.
        if (hitsToHurt == 0)
        {
            animator.SetBool("SpearHit", true);
            hit = true;
            newPos = transform.position - (transform.forward * 2);
            FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_splash, this.transform.position);
            StopMusic();
        }
        else
            hitsToHurt--;

    }

    /// <summary>
    /// Runs the same knockback as a spear hit, but only after the shark has touched thorns during a
    /// raft attack, and it also removes the thorn buildable.
    /// </summary>
    public void Spikes()
    {
        if (spikes)
        {
            animator.SetBool("SpearHit", true);
            newPos = transform.position - (transform.forward * 2);
            FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_splash, this.transform.position);
            StopMusic();
            spikes = false;
            hit = true;
            StartCoroutine(Destroy(spikesColl));
        }
    }

    /// <summary>
    /// Ends the knockback that Attack or Spikes started.
    /// </summary>
    public void SpearHit()
    {
        hit = false;
        animator.SetBool("SpearHit", false);
    }

    void MakeDecision()
    {
        // Default time until the next decision; the wander cases below override it.
        timer = 2f;

        // With the player in the water, the shark switches to the chase, which Update runs every
        // frame.
        if (!fpc.onRaft)
        {
            if (!sharkIndi.activeSelf) sharkIndi.SetActive(true);

            rb.isKinematic = false;
            swimToRaft = false;
            swimForward = false;
            swimRight = false;
            swimLeft = false;
            swimToPlayer = true;
        }
        else
        {
            if (sharkIndi.activeSelf) sharkIndi.SetActive(false);

            rb.isKinematic = true;
            swimToPlayer = false;
            speed = 4;
            animator.SetBool("NomNom", false);

            // Finds the nearest raft part, so the distance check below uses it.
            HowFarFromRaft(GameObject.FindGameObjectsWithTag("Raft"));

            // An attack needs survival mode, a passing roll and a raft more than 15 units away, so
            // attacks start from a distance.
            if ( (!SaveLoadManager.isCreative) && Random.Range(1, 150) <= attackChanceTarget && Distance(raft.position, transform.position) > 15f)
            {
                hitsToHurt = Random.Range(0, 3);
                // Overwrites raft with the nearest attack point, which becomes the target. If no
                // attack points exist, raft keeps the nearest raft part and that becomes
                // attackPoint.
                HowFarFromRaft(GameObject.FindGameObjectsWithTag("SharkAttackPoint"));

                attackPoint = raft;
                if (raft)
                {
                    if (!sharkIndi.activeSelf) sharkIndi.SetActive(true);

                    raftAttack = true;
                    rb.isKinematic = false;
                    return;
                }
            }

            // A player 30 or more units away pulls the shark back toward the raft; otherwise it
            // wanders at random.
            if (raft && Distance(fpc.transform.position, transform.position) >= 30f)
            {
                swimToRaft = true;
                swimForward = false;
                swimRight = false;
                swimLeft = false;
            }
            else
            {
                swimToRaft = false;

                if (Random.Range(0, 2) > 0)
                    dir = true;
                else
                    dir = false;

                // Integer Random.Range excludes the upper bound, so this gives 1, 2 or 3.
                switch (Random.Range(1, 4))
                {
                    case 1:
                        swimForward = true;
                        swimRight = false;
                        swimLeft = false;
                        swimToRaft = false;
                        timer = 3f;
                        break;

                    case 2:
                        swimForward = false;
                        swimLeft = true;
                        swimRight = false;
                        swimToRaft = false;
                        timer = 5f;
                        break;

                    case 3:
                        swimForward = false;
                        swimLeft = false;
                        swimRight = true;
                        swimToRaft = false;
                        timer = 5f;
                        break;

                    case 4:
                        swimForward = true;
                        swimRight = false;
                        swimLeft = false;
                        swimToRaft = false;
                        timer = 2f;
                        break;
                }
            }
        }
    }

    IEnumerator Destroy(GameObject other)
    {
        // Removal runs at the end of the frame, after the trigger callback and the rest of the
        // frame's logic.
        yield return new WaitForEndOfFrame();
        slManager.RemoveBuildable(other);
    }

    IEnumerator NetDestroyCD()
    {
        // A 60-second countdown in one-second steps, after which the net chance goes back to 1.
        netAttkCD = 60;
        while (netAttkCD > 0)
        {
            netAttkCD -= 1;
            yield return new WaitForSeconds(1);
        }
        netAttkProb = 1;
    }

    private void OnTriggerEnter(Collider other)
    {
        // prevNet keeps repeated contacts with the same net from rolling again.
        if (other.CompareTag("Net") && other.transform.root.gameObject != prevNet)
        {
            prevNet = other.transform.root.gameObject;
            // A local that hides the rnd field; it rolls 1..99.
            int rnd = Random.Range(1, 100);

            // A success destroys the net, sets the chance to 0 and starts the cooldown. A miss
            // outside the cooldown raises the chance by 1, and at 25 it drops to 0.
            if (rnd <= netAttkProb)
            {
                netAttkProb = 0;
                StartCoroutine(NetDestroyCD());
                // The net's propScript flags are cleared before the net is removed.
                if (other.transform.parent.GetComponent<ResourceNet>().propScript)
                {
                    var script = other.transform.parent.GetComponent<ResourceNet>().propScript;
                    script.goDown = false;
                    script.onRaft = false;
                    script.atNet = false;
                }
                StartCoroutine(Destroy(other.transform.parent.parent.gameObject));
            }
            else if (Mathf.Abs(netAttkCD) < 1f)
            {
                netAttkProb += 1;
                if (netAttkProb == 25)
                    netAttkProb = 0;
            }
        }

        if (other.CompareTag("Pickable"))
        {
            var script = other.GetComponent<Pickable>();
            if (script)
            {
                if (!script.hooked)
                {
                    // Tags a pickable that is not hooked.
                    if (!script.shark)
                        script.shark = true;
                }
            }
        }

        if (raftAttack && attackPoint)
        {

            // During a raft attack, contact removes floors other than the target tile, plus walls,
            // windows, doors and resource nets, matched by their clone names.
            if ((other.gameObject.name == "Floor(Clone)" && other.gameObject != attackPoint.root.gameObject) ||
                (other.gameObject.name == "Wall(Clone)" ||
                 other.gameObject.name == "Window(Clone)" ||
                 other.gameObject.name == "Door(Clone)" ||
                 other.gameObject.name == "ResourceNet(Clone)"))
            {
                if (other.gameObject.name == "ResourceNet(Clone)")
                {
                    var script = other.transform.Find("web").GetComponent<ResourceNet>().propScript;

                    if (script)
                    {
                        script.goDown = false;
                        script.onRaft = false;
                        script.atNet = false;
                    }
                }
                StartCoroutine(Destroy(other.gameObject));
                fpc.GetComponent<CheckSupports>().checkNow = true;
            }

            // Thorns arm the Spikes reaction and remember the thorn object's parent so Spikes can
            // remove it.
            if (other.gameObject.name == "thorns")
            {
                spikes = true;
                spikesColl = other.transform.parent.gameObject;
            }
        }
    }

}
