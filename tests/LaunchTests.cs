/*
 * Checks what a launch produces before any play. The benchmark spawns twelve TextMeshPro objects
 * and twelve TextMesh objects. A first launch shows the home screen with defaults, writes sound
 * preferences to PlayerPrefs.txt, and readies ads, purchases and game services. A 1536×2048 screen
 * selects the HD logo and HD pieces.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void Benchmark03SpawnsTextMeshProAndTextMeshObjects()
    {
        var lines = Program.Benchmark03().Split('\n');
        // Each spawned label is one line, so the test counts lines that match the full
        // description.
        Assert.Equal(12, lines.Count(l => l.Contains("TextMeshPro \"@\" size 96 Center RGBA(1, 1, 0, 1)")));
        Assert.Equal(12, lines.Count(l => l.Contains("TextMesh \"@\" size 96 MiddleCenter RGBA(1, 1, 0, 1) font BlankFont material BlankFont Material")));
    }

    [Fact]
    public void FirstLaunchShowsHomeWithDefaultsAndStartsServices()
    {
        var game = new Game();
        Assert.StartsWith("HOME  best 0  coins 500  logo\n  buttons: Play OpenPopupSettings OpenPopupStore", game.screen);
        Assert.True(PlayerPrefs.HasKey("MusicOn") && PlayerPrefs.HasKey("SoundFXOn"));
        Assert.True(File.Exists(Path.Combine(game.data, "PlayerPrefs.txt")));
        Assert.True(Advertisement.IsReady("rewardedVideo"));
        Assert.True(AdManager.instance.interstitial.IsLoaded());
        Assert.Equal("$0.99", IAPManager.instance.GetProductPrice(IAPManager.noAds_NonConsumable));
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NarrowScreenShowsTheHDLogoAndUsesHDPieces()
    {
        var game = new Game(null, 1536, 2048);
        Assert.StartsWith("HOME  best 0  coins 500  HD logo", game.screen);
        game.Do("tap Play");
        // On the HD layout, queued rings use a collider radius of 0.9.
        Assert.Equal(0.9f, Game.gm.nextRing[1].GetComponent<CircleCollider2D>().radius);
    }
}
