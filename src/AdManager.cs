/*
 * Keeps one ad object alive across scenes and drives the AdMob banner and interstitial plus the
 * Unity Ads rewarded video. Awake sets up the singleton. Start loads an interstitial when
 * GameManager's showAds flag is set, then initializes Unity Ads. Other code calls the public
 * methods to request, remove or show ads. The shared request field is overwritten by whichever ad
 * was requested last, and a finished rewarded video calls back into GameManager to double the
 * coins.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{

	/// <summary>
	/// Set by the first instance to wake; any later copy destroys itself, so this always points to
	/// the first one.
	/// </summary>
	public static AdManager instance = null;
	public BannerView bannerView;
    public InterstitialAd interstitial;
    public AdRequest request;   

		void Awake () 
	{
			if (instance == null) 
			{
				instance = this;
				// Marked to survive scene loads so the static instance keeps pointing to a live
				// object.
				DontDestroyOnLoad (gameObject);
			} 
			else if (instance != this) 
			{
				Destroy (gameObject);
				// Return stops a duplicate from going on, since Destroy only takes effect at the
				// end of the frame.
				return;
			}
	}
	void Start () 
	{
		if (GameManager.instance.showAds) {instance.RequestInterstitial();} 
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

	}

	 public void RequestBanner()
     {
	    string ADMOB_BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";

         // Create a banner at the top of the screen.
 		if (bannerView == null) 
		 {
			 // A ratio below 1.5 picks the larger Leaderboard size, so 1.33 gets Leaderboard and
			 // 1.78 gets Banner.
			 if (GameController.instance.deviceAspectRatio < 1.5f){			
				bannerView = new BannerView (ADMOB_BANNER_UNIT_ID, AdSize.Leaderboard, AdPosition.Top);
			 } else {
				 bannerView = new BannerView (ADMOB_BANNER_UNIT_ID, AdSize.Banner, AdPosition.Top);
			 }

			 // Create an empty ad request.
			 request = new AdRequest.Builder().Build ();
			 // Load the banner with the request.
			 bannerView.LoadAd (request);
		 }
	 
	 }

		public void RequestInterstitial()
        {
        string ADMOB_INTERSTITIAL_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

		// Initialize an InterstitialAd.
		if (interstitial == null)
		{
			interstitial = new InterstitialAd(ADMOB_INTERSTITIAL_AD_UNIT_ID);
			request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);		
		}

    }

	public void RemoveAds()
	{
		// Nothing is destroyed during the first game or while showAds is false.
		if(!GameController.instance.firstGame)
		{
			if (GameManager.instance.showAds)
			{
				if (bannerView != null)
				{
					bannerView.Destroy ();
					interstitial.Destroy();
				} 
			}
		}
	}

    public void ShowRewardedAd()
    {
        // When no rewarded video is ready, nothing is shown, so no callback and no reward follow.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = RewardedAdCallbackHandler;
            Advertisement.Show("rewardedVideo", options);
        }
    }

	/// <summary>
	/// Only a finished ad doubles the coins; a skipped or failed one grants nothing.
	/// </summary>
	private void RewardedAdCallbackHandler(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
            GameManager.instance.DoubleCoins();
            break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}
}
