// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), written for this project: no ad is
// fetched or shown; loading, showing, hiding and destroying print a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        readonly string name;
        AdSize(string name) { this.name = name; }
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize Leaderboard = new AdSize("Leaderboard");
        public override string ToString() => name;
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string description;
        /// <summary>What was last done with the banner: loaded, shown, hidden or destroyed.</summary>
        public string state = "new";

        public BannerView(string adUnitId, AdSize size, AdPosition position) { description = $"banner {size} at {position}"; }
        void Set(string s)
        {
            state = s;
            Console.WriteLine($"[AdMob] {description} {s}");
        }
        public void LoadAd(AdRequest request) => Set("loaded");
        public void Show() => Set("shown");
        public void Hide() => Set("hidden");
        public void Destroy() => Set("destroyed");
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("[AdMob] interstitial loaded");
        }
        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("[AdMob] interstitial shown");
        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("[AdMob] interstitial destroyed");
        }
    }
}
