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
    public GameObject player;
    public CharacterStats stats;
    public Interactions interactions;
    public GUI_manager gui;
    public TutorialManager tutorial;
    public ShopController shop;
    public ActiveItem activeItem;
    public Hook hook;
    public MyId[] cells;
    public GameObject floorPrefab;
}

public static class SceneBuilder
{
    // Every inspector field of a stand-in engine type that the scene left empty gets a blank object of its own,
    // named after the field, under the script's object (arrays are sized where they are built).
    public static void Wire(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            if (t.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
            if ((UnityEngine.Object)f.GetValue(script) != null) continue;
            f.SetValue(script, Blank(t, f.Name, script.transform));
        }
    }

    public static UnityEngine.Object Blank(Type t, string name, Transform parent)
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

    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        return c;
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
        var p = Add<Pickable>(Child(parent, "Slot" + i));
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
        Add<BoxCollider>(floor).size = new Vector3(2, 0.2f, 2);
        Add<Floor>(floor);
        Add<WaveObjectMover>(floor);
        s.floorPrefab = floor;

        // SAVE_MANAGER with the player's 20 inventory slots
        var sm = Root("SAVE_MANAGER");
        roots.Add(sm);
        s.saveManager = Add<SaveLoadManager>(sm);
        s.saveManager.creativeToggle = sceneIndex == 1;
        var slots = Child(sm, "Slots");
        for (int i = 0; i < 20; i++) s.saveManager.playerSlots.Add(Slot(slots, i));
        foreach (var list in new[] { s.saveManager.slotsPropID, s.saveManager.slotsPropCond, s.saveManager.slotsPropQuant, s.saveManager.slotsPropStack })
            for (int i = 0; i < 20; i++) list.Add(0);
        s.saveManager.prefabs = new[] { floor };

        // Weather
        var wmGo = Root("WeatherMaster");
        roots.Add(wmGo);
        s.weather = Add<WeatherMaster>(wmGo);
        for (int i = 0; i < s.weather.colors.Length; i++)
            s.weather.colors[i] = new WeatherMaster.ColorsPack { highGradientColor = Color.white, lowGradientColor = Color.white, sunHaloColor = Color.white, sunColor = Color.white };
        foreach (var n in new[] { "rainChar_1", "rainPause", "splashChar", "splashPause" })
            typeof(WeatherMaster).GetField(n).SetValue(s.weather, Add<MeshRenderer>(Child(wmGo, n)).gameObject);
        s.weather.slManager = s.saveManager;
        Wire(s.weather);

        // The player with its camera
        var player = Root("FPSController", "Player");
        roots.Add(player);
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = new Vector3(0, 2, 0);
        s.player = player;
        var camGo = Child(player, "FirstPersonCharacter");
        camGo.tag = "MainCamera";
        var cam = Add<Camera>(camGo);
        var fpc = Add<FirstPersonController>(player);
        s.stats = Add<CharacterStats>(player);
        s.interactions = Add<Interactions>(player);
        Add<CheckSupports>(player);
        Add<CharacterController>(player);

        // Arms
        var arms = Root("arms");
        roots.Add(arms);
        var armsAnim = Add<Animator>(arms);
        var animScript = Add<AnimatorScript>(arms);

        // The user interface
        var canvas = Root("Canvas");
        roots.Add(canvas);
        Add<GraphicRaycaster>(canvas);
        s.gui = Add<GUI_manager>(canvas);
        var es = Child(canvas, "EventSystem");
        Add<EventSystem>(es);
        var cells = Child(canvas, "Cells");
        var group = Add<ToggleGroup>(cells);
        s.gui.Сells_ToggleGroup = group;
        var info = Add<ItemInfo_Manager>(Child(canvas, "ItemInfo_Manager"));
        info.Sprites_by_id = new Sprite[64];
        for (int i = 0; i < info.Sprites_by_id.Length; i++) info.Sprites_by_id[i] = new Sprite { name = "item" + i };
        s.gui.ItemInfo_Panel = info;
        s.activeItem = Add<ActiveItem>(Child(canvas, "ActiveItem"));
        s.activeItem.anim = armsAnim;
        s.activeItem.interactions = s.interactions;
        s.activeItem.guiManager = s.gui;
        s.activeItem.theirSlot = s.saveManager.playerSlots[0];
        s.activeItem.items = new GameObject[8];
        for (int i = 0; i < s.activeItem.items.Length; i++)
        {
            s.activeItem.items[i] = Child(arms, "item" + i);
            s.activeItem.items[i].SetActive(false);
        }
        s.activeItem.actionButtons = new GameObject[8];
        for (int i = 0; i < s.activeItem.actionButtons.Length; i++) s.activeItem.actionButtons[i] = Child(canvas, "actionButton" + i);
        Wire(s.activeItem);

