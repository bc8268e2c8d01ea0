/*
 * Checks ShopController's pearls, packs, boosts, ad reward, creative unlock and paid purchases
 * through button clicks and direct calls on a started game. Count sums the quantity of one item id
 * over all player slots, so items stacked in several slots count together. Money, the creative
 * unlock and the boost expiry outlive a restart on the same folder, which several tests check by
 * starting again. Where the game waits on the Android activity or the store, the test calls the
 * success method itself.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The order matters: Take(8) below leaves out the two experience boosts at the end.
    /// </summary>
    static readonly string[] products = { "watter_pack", "fish_pack", "build_pack", "inventory_pack", "wood_pack", "straw_pack", "metal_pack", "random_pack", "exp_boost_2", "exp_boost_5" };

    static void Click(string productId) => GameObject.Find(productId).GetComponent<Button>().OnPointerClick(null);

    /// <summary>
    /// Adds quantity only from each slot's first entry.
    /// </summary>
    static int Count(Host game, int id) => game.scene.saveManager.playerSlots.Where(p => p.propID[0] == id).Sum(p => p.quantity[0]);

    [Fact]
    public void MoneyIsKeptAcrossStartsAndShownByEveryMoneyText()
    {
        string folder = Play.NewFolder();
        // Money set on the first start must come back on the second from the same folder.
        Play.Start(0, folder).scene.shop.money = 730;

        var shop = Play.Start(0, folder).scene.shop;

        Assert.Equal(730, shop.money);
        Assert.Equal(2, shop.moneyCounters.Length);
        Assert.All(shop.moneyCounters, t => Assert.Equal("730", t.text));
    }

    [Fact]
    public void CounterCountsUpAndDownBy600InStepsOf9()
    {
        var game = Play.Start();
        var counter = GameObject.Find("CashCounter").GetComponent<AddTextTest>();
        var text = counter.GetComponent<Text>();

        counter.add = true;
        game.Frames(0.5f);
        Assert.InRange(int.Parse(text.text), 9, 591);
        // Halfway through it shows a multiple of 9, at most 591.
        Assert.Equal(0, int.Parse(text.text) % 9);
        game.Frames(3);
        // 600 is not a multiple of 9 (66 steps reach 594), so the last step lands exactly on 600.
        Assert.Equal("600", text.text);
        counter.sub = true;
        game.Frames(3);

        Assert.Equal("0", text.text);
        Assert.Equal(new[] { "Add", "Norm", "Subtract", "Norm" }, counter.anim.triggers);
    }

    [Fact]
    public void PackButtonsShowTheirPriceAndAddThePackForItsPrice()
    {
        var game = Play.Start();
        var shop = game.scene.shop;
        foreach (string id in products)
            Assert.Equal(shop.GetPrice(id).ToString(), GameObject.Find(id).GetComponentInChildren<Text>().text);
        // The random pack gives 50 of one of these ids, and gained records which one.
        int[] randomIds = { 1, 2, 4, 10, 16, 18 };
        int[] before = randomIds.Select(id => Count(game, id)).ToArray();
        shop.money = 1000;

        Click("random_pack");
        int[] gained = randomIds.Select((id, i) => Count(game, id) - before[i]).ToArray();
        Click("watter_pack");
        Click("build_pack");
        Click("inventory_pack");
        game.Frames(0.1f);

        // Prices in click order: random 125, water 50, build 250, inventory 250.
        Assert.Equal(1000 - 125 - 50 - 250 - 250, shop.money);
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 50 }, gained.OrderBy(n => n));
        Assert.Equal(15, Count(game, 35));
        // Id 10 is randomIds[3], so its starting count and any random gain are taken off to leave
        // the pack's 20.
        Assert.Equal((5, 20, 5), (Count(game, 3), Count(game, 10) - before[3] - gained[3], Count(game, 6)));
        Assert.Equal((1, 1, 1), (Count(game, 19), Count(game, 13), Count(game, 12)));
    }

    [Fact]
    public void WithoutEnoughPearlsOrRoomNothingIsTaken()
    {
        var game = Play.Start();
        var shop = game.scene.shop;
        // 49 is below the cheapest price, 50, so every click must fail.
        shop.money = 49;
        foreach (string id in products) Click(id);
        Assert.Equal(49, shop.money);
        Assert.Equal(5, Count(game, 16));
        Assert.Equal(1, shop.GetExpirienceMultiplayer());

        // Every slot is filled with item 37, leaving no room for any pack.
        foreach (var slot in game.scene.saveManager.playerSlots) Play.Set(slot, 37, 1);
        shop.money = 1000;
        foreach (string id in products.Take(8)) Click(id);

        Assert.Equal(1000, shop.money);
        Assert.Equal(20, Count(game, 37));
    }

    [Fact]
    public void ExpBoostMultipliesExperienceFor24HoursOnly()
    {
        string folder = Play.NewFolder();
        var s = Play.Start(0, folder).scene;
        s.shop.money = 250;

        Click("exp_boost_5");
        s.stats.AddExp(2);

        Assert.Equal(0, s.shop.money);
        // Two experience points with the boost on come out as 50.
        Assert.Equal(50f, s.stats.currentExp);
        // The expiry stored in PlayerPrefs lies 24 hours (86400 s) ahead, in Unix seconds.
        Assert.InRange(PlayerPrefs.GetInt("expBoostExpired") - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 86390, 86400);
        Assert.Equal(5, Play.Start(0, folder).scene.shop.GetExpirienceMultiplayer());
        // the day is over: the stored expiry now lies behind the clock
        PlayerPrefs.SetInt("expBoostExpired", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1);
        Assert.Equal(1, Play.Start(0, folder).scene.shop.GetExpirienceMultiplayer());
    }

    [Fact]
    public void AdRewardIsTenPearlsWhenAdsAreOffAndOnlyAReportedAdPaysWhenOn()
    {
        var game = Play.Start();
        var shop = game.scene.shop;
        // With ads off, watching pays 10 pearls at once.
        shop.WatchAd();
        Assert.Equal(10, shop.money);

        shop.AdsIDPaySuccess("2");   // the activity turns ads on
        AndroidJavaObject.calls.Clear();
        shop.WatchAd();
        // With ads on, watching only calls GGinit and pays nothing until the activity reports
        // back.
        game.Frames(1);
        Assert.Equal(10, shop.money);
        Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith(".GGinit"));

        shop.GGSuccess("ok");        // the test acts as the activity reporting a watched ad
        Assert.Equal(20, shop.money);
        ShopController.GGInt = "0";
    }

    [Fact]
    public void CreativeModeIsUnlockedForGoodFor400Pearls()
    {
        string folder = Play.NewFolder();
        var game = Play.Start(0, folder);
        var shop = game.scene.shop;
        shop.money = 399;

        // At 399, one short of the 400 price, the shop animator and the popup are shown but
        // nothing unlocks.
        shop.ShowPopupUnlockCreativeMode();
        shop.UnlockCreativeMode();
        game.Frames(0.1f);
        Assert.Contains("Show", shop.popupCreativeMode.triggers);
        Assert.Contains("Show", shop.shopAnimator.triggers);
        Assert.Equal((false, 399), (game.scene.saveManager.creativeToggle, shop.money));

        shop.money = 500;
        shop.UnlockCreativeMode();
        game.Frames(0.1f);
        // From 500, 400 is taken and creative mode unlocks.
        Assert.Equal((true, 100), (game.scene.saveManager.creativeToggle, game.scene.shop.money));

        game = Play.Start(0, folder);
        game.scene.shop.ShowPopupUnlockCreativeMode();
        game.Frames(0.1f);
        // After a restart creative mode stays unlocked and the popup is not shown again.
        Assert.Equal((true, 100), (game.scene.saveManager.creativeToggle, game.scene.shop.money));
        Assert.Empty(game.scene.shop.popupCreativeMode.triggers);
    }

    [Fact]
    public void PearlsBoughtForMoneyComeOnlyFromTheStoresCallback()
    {
        var game = Play.Start();
        var s = game.scene;
        AndroidJavaObject.calls.Clear();

        s.gui.androidPay("pearl_3");
        game.Frames(1);
        Assert.Equal(0, s.shop.money);
        Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith(".ShowMoreGameView"));
        // Buying with real money only calls the activity; pearl_3 is not in the IAP catalog and
        // adds no pearls.
        Assert.False(IAPButton.IAPButtonStoreManager.Instance.HasProductInCatalog("pearl_3"));

        s.shop.PaySuccess("pearl_3");       // the test acts as the store's callback
        s.shop.CheckPaySuccess("pearl_1");  // and as its report of a missed order
        s.shop.PaySuccess("other");
        // Only the two known products pay, 580 together; the unknown id adds nothing and logs no
        // error.
        Assert.Equal(580, s.shop.money);
        Assert.Empty(Engine.errors);
    }
}
