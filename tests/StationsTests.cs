using System.Linq;
using System.Reflection;
using FMOD.Studio;
using PROJECT.Scripts;
using UnityEngine;
using Xunit;

// The water maker, the furnace and the chest, used through the player's Interactions.
public class StationsTests
{
    /// <summary>
    /// Shared by the helpers below and set again by every Start call.
    /// </summary>
    Host game;
    SaveLoadManager m;
    Pickable hand;

    /// <summary>
    /// Starts a game in folder, takes hotbar cell 12 as the hand and puts the player beside the
    /// raft's first floor.
    /// </summary>
    void Start(string folder = null)
    {
        game = Play.Start(0, folder);
        m = game.scene.saveManager;
        hand = m.playerSlots[12];
        game.scene.stats.transform.position = m.floorsT[0].TransformPoint(new Vector3(-0.95f, 1, -0.95f)); // beside the station
        // These tutorial flags are static and outlive a test, and the station tests read and clear
        // them, so each test starts with them true.
        TutorialManager.waterMaker = TutorialManager.watermakerFire = TutorialManager.fire = TutorialManager.firePlace = true;
    }

    // A station built in the middle of the raft's floor, as Interactions builds it
    Transform Place(int index)
    {
        var go = Object.Instantiate(m.prefabs[index]);
        go.transform.parent = m.floorsT[0];
        go.transform.localPosition = Vector3.zero;
        m.AddNewBuildable(index, go.transform);
        return go.transform;
    }

    // The item in the selected hotbar cell
    void Hold(int id, int quantity, int cond, int maxStack = 1)
    {
        // Cell 12 must be the selected toggle before SetID_in_that_cell runs, so Interactions
        // treats this slot as the held item.
        Play.Set(hand, id, quantity);
        hand.propCond[0] = cond;
        hand.maxStack[0] = maxStack;
        game.scene.cells[12].my_toggle.isOn = true;
        game.scene.cells[12].SetID_in_that_cell();
    }

    // "Action" on the station; with clip, the arms' Place/Take clip brings its CanTake event, then its end
    void Use(string station, bool clip = true)
    {
        game.Run("look " + station);
        game.Run("press Action");
        if (!clip) return;
        game.Run("send arms CanTake");
        game.Run("send arms TakeEnd");
    }

    [Fact]
    public void WaterMakerBoilsSeaWaterIntoTheCupThatEmptyHandsTake()
    {
        Start();
        var wm = Place(5).GetComponentInChildren<WaterMaker>();
        TutorialManager.waterMaker = true; // as the tutorial's step "put the cup and the wood in" sets it
        var arms = game.scene.activeItem.anim;

        Hold(1, 3, 0, 20);
        game.Run("look Watermaker");
        game.Run("press Action");
        // The press only starts the Place clip. The wood goes in at the CanTake event.
        Assert.True(arms.GetBool("Place"));
        Assert.False(wm.gotWood);
        game.Run("send arms CanTake");
        game.Run("send arms TakeEnd");
        Assert.True(wm.gotWood && wm.wood.activeSelf);
        // One piece of the stack of 3 goes in, leaving 2.
        Assert.Equal(2, hand.quantity[0]);
        Assert.True(TutorialManager.waterMaker);

        Hold(30, 1, 90);
        Use("Watermaker");
        // The cup keeps its condition of 90 on the station and the hand is left empty.
        Assert.Equal((true, 90, 0), (wm.gotCup, wm.cupCond, hand.propID[0]));
        Assert.False(TutorialManager.waterMaker);
        Assert.True(TutorialManager.watermakerFire);

        Hold(8, 1, 50);
        Use("Watermaker", false);
        // Pouring changes the held id from 8 to 7 and costs 3 condition, so 50 becomes 47, as at
        // the sea.
        Assert.Equal((7, 47), (hand.propID[0], hand.propCond[0]));
        Assert.True(wm.gotWater && wm.water.activeSelf && wm.fire.activeSelf);
        Assert.False(TutorialManager.watermakerFire);

        // The boil timer counts down from about 60 s: about 30 is left after 30 frames, and it is
        // done by frame 63.
        game.Frames(30);
        Assert.InRange(wm.timer, 29, 31);
        Assert.False(wm.ready);
        game.Frames(33);
        // Once ready, the wood, water and cup flags all clear and the fire goes out.
        Assert.Equal((false, false, false, true), (wm.gotWood, wm.gotWater, wm.gotCup, wm.ready));
        Assert.False(wm.fire.activeSelf || wm.wood.activeSelf);
        Assert.False(TutorialManager.fire);

        Hold(0, 0, 0);
        Use("Watermaker");
        // An empty hand (id 0) takes the finished cup as item 31 with the cup's old condition of
        // 90.
        Assert.Equal((31, 1, 90), (hand.propID[0], hand.quantity[0], hand.propCond[0]));
        Assert.False(wm.ready || wm.cup.activeSelf);
        Assert.Empty(Engine.errors);
        // Restores the static flags this test cleared, so later tests start from the same state.
        TutorialManager.waterMaker = TutorialManager.watermakerFire = TutorialManager.fire = true;
    }

