/*
 * Drives the survival loop through a started game. Stats drain over time, damage and empty stats
 * lower health, death and respawn switch screens, using held items changes stats and saved slots,
 * and experience unlocks level-gated toggles. Most tests begin from NewGame and put an item in
 * hand with Hand, then advance time with Frames or press a button through Run. Static switches
 * such as Interactions.isSitting, ShopController.GGInt and TutorialManager.isTutor are reset in
 * finally blocks so later tests start clean.
 */
using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests
{
    /// <summary>
    /// Skips the tutorial, starts a new game in slot 0 and swaps the main menu for the gameplay
    /// menu. The 0.1 s of frames lets the scene settle before a test reads any values.
    /// </summary>
    static Host NewGame()
    {
        var game = Play.Start();
        game.scene.tutorial.TutorSkip();
        game.scene.saveManager.NewGame(0);
        game.scene.gui.GUI_MainMenu(false);
        game.scene.gui.GUI_GameplayMenu(true);
        game.Frames(0.1f);
        return game;
    }

    /// <summary>
    /// Writes the item into the cell's slot, marks it selected and calls SetID_in_that_cell so the
    /// selection takes effect. It returns the Interactions on the stats object, whose buttons
    /// depend on the held item. Condition defaults to 100.
    /// </summary>
    static Interactions Hand(Host game, int slot, int id, int quantity, int cond = 100)
    {
        var cell = GameObject.Find("Cell" + slot).GetComponent<MyId>();
        Play.Set(cell.slot, id, quantity);
        cell.slot.propCond[0] = cond;
        cell.my_toggle.isOn = true;
        cell.SetID_in_that_cell();
        return game.scene.stats.GetComponent<Interactions>();
    }

    [Fact]
    public void StatsFallThornsHurtAndEmptyStatsKill()
    {
        var game = NewGame();
        var st = game.scene.stats;
        float food = st.currentFood, water = st.currentWater;
        game.Frames(2);
        // Food and water fall linearly at hungerSpeed and thirstSpeed per second, so two seconds
        // cost twice each rate.
        Assert.Equal(food - 2 * st.hungerSpeed, st.currentFood, 0.001f);
        Assert.Equal(water - 2 * st.thirstSpeed, st.currentWater, 0.001f);
        Assert.Equal(st.currentWater, st.waterBar.fillAmount);

        st.currentFood = 0.5f;
        st.currentWater = 0.4f;
        st.transform.position = GameObject.Find("Thorns").transform.position;
        game.Frames(0.5f);
        // Half a second on the thorns with food and water not empty leaves health at 0.9.
        Assert.Equal(0.9f, st.currentHealth, 0.001f);
        Assert.Equal(st.currentHealth, st.healthBar.fillAmount);

        st.currentFood = 0;
        game.Frames(0.5f);
        // With food at zero, health drops a further 0.005 in half a second. The blood overlay
        // alpha is 1 - (health - 0.1), which is 0.205 at 0.895.
        Assert.Equal(0.895f, st.currentHealth, 0.001f);
        Assert.True(st.dmgIndi.bloodObj.activeSelf && st.dmgIndi.vigneteObj.activeSelf);
        Assert.Equal(1 - (st.currentHealth - 0.1f), st.dmgIndi.blood.alpha, 0.002f);

        st.currentFood = 1;
        // Once food is full again, health climbs and the blood overlay switches off.
        game.Frames(1);
        Assert.True(st.currentHealth > 0.895f);
        Assert.False(st.dmgIndi.bloodObj.activeSelf);

        st.currentFood = st.currentWater = 0;
        st.currentHealth = 0.02f;
        game.Frames(0.5f);
        // With both food and water at zero, health falls from 0.02 to 0.01 in half a second. The
        // death screen shows only after another second, and it hides the fast inventory panel.
        Assert.Equal(0.01f, st.currentHealth, 0.001f);
        Assert.DoesNotContain("Show", game.scene.gui.deadScreen.triggers);
        game.Frames(1);
        Assert.Contains("Show", game.scene.gui.deadScreen.triggers);
        Assert.Equal("Hide", game.scene.gui.BotFastInventoryPanel.triggers.Last());
    }

    [Fact]
    public void RespawnButtonRestoresThePlayerAndARaft()
    {
        var game = NewGame();
        var s = game.scene;
        // The only raft floor is removed first, so the single floor and raft found afterwards must
        // come from the respawn.
        s.saveManager.RemoveBuildable(s.saveManager.floorsT[0].gameObject);
        s.stats.currentHealth = 0;
        s.stats.currentFood = 0.3f;
        s.stats.transform.position = new Vector3(5, 0, 5);
        game.Frames(0.1f);

        s.gui.deadScreen.transform.Find("Respawn").GetComponent<Button>().onClick.Invoke();
        game.Frames(0.1f);

        Assert.Equal("Hide", s.gui.deadScreen.triggers.Last());
        Assert.Equal("Show", s.gui.GameplayMainFrame.triggers.Last());
        // Respawn puts the player at (0, 2, 0) with health, food and water all near full.
        Assert.Equal(new Vector3(0, 2, 0), s.stats.transform.position);
        Assert.True(s.stats.currentHealth > 0.99f && s.stats.currentFood > 0.99f && s.stats.currentWater > 0.99f);
        Assert.Single(s.saveManager.floorsT);
        Assert.Single(GameObject.FindGameObjectsWithTag("Raft"));
    }

    [Fact]
    public void RespawnWithAdsOnWaitsForTheActivityThatNeverAnswers()
    {
        var game = NewGame();
        var s = game.scene;
        s.stats.currentHealth = s.stats.currentFood = s.stats.currentWater = 0;
        game.Frames(0.1f);
        AndroidJavaObject.calls.Clear();
        // GGInt set to "2" makes AfterDeath call GGinit on the current activity. Health stays at
        // or below zero and the death screen is not hidden while no answer comes.
        ShopController.GGInt = "2";
        try
        {
            s.saveManager.AfterDeath();
            game.Frames(1);
        }
        finally { ShopController.GGInt = "0"; }

        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.GGinit", AndroidJavaObject.calls);
        Assert.True(s.stats.currentHealth <= 0);
        Assert.DoesNotContain("Hide", s.gui.deadScreen.triggers);
    }

    [Fact]
    public void EatingFishFillsFoodCostsWaterAndSavesTheSlot()
    {
        var game = NewGame();
        var st = game.scene.stats;
        var inter = Hand(game, 15, 16, 5);
        st.currentFood = 0.5f;
        st.currentWater = 0.5f;
        // One Program.Step lets Interactions refresh the Eat button for the held item.
        game.Frames(Program.Step);
        Assert.True(inter.buttonEat.activeSelf);

        game.Run("press Eat");

        // Eating item 16 raises food by 0.2 and lowers water by 0.1. The quantity drops from 5 to
        // 4 both in memory and in the saved SlotsPropQuant list.
        Assert.Equal(0.7f, st.currentFood, 0.002f);
        Assert.Equal(0.4f, st.currentWater, 0.002f);
        Assert.Equal(4, game.scene.saveManager.playerSlots[15].quantity[0]);
        Assert.Equal(4, ES2.LoadList<int>("SlotsPropQuant")[15]);
    }

    [Fact]
    public void DrinksAndCoconutFollowTheirRules()
    {
        var game = NewGame();
        var st = game.scene.stats;
        var slot = game.scene.saveManager.playerSlots[13];
        var inter = Hand(game, 13, 31, 1, 50);
        st.currentWater = 0.96f;
        game.Frames(Program.Step);
        // At water 0.96 the Eat button stays hidden for item 31.
        Assert.False(inter.buttonEat.activeSelf);

        st.currentWater = 0.5f;
        game.Run("press Eat");
        Assert.Equal(0.75f, st.currentWater, 0.002f);
        // Drinking item 31 at condition 50 adds 0.25 water and turns the slot into item 30 at
        // condition 37. At condition 10 the slot is emptied to ID 0 and quantity 0 instead.
        Assert.Equal((30, 37), (slot.propID[0], slot.propCond[0]));

        Hand(game, 13, 31, 1, 10);
        game.Run("press Eat");
        Assert.Equal((0, 0), (slot.propID[0], slot.quantity[0]));

        Hand(game, 13, 37, 2);
        st.currentFood = st.currentWater = 0.5f;
        // Item 37 is used here while sitting and gives food +0.15 and water +0.2, taking one of
        // the two.
        Interactions.isSitting = true;
        try { game.Run("press Eat"); }
        finally { Interactions.isSitting = false; }
        Assert.Equal(0.65f, st.currentFood, 0.002f);
        Assert.Equal(0.7f, st.currentWater, 0.002f);
        Assert.Equal(1, slot.quantity[0]);
    }

    [Fact]
    public void ExperienceRaisesTheLevelAndUnlocksItsToggles()
    {
        var game = NewGame();
        var st = game.scene.stats;
        st.SetLvlTexts();
        Assert.False(st.craftToggles[0].interactable);
        Assert.All(st.buildToggles.Take(15), t => Assert.False(t.interactable));
        // The calls add 4 × 4 + 3 + 1 and reach level 1. The next AddExp(3) reaches level 2, plays
        // the "Full" animation and leaves currentExp at 20 toward 512.5.
        for (int i = 0; i < 4; i++) st.AddExp(4);
        st.AddExp(3);
        st.AddExp(1);
        Assert.Equal(1, st.lvl);

        st.AddExp(3);
        Assert.Equal(2, st.lvl);
        Assert.Contains("Full", st.anim.triggers);
        Assert.Equal(20f, st.currentExp, 0.01f);
        Assert.Equal(512.5f, st.expToLvl, 0.01f);
        Assert.True(st.craftToggles[0].interactable);
        Assert.False(st.craftTexts[0].activeSelf);

        // With a 3× multiplier, AddExp(2) moves currentExp from 20 to 50. While isTutor is set,
        // AddExp adds nothing.
        game.scene.shop.SetExpirienceMultiplayer(3, 3600);
        st.AddExp(2);
        Assert.Equal(50f, st.currentExp, 0.01f);
        TutorialManager.isTutor = true;
        try { st.AddExp(4); }
        finally { TutorialManager.isTutor = false; }
        Assert.Equal(50f, st.currentExp, 0.01f);
    }

    [Fact]
    public void CraftButtonLocksBelowItsLevel()
    {
        var game = NewGame();
        var go = new GameObject("CraftButton");
        // The button is built inactive so the Toggle, icon and TitleText exist before the
        // dependency component first runs on activation.
        go.SetActive(false);
        go.AddComponent<Toggle>();
        var icon = new GameObject("Icon").AddComponent<Image>();
        icon.transform.SetParent(go.transform);
        var text = new GameObject("TitleText").AddComponent<Text>();
        text.transform.SetParent(go.transform);
        var dep = go.AddComponent<CraftButtonLevelDependency>();
        dep.minLevel = 3;
        go.SetActive(true);
        game.Frames(0.1f);
        Assert.False(go.GetComponent<Toggle>().interactable);
        // Below minLevel 3 the toggle is locked, the icon's red channel is zero and the title
        // reads "Lvl. 3".
        Assert.Equal((0f, "Lvl. 3"), (icon.color.r, text.text));
        Assert.True(text.gameObject.activeSelf);

        game.scene.stats.lvl = 3;
        // Sync after the level change unlocks the toggle, whitens the icon and hides the level
        // text.
        dep.Sync();
        Assert.True(go.GetComponent<Toggle>().interactable);
        Assert.Equal(Color.white, icon.color);
        Assert.False(text.gameObject.activeSelf);
    }
}
