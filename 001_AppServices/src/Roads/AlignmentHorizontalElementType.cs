namespace App.Services.Roads {
    /// <summary>
    /// The order fixes the stored values: Line 0, Arc 1, Transition 2.
    /// </summary>
    public enum AlignmentHorizontalElementType {
        Line,
        Arc,
        Transition,
        // Other names the app screens use for the same kinds.
        Straight = Line,
        AlignmentHorzElementLine = Line,
        Circular = Arc,
        AlignmentHorzElementArc = Arc,
        Clothoid = Transition,
        Spiral = Transition,
        AlignmentHorzElementSpiral = Transition
    }
}
