/*
 * Runs a step-by-step survival tutorial that locks crafting and building entries, shows one quest
 * at a time and unlocks entries as the player progresses. Each public Tutor_N method shows the
 * quest text and starts a coroutine. The coroutine polls every half second until the quest is met:
 * an inventory count, a UI object becoming active, or a static flag cleared elsewhere. It then
 * saves the next step number under "TutorStage" and triggers the next help page. On load, Check
 * reads that saved number, re-applies the unlocks earned so far and restarts the matching step, so
 * progress survives a reload.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public partial class TutorialManager : MonoBehaviour
{

    /// <summary>
    /// Quest line shown to the player; every Tutor_N method rewrites it, picking the string by
    /// lang.
    /// </summary>
    public Text questInfo;
    /// <summary>
    /// The craft and build arrays are used as index-aligned pairs: whenever toggle i is locked or
    /// unlocked, image i is dimmed to half-transparent black or restored to opaque white.
    /// </summary>
    public Toggle[] craftToggles;
    public Image[] craftImages;
    public Toggle[] buildToggles;
    public Image[] buildImages;
    /// <summary>
    /// Filled once in Start; every inventory check sums quantity[0] over the entries whose
    /// propID[0] matches the wanted ID.
    /// </summary>
    private Pickable[] slots;
    /// <summary>
    /// Searched instead of slots where the quest requires an item to sit on the hotbar, as in steps
    /// 13 and 19 and the hammer checks around step 7.
    /// </summary>
    public Pickable[] hotbar;
    /// <summary>
    /// Keeps the camera-turning loop in Shark running; only Tutor_22 clears it, which ends the
    /// encounter.
    /// </summary>
    private bool sharkMeetUp;

    public CharacterStats statsScript;
    public Hook hookScript;
    /// <summary>
    /// Each quest is revealed with the "Show" trigger and removed with "Hide" once its condition is
    /// met.
    /// </summary>
    public Animator questInfoAnim;
    /// <summary>
    /// Indexed by fixed page numbers; the end of each wait triggers the page that leads into the
    /// next step.
    /// </summary>
    public Animator[] pageAnims;
    public GameObject inventoryWindow;
    public GameObject planButton;
    public GameObject sharkG;
    public Transform sharkT;
    public Transform player;
    public Transform cam;

    /// <summary>
    /// Only 1 and 2 have quest strings; any other value leaves questInfo.text as it was.
    /// </summary>
    public int lang = 1;

    /// <summary>
    /// These static flags start true, and a wait loop ends once other code sets one false.
    /// Tutor_14, Tutor_15 and Tutor_21 set a flag back to true before waiting on it again. Without
    /// that reset, a flag cleared by an earlier step would end the new wait at once.
    /// </summary>
    public static bool floor = true;
    public static bool waterMaker = true;
    public static bool watermakerFire = true;
    public static bool fire = true;
    public static bool firePlace = true;
    public static bool cup = true;


    /// <summary>
    /// Runs after Awake. In creative mode every craft and build entry is unlocked and shown at full
    /// colour, whatever NewGame or the tutorial locked.
    /// </summary>
    void Start()
    {
        // The tutorial reads this array rather than playerSlots, so the counts depend on what
        // playerSlots held when Start ran.
        slots = SaveLoadManager.Instance.playerSlots.ToArray();

        if (SaveLoadManager.isCreative)
        {
            foreach (Toggle toggle in craftToggles)
                toggle.interactable = true;
            foreach (Image image in craftImages)
                image.color = new Color(1f, 1f, 1f, 1f);
            foreach (Toggle toggle in buildToggles)
                toggle.interactable = true;
            foreach (Image image in buildImages)
                image.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Tag of the wait loop now running. It equals the step number, except 151 for the first half
    /// of step 15 and 22 for the shark encounter. StopCoroutines resets it to 0.
    /// </summary>
    public int activeRoutine;
    /// <summary>
    /// Static, so it keeps its value across scene loads. Awake only ever sets it true; TutorSkip
    /// and Tutor_25 clear it.
    /// </summary>
    public static bool isTutor;
    /// <summary>
    /// Mirrors the value stored under "TutorStage". Check reads it back to pick which step to
    /// resume.
    /// </summary>
    public static int step;

    /// <summary>
    /// Locks the first five craft entries and the first two build entries. These are the same
    /// ranges that Continue and TutorSkip unlock and that Check re-opens one by one as steps are
    /// passed.
    /// </summary>
    public void NewGame()
    {
        int i = 0;
        foreach (Toggle toggle in craftToggles)
        {
            toggle.interactable = false;
            i++;
            // The counter stops the loop after five items. With eight toggles, indices 0–4 are
            // locked and 5–7 are left as they were; a shorter array simply ends the loop early.
            if (i == 5) break;
        }
        i = 0;
        foreach (Image image in craftImages)
        {
            image.color = new Color(0f, 0f, 0f, 0.5f);
            i++;
            if (i == 5) break;
        }
        i = 0;
        foreach (Toggle toggle in buildToggles)
        {
            toggle.interactable = false;
            i++;
            if (i == 2) break;
        }
        i = 0;
        foreach (Image image in buildImages)
        {
            image.color = new Color(0f, 0f, 0f, 0.5f);
            i++;
            if (i == 2) break;
        }
    }

    /// <summary>
    /// Undoes NewGame over the same index ranges: the first five craft entries and the first two
    /// build entries become usable and fully opaque.
    /// </summary>
    public void Continue()
    {
        int i = 0;
        foreach (Toggle toggle in craftToggles)
        {
            toggle.interactable = true;
            i++;
            if (i == 5) break;
        }
        i = 0;
        foreach (Image image in craftImages)
        {
            image.color = new Color(1f, 1f, 1f, 1f);
            i++;
            if (i == 5) break;
        }
        i = 0;
        foreach (Toggle toggle in buildToggles)
        {
            toggle.interactable = true;
            i++;
            if (i == 2) break;
        }
        i = 0;
        foreach (Image image in buildImages)
        {
            image.color = new Color(1f, 1f, 1f, 1f);
            i++;
            if (i == 2) break;
        }
    }

    /// <summary>
    /// Holds only the coroutines started as routine = StartCoroutine(...) in steps 2 to 6;
    /// StopCoroutines acts on this reference alone.
    /// </summary>
    public Coroutine routine;

    /// <summary>
    /// Check calls this before resuming a step, so the step it restarts does not run alongside the
    /// wait held in routine.
    /// </summary>
    public void StopCoroutines()
    {
        if (routine != null)
            StopCoroutine(routine);
        activeRoutine = 0;
    }

    /// <summary>
    /// Deleting the saved stage means Awake and Check find no key on the next load, so the tutorial
    /// does not resume. The unlock loops then match Continue.
    /// </summary>
    public void TutorSkip()
    {
        if (ES2.Exists("TutorStage")) ES2.Delete("TutorStage");
        isTutor = false;
        int i = 0;
        foreach (Toggle toggle in craftToggles)
        {
            toggle.interactable = true;
            i++;
            if (i == 5) break;
        }
        i = 0;
        foreach (Image image in craftImages)
        {
            image.color = new Color(1f, 1f, 1f, 1f);
            i++;
            if (i == 5) break;
        }
        i = 0;
        foreach (Toggle toggle in buildToggles)
        {
            toggle.interactable = true;
            i++;
            if (i == 2) break;
        }
        i = 0;
        foreach (Image image in buildImages)
        {
            image.color = new Color(1f, 1f, 1f, 1f);
            i++;
            if (i == 2) break;
        }
    }

    /// <summary>
    /// Runs before Start. Only an existing saved stage marks the tutorial active; without one,
    /// isTutor keeps whatever value it already had.
    /// </summary>
    void Awake()
    {
        if(ES2.Exists("TutorStage"))
        isTutor = true;
    }

    /// <summary>
    /// Resumes a saved tutorial. It hides the level texts, loads the step, stops any tracked wait
    /// and dispatches to that step's method. Does nothing if no stage is saved.
    /// </summary>
    public void Check()
    {
        if (ES2.Exists("TutorStage"))
        {
            statsScript.TextsDisabler();

            // Steps 1 to 23 are handled; any other stored number matches no case, and nothing is
            // restarted.
            step = ES2.Load<int>("TutorStage");
            StopCoroutines();

            // The unlock blocks accumulate by step, rebuilding what the previous steps' coroutines
            // unlocked. Craft 0 from step 4, build 0 from 10, craft 1 and 2 from 11, build 1 from
            // 17, craft 3 from 18, craft 4 from 23.
            switch (step)
            {
                case 1:
                    TutorStart();
                    break;
                case 2:
                    Tutor_2();
                    break;
                case 3:
                    Tutor_3();
                    break;
                case 4:
                        // Repeats the craft-0 unlock done at the end of Tutor_3_Cor, since that
                        // coroutine does not run again after a reload.
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_4();
                    break;
                case 5:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_5();
                    break;
                case 6:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_6();
                    break;
                case 7:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_7();
                    break;
                case 8:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_8();
                    break;
                case 9:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_9();
                    break;
                case 10:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        // Build entry 0 is the one Tutor_9_Cor unlocks after the floor is built.
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_10();
                    break;
                case 11:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        // Craft entries 1 and 2 are the ones Tutor_11_Cor unlocks when the
                        // waterMaker flag clears.
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_11();
                    break;
                case 12:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_12();
                    break;
                case 13:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_13();
                    break;
                case 14:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_14();
                    break;
                case 15:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_15();
                    break;
                case 16:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_16();
                    break;
                case 17:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        // Build entry 1 is unlocked by Tutor_16_Cor once the cup flag clears.
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_17();
                    break;
                case 18:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        // Craft entry 3 is unlocked by Tutor_17_Cor once the firePlace flag
                        // clears.
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_18();
                    break;
                case 19:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_19();
                    break;
                case 20:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_20();
                    break;

                case 21:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_21();
                    break;

                case 22:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_22();
                    break;
                case 23:
                        craftToggles[0].interactable = true;
                        craftImages[0].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[0].interactable = true;
                        buildImages[0].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[1].interactable = true;
                        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[2].interactable = true;
                        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
                        buildToggles[1].interactable = true;
                        buildImages[1].color = new Color(1f, 1f, 1f, 1f);
                        craftToggles[3].interactable = true;
                        craftImages[3].color = new Color(1f, 1f, 1f, 1f);
                        // Tutor_23 also unlocks craft entry 4 itself, so this line matches what
                        // that call does anyway.
                        craftToggles[4].interactable = true;
                        craftImages[4].color = new Color(1f, 1f, 1f, 1f);
                        Tutor_23();
                    break;
            }
        }
    }

    /// <summary>
    /// Unlike NewGame, locks every craft entry, not just the first five, and leaves build entries
    /// untouched. It starts no wait; page 1 is shown, and the next quest begins when Tutor_2 is
    /// called.
    /// </summary>
    public void TutorStart()
    {
        isTutor = true;
        foreach (Toggle toggle in craftToggles)
            toggle.interactable = false;
        foreach (Image image in craftImages)
            image.color = new Color(0f, 0f, 0f, 0.5f);

        step = 1;
        ES2.Save(step, "TutorStage");

        pageAnims[1].SetTrigger("Show");
        
    }
    /// <summary>
    /// The only quest method besides TutorStart that saves its own step number. Later methods rely
    /// on the previous coroutine having saved theirs.
    /// </summary>
    public void Tutor_2()
    {
        step = 2;
        ES2.Save(step, "TutorStage");

        questInfoAnim.SetTrigger("Show");
        // lang 1 and 2 select the two language variants of the same quest text.
        switch (lang)
        {
            case 1:
                questInfo.text = "收集两块木板和4棵海草";
                break;
            case 2:
                questInfo.text = "Собери 2 доски и 4 водоросли";
                break;
        }

        // Stored so that StopCoroutines can stop this wait if Check resumes a step.
        routine = StartCoroutine(Tutor_2_Cor());
    }

    /// <summary>
    /// Completes only when at least two of propID 1 and four of propID 4 are held and the hook is
    /// in hand. For example, 3 and 4 with the hook held passes, but 3 and 4 without it keeps
    /// waiting.
    /// </summary>
    IEnumerator Tutor_2_Cor()
    {
        int planks;
        int waweed;

        activeRoutine = 2;

        while (true)
        {
            // Quantities are summed over all matching slots, so 1 in one slot and 1 in another
            // count as 2.
            planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            waweed = slots.Where(slot => slot.propID[0] == 4).Sum(slot => slot.quantity[0]);

            if (planks >= 2 && waweed >= 4 && hookScript.inHand)
            {
                break;
            }
            
            // WaitForSeconds uses scaled time, so polling pauses while Time.timeScale is 0.
            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        // The next step is saved before the page is shown, so a reload after this point resumes at
        // step 3.
        step = 3;
        ES2.Save(step, "TutorStage");

        pageAnims[3].SetTrigger("Show");
    }

    public void Tutor_3()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作两根绳子";
                break;
            case 2:
                questInfo.text = "Создай 2 веревки";
                break;
        }

        routine = StartCoroutine(Tutor_3_Cor());
    }

    /// <summary>
    /// Waits for at least two of propID 10 across all slots.
    /// </summary>
    IEnumerator Tutor_3_Cor()
    {
        int rope;

        activeRoutine = 3;

        while (true)
        {
            rope = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);

            if (rope >= 2)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 4;
        ES2.Save(step, "TutorStage");

        // Craft entry 0 becomes usable only after this quest, and stays usable after a reload
        // through Check's case 4 onward.
        craftToggles[0].interactable = true;
        craftImages[0].color = new Color(1f, 1f, 1f, 1f);

        pageAnims[4].SetTrigger("Show");
    }

    public void Tutor_4()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作一把锤子";
                break;
            case 2:
                questInfo.text = "Создай молоток";
                break;
        }
        routine = StartCoroutine(Tutor_4_Cor());
    }

    /// <summary>
    /// Ends as soon as any slot holds propID 12 with a nonzero quantity.
    /// </summary>
    IEnumerator Tutor_4_Cor()
    {
        int hammerCnt;

        activeRoutine = 4;

        while (true)
        {
            hammerCnt = slots.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]);

            if (hammerCnt > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 5;
        ES2.Save(step, "TutorStage");

        int planksCnt;
        int ropeCnt;
        // Picks the follow-up page from what is already held: under 10 of propID 1 gives page 6;
        // otherwise under 5 of propID 10 gives page 7; otherwise page 8. For example, 12 and 3
        // gives page 7.
        planksCnt = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]); ;
        ropeCnt = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]); ;
        if (planksCnt < 10) pageAnims[6].SetTrigger("Show");
        else if (ropeCnt < 5) pageAnims[7].SetTrigger("Show");
        else pageAnims[8].SetTrigger("Show"); 
    }

    public void Tutor_5()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "收集十块木板和10棵海草";
                break;
            case 2:
                questInfo.text = "Подбери 10 досок и 10 водорослей";
                break;
        }

        routine = StartCoroutine(Tutor_5_Cor());
    }

    /// <summary>
    /// Same pattern as step 2, with thresholds of 10 and 10 and the hook in hand.
    /// </summary>
    IEnumerator Tutor_5_Cor()
    {
        int planksCnt;
        int seaweedCnt;

        activeRoutine = 5;

        while (true)
        {
            planksCnt = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            seaweedCnt = slots.Where(slot => slot.propID[0] == 4).Sum(slot => slot.quantity[0]);

            if (planksCnt >= 10 && seaweedCnt >= 10 && hookScript.inHand)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 6;
        ES2.Save(step, "TutorStage");

        int ropeCnt;
        // With 5 or more of propID 10 already held, page 7 is skipped and page 8 is shown.
        ropeCnt = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]); ;
        if (ropeCnt < 5) pageAnims[7].SetTrigger("Show");
        else pageAnims[8].SetTrigger("Show");
    }

    public void Tutor_6()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作5根绳子";
                break;
            case 2:
                questInfo.text = "Создай 5 веревок";
                break;
        }

        routine = StartCoroutine(Tutor_6_Cor());
    }

    IEnumerator Tutor_6_Cor()
    {
        int ropeCnt;

        activeRoutine = 6;

        while (true)
        {
            ropeCnt = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);

            if (ropeCnt >= 5)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 7;
        ES2.Save(step, "TutorStage");

        int hammerCnt;
        // Counts propID 12 on the hotbar only. If it is already there, page 10 is shown instead of
        // page 8.
        hammerCnt = hotbar.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]); ;
        if (hammerCnt < 1) pageAnims[8].SetTrigger("Show");
        else pageAnims[10].SetTrigger("Show");
    }

    /// <summary>
    /// Branches on whether the hammer, propID 12, is already on the hotbar. If not, it waits for
    /// the inventory window to open. If it is, it goes straight to the step-8 wait for planButton.
    /// </summary>
    public void Tutor_7()
    {
        questInfoAnim.SetTrigger("Show");
        int _hammerQty = hotbar.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]);
        if(_hammerQty < 1)
        {
            switch (lang)
            {
                case 1:
                    questInfo.text = "打开背包";
                    break;
                case 2:
                    questInfo.text = "Открой инвентарь";
                    break;
            }
            // Neither branch stores its coroutine in routine.
            StartCoroutine(Tutor_7_Cor());
        }
        else
        {
            switch (lang)
            {
                case 1:
                    questInfo.text = "装备锤子";
                    break;
                case 2:
                    questInfo.text = "Выбери молоток";
                    break;
            }
            StartCoroutine(Tutor_8_Cor());
        }

        
    }

    /// <summary>
    /// Only watches the inventory window becoming active; it saves no step and just hands over to
    /// page 9.
    /// </summary>
    IEnumerator Tutor_7_Cor()
    {
        activeRoutine = 7;

        while (true)
        {
            if (inventoryWindow.activeSelf)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        pageAnims[9].SetTrigger("Show");
    }

    /// <summary>
    /// Started after a reload at step 8; it shares its wait with the hammer branch of Tutor_7.
    /// </summary>
    public void Tutor_8()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "把锤子放在工具栏下然后选择它";
                break;
            case 2:
                questInfo.text = "Перенеси молоток на хотбар и выбери его";
                break;
        }

        StartCoroutine(Tutor_8_Cor());
    }

    IEnumerator Tutor_8_Cor()
    {
        activeRoutine = 8;

        while (true)
        {
            // The quest is treated as done as soon as planButton becomes active.
            if (planButton.activeSelf)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        // Reached from either step 7 or step 8, and both save step 9 here.
        step = 9;
        ES2.Save(step, "TutorStage");

        pageAnims[11].SetTrigger("Show");
    }

    public void Tutor_9()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "建造地板";
                break;
            case 2:
                questInfo.text = "Построй пол";
                break;
        }

        StartCoroutine(Tutor_9_Cor());
    }

    /// <summary>
    /// Waits until the static floor flag has been cleared by other code.
    /// </summary>
    IEnumerator Tutor_9_Cor()
    {
        activeRoutine = 9;

        while (true)
        {
            if (!floor)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 10;
        ES2.Save(step, "TutorStage");

        // Build entry 0 becomes usable after the floor quest, matching Check's cases from 10
        // onward.
        buildToggles[0].interactable = true;
        buildImages[0].color = new Color(1f, 1f, 1f, 1f);

        pageAnims[13].SetTrigger("Show");
    }

    /// <summary>
    /// Shows the quest and picks a page but starts no wait itself. Page 14 if under 5 of propID 1
    /// or under 10 of propID 2, else page 15. For example, 6 and 9 still gives page 14.
    /// </summary>
    public void Tutor_10()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "收集五块木板和10块铁片";
                break;
            case 2:
                questInfo.text = "Собери 5 досок и 10 металла";
                break;
        }
        int planksCnt = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
        int ironCnt = slots.Where(slot => slot.propID[0] == 2).Sum(slot => slot.quantity[0]);
        if (planksCnt < 5 || ironCnt < 10)
        {
            pageAnims[14].SetTrigger("Show");
        }
        else
        {
            pageAnims[15].SetTrigger("Show");
        }
    }

    /// <summary>
    /// Separate public entry that starts the step-10 wait; Tutor_10 does not call it.
    /// </summary>
    public void Tutor_10_1() => StartCoroutine(Tutor_10_Cor());

    IEnumerator Tutor_10_Cor()
    {
        int planksCnt;
        int ironCnt;

        activeRoutine = 10;

        while (true)
        {
            planksCnt = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            ironCnt = slots.Where(slot => slot.propID[0] == 2).Sum(slot => slot.quantity[0]);

            // Needs the hook in hand as well as both counts, like steps 2 and 5.
            if (planksCnt >= 5 && ironCnt >= 10 && hookScript.inHand)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 11;
        ES2.Save(step, "TutorStage");

        // Page 15 is the same page Tutor_10 shows when the resources are already held.
        pageAnims[15].SetTrigger("Show");
    }

    public void Tutor_11()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "拿起锤子，建造净水器";
                break;
            case 2:
                questInfo.text = "Возьми молоток и построй водоопреснитель";
                break;
        }
        
        StartCoroutine(Tutor_11_Cor());
    }

    /// <summary>
    /// Waits for the static waterMaker flag to be cleared by other code.
    /// </summary>
    IEnumerator Tutor_11_Cor()
    {
        activeRoutine = 11;

        while (true)
        {
            if (!waterMaker)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 12;
        ES2.Save(step, "TutorStage");

        pageAnims[17].SetTrigger("Show");

        // Craft entries 1 and 2 are unlocked after page 17 is triggered, matching Check's case 11
        // onward.
        craftToggles[1].interactable = true;
        craftImages[1].color = new Color(1f, 1f, 1f, 1f);
        craftToggles[2].interactable = true;
        craftImages[2].color = new Color(1f, 1f, 1f, 1f);
    }

    public void Tutor_12()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作一个桶，一个杯子和收集至少一个木板";
                break;
            case 2:
                questInfo.text = "Создай ведро, кружку и собери хотя бы 1 доску";
                break;
        }
        
        StartCoroutine(Tutor_12_Cor());
    }

    /// <summary>
    /// Requires at least one each of propID 1, 7 and 30 anywhere in slots.
    /// </summary>
    IEnumerator Tutor_12_Cor()
    {
        int planksCnt;
        int bucketCnt;
        int cupCnt;

        activeRoutine = 12;

        while (true)
        {
            planksCnt = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            bucketCnt = slots.Where(slot => slot.propID[0] == 7).Sum(slot => slot.quantity[0]);
            cupCnt = slots.Where(slot => slot.propID[0] == 30).Sum(slot => slot.quantity[0]);

            // All three counts must be positive in the same poll.
            if (planksCnt > 0 && bucketCnt > 0 && cupCnt > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 13;
        ES2.Save(step, "TutorStage");

        pageAnims[22].SetTrigger("Show");
    }

    public void Tutor_13()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "把水桶、杯子和木板放在工具栏";
                break;
            case 2:
                questInfo.text = "Перенеси ведро, кружку и доски на хотбар";
                break;
        }
        
        StartCoroutine(Tutor_13_Cor());
    }

    /// <summary>
    /// Latches for step 13; once an item has been seen on the hotbar, it counts even if it is moved
    /// off later. They are reset each time the coroutine starts.
    /// </summary>
    private bool tutor13planksWas;
    private bool tutor13bucketWas;
    private bool tutor13cupWas;

    IEnumerator Tutor_13_Cor()
    {
        
        activeRoutine = 13;

        tutor13planksWas = false;
        tutor13bucketWas = false;
        tutor13cupWas = false;

        while (true)
        {
            // Each of the three hotbar checks only ever sets its latch to true, never back to
            // false.
            if (hotbar.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]) > 0) tutor13planksWas = true;

            if (hotbar.Where(slot => slot.propID[0] == 7).Sum(slot => slot.quantity[0]) > 0) tutor13bucketWas = true;

            if (hotbar.Where(slot => slot.propID[0] == 30).Sum(slot => slot.quantity[0]) > 0) tutor13cupWas = true;

            if (tutor13planksWas && tutor13cupWas && tutor13bucketWas)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 14;
        ES2.Save(step, "TutorStage");

        pageAnims[25].SetTrigger("Show");
    }

    public void Tutor_14()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "将杯子放入净水器中，然后加入木板";
                break;
            case 2:
                questInfo.text = "Поставь кружку в водоопреснитель и добавь дрова";
                break;
        }
        // waterMaker was cleared to finish step 11, so it is set true again here; otherwise
        // Tutor_14_Cor would end on its first check.
        waterMaker = true;
        StartCoroutine(Tutor_14_Cor());
    }

    IEnumerator Tutor_14_Cor()
    {
        activeRoutine = 14;

        while (true)
        {
            if (!waterMaker)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 15;
        ES2.Save(step, "TutorStage");

        pageAnims[26].SetTrigger("Show");
    }

    public void Tutor_15()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "用桶从海里舀水，倒入水净水器";
                break;
            case 2:
                questInfo.text = "Зачерпни ведром воды из моря и залей её в водоопреснитель";
                break;
        }
        // Re-arms watermakerFire so the first half of step 15 waits for a fresh clear.
        watermakerFire = true;
        StartCoroutine(Tutor_15_1_Cor());
    }

    /// <summary>
    /// First half of step 15. Once watermakerFire clears, it swaps the quest text and chains into
    /// Tutor_15_Cor, which saves step 16.
    /// </summary>
    IEnumerator Tutor_15_1_Cor()
    {
        activeRoutine = 151;

        while (true)
        {
            if (!watermakerFire)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        // Not stored in routine; the chained coroutine runs on its own.
        StartCoroutine(Tutor_15_Cor());

        // Hide and Show are triggered in the same frame, so the panel is cycled with the new text.
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "等到水准备好了，拿起杯子喝水";
                break;
            case 2:
                questInfo.text = "Дождись пока вода будет готова, забери кружку и выпей";
                break;
        }
    }

    /// <summary>
    /// Saves step 16 before waiting. A reload during this wait therefore resumes at Tutor_16 rather
    /// than repeating step 15.
    /// </summary>
    IEnumerator Tutor_15_Cor()
    {
        

        activeRoutine = 15;

        step = 16;
        ES2.Save(step, "TutorStage");

        while (true)
        {
            // The fire flag is waited on without being re-armed first.
            if (!fire)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        

        questInfoAnim.SetTrigger("Hide");

        pageAnims[27].SetTrigger("Show");
    }

    public void Tutor_16()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "拿起杯子喝水";
                break;
            case 2:
                questInfo.text = "Забери кружку и выпей воду";
                break;
        }
        

        StartCoroutine(Tutor_16_Cor());
    }

    /// <summary>
    /// Waits for the static cup flag to be cleared by other code.
    /// </summary>
    IEnumerator Tutor_16_Cor()
    {
        activeRoutine = 16;

        while (true)
        {
            if (!cup)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 17;
        ES2.Save(step, "TutorStage");

        // Build entry 1 becomes usable after this quest, matching Check's case 17 onward.
        buildToggles[1].interactable = true;
        buildImages[1].color = new Color(1f, 1f, 1f, 1f);

        pageAnims[28].SetTrigger("Show");
    }


    public void Tutor_17()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "收集壁炉的材料并建造它";
                break;
            case 2:
                questInfo.text = "Достань ресурсы для жаровни и построй её";
                break;
        }
        

        StartCoroutine(Tutor_17_Cor());
    }

    /// <summary>
    /// Waits for firePlace to be cleared by other code.
    /// </summary>
    IEnumerator Tutor_17_Cor()
    {
        activeRoutine = 17;

        while (true)
        {
            if (!firePlace)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 18;
        ES2.Save(step, "TutorStage");

        // Craft entry 3 is unlocked here and re-applied by Check from case 18 on.
        craftToggles[3].interactable = true;
        craftImages[3].color = new Color(1f, 1f, 1f, 1f);

        pageAnims[29].SetTrigger("Show");
    }

    public void Tutor_18()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作鱼竿";
                break;
            case 2:
                questInfo.text = "Создай удочку";
                break;
        }
        
        StartCoroutine(Tutor_18_Cor());
    }

    /// <summary>
    /// Ends once any slot holds propID 34.
    /// </summary>
    IEnumerator Tutor_18_Cor()
    {
        int rodQty;
        activeRoutine = 18;

        while (true)
        {
            rodQty = slots.Where(slot => slot.propID[0] == 34).Sum(slot => slot.quantity[0]);
            if (rodQty > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 19;
        ES2.Save(step, "TutorStage");

        pageAnims[34].SetTrigger("Show");
    }

    public void Tutor_19()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "把钓鱼竿放在工具栏";
                break;
            case 2:
                questInfo.text = "Перенeси удочку на хотбар и выбери её";
                break;
        }
        

        StartCoroutine(Tutor_19_Cor());
    }

    /// <summary>
    /// Same item as step 18, but it must now be on the hotbar.
    /// </summary>
    IEnumerator Tutor_19_Cor()
    {
        int rodQty;
        activeRoutine = 19;

        while (true)
        {
            rodQty = hotbar.Where(slot => slot.propID[0] == 34).Sum(slot => slot.quantity[0]);

            if (rodQty > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 20;
        ES2.Save(step, "TutorStage");

        pageAnims[36].SetTrigger("Show");
    }

    public void Tutor_20()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "钓到一条鱼";
                break;
            case 2:
                questInfo.text = "Поймай рыбу";
                break;
        }
        

        StartCoroutine(Tutor_20_Cor());
    }

    /// <summary>
    /// Ends once any slot holds propID 15.
    /// </summary>
    IEnumerator Tutor_20_Cor()
    {
        int fishQty;
        activeRoutine = 20;

        while (true)
        {
            fishQty = slots.Where(slot => slot.propID[0] == 15).Sum(slot => slot.quantity[0]);

            if (fishQty > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        step = 21;
        ES2.Save(step, "TutorStage");

        pageAnims[37].SetTrigger("Show");
    }



    public void Tutor_21()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "把木板和鱼放在壁炉里";
                break;
            case 2:
                questInfo.text = "Закинь дров в жаровню и пожарь рыбу";
                break;
        }
        // firePlace was cleared to finish step 17, so it is re-armed before waiting on it again.
        firePlace = true;
        StartCoroutine(Tutor_21_Cor());
    }

    /// <summary>
    /// Saves no step after finishing; it only triggers page 40.
    /// </summary>
    IEnumerator Tutor_21_Cor()
    {
        activeRoutine = 21;

        while (true)
        {
            if (!firePlace)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }

        questInfoAnim.SetTrigger("Hide");

        pageAnims[40].SetTrigger("Show");
    }

    /// <summary>
    /// Activates the shark object and starts the encounter coroutine.
    /// </summary>
    public void SharkGreetings()
    {
        sharkG.SetActive(true);

        StartCoroutine(Shark());
    }

    /// <summary>
    /// Two phases. First it waits each physics step until the shark is within 25 units of the
    /// player, then freezes player control. Then it turns the camera toward the shark every frame
    /// until Tutor_22 clears sharkMeetUp, and finally hands over to Tutor_23.
    /// </summary>
    IEnumerator Shark()
    {
        activeRoutine = 22;

        Vector3 _sharkPos = sharkT.position - cam.position;

        while (true)
        {
            // Distance is measured from the shark to the player transform, not to the camera.
            if (Vector3.Distance(sharkT.position, player.position) < 25)
            {
                // Disabling the FirstPersonController keeps its own look and move code from
                // fighting the forced camera turn.
                player.GetComponent<FirstPersonController>().enabled = false;

                pageAnims[41].SetTrigger("Show");

                sharkMeetUp = true;
                break;
            }

            // Polls once per physics step rather than on the half-second timer used elsewhere.
            yield return new WaitForFixedUpdate();
        }

        while (sharkMeetUp)
        {
            _sharkPos = sharkT.position - cam.position;
            // MoveTowards moves the forward vector at most Time.deltaTime*3 per frame, about 0.05
            // at 60 frames per second. The camera therefore swings toward the shark over several
            // frames; the forward setter uses only the vector's direction.
            cam.forward = Vector3.MoveTowards(cam.forward, _sharkPos, Time.deltaTime*3);
            yield return new WaitForEndOfFrame();
        }

        // Control is restored only after Tutor_22 ends the loop, then the spear quest starts.
        player.GetComponent<FirstPersonController>().enabled = true;

        Tutor_23();
    }

    /// <summary>
    /// Public hook that ends the camera-turn loop in Shark.
    /// </summary>
    public void Tutor_22() => sharkMeetUp = false;


    /// <summary>
    /// Saves step 23 itself, since it is entered from the Shark coroutine or from Check rather than
    /// from a previous step's wait.
    /// </summary>
    public void Tutor_23()
    {
        step = 23;
        ES2.Save(step, "TutorStage");

        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "制作一个木矛来保护木筏不受鲨鱼攻击";
                break;
            case 2:
                questInfo.text = "Создай копье для защиты плота от акулы";
                break;
        }
        // Craft entry 4 is the last one the tutorial unlocks.
        craftToggles[4].interactable = true;
        craftImages[4].color = new Color(1f, 1f, 1f, 1f);

        StartCoroutine(Tutor_23_Cor());
    }

    /// <summary>
    /// Ends once any slot holds propID 19, then shows page 44; no further step is saved.
    /// </summary>
    IEnumerator Tutor_23_Cor()
    {
        activeRoutine = 23;

        int spearCnt;
        while (true)
        {
            spearCnt = slots.Where(slot => slot.propID[0] == 19).Sum(slot => slot.quantity[0]);

            if (spearCnt > 0)
            {
                break;
            }

            yield return new WaitForSeconds(.5f);
        }


        questInfoAnim.SetTrigger("Hide");

        pageAnims[44].SetTrigger("Show");
    }

    /// <summary>
    /// Ends the tutorial: clears isTutor and restores the level texts that Check hid with
    /// TextsDisabler. Deleting the key means the next load does not resume it.
    /// </summary>
    public void Tutor_25()
    {
        isTutor = false;
        statsScript.SetLvlTexts();
        ES2.Delete("TutorStage");
    }
}
