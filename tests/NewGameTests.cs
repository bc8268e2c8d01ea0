using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameResetsTheWorldToTheSurvivalKit()
    {
        var game = Play.Start();
        var s = game.scene;
        var m = s.saveManager;
        // Dirty every part NewGame must reset: slots, days, health and level.
        Play.Set(m.playerSlots[0], 1, 7);
        Play.Set(m.playerSlots[12], 0, 0);
        s.weather.days = 9;
        s.stats.currentHealth = 0.3f;
        s.stats.lvl = 5;

        s.tutorial.TutorSkip();
        m.NewGame(0);
        game.Frames(0.1f);

        // Skipping the tutorial unlocks every build toggle.
        Assert.All(s.tutorial.buildToggles, t => Assert.True(t.interactable));

        Assert.Equal(0, m.playerSlots[0].propID[0]);
        // The survival kit: slot 12 holds id 11, and slots 15 and 16 hold 5 each of ids 16 and 35.
        Assert.Equal((11, 1), (m.playerSlots[12].propID[0], m.playerSlots[12].quantity[0]));
        Assert.Equal((16, 5), (m.playerSlots[15].propID[0], m.playerSlots[15].quantity[0]));
        Assert.Equal((35, 5), (m.playerSlots[16].propID[0], m.playerSlots[16].quantity[0]));
        Assert.Equal(0, s.weather.days);
        Assert.Equal(1, s.stats.lvl);
        Assert.True(s.stats.currentHealth > 0.99f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Raft"));
        Assert.False(TutorialManager.isTutor);
        Assert.True(m.shark.gameObject.activeSelf);
    }

    [Fact]
    public void CreativeNewGameGivesHammerAndAxe()
    {
        // Scene 1 is the creative game.
        var game = Play.Start(1);
        var m = game.scene.saveManager;

        m.NewGame(0);

        // The creative kit gives ids 12 and 13 in slots 12 and 13, and no stacks in slot 15.
        Assert.Equal(12, m.playerSlots[12].propID[0]);
        Assert.Equal(13, m.playerSlots[13].propID[0]);
        Assert.Equal(0, m.playerSlots[15].propID[0]);
    }

    [Fact]
    public void TutorialStartsLockedAndAdvancesWhenItsStageHolds()
    {
        var game = Play.Start();
        var t = game.scene.tutorial;

        // Starting the tutorial saves stage 1 and locks crafting.
        t.TutorStart();
        Assert.Equal(1, ES2.Load<int>("TutorStage"));
        Assert.All(t.craftToggles, toggle => Assert.False(toggle.interactable));

        ES2.Save(2, "TutorStage");
        // Check picks up the saved stage on the following frames.
        t.Check();
        game.Frames(1);
        Assert.Equal(2, TutorialManager.step);

        var slots = game.scene.saveManager.playerSlots;
        // Two planks and four of id 4 satisfy stage 2, and the tutorial moves on by itself.
        Play.Set(slots[0], 1, 2);
        Play.Set(slots[1], 4, 4);
        game.Frames(1);

        Assert.Equal(3, TutorialManager.step);
        Assert.Equal(3, ES2.Load<int>("TutorStage"));
        Assert.Contains("Show", t.pageAnims[3].triggers);
    }

    [Fact]
    public void TutorialCraftsOnTheMenuWaitsForTheInventoryAndStopsThePlayerAtTheShark()
    {
        var game = Play.Start();
        var s = game.scene;
        var slots = s.saveManager.playerSlots;
        foreach (var line in new[] { "send TutorialManager TutorStart", "send SAVE_MANAGER NewGame 0", "send SAVE_MANAGER CheckNewGame", "send TutorialManager Tutor_2" })
            game.Run(line);
        Play.Set(slots[0], 1, 4);
        Play.Set(slots[1], 4, 4);
        game.Frames(1);
        Assert.Equal(3, ES2.Load<int>("TutorStage"));
        Assert.All(s.tutorial.craftToggles, t => Assert.False(t.interactable)); // hammer, bucket, cup, rod, spear
        Assert.True(s.stats.craftToggles[5].interactable); // the rope is not the tutorial's to lock

        // Two ropes made from the menu complete stage 3 and unlock the hammer.
        foreach (var line in new[] { "send TutorialManager Tutor_3", "toggle Craft5 on", "click CraftRopeButton", "click CraftRopeButton", "wait 1" })
            game.Run(line);
        Assert.Equal(4, ES2.Load<int>("TutorStage"));
        Assert.True(s.tutorial.craftToggles[0].interactable);

        foreach (var line in new[] { "send TutorialManager Tutor_4", "toggle Craft0 on", "click CraftHammerButton", "wait 1" })
            game.Run(line);
        Assert.Equal(5, ES2.Load<int>("TutorStage"));
        Assert.Equal((12, 1, 100), (slots[0].propID[0], slots[0].quantity[0], slots[0].propCond[0]));
        // The hammer goes to slot 0 and the ropes move up, leaving slot 1 empty.
        Assert.Equal(new[] { 12, 0, 10 }, s.cells.Take(3).Select(c => c.id));
        var icon = s.cells[0].my_item.GetComponent<UnityEngine.UI.Image>();
        Assert.Equal((true, "item12"), (icon.enabled, icon.sprite.name));

        // stage 7: the hammer is not on the hotbar, so the tutorial waits for the inventory
        game.Run("send TutorialManager Tutor_7");
        // Stage 7's page waits until the inventory is open.
        game.Frames(1);
        Assert.DoesNotContain("Show", s.tutorial.pageAnims[9].triggers);
        game.Run("send Canvas GUI_InventoryMenu true");
        game.Frames(1);
        Assert.Contains("Show", s.tutorial.pageAnims[9].triggers);

        // the shark met within 25 m holds the player on page 41 until its OK
        game.Run("send TutorialManager SharkGreetings");
        // This spot is about 14 m from the origin, inside the tutorial's 25 m range.
        s.shark.transform.position = new Vector3(10, -0.13f, 10);
        game.Frames(0.5f);
        var fpc = s.stats.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        Assert.Contains("Show", s.tutorial.pageAnims[41].triggers);
        Assert.False(fpc.enabled);
        game.Run("send TutorialManager Tutor_22");
        Assert.True(fpc.enabled);
        Assert.Equal(23, ES2.Load<int>("TutorStage"));
        Assert.Empty(Engine.errors);
    }
}
