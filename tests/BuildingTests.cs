/*
 * Drives the player's Interactions in a new survival game the way the touch controls would. A
 * piece is picked with BuildOn, the main camera is turned to a spot on a raft piece, a button
 * press is run through the host, and frames are stepped so the phantom and buttons catch up. Each
 * test then reads the save manager's lists, such as floorsT, wallsT and their ids and parent ids,
 * to see what was built or chopped. Start must run first, since it fills the fields the helpers
 * use; running it again gives a new raft.
 */
using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Building through the player's Interactions: build mode, phantoms, placing, rotating, chopping, supports.
public class BuildingTests
{
    Host game;
    SaveLoadManager m;
    Interactions it;
    Transform floor;

    // A new survival game, the player in a corner of the raft, with the given item (12 hammer, 13 axe) in hand (hotbar slot 12) and materials in slots 1-4.
    void Start(int inHand)
    {
        game = Play.Start();
        m = game.scene.saveManager;
        it = GameObject.FindWithTag("Player").GetComponent<Interactions>();
        // The raft's first floor; every spot Aim and Press take is local to it unless another
        // transform is given.
        floor = m.floorsT[0];
        Play.StillSea(game);
        it.transform.position = floor.TransformPoint(new Vector3(-0.95f, 1, -0.95f)); // off the middle, where pieces go
        Hold(inHand);
        // Slots 1 and 2 hold item 1 as 3 and 20, 23 in all, which the floor phantom shows as
        // q1total; slot 3 holds 10 of item 10 and slot 4 holds 10 of item 4.
        Play.Set(m.playerSlots[1], 1, 3);
        Play.Set(m.playerSlots[2], 1, 20);
        Play.Set(m.playerSlots[3], 10, 10);
        Play.Set(m.playerSlots[4], 4, 10);
        var cell = GameObject.Find("Cell12").GetComponent<MyId>(); // the player's tap on the slot's cell
        cell.my_toggle.isOn = true;
        cell.SetID_in_that_cell();
    }

    void Hold(int id)
    {
        Play.Set(m.playerSlots[12], id, 1);
        // Condition starts at 100, so wear from a build or chop reads as a plain difference, such
        // as 94 after one floor.
        m.playerSlots[12].propCond[0] = 100;
    }

    // Build mode for a piece (after the cancel button), as the build menu's choice sends it, the camera turned to a point of the floor.
    void Aim(int index, Vector3 local, Transform on = null)
    {
        // A negative index leaves build mode as it is and only turns the camera, which the axe
        // steps use to aim at something to chop.
        if (index >= 0)
        {
            it.BuildOff(); // the cancel button, which puts the last phantom away
            game.Frames(0.1f);
            it.gameObject.SendMessage("BuildOn", index);
        }
        Camera.main.transform.LookAt((on ?? floor).TransformPoint(local));
        // 0.2 s of frames lets the phantom reach the aimed spot and canBuild and the button
        // colours update before a test reads them.
        game.Frames(0.2f);
    }

    void Press(string button, Vector3 local, Transform on = null)
    {
        Camera.main.transform.LookAt((on ?? floor).TransformPoint(local));
        game.Run("press " + button);
        game.Frames(0.1f);
    }

    /// <summary>
    /// Positions match within 1e-3, a millimetre, since the floor's transform maths is in floats;
    /// the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

    /// <summary>
    /// Phantoms are found by name under the Phantoms object; their CheckFreeSpace holds the
    /// resource totals and renderers the tests read.
    /// </summary>
    static CheckFreeSpace Phantom(string name) => GameObject.Find("Phantoms/" + name).GetComponent<CheckFreeSpace>();

    [Fact]
    public void BuildModePlacesTheFloorPhantomGreenWithResourcesAndRedWithout()
    {
        Start(12);
        Aim(0, new Vector3(2, 0.15f, 0));

        var planks = Phantom("planksPhantom");
        Vector3 spot = floor.TransformPoint(new Vector3(2, 0.15f, 0));
        Assert.True(planks.enabled);
        // The phantom takes the aimed spot's x and z but sits at height 1, not at the aimed
        // point's own height.
        Near(new Vector3(spot.x, 1, spot.z), planks.transform.position);
        Assert.Equal((23, 10), (planks.q1total, planks.q2total));
        Assert.True(it.canBuild);
        Assert.Equal((object)new Color(0, 1, 0, 0.39215f), planks.phantomScript.renderers[0].material.values["_Color"]);
        var button = GameObject.Find("Build0").GetComponent<BuildButton>();
        Assert.Equal(("23", Color.green), (button.text1.text, button.text1.color));
        Assert.True(button.bttnAct.activeSelf);

        // Emptying slot 2 leaves only slot 1's 3 of item 1, too few for a floor, so canBuild turns
        // off, the phantom goes red and the button shows 3 in red.
        Play.Set(m.playerSlots[2], 0, 0);
        game.Frames(0.2f);
        Assert.False(it.canBuild);
        Assert.True(it.buttonCantBuild.activeSelf);
        Assert.Equal((object)new Color(1, 0, 0, 0.39215f), planks.phantomScript.renderers[0].material.values["_Color"]);
        Assert.Equal(("3", Color.red), (button.text1.text, button.text1.color));
        Assert.True(button.bttnDea.activeSelf);
    }

