/*
 * Runs the player's interactions with the world, every frame, from one MonoBehaviour. Rays cast
 * from the camera decide what the held inventory slot (activeSlot.theirSlot, index 0) can do with
 * the aimed object. The code edits that slot's ID, quantity, condition and stack size directly,
 * then refreshes the slot view and saves through SaveLoadManager. Update works in a fixed order:
 * key shortcuts, eating, the Interactions-layer ray for furniture, torches, boxes, chests,
 * furnaces and watermakers, then raft building, chopping and pickups last. Sleeping and sitting
 * are coroutine chains that move the camera to a captured pose and back; the sleep chain passes
 * through an optional ad and WeatherMaster.NextDay. Fields such as objectHit and destroyMode are
 * shared across these sections, so later code in a frame sees what earlier code set.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using FMODUnity;
using CyneVik.Ads;
using System.Runtime.ExceptionServices;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random; //Defines how to interact

namespace PROJECT.Scripts
{
    public partial class Interactions : MonoBehaviour
    {
        /// <summary>
        /// Every raycast here starts at this camera's position and points along its forward axis.
        /// While the player sleeps or sits, the camera is parented to the furniture. CamToChar
        /// parents it back under this transform at local (0, 0.65, 0).
        /// </summary>
        public Camera cam;
        public Inventory inventory;
        /// <summary>
        /// Overwritten with the Chest component of a chest on every frame the interaction ray rests
        /// on that chest. The press that opens the chest GUI comes after that assignment.
        /// </summary>
        public Chest chest;
        public GUI_manager guiManager;
        public WeatherMaster wmMaster;
        /// <summary>
        /// i is the slot cursor of AddAfterFullStack, which sets it back to 0 before returning. The
        /// pickup loop in Update declares a local i of its own, so that loop never reads or changes
        /// this field.
        /// </summary>
        private int i, p;

        public bool runInEditMode;
        public ActiveItem activeSlot;
        /// <summary>
        /// True while the object under the pickup ray differs from lastPick. AddItem(int, int, int)
        /// grants pick experience only while this is true, then clears it and records the object as
        /// lastPick. One object therefore yields experience at most once until the ray moves to a
        /// different object.
        /// </summary>
        bool addExp = true;

        /// <summary>
        /// Set when the Take button is released over a Pickable. It stays set across frames until a
        /// transfer completes or the space check finds the inventory full.
        /// </summary>
        public bool pick;

        /// <summary>
        /// While true, Update runs the placement block each frame. BuildOn sets it and BuildOff
        /// clears it. The C and Z keys change buildIndex only while it is false, because in build
        /// mode the same keys rotate the aimed build trigger.
        /// </summary>
        public bool buildMode;
        /// <summary>
        /// Remembers that the previous frame was in build mode. The teardown branch (hide the
        /// cancel and rotate buttons, deactivate nearby build controllers) therefore runs exactly
        /// once, on the first frame after build mode ends.
        /// </summary>
        bool buildActive = false;
        /// <summary>
        /// Read on every Build press and by the can-build and cannot-build button toggle. BuildOff
        /// clears it.
        /// </summary>
        public bool canBuild = false;
        /// <summary>
        /// Enables the chop ray in Update. G toggles it, but the interaction branches also force it
        /// each frame: true whenever the aimed object offers no other action, false on arrival at
        /// an object named Box.
        /// </summary>
        public bool destroyMode = false;

        public FirstPersonController fpsc;
        /// <summary>
        /// Index into buildAbles of the piece being placed. The same number is passed to
        /// BuildTrigger.Activate and to AddNewBuildable. Indices 0, 3, 5, 6, 7, 12, 13, 15, 16, 17
        /// and 20 take their own branches in the placement code.
        /// </summary>
        public int buildIndex;

        /// <summary>
        /// Result of the space check for one pickable entry. Update sets it false at the end of
        /// each frame that does not return early.
        /// </summary>
        bool haveFreeSlot;

        /// <summary>
        /// WaveObjectMover on the root of the object under the build ray. While a placement is
        /// aimed, it is disabled and the root is snapped to rotation (0, 25, 0), so phantom and
        /// piece are positioned against that fixed pose rather than a moving one.
        /// </summary>
        WaveObjectMover wave;
        public SaveLoadManager slManager;
        public CharacterStats statsScript;
        public Animator arms;
        public Animator eyes;
        /// <summary>
        /// If hook is parented to an object being picked up, it is unparented first, so it is not
        /// left attached to that object.
        /// </summary>
        public Transform hook;
        public Transform objectHit;
        public Transform attackTarget;
        public GameObject lastPick;
        /// <summary>
        /// Shown from Sleep or Sit until CamToChar finishes returning the camera.
        /// </summary>
        public GameObject blocker;
        public GameObject torchTut;
        public GameObject buttonInteract;
        public GameObject buttonChop;
        public GameObject buttonEat;
        public GameObject buttonSit;
        public GameObject buttonSitCancel;
        public GameObject buttonSleep;
        public GameObject buttonCanBuild;
        public GameObject buttonCantBuild;
        public GameObject buttonBuildCancel;
        public GameObject rotButtons;
        /// <summary>
        /// Prefabs instantiated on placement, indexed by buildIndex. The C and Z keys wrap the
        /// index over the length of this array.
        /// </summary>
        public GameObject[] buildAbles;
        /// <summary>
        /// Deactivated as a group when the wall torch ray hits no usable trigger. The foundation
        /// path uses hitColliders instead.
        /// </summary>
        public GameObject[] buildControllers;
        /// <summary>
        /// Local rotation last given to a build trigger for indices 3, 16 and 17. It is reapplied
        /// each frame to whichever trigger is aimed at, so the chosen 90 degree turn carries over
        /// when the aim moves to another trigger.
        /// </summary>
        public Vector3 buildTriggerPrevRot;
        /// <summary>
        /// World position and euler angles of the camera, captured just before sitting or sleeping.
        /// CamToChar moves the camera back to them.
        /// </summary>
        public Vector3 camPos;
        public Vector3 camRot;
        /// <summary>
        /// Target pose read from a CamPos transform when the player sits or sleeps. Both CamToBed
        /// and CamToTable move toward it.
        /// </summary>
        public Vector3 bedCamPos;
        public Vector3 bedCamRot;

        bool chop = false;
        /// <summary>
        /// Kept so that SitCancel can stop the approach before starting CamToChar. Without it, two
        /// coroutines would drive the camera at once.
        /// </summary>
        Coroutine camToTable;
        /// <summary>
        /// Static, so every Interactions instance shares one flag and other code can read it
        /// without a reference. isSitting changes food and water amounts, hides chop and sit
        /// prompts and enables SitCancel.
        /// </summary>
        public static bool isSleeping = false;
        public static bool isSitting = false;

        /// <summary>
        /// Event paths are set in the inspector. Awake builds one instance per path, and each play
        /// calls start on that same instance.
        /// </summary>
        [EventRef] public string FMODEvent_axe;
        private FMOD.Studio.EventInstance FMODEventInstance_axe;
        [EventRef] public string FMODEvent_hammer;
        private FMOD.Studio.EventInstance FMODEventInstance_hammer;

        [EventRef] public string FMODEvent_eat;
        private FMOD.Studio.EventInstance FMODEventInstance_eat;
        [EventRef] public string FMODEvent_drink;
        private FMOD.Studio.EventInstance FMODEventInstance_drink;
        [EventRef] public string FMODEvent_chest_open;
        private FMOD.Studio.EventInstance FMODEventInstance_chest_open;

        /// <summary>
        /// Result of the latest build-mode OverlapSphere. It is kept as a field so later frames,
        /// including the teardown after build mode ends, can deactivate the same controllers.
        /// </summary>
        private Collider[] hitColliders;

        /// <summary>
        /// Looks up SAVE_MANAGER by name, replacing any slManager assigned in the inspector. It
        /// also creates the FMOD instances once, before any Update can call start on them.
        /// </summary>
        void Awake()
        {
            slManager = GameObject.Find("SAVE_MANAGER").GetComponent<SaveLoadManager>();

            FMODEventInstance_axe = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_axe);
            FMODEventInstance_hammer = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_hammer);

            FMODEventInstance_eat = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_eat);
            FMODEventInstance_drink = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_drink);

            FMODEventInstance_chest_open = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_chest_open);
        }

        /// <summary>
        /// Enters placement for the given index. Update calls it after each successful build, so
        /// the player is left ready to place another of the same piece.
        /// </summary>
        void BuildOn(int index)
        {
            buildIndex = index;
            buildMode = true;
        }

        /// <summary>
        /// Leaves placement: hides the cancel and can-build buttons and clears canBuild and
        /// buildMode. Update also calls it whenever the held slot becomes empty (ID 0) during build
        /// mode.
        /// </summary>
        public void BuildOff()
        {
            if (buttonBuildCancel.activeSelf)
                buttonBuildCancel.SetActive(false);

            if (buttonCanBuild.activeSelf)
                buttonCanBuild.SetActive(false);

            canBuild = false;
            buildMode = false;
        }

        /// <summary>
        /// Casts a 2.5 unit ray with no layer mask from the camera. Any hit wears the held item
        /// unless creative mode is on. A hit tagged Shark also calls that Shark's Attack. A miss
        /// does nothing.
        /// </summary>
        public void Attack()
        {
            RaycastHit hit;
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 2.5f))
            {
                attackTarget = hit.transform;

                if (!SaveLoadManager.isCreative)
                    activeSlot.DamageItem();

                if (attackTarget.CompareTag("Shark"))
                    attackTarget.GetComponent<Shark>().Attack();
            }
        }

        /// <summary>
        /// Starts the sleep chain: CamToBed, then EyeClose, Wake, EyeOpen and CamToChar. The caller
        /// must first set bedCamPos, bedCamRot, camPos and camRot and parent the camera to the bed,
        /// because CamToBed moves toward those values.
        /// </summary>
        void Sleep()
        {
            fpsc.enabled = false;
            isSleeping = true;
            arms.SetBool("Sleep", true);
            blocker.SetActive(true);
            StartCoroutine(CamToBed());
        }
        
        /// <summary>
        /// Same setup as Sleep, except the Sit button is swapped for SitCancel and the coroutine
        /// handle is stored. Sitting has no timed end; it ends only through SitCancel in Update.
        /// </summary>
        void Sit()
        {
            fpsc.enabled = false;
            isSitting = true;

            if (!buttonSitCancel.activeSelf)
                buttonSitCancel.SetActive(true);

            if (buttonSit.activeSelf)
                buttonSit.SetActive(false);

            arms.SetBool("Sleep", true);
            blocker.SetActive(true);
            camToTable = StartCoroutine(CamToTable());
        }

        /// <summary>
        /// Each physics step moves the camera toward bedCamPos by 5 units and turns each euler axis
        /// toward bedCamRot by 125 degrees, both per second of Time.deltaTime. MoveTowards lands
        /// exactly on the target, so the loop ends. A 90 degree turn takes about 0.72 s.
        /// </summary>
        IEnumerator CamToBed()
        {
            float currEulersX, currEulersY, currEulersZ;

            // Unity compares Vector3 values with a small tolerance. eulerAngles is read back
            // normalized to 0..360, the same form bedCamRot was captured in, so an equal pose ends
            // the loop.
            while ((cam.transform.eulerAngles != bedCamRot) || (cam.transform.position != bedCamPos))
            {
                cam.transform.position = Vector3.MoveTowards(cam.transform.position, bedCamPos, Time.deltaTime * 5);
                // MoveTowardsAngle takes the shorter way around. From 350 to 10 degrees it turns
                // 20 degrees, not 340.
                currEulersX = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.x, bedCamRot.x, Time.deltaTime * 125);
                currEulersY = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.y, bedCamRot.y, Time.deltaTime * 125);
                currEulersZ = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, bedCamRot.z, Time.deltaTime * 125);

                cam.transform.eulerAngles = new Vector3(currEulersX, currEulersY, currEulersZ);
                yield return new WaitForFixedUpdate();
            }

            // Plays the eye-closing animation. One second later, EyeClose chooses between showing
            // an ad and waking at once.
            eyes.SetTrigger("Close");
            StartCoroutine(EyeClose());
        }

        /// <summary>
        /// Same approach as CamToBed, but it ends with no eye animation. The camera stays at the
        /// seat pose until SitCancel stops this coroutine and starts CamToChar.
        /// </summary>
        IEnumerator CamToTable()
        {
            float currEulersX, currEulersY, currEulersZ;

            while ((cam.transform.eulerAngles != bedCamRot) || (cam.transform.position != bedCamPos))
            {
                cam.transform.position = Vector3.MoveTowards(cam.transform.position, bedCamPos, Time.deltaTime * 5);
                currEulersX = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.x, bedCamRot.x, Time.deltaTime * 125);
                currEulersY = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.y, bedCamRot.y, Time.deltaTime * 125);
                currEulersZ = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, bedCamRot.z, Time.deltaTime * 125);

                cam.transform.eulerAngles = new Vector3(currEulersX, currEulersY, currEulersZ);
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// After one second, wakes at once if AdManager reports no ad network ready. Otherwise it
        /// shows the "video" placement through Unity Ads and leaves waking to HandleShowResult.
        /// </summary>
        IEnumerator EyeClose()
        {
            yield return new WaitForSeconds(1);
            {
                if (!AdManager.Instance.IsReadyAnyNetwork())
                {
                    Wake();
                    yield break;
                }

                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("video", options);
            }
        }

        //код обработки результатов показаной рекламы
        void HandleShowResult(ShowResult result)
        {
            // Finished, skipped and failed ads all wake the player, so the day advances whatever
            // happens with the ad. Any other value throws ArgumentOutOfRangeException and Wake is
            // not called.
            switch (result)
            {
                case ShowResult.Finished:
                    Wake();
                    break;
                case ShowResult.Skipped:
                    Wake();
                    break;
                case ShowResult.Failed:
                    Wake();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(result), result, null);
            }
        }

        /// <summary>
        /// Advances the day through WeatherMaster and sets cycle to 7. The bed accepts cycle 18 to
        /// 23.99 or below 7, so right after waking the bed no longer offers sleep.
        /// </summary>
        void Wake()
        {
            wmMaster.NextDay();
            wmMaster.cycle = 7;
            eyes.SetTrigger("Open");
            StartCoroutine(EyeOpen());
        }

        /// <summary>
        /// Gives the eye-opening animation one second before the camera starts moving back.
        /// </summary>
        IEnumerator EyeOpen()
        {
            yield return new WaitForSeconds(1);
            StartCoroutine(CamToChar());
        }

        /// <summary>
        /// Shared exit for sleeping and sitting. It returns the camera to camPos and camRot at the
        /// same rates as the approach, parents it back under this transform, then restores the slot
        /// buttons, arms, blocker and controller and clears both static flags.
        /// </summary>
        IEnumerator CamToChar()
        {
            float currEulersX, currEulersY, currEulersZ;

            // Rotation is compared as quaternions, which Unity treats as equal when nearly
            // aligned. Two euler triples that describe the same orientation therefore still end
            // the loop.
            while ((cam.transform.rotation != Quaternion.Euler(camRot)) || (cam.transform.position != camPos))
            {
                cam.transform.position = Vector3.MoveTowards(cam.transform.position, camPos, Time.deltaTime * 5);
                currEulersX = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.x, camRot.x, Time.deltaTime * 125);
                currEulersY = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.y, camRot.y, Time.deltaTime * 125);
                currEulersZ = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, camRot.z, Time.deltaTime * 125);

                cam.transform.eulerAngles = new Vector3(currEulersX, currEulersY, currEulersZ);
                yield return new WaitForFixedUpdate();
            }

            // After reparenting, the local offset is set explicitly instead of being derived from
            // camPos.
            cam.transform.parent = this.transform;
            cam.transform.localPosition = new Vector3(0, 0.65f, 0);

            activeSlot.SetButtons();
            arms.SetBool("Sleep", false);
            blocker.SetActive(false);
            fpsc.enabled = true;
            isSleeping = false;
            isSitting = false;
        }

        /// <summary>
        /// Each section reads the ray results and flags it needs. objectHit is overwritten by
        /// several sections in one frame, and destroyMode set by the interaction ray decides
        /// whether the chop ray runs further down.
        /// </summary>
        void Update()
        {
            // Key 1 adds 20 each of item IDs 1, 3, 10 and 6 through AddItem(int, int). The
            // returned bool is ignored, so anything that does not fit is lost.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                AddItem(1, 20); //stick
                AddItem(3, 20); //leaf
                AddItem(10, 20); //sisal
                AddItem(6, 20); //seeds
            }

            //BUILDABLES

            if (Input.GetKeyUp(KeyCode.G) && !destroyMode)
                destroyMode = true;
            else
            if (Input.GetKeyUp(KeyCode.G) && destroyMode)
                destroyMode = false;

            // C and Z step buildIndex with wraparound. With 21 prefabs, C at index 20 goes to 0
            // and Z at index 0 goes to 20.
            if (Input.GetKeyDown(KeyCode.C) && !buildMode)
            {
                if (buildIndex < buildAbles.Length - 1)
                    buildIndex++;
                else buildIndex = 0;
            }
            if (Input.GetKeyDown(KeyCode.Z) && !buildMode)
            {
                if (buildIndex > 0)
                    buildIndex--;
                else buildIndex = buildAbles.Length - 1;
            }
            
            // While ID 19 is held, the arms' Attack bool follows the Attack button every frame, so
            // the swing lasts as long as the button is held.
            if (activeSlot.theirSlot.propID[0] == 19)
                arms.SetBool("Attack", CrossPlatformInputManager.GetButton("Attack"));
            
            // Works only while sitting. CamToChar both reverses the camera and clears isSitting,
            // so this block runs once per sit.
            if (isSitting && CrossPlatformInputManager.GetButtonUp("SitCancel"))
            {
                StopCoroutine(camToTable);
                StartCoroutine(CamToChar());
                if (buttonSitCancel.activeSelf)
                    buttonSitCancel.SetActive(false);
            }

            // The eat prompt appears only when the held item would help: ID 37 when food or water
            // is below 0.95, ID 16 when food is below 0.95, IDs 31 or 35 when water is below 0.95.
            // && binds tighter than ||, so the first clause reads as ID 37 and (food or water
            // low).
            if (activeSlot.theirSlot.propID[0] == 37 && ((statsScript.currentFood < 0.95f) || (statsScript.currentWater < 0.95f)) ||
                ((activeSlot.theirSlot.propID[0] == 16) && (statsScript.currentFood < 0.95f)) ||
                ((activeSlot.theirSlot.propID[0] == 31 || activeSlot.theirSlot.propID[0] == 35) && (statsScript.currentWater < 0.95f)))
            {
                if (!buttonEat.activeSelf)
                    buttonEat.SetActive(true);

                if (CrossPlatformInputManager.GetButtonUp("Eat"))
                {
                    // Each case plays its sound, changes the stats, uses up or wears the held
                    // item, refreshes the slot view and saves slots. Sitting gives larger gains
                    // than standing.
                    switch (activeSlot.theirSlot.propID[0])
                    {
                        //ecomig fish/food
                        case 16:

                            FMODEventInstance_eat.start();

                            if (!isSitting)
                            { //ADD TO SPEED FOR FOOD {STATS}
                                // Standing adds 0.2 food and sitting adds 0.35, capped at 1.0.
                                // Food 0.7 becomes 0.9 standing; sitting it is above 0.65, so it
                                // becomes 1.0. Eating this ID then costs 0.1 water, floored at 0,
                                // so water 0.05 becomes 0.
                                if (statsScript.currentFood <= 0.8f)
                                    statsScript.currentFood += 0.2f;
                                else statsScript.currentFood = 1.0f;
                            }
                            else
                            {
                                if (statsScript.currentFood <= 0.65f)
                                    statsScript.currentFood += 0.35f;
                                else statsScript.currentFood = 1.0f;
                            }

                            //REMOVE FROM SPEED FOR WATER {STATS}
                            if (statsScript.currentWater >= 0.1f)
                                statsScript.currentWater -= 0.1f;
                            else statsScript.currentWater = 0f;

                            // Removes one unit. When the stack reaches 0, the slot's ID and
                            // maxStack are cleared so it reads as empty; propCond is left as it
                            // was.
                            activeSlot.theirSlot.quantity[0] -= 1;
                            if (activeSlot.theirSlot.quantity[0] == 0)
                            {
                                activeSlot.theirSlot.propID[0] = 0;
                                activeSlot.theirSlot.maxStack[0] = 0;
                            }
                            activeSlot.itemHolder.SetID_in_that_cell();
                            slManager.SaveSlots();
                            break;
                        //ecomig cup
                        case 31:

                            FMODEventInstance_drink.start();

                            // Clears TutorialManager.cup the first time this ID is drunk.
                            if (TutorialManager.cup)
                                TutorialManager.cup = false;

                            if (!isSitting)
                            { //ADD TO SPEED FOR WATER {STATS}
                                // Standing adds 0.25 water when below 0.75; sitting adds 0.4 when
                                // below 0.6; otherwise water becomes 1.0. Water 0.5 becomes 0.75
                                // standing or 0.9 sitting.
                                if (statsScript.currentWater < 0.75f)
                                    statsScript.currentWater += 0.25f;
                                else statsScript.currentWater = 1.0f;
                            }
                            else
                            {
                                if (statsScript.currentWater < 0.6f)
                                    statsScript.currentWater += 0.4f;
                                else statsScript.currentWater = 1.0f;
                            }

                            // The item stays in the slot but becomes ID 30 and loses 13 condition.
                            // At 0 or below the whole slot is wiped. Condition 26 allows two
                            // drinks: 26 to 13, then 13 to 0, which clears the slot.
                            activeSlot.theirSlot.propID[0] = 30;
                            activeSlot.theirSlot.propCond[0] -= 13;
                            if (activeSlot.theirSlot.propCond[0] <= 0)
                            {
                                activeSlot.theirSlot.propID[0] = 0;
                                activeSlot.theirSlot.quantity[0] = 0;
                                activeSlot.theirSlot.propCond[0] = 0;
                                activeSlot.theirSlot.maxStack[0] = 0;
                            }

                            activeSlot.itemHolder.SetID_in_that_cell();
                            slManager.SaveSlots();
                            break;
                        case 35:

                            // Same water gain as ID 31, but this ID is handled as a stack: one
                            // unit is used up instead of the item changing ID.
                            FMODEventInstance_drink.start();

                            if (!isSitting)
                            { //ADD TO SPEED FOR WATER {STATS}
                                if (statsScript.currentWater < 0.75f)
                                    statsScript.currentWater += 0.25f;
                                else statsScript.currentWater = 1.0f;
                            }
                            else
                            {
                                if (statsScript.currentWater < 0.6f)
                                    statsScript.currentWater += 0.4f;
                                else statsScript.currentWater = 1.0f;
                            }

                            activeSlot.theirSlot.quantity[0] -= 1;
                            if (activeSlot.theirSlot.quantity[0] == 0)
                            {
                                activeSlot.theirSlot.propID[0] = 0;
                                activeSlot.theirSlot.maxStack[0] = 0;
                            }
                            activeSlot.itemHolder.SetID_in_that_cell();
                            slManager.SaveSlots();
                            break;
                        case 37:

                            // Plays both the eat and the drink sound. Standing gives 0.05 food and
                            // 0.1 water; sitting gives 0.15 and 0.2; each is capped at 1.0.
                            // Standing, food 0.9 and water 0.85 both become 0.95.
                            FMODEventInstance_eat.start();
                            FMODEventInstance_drink.start();

                            if (!isSitting)
                            { //ADD TO SPEED FOR WATER/FOOD{STATS}
                                if (statsScript.currentFood < 0.95f)
                                    statsScript.currentFood += 0.05f;
                                else statsScript.currentFood = 1.0f;

                                if (statsScript.currentWater < 0.9f)
                                    statsScript.currentWater += 0.1f;
                                else statsScript.currentWater = 1.0f;
                            }
                            else
                            {
                                if (statsScript.currentFood < 0.85f)
                                    statsScript.currentFood += 0.15f;
                                else statsScript.currentFood = 1.0f;

                                if (statsScript.currentWater < 0.8f)
                                    statsScript.currentWater += 0.2f;
                                else statsScript.currentWater = 1.0f;
                            }

                            activeSlot.theirSlot.quantity[0] -= 1;
                            if (activeSlot.theirSlot.quantity[0] == 0)
                            {
                                activeSlot.theirSlot.propID[0] = 0;
                                activeSlot.theirSlot.maxStack[0] = 0;
                            }
                            activeSlot.itemHolder.SetID_in_that_cell();
                            slManager.SaveSlots();
                            break;
                    }
                }
            }
            else if (buttonEat.activeSelf)
                buttonEat.SetActive(false);

            //Furnace
            RaycastHit hit;

            // Only colliders on the Interactions layer within 2.5 units count here. On a miss, a
            // second ray of 3 units with no mask checks for WaterCollider.
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 2.5f, LayerMask.GetMask("Interactions")))
            {
                // Every branch below chooses by the hit object's name and the held item's ID, then
                // shows or hides buttonInteract for this frame.
                objectHit = hit.transform;

                //!!ACTION WITH INTERRACTIONS!!
                if (objectHit.CompareTag("Interactable"))
                {
                    // The target pose comes from a CamPos transform under the hit object's parent.
                    // The camera is parented to that same parent before Sit, so it moves with the
                    // furniture while seated.
                    if (objectHit.name == "table" || objectHit.name == "chair")
                    {
                        if (!buttonSit.activeSelf && !isSitting)
                            buttonSit.SetActive(true);

                        if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Sit")))
                        {
                            bedCamPos = objectHit.parent.Find("CamPos").position;
                            bedCamRot = objectHit.parent.Find("CamPos").eulerAngles;
                            camPos = cam.transform.position;
                            camRot = cam.transform.eulerAngles;

                            cam.transform.parent = objectHit.parent;
                            Sit();
                        }
                    }
                    else
                    {
                        if (objectHit.name == "bed")
                        {
                            // Sleeping is allowed from cycle 18 through 23.99 and before 7. Cycle
                            // 22 or 3 shows the prompt; cycle 12 hides it.
                            if ((wmMaster.cycle >= 18 && wmMaster.cycle <= 23.99f) ||
                                (wmMaster.cycle < 7))
                            {
                                if (!buttonSleep.activeSelf)
                                    buttonSleep.SetActive(true);
                            }
                            else if (buttonSleep.activeSelf) buttonSleep.SetActive(false);

                            if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                            {
                                // The pose is captured on any press. The camera is parented to the
                                // bed and Sleep started only if the time check passes again.
                                bedCamPos = objectHit.Find("CamPos").position;
                                bedCamRot = objectHit.Find("CamPos").eulerAngles;
                                camPos = cam.transform.position;
                                camRot = cam.transform.eulerAngles;

                                if ((wmMaster.cycle >= 18 && wmMaster.cycle <= 23.99f) ||
                                (wmMaster.cycle < 7))
                                {
                                    cam.transform.parent = objectHit;
                                    Sleep();
                                }
                            }
                        }
                        else
                        {
                            if (objectHit.name == "FloorTorchInteractionTrigger")
                            {
                                // Three outcomes. Holding ID 32 while the torch has no fat adds
                                // fat through UseTorch(1), and the held item becomes ID 30 with 13
                                // less condition. A torch that has fat offers UseTorch(2) whatever
                                // is held. Otherwise the press opens torchTut.
                                FloorTorch ft = objectHit.parent.GetComponent<FloorTorch>();

                                if (ft.gotFat == false && activeSlot.theirSlot.propID[0] == 32)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                                    {
                                        ft.UseTorch(1);
                                        activeSlot.theirSlot.propID[0] = 30;
                                        activeSlot.theirSlot.propCond[0] -= 13;
                                        if (activeSlot.theirSlot.propCond[0] <= 0)
                                        {
                                            activeSlot.theirSlot.propID[0] = 0;
                                            activeSlot.theirSlot.quantity[0] = 0;
                                            activeSlot.theirSlot.propCond[0] = 0;
                                            activeSlot.theirSlot.maxStack[0] = 0;
                                        }

                                        if (buttonInteract.activeSelf)
                                            buttonInteract.SetActive(false);

                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        slManager.SaveSlots();
                                    }
                                }
                                else
                                if (ft.gotFat)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                                    {
                                        ft.UseTorch(2);

                                        if (buttonInteract.activeSelf)
                                            buttonInteract.SetActive(false);
                                    }
                                }
                                else
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                                        if (!torchTut.activeSelf)
                                            torchTut.SetActive(true);
                                }
                            }

                            else if (objectHit.name == "r_torch_interact_trigger")
                            {
                                // The WallTorchController sits two levels above the trigger. The
                                // prompt and UseTorch(1) are offered only while timerR is above 0;
                                // the left trigger does the same with timerL and UseTorch(2).
                                WallTorchController wtcRight = objectHit.parent.parent.GetComponent<WallTorchController>();

                                if (wtcRight.timerR > 0)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        wtcRight.UseTorch(1);
                                    }
                                }
                            }

                            else if (objectHit.name == "l_torch_interact_trigger")
                            {
                                WallTorchController wtcLeft = objectHit.parent.parent.GetComponent<WallTorchController>();

                                if (wtcLeft.timerL > 0)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        wtcLeft.UseTorch(2);
                                    }
                                }
                            }

                            else if (objectHit.name == "Box")
                            {
                                // Cleared on arrival so the chop ray is off while the box offers
                                // an action. The final else of this branch turns it back on when
                                // no action applies.
                                destroyMode = false; //SIMPLE FIX

                                // Checked in order: ID 3 adds dirt to a box without it, ID 6 adds
                                // seeds once dirt is in, ID 8 wets a box that has dirt. Each use
                                // saves the slots, calls slManager.Save(11) and plays the box's
                                // Use.
                                PalmBox pBox = objectHit.GetComponent<PalmBox>();
                                //NEW SOIL
                                if (activeSlot.theirSlot.propID[0] == 3 && pBox.gotDirt == false)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        pBox.gotDirt = true;
                                        // One unit of the held stack is spent. At zero the ID and
                                        // maxStack are cleared, as in the eating cases.
                                        activeSlot.theirSlot.quantity[0] -= 1;
                                        if (activeSlot.theirSlot.quantity[0] == 0)
                                        {
                                            activeSlot.theirSlot.propID[0] = 0;
                                            activeSlot.theirSlot.maxStack[0] = 0;
                                        }
                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        slManager.SaveSlots();
                                        slManager.Save(11);
                                        pBox.Use(); //animation
                                    }
                                }
                                else if (activeSlot.theirSlot.propID[0] == 6 && pBox.gotSeeds == false && pBox.gotDirt == true)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        pBox.gotSeeds = true;
                                        activeSlot.theirSlot.quantity[0] -= 1;
                                        if (activeSlot.theirSlot.quantity[0] == 0)
                                        {
                                            activeSlot.theirSlot.propID[0] = 0;
                                            activeSlot.theirSlot.maxStack[0] = 0;
                                        }
                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        slManager.SaveSlots();
                                        slManager.Save(11);
                                        pBox.Use(); //animation
                                    }
                                }
                                else if (activeSlot.theirSlot.propID[0] == 8 && pBox.wet == false && pBox.gotDirt == true)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        // The held ID 8 is worn unless creative mode is on. It
                                        // then becomes a single ID 7 if its condition is still at
                                        // least 1; otherwise the slot is wiped.
                                        pBox.wet = true;
                                        if (!SaveLoadManager.isCreative)
                                            activeSlot.DamageItem();

                                        if (activeSlot.theirSlot.propCond[0] >= 1)
                                        {
                                            activeSlot.theirSlot.propID[0] = 7; //water Skin
                                            activeSlot.theirSlot.quantity[0] = 1;
                                            activeSlot.theirSlot.maxStack[0] = 1;
                                        }
                                        else
                                        {
                                            activeSlot.theirSlot.propID[0] = 0;
                                            activeSlot.theirSlot.propCond[0] = 0;
                                            activeSlot.theirSlot.quantity[0] = 0;
                                            activeSlot.theirSlot.maxStack[0] = 0;
                                        }

                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        slManager.SaveSlots();
                                        slManager.Save(11);
                                        pBox.Use();
                                    }
                                }
                                else
                                {
                                    destroyMode = true;
                                    if (buttonInteract.activeSelf)
                                        buttonInteract.SetActive(false);
                                }
                            }

                            else if (objectHit.name == "DoorBox")
                            {
                                if (!buttonInteract.activeSelf)
                                    buttonInteract.SetActive(true);

                                if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                {
                                    objectHit.GetComponent<Door>().Action();
                                }
                            }

                            else if (objectHit.name == "Chest")
                            {
                                if (!buttonInteract.activeSelf)
                                    buttonInteract.SetActive(true);

                                // Assigned every frame the chest is aimed at, before the press is
                                // checked, so the field already points at this chest when
                                // GUI_ChestInventory(true) opens.
                                chest = objectHit.GetComponent<Chest>();

                                if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                {
                                    FMODEventInstance_chest_open.start();
                                    guiManager.GUI_ChestInventory(true);
                                }
                            }

                            else if ((objectHit.name == "Furnace") &&
                              ((activeSlot.theirSlot.propID[0] == 15) ||
                              (activeSlot.theirSlot.propID[0] == 17) ||
                               (activeSlot.theirSlot.propID[0] == 1)))
                            {
                                // Placing needs ID 1 with no wood in the FirePlace, or ID 15 or 17
                                // with foodType 0. The press only starts the arms' Place animation
                                // and hides the prompt.
                                if ((activeSlot.theirSlot.propID[0] == 1 && !objectHit.GetComponent<FirePlace>().gotWood) ||
                                   ((activeSlot.theirSlot.propID[0] == 15 || activeSlot.theirSlot.propID[0] == 17) && (objectHit.GetComponent<FirePlace>().foodType == 0)))
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (Input.GetKeyDown(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Action")))
                                    {
                                        arms.SetBool("Place", true);

                                        if (buttonInteract.activeSelf)
                                            buttonInteract.SetActive(false);
                                    }
                                }
                                else
                                {
                                    if (buttonInteract.activeSelf)
                                        buttonInteract.SetActive(false);
                                    destroyMode = true;
                                }

                                // The transfer happens on a later frame, once the arms'
                                // AnimatorScript reports canTake. One unit goes to SetFood, the
                                // slot is cleared at zero, canTake is reset so the transfer fires
                                // once, and furnace state and slots are saved.
                                if (arms.GetComponent<AnimatorScript>().canTake)
                                {
                                    objectHit.GetComponent<FirePlace>().SetFood(activeSlot.theirSlot.propID[0]);

                                    activeSlot.theirSlot.quantity[0] -= 1;
                                    if (activeSlot.theirSlot.quantity[0] == 0)
                                    {
                                        activeSlot.theirSlot.propID[0] = 0;
                                        activeSlot.theirSlot.propCond[0] = 0;
                                        activeSlot.theirSlot.maxStack[0] = 0;
                                    }
                                    activeSlot.itemHolder.SetID_in_that_cell();
                                    arms.GetComponent<AnimatorScript>().canTake = false;
                                    slManager.FurnacesUpdate();
                                    slManager.SaveSlots();
                                }
                            }
                            else
                            if (objectHit.name == "Furnace" && (
                                (objectHit.GetComponent<FirePlace>().foodType == 16) ||
                                (objectHit.GetComponent<FirePlace>().foodType == 18)))
                            {
                                // Taking cooked food is offered with an empty hand, or with a
                                // same-ID stack (16 or 18) that has room. With ID 30 held, the
                                // prompt shows only when the fire has fat, and that case is
                                // handled below.
                                if ((activeSlot.theirSlot.propID[0] == 30) ||
                                    (activeSlot.theirSlot.propID[0] == 0) ||
                                    ((activeSlot.theirSlot.propID[0] == 16) && (objectHit.GetComponent<FirePlace>().foodType == 16) && (activeSlot.theirSlot.quantity[0] < activeSlot.theirSlot.maxStack[0])) ||
                                    ((activeSlot.theirSlot.propID[0] == 18) && (objectHit.GetComponent<FirePlace>().foodType == 18) && (activeSlot.theirSlot.quantity[0] < activeSlot.theirSlot.maxStack[0])))
                                {
                                    if (activeSlot.theirSlot.propID[0] != 30)
                                    {
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                            arms.SetBool("Take", true);
                                    }
                                    else if (objectHit.GetComponent<FirePlace>().gotFat == true)
                                    {
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);
                                    }
                                    else if (buttonInteract.activeSelf)
                                        buttonInteract.SetActive(false);
                                }
                                else
                                if (buttonInteract.activeSelf)
                                    buttonInteract.SetActive(false);

                                // With ID 30 held, releasing Action on a fire with fat turns the
                                // held item into ID 32 and clears the fire's fat.
                                if (activeSlot.theirSlot.propID[0] == 30)
                                {
                                    FirePlace fp = objectHit.GetComponent<FirePlace>();

                                    if (fp.gotFat == true)
                                    {
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                        {
                                            activeSlot.theirSlot.propID[0] = 32;
                                            fp.gotFat = false;

                                            if (buttonInteract.activeSelf)
                                                buttonInteract.SetActive(false);

                                            activeSlot.itemHolder.SetID_in_that_cell();
                                            slManager.FurnacesUpdate();
                                            slManager.SaveSlots();
                                        }
                                    }
                                }
                                else
                                {
                                    // When the Take animation sets canTake, one cooked unit is
                                    // added. An empty slot goes from 0 to 1, with maxStack 5 for
                                    // ID 16 and 3 for ID 18. FoodTaken then clears the furnace.
                                    if (arms.GetComponent<AnimatorScript>().canTake)
                                    {
                                        if (objectHit.GetComponent<FirePlace>().foodType == 16)
                                        {
                                            activeSlot.theirSlot.propID[0] = 16;
                                            activeSlot.theirSlot.propCond[0] = 0;
                                            activeSlot.theirSlot.quantity[0] += 1;
                                            activeSlot.theirSlot.maxStack[0] = 5;
                                        }

                                        if (objectHit.GetComponent<FirePlace>().foodType == 18)
                                        {
                                            activeSlot.theirSlot.propID[0] = 18;
                                            activeSlot.theirSlot.propCond[0] = 0;
                                            activeSlot.theirSlot.quantity[0] += 1;
                                            activeSlot.theirSlot.maxStack[0] = 3;
                                        }

                                        objectHit.GetComponent<FirePlace>().FoodTaken();
                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        destroyMode = true;

                                        if (buttonInteract.activeSelf)
                                            buttonInteract.SetActive(false);

                                        slManager.FurnacesUpdate();
                                        slManager.SaveSlots();
                                    }
                                }
                            }
                            else
                                if (objectHit.name == "Furnace" && activeSlot.theirSlot.propID[0] == 30)
                            {
                                // Reached for a furnace without food of ID 16 or 18 while ID 30 is
                                // held. The fat exchange is the same as in the cooked-food branch
                                // above.
                                FirePlace fp = objectHit.GetComponent<FirePlace>();

                                if (fp.gotFat == true)
                                {
                                    if (!buttonInteract.activeSelf)
                                        buttonInteract.SetActive(true);

                                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                                    {
                                        activeSlot.theirSlot.propID[0] = 32;
                                        fp.gotFat = false;

                                        if (buttonInteract.activeSelf)
                                            buttonInteract.SetActive(false);

                                        activeSlot.itemHolder.SetID_in_that_cell();
                                        slManager.FurnacesUpdate();
                                        slManager.SaveSlots();
                                    }
                                }
                            }

                            else
                            {
                                // Watermaker actions are tried in order: wood (ID 1), cup (ID 30),
                                // skin (ID 8), then taking the result with an empty hand. The
                                // prompt is hidden when none fits, for example holding ID 1 when
                                // wood is already in.
                                if (objectHit.name == "Watermaker" &&
                                    (activeSlot.theirSlot.propID[0] == 8 || activeSlot.theirSlot.propID[0] == 30 || activeSlot.theirSlot.propID[0] == 1 || activeSlot.theirSlot.propID[0] == 0))
                                {
                                    WaterMaker wm = objectHit.GetComponent<WaterMaker>();

                                    if (activeSlot.theirSlot.propID[0] == 1 && wm.gotWood == false)
                                    { //Add wood
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                        {
                                            arms.SetBool("Place", true);

                                            if (buttonInteract.activeSelf)
                                                buttonInteract.SetActive(false);
                                        }

                                        // As at the furnace, the wood is taken only once the arms
                                        // animation sets canTake. The press itself only starts the
                                        // Place animation.
                                        if (arms.GetComponent<AnimatorScript>().canTake)
                                        {
                                            wm.gotWood = true;
                                            wm.SetStuff();
                                            activeSlot.theirSlot.quantity[0] -= 1;
                                            if (activeSlot.theirSlot.quantity[0] == 0)
                                            {
                                                activeSlot.theirSlot.propID[0] = 0;
                                                activeSlot.theirSlot.propCond[0] = 0;
                                                activeSlot.theirSlot.quantity[0] = 0;
                                                activeSlot.theirSlot.maxStack[0] = 0;
                                            }
                                            activeSlot.itemHolder.SetID_in_that_cell();
                                            slManager.SaveSlots();
                                        }
                                    }
                                    else
                                    if (activeSlot.theirSlot.propID[0] == 30 && wm.gotCup == false)
                                    { //Add cup
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                        {
                                            arms.SetBool("Place", true);

                                            if (buttonInteract.activeSelf)
                                                buttonInteract.SetActive(false);
                                        }

                                        if (arms.GetComponent<AnimatorScript>().canTake)
                                        {
                                            // The cup's condition is stored in the watermaker
                                            // before the slot is emptied. The filled cup handed
                                            // back later carries that same condition.
                                            wm.cupCond = activeSlot.theirSlot.propCond[0];
                                            wm.gotCup = true;
                                            wm.SetStuff();
                                            activeSlot.theirSlot.propID[0] = 0;
                                            activeSlot.theirSlot.propCond[0] = 0;
                                            activeSlot.theirSlot.quantity[0] = 0;
                                            activeSlot.theirSlot.maxStack[0] = 0;
                                            activeSlot.itemHolder.SetID_in_that_cell();
                                            slManager.SaveSlots();
                                        }
                                    }
                                    else
                                    if (activeSlot.theirSlot.propID[0] == 8 && wm.gotWater == false)
                                    { //Add waterSkin
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                        {
                                            wm.gotWater = true;
                                            wm.SetStuff();

                                            if (buttonInteract.activeSelf)
                                                buttonInteract.SetActive(false);

                                            // Wear first, then a single ID 7 if condition is still
                                            // at least 1, otherwise a wiped slot. This is the same
                                            // rule used at the box and at open water.
                                            if (!SaveLoadManager.isCreative)
                                                activeSlot.DamageItem();

                                            if (activeSlot.theirSlot.propCond[0] >= 1)
                                            {
                                                activeSlot.theirSlot.propID[0] = 7; //water Skin
                                                activeSlot.theirSlot.quantity[0] = 1;
                                                activeSlot.theirSlot.maxStack[0] = 1;
                                            }
                                            else
                                            {
                                                activeSlot.theirSlot.propID[0] = 0;
                                                activeSlot.theirSlot.propCond[0] = 0;
                                                activeSlot.theirSlot.quantity[0] = 0;
                                                activeSlot.theirSlot.maxStack[0] = 0;
                                            }

                                            activeSlot.itemHolder.SetID_in_that_cell();
                                            slManager.SaveSlots();
                                        }
                                    }
                                    else
                                    if (activeSlot.theirSlot.propID[0] == 0 && wm.ready)
                                    { //Take cup
                                        if (!buttonInteract.activeSelf)
                                            buttonInteract.SetActive(true);

                                        if (CrossPlatformInputManager.GetButtonUp("Action"))
                                            arms.SetBool("Take", true);

                                        // After the Take animation, the empty slot receives one ID
                                        // 31 with the stored cupCond, and ready is cleared so it
                                        // cannot be taken twice.
                                        if (arms.GetComponent<AnimatorScript>().canTake)
                                        {
                                            activeSlot.theirSlot.propID[0] = 31;
                                            activeSlot.theirSlot.quantity[0] = 1;
                                            activeSlot.theirSlot.propCond[0] = wm.cupCond;
                                            activeSlot.theirSlot.maxStack[0] = 1;
                                            wm.ready = false;
                                            wm.SetStuff();

                                            if (buttonInteract.activeSelf)
                                                buttonInteract.SetActive(false);

                                            activeSlot.itemHolder.SetID_in_that_cell();
                                            slManager.SaveSlots();
                                        }
                                    }
                                    else if (buttonInteract.activeSelf)
                                        buttonInteract.SetActive(false);
                                }
                                else
                                {
                                    // Any other name tagged Interactable hides every prompt and
                                    // hands control to the chop ray.
                                    if (buttonChop.activeSelf)
                                        buttonChop.SetActive(false);

                                    if (buttonInteract.activeSelf)
                                        buttonInteract.SetActive(false);

                                    if (buttonSleep.activeSelf)
                                        buttonSleep.SetActive(false);

                                    if (buttonSit.activeSelf)
                                        buttonSit.SetActive(false);

                                    destroyMode = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A collider on the Interactions layer without the Interactable tag is treated
                    // like a miss.
                    if (buttonChop.activeSelf)
                        buttonChop.SetActive(false);

                    if (buttonInteract.activeSelf)
                        buttonInteract.SetActive(false);

                    if (buttonSleep.activeSelf)
                        buttonSleep.SetActive(false);

                    if (buttonSit.activeSelf)
                        buttonSit.SetActive(false);

                    destroyMode = true;
                }
            }
            else if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3f))
            {
                // This 3 unit ray has no layer mask, so any collider in front can block it. Only
                // an object named WaterCollider leads to an action.
                objectHit = hit.transform;
                // Holding ID 7 over water turns it into a single ID 8. This step causes no wear.
                if (objectHit.name == "WaterCollider" && activeSlot.theirSlot.propID[0] == 7)
                {
                    if (!buttonInteract.activeSelf)
                        buttonInteract.SetActive(true);

                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                    {
                        //waterskin
                        activeSlot.theirSlot.propID[0] = 8;
                        activeSlot.theirSlot.quantity[0] = 1;
                        activeSlot.theirSlot.maxStack[0] = 1;
                        activeSlot.itemHolder.SetID_in_that_cell();
                        slManager.SaveSlots();
                    }
                }
                else
                if (objectHit.name == "WaterCollider" && activeSlot.theirSlot.propID[0] == 8)
                {
                    if (!buttonInteract.activeSelf)
                        buttonInteract.SetActive(true);

                    // ID 8 over water is worn unless creative mode is on. It turns back into ID 7
                    // if condition stays at least 1; otherwise the slot is wiped.
                    if (CrossPlatformInputManager.GetButtonUp("Action"))
                    {
                        if (!SaveLoadManager.isCreative)
                            activeSlot.DamageItem();

                        if (activeSlot.theirSlot.propCond[0] >= 1)
                        {
                            activeSlot.theirSlot.propID[0] = 7;
                            activeSlot.theirSlot.quantity[0] = 1;
                            activeSlot.theirSlot.maxStack[0] = 1;
                        }
                        else
                        {
                            activeSlot.theirSlot.propID[0] = 0;
                            activeSlot.theirSlot.propCond[0] = 0;
                            activeSlot.theirSlot.quantity[0] = 0;
                            activeSlot.theirSlot.maxStack[0] = 0;
                        }
                        //waterSkin

                        activeSlot.itemHolder.SetID_in_that_cell();
                        slManager.SaveSlots();
                    }
                }
                else
                {
                    if (buttonChop.activeSelf)
                        buttonChop.SetActive(false);

                    if (buttonInteract.activeSelf)
                        buttonInteract.SetActive(false);

                    if (buttonSleep.activeSelf)
                        buttonSleep.SetActive(false);

                    if (buttonSit.activeSelf)
                        buttonSit.SetActive(false);

                    destroyMode = true;
                }
            }
            else
            {
                // Nothing within 3 units: all prompts are hidden and the chop ray is allowed.
                if (buttonChop.activeSelf)
                    buttonChop.SetActive(false);

                if (buttonInteract.activeSelf)
                    buttonInteract.SetActive(false);

                if (buttonSleep.activeSelf)
                    buttonSleep.SetActive(false);

                if (buttonSit.activeSelf)
                    buttonSit.SetActive(false);

                destroyMode = true;
            }

            //!!BUILDING HERE!!
            //!!BUILDING HERE!!

            if (buildMode)
            {
                // Build-mode buttons are refreshed every frame: cancel is always shown, and the
                // cannot-build button follows canBuild.
                if (!buttonBuildCancel.activeSelf)
                    buttonBuildCancel.SetActive(true);

                if (canBuild)
                {
                    if (buttonCantBuild.activeSelf)
                        buttonCantBuild.SetActive(false);
                }
                else
                if (!buttonCantBuild.activeSelf)
                    buttonCantBuild.SetActive(true);

                // An empty held slot ends build mode, but the rest of this block still runs for
                // the current frame.
                if (activeSlot.theirSlot.propID[0] == 0)
                    BuildOff();

                //Activate every build controller
                hitColliders = Physics.OverlapSphere(cam.transform.position, 4);
                // Every collider tagged BuildController within 4 units of the camera is activated
                // for the current buildIndex, every frame.
                foreach (var hitCollider in hitColliders)
                    if (hitCollider.CompareTag("BuildController"))
                        hitCollider.GetComponent<BuildTrigger>().Activate(buildIndex);

                //WALL TORCH
                if (buildIndex == 13)
                {
                    // Index 13 aims only at the WallTorch layer within 3.5 units and freezes the
                    // hit root's wave motion first.
                    if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3.5f, LayerMask.GetMask("WallTorch")))
                    {
                        objectHit = hit.transform;
                        wave = objectHit.root.GetComponent<WaveObjectMover>();
                        wave.enabled = false;
                        objectHit.root.eulerAngles = new Vector3(0, 25, 0);
                      
                        if (objectHit.gameObject.CompareTag("BuildTrigger"))
                        {
                            WallTorchController wtc = objectHit.parent.parent.parent.GetComponent<WallTorchController>();

                            // hasTorches 1 or 3 blocks the right mount and 2 or 3 blocks the left.
                            // For example, with 1 only the left trigger can take a torch.
                            if (((objectHit.name == "TorchTriggerRight" && wtc.hasTorches != 1 && wtc.hasTorches != 3) ||
                                (objectHit.name == "TorchTriggerLeft" && wtc.hasTorches != 2 && wtc.hasTorches != 3)))
                            {
                                // SetPhantomPos on the BuildTrigger two levels up moves the
                                // phantom to this trigger. Phantoms are then found by tag, and
                                // only those whose BoxCollider is enabled are built.
                                objectHit.parent.parent.GetComponent<BuildTrigger>().SetPhantomPos(objectHit);
                                GameObject[] phantom = GameObject.FindGameObjectsWithTag("Phantom");

                                if (Input.GetKeyUp(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Build")))
                                    if (canBuild)
                                    {
                                        FMODEventInstance_hammer.start();

                                        if (!SaveLoadManager.isCreative)
                                            activeSlot.DamageItem();

                                        // For each enabled phantom: build it, add the torch on the
                                        // aimed side with a full burn timer, reinitialize the
                                        // controller, save torch state and stay in build mode for
                                        // another placement.
                                        foreach (var spot in phantom)
                                            if (spot.GetComponent<BoxCollider>().enabled)
                                            {
                                                spot.GetComponent<CheckFreeSpace>().Build();

                                                switch (objectHit.name)
                                                {
                                                    case "TorchTriggerRight":
                                                        wtc.AddTorch(1);
                                                        wtc.timerR = wtc.burnTime;
                                                        wtc.Init();
                                                        break;
                                                    case "TorchTriggerLeft":
                                                        wtc.AddTorch(2);
                                                        wtc.timerL = wtc.burnTime;
                                                        wtc.Init();
                                                        break;
                                                }

                                                GameObject.Find("SAVE_MANAGER").GetComponent<SaveLoadManager>().TorchUpdate();
                                                BuildOn(buildIndex);
                                            }
                                    }
                            }
                            else //This resets WT's triggers
                            {
                                // An occupied mount deactivates every listed controller and lets
                                // the raft move again.
                                foreach (GameObject controller in buildControllers)
                                    controller.GetComponent<BuildTrigger>().Deactivate();

                                wave.enabled = true;
                            }
                        }
                        else if (!objectHit.gameObject.CompareTag("BuildTrigger"))
                        {
                            foreach (GameObject controller in buildControllers)
                                controller.GetComponent<BuildTrigger>().Deactivate();
                            wave.enabled = true;
                        }
                    }
                    else if (buildControllers != null)
                        foreach (GameObject controller in buildControllers)
                        {
                            // GetComponent returns null when a controller has no BuildTrigger;
                            // Unity's bool conversion on the result skips it.
                            BuildTrigger controllerToDeactivate = controller.GetComponent<BuildTrigger>();

                            if (controllerToDeactivate)
                                controllerToDeactivate.Deactivate();
                        }
                }
                else
                {
                    //Spike or raft raycast
                    if ((buildIndex == 12 || buildIndex == 15) && Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3.5f, LayerMask.GetMask("Spikes")
                        | LayerMask.GetMask("Raft")))
                    {
                        // Indices 12 and 15 aim at the Spikes and Raft layers within 3.5 units.
                        // Only a hit tagged BuildTrigger leads to placement.
                        objectHit = hit.transform;
                        if (objectHit.gameObject.CompareTag("BuildTrigger"))
                        {
                            wave = objectHit.root.GetComponent<WaveObjectMover>();
                            wave.enabled = false;
                            objectHit.root.eulerAngles = new Vector3(0, 25, 0);
                            objectHit.parent.parent.GetComponent<BuildTrigger>().SetPhantomPos(objectHit);
                            GameObject[] phantom = GameObject.FindGameObjectsWithTag("Phantom");

                            if (Input.GetKeyUp(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Build")))
                                if (canBuild)
                                {
                                    FMODEventInstance_hammer.start();

                                    if (!SaveLoadManager.isCreative)
                                        activeSlot.DamageItem();

                                    // Before instantiation, the root is snapped to yaw 25 again
                                    // and lifted to y 1, so the new piece is positioned against
                                    // that fixed pose.
                                    objectHit.root.eulerAngles = new Vector3(0, 25, 0);
                                    objectHit.root.position = new Vector3(objectHit.root.position.x, 1f, objectHit.root.position.z);
                                    GameObject buildable = Instantiate(buildAbles[buildIndex]);

                                    foreach (var spot in phantom)
                                        if (spot.GetComponent<BoxCollider>().enabled)
                                        {
                                            spot.GetComponent<CheckFreeSpace>().Build();
                                            // Position comes from the hit trigger and rotation
                                            // from the phantom spot. The piece is parented to the
                                            // raft root and registered with the save manager.
                                            buildable.transform.position = objectHit.position;
                                            buildable.transform.eulerAngles = new Vector3(0, buildable.transform.eulerAngles.y, 0);
                                            buildable.transform.rotation = spot.transform.rotation;
                                            buildable.transform.parent = objectHit.root;
                                            slManager.AddNewBuildable(buildIndex, buildable.transform);
                                        }
                                    // Calling BuildOff then BuildOn resets canBuild and the
                                    // buttons while keeping the same piece selected for the next
                                    // placement.
                                    BuildOff();
                                    BuildOn(buildIndex);
                                }
                            wave.enabled = true;
                        }
                        else if (buildControllers != null && !objectHit.gameObject.CompareTag("BuildTrigger"))
                            foreach (GameObject controller in buildControllers)
                                controller.GetComponent<BuildTrigger>().Deactivate();
                    } //Foundation raycast
                    else if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3.5f, LayerMask.GetMask("Raft")))
                    {
                        // Every other index aims only at the Raft layer. Wave motion stays off for
                        // the whole frame and is turned back on at the end of this branch.
                        objectHit = hit.transform;
                        wave = objectHit.root.GetComponent<WaveObjectMover>();
                        wave.enabled = false;
                        objectHit.root.eulerAngles = new Vector3(0, 25, 0);

                        if (objectHit.gameObject.CompareTag("BuildTrigger"))
                        {
                            objectHit.parent.parent.GetComponent<BuildTrigger>().SetPhantomPos(objectHit);
                            GameObject[] phantom = GameObject.FindGameObjectsWithTag("Phantom");

                            //Rotating system
                            if (buildIndex == 3 || buildIndex == 5 || buildIndex == 6 || buildIndex == 7 || buildIndex == 16 || buildIndex == 17)
                            {
                                // Indices 3, 5, 6, 7, 16 and 17 can be turned; other indices hide
                                // the rotate buttons.
                                if (!rotButtons.activeSelf)
                                    rotButtons.SetActive(true);

                                // Restoring the stored rotation each frame keeps the player's
                                // chosen turn when the aim moves to another trigger.
                                if (buildIndex == 3 || buildIndex == 16 || buildIndex == 17)
                                    objectHit.localEulerAngles = buildTriggerPrevRot; //quick fix for saving camera rot on shift

                                if (Input.GetKeyDown(KeyCode.C) || CrossPlatformInputManager.GetButtonDown("RotRight"))
                                    if (buildIndex == 3 || buildIndex == 16 || buildIndex == 17)
                                    {
                                        // 3, 16 and 17 turn 90 degrees per press (0, 90, 180) and
                                        // the result is stored. 5, 6 and 7 turn 45 degrees and are
                                        // set back to yaw 0 after building.
                                        objectHit.localEulerAngles += new Vector3(0, 90, 0);
                                        buildTriggerPrevRot = objectHit.localEulerAngles;
                                    }
                                    else
                                        objectHit.localEulerAngles += new Vector3(0, 45, 0);

                                if (Input.GetKeyDown(KeyCode.Z) || CrossPlatformInputManager.GetButtonDown("RotLeft"))
                                    if (buildIndex == 3 || buildIndex == 16 || buildIndex == 17)
                                    {
                                        objectHit.localEulerAngles += new Vector3(0, -90, 0);
                                        buildTriggerPrevRot = objectHit.localEulerAngles;
                                    }
                                    else
                                        objectHit.localEulerAngles += new Vector3(0, -45, 0);
                            }
                            else if (rotButtons.activeSelf)
                                rotButtons.SetActive(false);

                            if (Input.GetKeyUp(KeyCode.E) || (CrossPlatformInputManager.GetButtonUp("Build")))
                                if (canBuild)
                                {
                                    FMODEventInstance_hammer.start();

                                    if (!SaveLoadManager.isCreative)
                                        activeSlot.DamageItem();

                                    objectHit.root.eulerAngles = new Vector3(0, 25, 0);
                                    objectHit.root.position = new Vector3(objectHit.root.position.x, 1f, objectHit.root.position.z);
                                    // The parent depends on the index: 0 has no parent and stays
                                    // in world space, 20 goes under the raft root, and all others
                                    // go under the trigger's great-grandparent.
                                    GameObject buildable = Instantiate(buildAbles[buildIndex]);

                                    //parents
                                    if (buildIndex == 0)
                                        buildable.transform.parent = null;
                                    else if (buildIndex == 20)
                                        buildable.transform.parent = objectHit.root;
                                    else buildable.transform.parent = objectHit.parent.parent.parent;

                                    // 16 and 17 sit at the parent's origin with the trigger's
                                    // local rotation. The spot loop below does not change the
                                    // position of 16.
                                    if (buildIndex == 16 || buildIndex == 17)
                                    {
                                        buildable.transform.localPosition = Vector3.zero;
                                        buildable.transform.localEulerAngles = objectHit.localEulerAngles;
                                    }

                                    //positions
                                    foreach (var spot in phantom)
                                        if (spot.GetComponent<BoxCollider>().enabled)
                                        {
                                            spot.GetComponent<CheckFreeSpace>().Build();

                                            // Index 0 takes the spot's x and z at height 1 with
                                            // yaw 25. The other indices except 16 take the spot
                                            // position.
                                            if (buildIndex == 0)
                                            {
                                                buildable.transform.position = new Vector3(spot.transform.position.x, 1f, spot.transform.position.z);
                                                buildable.transform.eulerAngles = new Vector3(0, 25, 0);
                                            }
                                            else if (buildIndex != 16) //IMPORTANT TO INTERACT W/ 3 AND DON'T BUILD THERE
                                            {
                                                buildable.transform.position = spot.transform.position;
                                                buildable.transform.eulerAngles = new Vector3(0, buildable.transform.eulerAngles.y, 0);
                                            }

                                            // Applied last for every index, so the spot's rotation
                                            // replaces any rotation set above.
                                            buildable.transform.rotation = spot.transform.rotation;

                                            if (buildIndex == 5 || buildIndex == 6 || buildIndex == 7)
                                                objectHit.transform.localEulerAngles = new Vector3(objectHit.transform.localEulerAngles.x, 0, objectHit.transform.localEulerAngles.z); //reset rot on build
                                        }

                                    // The piece is registered once the spot loop has positioned
                                    // it. BuildOff and BuildOn then keep the same index selected.
                                    slManager.AddNewBuildable(buildIndex, buildable.transform);
                                    BuildOff();
                                    BuildOn(buildIndex);
                                }
                        }
                        else if (!objectHit.gameObject.CompareTag("BuildTrigger"))
                            foreach (var hitCollider in hitColliders)
                                if (hitCollider.CompareTag("BuildController"))
                                    hitCollider.GetComponent<BuildTrigger>().Deactivate();

                        wave.enabled = true;
                    }
                    else
                    {
                        // No raft in reach: objectHit is cleared and every nearby controller is
                        // deactivated.
                        objectHit = null;

                        foreach (var hitCollider in hitColliders)
                            if (hitCollider.CompareTag("BuildController"))
                                hitCollider.GetComponent<BuildTrigger>().Deactivate();
                    }
                }

                // Marks this frame as a build frame. The teardown below runs on the first frame
                // without build mode.
                buildActive = true;
            }
            else if (!buildMode && buildActive)
            {
                // hitColliders holds the last build frame's sphere result, because buildActive is
                // only set after a frame that filled it.
                buildActive = false;

                if (buttonBuildCancel.activeSelf)
                    buttonBuildCancel.SetActive(false);

                if (rotButtons.activeSelf)
                    rotButtons.SetActive(false);

                foreach (var hitCollider in hitColliders)
                    if (hitCollider.CompareTag("BuildController"))
                        hitCollider.GetComponent<BuildTrigger>().Deactivate();
            }

            // Chop actions need held ID 13 and X or the Chop button. Each removal plays the axe
            // sound and wears the item unless creative mode is on; wall torch removal does
            // neither.
            if (destroyMode)
                if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 2.5f, LayerMask.GetMask("Raft")))
                {
                    objectHit = hit.transform;
                    // A BuildBlocker removes the buildable two levels above it.
                    if (activeSlot.theirSlot.propID[0] == 13 && objectHit.CompareTag("BuildBlocker"))
                    {
                        if (!buttonChop.activeSelf && !isSitting)
                            buttonChop.SetActive(true);

                        if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                        {
                            FMODEventInstance_axe.start();

                            if (!SaveLoadManager.isCreative)
                                activeSlot.DamageItem();
                            
                            slManager.RemoveBuildable(objectHit.parent.parent.gameObject);
                        }
                    }
                    else if (activeSlot.theirSlot.propID[0] == 13 && objectHit.name == "StairsModel")
                    {
                        if (!buttonChop.activeSelf && !isSitting)
                            buttonChop.SetActive(true);

                        if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                        {
                            FMODEventInstance_axe.start();

                            if (!SaveLoadManager.isCreative)
                                activeSlot.DamageItem();
                            
                            // Stairs are removed through the parent of the hit model.
                            slManager.RemoveBuildable(objectHit.parent.gameObject);
                        }
                    }
                    else
                    {
                        if (activeSlot.theirSlot.propID[0] == 13)
                            if (objectHit.name == "wall_torch_right" || objectHit.name == "wall_torch_left")
                            {
                                if (!buttonChop.activeSelf && !isSitting)
                                    buttonChop.SetActive(true);

                                if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                                {
                                    // Removes the torch on the hit side: 1 for right, 2 for left.
                                    WallTorchController wtc = objectHit.parent.GetComponent<WallTorchController>();

                                    if (objectHit.name == "wall_torch_right")
                                        wtc.RemoveTorch(1);
                                    if (objectHit.name == "wall_torch_left")
                                        wtc.RemoveTorch(2);
                                }
                            }
                            else
                            if (activeSlot.theirSlot.propID[0] == 13 &&
                              (objectHit.name != "PalmBox(Clone)" || (objectHit.name == "PalmBox(Clone)" && !objectHit.GetComponentInChildren<PalmBox>().gotSeeds)))
                            {
                                // Any other raft collider is removed whole, except a
                                // PalmBox(Clone) that still has seeds, which goes to the harvest
                                // branch below.
                                if (!buttonChop.activeSelf && !isSitting)
                                    buttonChop.SetActive(true);

                                if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                                {
                                    FMODEventInstance_axe.start();

                                    if (!SaveLoadManager.isCreative)
                                        activeSlot.DamageItem();
                                    
                                    slManager.RemoveBuildable(objectHit.gameObject);
                                }
                            }
                            else if (activeSlot.theirSlot.propID[0] == 13 &&
                              objectHit.name == "PalmBox(Clone)" && objectHit.GetComponentInChildren<PalmBox>().gotSeeds)
                            {
                                if (!buttonChop.activeSelf && !isSitting)
                                    buttonChop.SetActive(true);

                                if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                                {
                                    PalmBox pBox = objectHit.GetComponentInChildren<PalmBox>();

                                    // At currAnimTime 0.25 or above, the box is harvested instead
                                    // of removed. seeds = (int)(10 * currAnimTime), so 0.57 gives
                                    // 5 units of item ID 1.
                                    if (pBox.currAnimTime >= 0.25f)
                                    {
                                        int seeds = (int)(10 * pBox.currAnimTime);
                                        int raftIndex = 1; //starts at 1 cuz 0 is reserved for chopping 
                                        bool fullInv = false;

                                        while (seeds > 0 && !fullInv)
                                        {
                                            // An empty slot takes the whole amount, if it is at
                                            // most 10, as ID 1 with maxStack 20. A non-full ID 1
                                            // slot takes what fits and the rest continues to later
                                            // slots. For example, 5 units into a slot holding 18
                                            // of 20: 2 fit and 3 remain.
                                            foreach (var slot in inventory.inventory)
                                            {
                                                //if set of seeds of needed amount is less than 1 (each) stack -> jump
                                                if (slot.propID[0] == 0 && seeds > 0 && seeds <= 10)
                                                {
                                                    slot.propID[0] = 1;
                                                    slot.quantity[0] = seeds;
                                                    slot.maxStack[0] = 20;
                                                    seeds = 0;
                                                    break;
                                                }
                                                else
                                                //if we've just given any amount of seeds then take it manually
                                                if (slot.propID[0] == 1 && slot.quantity[0] < slot.maxStack[0] && seeds > 0)
                                                {
                                                    if (seeds > (slot.maxStack[0] - slot.quantity[0]))
                                                    {
                                                        seeds -= (slot.maxStack[0] - slot.quantity[0]);
                                                        slot.quantity[0] = slot.maxStack[0];
                                                    }
                                                    else
                                                    {
                                                        slot.quantity[0] += seeds;
                                                        seeds = 0;
                                                        break;
                                                    }
                                                }
                                                raftIndex++;
                                            }

                                            // raftIndex counts slots passed without finishing the
                                            // harvest. Once it goes above 17, the harvest stops
                                            // and the box keeps its seeds.
                                            if (raftIndex > 17) //If we're out of free space in raft cache
                                            {
                                                fullInv = true;
                                                break;
                                            }

                                            // After a pass, the box loses its seeds and plays Use,
                                            // and the axe sound and item wear follow.
                                            pBox.gotSeeds = false;
                                            pBox.Use();
                                            FMODEventInstance_axe.start();

                                            if (!SaveLoadManager.isCreative)
                                                activeSlot.DamageItem();
                                        }
                                    }
                                    else
                                    {
                                        //destroing
                                        slManager.RemoveBuildable(objectHit.gameObject);
                                        // Below 0.25 the box is removed as a buildable instead of
                                        // harvested.
                                        FMODEventInstance_axe.start();

                                        if (!SaveLoadManager.isCreative)
                                            activeSlot.DamageItem();
                                    }
                                }
                            }
                            else if (buttonChop.activeSelf)
                                buttonChop.SetActive(false);
                    }
                }
                else if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 2.5f, LayerMask.GetMask("Spikes")))
                {
                    objectHit = hit.transform;
                    // On the Spikes layer, only an object named web can be chopped; its parent is
                    // removed.
                    if (activeSlot.theirSlot.propID[0] == 13 && objectHit.name == "web")
                    {
                        if (!buttonChop.activeSelf && !isSitting)
                            buttonChop.SetActive(true);

                        if (Input.GetKeyUp(KeyCode.X) || CrossPlatformInputManager.GetButtonDown("Chop"))
                        {
                            FMODEventInstance_axe.start();

                            if (!SaveLoadManager.isCreative)
                                activeSlot.DamageItem();
                            
                            slManager.RemoveBuildable(objectHit.parent.gameObject);
                        }
                    }
                }
                else if (buttonChop.activeSelf)
                    buttonChop.SetActive(false);

            //RAY (SNIFFED)
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3f, ~((1 << 9) | (1 << 15))))
            {
                // objectHit is overwritten here, and AddItem(int, int, int) and AddAfterFullStack
                // read the Pickable from it. The ray above ignores layers 9 and 15.
                objectHit = hit.transform;

                // Aiming at a different object than lastPick allows experience again for the next
                // pickup.
                if (objectHit.gameObject != lastPick)
                    addExp = true;
                else addExp = false;

                if (objectHit.gameObject.CompareTag("Pickable"))
                {
                    int i = 0;

                    if (CrossPlatformInputManager.GetButtonUp("Take"))
                        this.pick = true;

                    if (!activeSlot.actionButtons[0].activeSelf)
                        activeSlot.actionButtons[0].SetActive(true);

                    Pickable pickable = objectHit.GetComponent<Pickable>();

                    if (this.pick)
                    {
                        // Each entry n of the pickable's parallel arrays is checked and moved on
                        // its own. Its quantity is set to 0 once it is handled.
                        for (int n = 0; n < pickable.propID.Length; n++)
                        {
                            // Space is found only when some slot of the same ID can take the whole
                            // entry, or some slot is empty. Partial room spread over several
                            // same-ID slots does not count.
                            haveFreeSlot = pickable.quantity[n] == 0; //Nothing of this kind to place
                            foreach (var slot in inventory.inventory)
                            {
                                if (slot.propID[0] == pickable.propID[n])
                                    if ((slot.quantity[0] + pickable.quantity[n]) <= slot.maxStack[0])
                                    //Если есть место хоть в одном слоте (или)
                                    {
                                        haveFreeSlot = true;
                                        break;
                                    }

                                if (slot.propID[0] == 0)
                                //Если есть пустой слот
                                {
                                    haveFreeSlot = true;
                                    break;
                                }
                            }
                            // Returning ends Update for this frame, so SaveSlots and the
                            // haveFreeSlot reset below are skipped. Entries already moved for
                            // earlier n stay in the inventory.
                            if (!haveFreeSlot) //Если нету места ни в 
                            {
                                Debug.Log("INVENTORY FULL!");
                                objectHit.tag = "Pickable"; //What is left stays to be picked
                                pickable.taking = false;
                                this.pick = false;
                                return;
                            }

                            objectHit.tag = "Untagged"; //Untagged, чтобы пикабл был вижен

                            // Slots are scanned from index 0. The first slot that is empty or
                            // holds a non-full stack of the same ID receives the entry.
                            if (pickable.quantity[n] != 0) //If there are picking item
                                foreach (var slot in inventory.inventory)
                                {
                                    if (i < inventory.inventory.Length)
                                    {
                                        if (inventory.inventory[i].propID[0] == 0)
                                        //empty slot
                                        {
                                            // Copies ID, condition and maxStack from the pickable,
                                            // adds the quantity and may grant pick experience.
                                            AddItem(i, pickable.quantity[n], n);
                                            if (hook.parent == objectHit)
                                                hook.parent = null;

                                            fpsc.enabled = false;
                                            arms.SetBool("Take", true);
                                            pickable.taking = true;

                                            this.pick = false;
                                            i = 0;
                                            break;
                                        }

                                        //Если слот не пустой и содержит стак той вещи, что мы подбираем и она не полная
                                        if (inventory.inventory[i].propID[0] == pickable.propID[n] && inventory.inventory[i].quantity[0] <
                                            inventory.inventory[i].maxStack[0])
                                        {
                                            //Если предмет переполняет стак

                                            if (pickable.quantity[n] > (inventory.inventory[i].maxStack[0] - inventory.inventory[i].quantity[0]))
                                            {
                                                // Example: a slot holding 45 of 50 receives 8. The
                                                // slot is filled to 50, and the remainder 8 - 5 = 3
                                                // goes to AddAfterFullStack.
                                                int newQuantity = pickable.quantity[n] - (inventory.inventory[i].maxStack[0] - //Новое количество предмета
                                                                                      inventory.inventory[i].quantity[0]); //Заполняем стак до максимума и возвращаем остатки

                                                inventory.inventory[i].quantity[0] = inventory.inventory[i].maxStack[0]; //Добавляем в стак максимум, сколько помещается

                                                AddAfterFullStack(newQuantity, n);

                                                if (hook.parent == objectHit)
                                                    hook.parent = null;

                                                fpsc.enabled = false;
                                                arms.SetBool("Take", true);
                                                pickable.taking = true;

                                                this.pick = false;
                                                i = 0;
                                                break;
                                            }

                                            // The whole entry fits in this stack. AddItem also
                                            // overwrites the slot's condition and maxStack with
                                            // the pickable's values.
                                            AddItem(i, pickable.quantity[n], n); //Иначе - просто добавляем то, что осталось

                                            if (hook.parent == objectHit)
                                                hook.parent = null;

                                            fpsc.enabled = false;
                                            arms.SetBool("Take", true);
                                            pickable.taking = true;

                                            this.pick = false;
                                            i = 0;
                                            break;
                                        }
                                    }
                                    else
                                    if (i == inventory.inventory.Length)
                                    {
                                        i = 0;
                                        this.pick = false;
                                        break;
                                    }
                                    i++;
                                }
                            pickable.quantity[n] = 0; //Taken
                        }
                        // Saves once after all entries are handled, not once per slot written.
                        slManager.SaveSlots();
                    }
                }
                else
                {
                    if (activeSlot.actionButtons[0].activeSelf)
                        activeSlot.actionButtons[0].SetActive(false);
                }
            }
            else
            {
                if (activeSlot.actionButtons[0].activeSelf)
                    activeSlot.actionButtons[0].SetActive(false);
            }

            // Reset every frame that reaches the end of Update.
            haveFreeSlot = false;
        }

        /// <summary>
        /// Straight-line distance computed by hand. (0, 0, 0) to (3, 4, 0) gives 5.
        /// </summary>
        static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 vector = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
            return Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y + vector.z * vector.z); //SQRT FOR HYPOTENUSE
        }

        /// <summary>
        /// Fills slots in order: empty slots, or slots of propId that still have room. It returns
        /// true once the whole quantity is placed and false if the slots run out first; anything
        /// already placed stays placed.
        /// </summary>
        public bool AddItem(int propId, int quantity)
        {
            var quantityLeft = quantity;
            var i = 0;
            foreach (var slot in inventory.inventory)
            {
                // An empty slot is taken even when its maxStack is 0, and below it receives all of
                // quantityLeft at once. The loop therefore ends at the first empty slot reached.
                var freeSpaceInSlot = slot.maxStack[0] - slot.quantity[0];
                if (slot.propID[0] == 0 || (slot.propID[0] == propId && freeSpaceInSlot > 0))
                {
                    // For a partly filled stack, only the free space is used. Adding 20 to a slot
                    // holding 45 of 50 puts in 5 and leaves 15 for later slots.
                    var toAdd = Mathf.Min(quantityLeft, freeSpaceInSlot);
                    if (slot.propID[0] == 0)
                        toAdd = quantityLeft;
                    quantityLeft -= toAdd;
                    // Items with these IDs get condition 100 and maxStack 1. An existing stack of
                    // one of them has no free space, so only an empty slot can take it.
                    var consumable = new[] { 11, 12, 13, 19, 7, 30, 8, 34 }; //this resets propCond
                    var nonStackable = Array.IndexOf(consumable, propId) > -1;
                    slot.propID[0] = propId;
                    slot.propCond[0] = nonStackable ? 100 : 0;
                    slot.quantity[0] += toAdd;
                    // Other items get maxStack of at least 50, or the slot's new quantity if that
                    // is larger. A stack above 50 is therefore never reported as over full.
                    slot.maxStack[0] = nonStackable ? 1 : Mathf.Max(50, slot.quantity[0]);
                    if (quantityLeft == 0)
                        return true;
                }
                i += 1;
            }

            return false;
        }

        /// <summary>
        /// Copies entry p of the Pickable on objectHit into slot n and adds quantity to what is
        /// there. objectHit must still be the picked object when this is called.
        /// </summary>
        public void AddItem(int n, int quantity, int p)
        {
            inventory.inventory[n].propID[0] = objectHit.GetComponent<Pickable>().propID[p];
            inventory.inventory[n].propCond[0] = objectHit.GetComponent<Pickable>().propCond[p];
            inventory.inventory[n].quantity[0] += quantity;
            inventory.inventory[n].maxStack[0] = objectHit.GetComponent<Pickable>().maxStack[p];

            //exp saviour
            if (addExp)
            {
                // Experience is granted once per aimed object. addExp is cleared here and set
                // again only when the pickup ray moves to a different object.
                lastPick = objectHit.gameObject;
                transform.GetComponent<CharacterStats>().AddExp(2); //pick exp
                addExp = false;
            }
        }

        /// <summary>
        /// Places the remainder left after a stack was filled. It scans from the current value of
        /// field i, puts the rest into the first empty or non-full same-ID slot, and calls itself
        /// again while stacks keep overflowing.
        /// </summary>
        public void AddAfterFullStack(int newQuantity, int n)
        {
            Pickable pickable = objectHit.GetComponent<Pickable>();
            //в стаке, в который пытались добавить, не было места. берем следующий
            foreach (var slot in inventory.inventory)
            {
                // Uses the shared field i, not Update's local counter. On the first call the field
                // is 0 and the scan starts at slot 0.
                if (i < inventory.inventory.Length)
                {
                    if (inventory.inventory[i].propID[0] == 0)
                    //Инвентарь полный, добавим остатки в пустой слот
                    {
                        AddItem(i, newQuantity, n);
                        if (hook.parent == objectHit) hook.parent = null;
                        fpsc.enabled = false;
                        arms.SetBool("Take", true);
                        pickable.taking = true;
                        this.pick = false;
                        i = 0;
                        break;
                    }

                    if (inventory.inventory[i].propID[0] == pickable.propID[n] && inventory.inventory[i].quantity[0] <
                        inventory.inventory[i].maxStack[0])
                    //Если слот не пустой и содержит стак той вещи, что мы подбираем и он не полный
                    {
                        if (newQuantity > (inventory.inventory[i].maxStack[0] - inventory.inventory[i].quantity[0]))
                        //Если предмет переполняет стак в новом слоте
                        {
                            int newQuantity1 = newQuantity - (inventory.inventory[i].maxStack[0] - //Новое количество предмета
                                inventory.inventory[i].quantity[0]); //Заполняем стак до максимума и возвращаем остатки

                            inventory.inventory[i].quantity[0] = inventory.inventory[i].maxStack[0]; //Добавляем в стак максимум, сколько помещается

                            // The recursive call starts from the current value of i, so its scan
                            // resumes at the slot just filled instead of at slot 0.
                            AddAfterFullStack(newQuantity1, n);

                            if (hook.parent == objectHit) hook.parent = null;
                            fpsc.enabled = false;
                            arms.SetBool("Take", true);
                            pickable.taking = true;
                            this.pick = false;
                            i = 0;
                            break;
                        }
                        else
                        {
                            AddItem(i, newQuantity, n); //Иначе - просто добавляем то, что осталось

                            if (hook.parent == objectHit)
                                hook.parent = null;
                            fpsc.enabled = false;
                            arms.SetBool("Take", true);
                            pickable.taking = true;
                            this.pick = false;
                            i = 0;
                            break;
                        }
                    }
                }
                else
                if (i == inventory.inventory.Length)
                {
                    i = 0;
                    this.pick = false;
                    break;
                }
                i++;
            }
            // Left at 0 so the next call starts its scan from the first slot.
            i = 0;
        }
    }
}
