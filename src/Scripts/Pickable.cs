/*
 * Drives a prop that bobs on procedural waves and drifts toward negative x. It can be hooked and
 * pulled toward the player, parked in a net, pushed under by sinkers and spikes, and recycled
 * ahead of the player. `SineWave` runs for the prop's lifetime and writes the wave heights `h1`
 * and `h2`. `Floating`, `GoDeeper` and `ToSurface` read those heights while changing `depth`.
 * `Update` and the collision and trigger handlers flip the shared flags `onRaft`, `goDown`,
 * `hooked`, `atNet` and `floating`, which decide which coroutine runs. `Activate` resets the hook
 * and net state, rerolls loot and respawns the prop.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public partial class Pickable : MonoBehaviour
{
    [Header("Toggles")]
    public bool runInEditMode;
    /// <summary>
    /// `isSlot` makes the component inert in `Start` and `Update`. `isItem` only waits for a take
    /// and then destroys itself. With neither set, the prop is a floating prop with a `Rigidbody`.
    /// </summary>
    public bool isSlot, isItem;
    
    [Header("Pickable Info")]
    public int[] propID, propCond, quantity, maxStack;
    public float multiplier = 1F;

    [Header("Others Vars")]
    public bool randomizeRotation;
    public bool randomizeHeight;
    public bool hooked;
    public bool onRaft;
    public Quaternion eulerX;
    public FirstPersonController fpsc;
    public Transform hook;
    public Transform center;
    public Transform playerTrans;
    public Vector3 playerPos;
    public Vector3 thisPosition;
    public Vector3 thisRotation;
    public Vector3 targetPos;
    public Vector3 movement;
    float xAngle;
    float zAngle;
    float swingTemp;
    float rnd;
    float animTimer;
    private float timeDiv = 50;
    bool x, z;
    public float speed = 0.01F;
    bool takeCall;
    bool up;
    Hook hookScript;
    Rigidbody rb;
    float varDistance;
    float distance;
    bool unHooked, respawn;
    public AnimatorScript animScript;
    public bool taking;

    public bool shark;
    public bool init;
    float initTimer;
    /// <summary>
    /// `h1` and `h2` are the wave surface heights one unit apart, sampled at x-1 and at x. They are
    /// refreshed every frame by `SineWave` and averaged into the prop's y by the movement
    /// coroutines.
    /// </summary>
    float h1, h2;
    bool floating;
    bool checkCollision;

    //Net pickup
    public float howDeep = 0.05f;
    public bool goDown;
    public bool atNet;
    public bool waitB4Net;
    /// <summary>
    /// `triggersIn` counts the Raft triggers currently overlapped. `onRaft` and `goDown` are
    /// cleared only when it returns to 0.
    /// </summary>
    public int triggersIn;
    float prevHowDeep;
    public ResourceNet netScript;
    /// <summary>
    /// `depth` is the offset added to the averaged wave height. A value of 1 or more counts as
    /// surfaced, and sinking and rising change it by 0.0025 per frame.
    /// </summary>
    public float depth = 1f;
    Collider[] hits;

    private void Awake()
    {
        if (isSlot == false && isItem == false)
        {
            // Only floating props fetch a body. It stays kinematic until the first check in
            // `SineWave` decides whether physics can start.
            rb = transform.GetComponent<Rigidbody>();

            rb.isKinematic = true;
        }
    }

    private void Start()
    {
        if (isSlot == true) return;

        if(isItem == true)
        {
            fpsc = GameObject.Find("FPSController").GetComponent<FirstPersonController>();
            animScript = GameObject.Find("arms").GetComponent<AnimatorScript>();
            return;
        }

        // This captures the original sink depth before any trigger can overwrite `howDeep`.
        prevHowDeep = howDeep;

        StartCoroutine(SineWave());

        playerPos = playerTrans.position;

        // The int overload excludes the upper bound, so the first respawn delay is 1 to 4 whole
        // seconds.
        initTimer = Random.Range(1, 5);

        // `rnd` is a fixed height offset for this prop. It is -0.025 without randomisation, or
        // uniform in [-0.2, 0.2] with it.
        rnd = randomizeHeight == false ? -0.025f : (Random.value * 2 - 1) * 0.2f;
        thisPosition = transform.position;
        if (randomizeRotation == true) transform.eulerAngles = transform.eulerAngles + new Vector3(0, Random.value * 360f, 0);
        thisRotation = transform.eulerAngles;

        // The initial loot roll works like this: IDs 1 and 4 give 5–8. IDs 3 and 6 give 1 only
        // when the 1–100 roll is 95 or higher, which is 6 in 100. ID 15 gives 1–2 on a roll of 75
        // or higher. ID 2 gives 0–4 in the tutorial and 0–2 otherwise. Any other ID keeps its
        // inspector quantity.
        for (int i = 0; i < propID.Length; i++)
        {
            switch(propID[i])
            {
                case 1: quantity[i] = Random.Range(5, 9); break;
                case 2:
                    if (TutorialManager.isTutor == true) quantity[i] = Random.Range(0, 5);
                    else quantity[i] = Random.Range(0, 3);
                    break;
                case 3: if (Random.Range(1, 101) >= 95) quantity[i] = 1; else quantity[i] = 0; break;
                case 4: quantity[i] = Random.Range(5, 9); break;
                case 15: if (Random.Range(1, 101) >= 75) quantity[i] = Random.Range(1, 3); else quantity[i] = 0; break;
                case 6: if (Random.Range(1, 101) >= 95) quantity[i] = 1; else quantity[i] = 0; break;
            }
        }
    }

    /// <summary>
    /// Recycles the prop: an item is destroyed. Otherwise it releases any hook, frees a claimed
    /// net, rerolls loot, teleports ahead of the player and re-enables physics.
    /// </summary>
    public void Activate()
    {
        if(isItem == true)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.tag = "Pickable";
        if(hooked == true)
        {
            // This releases the hook by undoing what `OnCollisionEnter` did on attach: unparent
            // it, re-enable its collider and physics, and stop it aiming.
            hook.parent = null;
            hook.GetComponent<MeshCollider>().enabled = true;
            hook.GetComponent<Rigidbody>().isKinematic = false;
            hook.GetComponent<Rigidbody>().freezeRotation = false;
            hook.GetComponent<LookAtTarget>().enabled = false;
        }

        if (atNet == true && netScript != null)
        {
            // Freeing the net lets the next prop that enters it be caught.
            netScript.gotProp = false;
            netScript = null;
            atNet = false;
        }

        onRaft = false;
        playerPos = playerTrans.position;
        for (int i = 0; i < propID.Length; i++)
        {
            switch (propID[i])
            {
                case 1: quantity[i] = Random.Range(5, 9); break;
                // These respawn odds differ from `Start`. ID 2 now gives 1–2. ID 3 gives exactly
                // 1, because `Range(1, 2)` can only return 1. ID 6 gives 1–2 on a hit.
                case 2: quantity[i] = Random.Range(1, 3); break;
                case 3: if (Random.Range(1, 101) >= 95) quantity[i] = Random.Range(1, 2); else quantity[i] = 0; break;
                case 4: quantity[i] = Random.Range(5, 9); break;
                case 15: if (Random.Range(1, 101) >= 75) quantity[i] = Random.Range(1, 3); else quantity[i] = 0; break;
                case 6: if (Random.Range(1, 101) >= 95) quantity[i] = Random.Range(1, 3); else quantity[i] = 0; break;
            }
        }

        // The int range 1..3 yields 1 or 2, which picks the z band [z-30, z] or [z, z+30] around
        // the player. x is placed 75–150 units ahead and y is fixed at 1.
        switch (Random.Range(1, 3))
        {
            case 1: transform.position = new Vector3(playerPos.x + Random.Range(75f, 150f), 1, Random.Range(playerPos.z - 30, playerPos.z)); takeCall = false; break;
            case 2: transform.position = new Vector3(playerPos.x + Random.Range(75f, 150f), 1, Random.Range(playerPos.z, playerPos.z + 30)); takeCall = false; break;
        }

        if (isSlot == false && isItem == false)
        {
            // If the new spot overlaps the raft layer within radius 1, a one-second `init`
            // countdown makes `Update` call `Activate` again.
            if (Physics.CheckSphere(transform.position, 1f, LayerMask.GetMask("Raft")))
            {
                Debug.Log("SPHERECHECK " + gameObject.name);
                initTimer = 1f;
                init = true;
            }
        }

        taking = false;
        hooked = false;
        rb.isKinematic = false;
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs for the prop's whole life after `Start`. After one frame it either respawns a prop that
    /// starts on the raft or turns physics on. It then recomputes the wave heights and tilt every
    /// frame.
    /// </summary>
    public IEnumerator SineWave()
    {
        yield return new WaitForEndOfFrame();

        if (isSlot == false && isItem == false)
        {
            if (Physics.CheckSphere(transform.position, 1f, LayerMask.GetMask("Raft"))) Activate();
            else rb.isKinematic = false;
        }

        while (true)
        {
            // The phase advances with `ioTime`, and the amplitude is 0.2 times the weather
            // multiplier, plus `rnd`. For example, with a multiplier of 1 and `rnd` 0, each height
            // stays within [-0.2, 0.2].
            h1 = Mathf.Sin(transform.position.x - 1 + (WeatherMaster.ioTime * 4)) * .2f * WeatherMaster.WaveHeightMultiplyer + rnd;
            h2 = Mathf.Sin(transform.position.x + (WeatherMaster.ioTime * 4)) * .2f * WeatherMaster.WaveHeightMultiplyer + rnd;

            // The tilt is the slope angle across the one-unit gap: the arcsine of the height
            // difference, converted to degrees and scaled by `multiplier`. For example, h2-h1 =
            // 0.1 gives about 5.74 degrees around z.
            transform.eulerAngles = thisRotation + new Vector3(0, 0, 57.29578f * Mathf.Asin((h2 - h1) / 1f) * multiplier);

            // A sunk prop with no raft within 1.5 units is no longer treated as on the raft.
            if (onRaft == true && depth <= howDeep && Physics.CheckSphere(transform.position, 1.5f, LayerMask.GetMask("Raft")) == false) onRaft = false;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs while `floating` is true. Each frame it sets y to `depth` plus the mean wave height.
    /// Netted props keep x and z, because `MoveToNet` steers those. All other props drift by
    /// `-speed` in x.
    /// </summary>
    IEnumerator Floating()
    {
        while(floating)
        {
            if (shark == true)
            {
                shark = false;
                Activate();
            }

            while (WeatherMaster.pause) yield return null;

            // The pause loop holds the coroutine without moving the prop.
            if (atNet == true) transform.position = new Vector3(transform.position.x, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z);
            else if (hooked == true && CrossPlatformInputManager.GetButton("Hook") && fpsc.onRaft)
            {
                if (hookScript.death == true) hooked = false;
                // When `onScreen_1` is set, the prop is pulled toward the player at 2 units per
                // second after the drift step. Otherwise it keeps drifting kinematically.
                if (hookScript.onScreen_1 == true)
                {
                    rb.isKinematic = false;
                    transform.position = Vector3.MoveTowards(new Vector3(transform.position.x - speed, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z), new Vector3(fpsc.transform.position.x, transform.position.y, fpsc.transform.position.z), Time.deltaTime * 2);
                }
                else
                {
                    rb.isKinematic = true;
                    transform.position = new Vector3(transform.position.x - speed, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z);
                }
            }
            else if(hooked == true && !fpsc.onRaft)
            {
                if (hookScript.death == true) hooked = false;
                if (rb.isKinematic == false) rb.isKinematic = true;
                transform.position = new Vector3(transform.position.x - speed, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z);
            }
            else transform.position = new Vector3(transform.position.x - speed, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Sinks the prop kinematically with a slow drift, lowering `depth` by 0.0025 per frame until
    /// it reaches `howDeep` or is netted. For example, going from 1 to 0.05 takes 380 frames.
    /// </summary>
    IEnumerator GoDeeper()
    {
        rb.isKinematic = true;
        speed = 0.0005f;

        while (depth > howDeep && !atNet)
        {
            depth -= 0.0025f;
            transform.position = new Vector3(transform.position.x - speed, depth + (h1 + h2) * 0.5f * multiplier, transform.position.z);
            yield return new WaitForEndOfFrame();
        }

        speed = 0.005f;

        // This makes sure `Floating` takes over afterwards. Restoring `howDeep` undoes a busy
        // net's -0.5.
        if (floating == false)
        {
            floating = true;
            StartCoroutine(Floating());
        }
        howDeep = prevHowDeep;
    }

    /// <summary>
    /// Raises `depth` until it passes 1, unless `goDown` is set first. Clearing `up` lets `Update`
    /// start this again later.
    /// </summary>
    IEnumerator ToSurface()
    {
        speed = 0.01f;

        while (depth <= 1f && !goDown)
        {
            depth += 0.0025f;
            yield return new WaitForEndOfFrame();
        }
        up = false;

        // A sink request that arrived during the rise is handed straight to `GoDeeper`.
        if (goDown == true) StartCoroutine(GoDeeper());

        if(atNet == false)
        {
            onRaft = false;
            howDeep = prevHowDeep;
        }
    }

    /// <summary>
    /// Per-frame state machine. The take check runs before the `isItem` return so that items also
    /// react. The free-float branch returns early, and the rest handles raft, hook and shark cases.
    /// </summary>
    void Update()
    {
        if (isSlot == true) return;

        if (animScript.canTake == true && taking == true)
        {
            Activate();
        }

        if (isItem == true) return;
        if (init == true)
        {
            initTimer -= Time.deltaTime;
            if (initTimer <= 0)
            {
                init = false;
                Activate();
            }
        }
      
        if (fpsc.onRaft == true) varDistance = 1f;
        else varDistance = 2f;

        // `playerPos` is captured at spawn. A prop 50 or more from it that has drifted to local x
        // of -50 or below is recycled.
        if (Distance(transform.position, playerPos) >= 50)
        {
            if (transform.localPosition.x <= -50) Activate();
        }

        // While free, the prop keeps `Floating` alive. Once it has left every Raft trigger, it
        // starts a single `ToSurface` (guarded by `up`) when sunk, and restores physics after
        // surfacing.
        if(hooked == false && onRaft == false)
        {
            if(floating == false)
            {
                floating = true;
                StartCoroutine(Floating());
            }
            if (triggersIn == 0 && depth <= howDeep && up == false)
            {
                up = true;
                StartCoroutine(ToSurface());
            }
            if(triggersIn == 0 && depth >= 1) rb.isKinematic = false;
            return;
        }


        if (hooked == true && onRaft == true)
        {
            hook.parent = null;
            hook.GetComponent<LookAtTarget>().enabled = false;
            hook.GetComponent<MeshCollider>().enabled = true;
            hook.GetComponent<Rigidbody>().freezeRotation = false;
            hook.GetComponent<Rigidbody>().isKinematic = false;
            rb.isKinematic = true;
            hooked = false;
        }

        // Setting `floating` false ends the `Floating` loop at its next check, and `GoDeeper`
        // restarts it when done.
        if (hooked == false && onRaft == true && depth >= 1f && init == false)
        {
            if(floating == true && goDown == true)
            {
                floating = false;
                StartCoroutine(GoDeeper());
            }
        }
        else if (hooked == false && onRaft == true && depth <= prevHowDeep && init == false && goDown == true)
        {
            goDown = false;
            StartCoroutine(GoDeeper());
        }

        // The hook snaps at 35 units from the player. `unHooked` blocks re-hooking until the
        // hook's collision exits.
        if (hooked == true && Distance(transform.position, playerTrans.position) >= 35)
        {
            hooked = false;
            hook.parent = null;
            hook.GetComponent<MeshCollider>().enabled = true;
            hook.GetComponent<Rigidbody>().isKinematic = false;
            hook.GetComponent<Rigidbody>().freezeRotation = false;
            hook.GetComponent<LookAtTarget>().enabled = false;
            unHooked = true;
        }

        if (shark == true)
        {
            shark = false;
            hooked = false;
            Activate();
        }
    }

    /// <summary>
    /// Contact with a free hook, while not on the raft, parents the hook to `center`, freezes both
    /// bodies and awards 1 experience.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (unHooked == false && hooked == false && collision.collider.CompareTag("Hook") && onRaft == false)
        {
            hook = collision.transform;
            hookScript = hook.GetComponent<Hook>();
            rb.freezeRotation = true;
            hook.GetComponent<Rigidbody>().isKinematic = true;
            hook.GetComponent<Rigidbody>().freezeRotation = true;
            hook.GetComponent<LookAtTarget>().enabled = true;
            hook.GetComponent<MeshCollider>().enabled = false;
            hook.parent = gameObject.transform;
            hook.localPosition = center.localPosition;
            hooked = true;
            GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterStats>().AddExp(1);
            rb.isKinematic = true;
        }

        // Touching a netted prop makes this prop sit on the raft at depth 0.
        if(collision.collider.CompareTag("Pickable") && collision.transform.GetComponent<Pickable>().atNet == true)
        {
            onRaft = true;
            depth = 0;
        }

        if (collision.collider.CompareTag("Raft"))
        {
            onRaft = true;
        }

        if(collision.transform.CompareTag("Spikes"))
        {
            // If the spikes' parent is turned under 100 degrees on y, the prop is pushed under.
            // Otherwise it is briefly treated as on the raft, and `OutOfRaft` clears that after a
            // second.
            if(collision.transform.parent.localEulerAngles.y < 100)
            {
                goDown = true;
                onRaft = true;

                if (depth <= prevHowDeep) StartCoroutine(GoDeeper());
            }
            else
            {
                onRaft = true;
                StartCoroutine(OutOfRaft());
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.collider.CompareTag("Hook")) unHooked = false;
        // Leaving raft contact only starts the delayed release when no Raft trigger still
        // overlaps.
        if (collision.collider.CompareTag("Raft") && triggersIn == 0) StartCoroutine(OutOfRaft());
    }

    IEnumerator OutOfRaft()
    {
        yield return new WaitForSeconds(1);
        // A pending sink keeps `onRaft` set.
        if (goDown == false) onRaft = false;
    }

    /// <summary>
    /// Spikes set the sink flags, and `Update` then starts `GoDeeper`. A lowered `howDeep` from a
    /// busy net also requests sinking on each Raft trigger entry.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {       
        if(onRaft == false && other.CompareTag("Sinker") && depth > howDeep)
        {
            goDown = true;
            onRaft = true;

            if (depth <= prevHowDeep) StartCoroutine(GoDeeper());
        }

        if (other.CompareTag("Spikes"))
        {
            if (other.transform.parent.localEulerAngles.y < 100)
            {
                goDown = true;
                onRaft = true;
            }
            else
            {
                onRaft = true;
                StartCoroutine(OutOfRaft());
            }
        }
        else if (other.CompareTag("Raft"))
        {
            triggersIn++;
            if (howDeep < prevHowDeep) goDown = true;
        }

        // The first prop claims a free net, becomes kinematic and sits just above `prevHowDeep`.
        // It is steered to a point a fifth of the net root's forward vector in front of it. A busy
        // net instead sends the prop down to -0.5 so it passes underneath.
        if (other.CompareTag("Net") && atNet == false)
        {
            netScript = other.transform.parent.GetComponent<ResourceNet>();
            if (netScript.gotProp == false)
            {
                rb.isKinematic = true;
                netScript.gotProp = true;
                netScript.propScript = this;
                atNet = true;
                depth = prevHowDeep + 0.1f;
                targetPos = new Vector3(other.transform.parent.parent.position.x, transform.position.y, other.transform.parent.parent.position.z) + (other.transform.parent.parent.forward / 5);
                StartCoroutine(MoveToNet());
            }
            else
            {
                if (howDeep >= 0) onRaft = true;
                goDown = true;
                howDeep = -0.5f;
            }
        }
    }

    /// <summary>
    /// Only x and z are compared, because y is kept equal to the current height. The loop ends once
    /// `MoveTowards` lands exactly on the target at half a unit per second of physics time.
    /// </summary>
    IEnumerator MoveToNet()
    {
        while (new Vector3(transform.position.x, targetPos.y, transform.position.z) != targetPos)
        {
            targetPos.y = transform.position.y;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime / 2);
            yield return new WaitForFixedUpdate();
        }
    }

    private void OnTriggerExit (Collider other)
    {
        if(other.CompareTag("Raft"))
        {
            triggersIn--;
            
            // Only leaving the last overlapping Raft trigger releases the prop.
            if(triggersIn == 0)
            {
                goDown = false;
                onRaft = false;
            }
        }
    }

    /// <summary>
    /// This is the straight-line Euclidean distance between the two points.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 diff = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        return Mathf.Sqrt(diff.x * diff.x + diff.y * diff.y + diff.z * diff.z);
    }
}