    [Fact]
    public void BuildingAFloorUsesTheHammerTakesTheLowestStacksAndRecordsIt()
    {
        Start(12);
        float exp = game.scene.stats.currentExp;
        Aim(0, new Vector3(2, 0.15f, 0));
        Press("Build", new Vector3(2, 0.15f, 0));

        Assert.Equal(2, m.floorsT.Count);
        var built = m.floorsT[1];
        Vector3 spot = floor.TransformPoint(new Vector3(2, 0, 0));
        Assert.Equal("Floor(Clone)", built.name);
        Assert.Null(built.parent);
        Near(new Vector3(spot.x, 1, spot.z), built.position);
        // The new floor's yaw is 25; the stairs and station below are read against it: a 90 turn
        // gives 115 and a 45 turn back gives 340.
        Assert.Equal(25f, built.eulerAngles.y, 3);
        Assert.Equal(new[] { 0, 1 }, m.floorsIds);
        Assert.Equal(1, built.GetComponent<Floor>().id);
        Assert.Equal(94, m.playerSlots[12].propCond[0]);
        // The floor used 4 of item 1 and 2 of item 10: all 3 in slot 1 went before 1 from slot 2's
        // 20, leaving 19, and slot 3 went from 10 to 8.
        Assert.Equal((0, 19, 8), (m.playerSlots[1].quantity[0], m.playerSlots[2].quantity[0], m.playerSlots[3].quantity[0]));
        Assert.Equal(exp + 100, game.scene.stats.currentExp);
        // TutorialManager.floor is static and outlives this test, which sets it to true once the
        // check is done.
        Assert.False(TutorialManager.floor);
        Assert.True(floor.GetComponent<WaveObjectMover>().enabled);
        TutorialManager.floor = true;
    }

    [Fact]
    public void AWallTakesATorchAndTheAxeChopsBothOff()
    {
        Start(12);
        Aim(1, new Vector3(1, 0.15f, 0));
        Press("Build", new Vector3(1, 0.15f, 0));
        var wall = m.wallsT.Single();
        // A wall is parented to the floor it stands on, and wallsPids records that floor's index,
        // 0.
        Assert.Equal((floor, 0), (wall.parent, m.wallsPids.Single()));

        var torchSpot = new Vector3(-0.1f, 1.5f, -0.5f);
        Aim(13, torchSpot, wall);
        // Aiming the torch phantom at the wall turns the floor's WaveObjectMover off; after the
        // floor build above it was on.
        Assert.False(floor.GetComponent<WaveObjectMover>().enabled);
        Press("Build", torchSpot, wall);
        var wtc = wall.GetComponent<WallTorchController>();
        // Piece 13 put one torch on the wall, hasTorches 1, with a 300 s timer, on the right since
        // torchRight shows.
        Assert.Equal((1, 300f), (wtc.hasTorches, wtc.timerR));
        Assert.True(wtc.torchRight.activeSelf);

        it.BuildOff();
        Hold(13);
        // Hold swapped the hammer for the axe at condition 100; index -1 only aims the camera at
        // the torch.
        Aim(-1, new Vector3(-0.3f, 1.5f, -0.5f), wall);
        Assert.True(it.buttonChop.activeSelf);
        Press("Chop", new Vector3(-0.3f, 1.5f, -0.5f), wall);
        Assert.Equal(0, wtc.hasTorches);
        // The second chop, aimed low on the wall, removes the wall itself now that its torch is
        // gone, and both wall lists empty.
        Press("Chop", new Vector3(0, 1, 0.7f), wall);
        Assert.Empty(m.wallsT);
        Assert.Empty(m.wallsPids);
        // Hold reset the axe to 100, so 94 is the wear of these two chops.
        Assert.Equal(94, m.playerSlots[12].propCond[0]);
    }

    [Fact]
    public void StairsTurnBy90AndStationsBy45()
    {
        Start(12);
        var middle = new Vector3(0.3f, 0.15f, 0.3f);
        // Piece 3 lands in stairsT; RotRight turns it by 90: 25 + 90 = 115.
        Aim(3, middle);
        Press("RotRight", middle);
        Press("Build", middle);
        Assert.Equal(115f, m.stairsT.Single().eulerAngles.y, 2);
        Assert.Equal((1, 0), (m.stairsIds.Single(), m.stairsPids.Single()));

        Start(12); // a new raft, its middle free
        Play.Set(m.playerSlots[5], 2, 10);
        Aim(5, middle);
        // RotLeft turns the station, piece 5, by 45: 25 - 45 = -20, read back as 340.
        Press("RotLeft", middle);
        Press("Build", middle);
        var maker = m.watermakerT.Single();
        Assert.Equal(340f, maker.eulerAngles.y, 2);
        // The station's Trigger child turns with it, while the floor's own Spots5 trigger stays at
        // 0.
        Assert.Equal(maker.localEulerAngles.y, maker.Find("Trigger").localEulerAngles.y, 2);
        Assert.Equal(0f, floor.Find("BuildController/Spots5/Trigger").localEulerAngles.y, 2);
    }

