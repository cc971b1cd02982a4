namespace App.Services.Utils {
    /// <summary>
    /// Gives the target order in the second half of a round: repeated forward or reversed.
    /// </summary>
    public enum ObervationOrder {
        First123Then123,
        First123Then321,
        // The app's names for the same two orders.
        Forward = First123Then123,
        FromLowToHigh = First123Then123,
        DISTANCEANDPROJECTION = First123Then123,
        Backward = First123Then321,
        FromHighToLow = First123Then321,
        PROJECTIONANDDISTANCE = First123Then321
    }
}
