namespace App.Services.Utils {
    /// <summary>
    /// Names which inputs define an arc; each member needs a different set of points.
    /// </summary>
    public enum ArcType {
        TwoPointsAndCenterPoints,
        TwoPointsAndRadius,
        ThreePoints,
        // The app's names for the same inputs: the arc spinner's clockwise, counter-clockwise and
        // radius entries, and the map's arc kinds.
        ByCenterPoint = TwoPointsAndCenterPoints,
        ByRadius = TwoPointsAndRadius,
        ByChord = ThreePoints,
        CW = TwoPointsAndCenterPoints,
        CCW = ThreePoints,
        R = TwoPointsAndRadius,
        Calculated_Arc = TwoPointsAndCenterPoints,
        Arc = TwoPointsAndRadius,
        Circle = ThreePoints
    }
}
