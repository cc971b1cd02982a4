namespace App.Services.Utils {
    /// <summary>
    /// 道路桩类型【中线,左右边、自定义】
    /// </summary>
    public enum RoadPileType {
        /// <summary>
        /// CustomizeOffset stands for any offset other than the centre line and the two edges.
        /// </summary>
        CenterLine,
        LeftEdge,
        RightEdge,
        CustomizeOffset,
        // How a pile's position is given.
        GridCoordinates,
        LocalCoordinates,
        YZ,
        XZ
    }
}
