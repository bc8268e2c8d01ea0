/*
 * Checks what a first launch and a relaunch produce. A first Play.Start gives the starting slots,
 * one floating floor and a main menu with only the new-game option. A second start in the same
 * folder reads back stats written before Quit and offers continue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartGivesTheStartingKitARaftAndTheMainMenu()
    {
        var game = Play.Start();
        var s = game.scene;
        var slots = s.saveManager.playerSlots;

        // Each pair is the first prop ID and quantity of slots 12, 15 and 16, and the ES2 check
        // shows the slot list also reached the save.
        Assert.Equal((11, 1), (slots[12].propID[0], slots[12].quantity[0]));
        Assert.Equal((16, 5), (slots[15].propID[0], slots[15].quantity[0]));
        Assert.Equal((35, 5), (slots[16].propID[0], slots[16].quantity[0]));
        Assert.Equal(11, ES2.LoadList<int>("SlotsPropID")[12]);
        Assert.Single(s.saveManager.floorsT);
        Assert.Equal(1f, s.saveManager.floorsT[0].position.y, 0.15f); // riding the waves
        Assert.Contains("Show", s.gui.mainMenu.triggers);
        Assert.True(s.saveManager.newGameWOC.activeSelf);
        Assert.False(s.saveManager.continueBttn.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SecondStartOffersContinueWithTheSavedStats()
    {
        string folder = Play.NewFolder();
        var first = Play.Start(0, folder);
        first.scene.stats.currentHealth = 0.5f;
        first.scene.stats.currentFood = 0.25f;
        first.scene.stats.currentWater = 0.75f;
        first.scene.stats.lvl = 3;
        first.scene.weather.days = 4;
        // Quit has to come before the second Start, because the restarted scene is checked for
        // these values.
        first.Quit();

        var s = Play.Start(0, folder).scene;

        Assert.True(s.saveManager.continueBttn.activeSelf);
        Assert.True(s.saveManager.newGameWC.activeSelf);
        Assert.False(s.saveManager.newGameWOC.activeSelf);
        Assert.Equal(0.5f, s.stats.currentHealth, 0.02f);
        Assert.Equal(0.25f, s.stats.currentFood, 0.02f);
        Assert.Equal(0.75f, s.stats.currentWater, 0.02f);
        Assert.Equal(3, s.stats.lvl);
        Assert.Equal(4, s.weather.days);
        Assert.Single(s.saveManager.floorsT, t => t);
    }
}
