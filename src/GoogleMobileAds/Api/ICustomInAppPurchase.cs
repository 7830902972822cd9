namespace GoogleMobileAds.Api {
  /// <summary>
  /// One custom purchase. Only the first resolution recorded counts, and Success applies if none is
  /// recorded.
  /// </summary>
  public interface ICustomInAppPurchase {
    // Gets the ProductId from the InAppPurchase
    string ProductId { get; }

    // Records the completed PurchaseResolutionType for the purchase.
    // Acknowledge can only be called once, subsequent calls are ignored.
    // If RecordResolution is not called, it will be implicitly called with
    // result of PurchaseResolutionType.Success.
    void RecordResolution(PurchaseResolutionType resolution);
  }
}
