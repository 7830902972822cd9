/*
 * Screen placements a banner view can take when it is created.
 */
namespace GoogleMobileAds.Api {
  public enum AdPosition {
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
  };
}
