/*
 * Exercises board play on a started game built by Game.Board, which clears the board, places the
 * listed rings {x, y, inner, outer} and replaces the first queued ring. Each test sends drag, tap
 * and wait commands through Game.Do, then checks GameManager fields and the returned screen text.
 * Cells and the queue are read through Game.Cell and Game.Queue as letter pairs, inner colour
 * first and then outer. The tests cover line explosions and their scores, two-round chains, rings
 * that return to their slot, the trash price, the gift meter, the hammer and brush gifts, and
 * unlock prices.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class BoardTests
{
    static GameManager gm => Game.gm;

    [Fact]
    public void DroppedRingScoresAndMovesTheQueueAndALineOfThreeExplodes()
    {
        // Blue rings (outer colour 1) stand at (0,0) and (1,0), and a red one (outer 3) at (4,4).
        // The queued ring is blue too, so dropping it at (2,0) completes a row of three.
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 1 }, new[] { 4, 4, 0, 3 });
        string second = Game.Queue().Split(' ')[1];
        // Starting at 990 means the drop and the line end at 990 + 3 + 15 = 1008.
        gm.score = 990;
        game.Do("drag NextRingSlot_1 Grid_2_0");
        // 3 for the drop, (5·3 + 5·0²)·2⁰ for the line; the cells are free again
        Assert.Equal(1008, gm.score);
        Assert.Equal("......", Game.Cell(0, 0) + Game.Cell(1, 0) + Game.Cell(2, 0));
        // The exploded cell's collider has to come back on, or later drops could not land there.
        Assert.True(gm.grids2D[2, 0].collider.enabled);
        Assert.Equal(second, Game.Queue().Split(' ')[0]);
        // Index 0 of nextRingTransform is skipped; slots 1 to 3 each hold a ring again once the
        // queue has moved up and refilled.
        Assert.Equal(3, gm.nextRingTransform.Skip(1).Count(t => t.GetComponentInChildren<RingObjectController>() != null));
        Assert.Contains("YOUR_ROOKIE_ACHIEVEMENT_ID", PlayGamesPlatform.Instance.achievements);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InnerCircleBecomesTheOuterRingAndAChainEarnsItsBonus()
    {
        // Blue row at y = 0; the ring at (0,0) has a green inner circle, and two greens stand above it.
        var game = Game.Board(0, 1, new[] { 0, 0, 2, 1 }, new[] { 1, 0, 0, 1 }, new[] { 0, 1, 0, 2 }, new[] { 0, 2, 0, 2 });
        // Round one clears the blue row, and the green inner circle at (0,0) takes the outer
        // place, completing the green column (0,0)–(0,2). The wait of 2 lets that second round
        // run: 3 + 15 + 30 + 25 = 73.
        game.Do("drag NextRingSlot_1 Grid_2_0", "wait 2");
        // 3 + 15 in round one, 15·2 in round two, then the bonus list's 25 for a two-round chain
        Assert.Equal(73, gm.score);
        Assert.Empty(gm.ringsOnBoard);
        Assert.Contains("YOUR_DOUBLE_CHAIN_ACHIEVEMENT_ID", PlayGamesPlatform.Instance.achievements);
    }

    [Fact]
    public void ALineOfFourScoresMoreAndAnLShapeDoesNotExplode()
    {
        // Three blue rings at x = 0, 1 and 2, so the drop at (3,0) makes four in a row.
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 1 }, new[] { 2, 0, 0, 1 });
        game.Do("drag NextRingSlot_1 Grid_3_0");
        // This fits the first test's pattern with four rings and one extra: 5·4 + 5·1² = 25 for
        // the line, plus 3 for the drop.
        Assert.Equal(3 + 20 + 5, gm.score);

        // A fresh board resets the score. Blues at (0,0), (1,0) and then (0,1) form an L, so only
        // the drop's 3 points count and all three rings stay.
        game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 1 });
        game.Do("drag NextRingSlot_1 Grid_0_1");
        Assert.Equal(3, gm.score);
        Assert.Equal(3, gm.ringsOnBoard.Count);
    }

    [Fact]
    public void RingReleasedAwayFromTheCellsGoesBackToItsSlot()
    {
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 2 });
        string queue = Game.Queue();
        // Slot 3 is not a grid cell, so the release finds no place and the ring goes back.
        game.Do("drag NextRingSlot_1 NextRingSlot_3");
        Assert.Equal(queue, Game.Queue());
        Assert.Equal(0, gm.score);
        Assert.Single(gm.ringsOnBoard);
        // The ring's x must match slot 1's again, which shows it was moved home rather than left
        // where it was dropped.
        Assert.Equal(gm.nextRingTransform[1].position.x, gm.nextRing[1].transform.position.x);
    }

    [Fact]
    public void TrashTakesTheRingForItsPriceOrAsksForCoins()
    {
        var game = Game.Board(0, 1);
        string second = Game.Queue().Split(' ')[1];
        game.Do("drag NextRingSlot_1 TrashCan");
        // A veteran starts with 500 coins. The first trash costs 250, leaving 250, and doubles the
        // price to 500; trashing scores nothing.
        Assert.Equal((250, 500, 0), (gm.totalCoinCount, gm.trashPrice, gm.score));
        Assert.Equal(second, Game.Queue().Split(' ')[0]);

        string queue = Game.Queue();
        // With 250 coins against a price of 500, the ring stays in the queue and the
        // NotEnoughCoins popup opens instead.
        var screen = game.Do("drag NextRingSlot_1 TrashCan");
        Assert.Contains("[NotEnoughCoins]", screen);
        Assert.Equal((250, queue), (gm.totalCoinCount, Game.Queue()));
        // The refused ring returns to slot 1's height as well.
        Assert.Equal(gm.nextRingTransform[1].position.y, gm.nextRing[1].transform.position.y);

        game.Do("tap ClosePopupNotEnoughCoins");
        Assert.Contains("[TrashTutorial]", game.Do("tap TrashCan"));
        game.Do("tap ClosePopupTrashTutorial");
        // The tap right after closing the tutorial shows no popup, even two seconds later, while
        // the tap after that shows it again.
        Assert.DoesNotContain("[TrashTutorial]", game.Do("wait 2", "tap TrashCan"));
        Assert.Contains("[TrashTutorial]", game.Do("tap TrashCan"));
    }

    [Fact]
    public void ScoreFillsTheMeterAndTheFirstGiftIsAHammerThatBreaksARingThenABrush()
    {
        var game = Game.Board(0, 1, new[] { 4, 4, 0, 3 });
        // At 200, the drop's 3 points give 203.
        gm.giftScore = 200;
        game.Do("drag NextRingSlot_1 Grid_0_0");
        Assert.Equal(203, gm.giftScore);
        // The meter is drawn as two halves. At 203 the right half's cover is hidden and the left
        // half has turned away from 0°.
        Assert.False(gm.circularProgressBar.rightRingOff.activeSelf);
        Assert.NotEqual(0f, gm.circularProgressBar.leftRingOff.transform.rotation.eulerAngles.z);

        gm.giftScore = 297;
        // 297 plus the drop's 3 gives 300, which here lights the box, shows the hand and readies
        // the gift.
        var screen = game.Do("drag NextRingSlot_1 Grid_2_2");
        Assert.Contains("box lit, hand", screen);
        Assert.True(gm.thereIsGift);
        Assert.True(gm.giftBoxController.confettiFX.timesPlayed > 0);

        Assert.Contains("[HammerTutorial]", game.Do("tap GiftBox"));
        Assert.Contains("box gift Hammer(Clone)", game.Do("tap ClosePopupHammerGiftTutorial"));

        // the hammer breaks a ring and frees its cell; the meter starts again
        game.Do("drag Hammer(Clone) Grid_4_4");
        // The hammer removes the red ring at (4,4) and re-enables that cell's collider.
        Assert.Equal("..", Game.Cell(4, 4));
        Assert.True(gm.grids2D[4, 4].collider.enabled);
        Assert.False(gm.thereIsGift);
        Assert.True(gm.giftBoxController.giftBoxOffImage.activeSelf);

        // The meter is refilled the same way. Because the first gift was the hammer, this gift
        // opens the brush tutorial.
        gm.giftScore = 297;
        game.Do("drag NextRingSlot_1 Grid_4_0");
        Assert.Contains("[BrushTutorial]", game.Do("tap GiftBox"));
        Assert.Contains("box gift BlueBrush(Clone)", game.Do("tap ClosePopupBrushGiftTutorial"));
        // Once the brush has been handed out, secondGift is cleared.
        Assert.False(gm.giftBoxController.secondGift);
    }

    [Fact]
    public void BrushRepaintsTheOuterRingAndItsMatchExplodes()
    {
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 0, 1 }, new[] { 2, 0, 3, 2 });
        // Clearing firstGift and setting secondGift makes PrepareGift ready the brush instead of
        // the hammer.
        gm.giftBoxController.firstGift = false;
        gm.giftBoxController.secondGift = true;
        gm.PrepareGift();
        game.Do("tap GiftBox", "tap ClosePopupBrushGiftTutorial", "drag BlueBrush(Clone) Grid_2_0", "wait 1");
        // the painted ring joins the blue line: the two plain rings leave, the third keeps its red
        Assert.Equal(".. .. -R", Game.Cell(0, 0) + " " + Game.Cell(1, 0) + " " + Game.Cell(2, 0));
        // There is no drop in this test, so the score is only the line's 15. The ring at (2,0) was
        // green outside and red inside; it turns blue, joins the row, and its red inner circle is
        // left as the outer ring.
        Assert.Equal(15, gm.score);
    }

    [Fact]
    public void UnlockingAGiftIsFreeOnceThenCostsCoinsThatDouble()
    {
        var game = Game.Board(0, 1, new[] { 0, 0, 0, 1 }, new[] { 4, 4, 0, 3 });
        // The free unlock is used up by this first purchase.
        Assert.Contains("UnlockFree: Free", game.Do("tap GiftBox"));
        Assert.Contains("box lit", game.Do("tap BuyCoinToUnlockGift"));
        game.Do("tap GiftBox", "tap ClosePopupHammerGiftTutorial", "drag Hammer(Clone) Grid_0_0");

        // The second unlock costs 500 of the veteran's 500 coins. It leaves 0 coins, doubles the
        // price to 1000 and readies the gift.
        Assert.Contains("UnlockPrice: 500", game.Do("tap GiftBox"));
        game.Do("tap BuyCoinToUnlockGift");
        Assert.Equal((0, 1000, true), (gm.totalCoinCount, gm.unlockGiftPrice, gm.thereIsGift));
        game.Do("tap GiftBox", "tap ClosePopupBrushGiftTutorial", "drag BlueBrush(Clone) Grid_4_4");

        Assert.Contains("UnlockPrice: 1000", game.Do("tap GiftBox"));
        Assert.Contains("[NotEnoughCoins]", game.Do("tap BuyCoinToUnlockGift"));
        // A refused purchase leaves the UnlockGift popup open behind the coins message.
        Assert.Equal("UnlockGift", MenuController.instance.activePopup);
    }
}
