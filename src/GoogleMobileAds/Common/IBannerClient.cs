using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  /// <summary>
  /// Contract for one banner view. Every call returns void, so load success or failure is known
  /// only from these events. Show and hide toggle visibility, while Destroy ends the view.
  /// </summary>
  internal interface IBannerClient {
    // Raised when an ad is received.
    event EventHandler<EventArgs> OnAdLoaded;

    // Raised when an ad request fails.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    // Raised when the ad is opened.
    event EventHandler<EventArgs> OnAdOpening;

    // Raised when the ad is closed.
    event EventHandler<EventArgs> OnAdClosed;

    // Raised when the ad will cause the user to leave the application.
    event EventHandler<EventArgs> OnAdLeavingApplication;

    // Create a native banner ad.
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    // Load an ad on the banner view.
    void LoadAd(AdRequest request);

    // Show the ad.
    void ShowBannerView();

    // Hide the ad.
    void HideBannerView();

    // Destroy the banner ad.
    void DestroyBannerView();
  }
}
