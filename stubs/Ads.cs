// Stand-in for the mobile-ads plugin, not that plugin: no network and nothing shown. A load makes
// an ad ready at once, unless the host has set failNextLoad.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public string adUnitId { get; }
        public AdPosition position { get; }
        public bool isLoaded { get; private set; }
        public bool isShown { get; private set; }

        public void LoadAd(AdRequest request) => isLoaded = isShown = true;
        public void Show() => isShown = true;
        public void Hide() => isShown = false;
        public void Destroy() => isLoaded = isShown = false;
    }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        /// <summary>Host setting: the next LoadAd fails, as it would without a network.</summary>
        public bool failNextLoad;

#pragma warning disable CS0067 // OnAdLeavingApplication: nobody leaves the program here
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
#pragma warning restore CS0067
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (failNextLoad)
            {
                failNextLoad = false;
                OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>Plays a ready ad to the end: opened, started, rewarded, closed; it is then used up.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
