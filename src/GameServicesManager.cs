/*
 * Wraps Play Games sign-in, leaderboards and achievements in one manager that survives scene
 * loads. Start configures and activates the platform, then tries a silent sign-in. The show
 * methods open their UI directly when signed in; otherwise they set a pending flag and start an
 * interactive sign-in, and SignInCallback opens the requested UI once that sign-in succeeds. Score
 * and achievement reports are dropped when no user is signed in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Advertisements;
using GooglePlayGames.BasicApi;

public class GameServicesManager : MonoBehaviour
{

    /// <summary>
    /// Pending request set by ShowLeaderboards while signed out; SignInCallback opens the
    /// leaderboard and clears it after a successful sign-in.
    /// </summary>
    bool showLeaderboards;
    /// <summary>
    /// Pending request set by ShowAchievements while signed out; SignInCallback checks it before
    /// the leaderboard flag.
    /// </summary>
    bool showAchievements;

    public static GameServicesManager instance = null;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);

            //If instance already exists and it's not this:
        }
        else if (instance != this)
        {

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        // InitializeInstance must run before Activate; Activate makes this platform the active
        // Social platform, which is why Social.ReportScore and Social.localUser reach Play Games.
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // Silent attempt (true) at launch; with no pending flags set, a success only logs the user
        // name.
        PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
    }

    public void ShowLeaderboards()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            showLeaderboards = true;
            // Interactive attempt (false), so the user can be prompted to sign in.
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        }
    }

    public void PostScoreToLeaderBoard(int score)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Routed through the Social API that Activate pointed at Play Games; PostScoreCallBack
            // ignores the result.
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", PostScoreCallBack);
        }
    }

    public void ShowAchievements()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            showAchievements = true;
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        }
    }

    public void UnlockAchievement(string achievementID)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Progress of 100.0f reports the achievement as fully unlocked.
            PlayGamesPlatform.Instance.ReportProgress(achievementID, 100.0f, UnlockAchievementCallBack);
        }
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("Signed in as: " + Social.localUser.userName);
            // If both flags are set, only achievements open and the leaderboard flag stays set
            // until a later successful sign-in.
            if (showAchievements)
            {
                PlayGamesPlatform.Instance.ShowAchievementsUI();
                showAchievements = false;
            }
            else if (showLeaderboards)
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                showLeaderboards = false;
            }

        }
        else
        {
            // Pending flags are left set on failure.
            Debug.Log("Sign-in failed...");
        }
    }

    public void PostScoreCallBack(bool success)
    {
    }

    public void UnlockAchievementCallBack(bool success)
    {
    }

}
