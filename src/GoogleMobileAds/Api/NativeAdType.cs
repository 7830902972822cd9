namespace GoogleMobileAds.Api {
  /// <summary>
  /// Native ad type. Enum values for different formats can be
  /// added as new formats are launched.
  /// </summary>
  public enum NativeAdType {
    /// <summary>
    /// Custom template ad format.
    /// </summary>
    CustomTemplate
  }
}
