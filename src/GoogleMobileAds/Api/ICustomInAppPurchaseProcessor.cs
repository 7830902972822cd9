namespace GoogleMobileAds.Api {
  /// <summary>
  /// Receives each custom in-app purchase so the implementation can resolve it.
  /// </summary>
  public interface ICustomInAppPurchaseProcessor {
    // Handles an InAppPurchase for the current game or application.
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
