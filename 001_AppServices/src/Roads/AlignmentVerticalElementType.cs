namespace App.Services.Roads {
    /// <summary>
    /// Same member names as the horizontal intersection point type, but a separate enum, so the two
    /// don't convert implicitly.
    /// </summary>
    public enum AlignmentVerticalElementType {
        StartPoint,
        IntersectionPoint,
        EndPoint,
        // The app's element names: the first element is the grade, the last the top (PVI), and a
        // parabola between them is an intersection point with a curve radius. The element screen's
        // type parser gives its third kind, the top, as Circular.
        Grade = StartPoint,
        GradeElem = StartPoint,
        Parabolic = IntersectionPoint,
        ParabolicCurve = IntersectionPoint,
        SymParabolaElem = IntersectionPoint,
        TopElem = EndPoint,
        PVI = EndPoint,
        Circular = EndPoint
    }
}
