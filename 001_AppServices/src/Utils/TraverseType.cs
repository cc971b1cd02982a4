namespace App.Services.Utils {
    /// <summary>
    /// Open is 0, the default traverse kind.
    /// </summary>
    public enum TraverseType {
        /// <summary>
        /// 支导线
        /// </summary>
        OpenTraverse,
        /// <summary>
        /// 附合导线
        /// </summary>
        ConnectingTraverse,
        /// <summary>
        /// 闭合
        /// </summary>
        ClosedTraverse,
        // The app's names. The new-traverse screen reads its kinds as CW (the default), CCW and
        // DIRECTION. The traverse screen closes a ClosedLoop on the end point and a ClosedLine on
        // the start point.
        Open = OpenTraverse,
        CW = OpenTraverse,
        Connecting = ConnectingTraverse,
        ClosedLoop = ConnectingTraverse,
        CCW = ConnectingTraverse,
        Closed = ClosedTraverse,
        CLOSED = ClosedTraverse,
        ClosedLine = ClosedTraverse,
        DIRECTION = ClosedTraverse
    }
}
