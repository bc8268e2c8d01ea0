/*
 * Runs the player's survival stats: health, food and water are fractions from 0 to 1 that also
 * drive the UI bar fills, while experience and level unlock craft and build toggles. Each frame
 * Update drains food and water, heals or damages health from them, passes health to the heartbeat
 * sound, and compares health with the previous frame to switch the damage indicator. AddExp grants
 * points per action code and, on a level-up, starts the bar's Full animation; a timer in Update
 * then calls UnFull to redraw the bar. Other code can request the craft sound through the static
 * playCraft flag, which Update consumes.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterStats : MonoBehaviour {

    public float currentExp;
    

    public float deathSpeed;

    public Image healthBar;
    public Image foodBar;
    public Image waterBar;
    public Slider expBar;
    public Text lvlText;
    public GameObject health;
    public GameObject food;
    public GameObject water;
    public GameObject exp;

    public bool runInEditMode;

    public bool barIsFull;
    public GUI_manager guiManager;
    public Animator anim;

    /// <summary>
    /// Static so any script can ask for the craft sound; Update clears it and calls PlayCraft at
    /// most once per frame.
    /// </summary>
    public static bool playCraft;

    public DamageIndicator dmgIndi;
    /// <summary>
    /// Holds the health from the last frame that lowered it, or the highest value since, and is
    /// used to detect loss.
    /// </summary>
    private float prevHealth;
    private bool pain;

    public Toggle[] craftToggles;
    public Image[] craftImages;
    public Toggle[] buildToggles;
    public Image[] buildImages;
    public GameObject[] craftTexts;
    public GameObject[] buildTexts;



    /// <summary>
    /// Fractions of a full bar, assigned straight to the bars' fillAmount.
    /// </summary>
    public float currentHealth = 1f;
    public float currentFood = 1f;
    public float currentWater = 1f;

    public int lvl = 1;

    /// <summary>
    /// Drain per second: at 0.005 a full food bar empties in 200 seconds, and at 0.0125 a full
    /// water bar empties in 80 seconds.
    /// </summary>
    public float hungerSpeed = 0.005f;
    public float thirstSpeed = 0.0125f;

    /// <summary>
    /// Exp needed for the next level; each level-up multiplies it by expMult, so 500 becomes 512.5.
    /// </summary>
    public float expToLvl = 500f;
    public float expMult = 1.025f;

    [FMODUnity.EventRef]
    public string FMODEvent_heart_beat;
    FMOD.Studio.EventInstance FMODEventInstance_heart_beat;

    [FMODUnity.EventRef]
    public string FMODEvent_craft;
    FMOD.Studio.EventInstance FMODEventInstance_craft;

    /// <summary>
    /// Seconds the Full animation stays on screen before UnFull redraws the bar; Update resets it
    /// to the same 1.15 after each run.
    /// </summary>
    private float animTimer = 1.15f;

    private void Awake()
    {
        FMODEventInstance_heart_beat = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_heart_beat);
        FMODEventInstance_craft = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_craft);
    }

    public void PlayCraft()
    {
        FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_craft, transform.position);
        // Crafting awards action 3, which is 50 exp times the shop multiplier.
        AddExp(3);
    }

    public void TextsDisabler()
    {
        foreach (GameObject text in craftTexts)
            text.SetActive(false);

        foreach (GameObject text in buildTexts)
            text.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        if(SaveLoadManager.isCreative)
        {
            health.SetActive(false);
            food.SetActive(false);
            water.SetActive(false);
            exp.SetActive(false);
            TextsDisabler();
            // Disabling the component stops Update, so in creative mode the stats never drain and
            // the heartbeat never starts.
            this.enabled = false;
        }
        else
        {
            FMODEventInstance_heart_beat.setParameterValue("pl_Health", 100f);
            FMODEventInstance_heart_beat.start();
            healthBar.fillAmount = currentHealth;
            foodBar.fillAmount = currentFood;
            waterBar.fillAmount = currentWater;
            // Equals currentExp / expToLvl: 250 exp with expToLvl 500 gives 250 / 5 / 100 = 0.5.
            expBar.value = (currentExp / (expToLvl / 100f) / 100f);
            prevHealth = currentHealth;
            lvlText.text = "Lvl. " + lvl;
        }
        
    }

    /// <summary>
    /// Redraws every bar and the level text from the current fields without touching the sound or
    /// prevHealth.
    /// </summary>
    public void StatsReset()
    {
        healthBar.fillAmount = currentHealth;
        foodBar.fillAmount = currentFood;
        waterBar.fillAmount = currentWater;
        expBar.value = (currentExp / (expToLvl / 100f) / 100f);
        lvlText.text = "Lvl. " + lvl;
    }

    // Update is called once per frame
    void Update () {

        if (TutorialManager.isTutor)
        {
            if(exp.activeSelf) exp.SetActive(false);
        }
        else
        {
            if (!exp.activeSelf) exp.SetActive(true);
        }

        if (currentHealth <= 0)
        {
            // Called on every frame while health is at or below zero.
            guiManager.GUI_DeadScreen(true);
        }
        if (playCraft)
        {
            playCraft = false;
            PlayCraft();
        }

        // Maps health from 0..1 to the 0..100 range that Start sets first.
        FMODEventInstance_heart_beat.setParameterValue("pl_Health", currentHealth * 100f);


        // The check comes before the subtraction, so the value can end slightly below 0, and the
        // damage lines below then treat it as empty.
        if (currentFood > 0) foodBar.fillAmount = currentFood -= Time.deltaTime * hungerSpeed;
        if (currentWater > 0) waterBar.fillAmount = currentWater -= Time.deltaTime * thirstSpeed;
        
        if (currentHealth < 1f)
        {
            // Regeneration scales with the stat: food at 1 adds 0.002 per second and water at 1
            // adds another 0.002. The only check is that health is below 1, so one step can take
            // it a little above 1.
            if (currentFood >= 0.75f) healthBar.fillAmount = currentHealth += Time.deltaTime * (currentFood / 500);
            if (currentWater >= 0.5f) healthBar.fillAmount = currentHealth += Time.deltaTime * (currentWater / 500);
        }

        // Each empty stat subtracts deathSpeed per second, so with both empty health falls twice
        // as fast.
        if (currentFood <= 0) healthBar.fillAmount = currentHealth -= Time.deltaTime * deathSpeed;
        if (currentWater <= 0) healthBar.fillAmount = currentHealth -= Time.deltaTime * deathSpeed;
        if (barIsFull) animTimer -= Time.deltaTime;
        if (animTimer <= 0)
        {
            UnFull();
            barIsFull = false;
            animTimer = 1.15f;
        }

        // Any drop since the last frame calls Hurtness; the first frame without a further drop
        // calls Safeness, and rising health just updates prevHealth. While starving, health falls
        // on every frame, so Hurtness repeats each frame.
        if (prevHealth > currentHealth)
        {
            pain = true;
            prevHealth = currentHealth;
            healthBar.fillAmount = currentHealth;
            dmgIndi.Hurtness();
        }
        else if (pain && prevHealth <= currentHealth)
        {
            pain = false;
            healthBar.fillAmount = currentHealth;
            dmgIndi.Safeness();
        }
        else if (prevHealth < currentHealth)
            prevHealth = currentHealth;

    }

    //взависимости от действия даём экспу
    public void AddExp(int action)
    {
        // In the tutorial no exp is granted and the bar is left as it is.
        if (TutorialManager.isTutor) return;
        int mult = ShopController.Instance.GetExpirienceMultiplayer();
        // Codes 1 to 4 add 20, 10, 50 and 100 times mult; any other code adds nothing but still
        // redraws the bar.
        switch (action)
        {
            case 1:
                currentExp += 20*mult;
                break;

            case 2:
                currentExp += 10 * mult;
                break;

            case 3:
                currentExp += 50 * mult;
                break;

            case 4:
                currentExp += 100 * mult;
                break;
        }
        expBar.value = (currentExp / (expToLvl / 100f) / 100f);

        // Only one level is gained per call, and the surplus carries over. Example: 480 exp at
        // expToLvl 500 plus 50 gives 530, so lvl rises by one, exp becomes 30 and expToLvl becomes
        // 512.5.
        if (currentExp >= expToLvl)
        {
            lvl += 1;
            
            // The bar and level text are not redrawn here; barIsFull starts the timer in Update,
            // which calls UnFull after 1.15 seconds.
            anim.SetTrigger("Full");
            barIsFull = true;
            currentExp = Mathf.Max(0 , currentExp - expToLvl);
            expToLvl *= expMult;
            SetLvlTexts();
        }
        else
        {
            lvlText.text = "Lvl. " + lvl;
        }

    }


    public void SetLvlTexts()
    {
        // Level is capped at 25, so later level-ups repeat the level 25 case.
        if (lvl > 25) lvl = 25;
        // Only the case for the current level runs, and AddExp raises the level one step at a
        // time, so each unlock happens as its level is reached. Levels without a case, such as 9
        // or 12, unlock nothing.
        switch (lvl)
        {
            // Level 1 locks both craft entries and all fifteen build entries, greying their images
            // to half-transparent black.
            case 1:
                craftToggles[0].interactable = false;
                craftImages[0].color = new Color(0, 0, 0, 0.5f);

                buildToggles[0].interactable = false;
                buildImages[0].color = new Color(0, 0, 0, 0.5f);

                buildToggles[1].interactable = false;
                buildImages[1].color = new Color(0, 0, 0, 0.5f);

                buildToggles[2].interactable = false;
                buildImages[2].color = new Color(0, 0, 0, 0.5f);

                buildToggles[3].interactable = false;
                buildImages[3].color = new Color(0, 0, 0, 0.5f);

                buildToggles[4].interactable = false;
                buildImages[4].color = new Color(0, 0, 0, 0.5f);

                buildToggles[5].interactable = false;
                buildImages[5].color = new Color(0, 0, 0, 0.5f);

                buildToggles[6].interactable = false;
                buildImages[6].color = new Color(0, 0, 0, 0.5f);

                craftToggles[1].interactable = false;
                craftImages[1].color = new Color(0, 0, 0, 0.5f);

                buildToggles[7].interactable = false;
                buildImages[7].color = new Color(0, 0, 0, 0.5f);

                buildToggles[8].interactable = false;
                buildImages[8].color = new Color(0, 0, 0, 0.5f);

                buildToggles[9].interactable = false;
                buildImages[9].color = new Color(0, 0, 0, 0.5f);

                buildToggles[10].interactable = false;
                buildImages[10].color = new Color(0, 0, 0, 0.5f);

                buildToggles[11].interactable = false;
                buildImages[11].color = new Color(0, 0, 0, 0.5f);

                buildToggles[12].interactable = false;
                buildImages[12].color = new Color(0, 0, 0, 0.5f);

                buildToggles[13].interactable = false;
                buildImages[13].color = new Color(0, 0, 0, 0.5f);

                buildToggles[14].interactable = false;
                buildImages[14].color = new Color(0, 0, 0, 0.5f);
                break;
            case 2:
                craftTexts[0].SetActive(false);

                craftToggles[0].interactable = true;
                craftImages[0].color = new Color(1, 1, 1, 1);
                break;
            case 3:
                buildTexts[0].SetActive(false);

                buildToggles[0].interactable = true;
                buildImages[0].color = new Color(1, 1, 1, 1);
                break;
            case 4:
                buildTexts[1].SetActive(false);

                buildToggles[1].interactable = true;
                buildImages[1].color = new Color(1, 1, 1, 1);
                break;
            case 5:
                buildTexts[2].SetActive(false);

                buildToggles[2].interactable = true;
                buildImages[2].color = new Color(1, 1, 1, 1);
                break;
            case 6:
                buildTexts[3].SetActive(false);

                buildToggles[3].interactable = true;
                buildImages[3].color = new Color(1, 1, 1, 1);
                break;
            case 7:
                buildTexts[4].SetActive(false);

                buildToggles[4].interactable = true;
                buildImages[4].color = new Color(1, 1, 1, 1);
                break;
            case 8:
                buildTexts[5].SetActive(false);

                buildToggles[5].interactable = true;
                buildImages[5].color = new Color(1, 1, 1, 1);
                break;
            case 10:
                buildTexts[7].SetActive(false);

                buildToggles[7].interactable = true;
                buildImages[7].color = new Color(1, 1, 1, 1);
                break;
            case 11:
                craftTexts[1].SetActive(false);

                craftToggles[1].interactable = true;
                craftImages[1].color = new Color(1, 1, 1, 1);
                break;
            // Level 13 unlocks two build entries, indices 6 and 8.
            case 13:
                buildTexts[6].SetActive(false);

                buildToggles[6].interactable = true;
                buildImages[6].color = new Color(1, 1, 1, 1);

                buildTexts[8].SetActive(false);

                buildToggles[8].interactable = true;
                buildImages[8].color = new Color(1, 1, 1, 1);
                break;
            case 15:
                buildTexts[9].SetActive(false);

                buildToggles[9].interactable = true;
                buildImages[9].color = new Color(1, 1, 1, 1);
                break;
            case 17:
                buildTexts[10].SetActive(false);

                buildToggles[10].interactable = true;
                buildImages[10].color = new Color(1, 1, 1, 1);
                break;
            case 19:
                buildTexts[11].SetActive(false);

                buildToggles[11].interactable = true;
                buildImages[11].color = new Color(1, 1, 1, 1);
                break;
            case 21:
                buildTexts[12].SetActive(false);

                buildToggles[12].interactable = true;
                buildImages[12].color = new Color(1, 1, 1, 1);
                break;
            case 23:
                buildTexts[13].SetActive(false);

                buildToggles[13].interactable = true;
                buildImages[13].color = new Color(1, 1, 1, 1);
                break;
            case 25:
                buildTexts[14].SetActive(false);

                buildToggles[14].interactable = true;
                buildImages[14].color = new Color(1, 1, 1, 1);
                break;
        }
    }

    /// <summary>
    /// Redraws the bar with the exp left after the level-up and refreshes the level text.
    /// </summary>
    public void UnFull()
    {
        expBar.value = (currentExp / (expToLvl / 100f) / 100f);
        lvlText.text = "Lvl. " + lvl;
    }
    
    
}
