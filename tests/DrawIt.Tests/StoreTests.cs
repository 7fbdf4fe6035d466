/*
 * Exercises purchases around StoreManager and ProductManager. Buy, restore and price queries are
 * forwarded to the native helper and checked by counting its recorded calls. Receipts passed to
 * ApplyStoreReceipt decide what is granted: the VIP subscription unlocks the unicorn and saves
 * VipTime, the remove-ads receipt sets GameNotAds, and both close the banner. Soft-currency buys
 * go through the bank and mutation history.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assests.SDKManager.Scripts.Services.GameData;
using Assests.SDKManager.Scripts.Services.Store;
using Core.Utils;
using Evrario;
using Evrario.Market;
using LanneVik;
using UnityEngine;
using Xunit;
using Receipt = UnityEngine.Purchasing.Product;

public class StoreTests
{
    /// <summary>
    /// Looks the unicorn up by client id and asks the inventory whether the player owns it.
    /// </summary>
    static bool OwnsUnicorn() => InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItemWithClientID("UnicornCharacter"));

    [Fact]
    public void VipBuyAndRestoreGoToTheHelperAndUnpaidAnswersGrantNothing()
    {
        World.StartMainScene();
        World.Send("StartScreen", "OnCustomisePressed");
        World.Send("CustomiseCell", "OnCellPressed");
        // Only forwards the product id to the helper; with no receipt coming back, nothing is
        // granted and VipTime stays empty.
        World.Send("PopUpSubscription", "OnBuyPressed", "com.alvara.drawit_vip");
        StoreManager.Instance.Restore();
        EngineHost.Step();
        Assert.Equal(1, World.HelperCalls("Android_Billing", "com.alvara.drawit_vip"));
        Assert.Equal(1, World.HelperCalls("Android_Restore"));
        Assert.False(OwnsUnicorn());
        Assert.Equal("", SaveDataManager.GetString("VipTime", ""));
    }

    [Fact]
    public void PriceListIsParsedAndClearedByANewPriceRequest()
    {
        World.StartMainScene();
        // Reads the private price dictionary by reflection and keeps the reference, so later
        // messages are seen changing that same instance.
        var prices = (Dictionary<string, string>)typeof(StoreManager).GetField("StoreBillingDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StoreManager.Instance);
        // The message carries id,price pairs separated by "|", so "a,1|b,2" yields a to 1 and b to
        // 2.
        World.Send("UnityHelper", "OnStoreBillingPrice", "a,1|b,2");
        Assert.Equal(new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" }, prices);
        // Checking prices empties the dictionary and sends one Android_BillingPrice request.
        World.Send("UnityHelper", "OnStoreCheckBillingPrice", "");
        Assert.Empty(prices);
        Assert.Equal(1, World.HelperCalls("Android_BillingPrice"));
    }

    [Theory]
    [InlineData("com.alvara.drawit_vip")]
    public void SubscriptionReceiptUnlocksUnicornSavesVipTimeAndClosesBanner(string id)
    {
        World.StartMainScene();
        // A receipt with its flag false grants nothing; only the true receipt below unlocks the
        // unicorn.
        ProductManager.Instance.ApplyStoreReceipt(new Receipt(id, false));
        Assert.False(OwnsUnicorn());
        ProductManager.Instance.ApplyStoreReceipt(new Receipt(id, true));
        Assert.True(OwnsUnicorn());
        Assert.NotEmpty(ProductManager.Instance.VipTime);
        Assert.Equal(ProductManager.Instance.VipTime, SaveDataManager.GetString("VipTime", ""));
        Assert.Equal(1, World.HelperCalls("Android_CloseBannerAD"));
        // The subscription closes the banner but leaves GameNotAds unset.
        Assert.False(GameDataManager.GameNotAds);
    }

    [Fact]
    public void RemoveAdsReceiptSetsGameNotAdsOnly()
    {
        World.StartMainScene();
        ProductManager.Instance.ApplyStoreReceipt(new Receipt("com.alvara.drawit_remove_ads", true));
        Assert.True(GameDataManager.GameNotAds);
        Assert.False(OwnsUnicorn());
        Assert.Equal(1, World.HelperCalls("Android_CloseBannerAD"));
    }

    [Fact]
    public void UnLockUnicornCharacterGrantsIt()
    {
        World.StartMainScene();
        ProductManager.Instance.UnLockUnicornCharacter();
        Assert.True(OwnsUnicorn());
    }

    [Fact]
    public void SoftCurrencyBuyChargesOnlyWhenAffordable()
    {
        World.StartMainScene();
        // Uses the robot's side effects with a 50-coin cost, so affordability is under the test's
        // control.
        var robot = new Product { costs = new[] { new Product.Cost { relatedCode = "coin", value = 50 } }, sideEffects = ProductManager.Instance.GetProduct("drawit_product_robot").sideEffects };
        var results = new List<ProductManager.PurchaseResult>();
        Action<Product, ProductManager.PurchaseResult> done = (p, r) => results.Add(r);
        // 30 coins against a cost of 50: the first buy fails with CANNOT_AFFORD and grants no
        // robot.
        MutationHistoryManager.Instance.DoBankTransaction("coin", 30, "t");
        ProductManager.Instance.BuySoftCurrencyProduct(robot, done);
        Assert.Equal(0, MutationHistoryManager.Instance.GetInventoryMutation("drawit_character_robot"));
        MutationHistoryManager.Instance.DoBankTransaction("coin", 50, "t");
        ProductManager.Instance.BuySoftCurrencyProduct(robot, done);
        Assert.Equal(new[] { ProductManager.PurchaseResult.CANNOT_AFFORD, ProductManager.PurchaseResult.SUCCESS }, results);
        // Adding 50 makes 80; the successful buy takes 50, leaving 30, and records one robot.
        Assert.Equal(30, BankManager.Instance.GetCurrencyBalance("coin"));
        Assert.Equal(1, MutationHistoryManager.Instance.GetInventoryMutation("drawit_character_robot"));
    }

    [Fact]
    public void BuyProductSkipsProductsThatNeedAStoreReceipt()
    {
        World.StartMainScene();
        bool called = false;
        // The unicorn needs a store receipt, so BuyProduct neither grants it nor calls back.
        ProductManager.Instance.BuyProduct("drawit_product_unicorn", (p, r) => called = true);
        Assert.False(called);
        Assert.False(OwnsUnicorn());
    }
}
