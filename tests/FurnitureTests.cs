/*
 * Builds furniture and lights through the player's Interactions, uses them with touch buttons run
 * by the host, and checks what the pieces' components and the save manager hold afterwards. Start
 * gives each test a new game, with an optional scene index and save folder, and fills six slots
 * with materials; Hand puts an item in hotbar slot 13 and takes it into the hand; Build picks a
 * piece, aims and presses Build with the hammer, then steps back to the floor's middle. Tests that
 * save call Start twice on one folder, quitting between, to see what loading brings back. The
 * static sitting and sleeping flags are cleared after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using Xunit;

// Doors, the bed, the table, the palm box and the torches: built with the hammer, used through the player's Interactions.
public class FurnitureTests : IDisposable
{
    Host game;
    SaveLoadManager m;
    Interactions it;
    Transform floor;
    Transform cam => Camera.main.transform;

    void Start(int scene = 0, string folder = null)
    {
        game = Play.Start(scene, folder);
        m = game.scene.saveManager;
        it = GameObject.FindWithTag("Player").GetComponent<Interactions>();
        floor = m.floorsT[0];
        // Slots 0 to 5 get 45 each of items 1, 2, 3, 4, 6 and 10, enough for several pieces in one
        // test.
        int[] ids = { 1, 2, 3, 4, 6, 10 };
        for (int i = 0; i < ids.Length; i++) Play.Set(m.playerSlots[i], ids[i], 45);
    }

    /// <summary>
    /// xUnit calls Dispose after each test; isSitting and isSleeping are static on Interactions, so
    /// a test ending seated or asleep would otherwise leave them set for the next.
    /// </summary>
    public void Dispose() => Interactions.isSitting = Interactions.isSleeping = false;

    // The item in hand: hotbar slot 13, its cell tapped
    Pickable Hand(int id, int quantity = 1)
    {
        var cell = game.scene.cells[13];
        Play.Set(cell.slot, id, quantity);
        cell.slot.propCond[0] = 100;
        // maxStack 50 lets Hand give more than one of an item, such as the five of item 16 at the
        // table.
        cell.slot.maxStack[0] = 50;
        cell.my_toggle.isOn = true;
        cell.SetID_in_that_cell();
        game.Frames(0.1f);
        return cell.slot;
    }

    // Builds piece `index` with the hammer on the spot at `local` on the floor, as the build menu and the Build button do,
    // standing on the floor's corner, out of the piece's way, and coming back to the middle.
    Transform Build(int index, Vector3 local, List<Transform> built)
    {
        // Build always puts item 12 in hand, whatever was held, so a later Hand call is needed for
        // anything else.
        Hand(12);
        it.transform.position = floor.TransformPoint(new Vector3(-1.1f, 1, 1.1f));
        it.gameObject.SendMessage("BuildOn", index);
        Look(floor, local);
        game.Run("press Build");
        it.BuildOff();
        it.transform.position = floor.TransformPoint(new Vector3(0, 1, 0));
        game.Frames(0.1f);
        // The last entry of the given list is taken as the new piece; if the build failed and the
        // list is empty, Last throws InvalidOperationException, and if it wasn't empty an older
        // piece comes back.
        return built.Last();
    }

    void Look(Transform t, Vector3 local)
    {
        cam.LookAt(t.TransformPoint(local));
        // 0.2 s of frames lets the aim take effect before a test reads which buttons show.
        game.Frames(0.2f);
    }

    bool Until(Func<bool> done, float seconds = 10)
    {
        // The wait defaults to 10 s; the result is done() after the last frame, false on timeout.
        for (float t = 0; t < seconds && !done(); t += Program.Step) game.Frames(Program.Step);
        return done();
    }

    /// <summary>
    /// Vector3 == here compares within a squared distance of 1e-10, so the camera must sit on the
    /// mount and match its angles almost exactly.
    /// </summary>
    bool At(Transform camPos) => cam.position == camPos.position && cam.eulerAngles == camPos.eulerAngles;

    [Fact]
    public void ActionOnTheDoorBoxOpensTheClosedDoorAndClosesItAgain()
    {
        Start();
        var door = Build(2, new Vector3(1, 0.15f, 0), m.doorsT).GetComponentInChildren<Door>();
        // Aiming 1.1 above the door's origin brings up the interact button.
        Look(door.transform, new Vector3(0, 1.1f, 0));
        Assert.True(it.buttonInteract.activeSelf);

        foreach (float angle in new[] { 105f, 0f })
        {
            game.Run("press Action");
            game.Frames(3);
            // Each press swings the leaf over 3 s: first to 105 with closed false, then back to 0
            // with closed true; the angle is rounded since it settles on a float.
            Assert.Equal((angle == 0, angle), (door.closed, Mathf.Round(door.door.localEulerAngles.y)));
        }
    }

    [Fact]
    public void AtNightTheBedSleepsTillSevenNextDayAndInTheDayDoesNothing()
    {
        Start();
        Play.StillSea(game); // the camera's way to the bed ends where it is level
        var w = game.scene.weather;
        // As Interactions builds a bed (the phantom's two-floor rule is BuildingTests'), on the raft's one floor
        var piece = UnityEngine.Object.Instantiate(it.buildAbles[16]).transform;
        piece.SetParent(floor, false);
        m.AddNewBuildable(16, piece);
        var bed = piece.Find("bed");
        var eyes = it.eyes;
        // Cycle 12 is day: no sleep button, and Action doesn't sleep; cycle 20 below is night.
        w.cycle = 12;
        Look(bed, new Vector3(0, 0.6f, -1));
        Assert.False(it.buttonSleep.activeSelf);
        game.Run("press Action");
        Assert.False(Interactions.isSleeping);

        w.cycle = 20;
        // TotalDays in PlayerPrefs lasts outside the game, so its value is read first and only its
        // rise by one is checked.
        int total = PlayerPrefs.GetInt("TotalDays");
        Look(bed, new Vector3(0, 0.6f, -1));
        Assert.True(it.buttonSleep.activeSelf);
        game.Run("press Action");
        Assert.True(Interactions.isSleeping && !it.fpsc.enabled && it.blocker.activeSelf);
        Assert.True(Until(() => eyes.triggers.Contains("Close")));
        // While asleep the camera is moved to the bed's CamPos.
        Assert.True(At(bed.Find("CamPos")));
        Assert.Equal(0, w.days);
        Assert.True(Until(() => w.days == 1)); // the ad network is not ready: the player wakes at once
        // Waking sets the cycle to 7 the next morning and saves the day count, 1, under DAY.
        Assert.Equal(7f, w.cycle, 1);
        Assert.Equal(total + 1, PlayerPrefs.GetInt("TotalDays"));
        Assert.Equal(1, ES2.Load<int>("DAY"));
        Assert.Contains("Open", eyes.triggers);
        Assert.True(Until(() => !Interactions.isSleeping));
        Assert.Equal(it.transform, cam.parent);
        // On waking the camera is back under the player at 0.65 above its origin.
        Assert.True(cam.localPosition == new Vector3(0, 0.65f, 0));
        Assert.True(it.fpsc.enabled && !it.blocker.activeSelf);
    }

    [Fact]
    public void SittingAtTheTableMovesTheCameraThereAndEatingRestoresMore()
    {
        Start();
        Play.StillSea(game);
        var st = game.scene.stats;
        var table = Build(17, new Vector3(0, 0.15f, 0), m.tablesT);
        Hand(16, 5);
        Look(table.Find("chair"), new Vector3(0, 0.4f, 0));
        Assert.True(it.buttonSit.activeSelf);

        game.Run("press Sit");
        Assert.True(Interactions.isSitting && !it.fpsc.enabled && it.buttonSitCancel.activeSelf && !it.buttonSit.activeSelf);
        // The camera moves to the table's CamPos over frames, not at once, so Until waits for it.
        Assert.True(Until(() => At(table.Find("CamPos"))));

        st.currentFood = 0.5f;
        game.Run("press Eat");
        // Eating while seated takes food from 0.5 to 0.85, a rise of 0.35.
        Assert.Equal(0.85f, st.currentFood, 0.002f);

        game.Run("press SitCancel");
        Assert.False(it.buttonSitCancel.activeSelf);
        Assert.True(Until(() => !Interactions.isSitting));
        Assert.True(cam.parent == it.transform && it.fpsc.enabled);

        game.Run("press Sit");
        game.Run("press SitCancel"); // before the camera is at the seat
        Assert.True(Until(() => !Interactions.isSitting));
        Assert.True(cam.parent == it.transform && it.fpsc.enabled);
    }

    // A palm box on the floor's middle with soil, seeds and water from the player's hand (in that order, or as given)
    PalmBox PlantedBox(params int[] ids)
    {
        var box = Build(11, new Vector3(0, 0.15f, 0), m.palmBoxT).Find("Box").GetComponent<PalmBox>();
        // With no ids the box gets 3, 6 and 8 in turn; each is put in hand and used with Action on
        // the box.
        foreach (int id in ids.Length > 0 ? ids : new[] { 3, 6, 8 })
        {
            Hand(id);
            Look(box.transform, new Vector3(0, 0.6f, 0));
            game.Run("press Action");
        }
        return box;
    }

    // A rainy day from now to midnight, the sky already dark
    void Rain()
    {
        // Day 3 with rain from hour 0 to 24 and cloudiness 0.8, so whatever the cycle, it falls
        // inside the rain.
        var w = game.scene.weather;
        (w.days, w.rain, w.rainStart, w.rainEnd, w.cloudiness) = (3, true, 0, 24, 0.8f);
    }

    [Fact]
    public void ThePalmBoxTakesSoilSeedsAndWaterGrowsWhileWetAndDropsCoconutsThePlayerTakes()
    {
        Start();
        m.prefabs[11].transform.Find("Box").GetComponent<PalmBox>().wetnessTime = 100; // an inspector value: wet till the nuts are grown
        // The wetness time was set on prefab 11 before PlantedBox builds it, because the built box
        // is an instance of that prefab.
        var box = PlantedBox();
        var skin = m.playerSlots[13];
        Assert.True(box.gotDirt && box.dirt.activeSelf && box.gotSeeds && ES2.LoadList<bool>("PalmBoxSeed")[0]);
        // Watering turns the item in hand from 8 into 7 and wears it below 100.
        Assert.True(box.wet && skin.propID[0] == 7 && skin.propCond[0] < 100);
        Assert.Same(box.dirtWet, box.dirt.GetComponent<Renderer>().material);

        game.Frames(2);
        Assert.Equal(0.5f, box.currAnimTime, 0.05f); // the palm's animation at its speed, 0.25 a second
        var nuts = box.GetComponentsInChildren<Coconut>();
        foreach (var nut in nuts) nut.maxSize = 0.0011f; // an inspector value: ten growth steps instead of 2900
        Assert.True(Until(() => box.currAnimTime >= 1));
        game.Frames(0.2f);
        Assert.All(nuts, nut => Assert.True(nut.grow));
        // Grown nuts give way to CoconutReady pieces under the box's parent; all three must appear
        // within 80 s.
        Assert.True(Until(() => box.transform.parent.GetComponentsInChildren<CoconutReady>().Length == 3, 80));

        // A coconut lands on the raft and settles; the player looks at it from above and takes it
        var coconut = box.transform.parent.GetComponentInChildren<CoconutReady>();
        // A fallen coconut turns kinematic once it rests; the ray then finds the floor within 0.2
        // below it on the Raft layer.
        Assert.True(Until(() => coconut.rb.isKinematic));
        Assert.True(Physics.Raycast(coconut.transform.position, Vector3.down, out RaycastHit hit, 0.2f, LayerMask.GetMask("Raft")));
        Assert.Equal(floor, hit.transform);
        it.transform.position = coconut.transform.position + Vector3.up;
        cam.LookAt(coconut.transform);
        game.Run("press Take");
        Assert.Single(m.playerSlots, slot => slot.propID[0] == 37 && slot.quantity[0] == 1);
        game.Run("send arms CanTake");
        // CanTake destroys the coconut, which Unity's bool conversion of an object reads as false.
        Assert.False(coconut);

        // the full-grown palm chops into ten planks
        Hand(13);
        it.transform.position = floor.TransformPoint(new Vector3(0, 1, 0));
        int planks = m.playerSlots.Where(p => p.propID[0] == 1).Sum(p => p.quantity[0]);
        Look(box.transform, new Vector3(0, 0.6f, 0));
        game.Run("press Chop");
        // A full palm, currAnimTime 1, chops into 10 more of item 1 than were held.
        Assert.Equal(planks + 10, m.playerSlots.Where(p => p.propID[0] == 1).Sum(p => p.quantity[0]));
        Assert.False(box.gotSeeds);
    }

    [Fact]
    public void APalmDriesAfterItsWetnessTimeChopsIntoPlanksAndRainWetsTheBox()
    {
        Start();
        m.prefabs[11].transform.Find("Box").GetComponent<PalmBox>().wetnessTime = 2.5f; // an inspector value
        var box = PlantedBox();
        // With wetnessTime 2.5 the box dries within 3 s of watering; at 0.25 a second the palm has
        // grown about 0.6 by then, hence the range 0.5 to 0.7.
        Assert.True(Until(() => !box.wet, 3));
        Assert.Same(box.dirtDry, box.dirt.GetComponent<Renderer>().material);
        float grown = box.currAnimTime;
        game.Frames(1);
        Assert.Equal(grown, box.currAnimTime); // growth stopped
        Assert.InRange(grown, 0.5f, 0.7f);

        var axe = Hand(13);
        int planks = m.playerSlots.Where(p => p.propID[0] == 1).Sum(p => p.quantity[0]);
        Look(box.transform, new Vector3(0, 0.6f, 0));
        game.Run("press Chop");
        // A part-grown palm gives (int)(10 * grown) planks, e.g. 0.62 gives 6.
        Assert.Equal(planks + (int)(10 * grown), m.playerSlots.Where(p => p.propID[0] == 1).Sum(p => p.quantity[0]));
        Assert.True(!box.gotSeeds && box.currAnimTime == 0 && axe.propCond[0] < 100);

        Rain();
        // Rain wets the dry box again within 3 s.
        Assert.True(Until(() => box.wet, 3));
        Assert.Same(box.dirtWet, box.dirt.GetComponent<Renderer>().material);
        float wetFor = box.wetTimer;
        game.Frames(1);
        Assert.Equal(wetFor - 1, box.wetTimer, 0.15f); // one rain check wets it once and its wetness runs down

        // Chopping the seedless box removes it and its entry in palmBoxT.
        game.Run("press Chop");
        game.Frames(0.1f);
        Assert.True(m.palmBoxT.Count == 0 && !box);
    }

    [Fact]
    public void SeedsPutIntoAWateredBoxLeaveOneWetnessTimer()
    {
        Start();
        var box = PlantedBox(3, 8, 6); // watered before the seeds
        float wetFor = box.wetTimer;
        game.Frames(1);
        // A fall of about one a second shows a single timer running; two would take about two.
        Assert.Equal(wetFor - 1, box.wetTimer, 0.15f);
    }

    [Fact]
    public void TheFloorTorchTakesFatLightsBurnsDownBurnsOutAndGoesOutInTheRain()
    {
        Start();
        var ft = Build(14, new Vector3(0, 0.15f, 0), m.floorTorchT).GetComponent<FloorTorch>();
        var cup = Hand(32);
        Look(ft.transform, new Vector3(0, 1.5f, 0));
        Assert.True(it.buttonInteract.activeSelf);
        game.Run("press Action");
        // The first Action with item 32 puts fat in: gotFat set, the fat shown and the timer at
        // the full burnTime.
        Assert.True(ft.gotFat && ft.fat.activeSelf && ft.timer == ft.burnTime);
        // The cup becomes item 30 and its condition drops from 100 to 87.
        Assert.Equal((30, 87), (cup.propID[0], cup.propCond[0]));

        game.Run("press Action");
        Assert.True(ft.isActive && ft.fire.activeSelf);
        game.Frames(3);
        // 3 s lit takes 3 off the timer, with up to one more allowed for the frames of Look and
        // the presses.
        Assert.InRange(ft.timer, ft.burnTime - 4, ft.burnTime - 3);
        game.Run("press Action");
        Assert.False(ft.isActive || ft.fire.activeSelf);
        float left = ft.timer;
        game.Frames(2);
        // Put out, the timer holds still.
        Assert.Equal(left, ft.timer);

        game.Run("press Action");
        // Lit again with only 1 s left, the torch burns out within 3 s, losing its fat and going
        // dark.
        ft.timer = 1;
        Assert.True(Until(() => !ft.gotFat, 3));
        Assert.False(ft.isActive || ft.fat.activeSelf || ft.fire.activeSelf);

        // A new cup refills it; the two presses put fat in and light it before the rain.
        Hand(32);
        game.Run("press Action");
        game.Run("press Action");
        Rain();
        Assert.True(Until(() => !ft.fire.activeSelf, 5)); // no roof above
        Assert.True(!ft.isActive && ft.gotFat);
    }

    // Both torches of a wall put on as the wall torch build does
    WallTorchController TorchWall()
    {
        var wtc = Build(1, new Vector3(1, 0.15f, 0), m.wallsT).GetComponent<WallTorchController>();
        // Sides 1 and 2 are both torches, so hasTorches becomes 3, as the loading test reads back.
        wtc.AddTorch(1);
        wtc.AddTorch(2);
        wtc.timerR = wtc.timerL = wtc.burnTime;
        wtc.Init();
        m.TorchUpdate();
        return wtc;
    }

    [Fact]
    public void WallTorchesLightAndGoOutOnEachSideBurnDownBurnOutAndGoOutInTheRain()
    {
        Start();
        var wtc = TorchWall();
        Look(wtc.torchRight.transform, Vector3.zero);
        Assert.True(it.buttonInteract.activeSelf);
        game.Run("press Action");
        // torchActive keeps the lit sides as a sum: right 1, left 2, both 3; putting the left out
        // brings it back to 1.
        Assert.True(wtc.fireRight.activeSelf && m.torchActive[0] == 1);
        Look(wtc.torchLeft.transform, Vector3.zero);
        game.Run("press Action");
        Assert.Equal(3, m.torchActive[0]);
        game.Frames(2);
        Assert.InRange(wtc.timerR, wtc.burnTime - 3, wtc.burnTime - 2);
        game.Run("press Action");
        Assert.False(wtc.fireLeft.activeSelf);
        // The left timer is copied to torchLTimer when that side goes out.
        Assert.Equal((1, wtc.timerL), (m.torchActive[0], m.torchLTimer[0]));

        wtc.timerR = 1;
        Assert.True(Until(() => !wtc.fireRight.activeSelf, 3));
        // A burnt-out torch shows the fired material, and with the left already out none is lit,
        // 0.
        Assert.True(wtc.torchRight.GetComponent<MeshRenderer>().material == wtc.fired && m.torchActive[0] == 0);

        game.Run("press Action");
        Assert.True(wtc.fireLeft.activeSelf);
        Rain();
        Assert.True(Until(() => !wtc.fireLeft.activeSelf, 5)); // no roof above
        Assert.Equal(0, wtc.activeTorch);
    }

    [Fact]
    public void TorchesPutOutAndLitAgainAtOnceBurnASecondEachSecond()
    {
        Start();
        var ft = Build(14, new Vector3(0, 0.15f, 0), m.floorTorchT).GetComponent<FloorTorch>();
        var wtc = TorchWall();
        Hand(32);
        Look(ft.transform, new Vector3(0, 1.5f, 0));
        game.Run("press Action");
        foreach (var (torch, at) in new[] { (ft.transform, new Vector3(0, 1.5f, 0)), (wtc.torchRight.transform, Vector3.zero), (wtc.torchLeft.transform, Vector3.zero) })
        {
            Look(torch, at);
            for (int i = 0; i < 3; i++) game.Run("press Action"); // lit, out and lit again within a second
        }
        // Over 3 s each timer loses 2 to 3, one a second, so the quick relights added no extra
        // burning.
        float[] left = { ft.timer, wtc.timerR, wtc.timerL };
        game.Frames(3);
        Assert.All(new[] { left[0] - ft.timer, left[1] - wtc.timerR, left[2] - wtc.timerL }, burnt => Assert.InRange(burnt, 2, 3));
    }

    [Fact]
    public void LitTorchesComeBackAfterLoading()
    {
        // Both runs share one new save folder; what game.Quit leaves there is what the second
        // Start loads.
        string folder = Play.NewFolder();
        Start(0, folder);
        var ft = Build(14, new Vector3(0, 0.15f, 0), m.floorTorchT).GetComponent<FloorTorch>();
        Hand(32);
        Look(ft.transform, new Vector3(0, 1.5f, 0));
        game.Run("press Action");
        game.Run("press Action");
        var wtc = TorchWall();
        Look(wtc.torchRight.transform, Vector3.zero);
        game.Run("press Action");
        game.Frames(1);
        game.Quit();

        Start(0, folder);
        ft = m.floorTorchT[0].GetComponent<FloorTorch>();
        Assert.True(ft.fat.activeSelf && ft.fire.activeSelf && ft.timer < ft.burnTime);
        wtc = m.wallsT[0].GetComponent<WallTorchController>();
        // 3 means both torches are on the wall and 1 that only the right one is lit, as it was
        // before quitting.
        Assert.Equal((3, 1), (wtc.hasTorches, wtc.activeTorch));
        Assert.True(wtc.torchRight.activeSelf && wtc.torchLeft.activeSelf && wtc.fireRight.activeSelf && !wtc.fireLeft.activeSelf);
        float left = wtc.timerR;
        game.Frames(2);
        // The loaded right torch keeps burning down.
        Assert.True(wtc.timerR < left);
    }

    [Fact]
    public void ThePalmBoxKeepsItsWetTimerAndNutSizesOverLoadingAndIsFullGrownInCreative()
    {
        string folder = Play.NewFolder();
        Start(0, folder);
        var box = PlantedBox();
        // Nut 2's size is set by hand to a value the load must give back exactly.
        box.nut_2_script.currSize = 0.002f;
        game.Frames(1);
        float wet = box.wetTimer;
        game.Quit();

        Start(0, folder);
        box = m.palmBoxT[0].Find("Box").GetComponent<PalmBox>();
        Assert.True(box.gotSeeds && box.wet && box.nut_2_script.currSize == 0.002f);
        // The loaded wet timer lies within a second below the one read before quitting.
        Assert.InRange(box.wetTimer, wet - 1, wet);

        // Scene 1 is the creative game: a new palm box comes with soil and a palm already at the
        // end of its animation, which is stopped.
        Start(1);
        box = Build(11, new Vector3(0, 0.15f, 0), m.palmBoxT).Find("Box").GetComponent<PalmBox>();
        Assert.True(box.dirt.activeSelf && box.palm.activeSelf);
        Assert.Equal((1f, 0f), (box.palmAnim.normalizedTime, box.palmAnim.speed));
    }
}
