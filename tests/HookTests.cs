/*
 * Drives a started game through console lines and frame steps to check the hook and the floating
 * debris. It covers the debris' props and wave height, its drift and respawn ahead of the raft,
 * the throw, catch and reel of the hook, taking debris into the save slots, and debris caught by a
 * net. Most tests start from Equipped, set debris at a fixed spot and aim at it with a look
 * command before pressing or holding. Results are read back from the scene's hook, debris, stats
 * and save slots, and several tests also require that no engine error was logged.
 */
using System;
using System.IO;
using System.Reflection;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HookTests
{
    // A new survival game with the hook (slot 12) taken in hand, as the hotbar cell's toggle does.
    static Host Equipped()
    {
        var game = Play.Start();
        // The lines run in this order: the tutorial is skipped and save slot 0 is started as a new
        // game before the menus swap, and the hotbar cell is set last.
        foreach (var line in new[] { "send TutorialManager TutorSkip", "send SAVE_MANAGER NewGame 0", "send Canvas GUI_MainMenu false",
            "send Canvas GUI_GameplayMenu true", "send SAVE_MANAGER CheckNewGame", "send Cell12 SetID_in_that_cell" })
            game.Run(line);
        game.Frames(0.5f);
        return game;
    }

    /// <summary>
    /// Checks a debris object from a plain start, with no Equipped setup, so no hook or inventory
    /// state is involved.
    /// </summary>
    [Fact]
    public void DebrisGetsItsPropsRidesTheWavesDriftsAndComesBackAhead()
    {
        var game = Play.Start();
        var d = game.scene.debris[0];

        // A fresh debris holds 5 to 8 in quantity entries 0 and 3, and at most 2 in entries 1 and
        // 5. The other entries aren't checked.
        Assert.InRange(d.quantity[0], 5, 8);
        Assert.InRange(d.quantity[1], 0, 2);
        Assert.InRange(d.quantity[3], 5, 8);
        Assert.InRange(d.quantity[5], 0, 2);

        Vector3 p = d.transform.position;
        // The expected height averages two sine waves one unit apart in x, shifted by the debris
        // speed and by ioTime times 4, and scaled by 0.2 times the wave multiplier. For example,
        // with speed 0 at x 0 and t 0, it is 1 + sin(-1)·w·0.5 − 0.025.
        float t = WeatherMaster.ioTime * 4, w = 0.2f * WeatherMaster.WaveHeightMultiplyer;
        float x = p.x + d.speed;
        Assert.Equal(1 + (Mathf.Sin(x - 1 + t) * w + Mathf.Sin(x + t) * w) * 0.5f - 0.025f, p.y, 3);

        // Frames(1) runs 30 frames here. Since the debris moves left by its speed each frame, x
        // falls by 30 times speed.
        game.Frames(1);
        Assert.Equal(p.x - 30 * d.speed, d.transform.position.x, 3);

        // Placed behind the raft at x -60, the debris must be ahead again after one step, between
        // x 74.9 and 150 and within 30 of z 0.
        d.transform.position = new Vector3(-60, 1, 5);
        game.Frames(Program.Step);
        Assert.InRange(d.transform.position.x, 74.9f, 150);
        Assert.InRange(d.transform.position.z, -30, 30);
    }

    [Fact]
    public void HookIsThrownCatchesDebrisPullsItToTheRaftAndComesBackToHand()
    {
        var game = Equipped();
        var s = game.scene;
        var hook = s.hook;
        var rb = hook.GetComponent<Rigidbody>();
        var d = s.debris[0];
        // The debris sits 8 units along +x and the view aims at it, so the throw goes toward +x,
        // as the velocity check expects.
        d.transform.position = new Vector3(8, 1, 0);
        game.Run("look Debris0");

        // A one-second hold fills the charge bar past 0.9 before the release.
        game.Run("down Hook");
        game.Frames(1);
        Assert.True(hook.fillBar.activeSelf);
        Assert.True(hook.fillBar.GetComponent<Image>().fillAmount > 0.9f);

        game.Run("release Hook");
        game.Frames(0.3f);
        Assert.Null(hook.transform.parent);
        Assert.True(rb.velocity.x > 5);
        // The throw sound is a private field of Hook, read by reflection through its name.
        // Renaming that field fails this test at run time, not at compile time.
        var sound = (EventInstance)typeof(Hook).GetField("FMODEventInstance_hook", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hook);
        sound.getPlaybackState(out PLAYBACK_STATE state);
        Assert.Equal(PLAYBACK_STATE.PLAYING, state);

        // One second after the release the hook has reached the debris. It is parented to it, the
        // debris is marked hooked, and the catch gives 20 exp.
        game.Frames(0.7f);
        Assert.True(d.hooked);
        Assert.Equal(d.transform, hook.transform.parent);
        Assert.Equal(20, s.stats.currentExp);

        // Holding again reels the debris from x 8 to under 6 within a second. While the line is
        // drawn it has three points, the first at the hook.
        game.Run("down Hook");
        game.Frames(1);
        Assert.True(d.transform.position.x < 6);
        Assert.Equal(3, hook.lr.positionCount);
        Assert.True(Vector3.Distance(hook.lr.positions[0], hook.transform.position) < 0.2f);

        // Two more seconds of reeling and a release free the debris and return the hook to the
        // hand. By then the hook's slot 12 has dropped to 78 condition.
        game.Frames(2);
        game.Run("release Hook");
        Assert.False(d.hooked);
        Assert.True(hook.inHand);
        Assert.Equal(hook.hand, hook.transform.parent);
        Assert.Equal(78, s.saveManager.playerSlots[12].propCond[0]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ADragOnTheHookButtonTurnsTheViewAndTheInventoryButtonOpensOnlyWithTheHookInHand()
    {
        var game = Equipped();
        var s = game.scene;
        var player = s.stats.transform;
        game.Run("send arms SetButtons"); // the hook's action button shows, as the clip's event does
        float y = player.eulerAngles.y;
        // A drag of 40 across over half a second that starts on the action button must turn the
        // player by more than 10 degrees. The same drag on the look pad must match that turn
        // within 6 degrees.
        game.Run("touch actionButton1 40 0 0.5");
        float turn = Mathf.DeltaAngle(y, player.eulerAngles.y);
        y = player.eulerAngles.y;
        game.Run("touch LookTouchPad 40 0 0.5");
        Assert.True(turn > 10);
        Assert.Equal(Mathf.DeltaAngle(y, player.eulerAngles.y), turn, 6f); // the pad's own end of drag stops it a frame sooner

        s.debris[0].transform.position = new Vector3(8, 1, 0);
        game.Run("look Debris0");
        // While the hook is out after a one-second hold, clicking the inventory button shows
        // nothing. After a three-second hold the hook is back in hand, and the click shows the
        // panel.
        game.Run("hold Hook 1");
        game.Frames(1);
        game.Run("click InventoryButton");
        Assert.DoesNotContain("Show", s.gui.InventoryPanel.triggers);
        game.Run("hold Hook 3");
        Assert.True(s.hook.inHand);
        game.Run("click InventoryButton");
        Assert.Contains("Show", s.gui.InventoryPanel.triggers);
    }

    [Fact]
    public void AShortPressKeepsTheHookInHandAndAWornOutHookIsPutAway()
    {
        var game = Equipped();
        var hook = game.scene.hook;

        // A press without a hold throws nothing: half a second later the hook is still parented to
        // the hand.
        game.Run("press Hook");
        game.Frames(0.5f);
        Assert.True(hook.inHand);
        Assert.Equal(hook.hand, hook.transform.parent);

        // With the hook slot's condition at 0, the next press deactivates the hook object.
        game.scene.saveManager.playerSlots[12].propCond[0] = 0;
        game.Run("press Hook");
        Assert.False(hook.gameObject.activeSelf);
    }

    [Fact]
    public void TakingDebrisStacksItsPropsGivesExpOnceAndRespawnsItAhead()
    {
        var game = Equipped();
        var s = game.scene;
        var slots = s.saveManager.playerSlots;
        // Slot 0 holds 45 of prop 1 with a limit of 50. Of the debris' 7, only 5 fit there, and
        // the other 2 go to slot 1, with the remaining props filling slots 2 to 4 in order.
        Play.Set(slots[0], 1, 45);
        slots[0].maxStack[0] = 50;
        var d = s.debris[0];
        d.quantity = new[] { 7, 2, 0, 6, 0, 1 };
        // At x 2.2 one step is enough for the take button, action button 0, to show.
        d.transform.position = new Vector3(2.2f, 1, 0);
        game.Run("look Debris0");
        game.Frames(Program.Step);
        Assert.True(s.hook.activeSlot.actionButtons[0].activeSelf);

        // Pressing Take fills the slots, gives 10 exp and sets the arms' Take bool. The debris
        // only moves on the CanTake event, which sends it past x 74, and TakeEnd turns the
        // first-person controller back on.
        game.Run("press Take");
        Assert.Equal((1, 50), (slots[0].propID[0], slots[0].quantity[0]));
        Assert.Equal((1, 2), (slots[1].propID[0], slots[1].quantity[0]));
        Assert.Equal((2, 2), (slots[2].propID[0], slots[2].quantity[0]));
        Assert.Equal((4, 6), (slots[3].propID[0], slots[3].quantity[0]));
        Assert.Equal((15, 1), (slots[4].propID[0], slots[4].quantity[0]));
        Assert.Equal(10, s.stats.currentExp);
        Assert.True(s.hook.armsAnim.GetBool("Take"));

        game.Run("send arms CanTake");
        Assert.True(d.transform.position.x > 74);
        game.Run("send arms TakeEnd");
        Assert.True(s.stats.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled);

        // Taking the respawned debris again adds more of prop 4 to slot 3 but no exp, keeping exp
        // at 10.
        d.transform.position = new Vector3(2.2f, 1, 0);
        game.Run("look Debris0");
        game.Run("press Take");
        Assert.Equal(4, slots[3].propID[0]);
        Assert.True(slots[3].quantity[0] > 6);
        Assert.Equal(10, s.stats.currentExp);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AFullInventoryRefusesTheDebrisAndWhatFindsNoRoomStaysOnIt()
    {
        var game = Equipped();
        var s = game.scene;
        // Every empty slot gets one of prop 37, so no slot is left empty.
        foreach (var slot in s.saveManager.playerSlots)
            if (slot.propID[0] == 0) Play.Set(slot, 37, 1);
        var d = s.debris[0];
        d.transform.position = new Vector3(2.2f, 1, 0);
        game.Run("look Debris0");

        // Console output is captured to find the refusal message, and the finally block puts back
        // the old writer even if the press throws.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { game.Run("press Take"); }
        finally { Console.SetOut(console); }

        // A refused take leaves the debris tagged Pickable and not being taken, and gives no exp.
        Assert.Contains("INVENTORY FULL!", log.ToString());
        Assert.Equal("Pickable", d.tag);
        Assert.False(d.taking);
        Assert.Equal(0, s.stats.currentExp);

        // Room for the planks alone: they are taken, the rest stays on the debris
        Play.Set(s.saveManager.playerSlots[0], 1, 20);
        // With 20 of 50 in slot 0, all 7 of prop 1 fit, making 27. The debris keeps its other
        // entries, stays Pickable and isn't respawned, so it stays near x 2.2.
        s.saveManager.playerSlots[0].maxStack[0] = 50;
        d.quantity = new[] { 7, 2, 0, 6, 0, 1 };
        game.Run("press Take");
        game.Run("send arms CanTake");
        Assert.Equal(27, s.saveManager.playerSlots[0].quantity[0]);
        Assert.Equal(new[] { 0, 2, 0, 6, 0, 1 }, d.quantity);
        Assert.Equal("Pickable", d.tag);
        Assert.True(d.transform.position.x < 3);
    }

    [Fact]
    public void NetHoldsOneDebrisTheNextSinksAndTakingItFreesTheNet()
    {
        var game = Equipped();
        var s = game.scene;
        // A net at the raft's edge: its web's trigger lies on the Interactions layer, which the pick ray passes through.
        var piece = UnityEngine.Object.Instantiate(s.saveManager.prefabs[15]);
        // The net piece is at x 2.5 and the debris at 3.8. Within three seconds the net holds it
        // at x 2.5, z 0.2.
        piece.transform.position = new Vector3(2.5f, 1, 0);
        var net = piece.GetComponentInChildren<ResourceNet>();
        var d = s.debris[0];
        d.transform.position = new Vector3(3.8f, 1, 0);

        game.Frames(3);
        Assert.True(net.gotProp);
        Assert.Same(d, net.propScript);
        Assert.True(d.atNet);
        Assert.Equal(2.5f, d.transform.position.x, 1);
        Assert.Equal(0.2f, d.transform.position.z, 1);

        // A second debris reaching the full net isn't caught. It starts sinking, below depth 0.9,
        // while the first debris stays put.
        var next = s.debris[1];
        next.transform.position = new Vector3(3.8f, 1, -0.3f);
        game.Frames(2);
        Assert.Same(d, net.propScript);
        Assert.False(next.atNet);
        Assert.True(next.goDown && next.depth < 0.9f);
        Assert.Equal(2.5f, d.transform.position.x, 1);

        // The player is moved beside the net so the look and the take reach the caught debris.
        // CanTake frees the net, clears the debris' link to it and respawns it ahead, from where
        // it drifts left more than 0.2 in a second.
        s.stats.transform.position = new Vector3(1, 2, 0);
        game.Run("look Debris0");
        game.Run("press Take");
        game.Run("send arms CanTake");
        Assert.False(net.gotProp);
        Assert.Null(d.netScript);
        Assert.True(d.transform.position.x > 74);
        float x = d.transform.position.x;
        game.Frames(1);
        Assert.True(d.transform.position.x < x - 0.2f);
        Assert.Empty(Engine.errors);

        // The one sunk under the full net drifts clear of the raft and comes up at one step a frame
        for (int i = 0; i < 900 && next.onRaft; i++) game.Frames(Program.Step);
        // The loop above is capped at 900 steps. The rise of 0.075 over the next second is checked
        // within 0.003.
        float depth = next.depth;
        game.Frames(1);
        Assert.Equal(30 * 0.0025f, next.depth - depth, 0.003f); // 30 frames
    }

    // At a phone's 60 frames a second (a fixed step or none between two frames) the waves lift the caught debris between
    // each two steps of its way to the net; taken from the net, it drifts on and is not pulled back to it.
    [Fact]
    public void AtSixtyFramesASecondDebrisTakenFromTheNetIsNotPulledBack()
    {
        var game = Play.Start();
        var s = game.scene;
        UnityEngine.Object.Instantiate(s.saveManager.prefabs[15]).transform.position = new Vector3(2.5f, 1, 0);
        var d = s.debris[0];
        d.transform.position = new Vector3(3.8f, 1, 0);
        // Runs up to 300 frames of 1/60 s until the debris is at the net at exactly x 2.5. Six
        // more frames then let the waves act on it there.
        for (int i = 0; i < 300 && !(d.atNet && d.transform.position.x == 2.5f); i++) Engine.Frame(1 / 60f);
        for (int i = 0; i < 6; i++) Engine.Frame(1 / 60f);
        Assert.Equal(0.2f, d.transform.position.z, 3); // at the net
        d.Activate(); // taken a moment later, as the arms' CanTake does
        var p = d.transform.position;
        // Over the next second its z must not change at all, because any pull back toward the net
        // would move it.
        for (int i = 0; i < 60; i++) Engine.Frame(1 / 60f);
        Assert.Equal(p.z, d.transform.position.z);
    }
}
