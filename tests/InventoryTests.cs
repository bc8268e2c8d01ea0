/*
 * Checks the inventory cells, hotbar, item wear, drag and drop, menu panels, crafting, and build
 * toggles of a started game. Each test writes save slots directly, then drives the UI through
 * console lines or calls on scene objects. Set writes a slot's first id and quantity through
 * Play.Set, then its condition and stack limit, and Icon reads a cell's item image. Panels are
 * checked through the list of animator triggers each one records, so the order and count of Show
 * and Hide calls matter. Some tests clear the shared AppMetrica or Android call lists so that only
 * their own calls are seen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    static void Set(Pickable slot, int id, int quantity, int cond, int maxStack)
    {
        Play.Set(slot, id, quantity);
        slot.propCond[0] = cond;
        slot.maxStack[0] = maxStack;
    }

    static Image Icon(MyId cell) => cell.my_item.GetComponent<Image>();

    [Fact]
    public void CellsShowTheSavedItemsCountsAndConditionBars()
    {
        // Slots are written in one run and read in a second run on the same folder. The cells
        // therefore show what Quit saved, not what sat in memory.
        string folder = Play.NewFolder();
        var first = Play.Start(0, folder);
        var slots = first.scene.saveManager.playerSlots;
        Set(slots[0], 1, 7, 0, 20);
        Set(slots[13], 13, 1, 50, 1);
        Set(slots[14], 19, 1, 20, 1);
        first.Quit();

        var s = Play.Start(0, folder).scene;
        var cells = s.cells;

        // Cell 0 shows sprite item1 with a visible counter of 7. An empty cell hides its icon, and
        // a single item hides its counter.
        Assert.Equal(("item1", true, "7"), (Icon(cells[0]).sprite.name, cells[0].my_counter.activeSelf, cells[0].my_counter.GetComponent<Text>().text));
        Assert.False(Icon(cells[1]).enabled);
        Assert.False(cells[13].my_counter.activeSelf);
        // The bar fill is condition over 100. A full bar is green, 50 gives 0.5 in amber, and 20
        // gives 0.2 in red.
        Assert.Equal((1f, new Color(0f, 1f, 0f, 0.55f)), (cells[12].health.fillAmount, cells[12].health.color));
        Assert.Equal((0.5f, new Color(1f, 0.75f, 0f, 0.85f)), (cells[13].health.fillAmount, cells[13].health.color));
        Assert.Equal((0.2f, new Color(0.72f, 0f, 0f, 0.75f)), (cells[14].health.fillAmount, cells[14].health.color));
        // The Inventory component's slots show the same counts, with an empty string for an empty
        // slot.
        var texts = Object.FindObjectsOfType<Inventory>()[0].slots.Select(ui => ui.slotQuantity.text).ToArray();
        Assert.Equal(new[] { "7", "" }, texts.Take(2));
        Assert.Equal("1", texts[12]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheSelectedHotbarItemIsHeldWithItsButtonAndInfoPanel()
    {
        var game = Play.Start();
        var s = game.scene;
        var a = s.activeItem;
        // Maps each item id to the triggers its info panel animator records, so Show and Hide can
        // be checked per item.
        var info = s.gui.ItemInfo_Panel.inventory_items.ToDictionary(p => p.my_id, p => p.InfoPanel_anim.triggers);
        Set(s.saveManager.playerSlots[13], 12, 1, 100, 1);
        Set(s.saveManager.playerSlots[14], 19, 1, 100, 1);
        game.Frames(0.1f);

        // Turning on cell 13, which holds item 12, sets the Hook bool. SetButtons then shows
        // action button 2, and the item's info panel receives Show.
        game.Run("toggle Cell13 on");
        game.Run("send arms SetButtons");
        Assert.True(a.items[1].activeSelf);
        Assert.True(a.anim.GetBool("Hook"));
        Assert.True(a.actionButtons[2].activeSelf);
        Assert.Equal(new[] { "Show" }, info[12]);

        // Another cell: the hammer is put away, and the end of that clip brings out the spear.
        game.Run("toggle Cell14 on");
        // Switching cells clears the Hook bool and action button 2 at once, before any new item is
        // shown.
        Assert.False(a.actionButtons[2].activeSelf);
        Assert.False(a.anim.GetBool("Hook"));
        // Only after EnableItem and SetButtons is item object 3 the only active one of the first
        // five, with the Spear bool and action button 7. By then item 12's panel has received Hide
        // and item 19's panel Show.
        game.Run("send arms EnableItem");
        game.Run("send arms SetButtons");
        Assert.Equal(new[] { false, false, false, true, false }, a.items.Take(5).Select(i => i.activeSelf));
        Assert.True(a.anim.GetBool("Spear"));
        Assert.True(a.actionButtons[7].activeSelf);
        Assert.Equal(new[] { "Show", "Hide" }, info[12]);
        Assert.Equal(new[] { "Show" }, info[19]);

        // Turning the cell off hides item 19's panel.
        game.Run("toggle Cell14 off");
        Assert.Equal(new[] { "Show", "Hide" }, info[19]);
    }

    [Fact]
    public void UsingAnItemWearsItAndABrokenOneLeavesTheHand()
    {
        var game = Play.Start();
        var s = game.scene;
        var a = s.activeItem;
        var slot = s.saveManager.playerSlots[13];
        // Each DamageItem costs this item 4 condition: 10 becomes 6, shown as a 0.06 fill. The
        // next two uses take it to zero or below, which empties the slot.
        Set(slot, 19, 1, 10, 1);
        game.Run("toggle Cell13 on");

        a.DamageItem();
        Assert.Equal(6, slot.propCond[0]);
        Assert.Equal(0.06f, s.cells[13].health.fillAmount, 3);

        a.DamageItem();
        a.DamageItem();
        // A broken item zeroes id, quantity and condition, hides the held object, the Spear bool
        // and the cell icon, and doesn't show the hotbar.
        Assert.Equal((0, 0, 0), (slot.propID[0], slot.quantity[0], slot.propCond[0]));
        Assert.False(a.items[3].activeSelf);
        Assert.False(a.anim.GetBool("Spear"));
        Assert.False(Icon(s.cells[13]).enabled);
        Assert.DoesNotContain("Show", s.gui.BotFastInventoryPanel.triggers);

        // A broken rod brings the hotbar back.
        Set(slot, 34, 1, 5, 1);
        // At 5 condition one use breaks item 34, and this break does show the hotbar panel.
        a.DamageItem();
        Assert.Equal(0, slot.propID[0]);
        Assert.Contains("Show", s.gui.BotFastInventoryPanel.triggers);
    }

    [Fact]
    public void DraggingSwapsMergesAndDestroysAndSavesTheSlots()
    {
        var game = Play.Start();
        var slots = game.scene.saveManager.playerSlots;
        Set(slots[0], 1, 15, 0, 20);
        Set(slots[1], 1, 8, 0, 20);
        Set(slots[2], 4, 3, 0, 20);
        Set(slots[3], 13, 1, 30, 1);
        Set(slots[4], 13, 1, 90, 1);
        Set(slots[5], 10, 2, 0, 10);

        // Dragging onto the same prop merges up to the stack limit: 15 onto 8 with a limit of 20
        // leaves 20 in the target and 3 in the source.
        game.Run("drag Cell0 Cell1");
        Assert.Equal((1, 20), (slots[1].propID[0], slots[1].quantity[0]));
        Assert.Equal((1, 3), (slots[0].propID[0], slots[0].quantity[0]));
        // Dragging onto a different prop swaps the two slots whole.
        game.Run("drag Cell1 Cell2");
        Assert.Equal((4, 3, 1, 20), (slots[1].propID[0], slots[1].quantity[0], slots[2].propID[0], slots[2].quantity[0]));
        // Two single items of the same id with a limit of 1 swap instead of merging, so conditions
        // 30 and 90 trade places.
        game.Run("drag Cell3 Cell4");
        Assert.Equal((90, 30), (slots[3].propCond[0], slots[4].propCond[0]));
        // The drags are saved straight away: the ES2 lists hold the first six slots' ids and
        // quantities in slot order.
        Assert.Equal(new[] { 1, 4, 1, 13, 13, 10 }, ES2.LoadList<int>("SlotsPropID").Take(6));
        Assert.Equal(new[] { 3, 3, 20, 1, 1, 2 }, ES2.LoadList<int>("SlotsPropQuant").Take(6));

        // Dropping on the destroy zone empties the slot and hides the drag icon.
        game.Run("drag Cell5 ItemDestroyZone");
        Assert.Equal((0, 0), (slots[5].propID[0], slots[5].quantity[0]));
        Assert.False(GameObject.Find("Canvas").transform.Find("DragIcon").gameObject.activeSelf);

        // Dragging from an empty cell does nothing.
        game.Run("drag Cell5 Cell0");
        // Slot 0 keeps its 3 of prop 1 after the drag from the now-empty cell 5.
        Assert.Equal((1, 3), (slots[0].propID[0], slots[0].quantity[0]));
    }

    [Fact]
    public void PanelsShowAndHideWithTheHotbar()
    {
        // The Android call log is cleared first, so the last check sees only calls made here.
        AndroidJavaObject.calls.Clear();
        var game = Play.Start();
        var g = game.scene.gui;
        g.GUI_MainMenu(false);
        g.GUI_GameplayMenu(true);
        Assert.Equal(new[] { "Show" }, g.GameplayMainFrame.triggers);
        Assert.Equal(new[] { "Show" }, g.BotFastInventoryPanel.triggers);

        // Cell 3's toggle is on before the inventory opens, so the check after closing shows that
        // closing turns it off.
        game.scene.cells[3].my_toggle.isOn = true;
        // Opening twice records one Show, so opening a panel that is already shown adds no
        // trigger.
        g.GUI_InventoryMenu(true);
        g.GUI_InventoryMenu(true);
        Assert.True(g.FastInventoryPanel_in_inventory.activeSelf);
        g.GUI_InventoryMenu(false);
        Assert.Equal(new[] { "Show", "Hide" }, g.InventoryPanel.triggers);
        Assert.False(g.FastInventoryPanel_in_inventory.activeSelf);
        Assert.False(game.scene.cells[3].my_toggle.isOn);

        g.GUI_CraftMenu(true);
        g.GUI_CraftMenu(false);
        g.GUI_BuildMenu(true);
        g.GUI_BuildMenu(false);
        Assert.Equal(new[] { "Show", "Hide" }, g.CraftingPanel.triggers);
        Assert.Equal(new[] { "Show", "Hide" }, g.BuildPanel.triggers);
        // The inventory, craft and build menus each add a Show and a Hide to the black screen.
        // Only the craft and build menus hide the hotbar and show it again on close.
        Assert.Equal(new[] { "Show", "Hide", "Show", "Hide", "Show" }, g.BotFastInventoryPanel.triggers);
        Assert.Equal(new[] { "Show", "Hide", "Show", "Hide", "Show", "Hide" }, g.BlackScreen.triggers);

        // The chest swaps the in-game hotbar for the one in the chest panel, and swaps back on
        // close.
        g.GUI_ChestInventory(true);
        Assert.Equal((false, true), (g.FastInventoryPanel_ingame.activeSelf, g.FastInventoryPanel_in_chest.activeSelf));
        g.GUI_ChestInventory(false);
        Assert.Equal((true, false), (g.FastInventoryPanel_ingame.activeSelf, g.FastInventoryPanel_in_chest.activeSelf));
        Assert.Equal(new[] { "Show", "Hide" }, g.chest_inventory.triggers);

        // Repeated opens or closes record each change once, so the settings panel and the new-game
        // prompt each end with one Show and one Hide.
        g.GUI_SettingsPanel(true);
        g.GUI_SettingsPanel(true);
        g.GUI_SettingsPanel(false);
        g.GUI_NewGameAcceptPanel(true);
        g.GUI_NewGameAcceptPanel(false);
        g.GUI_NewGameAcceptPanel(false);
        g.GUI_GameplayMenu(false);
        Assert.Equal(new[] { "Show", "Hide" }, g.settingPanel.triggers);
        Assert.Equal(new[] { "Show", "Hide" }, g.newGameAcceptPanel.triggers);
        Assert.Equal(new[] { "Show", "Hide" }, g.GameplayMainFrame.triggers);
        Assert.Equal("Hide", g.BotFastInventoryPanel.triggers.Last());
        Assert.DoesNotContain(AndroidJavaObject.calls, c => c.EndsWith("GGinit"));
    }

    [Fact]
    public void CraftingTakesTheLowestStacksAndGivesTheResultExpAndAReport()
    {
        // The event list is cleared before and after the test, so other tests see only their own
        // events.
        AppMetrica.events.Clear();
        var game = Play.Start();
        var s = game.scene;
        var slots = s.saveManager.playerSlots;
        // Prop 1 is split between slot 0 with 3 and slot 3 with 1, and the lowest stack is taken
        // first. The first craft therefore empties slot 3 and leaves slot 0 at 3.
        Set(slots[0], 1, 3, 0, 20);
        Set(slots[1], 4, 5, 0, 20);
        Set(slots[3], 1, 1, 0, 20);
        var button = GameObject.Find("CraftInfo10").GetComponent<CraftButton>();
        float exp = s.stats.currentExp;

        // The button shows the held totals, 4 of prop 1 and 5 of prop 4, in green while both are
        // enough.
        game.Run("toggle Craft5 on");
        Assert.Equal(("4", Color.green, "5", Color.green), (button.text1.text, button.text1.color, button.text2.text, button.text2.color));
        Assert.False(button.bttnDea.activeSelf);

        game.Run("click CraftRopeButton");
        // The result, id 10, goes to the first empty slot, slot 2, with its own limit of 10.
        Assert.Equal((10, 1, 10), (slots[2].propID[0], slots[2].quantity[0], slots[2].maxStack[0]));
        Assert.Equal(0, slots[3].propID[0]);
        Assert.Equal(3, slots[0].quantity[0]);
        // Each craft takes one of prop 1 and two of prop 4, so slot 1 goes 5, 3, 1. With 1 left
        // the count turns red and the inactive button shows. The two crafts give 100 exp and two
        // Rope events.
        game.Run("click CraftRopeButton");
        Assert.Equal((10, 2), (slots[2].propID[0], slots[2].quantity[0]));
        Assert.Equal((2, 1), (slots[0].quantity[0], slots[1].quantity[0]));
        Assert.Equal(("1", Color.red), (button.text2.text, button.text2.color));
        Assert.Equal((false, true), (button.bttnAct.activeSelf, button.bttnDea.activeSelf));
        Assert.Equal(exp + 100, s.stats.currentExp);
        Assert.Equal(new[] { "Crafts:Rope", "Crafts:Rope" }, AppMetrica.events.Select(e => e.Key + ":" + e.Value.Keys.Single()));
        AppMetrica.events.Clear();
    }

    [Fact]
    public void CraftingNeedsRoomAndWearsAnAxeUsedAsATool()
    {
        var game = Play.Start();
        var slots = game.scene.saveManager.playerSlots;
        var rope = GameObject.Find("Craft5").GetComponent<Crafting>();
        var recipe = rope.GetComponent<Toggle>();
        // With every slot holding a full single item, no slot is empty. The rope button stays off
        // although slots 0 and 1 hold the ingredients.
        foreach (var slot in slots) Set(slot, 3, 1, 0, 1);
        Set(slots[0], 1, 1, 0, 20);
        Set(slots[1], 4, 2, 0, 20);
        recipe.isOn = true;
        Assert.False(rope.bttnAct);

        // An axe (13) as the first ingredient loses 5 condition and stays.
        Set(slots[5], 13, 1, 30, 1);
        // Slot 6 is emptied, and the recipe is replaced to need the axe and one of prop 1. Check
        // has to run again before the button reflects the change.
        Set(slots[6], 0, 0, 0, 0);
        rope.neededIds = new[] { 13, 1 };
        rope.neededQs = new[] { 1, 1 };
        rope.Check(recipe);
        Assert.True(rope.bttnAct);
        rope.Craft();
        // The one of prop 1 in slot 0 is used up, and the result, id 10, lands in slot 0 rather
        // than in the emptied slot 6.
        Assert.Equal((13, 25), (slots[5].propID[0], slots[5].propCond[0]));
        Assert.Equal((10, 1), (slots[0].propID[0], slots[0].quantity[0]));
        AppMetrica.events.Clear();
    }

    [Fact]
    public void TheBuildMenuBringsBackTheLastBuildToggle()
    {
        var s = Play.Start().scene;
        var enabler = s.gui.BuildPanel.GetComponent<BuildMenuToggleEnabler>();
        var toggles = enabler.toggles;
        // Remember stores which toggle is on. Disabling and re-enabling the panel turns that
        // toggle back on, even though it was switched off in between.
        toggles[3].isOn = true;
        enabler.Remember();
        toggles[3].isOn = false;

        enabler.gameObject.SetActive(false);
        enabler.gameObject.SetActive(true);

        Assert.True(toggles[3].isOn);
    }

    [Fact]
    public void ChoosingARecipeOrAPieceShowsItsInfoPanelOneAtATime()
    {
        var game = Play.Start();
        var s = game.scene;
        var info = s.gui.ItemInfo_Panel;
        var craft = info.crafting_items.ToDictionary(p => p.my_id, p => p.InfoPanel_anim.triggers);
        Set(s.saveManager.playerSlots[0], 1, 4, 0, 20);
        Set(s.saveManager.playerSlots[1], 4, 4, 0, 20);

        // Choosing a second recipe hides the first one's panel and shows the new one's, and the
        // stats' first craft toggle ends up off.
        game.Run("toggle Craft0 on");
        game.Run("toggle Craft5 on");
        Assert.Equal(new[] { "Show", "Hide" }, craft[12]);
        Assert.Equal(new[] { "Show" }, craft[10]);
        Assert.False(s.stats.craftToggles[0].isOn);
        foreach (var line in new[] { "click CraftRopeButton", "click CraftRopeButton", "toggle Craft0 on" })
            game.Run(line);
        Assert.True(GameObject.Find("CraftHammerButton").activeSelf);

        // A piece's panel, and the build panel reopened brings back the last piece chosen.
        var piece = GameObject.Find("Build3").GetComponent<MyId>();
        // Selecting a piece shows its building info panel. After its toggle is turned off,
        // reactivating the build panel turns it back on.
        game.Run("toggle Build3 on");
        Assert.Equal(new[] { "Show" }, info.building_items.Single(p => p.my_id == piece.id).InfoPanel_anim.triggers);
        game.Run("toggle Build3 off");
        s.gui.BuildPanel.gameObject.SetActive(false);
        s.gui.BuildPanel.gameObject.SetActive(true);
        Assert.True(piece.my_toggle.isOn);
        Assert.Empty(Engine.errors);
    }
}