    [Fact]
    public void ACeilingNeedsAWallUnderItAndFallsWithIt()
    {
        Start(12);
        var up = new Vector3(0.3f, 2.6f, 0.3f);
        // With no wall below, a ceiling 2.6 above the floor cannot be placed.
        Aim(4, up);
        Assert.False(it.canBuild);

        Aim(1, new Vector3(1, 0.15f, 0));
        Press("Build", new Vector3(1, 0.15f, 0));
        Aim(4, up);
        Assert.True(it.canBuild);
        Press("Build", up);
        var ceil = m.ceilsT.Single();
        Assert.Equal((floor, 0, "Ceil"), (ceil.parent, m.ceilsPids.Single(), ceil.tag));

        it.BuildOff();
        Hold(13);
        // Chopping the wall with the axe takes the ceiling it held; ceilsT and ceilsF are both
        // empty after 0.2 s.
        Press("Chop", new Vector3(0, 1, 0.7f), m.wallsT[0]);
        game.Frames(0.2f);
        Assert.Empty(m.wallsT);
        Assert.Empty(m.ceilsT);
        Assert.Empty(m.ceilsF);
    }

    [Fact]
    public void PlayersCheckSupportsTakesDownACeilingLeftStanding()
    {
        Start(12);
        Aim(1, new Vector3(1, 0.15f, 0));
        Press("Build", new Vector3(1, 0.15f, 0));
        Aim(4, new Vector3(0.3f, 2.6f, 0.3f));
        Press("Build", new Vector3(0.3f, 2.6f, 0.3f));
        Object.DestroyImmediate(m.wallsT[0].gameObject); // as the shark's bite takes what stood on a floor

        // DestroyImmediate left the ceiling standing with nothing under it; checkNow makes
        // CheckSupports check over the next frames, and the ceiling goes.
        it.GetComponent<CheckSupports>().checkNow = true;
        game.Frames(0.2f);
        Assert.Empty(m.ceilsT);
    }

    [Fact]
    public void ABedNeedsTwoFloorsAndNoWallBesideItAndNoFloorGoesOverThorns()
    {
        Start(12);
        // The player stands in the opposite corner, out of the bed's spot in the middle.
        it.transform.position = floor.TransformPoint(new Vector3(0.95f, 1, 0.95f));
        Play.Set(m.playerSlots[5], 2, 10);
        var middle = new Vector3(0.3f, 0.15f, 0.3f);
        // Piece 16, the bed, is refused on the raft's single floor.
        Aim(16, middle);
        Assert.False(it.canBuild);

        // A second floor at z -2 gives the bed its two floors.
        Aim(0, new Vector3(0, 0.15f, -2));
        Press("Build", new Vector3(0, 0.15f, -2));
        Aim(16, middle);
        Assert.True(it.canBuild);
        Press("Build", middle);
        var bed = m.bedsT.Single();
        // The bed sits at the floor's origin, not at the aimed point.
        Assert.Equal((floor, 0, Vector3.zero), (bed.parent, m.bedsPids.Single(), bed.localPosition));

        // A wall at z -1, beside the bed, is refused.
        Aim(1, new Vector3(0, 0.15f, -1));
        Assert.False(it.canBuild);

        // Piece 12 lands in spikesT under the floor; a floor at x -2, past the spikes at -1, is
        // then refused.
        Aim(12, new Vector3(-1, 0.15f, 0));
        Press("Build", new Vector3(-1, 0.15f, 0));
        Assert.Equal(floor, m.spikesT.Single().parent);
        Aim(0, new Vector3(-2, 0.15f, 0));
        Assert.False(it.canBuild);
    }

    [Fact]
    public void TheAxeChopsANetByItsWeb()
    {
        Start(12);
        var spot = new Vector3(1, 0.1f, 1);
        // Piece 15 builds the net at the floor's edge; the axe is later aimed at its child named
        // web.
        Aim(15, spot);
        Press("Build", spot);
        var web = m.netT.Single().Find("web");
        it.BuildOff();
        Hold(13);
        it.transform.position = floor.TransformPoint(new Vector3(0.5f, 1, 0));
        Aim(-1, new Vector3(-0.5f, 0, 0), web); // the web's raft-side half, over the net's trigger
        Assert.True(it.buttonChop.activeSelf);
        Press("Chop", new Vector3(-0.5f, 0, 0), web);
        Assert.Empty(m.netT);
    }
}
