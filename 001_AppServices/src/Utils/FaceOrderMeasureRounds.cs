namespace App.Services.Utils {
    /// <summary>
    /// Gives the order of faces within rounds; F1Only is 0, the default.
    /// </summary>
    public enum FaceOrderMeasureRounds {
        F1Only,
        F1AllF2All,
        F1F2All,
        Face1 = F1Only,
        SINGLE_FACE = F1Only,
        Face1ThenF2 = F1AllF2All,
        Face1F2 = F1F2All,
        Face1Face2 = F1F2All,
        Face2ThenF1,
        Face2Face1,
        AUTO_AREA_RADIATION,
        MICRO_AREA_RADIATION
    }
}
