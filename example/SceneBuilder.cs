// The host's part of a Unity scene: builds the objects, tags, layers, components and references that the
// game's scene and prefabs would hold (no art), for scene 0 (survival) and scene 1 (creative).
// Shared by the example program and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class Scene
{
    public SaveLoadManager saveManager;
    public WeatherMaster weather;
    public CharacterStats stats;
    public GUI_manager gui;
    public TutorialManager tutorial;
    public ShopController shop;
    public MyId[] cells;
    public ActiveItem activeItem;
    public Hook hook;
    public Pickable[] debris;
    public WaterMover water;
    public FishingRod rod;
    public Shark shark;
}

public static class SceneBuilder
{
    // Every inspector field of a stand-in engine type that the scene left empty gets a blank object of its own,
    // named after the field, under the script's object (arrays are sized where they are built).
    static void Wire(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            if (t.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
            // A field set before Wire keeps its value, so hand wiring of a script must come before
            // its Wire call.
            if ((UnityEngine.Object)f.GetValue(script) != null) continue;
            f.SetValue(script, Blank(t, f.Name, script.transform));
        }
    }

    static UnityEngine.Object Blank(Type t, string name, Transform parent)
    {
        // Sprites and materials get no object of their own. Asset types that are neither a
        // component nor a GameObject stay null.
        if (t == typeof(Sprite)) return new Sprite { name = name };
        if (t == typeof(Material)) return new Material((Shader)null) { name = name };
        if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return null;
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        return go.AddComponent(t);
    }

