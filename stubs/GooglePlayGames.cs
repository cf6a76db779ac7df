// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi) and Unity's Social
// API (UnityEngine.Social, UnityEngine.SocialPlatforms), written for this project. It is a sign-in
// stand-in: Authenticate signs a local player in; scores and achievements are recorded and the
// leaderboard and achievements screens print what was reported.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => GooglePlayGames.PlayGamesPlatform.Instance.localUser;
        /// <summary>
        /// The score only goes into a local list, and the callback always gets true; Unity hands it
        /// to the active social platform instead.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.scores.Add(score);
            Console.WriteLine($"[Play Games] score {score} posted to {board}");
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => authenticated ? "Local Player" : "";
        }

        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled;

        readonly LocalUser user = new LocalUser();
        public readonly List<long> scores = new List<long>();
        public readonly List<string> achievements = new List<string>();

        public ILocalUser localUser => user;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }
        public static void Activate() { }

        /// <summary>
        /// Signs in at once and always calls back true, whereas the plugin asks the Play Games
        /// service and can report false.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
            Console.WriteLine($"[Play Games] achievement {achievementId} unlocked");
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI(string board)
            => Console.WriteLine($"[Play Games] leaderboard {board}: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores)));

        public void ShowAchievementsUI()
            => Console.WriteLine("[Play Games] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));

        internal static void Reset() => instance = null;
    }
}
