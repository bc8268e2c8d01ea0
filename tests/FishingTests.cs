/*
 * Plays the fishing rod through the host's commands: a new game is started, the rod is put in the
 * hand, the cast button is held and released, and frames run while the cork flies, lands, waits
 * for a bite and is reeled in. The rod, its cork and the cork's fish zone hold the state the tests
 * read: which buttons show, the zone colour, the rope length and slot contents. Until polls a
 * condition frame by frame, so timed steps such as a bite are awaited up to a limit instead of a
 * fixed delay.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class FishingTests
{
    // A new game (as example/newgame.txt starts it) with the rod (34) in the selected hotbar slot, taken into the hand.
    static Host RodInHand()
    {
        var game = Play.Start();
        // The four commands, in this order, start a new game and switch from the main menu to the
        // gameplay GUI before CheckNewGame runs.
        foreach (var line in new[] { "send SAVE_MANAGER NewGame 0", "send Canvas GUI_MainMenu false", "send Canvas GUI_GameplayMenu true", "send SAVE_MANAGER CheckNewGame" })
            game.Run(line);
        var slot = game.scene.saveManager.playerSlots[12];
        Play.Set(slot, 34, 1);
        slot.propCond[0] = 100;
        game.scene.saveManager.slotOne.GetComponent<MyId>().SetID_in_that_cell();
        game.Run("send arms EnableItem"); // the arms' clip puts the hook away and calls this
        game.Frames(0.5f);
        return game;
    }

    static void Cast(Host game)
    {
        game.Run("down FishingStart");
        // The start button is held 0.3 s before release; the 2 s after it give the cork time to
        // land.
        game.Frames(0.3f);
        game.Run("release FishingStart");
        game.Frames(2);
    }

    static bool Until(Host game, Func<bool> done, float seconds)
    {
        // Steps one Program.Step at a time until done is true or the seconds run out, at most
        // seconds / Program.Step frames; the final done() is returned, so false means the wait
        // timed out.
        for (float t = 0; t < seconds && !done(); t += Program.Step) game.Frames(Program.Step);
        return done();
    }

    static Pickable[] Slots(Host game) => game.scene.saveManager.playerSlots.ToArray();

    [Fact]
    public void CastBiteFightAndFinishCatchAFish()
    {
        var game = RodInHand();
        var rod = game.scene.rod;
        var cork = rod.corkScript;
        Assert.True(rod.bttnStart.activeInHierarchy);

        game.Run("down FishingStart");
        // Pressing start frees the cork from its parent, locks the inventory button and sends Hide
        // to the bottom quick inventory at once, before any frame runs.
        Assert.Null(cork.transform.parent);
        Assert.False(rod.invButton.interactable);
        Assert.Equal("Hide", game.scene.gui.BotFastInventoryPanel.triggers.Last());
        game.Frames(0.3f);
        game.Run("release FishingStart");
        Assert.True(cork.floating && rod.fishing);
        // While cast the rope joint lets out to 4.5; it is back at 0.5 once the catch is done.
        Assert.Equal(4.5f, rod.joint.maxDistance);
        Assert.True(rod.bttnStop.activeSelf);

        // the cork lands on the water by the blue zone: green, the camera turns to it and the wait for a bite starts
        Assert.True(Until(game, () => !rod.fzGO.activeSelf, 3));
        Assert.True(cork.rodRotator);
        Assert.Equal(Color.green, cork.fishZone.sr.color);
        float y = cork.transform.position.y;
        // The cork's height changes over 0.3 s, so it moves on the water rather than resting.
        game.Frames(0.3f);
        Assert.NotEqual(y, cork.transform.position.y);
        // A bite must come within 16 s in a blue zone; the red-zone test waits the same 16 s for
        // none.
        Assert.True(Until(game, () => cork.gotFish, 16));
        Assert.True(cork.splash.activeSelf);

        // the player works the rod left and right against the fish until the catch zone has closed on the cork
        float arms = rod.armsBase.localEulerAngles.y;
        // At most 100 rounds of 0.2 s, 20 s in all, alternating Mouse X between 1 and -1, stopping
        // as soon as the finish button shows.
        for (int i = 0; i < 100 && !rod.bttnFinish.activeSelf; i++)
        {
            CrossPlatformInputManager.SetAxis("Mouse X", i % 2 == 0 ? 1 : -1);
            game.Frames(0.2f);
        }
        // The axis is zeroed so later frames get no input.
        CrossPlatformInputManager.SetAxis("Mouse X", 0);
        Assert.True(cork.angryFish);
        Assert.NotEqual(arms, rod.armsBase.localEulerAngles.y);
        Assert.True(rod.bttnFinish.activeSelf);
        Assert.True(cork.catchZoneGo.transform.localScale.x <= 1.5f);

        game.Run("press FishingFinish");
        Assert.True(cork.fish_1.activeSelf);
        // Finishing wears the rod from 100 to 94; stopping, in the stop test, leaves it at 100.
        Assert.Equal(94, Slots(game)[12].propCond[0]);
        // TakeFish and TakeFishEnd are sent as the arms' clip would: the first swaps fish_1 for
        // fish_2, the second hides fish_2.
        game.Run("send arms TakeFish");
        Assert.True(!cork.fish_1.activeSelf && cork.fish_2.activeSelf);
        game.Run("send arms TakeFishEnd");
        Assert.False(cork.fish_2.activeSelf);

        game.Frames(2);
        // Two seconds on, the fish, item 15, is in slot 0 as one and is already saved under
        // SlotsPropID.
        Assert.Equal((15, 1), (Slots(game)[0].propID[0], Slots(game)[0].quantity[0]));
        Assert.Equal(15, ES2.LoadList<int>("SlotsPropID")[0]);
        Assert.Equal(0.5f, rod.joint.maxDistance);
        Assert.Equal(rod.corkParent, cork.transform.parent);
        Assert.False(rod.fishing || rod.bttnFinish.activeSelf);
        Assert.True(rod.bttnStart.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData(3.9f, "red")]
    [InlineData(4.1f, "blue")]
    public void ZoneMarkerIsRedWithin4mOfTheNearestRaftPiece(float distance, string color)
    {
        var game = RodInHand();
        var zone = game.scene.rod.corkScript.fishZone;
        var floor = game.scene.saveManager.floorsT[0];
        floor.GetComponent<WaveObjectMover>().enabled = false; // a raft piece that stays where it is put
        // The floor is put along x from the zone at the given distance: 3.9 gives red and 4.1 the
        // zone's blue, so the limit lies at 4.
        floor.position = zone.transform.position + new Vector3(distance, 0, 0);
        game.Frames(0.5f);
        Assert.Equal(color == "red" ? Color.red : zone.colorBlue, zone.sr.color);
    }

    [Theory]
    [InlineData(true, 0.8f, true)]
    [InlineData(true, 1.0f, false)]
    [InlineData(false, 0.5f, false)]
    public void CheckTurnsGreenOnlyForACorkWithin09OfABlueZone(bool blue, float distance, bool green)
    {
        var game = RodInHand();
        var zone = game.scene.rod.corkScript.fishZone;
        // The colour is set by hand and Check called with no frame, to test its rule alone: blue
        // and a cork 0.8 away turns green and sets lookToCork; 1.0 away, or a red zone even at
        // 0.5, gives red.
        zone.sr.color = blue ? zone.colorBlue : Color.red;
        zone.cork.position = zone.transform.position + new Vector3(0, 0, distance);
        zone.Check();
        Assert.Equal(green ? Color.green : Color.red, zone.sr.color);
        Assert.Equal(green, zone.fpsc.lookToCork);
    }

    [Fact]
    public void CorkLandingInARedZoneGetsNoBite()
    {
        var game = RodInHand();
        var rod = game.scene.rod;
        // A floor 3 from the zone makes it red before the cast.
        game.scene.saveManager.floorsT[0].position = rod.fzGO.transform.position + new Vector3(3, 0, 0);
        game.Frames(0.5f);
        Cast(game);
        Assert.True(rod.corkScript.rodRotator);
        Assert.False(Until(game, () => rod.corkScript.gotFish, 16));
        Assert.Equal(Color.red, rod.corkScript.fishZone.sr.color);
    }

    // The stop button, or its key F, which finishes nothing
    [Theory]
    [InlineData("press FishingStop")]
    [InlineData("key F")]
    public void StopPullsTheCorkBackWithoutAFish(string stop)
    {
        var game = RodInHand();
        var rod = game.scene.rod;
        Cast(game);
        game.Run(stop);
        Assert.False(rod.corkScript.fish_1.activeSelf);
        // Stopping unlocks the inventory button and sends Show to the quick inventory right away.
        Assert.True(rod.invButton.interactable);
        Assert.Equal("Show", game.scene.gui.BotFastInventoryPanel.triggers.Last());
        game.Frames(2);
        Assert.Equal(rod.corkParent, rod.corkTrans.parent);
        Assert.False(rod.fishing);
        Assert.DoesNotContain(Slots(game), s => s.propID[0] == 15);
        Assert.Equal(100, Slots(game)[12].propCond[0]);
    }

    [Fact]
    public void AddFishStacksUnderTenElseTakesAnEmptySlot()
    {
        var game = RodInHand();
        var slots = Slots(game);
        // Nine of item 15 in slot 3: one more fills it to ten; the next fish can't join it and
        // starts a stack of one in slot 0 with a max of 10.
        Play.Set(slots[3], 15, 9);
        var craft = game.scene.rod.craftScript;
        craft.AddFish();
        Assert.Equal(10, slots[3].quantity[0]);
        craft.AddFish();
        Assert.Equal(10, slots[3].quantity[0]);
        Assert.Equal((15, 1, 10), (slots[0].propID[0], slots[0].quantity[0], slots[0].maxStack[0]));
    }
}
