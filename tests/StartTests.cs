/*
 * Checks how a game starts. A first game builds a fixed tutorial board and queue, walks through
 * six tutorial pages, scores its scripted drops, and saves the tutorial as completed. A later game
 * builds three random rings, none next to each other, and loads the banner. A theory pins the
 * randomness rate for given scores and best scores.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstGamePlaysTheTutorialAndSavesItCompleted()
    {
        var game = new Game();
        var screen = game.Do("tap Play", "wait 1");
        Assert.Contains("  4 | .. -G OG -O -O\n  3 | .. .. .. .. ..\n  2 | .. .. .. .. ..\n  1 | .. -B .. -B ..\n", screen);
        Assert.Contains("queue: -B YG GY", screen);
        Assert.Contains("[Tutorial_1]  buttons: Next CloseTutorials", screen);
        for (int i = 2; i <= 6; i++) Assert.Contains($"[Tutorial_{i}]", game.Do("tap Next"));
        Assert.Contains("tutorial hand", game.Do("tap Next"));

        // The blue ring joins the blues at (1,1) and (3,1): 3 + 15 = 18.
        screen = game.Do("drag NextRingSlot_1 Grid_2_1");
        Assert.Contains("GAME  score 18", screen);
        Assert.Contains("  1 | .. .. .. .. ..", screen);
        // The yellow-in-green ring completes greens at x = 0, 1 and 2. The orange inner circle at
        // (2,4) then joins the oranges at 3 and 4. That gives 18 + 3 + 15 + 30 + 25 = 91, and
        // (0,4) keeps its yellow inner circle as its outer ring.
        screen = game.Do("drag NextRingSlot_1 Grid_0_4", "wait 2");
        Assert.Contains("GAME  score 91", screen);
        Assert.Contains("  4 | -Y .. .. .. ..", screen);
        Assert.True(GameController.instance.tutorialCompleted);
        // A cell's collider is enabled exactly when no ring stands in it.
        Assert.All(Game.gm.grids2D.Cast<GridManager>(), g => Assert.Equal(g.ringWithin == null, g.collider.enabled));

        game.Relaunch();
        Assert.True(GameController.instance.tutorialCompleted);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LaterGameBuildsThreeApartRingsAndRequestsTheBanner()
    {
        var game = Game.Veteran();
        // Seeding makes the random board the same on every run.
        Random.InitState(7);
        game.Do("tap Play");
        var rings = Game.gm.ringsOnBoard;
        Assert.Equal(3, rings.Count);
        // No two rings are one step apart along a row or a column.
        Assert.All(rings, a => Assert.DoesNotContain(rings, b => System.Math.Abs(a.xCoord - b.xCoord) + System.Math.Abs(a.yCoord - b.yCoord) == 1));
        Assert.DoesNotContain("--", game.screen.Split('\n').First(l => l.Contains("queue")));
        Assert.Equal("loaded", AdManager.instance.bannerView.state);
        Assert.Null(Game.gm.tutorial.popupGameTutorial.FirstOrDefault(p => p.activeSelf));
    }

    [Theory]
    [InlineData(199, 0, 3)]
    [InlineData(200, 0, 4)]
    [InlineData(400, 1999, 5)]
    [InlineData(600, 0, 6)]
    [InlineData(1000, 0, 7)]
    [InlineData(199, 2000, 5)]
    [InlineData(200, 2000, 8)]
    public void RandomnessRateRisesWithScoreInItsBands(int score, int best, int rate)
    {
        new Game();
        // The rows give: 199 → 3, 200 → 4, 600 → 6 and 1000 → 7 with a best of 0, and 400 → 5 with
        // a best of 1999. With the best at 2000, the rate is higher for the same score: 199 → 5
        // and 200 → 8.
        Assert.Equal(rate, Game.gm.DetermineRandomnessRate(score, best, 2000));
    }
}
