namespace App.Services.Roads {
    /// <summary>
    /// None is the default value 0, so an unset alignment reads as undefined.
    /// </summary>
    public enum AlignmentHorizontalDefineMethod {
        None,
        PI,
        Element,
        Intersection = PI,
        IntersectionPoint = PI,
        AlignmentHorizontalElement = Element,
        Nothing = None,
        Null = None,
        Manual_Alignment = 3,
        ARC_ARC_SPI_SPI_LINE_LINE,
        LINE_LINE_ARC_ARC_SPI_SPI,
        Fixed,
        GridCoordinates,
        LocalCoordinates,
        Manual_Path,
        // The road screen's name for an alignment defined by its elements.
        Parameters = Element,
        Weight = Manual_Path + 2
    }
}
