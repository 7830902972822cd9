namespace GoogleMobileAds.Api {
  /// <summary>
  /// Default IAP processor that handles standard products only.
  /// </summary>
  public interface IDefaultInAppPurchaseProcessor {
    /// <summary>
    /// Processes a completed in-app purchase transaction.
    /// </summary>
    /// <param name="result">The result of the purchase.</param>
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

    /// <summary>
    /// Returns whether this is a valid purchase.
    /// </summary>
    /// <param name="sku">The sku of the product being validated.</param>
    /// <returns>True if this is a valid purchase.</returns>
    bool IsValidPurchase(string sku);

    /// <summary>
    /// Returns a base 64 encoded string of the Android public key.
    /// </summary>
    /// <value>The Android public key.</value>
    string AndroidPublicKey { get; }
  }
}
