using GoogleMobileAds.Api;
using System.Collections.Generic;

namespace GoogleMobileAds.Common {
  /// <summary>
  /// Accessors for one loaded custom-template ad. Text and images are looked up separately by asset
  /// name, and clicks and impressions are reported back through this same object.
  /// </summary>
  internal interface ICustomNativeTemplateClient {
    // Returns the ID of the custom template used to create the native ad.
    string GetTemplateId();

    // Returns an image as a byte array. The input is the name of the image
    // asset.
    byte[] GetImageByteArray(string key);

    // Returns the available asset names of all assets. These are the names
    // that should be used in calls to GetText(assetName) or
    // GetImageByteArray(assetName).
    List<string> GetAvailableAssetNames();

    // Gets the string value for a given asset. If the asset does not exists,
    // this method returns null and a warning is logged. The input is the name
    // of the text asset.
    string GetText(string key);

    // Triggers a click action on a "click link" asset. The input is the name of
    // the click asset.
    void PerformClick(string assetName);

    // Records an impression on the native ad template.
    void RecordImpression();
  }
}
