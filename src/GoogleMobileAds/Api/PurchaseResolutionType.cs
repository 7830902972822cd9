namespace GoogleMobileAds.Api {
  /// <summary>
  /// Outcome passed to RecordResolution. Success applies when none is recorded.
  /// </summary>
  public enum PurchaseResolutionType {
    // The custom payment failed.
    Failure,

    // The custom payment was successful.
    Success,

    // The custom payment was cancelled.
    Cancelled,
    
    // The product was invalid.
    InvalidProduct,
  };
}
