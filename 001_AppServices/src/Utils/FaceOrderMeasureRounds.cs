namespace App.Services.Utils {
    /// <summary>
    /// Gives the order of faces within rounds; F1Only is 0, the default.
    /// </summary>
    public enum FaceOrderMeasureRounds {
        F1Only,
        F1AllF2All,
        F1F2All,
        // The traverse's names for the orders the rounds settings store: face 1 only, and each target on face 2 then face 1.
        Face1 = F1AllF2All,
        SINGLE_FACE = F1Only,
        Face1ThenF2 = F1AllF2All,
        Face1F2 = F1F2All,
        Face1Face2 = F1F2All,
        Face2ThenF1,
        Face2Face1 = Face2ThenF1,
        AUTO_AREA_RADIATION = Face2ThenF1 + 2,
        MICRO_AREA_RADIATION
    }
}
