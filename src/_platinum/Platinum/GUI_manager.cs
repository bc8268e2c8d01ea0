/*
 * Drives the game's UI panels by firing "Show" and "Hide" triggers on their Animators. A bool per
 * panel makes each trigger fire only when that panel's state actually changes. Start activates
 * every panel object and opens the main menu. The public GUI_ methods then open or close panels,
 * and several also show or hide the shared black screen and BotFastInventoryPanel in fixed
 * pairings. Opening certain panels calls a matching GG method that, depending on the string
 * ShopController.GGInt, invokes a Java method on the current Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public partial class GUI_manager : MonoBehaviour
{
    /// <summary>
    /// Taken from this GameObject in Start; BlokRaycast switches it off and on.
    /// </summary>
    GraphicRaycaster raycaster;
    /// <summary>
    /// Each _IsActive flag records whether its panel was last sent Show (true) or Hide (false); all
    /// start false, so the first Show on any panel fires.
    /// </summary>
    private bool gameplayMainFrame_IsActive;
    [HideInInspector]
    public bool fast_inventory_panel_is_active;
    private bool fast_chest_panel_is_active;
    private bool CraftingPanel_IsActive;
    private bool InventoryPanel_IsActive;
    private bool BuildPanel_IsActive;
    private bool BlackScreen_IsActive;
    /// <summary>
    /// Cleared with SetAllTogglesOff when the inventory or craft panel closes, and whenever the
    /// build panel opens or closes.
    /// </summary>
    public ToggleGroup Сells_ToggleGroup;
    public ItemInfo_Manager ItemInfo_Panel;
    public Animator mainMenu;
    public Animator settingPanel;
    public Animator newGameAcceptPanel;
    public Animator deadScreen;
    public Animator GameplayMainFrame;
    public Animator BotFastInventoryPanel;
    public Animator InventoryPanel;
    public Animator CraftingPanel;
    public Animator BuildPanel;
    public Animator chest_inventory;
    public Animator BlackScreen;
    /// <summary>
    /// These three hot bar objects are switched with SetActive rather than animated: the in-game
    /// copy, the one shown inside the inventory and the one shown inside the chest.
    /// </summary>
    public GameObject FastInventoryPanel_ingame;
    public GameObject FastInventoryPanel_in_inventory;
    public GameObject FastInventoryPanel_in_chest;
    private bool mainMenu_IsActive;
    private bool settingPanel_IsActive;
    private bool newGameAcceptPanel_IsActive;
    private bool deadScreen_IsActive;
    public static GUI_manager Instance;

    /// <summary>
    /// Holds the most recently awakened instance, so other scripts reach the manager without a
    /// reference.
    /// </summary>
    void Awake() => Instance = this;

    void Start()
    {
        raycaster = GetComponent<GraphicRaycaster>();
        // Every assigned panel object is activated before the first trigger is sent; opening the
        // main menu then also runs MainGG and androidPay("1").
        EnableAllWindows();
        GUI_MainMenu(true);
    }

    public void androidGGinit(){
        // Clears the reward flag, then calls the Java method GGinit on the current Unity activity;
        // every GG method below acts only through this call.
        ShopController.GGIsReward = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GGinit");
    }

    //=========广告  start==========

    public void MainGG(){//==主界面广告==
        Debug.Log("此处主界面广告");
        // Fires for GGInt "1", "2" or "3"; any other value, null included, does nothing.
        if(ShopController.GGInt == "1" || ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void NewGameAcceptGG(){//--覆盖界面广告--
        Debug.Log("此处覆盖界面广告");
        // Only "2" and "3" fire here, while MainGG also fires for "1".
        if(ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void CraftGG(){//==制作界面广告==
        Debug.Log("此处制作界面广告");
        // With GGInt "2" the stored Zhizuo value alternates: the first open stores 1 and skips,
        // the second fires and stores 0, the third skips again. So every second craft-panel open
        // fires, and because the value sits in PlayerPrefs the count carries over between
        // sessions.
        if(ShopController.GGInt == "2"){//每隔一次
            if(PlayerPrefs.GetInt("Zhizuo", 0) == 0){
                PlayerPrefs.SetInt("Zhizuo", 1);
            }else if(PlayerPrefs.GetInt("Zhizuo", 0) == 1){
                androidGGinit();
                PlayerPrefs.SetInt("Zhizuo", 0);
            }
        }
        // "3" fires on every call; this is a separate if, but the two values cannot both match.
        if(ShopController.GGInt == "3"){//全部弹
            androidGGinit();
        }
    }

    public void InventoryGG(){//--检查背包界面广告--
        Debug.Log("此处背包界面广告");
        if(ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void BuildGG(){//==建筑界面广告==
        Debug.Log("此处建筑界面广告");
        if(ShopController.GGInt == "2"){
            // Same every-second alternation as CraftGG, kept under its own Jianzu key so the craft
            // and build counts are independent.
            if(PlayerPrefs.GetInt("Jianzu", 0) == 0){
                PlayerPrefs.SetInt("Jianzu", 1);
            }else if(PlayerPrefs.GetInt("Jianzu", 0) == 1){
                androidGGinit();
                PlayerPrefs.SetInt("Jianzu", 0);
            }
        }
        if(ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void SettingGG(){//--设置界面广告--
        Debug.Log("此处设置界面广告");
        if(ShopController.GGInt == "1" || ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void DeadGG(){//--死亡界面广告--
        Debug.Log("此处死亡界面广告");
        if(ShopController.GGInt == "1" || ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        }
    }

    public void ExitGG(){ //==退出界面广告==
        Debug.Log("此处退出界面广告");
        if(ShopController.GGInt == "1" || ShopController.GGInt == "2" || ShopController.GGInt == "3"){
            androidGGinit();
        } 
    }

    //=========广告  end==========

    public void androidExit(){
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls initExit on the activity; Update runs it after androidCloseView.
        jo.Call("initExit");
    }

    public void androidCloseView(){
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("CloseView");
    }

    void Update1()
    {
    }

    void Update()
    {
        Update1();
        // Unity maps the Android back button to Escape. The key acts only while the main menu is
        // showing: it closes the native view, starts the exit, then runs ExitGG, in that order.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (mainMenu_IsActive)
            {
                androidCloseView();
                androidExit();
                ExitGG();
            }
        }
    }

    public void androidPay(string id){
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes id to the activity's ShowMoreGameView method; GUI_MainMenu calls it with "1" each
        // time the menu opens.
        jo.Call("ShowMoreGameView",id);
    }

    public void GUI_MainMenu(bool value)
    {
         // false hides the menu only if it is showing, and true shows it only if it is hidden.
         // MainGG and androidPay run on the hidden-to-shown change, not on repeated true calls.
         if (!value)
            {
                if (mainMenu_IsActive)
                {
                    mainMenu.SetTrigger("Hide");
                    mainMenu_IsActive = false;
                }

            }
            if (value)
                if (!mainMenu_IsActive)
                {
                    MainGG();
                    androidPay("1");
                    mainMenu.SetTrigger("Show");
                    mainMenu_IsActive = true;
                }
         
    }

    public void GUI_GameplayMenu(bool value)
    {
            // The gameplay frame and BotFastInventoryPanel are switched together, each guarded by
            // its own flag, so one already in the target state is left alone.
            if (!value)
            {
                if (gameplayMainFrame_IsActive)
                {
                    GameplayMainFrame.SetTrigger("Hide");
                    gameplayMainFrame_IsActive = false;
                }

                if (fast_inventory_panel_is_active)
                {
                    BotFastInventoryPanel.SetTrigger("Hide");
                    fast_inventory_panel_is_active = false;
                }
                
            }
            if (value)
            {
                if (!gameplayMainFrame_IsActive)
                {
                    GameplayMainFrame.SetTrigger("Show");
                    gameplayMainFrame_IsActive = true;
                }
                if (!fast_inventory_panel_is_active)
                {
                    BotFastInventoryPanel.SetTrigger("Show");
                    fast_inventory_panel_is_active = true;
                }
                
            }
        
    }
    public void GUI_BotPanel(bool value)
    {
            // Switches BotFastInventoryPanel alone, with the same guard as the other panels.
            if (!value)
            {
                if (fast_inventory_panel_is_active)
                {
                    BotFastInventoryPanel.SetTrigger("Hide");
                    fast_inventory_panel_is_active = false;
                }

            }
            if (value)
                if (!fast_inventory_panel_is_active) {
                    Debug.Log("弹广告：bot建造界面");
                    BotFastInventoryPanel.SetTrigger("Show");
                    fast_inventory_panel_is_active = true;
                }
        
    }

    public void GUI_DeadScreen(bool value){
        // The bot panel is hidden for both true and false; closing the dead screen does not bring
        // it back, so that takes a later call such as GUI_GameplayMenu(true).
        GUI_BotPanel(false);
        
         if (!value)
            {
                if (deadScreen_IsActive)
                {
                    deadScreen.SetTrigger("Hide");
                    deadScreen_IsActive = false;
            }

            }

            if (value)
                if (!deadScreen_IsActive)
                {
                    DeadGG();
                    deadScreen.SetTrigger("Show");
                    deadScreen_IsActive = true;
            }
    }

    public void GUI_InventoryMenu(bool is_active)
    {            
        // Inventory, craft, build and the black screen return early with a printed message when
        // their Animator is unassigned; the hot bar objects and the toggle group are not checked.
        if (InventoryPanel == null)
            { print("Я не могу заставить анимироваться [InventoryPanel] если ты мне её не дал :C"); return; }

        if (is_active)
        {
            if (!InventoryPanel_IsActive)
            {
                InventoryPanel_IsActive = true;
                InventoryPanel.SetTrigger("Show");
            }
            // Opening the inventory keeps the bot panel visible, whereas craft and build hide it.
            if (!fast_inventory_panel_is_active)
            {
                fast_inventory_panel_is_active = true;
                BotFastInventoryPanel.SetTrigger("Show");
            }

            FastInventoryPanel_in_inventory.SetActive(true);
            BlackScreen_Show();
            // Runs on every true call, even when the inventory was already open.
            InventoryGG();
        }
        else
        {
            if (InventoryPanel_IsActive)   
            {
                InventoryPanel_IsActive = false;
                InventoryPanel.SetTrigger("Hide");
                Сells_ToggleGroup.SetAllTogglesOff();
            }

            // Closing leaves the bot panel as it is.
            FastInventoryPanel_in_inventory.SetActive(false);
            BlackScreen_Hide();
        }
        BlockRaycast();
    }

    public void GUI_CraftMenu(bool is_active)
    {        
        if (CraftingPanel == null)
            { print("Петя, ты Дурак? Я не могу заставить анимироваться [CraftingPanel] если ты мне её не дал :C"); return; }

        if (is_active)
        {
            if (!CraftingPanel_IsActive)
            {
                // Runs only on the closed-to-open change, so repeated true calls do not advance
                // the Zhizuo alternation.
                CraftGG();
                CraftingPanel_IsActive = true;
                CraftingPanel.SetTrigger("Show");
            }
            BlackScreen_Show();

            // Crafting hides the bot panel while it is open and restores it on close.
            if (fast_inventory_panel_is_active)
            {
                BotFastInventoryPanel.SetTrigger("Hide");
                fast_inventory_panel_is_active = false;
            }
           
        }
        else
        {
            if (CraftingPanel_IsActive)
            {
                CraftingPanel_IsActive = false;
                CraftingPanel.SetTrigger("Hide");
                Сells_ToggleGroup.SetAllTogglesOff();
            }
            BlackScreen_Hide();

            if (!fast_inventory_panel_is_active)
            {
                fast_inventory_panel_is_active = true;
                BotFastInventoryPanel.SetTrigger("Show");
            }
           
        }
        BlockRaycast();
    }
    public void GUI_BuildMenu(bool is_active)
    {


        if (BuildPanel == null)
            { print("Петя, ты Дурак? Я не могу заставить анимироваться [BuildPanel] если ты мне её не дал :C"); return; }

        if (is_active)
        {
            if (!BuildPanel_IsActive)
            {
                BuildGG();
                BuildPanel_IsActive = true;
                BuildPanel.SetTrigger("Show");
            }
            BlackScreen_Show();
            // Toggles are cleared on opening as well as on closing.
            Сells_ToggleGroup.SetAllTogglesOff();

            if (fast_inventory_panel_is_active)
            {
                BotFastInventoryPanel.SetTrigger("Hide");
                fast_inventory_panel_is_active = false;
            }
            BlockRaycast();
        }
        else
        {
            if (BuildPanel_IsActive)
            {
                BuildPanel_IsActive = false;
                BuildPanel.SetTrigger("Hide");
            }
            Сells_ToggleGroup.SetAllTogglesOff();
            BlackScreen_Hide();

            if (!fast_inventory_panel_is_active)
            {
                BotFastInventoryPanel.SetTrigger("Show");
                fast_inventory_panel_is_active = true;
            }
               
            BlockRaycast();
            

        }

    }
  
    //切换bot显示的角色inventory
    public void GUI_ChestInventory(bool ActiveAndEnable)
    {
        // No flag guards the chest Animator, so every call sets its trigger. The in-game and
        // in-chest hot bars are swapped so that one of the two is active.
        if (ActiveAndEnable)
        {
            Debug.Log("弹广告：检查背包界面");
            chest_inventory.SetTrigger("Show");
            BlackScreen_Show();
            FastInventoryPanel_ingame.SetActive(false);
            FastInventoryPanel_in_chest.SetActive(true);

        }
        else
        {
            chest_inventory.SetTrigger("Hide");
            BlackScreen_Hide();
            FastInventoryPanel_in_chest.SetActive(false);
            FastInventoryPanel_ingame.SetActive(true);

        }
    }


    public void GUI_ResetHotBar()
    {
        // Restores the in-game hot bar and turns off both other copies and the black screen,
        // without touching any panel Animator or its flag.
        FastInventoryPanel_ingame.SetActive(true);
        FastInventoryPanel_in_inventory.SetActive(false);
        FastInventoryPanel_in_chest.SetActive(false);
        BlackScreen_Hide();
    }
    

    public void GUI_SettingsPanel(bool value)
    {
            if (!value)
            {
                if (settingPanel_IsActive)
                {
                    settingPanel.SetTrigger("Hide");
                    settingPanel_IsActive = false;
                }

            }
            if (value)
                if (!settingPanel_IsActive)
                {
                    // Runs on the hidden-to-shown change only.
                    SettingGG();
                    settingPanel.SetTrigger("Show");
                    settingPanel_IsActive = true;
                }
        
    }
    public void GUI_NewGameAcceptPanel(bool value)
    {
            if (!value)
            {
                if (newGameAcceptPanel_IsActive)
                {
                    newGameAcceptPanel.SetTrigger("Hide");
                    newGameAcceptPanel_IsActive = false;
                }

            }
            if (value)
                if (!newGameAcceptPanel_IsActive)
                {
                    // Runs on the hidden-to-shown change only, so the GGInt "2" and "3" check is
                    // made once per opening.
                    NewGameAcceptGG();
                    newGameAcceptPanel.SetTrigger("Show");
                    newGameAcceptPanel_IsActive = true;
                }
        
    }

    void EnableAllWindows()
    {
        // Unassigned references are skipped; this only activates objects and leaves what each
        // shows to its Animator.
        if (GameplayMainFrame != null)
            GameplayMainFrame.gameObject.SetActive(true);

        if (BotFastInventoryPanel != null)
            BotFastInventoryPanel.gameObject.SetActive(true);

        if (CraftingPanel != null)
            CraftingPanel.gameObject.SetActive(true);
       
        if (InventoryPanel != null)
            InventoryPanel.gameObject.SetActive(true);

        if (BuildPanel != null)
            BuildPanel.gameObject.SetActive(true);

        if (BlackScreen != null)
            BlackScreen.gameObject.SetActive(true);

        if (chest_inventory != null)
            chest_inventory.gameObject.SetActive(true);
        
        if (mainMenu != null)
            mainMenu.gameObject.SetActive(true);

        if (settingPanel != null)
            settingPanel.gameObject.SetActive(true);

        if (newGameAcceptPanel != null)
            newGameAcceptPanel.gameObject.SetActive(true);

        if (deadScreen != null)
            deadScreen.gameObject.SetActive(true);
    }
    
    void BlackScreen_Show()
    {
          if (BlackScreen == null)
            { print("Петя, ты Дурак? Я не могу заставить анимироваться [BlackScreen] если ты мне её не дал :C"); return; }

        // One flag serves inventory, craft, build and chest alike. Closing any of them hides the
        // black screen even if another one opened it, and two Shows in a row set the trigger once.
        if (!BlackScreen_IsActive)
        {
            BlackScreen_IsActive = true;
            BlackScreen.SetTrigger("Show");
        }
    }
    void BlackScreen_Hide()
    {
        if (BlackScreen == null)
            { print("Петя, ты Дурак? Я не могу заставить анимироваться [BlackScreen] если ты мне её не дал :C"); return; }

        if (BlackScreen_IsActive)
        {
            BlackScreen_IsActive = false;
            BlackScreen.SetTrigger("Hide");
        }
    }
    void BlockRaycast()
    {

    }
    IEnumerator BlokRaycast()
    {
        // Turns off UI raycasts for 0.75 seconds and then restores them; it runs only when started
        // as a coroutine.
        raycaster.enabled = false;
        yield return new WaitForSeconds(0.75f);
        raycaster.enabled = true;
    }
}
