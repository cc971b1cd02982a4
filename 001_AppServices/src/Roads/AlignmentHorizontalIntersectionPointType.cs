namespace App.Services.Roads {
    /// <summary>
    /// Values follow the order along the alignment: start, intersection points, end.
    /// </summary>
    public enum AlignmentHorizontalIntersectionPointType {
        StartPoint,
        IntersectionPoint,
        EndPoint,
        // The app's names: PI is an intersection point; None and NPI (a point that is no PI) are kinds
        // of their own.
        PI = IntersectionPoint,
        PIPoint = IntersectionPoint,
        None = EndPoint + 1,
        NPI
    }
}
