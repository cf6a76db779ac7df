using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class FlowTests
{
    static GameManager gm => Game.gm;

    [Fact]
    public void FullBoardEndsTheGameWithCoinsBestScoreAndTheDoubleCoinsOffer()
    {
        var game = Game.FullBoard();
        gm.score = 997;
        // The game is saved first, so the check below shows that ending the game deletes game.sav.
        SaveLoadManager.SaveGame();
        // The last free cell is filled: 997 + 3 = 1000. Nine percent of that gives 90 coins, so
        // the total is 500 + 90 = 590, and 1000 becomes the best score and is posted.
        var screen = game.Do("drag NextRingSlot_1 Grid_4_4");
        Assert.Contains("[DoubleCoins]  buttons: DoubleCoinsYes DoubleCoinsNo", screen);
        Assert.Contains("CoinsEarned: 90", screen);
        Assert.Equal((590, 1000), (gm.totalCoinCount, gm.maximumScore));
        Assert.Contains(1000L, PlayGamesPlatform.Instance.scores);
        Assert.False(File.Exists(Path.Combine(game.data, "game.sav")));

        screen = game.Do("tap DoubleCoinsYes");
        Assert.Contains("rewardedVideo shown", game.printed);
        // Watching the rewarded video pays the 90 again: 590 + 90 = 680, shown as 180 earned.
        Assert.Equal(680, gm.totalCoinCount);
        Assert.Contains("[GameOver]  buttons: Restart OpenPopupStore", screen);
        Assert.Contains("FinalScore: 1000  CoinsEarned: 180  HighScoreBadge: New best score!  Message: ", screen);
        Assert.Contains(new[] { "Awesome!", "Superb!", "Wonderful!" }, m => screen.Contains("Message: " + m));
        game.Relaunch();
        // Both coins and best score survive the relaunch.
        Assert.Equal((680, 1000), (gm.totalCoinCount, gm.maximumScore));
    }

    [Fact]
    public void FullBoardWithAGiftWaitingShowsTheHandOnceInstead()
    {
        var game = Game.FullBoard();
        // A ready gift is a move still open on a full board. The hand is hidden first so the test
        // can see it being shown again.
        gm.PrepareGift();
        gm.giftBoxController.tutorHand.SetActive(false);
        var screen = game.Do("drag NextRingSlot_1 Grid_4_4", "wait 1");
        Assert.DoesNotContain("[DoubleCoins]", screen);
        Assert.Contains("box lit, hand", screen);
        Assert.True(gm.giftBoxController.oneLastGift);
        // The board is full, yet the game has not ended and no DoubleCoins popup appears;
        // oneLastGift marks this case.
        Assert.False(gm.gameEnded);
    }

    [Fact]
    public void PauseStopsTheBoardAndHomeThenPlayResumesIt()
    {
        // With firstGame false, Play skips the tutorial and goes straight to the board.
        var game = Game.Veteran(firstGame: false);
        game.Do("tap Play");
        var rings = gm.ringsOnBoard.ToList();
        Assert.Contains("[Pause]", game.Do("tap OpenPopupPause"));
        // Pausing disables every collider in collidersToTurnoff, so the board takes no input under
        // the popup.
        Assert.All(gm.collidersToTurnoff, c => Assert.False(c.enabled));
        Assert.DoesNotContain("[Pause]", game.Do("tap ClosePopupPause"));
        Assert.All(gm.collidersToTurnoff, c => Assert.True(c.enabled));

        // Going home from pause shows the home screen and an interstitial, and hides the banner.
        var screen = game.Do("tap OpenPopupPause", "tap OpenPopupHome");
        Assert.StartsWith("HOME  best 0  coins 500", screen);
        Assert.Contains("interstitial shown", game.printed);
        Assert.Equal("hidden", AdManager.instance.bannerView.state);

        Assert.StartsWith("GAME", game.Do("tap Play"));
        // Play resumes the same GameManager rings rather than building a new board.
        Assert.Equal(rings, gm.ringsOnBoard);
        Assert.Equal("shown", AdManager.instance.bannerView.state);
        Assert.True(gm.collidersToTurnoff[0].enabled);
    }

    [Fact]
    public void ReplayStartsANewGameAtOnceAndRestartGoesHome()
    {
        var game = Game.Veteran();
        game.Do("tap Play");
        var first = gm;
        SaveLoadManager.SaveGame();
        var screen = game.Do("tap OpenPopupPause", "tap Replay");
        // Replay builds a new GameManager, starts at score 0 with three rings, and deletes the
        // saved game.
        Assert.NotSame(first, gm);
        Assert.StartsWith("GAME  score 0", screen);
        Assert.Equal(3, gm.ringsOnBoard.Count);
        Assert.True(GameController.instance.gameInProgress);
        Assert.False(GameController.instance.firstGame);
        Assert.False(File.Exists(Path.Combine(game.data, "game.sav")));

        // Ending the game directly opens DoubleCoins; declining leads to GameOver, and Restart
        // returns home.
        gm.EndGame();
        screen = game.Do("tap DoubleCoinsNo");
        Assert.Contains("[GameOver]", screen);
        Assert.StartsWith("HOME", game.Do("tap Restart"));
        Assert.StartsWith("GAME  score 0", game.Do("tap Play"));
        Assert.Equal(3, gm.ringsOnBoard.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SettingsToggleSoundsAndKeepThemAndOfferTheirLinks()
    {
        var game = Game.Veteran();
        game.Do("tap OpenPopupSettings");
        // Each toggle mutes its audio source and shows its off sign, on the settings popup and on
        // the pause popup alike.
        Assert.Contains("musicOffSign: Music OFF", game.Do("tap ToggleMusic"));
        Assert.Contains("soundFXOffSign: Sound OFF", game.Do("tap ToggleSoundEffects"));
        Assert.True(SoundManager.instance.musicSource.mute && SoundManager.instance.efxSource.mute);
        Assert.False(MenuController.instance.musicOnImage_Pause.activeSelf);

        game.Do("tap RateGame");
        Assert.Contains("open URL market://details?id=", game.printed);
        game.Do("tap ConnectToLeaderBoards");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID", game.printed);
        game.Do("tap ConnectToAchievements");
        Assert.Contains("achievements:", game.printed);

        Assert.Contains("[Tutorial_1]", game.Do("tap ShowTutorials"));
        // Tutorial_1 is followed by five more pages; the sixth Next closes the tutorial and
        // returns to home.
        for (int i = 0; i < 5; i++) game.Do("tap Next");
        Assert.StartsWith("HOME  best 0  coins 500  logo\n  buttons: Play OpenPopupSettings OpenPopupStore\n", game.Do("tap Next"));
        // A "[" on the screen marks an open popup. Neither RestorePurchase nor ClosePopupSettings
        // leaves one open.
        Assert.DoesNotContain("[", game.Do("tap OpenPopupSettings", "tap RestorePurchase"));
        Assert.DoesNotContain("[", game.Do("tap OpenPopupSettings", "tap ClosePopupSettings"));

        game.Relaunch();
        // The mute settings are restored on relaunch, including the bonus sound source, which was
        // never toggled here.
        Assert.True(SoundManager.instance.musicSource.mute && SoundManager.instance.bonusSoundSource.mute);
        Assert.True(MenuController.instance.musicOffSign_Settings.activeSelf && MenuController.instance.soundFXOffImage_Pause.activeSelf);
    }

    [Theory]
    [InlineData(249, "Nice Try!")]
    [InlineData(250, "Well Done!")]
    [InlineData(499, "Well Done!")]
    [InlineData(20000, "Level GOD")]
    public void GameOverMessageFollowsTheScoreBands(int score, string message)
    {
        // The message is chosen in MessageManager.Start, so the test calls it directly after
        // setting the score. The rows check both sides of the 250 boundary.
        new Game();
        gm.score = score;
        var messages = gm.popupGameOver.GetComponent<MessageManager>();
        messages.Start();
        Assert.Equal(message, messages.messageText.text);
    }

    [Fact]
    public void CoinsAreNinePercentOfTheScoreAndTwiceThatWithDoubleCoins()
    {
        new Game();
        gm.score = 500;
        gm.CalculateCoins();
        // 9% of 500 is 45, added to the starting 500.
        Assert.Equal((45, 545), (gm.currentCoinCount, gm.totalCoinCount));
        gm.doubleCoins = true;
        // With doubleCoins set, a second call adds 90 more: 545 + 90 = 635.
        gm.CalculateCoins();
        Assert.Equal(635, gm.totalCoinCount);
    }
}