    [Fact]
    public void ABucketFillsAtTheSeaAndPoursBack()
    {
        Start();
        Hold(7, 1, 100);
        // The player looks past the raft's edge so the Action ray hits the sea, not the floor.
        Camera.main.transform.LookAt(game.scene.stats.transform.position + new Vector3(-1.5f, -2.5f, 0)); // the sea off the raft's edge
        game.Run("press Action");
        // At the sea, id 7 becomes 8.
        Assert.Equal((8, 1), (hand.propID[0], hand.quantity[0]));
        game.Run("press Action");
        // Pouring back gives 7 and costs 3 condition: 100 becomes 97.
        Assert.Equal((7, 97), (hand.propID[0], hand.propCond[0]));
    }

    [Fact]
    public void FurnaceCooksWithWoodLeavesFatAndGivesTheFoodBack()
    {
        Start();
        var fp = Place(6).GetComponentInChildren<FirePlace>();
        TutorialManager.firePlace = true; // as the tutorial's step "fry the fish" sets it

        // raw food alone does not cook
        Hold(17, 2, 0, 3);
        Use("Furnace");
        // Raw food is accepted and one piece leaves the stack. Without wood it does not cook, so
        // the timer is still 0 after 2 frames.
        Assert.Equal((17, 1), (fp.foodType, hand.quantity[0]));
        var arms = game.scene.activeItem.anim;
        Use("Furnace", false); // a second raw food is refused: the arms do not place it
        Assert.False(arms.GetBool("Place"));
        game.Frames(2);
        Assert.Equal(0, fp.timer);

        Hold(1, 1, 0, 20);
        Use("Furnace");
        Assert.Equal(0, hand.propID[0]);
        Assert.True(fp.gotWood && fp.fire.activeSelf);
        // With the weather paused over these 5 frames the 30 s timer stands at 29. Cooking ends 31
        // frames later.
        WeatherMaster.pause = true;
        game.Frames(5);
        WeatherMaster.pause = false;
        Assert.Equal(29, fp.timer);
        Assert.True(TutorialManager.firePlace);
        game.Frames(31);
        // Cooking turns food 17 into 18, uses up the wood and leaves fat in the furnace.
        Assert.Equal((18, false, true), (fp.foodType, fp.gotWood, fp.gotFat));
        Assert.False(fp.fire.activeSelf);
        Assert.False(TutorialManager.firePlace);

        Hold(30, 1, 80);
        Use("Furnace", false);
        // Item 30 held at the fat becomes 32 and keeps its condition of 80. The fat is used.
        Assert.Equal((32, 80), (hand.propID[0], hand.propCond[0]));
        Assert.False(fp.gotFat);

        Hold(13, 1, 100); // nor does the axe take the cooked food
        Use("Furnace", false);
        Assert.False(arms.GetBool("Take"));

        // a stack of the same cooked food takes it
        Hold(18, 1, 0, 3);
        Use("Furnace");
        // The stack of the same cooked id grows from 1 to 2, and the furnace's saved type in
        // furnaceType[0] goes back to 0.
        Assert.Equal((18, 2), (hand.propID[0], hand.quantity[0]));
        Assert.Equal((0, false), (fp.foodType, fp.food.activeSelf));
        Assert.Equal(0, m.furnaceType[0]);
        Assert.Empty(Engine.errors);
        TutorialManager.firePlace = true;
    }

