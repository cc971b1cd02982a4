namespace App.Services.Utils {
    /// <summary>
    /// Gives the order of faces within rounds; F1Only is 0, the default.
    /// </summary>
    public enum FaceOrderMeasureRounds {
        F1Only,
        F1AllF2All,
        F1F2All
    }
}
