namespace App.Services.Roads {
    /// <summary>
    /// Values follow the order along the alignment: start, intersection points, end.
    /// </summary>
    public enum AlignmentHorizontalIntersectionPointType {
        StartPoint,
        IntersectionPoint,
        EndPoint
    }
}
