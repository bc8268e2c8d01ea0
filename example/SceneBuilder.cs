// The host's part of a Unity scene: builds the objects, tags, layers, components and references that the
// game's scene and prefabs would hold (no art), for scene 0 (survival) and scene 1 (creative).
// Shared by the example program and the tests.
using System;
using System.Collections.Generic;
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
            if ((UnityEngine.Object)f.GetValue(script) != null) continue;
            f.SetValue(script, Blank(t, f.Name, script.transform));
        }
    }

    static UnityEngine.Object Blank(Type t, string name, Transform parent)
    {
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

    // Builds scene 0 (survival) or scene 1 (creative: SaveLoadManager.creativeToggle on) and wakes it.
    public static Scene Build(int sceneIndex)
    {
        Engine.Reset();
        var s = new Scene();
        var roots = new List<GameObject>();

        // Prefabs are kept asleep under an inactive holder, as assets are.
        var prefabs = Root("Prefabs");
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
        for (int i = 0; i < 20; i++) s.saveManager.playerSlots.Add(Slot(slots, i));
        foreach (var list in new[] { s.saveManager.slotsPropID, s.saveManager.slotsPropCond, s.saveManager.slotsPropQuant, s.saveManager.slotsPropStack })
            for (int i = 0; i < 20; i++) list.Add(0);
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
        for (int i = 0; i < activeItem.actionButtons.Length; i++) activeItem.actionButtons[i] = Child(canvas, "actionButton" + i);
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
        s.tutorial.pageAnims = new Animator[26];
        for (int i = 0; i < s.tutorial.pageAnims.Length; i++) s.tutorial.pageAnims[i] = Child(s.tutorial.gameObject, "Page" + i).AddComponent<Animator>();
        s.tutorial.craftToggles = Toggles(canvas, "Craft", 12);
        s.tutorial.buildToggles = Toggles(canvas, "Build", 18);
        s.tutorial.craftImages = Images(s.tutorial.craftToggles);
        s.tutorial.buildImages = Images(s.tutorial.buildToggles);
        s.tutorial.hotbar = s.saveManager.playerSlots.GetRange(12, 8).ToArray();
        s.tutorial.player = player.transform;
        s.tutorial.cam = camGo.transform;

        // The hook item in hand (items[0])
        var hook = activeItem.items[0].AddComponent<Hook>();
        s.tutorial.hookScript = hook;
        Wire(s.tutorial);

        // Shop, shark indicator, ES2 types
        s.shop = Child(canvas, "Shop").AddComponent<ShopController>();
        s.shop.PlayerInventory = interactions;
        Shop(s.shop, canvas);
        Wire(s.shop);
        Child(canvas, "SharkAttack");
        var langToggle = Child(canvas, "LangToggle").AddComponent<SettingsMenuToggle>();
        langToggle.toggle = langToggle.gameObject.AddComponent<Toggle>();
        Wire(s.gui);
        s.cells = cells;
        s.activeItem = activeItem;
        InventoryAndCrafting(s, canvas, info);
        var es2 = Root("ES2Init");
        es2.AddComponent<ES2Init>();

        // The player's scripts
        s.stats.guiManager = s.gui;
        s.stats.craftToggles = s.tutorial.craftToggles;
        s.stats.buildToggles = s.tutorial.buildToggles;
        s.stats.craftImages = s.tutorial.craftImages;
        s.stats.buildImages = s.tutorial.buildImages;
        s.stats.craftTexts = Blanks(canvas, "craftText", 12);
        s.stats.buildTexts = Blanks(canvas, "buildText", 18);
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
        interactions.objectHit = null;
        interactions.attackTarget = null;
        interactions.lastPick = null;
        animScript.activeSlot = activeItem;
        animScript.interaction = interactions;
        animScript.fpc = fpc;
        animScript.anim = armsAnim;
        Wire(animScript);

        // The shark lives in the sea
        var shark = Root("Shark");
        roots.Add(shark);

        var m = s.saveManager;
        m.statsScript = s.stats;
        m.tutorManager = s.tutorial;
        m.weatherMaster = s.weather;
        m.langToggle = langToggle;
        m.slotOne = cells[12].my_toggle;
        m.character = player.transform;
        m.shark = shark.transform;
        m.daysText = s.weather.daystext;
        m.continueBttn = Child(canvas, "Continue");
        m.newGameWC = Child(canvas, "NewGameWithContinue");
        m.newGameWOC = Child(canvas, "NewGame");

        SettingsTouchAndCameras(s, canvas, es, cam, player, roots);
        Survival(s, canvas, roots);

        // Wake the scene as Unity loads it: ES2 types first, then every object.
        es2.SetActive(true);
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

    // Settings, touch controls, and the camera and graphics scripts (issue 17).
    static void SettingsTouchAndCameras(Scene s, GameObject canvas, GameObject es, Camera cam, GameObject player, List<GameObject> roots)
    {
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
        // Shark.Start finds the shark indicator that AfterDeath hides; the shark itself is not in this scene yet.
        Shark.sharkIndi = canvas.transform.Find("SharkAttack").gameObject;
        var thorns = Root("Thorns");
        roots.Add(thorns);
        thorns.transform.position = new Vector3(0, 2, 4);
        thorns.AddComponent<BoxCollider>().isTrigger = true;
        thorns.AddComponent<Thorns>();
    }

    // Inventory and crafting: each cell's toggle wired as in the inspector (its icon and the held item, the info
    // panel of its item), dragging between cells and onto the destroy zone, the inventory's quantity texts, the
    // items' info panels, the rope recipe with its CraftButton, and the build menu's toggle enabler.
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

        // Rope (10) from a plank (1) and two seaweeds (4), stacking up to 10
        var recipe = Child(canvas, "Recipe10").AddComponent<Toggle>();
        var rope = recipe.gameObject.AddComponent<Crafting>();
        rope.resultId = 10;
        rope.resultQ = 1;
        rope.resultMS = 10;
        rope.neededIds = new[] { 1, 4 };
        rope.neededQs = new[] { 1, 2 };
        var panel = Child(info.gameObject, "CraftInfo10");
        info.crafting_items.Add(new ItemInfo_Manager.ItemInfoPanel { my_id = 10, InfoPanel_anim = panel.AddComponent<Animator>() });
        var button = panel.AddComponent<CraftButton>();
        button.craftScript = rope;
        button.bttnAct = Child(panel, "CraftRopeButton");
        Wire(button);
        recipe.onValueChanged.AddListener(on => { rope.Check(recipe); button.Pressed(); });
        button.bttnAct.AddComponent<Button>().onClick.AddListener(() => { rope.Craft(); button.Pressed(); });

        s.gui.BuildPanel.gameObject.AddComponent<BuildMenuToggleEnabler>().toggles = s.tutorial.buildToggles;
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
