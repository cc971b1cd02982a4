namespace App.Services.Utils {
    /// <summary>
    /// Shares the F1Only name with FaceOrderMeasureRounds, but the two types are distinct.
    /// </summary>
    public enum FaceOrderSurvey {
        F1Only,
        F1F2,
        // The app's names: both faces (face 1 then face 2) or a single face. The offset survey's
        // Face1ThenF2 comes with a fixed face on every shot, which only one face can follow.
        FACEFRONT = F1F2,
        Face1ThenF2 = F1Only,
        FaceOrderFace1Face2 = F1F2,
        SINGLEFACE = F1Only
    }
}