    static GameObject Root(string name, string tag = "Untagged")
    {
        var go = new GameObject(name);
        // Roots start inactive so no script wakes before Build has set every reference. Build
        // wakes them at its end.
        go.SetActive(false);
        go.tag = tag;
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Pickable Slot(GameObject parent, int i)
    {
        var p = Child(parent, "Slot" + i).AddComponent<Pickable>();
        p.isSlot = true;
        p.propID = new int[1];
        p.propCond = new int[1];
        p.quantity = new int[1];
        p.maxStack = new int[1];
        return p;
    }

    // A menu toggle's MyId in its group: a slot holding its id, the item image and the counter (SetID_in_that_cell)
    static MyId MenuId(Toggle toggle, ToggleGroup group, int id, ItemInfo_Manager info)
    {
        toggle.group = group;
        var my = toggle.gameObject.AddComponent<MyId>();
        my.slot = Child(toggle.gameObject, "Slot").AddComponent<Pickable>();
        my.slot.isSlot = true;
        my.slot.propID = new[] { id };
        my.slot.quantity = new int[1];
        my.Item_info_manager = info;
        my.my_item = Child(toggle.gameObject, "Item");
        my.my_item.AddComponent<Image>();
        my.my_counter = Child(toggle.gameObject, "Counter");
        my.my_counter.AddComponent<Text>();
        return my;
    }

    // Builds scene 0 (survival) or scene 1 (creative: SaveLoadManager.creativeToggle on) and wakes it.
    public static Scene Build(int sceneIndex)
    {
        // Clears the previous scene's objects, as loading a scene does. SceneManager.LoadScene
        // comes here through Host.Start.
        Engine.Reset();
        var s = new Scene();
        var roots = new List<GameObject>();

        // Prefabs are kept asleep under an inactive holder, as assets are.
        var prefabs = Root("Prefabs");
        // The "Prefabs" holder is never added to roots, so everything under it stays asleep.
        var floor = Child(prefabs, "Floor");
        floor.tag = "Raft";
        floor.layer = LayerMask.NameToLayer("Raft");
        floor.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
        floor.AddComponent<Floor>();
        floor.AddComponent<WaveObjectMover>();

        // SAVE_MANAGER with the player's 20 inventory slots
        var sm = Root("SAVE_MANAGER");
        roots.Add(sm);
        s.saveManager = sm.AddComponent<SaveLoadManager>();
        s.saveManager.creativeToggle = sceneIndex == 1;
        var slots = Child(sm, "Slots");
        // The slots and the four lists below are parallel, with one entry per slot: 20 each.
        for (int i = 0; i < 20; i++) s.saveManager.playerSlots.Add(Slot(slots, i));
        foreach (var list in new[] { s.saveManager.slotsPropID, s.saveManager.slotsPropCond, s.saveManager.slotsPropQuant, s.saveManager.slotsPropStack })
            for (int i = 0; i < 20; i++) list.Add(0);
        // Building replaces this with the full prefab list. Coconuts reads index 11 of it, so it
        // must run after Building.
        s.saveManager.prefabs = new[] { floor };

        // Weather
        var wmGo = Root("WeatherMaster");
        roots.Add(wmGo);
        s.weather = wmGo.AddComponent<WeatherMaster>();
        for (int i = 0; i < s.weather.colors.Length; i++)
            s.weather.colors[i] = new WeatherMaster.ColorsPack { highGradientColor = Color.white, lowGradientColor = Color.white, sunHaloColor = Color.white, sunColor = Color.white };
        foreach (var n in new[] { "rainChar_1", "rainPause", "splashChar", "splashPause" })
            typeof(WeatherMaster).GetField(n).SetValue(s.weather, Child(wmGo, n).AddComponent<MeshRenderer>().gameObject);
        s.weather.slManager = s.saveManager;
        Wire(s.weather);

        // The player with its camera
        var player = Root("FPSController", "Player");
        roots.Add(player);
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = new Vector3(0, 2, 0);
        var camGo = Child(player, "FirstPersonCharacter");
        camGo.tag = "MainCamera";
        var cam = camGo.AddComponent<Camera>();
        var fpc = player.AddComponent<FirstPersonController>();
        s.stats = player.AddComponent<CharacterStats>();
        var interactions = player.AddComponent<Interactions>();
        player.AddComponent<CheckSupports>();
        player.AddComponent<CharacterController>();

        // Arms
        var arms = Root("arms");
        roots.Add(arms);
        var armsAnim = arms.AddComponent<Animator>();
        var animScript = arms.AddComponent<AnimatorScript>();

        // The user interface
        var canvas = Root("Canvas");
        roots.Add(canvas);
        canvas.AddComponent<GraphicRaycaster>();
        s.gui = canvas.AddComponent<GUI_manager>();
        var es = Child(canvas, "EventSystem");
        es.AddComponent<EventSystem>();
        var cellsGo = Child(canvas, "Cells");
        var group = cellsGo.AddComponent<ToggleGroup>();
        s.gui.Сells_ToggleGroup = group;
        var info = Child(canvas, "ItemInfo_Manager").AddComponent<ItemInfo_Manager>();
        info.Sprites_by_id = new Sprite[64];
        for (int i = 0; i < info.Sprites_by_id.Length; i++) info.Sprites_by_id[i] = new Sprite { name = "item" + i };
        s.gui.ItemInfo_Panel = info;
        var activeItem = Child(canvas, "ActiveItem").AddComponent<ActiveItem>();
        activeItem.anim = armsAnim;
        activeItem.interactions = interactions;
        activeItem.guiManager = s.gui;
        activeItem.theirSlot = s.saveManager.playerSlots[0];
        activeItem.items = new GameObject[8];
        for (int i = 0; i < activeItem.items.Length; i++)
        {
            activeItem.items[i] = Child(arms, "item" + i);
            activeItem.items[i].SetActive(false);
        }
        activeItem.actionButtons = new GameObject[8];
        for (int i = 0; i < activeItem.actionButtons.Length; i++)
        {
            activeItem.actionButtons[i] = Child(canvas, "actionButton" + i);
            activeItem.actionButtons[i].SetActive(false); // SetButtons and ActionTakeStart show them
        }
        Wire(activeItem);

        // A cell for each slot, toggles in one group: the inventory (slots 0-11) and the hotbar (12-19)
        var cells = new MyId[20];
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = Child(cellsGo, "Cell" + i);
            var toggle = cell.AddComponent<Toggle>();
            toggle.group = group;
            var id = cell.AddComponent<MyId>();
            id.isSlot = i >= 12;
            id.slot = s.saveManager.playerSlots[i];
            id.my_toggle = toggle;
            id.Item_info_manager = info;
            id.activeSlot = activeItem;
            id.my_item = Child(cell, "Item");
            id.my_item.AddComponent<Image>();
            id.my_counter = Child(cell, "Counter");
            id.my_counter.AddComponent<Text>();
            Wire(id);
            cells[i] = id;
        }

        // Tutorial
        s.tutorial = Child(canvas, "TutorialManager").AddComponent<TutorialManager>();
        s.tutorial.statsScript = s.stats;
        s.tutorial.pageAnims = new Animator[45];
        for (int i = 0; i < s.tutorial.pageAnims.Length; i++) s.tutorial.pageAnims[i] = Child(s.tutorial.gameObject, "Page" + i).AddComponent<Animator>();
        // The craft and build menus' toggles; the tutorial manages the first five recipes (hammer, bucket, cup, rod, spear)
        // and the water maker's and fire place's pieces, which start locked as its NewGame leaves them.
        s.stats.craftToggles = Toggles(canvas, "Craft", 12);
        s.stats.buildToggles = Toggles(canvas, "Build", 18);
        s.stats.craftImages = Images(s.stats.craftToggles);
        s.stats.buildImages = Images(s.stats.buildToggles);
        // Craft0 to Craft4 are the first five recipes: Hammer, Bucket, Cup, Rod and Spear.
        s.tutorial.craftToggles = s.stats.craftToggles.Take(5).ToArray();
        // Build indexes 5 and 6 are the water maker and the fire place in Building's parts order.
        s.tutorial.buildToggles = new[] { s.stats.buildToggles[5], s.stats.buildToggles[6] };
        s.tutorial.craftImages = s.stats.craftImages.Take(5).ToArray();
        s.tutorial.buildImages = new[] { s.stats.buildImages[5], s.stats.buildImages[6] };
        foreach (var toggle in s.tutorial.craftToggles.Concat(s.tutorial.buildToggles)) toggle.interactable = false;
        foreach (var image in s.tutorial.craftImages.Concat(s.tutorial.buildImages)) image.color = new Color(0, 0, 0, 0.5f);
        s.tutorial.planButton = activeItem.actionButtons[2]; // the hammer's button
        s.gui.FastInventoryPanel_in_inventory = s.tutorial.inventoryWindow = Child(canvas, "FastInventoryPanel_in_inventory");
        s.tutorial.inventoryWindow.SetActive(false); // shown with the inventory
        // Slots 12 to 19, the hotbar.
        s.tutorial.hotbar = s.saveManager.playerSlots.GetRange(12, 8).ToArray();
        s.tutorial.player = player.transform;
        s.tutorial.cam = camGo.transform;

        // The hook item in hand (items[0])
        var hook = activeItem.items[0].AddComponent<Hook>();
        s.tutorial.hookScript = hook;
        // hookScript is set first, or Wire would give the tutorial a blank Hook.
        Wire(s.tutorial);

        // Shop, shark indicator, ES2 types
        s.shop = Child(canvas, "Shop").AddComponent<ShopController>();
        s.shop.PlayerInventory = interactions;
        Shop(s.shop, canvas);
        Wire(s.shop);
        Child(canvas, "SharkAttack");
        var langToggle = Child(canvas, "LangToggle").AddComponent<SettingsMenuToggle>();
        langToggle.toggle = langToggle.gameObject.AddComponent<Toggle>();
        // This must run before InventoryAndCrafting, Survival and Stations, which use the
        // CraftingPanel, BuildPanel, deadScreen and chest_inventory it fills.
        Wire(s.gui);
        s.cells = cells;
        s.activeItem = activeItem;
        // This needs s.cells and shop.PlayerInventory set above. It adds the
        // BuildMenuToggleEnabler and "DragIcon" that Building and Stations look up, so it must
        // come before them.
        InventoryAndCrafting(s, canvas, info);
        var es2 = Root("ES2Init");
        es2.AddComponent<ES2Init>();

        // The player's scripts
        s.stats.guiManager = s.gui;
        s.stats.craftTexts = Blanks(canvas, "craftText", 12);
        s.stats.buildTexts = Blanks(canvas, "buildText", 18);
        // Fills stats.exp, which Survival gives its animator.
        Wire(s.stats);
        interactions.cam = cam;
        interactions.guiManager = s.gui;
        interactions.wmMaster = s.weather;
        interactions.activeSlot = activeItem;
        interactions.fpsc = fpc;
        interactions.slManager = s.saveManager;
        interactions.statsScript = s.stats;
        interactions.arms = armsAnim;
        interactions.hook = activeItem.items[0].transform;
        Wire(interactions);
        // Wire gives every empty engine-typed field a blank object. These three are set back to
        // null so the player starts with nothing hit, targeted or picked.
        interactions.objectHit = null;
        interactions.attackTarget = null;
        interactions.lastPick = null;
        animScript.activeSlot = activeItem;
        animScript.interaction = interactions;
        animScript.fpc = fpc;
        animScript.anim = armsAnim;
        Wire(animScript);
        // Needs interactions.buttonCantBuild from the Wire call above.
        Building(prefabs, floor, interactions, s.saveManager, s.stats.buildToggles, roots);
        Stations(s, prefabs, canvas, info, interactions);
        // Index 11 of the prefab list Building set is the palm box.
        Coconuts(prefabs, s.saveManager.prefabs[11]);

        // The shark lives in the sea
        var shark = Root("Shark");
        roots.Add(shark);

        // The sea: the water plane that keeps under the player (WaterMover)
        var water = Root("Water", "Water");
        roots.Add(water);
        s.water = water.AddComponent<WaterMover>();
        s.water.charTrans = player.transform;

        var m = s.saveManager;
        m.statsScript = s.stats;
        m.tutorManager = s.tutorial;
        m.weatherMaster = s.weather;
        m.langToggle = langToggle;
        // Cell 12 is the first hotbar cell.
        m.slotOne = cells[12].my_toggle;
        m.character = player.transform;
        m.shark = shark.transform;
        m.daysText = s.weather.daystext;
        m.continueBttn = Child(canvas, "Continue");
        m.newGameWC = Child(canvas, "NewGameWithContinue");
        m.newGameWOC = Child(canvas, "NewGame");

        // Order matters: HookAndDebris sets s.hook, whose invButton Fishing reuses, and TheShark
        // finds "SharkAttack" made above.
        SettingsTouchAndCameras(s, canvas, es, cam, player, roots);
        Survival(s, canvas, roots);
        HookAndDebris(s, roots, canvas, player, cam, arms, activeItem, interactions, animScript);
        Fishing(s, activeItem, cells, animScript, canvas, camGo.transform, fpc);
        TheShark(s, shark, floor, canvas, fpc, animScript);

        // Wake the scene as Unity loads it: ES2 types first, then every object.
        es2.SetActive(true);
        // Roots wake in the order they were added.
        foreach (var r in roots) r.SetActive(true);
        return s;
    }

