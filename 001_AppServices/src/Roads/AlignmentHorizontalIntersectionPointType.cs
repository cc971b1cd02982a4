namespace App.Services.Roads {
    /// <summary>
    /// Values follow the order along the alignment: start, intersection points, end.
    /// </summary>
    public enum AlignmentHorizontalIntersectionPointType {
        StartPoint,
        IntersectionPoint,
        EndPoint,
        // The app's names: PI is an intersection point. The point screen's type parser gives its
        // start point as None and its end point as NPI (a point that is no PI).
        PI = IntersectionPoint,
        PIPoint = IntersectionPoint,
        None = StartPoint,
        NPI = EndPoint
    }
}
