namespace App.Services.Utils {
    /// <summary>
    /// Names which inputs define an arc; each member needs a different set of points.
    /// </summary>
    public enum ArcType {
        TwoPointsAndCenterPoints,
        TwoPointsAndRadius,
        ThreePoints
    }
}
