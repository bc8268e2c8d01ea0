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
    public FishingRod rod;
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
            id.isSlot = true;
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
        s.shop.moneyCounters = new[] { Child(canvas, "Money").AddComponent<Text>() };
        Wire(s.shop);
        Child(canvas, "SharkAttack");
        var langToggle = Child(canvas, "LangToggle").AddComponent<SettingsMenuToggle>();
        langToggle.toggle = langToggle.gameObject.AddComponent<Toggle>();
        Wire(s.gui);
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
        s.stats.anim = armsAnim;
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

        Fishing(s, activeItem, cells, animScript, canvas, camGo.transform, fpc);

        // Wake the scene as Unity loads it: ES2 types first, then every object.
        es2.SetActive(true);
        foreach (var r in roots) r.SetActive(true);
        return s;
    }

    // Fishing: the rod in hand (items[4]) with its tip, line and spring joint, the cork with its rigidbody, waves and
    // fish on the hook, the fishing zone marker, the catch zone, the buttons, the fish in the hands, the sea's water
    // collider and the Crafting component that adds the caught fish (raw fish, id 15).
    static void Fishing(Scene s, ActiveItem activeItem, MyId[] cells, AnimatorScript animScript, GameObject canvas, Transform cam, FirstPersonController fpc)
    {
        var water = Root("Water", "Water");
        water.layer = LayerMask.NameToLayer("Water");
        water.transform.position = new Vector3(0, -0.1f, 0);
        water.AddComponent<BoxCollider>().size = new Vector3(1000, 2, 1000);
        water.SetActive(true);

        var rodGo = activeItem.items[4];
        rodGo.transform.localPosition = new Vector3(0, 2, 0.3f);
        var rod = s.rod = rodGo.AddComponent<FishingRod>();
        rod.rodTop = rod.corkParent = Child(rodGo, "RodTop").transform;
        rod.rodTop.localPosition = new Vector3(0, 0.3f, 1);
        rod.lr = rodGo.AddComponent<LineRenderer>();
        rod.lr.positionCount = 2;
        rod.guiManager = s.gui;
        rod.activeSlot = activeItem;
        rod.slManager = s.saveManager;
        rod.anim = activeItem.anim;
        rod.armsBase = rodGo.transform.parent;
        rod.invButton = Child(canvas, "InventoryButton").AddComponent<Button>();
        rod.bttnStart = Child(canvas, "FishingStart");
        rod.bttnStop = Child(canvas, "FishingStop");
        rod.bttnFinish = Child(canvas, "FishingFinish");
        rod.crossHair = Child(canvas, "CrossHair");
        foreach (var b in new[] { rod.bttnStart, rod.bttnStop, rod.bttnFinish }) b.SetActive(false);

        var fish = rod.craftScript = Child(canvas, "FishCrafting").AddComponent<Crafting>();
        fish.resultId = 15;
        fish.resultQ = 1;
        fish.resultMS = 10;
        fish.myIdScripts = cells;

        var corkGo = Child(rod.rodTop.gameObject, "Cork");
        corkGo.transform.localPosition = new Vector3(0, -0.3f, 0);
        corkGo.AddComponent<SphereCollider>().radius = 0.05f;
        var cork = rod.corkScript = animScript.corkScript = corkGo.AddComponent<Cork>();
        cork.rb = rod.corkRB = corkGo.AddComponent<Rigidbody>();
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
        cork.fish_2 = Child(rodGo.transform.parent.gameObject, "Fish2");
        foreach (var g in new[] { cork.activeWaves, cork.idleWaves, cork.splash, cork.fish_1, cork.fish_2 }) g.SetActive(false);

        rod.fzGO = Child(rodGo, "FishingZone");
        rod.fzGO.transform.localPosition = new Vector3(0, -0.85f, 5);
        var zone = cork.fishZone = rod.fzGO.AddComponent<FishingZone>();
        zone.sr = rod.fzGO.AddComponent<SpriteRenderer>();
        zone.colorBlue = new Color(0, 0.5f, 1, 0.5f);
        zone.corkScript = cork;
        zone.fpsc = fpc;
        zone.cam = cam;
        zone.cork = corkGo.transform;
        rodGo.AddComponent<CorkThrow>().cork = cork;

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
        if (cork.floating && !cork.rodRotator && !thrown)
        {
            cork.transform.position = cork.fishZone.transform.position;
            cork.rb.velocity = Vector3.zero;
        }
        thrown = cork.floating;
    }
}