    // The shop: money texts (HUD and shop panel), the shop panel and creative popup animators, a BuyItemButton with
    // its price text per product, and the AddTextTest counter.
    static void Shop(ShopController shop, GameObject canvas)
    {
        var panel = Child(shop.gameObject, "ShopPanel");
        shop.shopAnimator = panel.AddComponent<Animator>();
        shop.popupCreativeMode = Child(canvas, "PopupCreativeMode").AddComponent<Animator>();
        shop.moneyCounters = new[] { Child(canvas, "Money").AddComponent<Text>(), Child(panel, "ShopMoney").AddComponent<Text>() };
        foreach (var id in new[] { "watter_pack", "fish_pack", "build_pack", "inventory_pack", "wood_pack", "straw_pack", "metal_pack", "random_pack", "exp_boost_2", "exp_boost_5" })
        {
            var button = Child(panel, id);
            button.AddComponent<Button>();
            button.AddComponent<BuyItemButton>().productId = id;
            Child(button, "Price").AddComponent<Text>();
        }
        var counter = Child(panel, "CashCounter");
        counter.AddComponent<Text>();
        counter.AddComponent<Animator>();
        counter.AddComponent<AddTextTest>();
    }

    // Settings, touch controls, and the camera and graphics scripts.
    static void SettingsTouchAndCameras(Scene s, GameObject canvas, GameObject es, Camera cam, GameObject player, List<GameObject> roots)
    {
        // Uses m.langToggle, set just above.
        s.saveManager.langToggle.toggle.isOn = true;
        es.AddComponent<CyneVik.Utils.DragThreshold>();
        Child(canvas, "TouchPad").AddComponent<IOTouchPad>().sendPressTime = true;
        Child(canvas, "HideOnAndroid").AddComponent<HideIfPlatform>().hideOnAndroid = true;
        cam.gameObject.AddComponent<InitCamera>();
        cam.gameObject.AddComponent<IOGFXPostProcessing>();
        cam.gameObject.AddComponent<CamCullingMatrix>()._camera = cam;
        cam.gameObject.AddComponent<HiResScreenShots>();
        // the menu's view orbiting the player, and a sign that faces the player's camera
        var orbit = Root("MenuCamera");
        orbit.AddComponent<CameraOrbit>().lookAtPoint = player.transform;
        var sign = Root("Sign");
        sign.transform.position = new Vector3(0, 2, 10);
        sign.AddComponent<LookAtTarget>().target = cam.transform;
        // a camera whose producer tool is set to build its rig
        var producer = Root("ProducerCamera");
        producer.transform.position = new Vector3(10, 0, 0);
        producer.AddComponent<Camera>();
        var cp = producer.AddComponent<CameraProdusser>();
        cp._my_prefs.create_structure = true;
        cp._cameraPropertys = new CameraProdusser.CamProdPref { _height = 2, _rot_around = 90, _angle = 30, _distance = 5, _cam_fov = 40 };
        roots.AddRange(new[] { orbit, sign, producer });
    }

    // Survival: the exp bar's animator, the damage indicator, the dead screen's respawn button, a thorns trigger.
    static void Survival(Scene s, GameObject canvas, List<GameObject> roots)
    {
        s.stats.deathSpeed = 0.01f; // an inspector value the sources do not hold: 100 s from full health with one stat empty
        s.stats.anim = s.stats.exp.AddComponent<Animator>();
        var dmg = Child(canvas, "DamageIndicator").AddComponent<DamageIndicator>();
        dmg.statsScript = s.stats;
        dmg.blood = Child(dmg.gameObject, "Blood").AddComponent<CanvasGroup>();
        dmg.vignete = Child(dmg.gameObject, "Vignete").AddComponent<CanvasGroup>();
        dmg.bloodObj = dmg.blood.gameObject;
        dmg.vigneteObj = dmg.vignete.gameObject;
        dmg.bloodObj.SetActive(false);
        dmg.vigneteObj.SetActive(false);
        s.stats.dmgIndi = dmg;
        Child(s.gui.deadScreen.gameObject, "Respawn").AddComponent<Button>().onClick.AddListener(s.saveManager.AfterDeath);
        var thorns = Root("Thorns");
        roots.Add(thorns);
        thorns.transform.position = new Vector3(0, 2, 4);
        thorns.AddComponent<BoxCollider>().isTrigger = true;
        thorns.AddComponent<Thorns>();
    }

    // The shark: its trigger body, rigidbody and animator, the Shark fields, the closed menu it checks
    // before attacking, the points around each floor where it bites, and the animator of the "SharkAttack" indicator
    // (Shark.Start finds it). The spear is the arms' items[3].
    static void TheShark(Scene s, GameObject shark, GameObject floor, GameObject canvas, FirstPersonController fpc, AnimatorScript animScript)
    {
        shark.tag = "Shark";
        shark.layer = LayerMask.NameToLayer("Shark");
        shark.transform.position = new Vector3(-30, -0.13f, -45);
        var body = shark.AddComponent<BoxCollider>(); // tall enough to reach the raft's pieces as the bite clip lifts it
        body.isTrigger = true;
        body.center = new Vector3(0, 0.5f, 0);
        body.size = new Vector3(1, 2, 3);
        var sh = s.shark = shark.AddComponent<Shark>();
        sh.rb = shark.AddComponent<Rigidbody>();
        sh.rb.useGravity = false;
        sh.rb.isKinematic = true;
        sh.animator = shark.AddComponent<Animator>();
        sh.fpc = fpc;
        sh.statsScript = s.stats;
        sh.slManager = s.saveManager;
        sh.menu = Child(canvas, "Menu");
        sh.menu.SetActive(false);
        sh.canHurt = true;
        sh.FMODEvent_destroy = "event:/Shark/Destroy";
        sh.FMODEvent_approach = "event:/Shark/Approach";
        sh.FMODEvent_splash = "event:/Shark/Splash";
        sh.FMODEvent_hit = "event:/Shark/Hit";
        sh.FMODEvent_ouch = "event:/Ouch";
        animScript.shark = sh;
        s.tutorial.sharkG = shark;
        s.tutorial.sharkT = shark.transform;
        // Added before the shark root wakes, so Shark.Start finds it.
        canvas.transform.Find("SharkAttack").gameObject.AddComponent<Animator>();
        // a bite point at the water on each side of the floor, turned to the floor
        for (int k = 0; k < 4; k++)
        {
            // Four quarter turns. k = 0 puts the point at (0, -1.13, -1.6), 0.6 m past the floor's
            // edge at z = -1. k = 1 puts it at (-1.6, -1.13, 0).
            var q = Quaternion.Euler(0, 90 * k, 0);
            var point = Child(floor, "SharkAttackPoint");
            point.tag = "SharkAttackPoint";
            point.transform.localPosition = q * new Vector3(0, -1.13f, -1.6f);
            point.transform.localRotation = q;
        }
    }

