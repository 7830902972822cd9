namespace GoogleMobileAds.Api {
  /// <summary>
  /// A completed standard purchase, finished once its product is delivered.
  /// </summary>
  public interface IInAppPurchaseResult {
    // Gets the ProductId from the InAppPurchase
    string ProductId { get; }

    // Informs Store Kit that product was delivered.
    void FinishPurchase();
  }
}
