/*
 * Checks saving and loading. A drop, trashing a ring, going to the background and quitting each
 * write game.sav, which the test deletes in between to see each write. Relaunching and tapping
 * Play restores the score, coins, prices, board, queue, meter and any waiting gift. Player info is
 * checked field by field across a relaunch, and the clear calls are shown to delete the files and
 * return the defaults.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static GameManager gm => Game.gm;

    [Fact]
    public void GameIsSavedAsItGoesAndResumedOnTheNextLaunch()
    {
        // The board holds red-in-blue at (0,0) and plain orange at (2,2). The queued ring is green
        // inside and yellow outside, and it is dropped at (4,4) below.
        var game = Game.Board(2, 5, new[] { 0, 0, 3, 1 }, new[] { 2, 2, 0, 4 });
        string save = Path.Combine(game.data, "game.sav");
        gm.score = 250;
        // 250 + 3 = 253; the meter gets the same 3 points.
        game.Do("drag NextRingSlot_1 Grid_4_4");
        Assert.True(File.Exists(save));
        File.Delete(save);

        // Trashing a ring costs 250 of the 500 coins and raises the trash price to 500.
        game.Do("drag NextRingSlot_1 TrashCan", "background");
        Assert.True(File.Exists(save));
        string queue = Game.Queue();
        File.Delete(save);
        game.Do("quit");
        Assert.True(File.Exists(save));

        game = game.Relaunch();
        var screen = game.Do("tap Play");
        Assert.Contains("GAME  score 253  best 0  coins 250  trash 500", screen);
        // The cells at (1,0) and (4,3) stay empty, which shows the load places only the saved
        // rings.
        Assert.Equal("RB .. -O .. GY", Game.Cell(0, 0) + " " + Game.Cell(1, 0) + " " + Game.Cell(2, 2) + " " + Game.Cell(4, 3) + " " + Game.Cell(4, 4));
        Assert.Equal(queue, Game.Queue());
        Assert.Equal(3, gm.giftScore);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WaitingGiftAndPricesAreRestoredAndACompleteLineExplodesOnLoad()
    {
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 1 });
        // This ring completes the blue row without a drop, so the line does not explode before the
        // save.
        gm.InstantiateRingObject(2, 0, 0, 1);
        (gm.unlockGiftPrice, gm.trashPrice) = (2000, 1000);
        gm.PrepareGift();
        game.Do("background");

        game = game.Relaunch();
        game.Do("tap Play");
        // The saved row is checked on load and explodes for 15 points, leaving the board empty.
        Assert.Equal(15, gm.score);
        Assert.Empty(gm.ringsOnBoard);
        Assert.Equal((2000, 1000, true), (gm.unlockGiftPrice, gm.trashPrice, gm.thereIsGift));
        Assert.Contains("box lit", game.screen);
    }

    [Fact]
    public void PlayerInfoIsReadBackFieldForFieldAndClearsDeleteTheFiles()
    {
        var game = new Game();
        (gm.totalCoinCount, gm.maximumScore, gm.showAds, gm.doubleCoins) = (1234, 5678, false, true);
        (GameController.instance.tutorialCompleted, GameController.instance.firstGame) = (true, false);
        var box = gm.giftBoxController;
        (box.firstGift, box.secondGift, box.giftUnlockIsFree, gm.trashController.trashTutorialIsOn) = (false, true, false, false);
        // Every field set above differs from its default, so each one's round trip through
        // playerInfo.sav can be seen.
        SaveLoadManager.SetPlayerInfo();

        game.Relaunch();
        box = gm.giftBoxController;
        Assert.Equal((1234, 5678, false, true), (gm.totalCoinCount, gm.maximumScore, gm.showAds, gm.doubleCoins));
        Assert.Equal((true, false), (GameController.instance.tutorialCompleted, GameController.instance.firstGame));
        Assert.Equal((false, true, false, false), (box.firstGift, box.secondGift, box.giftUnlockIsFree, gm.trashController.trashTutorialIsOn));

        SaveLoadManager.ClearPlayerData();
        SaveLoadManager.ClearGameData();
        Assert.False(File.Exists(Path.Combine(game.data, "playerInfo.sav")));
        SaveLoadManager.GetPlayerInfo();
        // After the clears, GetPlayerInfo finds nothing and falls back to 500 coins, a best of 0
        // and the hammer as the first gift.
        Assert.Equal((500, 0, true), (gm.totalCoinCount, gm.maximumScore, box.firstGift));
    }
}