    // The craft menu's recipes in toggle order: button name, result id, max stack, condition, needed ids and quantities.
    static readonly (string, int, int, int, int[], int[])[] recipes = {
        ("Hammer", 12, 1, 100, new[] { 1, 10 }, new[] { 2, 1 }), ("Bucket", 7, 1, 100, new[] { 1, 10 }, new[] { 3, 1 }),
        ("Cup", 30, 1, 100, new[] { 1 }, new[] { 1 }), ("Rod", 34, 1, 100, new[] { 1, 10 }, new[] { 2, 2 }),
        ("Spear", 19, 1, 100, new[] { 1, 2 }, new[] { 2, 1 }), ("Rope", 10, 10, 0, new[] { 1, 4 }, new[] { 1, 2 }),
        ("Hook", 9, 1, 100, new[] { 2 }, new[] { 2 }), ("HookWithRope", 11, 1, 100, new[] { 9, 10 }, new[] { 1, 2 }),
        ("Axe", 13, 1, 100, new[] { 1, 2 }, new[] { 2, 2 }), ("Coconut", 37, 5, 0, new[] { 3, 6 }, new[] { 1, 1 }) };

    // Inventory and crafting: each cell's toggle wired as in the inspector (its icon and the held item, the info
    // panel of its item), dragging between cells and onto the destroy zone, the inventory's quantity texts, the
    // items' info panels, the craft menu's recipes with their CraftButtons, and the build menu's toggle enabler.
    static void InventoryAndCrafting(Scene s, GameObject canvas, ItemInfo_Manager info)
    {
        var dragIcon = Child(canvas, "DragIcon");
        dragIcon.AddComponent<Image>();
        dragIcon.SetActive(false);
        Child(canvas, "ItemDestroyZone").tag = "ItemDestroyZone";
        var inventory = Child(canvas, "Inventory").AddComponent<Inventory>();
        inventory.slots = new InventorySlotUI[s.cells.Length];
        for (int i = 0; i < s.cells.Length; i++)
        {
            MyId cell = s.cells[i];
            cell.tag = "Slot";
            // cell is a fresh variable on each pass, so each listener refreshes its own cell.
            cell.my_toggle.onValueChanged.AddListener(on => { cell.SetID_in_that_cell(); info.Inventory_ItemToggle(cell); });
            var dragger = cell.gameObject.AddComponent<IconDragger>();
            dragger.slManager = s.saveManager;
            dragger.iconDragger = dragIcon;
            inventory.slots[i] = cell.gameObject.AddComponent<InventorySlotUI>();
            inventory.slots[i].inventory = inventory;
            inventory.slots[i].slotQuantity = Child(cell.gameObject, "Quantity").AddComponent<Text>();
            Wire(inventory.slots[i]);
        }
        s.shop.PlayerInventory.inventory = inventory;
        foreach (int id in new[] { 1, 2, 3, 4, 6, 7, 8, 10, 11, 12, 13, 15, 16, 17, 18, 19, 30, 31, 32, 34, 35, 37 })
            info.inventory_items.Add(new ItemInfo_Manager.ItemInfoPanel { my_id = id, InfoPanel_anim = Child(info.gameObject, "Info" + id).AddComponent<Animator>() });

        // The craft menu's toggles "Craft0".."Craft9" (tutorial and levels unlock 0-4), each with its recipe, the info
        // panel and its CraftButton; after a craft the button's click refreshes the cells. What a craft costs is not
        // in the code: placeholders (1 planks, 2 metal, 3 leaf, 4 seaweed, 6 seeds, 9 hook, 10 rope), but the rope's
        // 1 plank + 2 seaweed fit the tutorial's stages 2 and 3. The toggles are in one group, each a MyId of its result.
        var group = s.gui.CraftingPanel.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < recipes.Length; i++)
        {
            var (name, resultId, resultMS, resultC, neededIds, neededQs) = recipes[i];
            var recipe = s.stats.craftToggles[i];
            var craft = recipe.gameObject.AddComponent<Crafting>();
            craft.resultId = resultId;
            craft.resultQ = 1;
            craft.resultMS = resultMS;
            craft.resultC = resultC;
            craft.neededIds = neededIds;
            craft.neededQs = neededQs;
            var panel = Child(info.gameObject, "CraftInfo" + resultId);
            info.crafting_items.Add(new ItemInfo_Manager.ItemInfoPanel { my_id = resultId, InfoPanel_anim = panel.AddComponent<Animator>() });
            var button = panel.AddComponent<CraftButton>();
            button.craftScript = craft;
            button.bttnAct = Child(panel, "Craft" + name + "Button");
            Wire(button);
            var id = MenuId(recipe, group, resultId, info);
            recipe.onValueChanged.AddListener(on => { craft.Check(recipe); button.Pressed(); info.Crafting_ItemToggle(id); });
            // After a craft, every cell is redrawn, since the result can land in any slot.
            button.bttnAct.AddComponent<Button>().onClick.AddListener(() => { craft.Craft(); button.Pressed(); foreach (MyId cell in s.cells) cell.SetID_in_that_cell(); });
        }

