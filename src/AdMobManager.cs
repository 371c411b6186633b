using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdMobManager : MonoBehaviour
{
    [NonSerialized]
    public string adBannerUnitId;
    [NonSerialized]
    public string adVideoUnitId;
    [NonSerialized]
    public RewardBasedVideoAd rewardBasedVideo;

    public BannerView bannerView;
    System.Action rewardedHandler;
    /// <summary>
    /// This is static so the handlers are attached to the shared RewardBasedVideoAd only once, even
    /// though RequestRewardBasedVideo runs again after failures and rewards.
    /// </summary>
    static bool rewardBasedEventHandlersSet = false;

    public static AdMobManager instance;

    /// <summary>
    /// The first instance survives scene loads. Later copies from reloaded scenes destroy
    /// themselves, so instance keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        // メンバのインスタンスをゲーム全体で共有する
        if (instance == null)
        {
            // ゲーム起動時(シーン開始時)に生成したインスタンスをメンバ変数に代入
            instance = this;
            // シーン遷移時にメンバ変数を削除しない
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // ゲーム起動時(シーン開始時)に生成した2つ目のインスタンスを削除
            Destroy(gameObject);
        }
    }

    void Start()
    {
        string appID = "YOUR_ADMOB_APP_ID";
        adBannerUnitId = "YOUR_BANNER_AD_UNIT_ID";
        adVideoUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        MobileAds.Initialize(appID);
        this.RequestBanner();
        this.RequestRewardBasedVideo();
    }

    // Banner広告読込み
    void RequestBanner()
    {
        // The previous banner is destroyed before a new one is made, so only one banner view
        // exists at a time.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        AdRequest request = new AdRequest.Builder().Build();

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adBannerUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(request);

    }

    // リワード型広告読込み
    void RequestRewardBasedVideo()
    {
        // RewardBasedVideoAd.Instance is one shared object, so handlers added to it accumulate
        // unless they are guarded by the flag.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();

        if (!rewardBasedEventHandlersSet)
        {
            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, this.adVideoUnitId);
    }

    // リワード型広告呼び出し
    public void Show(System.Action handler)
    {
        // If no ad has loaded yet, nothing is shown and the call returns without any further
        // action.
        rewardedHandler = handler;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        // A failed load does not retry immediately. It waits until the network is reachable and
        // then requests again.
        StartCoroutine(_waitConnectReward());
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The player gets the reward that Show was called with.
        rewardedHandler?.Invoke();
        // After a reward, a fresh ad is requested once the network is reachable, so a later Show
        // has one ready.
        StartCoroutine(_waitConnectReward());       
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Signals BGM to restart its playback and fade in now that the ad screen is gone.
        GameProperty.instance.isClose = true;
        // Reload only when no ad is ready for the next Show.
        if(!rewardBasedVideo.IsLoaded())
        {
            AdRequest request = new AdRequest.Builder().Build();

            this.rewardBasedVideo.LoadAd(request, this.adVideoUnitId);
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
    }

    // リワード型広告が見れなかった時の処理
    // 電波環境が整うまで待機後、広告の再読込
    private IEnumerator _waitConnectReward()
    {
        // The do-while always waits at least one second, even when online, then polls once a
        // second until the network is reachable.
        do
        {
            yield return new WaitForSeconds(1);
        } while (Application.internetReachability == NetworkReachability.NotReachable);
        RequestRewardBasedVideo();
    }
}
