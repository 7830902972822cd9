using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  /// <summary>
  /// Load results arrive only through these events, because LoadAd returns nothing.
  /// </summary>
  internal interface IAdLoaderClient {
    // Raised when an ad load fails.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    // Raised when a native custom template ad is loaded.
    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    // Registers the AdLoader to make a request, which loads an ad.
    void LoadAd(AdRequest request);
  }
}