        s.gui.BuildPanel.gameObject.AddComponent<BuildMenuToggleEnabler>().toggles = s.stats.buildToggles;
    }

    // Building: the build controllers and their trigger spots on the floor prefab, the buildable prefabs in
    // Interactions.buildAbles / SaveLoadManager.prefabs order, the "Phantoms" the build triggers find, and a
    // BuildButton on each build-menu toggle. Sizes in metres: a floor is 2 x 2, walls 2.5 high. What each piece
    // costs (neededIds/neededQs) is not in the code: placeholders (1 planks, 2 metal, 3 leaf, 4 seaweed, 10 rope).
    static readonly string[] phantomNames = { "planksPhantom", "wallPhantom", "doorPhantom", "stairsPhantom", "ceil_1_Phantom",
        "watermakerPhantom", "fireplacePhantom", "chestPhantom", "windowPhantom", "columnPhantom", "columnPhantom", "palmboxPhantom",
        "spikesPhantom", "wallTorchPhantom", "floorTorchPhantom", "netPhantom", "bedPhantom", "tablePhantom" };
    /// <summary>
    /// Index-aligned with phantomNames. Each entry is one id and its quantity, or two ids then two
    /// quantities: { 1, 10, 4, 2 } needs 4 of id 1 and 2 of id 10.
    /// </summary>
    static readonly int[][] needs = { new[] { 1, 10, 4, 2 }, new[] { 1, 4 }, new[] { 1, 10, 4, 2 }, new[] { 1, 6 }, new[] { 1, 4 },
        new[] { 1, 2, 5, 10 }, new[] { 1, 2, 4, 6 }, new[] { 1, 8 }, new[] { 1, 4 }, new[] { 1, 2 }, new[] { 1, 2 }, new[] { 1, 3, 4, 4 },
        new[] { 1, 2, 2, 4 }, new[] { 1, 10, 1, 1 }, new[] { 1, 10, 2, 1 }, new[] { 1, 10, 2, 6 }, new[] { 1, 4, 6, 6 }, new[] { 1, 6 } };

    static void Building(GameObject prefabs, GameObject floor, Interactions interactions, SaveLoadManager saveManager, Toggle[] buildToggles, List<GameObject> roots)
    {
        int raft = LayerMask.NameToLayer("Raft"), use = LayerMask.NameToLayer("Interactions");
        FloorSpots(floor);

        var wall = Part(prefabs, "Wall", raft, new Vector3(0, 1.25f, 0), new Vector3(0.2f, 2.5f, 2));
        var wtc = wall.AddComponent<WallTorchController>();
        var torchGroups = Controller(wall);
        foreach (var side in new[] { "Right", "Left" })
        {
            // The right torch sits at z = -0.5 and the left at +0.5.
            float z = side == "Right" ? -0.5f : 0.5f;
            var torch = Part(wall, "wall_torch_" + side.ToLower(), raft, Vector3.zero, new Vector3(0.2f, 0.4f, 0.2f));
            torch.transform.localPosition = new Vector3(-0.3f, 1.5f, z);
            torch.AddComponent<MeshRenderer>();
            torch.SetActive(false);
            // Named "r_torch_interact_trigger" or "l_torch_interact_trigger".
            Part(torch, side.Substring(0, 1).ToLower() + "_torch_interact_trigger", use, Vector3.zero, new Vector3(0.3f, 0.5f, 0.3f)).tag = "Interactable";
            var fire = Child(torch, "fire");
            fire.SetActive(false);
            if (side == "Right") { wtc.torchRight = torch; wtc.fireRight = fire; } else { wtc.torchLeft = torch; wtc.fireLeft = fire; }
            // Group 13 is the wall torch's build index. The spot is raised 1.5 m to the torch's
            // height.
            Spot(torchGroups[13], "TorchTrigger" + side, new Vector3(-0.1f, 0, z), 0, new Vector3(0.4f, 0.5f, 0.4f), LayerMask.NameToLayer("WallTorch")).center = new Vector3(0, 1.5f, 0);
        }
        wtc.fired = new Material((Shader)null) { name = "fired" };

        var door = Part(prefabs, "Door", raft, new Vector3(0, 1.25f, 0), new Vector3(0.2f, 2.5f, 2));
        var doorBox = Part(door, "DoorBox", use, new Vector3(0, 1.1f, 0), new Vector3(0.1f, 2.2f, 1));
        doorBox.tag = "Interactable";
        var leaf = doorBox.AddComponent<Door>();
        leaf.door = Child(doorBox, "Leaf").transform;
        leaf.closed = true;

        var stairs = Child(prefabs, "Stairs");
        stairs.AddComponent<Floor>();
        Part(stairs, "StairsModel", raft, new Vector3(0, 1.25f, 0), new Vector3(1, 2.5f, 2));

        var ceil = Part(prefabs, "Ceil", raft, Vector3.zero, new Vector3(2, 0.2f, 2));
        ceil.tag = "Ceil";
        ceil.AddComponent<Floor>();
        FloorSpots(ceil);

        var waterMaker = Station(prefabs, "WaterMaker", "Watermaker", out GameObject use5);
        use5.AddComponent<WaterMaker>();
        var firePlace = Station(prefabs, "FirePlace", "Furnace", out GameObject use6);
        use6.AddComponent<FirePlace>();
        var chest = Station(prefabs, "Chest", "Chest", out GameObject use7);
        use7.AddComponent<Chest>();
        var window = Part(prefabs, "Window", raft, new Vector3(0, 1.25f, 0), new Vector3(0.2f, 2.5f, 2));
        var column = Part(prefabs, "Column", raft, new Vector3(0, 1.25f, 0), new Vector3(0.2f, 2.5f, 0.2f));

        var palmBox = Part(prefabs, "PalmBox", raft, new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 1));
        var box = Part(palmBox, "Box", use, new Vector3(0, 0.3f, 0), new Vector3(0.9f, 0.6f, 0.9f));
        box.tag = "Interactable";
        var pb = box.AddComponent<PalmBox>();
        pb.dirt = Child(box, "dirt");
        pb.dirt.AddComponent<MeshRenderer>();
        pb.dirt.SetActive(false);
        pb.palm = Child(box, "palm");
        pb.palmAnim = pb.palm.AddComponent<Animator>();
        pb.nut_1_script = Child(pb.palm, "nut_1").AddComponent<Coconut>();
        pb.nut_2_script = Child(pb.palm, "nut_2").AddComponent<Coconut>();
        pb.nut_3_script = Child(pb.palm, "nut_3").AddComponent<Coconut>();
        Wire(pb);

        var spikes = Part(prefabs, "Spikes", raft, new Vector3(0, 0.1f, 0), new Vector3(0.2f, 0.2f, 2));
        var thorns = Part(spikes, "thorns", LayerMask.NameToLayer("Spikes"), new Vector3(0.5f, 0.3f, 0), new Vector3(1, 0.6f, 2));
        thorns.GetComponent<BoxCollider>().isTrigger = true;
        thorns.AddComponent<Thorns>();

        var floorTorch = Part(prefabs, "FloorTorch", raft, new Vector3(0, 0.75f, 0), new Vector3(0.2f, 1.5f, 0.2f));
        var ft = floorTorch.AddComponent<FloorTorch>();
        ft.fat = Child(floorTorch, "fat");
        ft.fire = Child(floorTorch, "fire");
        ft.fat.SetActive(false);
        ft.fire.SetActive(false);
        Part(floorTorch, "FloorTorchInteractionTrigger", use, new Vector3(0, 1.5f, 0), new Vector3(0.4f, 0.4f, 0.4f)).tag = "Interactable";

        // The net: the shark's raft attack finds its root by name; the axe chops its "web", which holds ResourceNet;
        // the web's trigger tagged "Net", under the web's raft-side half, catches floating debris (the axe's rays, aimed at the
        // outer half, pass it by). The root's collider, for the shark's touch, lies on "Ignore Raycast", out of those rays.
        var net = Part(prefabs, "ResourceNet", LayerMask.NameToLayer("Ignore Raycast"), new Vector3(1, 0.05f, -1), new Vector3(2, 0.1f, 2));
        var web = Part(net, "web", LayerMask.NameToLayer("Spikes"), Vector3.zero, new Vector3(2, 0.1f, 2));
        web.transform.localPosition = new Vector3(1, 0.05f, -1);
        web.AddComponent<ResourceNet>();
        var catcher = Part(web, "NetTrigger", use, new Vector3(-0.5f, -0.25f, 0), new Vector3(1, 0.5f, 2));
        catcher.tag = "Net";
        catcher.GetComponent<BoxCollider>().isTrigger = true;

        var bed = Part(prefabs, "Bed", raft, new Vector3(0, 0.25f, -1), new Vector3(1, 0.5f, 2));
        var bedUse = Part(bed, "bed", use, new Vector3(0, 0.3f, -1), new Vector3(0.9f, 0.6f, 1.9f));
        bedUse.tag = "Interactable";
        Child(bedUse, "CamPos").transform.localPosition = new Vector3(0, 0.8f, -1.5f);
        var table = Part(prefabs, "Table", raft, new Vector3(0, 0.4f, 0), new Vector3(1, 0.8f, 1));
        foreach (var n in new[] { "table", "chair" }) Part(table, n, use, new Vector3(0, 0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f)).tag = "Interactable";
        Child(table, "CamPos").transform.localPosition = new Vector3(0, 1.2f, -0.8f);

        // index 10 repeats the column (as BuildTrigger's phantoms do); 13, the wall torch, is switched on on its wall
        var parts = new[] { floor, wall, door, stairs, ceil, waterMaker, firePlace, chest, window, column, column, palmBox, spikes,
            null, floorTorch, net, bed, table };
        // One array serves both, so build indexes and saved prefab indexes agree.
        interactions.buildAbles = parts;
        interactions.buildControllers = new GameObject[0];
        saveManager.prefabs = parts;

        // The phantoms the build triggers place, resting (renderers, collider and checker off) under "Phantoms"
        var phantoms = Root("Phantoms");
        roots.Add(phantoms);
        phantoms.transform.position = new Vector3(0, 1, 0);
        phantoms.transform.eulerAngles = new Vector3(0, 25, 0);
        var made = new Dictionary<string, CheckFreeSpace>();
        for (int i = 0; i < phantomNames.Length; i++)
        {
            // Duplicate names share one phantom: index 10 gets index 9's phantom, with index 9's
            // needs.
            if (made.ContainsKey(phantomNames[i])) continue;
            var ph = Child(phantoms, phantomNames[i]);
            ph.tag = "Phantom";
            var script = ph.AddComponent<PhantomScript>();
            script.renderers = new[] { ph.AddComponent<MeshRenderer>() };
            script.renderers[0].enabled = false;
            var col = ph.AddComponent<BoxCollider>();
            col.isTrigger = true;
            col.enabled = false;
            var cfs = ph.AddComponent<CheckFreeSpace>();
            cfs.enabled = false;
            cfs.phantomScript = script;
            cfs.buttonCantBuild = interactions.buttonCantBuild;
            int[] n = needs[i];
            // A four-entry need gives two ids and two quantities, and a two-entry need gives one
            // of each.
            cfs.neededIds = n.Length > 2 ? new[] { n[0], n[1] } : new[] { n[0] };
            cfs.neededQs = n.Length > 2 ? new[] { n[2], n[3] } : new[] { n[1] };
            // The flags follow the parts order: 0 floor, 4 ceiling, 11 palm box, 16 bed.
            cfs.isFloor = i == 0;
            cfs.isCeil = i == 4;
            cfs.isPalmbox = i == 11;
            cfs.isBed = i == 16;
            made[phantomNames[i]] = cfs;
        }

        // The build menu: a BuildButton on each build toggle, showing what its piece needs, and the toggles in one group,
        // each a MyId and an info panel of its piece (placeholder ids 40.., no item's: the code gives pieces none)
        var info = interactions.guiManager.ItemInfo_Panel;
        var enabler = interactions.guiManager.BuildPanel.GetComponent<BuildMenuToggleEnabler>();
        var group = enabler.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < buildToggles.Length; i++)
        {
            var bb = buildToggles[i].gameObject.AddComponent<BuildButton>();
            // Looked up by name, so the column toggles 9 and 10 drive the same phantom.
            bb.buildScript = made[phantomNames[i]];
            bb.text1 = Child(bb.gameObject, "text1").AddComponent<Text>();
            bb.text2 = Child(bb.gameObject, "text2").AddComponent<Text>();
            bb.bttnAct = Child(bb.gameObject, "bttnAct");
            bb.bttnDea = Child(bb.gameObject, "bttnDea");
            // Ids 40 to 57 for the 18 toggles, all below the 64 sprites made for Sprites_by_id.
            var id = MenuId(buildToggles[i], group, 40 + i, info);
            info.building_items.Add(new ItemInfo_Manager.ItemInfoPanel { my_id = 40 + i, InfoPanel_anim = Child(info.gameObject, "BuildInfo" + i).AddComponent<Animator>() });
            buildToggles[i].onValueChanged.AddListener(on => { info.Building_ItemToggle(id); enabler.Remember(); });
        }
    }

    // The water maker, the furnace and the chest: the models each station shows, the chest's slots, and
    // the chest panel's cells.
    static void Stations(Scene s, GameObject prefabs, GameObject canvas, ItemInfo_Manager info, Interactions interactions)
    {
        // These paths follow Station's naming (root, "Trigger", then the use name). Renaming
        // either part breaks the lookup.
        var wm = prefabs.transform.Find("WaterMaker/Trigger/Watermaker").GetComponent<WaterMaker>();
        wm.wood = Model(wm.gameObject, "wood");
        wm.water = Model(wm.gameObject, "water");
        wm.cup = Model(wm.gameObject, "cup");
        wm.fire = Model(wm.gameObject, "fire");
        var fp = prefabs.transform.Find("FirePlace/Trigger/Furnace").GetComponent<FirePlace>();
        fp.wood = Model(fp.gameObject, "wood");
        fp.food = Model(fp.gameObject, "food");
        fp.fire = Model(fp.gameObject, "fire");

        var chest = prefabs.transform.Find("Chest/Trigger/Chest").GetComponent<Chest>();
        chest.slots = new List<Pickable>();
        chest.IDs = new List<int>();
        chest.conds = new List<int>();
        chest.quants = new List<int>();
        chest.stacks = new List<int>();
        // The chest panel (GUI_manager.chest_inventory): its cells wait, disabled, for ChestCells.OpenChest.
        var panel = s.gui.chest_inventory.gameObject;
        var chestCells = panel.AddComponent<ChestCells>();
        chestCells.actionsScript = interactions;
        chestCells.myIdScripts = new MyId[12];
        for (int i = 0; i < 12; i++)
        {
            // The chest's slots and its four lists are parallel: 12 entries each, as many as the
            // panel's cells.
            chest.slots.Add(Slot(chest.gameObject, i));
            foreach (var list in new[] { chest.IDs, chest.conds, chest.quants, chest.stacks }) list.Add(0);
            var cell = Child(panel, "ChestCell" + i);
            cell.tag = "ChestSlot";
            var id = chestCells.myIdScripts[i] = cell.AddComponent<MyId>();
            id.enabled = false;
            id.my_toggle = cell.AddComponent<Toggle>();
            id.Item_info_manager = info;
            id.my_item = Child(cell, "Item");
            id.my_item.AddComponent<Image>();
            id.my_counter = Child(cell, "Counter");
            id.my_counter.AddComponent<Text>();
            var dragger = cell.AddComponent<IconDragger>();
            dragger.isChest = true;
            dragger.chestManager = chestCells;
            dragger.slManager = s.saveManager;
            // "DragIcon" is made by InventoryAndCrafting.
            dragger.iconDragger = canvas.transform.Find("DragIcon").gameObject;
        }
        interactions.FMODEvent_chest_open = "event:/ChestOpen";
    }

    static GameObject Model(GameObject station, string name)
    {
        var go = Child(station, name);
        go.AddComponent<MeshRenderer>();
        go.SetActive(false);
        return go;
    }

    // The palm box's coconuts: the coconut each nut drops when grown, a body that settles, put under the box,
    // and an item the player takes. The nuts hang in the palm's crown, 2 m up, past the box's edge.
    static void Coconuts(GameObject prefabs, GameObject palmBox)
    {
        var coconut = Child(prefabs, "Coconut");
        coconut.tag = "Pickable";
        coconut.layer = LayerMask.NameToLayer("Pickable");
        coconut.AddComponent<SphereCollider>().radius = 0.1f;
        coconut.AddComponent<CoconutReady>().rb = coconut.AddComponent<Rigidbody>();
        var item = coconut.AddComponent<Pickable>();
        item.isItem = true;
        item.propID = new[] { 37 };
        item.propCond = new int[1];
        item.quantity = new[] { 1 };
        item.maxStack = new[] { 5 }; // placeholder: the coconut's max stack is not in the code
        int k = 0;
        // true includes inactive nuts. The palm box lies under the inactive Prefabs holder.
        foreach (var nut in palmBox.GetComponentsInChildren<Coconut>(true))
        {
            // 120 degrees apart on a 0.95 m circle, 2 m up: k = 0 is at (0.95, 2, 0), k = 1 at
            // about (-0.48, 2, -0.82).
            nut.transform.localPosition = Quaternion.Euler(0, 120 * k++, 0) * new Vector3(0.95f, 2, 0);
            nut.coconut = coconut;
            nut.parent = palmBox.transform;
        }
    }

    // A piece (or a part of one) with its box collider on a layer
    static GameObject Part(GameObject parent, string name, int layer, Vector3 center, Vector3 size)
    {
        var go = Child(parent, name);
        go.layer = layer;
        var col = go.AddComponent<BoxCollider>();
        col.center = center;
        col.size = size;
        return go;
    }

    // A station: its body on the raft, the "Trigger" SaveLoadManager turns with it, and the part the player uses
    static GameObject Station(GameObject prefabs, string name, string useName, out GameObject use)
    {
        var root = Part(prefabs, name, LayerMask.NameToLayer("Raft"), new Vector3(0, 0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f));
        use = Part(Child(root, "Trigger"), useName, LayerMask.NameToLayer("Interactions"), new Vector3(0, 0.5f, 0), new Vector3(0.9f, 0.9f, 0.9f));
        use.tag = "Interactable";
        return root;
    }

    // A build controller: a BuildTrigger with one inactive group of trigger spots for each build index
    static GameObject[] Controller(GameObject piece)
    {
        var c = Child(piece, "BuildController");
        c.tag = "BuildController";
        c.layer = LayerMask.NameToLayer("Ignore Raycast");
        var sphere = c.AddComponent<SphereCollider>();
        sphere.radius = 0.1f;
        sphere.center = new Vector3(0, -0.3f, 0);
        var bt = c.AddComponent<BuildTrigger>();
        // 18 groups, one per build index, matching the parts order.
        bt.triggers = Blanks(c, "Spots", 18);
        foreach (var group in bt.triggers) group.SetActive(false);
        return bt.triggers;
    }

    static BoxCollider Spot(GameObject group, string name, Vector3 pos, float rotY, Vector3 size, int layer)
    {
        var go = Part(group, name, layer, Vector3.zero, size);
        go.tag = "BuildTrigger";
        go.transform.localPosition = pos;
        go.transform.localEulerAngles = new Vector3(0, rotY, 0);
        return go.GetComponent<BoxCollider>();
    }

    // The spots of a floor or ceiling: the next floor, walls, doors, windows, spikes and nets on its four sides
    // (N E S W), columns at its corners, a ceiling 2.5 m up, and the rest on its middle.
    static void FloorSpots(GameObject piece)
    {
        int raft = LayerMask.NameToLayer("Raft");
        var g = Controller(piece);
        string[] sides = { "N", "E", "S", "W" };
        float[] rot = { -90, 0, 180, 90 };
        for (int k = 0; k < 4; k++)
        {
            // Worked case, k = 1 (rotation 0), where d = (1, 0, 0): the next floor's spot is at
            // (2, 0.1, 0), the wall, door and window spots at (1, 0.1, 0), spikes at (1, 0, 0),
            // the net at (1, 0.1, 1), and a column at (0.9, 0.1, 0.9).
            var q = Quaternion.Euler(0, rot[k], 0);
            Vector3 d = q * Vector3.right, up = new Vector3(0, 0.1f, 0);
            string n = "Trigger" + sides[k];
            Spot(g[0], n, d * 2 + up, 0, new Vector3(2, 0.2f, 2), raft);
            foreach (int i in new[] { 1, 2, 8 }) Spot(g[i], n, d + up, rot[k], new Vector3(0.4f, 0.2f, 2), raft);
            Spot(g[12], n, d, rot[k], new Vector3(0.4f, 0.4f, 2), raft);
            Spot(g[15], n, d * 2 - q * new Vector3(1, 0, -1) + up, rot[k], new Vector3(0.4f, 0.2f, 0.4f), raft);
            foreach (int i in new[] { 9, 10 }) Spot(g[i], n, q * new Vector3(0.9f, 0, 0.9f) + up, 0, new Vector3(0.4f, 0.2f, 0.4f), raft);
        }
        // 2.5 m up plus the 0.1 m lift.
        Spot(g[4], "Trigger", new Vector3(0, 2.6f, 0), 0, new Vector3(2, 0.2f, 2), raft);
        foreach (int i in new[] { 3, 5, 6, 7, 11, 14, 16, 17 }) Spot(g[i], "Trigger", new Vector3(0, 0.1f, 0), 0, new Vector3(1, 0.2f, 1), raft);
    }

    // The hook's rigging, the look touch pad and the floating debris; the action buttons' drags turn the
    // view and the inventory button opens the inventory
    static void HookAndDebris(Scene s, List<GameObject> roots, GameObject canvas, GameObject player, Camera cam, GameObject arms,
        ActiveItem activeItem, Interactions interactions, AnimatorScript animScript)
    {
        var fpc = player.GetComponent<FirstPersonController>();
        var pad = Child(canvas, "LookTouchPad").AddComponent<IOTouchPad>();
        pad.horizontalAxisName = "Mouse X";
        pad.verticalAxisName = "Mouse Y";
        pad.pressTimeAxisName = "LookPressTime"; // each pad its own axes, or it takes over the other's
        foreach (var b in activeItem.actionButtons) // a drag that starts on an action button turns the view too
        {
            var drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            drag.callback.AddListener(pad.OnUseDrag);
            b.AddComponent<EventTrigger>().triggers.Add(drag);
        }

        // The arms follow the camera; the hook hangs in the right hand, its rope runs to the rope points.
        // handFinder, where the rope ties on, is the hook itself: Hook pulls its rigidbody home.
        arms.transform.SetParent(cam.transform, false);
        var hand = Child(arms, "hand");
        hand.transform.localPosition = new Vector3(0.25f, -0.3f, 0.5f);
        var go = activeItem.items[0];
        go.tag = "Hook";
        go.transform.SetParent(hand.transform, false);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<MeshRenderer>();
        var look = go.AddComponent<LookAtTarget>();
        look.target = hand.transform;
        look.enabled = false;
        var hook = s.hook = go.GetComponent<Hook>();
        hook.col = go.AddComponent<MeshCollider>();
        hook.col.size = Vector3.one * 0.2f;
        hook.lr = go.AddComponent<LineRenderer>();
        hook.touchPad = pad;
        hook.guiManager = s.gui;
        hook.activeSlot = activeItem;
        hook.armsAnim = arms.GetComponent<Animator>();
        hook.armsTrans = arms.transform;
        hook.cam = cam.transform;
        hook.hand = hand.transform;
        hook.handFinder = go.transform;
        hook.hookTarget = Child(cam.gameObject, "HookTarget").transform;
        hook.hookTarget.localPosition = new Vector3(0, 15, 40);
        hook.playerTrans = player.transform;
        hook.fpsc = fpc;
        hook.ropePosL = Child(arms, "ropePosL").transform;
        hook.ropePosR = Child(arms, "ropePosR").transform;
        hook.ropePosZ = Child(arms, "ropePosZ").transform;
        hook.fillBar = Child(canvas, "HookFillBar");
        hook.fillBar.AddComponent<Image>();
        hook.invButton = Child(canvas, "InventoryButton").AddComponent<Button>(); // the rod's too (Fishing)
        hook.invButton.onClick.AddListener(() => s.gui.GUI_InventoryMenu(true));
        hook.FMODEvent_hook = "event:/Hook";
        Wire(hook);

        // Debris piles drifting towards the raft: planks, metal, leaf, straw, seeds, raw food
        s.debris = new Pickable[4];
        for (int i = 0; i < s.debris.Length; i++)
        {
            var d = Root("Debris" + i, "Pickable");
            roots.Add(d);
            d.layer = LayerMask.NameToLayer("Pickable");
            // Spread 20 m apart: i = 0 is at (12, 1, 2) and i = 3 at (72, 1, -10).
            d.transform.position = new Vector3(12 + 20 * i, 1, 2 - 4 * i);
            d.AddComponent<Rigidbody>().useGravity = false;
            d.AddComponent<BoxCollider>().size = new Vector3(1, 0.3f, 1);
            var p = s.debris[i] = d.AddComponent<Pickable>();
            // Six parallel arrays, with quantities starting at 0.
            p.propID = new[] { 1, 2, 3, 4, 6, 15 };
            p.propCond = new int[6];
            p.quantity = new int[6];
            p.maxStack = new[] { 50, 50, 50, 50, 50, 50 };
            p.center = Child(d, "center").transform;
            p.playerTrans = player.transform;
            p.fpsc = fpc;
            p.animScript = animScript;
        }
    }

    // Fishing: the rod in hand (items[4]) with its tip, line and spring joint, the cork with its rigidbody, waves and
    // fish on the hook, the fishing zone marker, the catch zone, the buttons, the fish in the hands, the water's
    // collider and the Crafting component that adds the caught fish (raw fish, id 15).
    static void Fishing(Scene s, ActiveItem activeItem, MyId[] cells, AnimatorScript animScript, GameObject canvas, Transform cam, FirstPersonController fpc)
    {
        var water = s.water.gameObject;
        water.layer = LayerMask.NameToLayer("Water");
        var seaGo = Child(water, "WaterCollider");
        seaGo.tag = "Water";
        seaGo.layer = water.layer;
        var sea = seaGo.AddComponent<BoxCollider>(); // its top is the surface, at y = 0
        sea.size = new Vector3(1000, 2, 1000);
        sea.center = new Vector3(0, -1, 0);

        var rodGo = activeItem.items[4];
        rodGo.transform.localPosition = new Vector3(0, 0, 0.3f);
        var rod = s.rod = rodGo.AddComponent<FishingRod>();
        // The rod's tip is also the cork's parent.
        rod.rodTop = rod.corkParent = Child(rodGo, "RodTop").transform;
        rod.rodTop.localPosition = new Vector3(0, 0.3f, 1);
        rod.lr = rodGo.AddComponent<LineRenderer>();
        rod.lr.positionCount = 2;
        rod.guiManager = s.gui;
        rod.activeSlot = activeItem;
        rod.slManager = s.saveManager;
        rod.anim = activeItem.anim;
        rod.armsBase = rodGo.transform.parent;
        rod.invButton = s.hook.invButton;
        rod.bttnStart = Child(canvas, "FishingStart");
        rod.bttnStop = Child(canvas, "FishingStop");
        rod.bttnFinish = Child(canvas, "FishingFinish");
        rod.crossHair = Child(canvas, "CrossHair");
        foreach (var b in new[] { rod.bttnStart, rod.bttnStop, rod.bttnFinish }) b.SetActive(false);

        var fish = rod.craftScript = Child(canvas, "FishCrafting").AddComponent<Crafting>();
        fish.resultId = 15;
        fish.resultQ = 1;
        fish.resultMS = 10;
        // The caught fish goes through the 20 inventory cells.
        fish.myIdScripts = cells;

        var corkGo = Child(rod.rodTop.gameObject, "Cork");
        corkGo.transform.localPosition = new Vector3(0, -0.3f, 0);
        corkGo.AddComponent<SphereCollider>().radius = 0.05f;
        var cork = rod.corkScript = animScript.corkScript = corkGo.AddComponent<Cork>();
        cork.rb = rod.corkRB = corkGo.AddComponent<Rigidbody>();
        // Kinematic while it hangs on the rod.
        cork.rb.isKinematic = true;
        rod.joint = corkGo.AddComponent<SpringJoint>();
        rod.corkTrans = corkGo.transform;
        cork.fishRodScript = rod;
        cork.anim = corkGo.AddComponent<Animator>();
        cork.corkTop = rod.corkTop = Child(corkGo, "CorkTop").transform;
        cork.rodTop = rod.rodTop;
        cork.fprsRot = fpc.transform;
        cork.activeWaves = Child(corkGo, "ActiveWaves");
        cork.activeWaves.AddComponent<ParticleSystem>();
        cork.idleWaves = Child(corkGo, "IdleWaves");
        cork.splash = Child(corkGo, "Splash");
        cork.fish_1 = Child(corkGo, "Fish1");
        // On the arms' base, the rod's parent, not on the cork.
        cork.fish_2 = Child(rodGo.transform.parent.gameObject, "Fish2");
        foreach (var g in new[] { cork.activeWaves, cork.idleWaves, cork.splash, cork.fish_1, cork.fish_2 }) g.SetActive(false);

        rod.fzGO = Child(rodGo, "FishingZone");
        rod.fzGO.transform.localPosition = new Vector3(0, -1.9f, 5);
        var zone = cork.fishZone = rod.fzGO.AddComponent<FishingZone>();
        zone.sr = rod.fzGO.AddComponent<SpriteRenderer>();
        zone.colorBlue = new Color(0, 0.5f, 1, 0.5f);
        zone.corkScript = cork;
        zone.fpsc = fpc;
        zone.cam = cam;
        zone.cork = corkGo.transform;
        rodGo.AddComponent<CorkThrow>().cork = cork;

        // It has no parent, so it does not follow the rod.
        cork.catchZoneGo = new GameObject("CatchZone");
        cork.catchZoneGo.SetActive(false);
        var catchZone = cork.catchZoneScript = cork.catchZoneGo.AddComponent<FishCatchZone>();
        catchZone.sr = cork.catchZoneGo.AddComponent<SpriteRenderer>();
        catchZone.colorBlue = zone.colorBlue;
        catchZone.activeSlot = activeItem;
        catchZone.bttnFinish = rod.bttnFinish;
        catchZone.corkPos = corkGo.transform;
    }

    static Toggle[] Toggles(GameObject parent, string name, int n)
    {
        var t = new Toggle[n];
        for (int i = 0; i < n; i++) t[i] = Child(parent, name + i).AddComponent<Toggle>();
        return t;
    }

    static Image[] Images(Toggle[] toggles)
    {
        var t = new Image[toggles.Length];
        for (int i = 0; i < t.Length; i++) t[i] = toggles[i].gameObject.AddComponent<Image>();
        return t;
    }

    static GameObject[] Blanks(GameObject parent, string name, int n)
    {
        var t = new GameObject[n];
        for (int i = 0; i < n; i++) t[i] = Child(parent, name + i);
        return t;
    }
}

// Stands in for the rod's swing animation and spring joint, which in Unity carry the released cork out on its rope
// to the fishing zone marker: the host puts it there, at rest, once a cast, and it falls onto the water.
public class CorkThrow : MonoBehaviour
{
    public Cork cork;
    bool thrown;

    void FixedUpdate()
    {
        // The cork is moved only in the first fixed step where it floats with rodRotator off.
        // thrown holds the last step's floating, so the cork is left alone until floating drops
        // and a new cast begins. If rodRotator is on in that first step, the cast is not moved.
        if (cork.floating && !cork.rodRotator && !thrown)
        {
            cork.transform.position = cork.fishZone.transform.position;
            // With zero velocity the cork drops from rest onto the water.
            cork.rb.velocity = Vector3.zero;
        }
        thrown = cork.floating;
    }
}