        // A cell for each slot, toggles in one group: the inventory (slots 0-11) and the hotbar (12-19)
        s.cells = new MyId[20];
        for (int i = 0; i < s.cells.Length; i++)
        {
            var cell = Child(cells, "Cell" + i);
            var toggle = Add<Toggle>(cell);
            toggle.group = group;
            var id = Add<MyId>(cell);
            id.isSlot = true;
            id.slot = s.saveManager.playerSlots[i];
            id.my_toggle = toggle;
            id.Item_info_manager = info;
            id.activeSlot = s.activeItem;
            id.my_item = Child(cell, "Item");
            Add<Image>(id.my_item);
            id.my_counter = Child(cell, "Counter");
            Add<Text>(id.my_counter);
            Wire(id);
            s.cells[i] = id;
        }

        // Tutorial
        s.tutorial = Add<TutorialManager>(Child(canvas, "TutorialManager"));
        s.tutorial.statsScript = s.stats;
        s.tutorial.pageAnims = new Animator[26];
        for (int i = 0; i < s.tutorial.pageAnims.Length; i++) s.tutorial.pageAnims[i] = Add<Animator>(Child(s.tutorial.gameObject, "Page" + i));
        s.tutorial.craftToggles = Toggles(canvas, "Craft", 12);
        s.tutorial.buildToggles = Toggles(canvas, "Build", 18);
        s.tutorial.craftImages = Images(s.tutorial.craftToggles);
        s.tutorial.buildImages = Images(s.tutorial.buildToggles);
        s.tutorial.hotbar = s.saveManager.playerSlots.GetRange(12, 8).ToArray();
        s.tutorial.player = player.transform;
        s.tutorial.cam = camGo.transform;

        // The hook item in hand (items[0])
        s.hook = Add<Hook>(s.activeItem.items[0]);
        s.tutorial.hookScript = s.hook;
        Wire(s.tutorial);

        // Shop, shark indicator, ES2 types
        s.shop = Add<ShopController>(Child(canvas, "Shop"));
        s.shop.PlayerInventory = s.interactions;
        s.shop.moneyCounters = new[] { Add<Text>(Child(canvas, "Money")) };
        Wire(s.shop);
        Child(canvas, "SharkAttack");
        var langToggle = Add<SettingsMenuToggle>(Child(canvas, "LangToggle"));
        langToggle.toggle = Add<Toggle>(langToggle.gameObject);
        Wire(s.gui);
        var es2 = Root("ES2Init");
        Add<ES2Init>(es2);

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
        s.interactions.cam = cam;
        s.interactions.guiManager = s.gui;
        s.interactions.wmMaster = s.weather;
        s.interactions.activeSlot = s.activeItem;
        s.interactions.fpsc = fpc;
        s.interactions.slManager = s.saveManager;
        s.interactions.statsScript = s.stats;
        s.interactions.arms = armsAnim;
        s.interactions.hook = s.activeItem.items[0].transform;
        Wire(s.interactions);
        s.interactions.objectHit = null;
        s.interactions.attackTarget = null;
        s.interactions.lastPick = null;
        animScript.activeSlot = s.activeItem;
        animScript.interaction = s.interactions;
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
        m.slotOne = s.cells[12].my_toggle;
        m.character = player.transform;
        m.shark = shark.transform;
        m.daysText = s.weather.daystext;
        m.continueBttn = Child(canvas, "Continue");
        m.newGameWC = Child(canvas, "NewGameWithContinue");
        m.newGameWOC = Child(canvas, "NewGame");

        // Wake the scene as Unity loads it: ES2 types first, then every object.
        es2.SetActive(true);
        foreach (var r in roots) r.SetActive(true);
        return s;
    }

    static Toggle[] Toggles(GameObject parent, string name, int n)
    {
        var t = new Toggle[n];
        for (int i = 0; i < n; i++) t[i] = Add<Toggle>(Child(parent, name + i));
        return t;
    }

    static Image[] Images(Toggle[] toggles)
    {
        var t = new Image[toggles.Length];
        for (int i = 0; i < t.Length; i++) t[i] = Add<Image>(toggles[i].gameObject);
        return t;
    }

    static GameObject[] Blanks(GameObject parent, string name, int n)
    {
        var t = new GameObject[n];
        for (int i = 0; i < n; i++) t[i] = Child(parent, name + i);
        return t;
    }
}
