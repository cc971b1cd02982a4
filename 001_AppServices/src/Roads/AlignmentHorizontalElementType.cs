namespace App.Services.Roads {
    /// <summary>
    /// The order fixes the stored values: Line 0, Arc 1, Transition 2.
    /// </summary>
    public enum AlignmentHorizontalElementType {
        Line,
        Arc,
        Transition
    }
}
