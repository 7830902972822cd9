using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance = null;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	[HideInInspector]
	public int MaxLevelLaunch = 3, NbLevelLaunch;
	public static bool IsBannerShown;
	private bool IntertitialFailed;
	private int VideoFailed;
	private float FailedTimer;
	private bool FirstFrame = true;
	private GameObject VideoListner;


	void Awake() {
		if (Instance != null) {
			if (Instance != this) {
				Destroy(gameObject);
			}
			return;
		}
		
		Instance = this;

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
	}

	void Update()
	{
		if (FirstFrame) {
			FirstFrame = false;

            RequestRewardBasedVideo();
			RequestInterstitial();
            RequestBanner();
			HideBanner();
        }
		if (FailedTimer > 0.0f) {
			FailedTimer += Time.deltaTime;
			if(FailedTimer >= 0.5f)
			{
				ShowRewardBasedVideo(VideoListner);
			}
		}
	}

	private AdRequest createAdRequest() {
		return new AdRequest.Builder().AddKeyword("game").Build();
	}
	public void RequestBanner()
	{
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_BANNER_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		
		// Register for ad events.
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		bannerView.OnAdOpening += this.HandleAdOpened;
		bannerView.OnAdClosed += this.HandleAdClosed;
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
		
		
		bannerView.LoadAd(createAdRequest());
	}

	public void RequestInterstitial()
    {
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		interstitial = new InterstitialAd(adUnitId);
		
		// Register for ad events.
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
		
		
		interstitial.LoadAd(createAdRequest());
    }

	public void RequestRewardBasedVideo()
	{
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		rewardBasedVideo.LoadAd(createAdRequest(), adUnitId);
	}
    
	public void ShowBanner()
	{
		if (bannerView != null) {
			bannerView.Show();
		} else {
			RequestBanner();
			bannerView.Show();
		}
	}

	public void DestroyBanner()
	{
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
	}

	public void HideBanner()
	{
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	public bool IsBannerRequested()
	{
		if (bannerView != null) {
			return true;
		} else {
			return false;
		}
	}

	public bool IsInterstitiaRequested()
	{
		if (interstitial != null) {
			return true;
		} else {
			return false;
		}
	}

    public void ShowInterstitial()
	{
		NbLevelLaunch++;
		if (NbLevelLaunch < MaxLevelLaunch) {
			return;
		}

		if (interstitial != null && interstitial.IsLoaded()) {
			IntertitialFailed = false;
			interstitial.Show();
		} else if(IntertitialFailed) {
			IntertitialFailed = false;
			interstitial.Destroy();
			RequestInterstitial();
		}
    }
    
	public bool IsRewardBasedVideoReady()
	{
		if (rewardBasedVideo.IsLoaded()) {
			return true;
		} else {
			return false;
		}
	}

	public static void SShowRewardBasedVideo(GameObject _Asker)
	{
		Instance.ShowRewardBasedVideo(_Asker);
	}

	public void ShowRewardBasedVideo(GameObject _Asker)
	{
		VideoListner = _Asker;

		if (rewardBasedVideo.IsLoaded()) {
			VideoFailed = 0;
			FailedTimer = 0.0f;
			rewardBasedVideo.Show();
		} else {
			if(VideoListner != null)
			{
				if(FailedTimer >= 0.5f)
				{
					int val = VideoFailed == 0 ? 2 : VideoFailed;
					VideoListner.SendMessage ("OnRewardedVideoResponse", val);
					FailedTimer = 0.0f;
					VideoFailed = 0;
				}
				else
				{
					FailedTimer = 0.01f;
				}
			}

			RequestRewardBasedVideo();
		}
	}

	#region Banner callback handlers
	
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		IsBannerShown = true;
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		IsBannerShown = true;
	}	
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		IsBannerShown = false;
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		IsBannerShown = false;
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
	}
	#endregion
	



	#region Interstitial callback handlers
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		IntertitialFailed = true;
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}	
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		interstitial.Destroy();
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
	}
	#endregion
	
	#region RewardBasedVideo callback handlers
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		VideoFailed = 0;
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		if(args.Message.Contains("Network Error")) {			
			VideoFailed = 1;
		} else {
			VideoFailed = 2;
		}
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		RequestRewardBasedVideo();
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		VideoFailed = 0;

		if(VideoListner != null)
		{
			VideoListner.SendMessage ("OnRewardedVideoResponse", VideoFailed);
			VideoListner = null;
		}
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
	}
	#endregion
}
