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
        ClosedTraverse
    }
}
