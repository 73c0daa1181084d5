// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner views and the rewarded
// video. No network: a load succeeds unless a test makes it fail (FailNextLoads), and a shown
// rewarded video pays its reward and closes.
using System;
using StandIn;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);
    }

    public class AdRequest
    {
        public string TestDevice { get; private set; }
        public class Builder
        {
            string device;
            public Builder AddTestDevice(string deviceId) { device = deviceId; return this; }
            public AdRequest Build() { return new AdRequest { TestDevice = device }; }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }

    /// <summary>The host's and tests' handle on the stand-in network.</summary>
    public static class AdNetwork
    {
        /// <summary>How many coming loads fail.</summary>
        public static int FailNextLoads;
        internal static bool Load(string what)
        {
            if (FailNextLoads > 0) { FailNextLoads--; Runtime.Log("[Ad] " + what + " failed to load"); return false; }
            Runtime.Log("[Ad] " + what + " loaded");
            return true;
        }
    }

    public class BannerView
    {
        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public bool IsShowing { get; private set; } = true;
        public bool IsLoaded { get; private set; }
        public int Loads { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { AdUnitId = adUnitId; Size = adSize; Position = position; }
        /// <summary>
        /// The load ends before this call returns, and OnAdLoaded or OnAdFailedToLoad is raised at
        /// once. The real SDK loads over the network and raises these events later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Loads++;
            IsLoaded = AdNetwork.Load("banner " + AdUnitId);
            if (IsLoaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        public void Show() { IsShowing = true; Runtime.Log("[Ad] banner " + AdUnitId + " shown"); }
        public void Hide() { IsShowing = false; }
        /// <summary>
        /// This only hides the banner. The real Destroy releases the view for good, and it cannot
        /// be shown again afterwards.
        /// </summary>
        public void Destroy() { IsShowing = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = AdNetwork.Load("rewarded video " + adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        public bool IsLoaded() { return loaded; }
        /// <summary>Plays the video to its end: opened, started, rewarded, closed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Runtime.Log("[Ad] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward here is always of type "reward" with amount 1, and all four events fire
            // before Show returns. The real ad pays what its ad unit is set to, and only once the
            // video has been watched.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }
}