    [Fact]
    public void StationsBoilAndCookOnAfterTheGameIsSavedAndLoaded()
    {
        string folder = Play.NewFolder();
        Start(folder);
        var wm = Place(5).GetComponentInChildren<WaterMaker>();
        // The flags are set directly on the station, then the pour starts the 60 s boil.
        wm.gotWood = wm.gotCup = true;
        wm.cupCond = 70;
        Hold(8, 1, 50);
        Use("Watermaker", false);
        var fp = Place(6).GetComponentInChildren<FirePlace>();
        fp.gotFat = true;
        // SetFood(1) gives the furnace its wood and fire. SetFood(15) puts the food on.
        fp.SetFood(1);
        fp.SetFood(15);
        game.Frames(20);
        game.Quit();

        Start(folder);
        wm = Object.FindObjectsOfType<WaterMaker>().Single();
        fp = Object.FindObjectsOfType<FirePlace>().Single();
        Assert.Equal((true, true, true, 70, false), (wm.gotWood, wm.gotWater, wm.gotCup, wm.cupCond, wm.ready));
        Assert.Equal((true, true, 15, true), (fp.gotWood, fp.gotFood, fp.foodType, fp.gotFat));
        // After 20 s of a 60 s boil and a 30 s cook, the loaded timers resume at about 40 and 10,
        // not from the start.
        Assert.True(wm.timer > 38 && wm.timer <= 40 && fp.timer > 8 && fp.timer <= 10);
        Assert.True(wm.cup.activeSelf && fp.food.activeSelf && fp.fire.activeSelf);
        game.Frames(42);
        // 42 s finish both across the reload: the water is ready, the wood is used and 15 has
        // cooked into 16.
        Assert.Equal((true, false, 16), (wm.ready, fp.gotWood, fp.foodType));
        game.Quit();

        Start(folder);
        wm = Object.FindObjectsOfType<WaterMaker>().Single();
        fp = Object.FindObjectsOfType<FirePlace>().Single();
        // A finished station loads as finished: timer 0, cup condition kept, fire off.
        Assert.Equal((true, 70, 0f), (wm.ready, wm.cupCond, wm.timer));
        Assert.Equal((16, true, false), (fp.foodType, fp.food.activeSelf, fp.fire.activeSelf));
        Assert.Empty(Engine.errors);
        TutorialManager.waterMaker = TutorialManager.watermakerFire = TutorialManager.fire = TutorialManager.firePlace = true;
    }

    [Fact]
    public void ChestOpensBindsItsSlotsAndKeepsWhatIsMovedInAndOut()
    {
        string folder = Play.NewFolder();
        Start(folder);
        var chest = Place(7).GetComponentInChildren<Chest>();
        var s = game.scene;
        var it = s.stats.GetComponent<Interactions>();
        Play.Set(m.playerSlots[0], 1, 12);
        Play.Set(m.playerSlots[1], 10, 4);

        Use("Chest", false);
        // The chest opens on Action alone, before any animation event.
        Assert.Equal(chest, it.chest);
        Assert.Contains("Show", s.gui.chest_inventory.triggers);
        Assert.True(s.gui.FastInventoryPanel_in_chest.activeSelf);
        // The open sound is read from a private field by reflection, so renaming
        // FMODEventInstance_chest_open breaks this test.
        var sound = (EventInstance)typeof(Interactions).GetField("FMODEventInstance_chest_open", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(it);
        sound.getPlaybackState(out PLAYBACK_STATE state);
        Assert.Equal(PLAYBACK_STATE.PLAYING, state);

        chest.slots[5].propID[0] = 4;
        game.Run("send chest_inventory OpenChest"); // the chest panel's Show clip event
        var cells = s.gui.chest_inventory.GetComponent<ChestCells>().myIdScripts;
        // Binding happens only on the OpenChest event. Each chest cell then points at the chest's
        // own slot objects, and cell 5 shows the item set before it.
        Assert.Equal(chest.slots, cells.Select(c => c.slot));
        Assert.True(cells.All(c => c.enabled));
        Assert.True(cells[5].my_item.GetComponent<UnityEngine.UI.Image>().enabled);

        game.Run("drag Cell0 ChestCell0");
        game.Run("drag Cell1 ChestCell1");
        // Every drag saves the chest under keys suffixed with its chestId, here 0.
        Assert.Equal(new[] { 1, 10 }, ES2.LoadList<int>("IDs_0").Take(2));
        game.Run("drag ChestCell1 Cell3");
        Assert.Equal((10, 4), (m.playerSlots[3].propID[0], m.playerSlots[3].quantity[0]));
        // Moving the stack of 4 back out leaves quantity 0 in that chest slot's save.
        Assert.Equal(new[] { 12, 0 }, ES2.LoadList<int>("Quants_0").Take(2));
        game.Quit();

        Start(folder);
        chest = Object.FindObjectsOfType<Chest>().Single();
        Assert.Equal(0, chest.chestId);
        // After reload the chest still holds slot 0 (id 1, 12 pieces) and slot 5, and the player
        // keeps the moved stack in cell 3.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 4 }, chest.slots.Take(6).Select(p => p.propID[0]));
        Assert.Equal(12, chest.slots[0].quantity[0]);
        Assert.Equal((10, 4), (m.playerSlots[3].propID[0], m.playerSlots[3].quantity[0]));
        Assert.Empty(Engine.errors);
    }
}
