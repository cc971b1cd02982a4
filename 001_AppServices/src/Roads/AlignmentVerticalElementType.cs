namespace App.Services.Roads {
    /// <summary>
    /// Same member names as the horizontal intersection point type, but a separate enum, so the two
    /// don't convert implicitly.
    /// </summary>
    public enum AlignmentVerticalElementType {
        StartPoint,
        IntersectionPoint,
        EndPoint
    }
}
