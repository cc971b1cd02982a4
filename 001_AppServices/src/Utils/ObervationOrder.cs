namespace App.Services.Utils {
    /// <summary>
    /// Gives the target order in the second half of a round: repeated forward or reversed.
    /// </summary>
    public enum ObervationOrder {
        First123Then123,
        First123Then321
    }
}
