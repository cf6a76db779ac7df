/*
 * These tests drive the game through a text harness: taps are named buttons, and each returned
 * string is the resulting screen. The shared manager holds the coins and flags being checked. The
 * purchasing flag decides whether a purchase succeeds, and purchases fail until a test turns it
 * on. Each test checks where closing a result popup returns to.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Every assertion on coins and flags reads this shared manager.
    /// </summary>
    static GameManager gm => Game.gm;

    [Fact]
    public void StoreOpensFromHomePauseAndGameOverAndAPurchaseIsRefused()
    {
        var game = Game.Veteran();
        var screen = game.Do("tap OpenPopupStore");
        Assert.Contains("[Popup_Store]  buttons: ClosePopupStore BuyNoAds BuyDoubleCoin BuyCoinSmallPack BuyCoinLargePack", screen);
        Assert.Contains("noAdsPrice: $0.99  doubleCoinPrice: $0.99  SmallPackPrice: $0.99  LargePackPrice: $0.99", screen);
        // Purchasing approval is not on in this test, so the buy attempt fails.
        Assert.Contains("[Failure]", game.Do("tap BuyNoAds"));
        Assert.Contains("not paid", game.printed);
        Assert.Contains("[Popup_Store]", game.Do("tap ClosePopupFailure"));
        // The refused purchase changed nothing, so coins stay at 500 and ads stay on.
        Assert.StartsWith("HOME  best 0  coins 500  logo\n  buttons: Play OpenPopupSettings OpenPopupStore\n", game.Do("tap ClosePopupStore"));
        Assert.True(gm.showAds);

        game.Do("tap Play", "tap OpenPopupPause", "tap OpenPopupStore");
        Assert.Contains("[Pause]", game.Do("tap ClosePopupStore"));
        // Ending the game directly reaches game over, and declining the double-coins offer leaves
        // the game-over popup open for the store.
        gm.EndGame();
        game.Do("tap DoubleCoinsNo", "tap OpenPopupStore");
        Assert.Contains("[GameOver]", game.Do("tap ClosePopupStore"));
    }

    [Fact]
    public void ApprovedPurchasesAddCoinsSetFlagsAndRemoveTheAds()
    {
        var game = Game.Veteran(firstGame: false);
        game.Do("tap Play", "tap OpenPopupPause", "tap OpenPopupStore");
        // Approval must be on before the tap, or the buy fails as in the first test.
        UnityPurchasing.ApprovePurchases = true;
        Assert.Contains("[Success]", game.Do("tap BuyCoinSmallPack"));
        // The small pack adds 5000, so 500 becomes 5500.
        Assert.Contains("GAME  score 0  best 0  coins 5500", game.Do("tap ClosePopupSuccess"));
        Assert.Contains("[Popup_Store]", game.screen);
        game.Do("tap BuyCoinLargePack", "tap ClosePopupSuccess");
        // The large pack adds 35000, so 5500 becomes 40500.
        Assert.Equal(40500, gm.totalCoinCount);
        Assert.Equal("40500", gm.homeDisplay.totalCoinsValue.text);

        var screen = game.Do("tap BuyDoubleCoin", "tap ClosePopupSuccess");
        Assert.True(gm.doubleCoins);
        Assert.DoesNotContain("BuyDoubleCoin", screen);
        Assert.Contains("doubleCoinAcquired: Acquired", screen);

        screen = game.Do("tap BuyNoAds", "tap ClosePopupSuccess");
        Assert.False(gm.showAds);
        Assert.Equal("destroyed", AdManager.instance.bannerView.state);
        Assert.Contains("interstitial destroyed", game.printed);
        Assert.Contains("noAdsAcquired: Acquired", screen);

        // Relaunching checks that coins and both purchase flags persisted.
        game.Relaunch();
        Assert.Equal((40500, true, false), (gm.totalCoinCount, gm.doubleCoins, gm.showAds));
    }

    [Fact]
    public void CoinsBoughtFromNotEnoughCoinsReturnToTheGiftUnlock()
    {
        var game = Game.Board(0, 1);
        gm.giftBoxController.giftUnlockIsFree = false;
        gm.totalCoinCount = 0;
        game.Do("tap GiftBox");
        Assert.Contains("[NotEnoughCoins]", game.Do("tap BuyCoinToUnlockGift"));
        Assert.Contains("[Failure]", game.Do("tap BuyCoinSmallPack"));
        Assert.Contains("[NotEnoughCoins]", game.Do("tap ClosePopupFailure"));
        UnityPurchasing.ApprovePurchases = true;
        game.Do("tap BuyCoinLargePack");
        Assert.Contains("[UnlockGift]", game.Do("tap ClosePopupSuccess"));
        Assert.Contains("box lit", game.Do("tap BuyCoinToUnlockGift"));
        // The 35000 coins from the large pack minus the 500 unlock cost leaves 34500.
        Assert.Equal(34500, gm.totalCoinCount);
    }
}
