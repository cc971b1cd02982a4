namespace App.Services.Utils {
    /// <summary>
    /// Shares the F1Only name with FaceOrderMeasureRounds, but the two types are distinct.
    /// </summary>
    public enum FaceOrderSurvey {
        F1Only,
        F1F2
    }
}
