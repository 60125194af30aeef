/*
 * Exercises the shop pop-up end to end through a fresh Scene built per test and destroyed
 * afterwards. Diamond packs are checked against the player's balance, and real-money packs go
 * through IAPService, whose static PaymentProvider decides whether the store pays. The Buy helper
 * swaps a different offer into a slot before purchasing, so one test can cover several pack kinds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Service;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.UI;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so the static PaymentProvider swapped
/// in one test cannot race with another test.
/// </summary>
[Collection("Game")]
public class ShopTests : IDisposable
{
    Scene scene;
    SaleOffPopUpView shop;

    public ShopTests()
    {
        // Each test instance gets its own new temporary folder for persistent data.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid());
        scene = new Scene();
        shop = scene.OpenShop();
    }

    public void Dispose() => scene.Destroy();

    /// <summary>Fills the slot with another offer, as when the current one ends, and buys it.</summary>
    void Buy(SlotView slot, int offerID)
    {
        // Clearing both purchase counters stops earlier buys in the same test from counting
        // against the offer loaded next.
        scene.Player.OtherInfo.slot1BoughtTime = scene.Player.OtherInfo.slot2BoughtTime = 0;
        // First throws if no offer in the loaded data has this ID.
        slot.Init(Resources.Load<VariableShopOfferItem>(BattlePrefabName.VARIABLE_SHOP_OFFER_DATA).dataArray.First(e => e.ID == offerID));
        scene.Buy(slot);
    }

    [Fact]
    public void DiamondPackTakesItsPriceOnlyWhenAffordedAndOpensItsChests()
    {
        var slot = shop.previewView.slot1View;
        Assert.Equal("BigLegendaryChest", slot.data.TYPEOFPACK.ToString());
        Assert.Matches(@"^\d+D \d+H$", slot.timeRemainString);
        // The signal adds to the balance: 299 here plus 1 later gives 300, and 50 remain after the
        // pack is bought.
        scene.Signals.changeDiamondSignal.Dispatch(299);
        scene.Buy(slot);
        Assert.Equal((BigDouble)299, scene.Player.Detail.diamond);
        Assert.Equal(0, scene.Player.OtherInfo.slot1BoughtTime);
        // No chest is queued when the purchase is refused.
        Assert.Equal(0, scene.RunClosingChests(40).Count);

        scene.Signals.changeDiamondSignal.Dispatch(1);
        shop.detailView.btnBuy.SimulateClick();
        Assert.Equal((BigDouble)50, scene.Player.Detail.diamond);
        Assert.Equal("1/2 Available", shop.detailView.availableText.text);
        Assert.Equal(3, scene.RunClosingChests(40).Count);
        Assert.Equal(1, scene.Player.Detail.totalRareChestOpened);
        Assert.Equal(2, scene.Player.Detail.totalLegendaryChestOpened);
    }

    [Fact]
    public void MoneyPackGoesToTheStoreWhichAnswersUnpaid()
    {
        string failure = null;
        // Records the product and reason, so an unpaid store answer can be checked as a string.
        ServiceLocator.Get<IAPService>().OnPurchaseFailed += (product, reason) => failure = product + " " + reason;
        scene.Buy(shop.previewView.slot2View);
        Assert.Equal("rare_card_pack unpaid", failure);
        Assert.Equal(0, scene.Player.OtherInfo.slot2BoughtTime);
        Assert.Equal("2/2 Available", shop.detailView.availableText.text);
        Assert.Equal(0, ServiceLocator.Get<WeaponAndAbilityCollection>().All().Sum(e => e.Cards));
    }

    [Fact]
    public void EachKindOfPackGivesItsRewardWhenPaid()
    {
        // Makes every store payment succeed so that each pack's reward is granted.
        IAPService.PaymentProvider = product => true;
        try
        {
            var cards = ServiceLocator.Get<WeaponAndAbilityCollection>().All();
            Buy(shop.previewView.slot2View, 6);
            Assert.Equal(10, cards.Single(e => e.Name == "SeedsSpitter").Cards);
            Assert.Equal(1, scene.Player.OtherInfo.slot2BoughtTime);
            Assert.Equal("1/2 Available", shop.detailView.availableText.text);

            scene.Signals.changeDiamondSignal.Dispatch(300);
            // 300 diamonds are added before buying 7 and then 5, and the balance is 0 after those
            // two buys.
            Buy(shop.previewView.slot2View, 7);
            Assert.Equal(5, scene.Player.Detail.toolbox);
            Buy(shop.previewView.slot1View, 5);
            Assert.Equal((BigDouble)0, scene.Player.Detail.diamond);
            Assert.Equal(new[] { 1, 2, 3, 4 }, scene.Rooms[0].model.BluePrint.Data);
            Assert.True(scene.Rooms[0].model.IsAbleToBuildWithBluePrint);

            Buy(shop.previewView.slot1View, 4);
            Assert.Equal((BigDouble)600, scene.Player.Detail.diamond);
            Buy(shop.previewView.slot1View, 3);
            Assert.Equal((BigDouble)700, scene.Player.Detail.diamond);
            Assert.True(scene.Player.OtherInfo.boughtStarterPack);
            Assert.Equal(5, scene.RunClosingChests(40).Count);
        }
        finally
        {
            // Puts back the refusing provider so the other tests still get unpaid answers, even if
            // an assertion above fails.
            IAPService.PaymentProvider = product => false;
        }
    }
}
