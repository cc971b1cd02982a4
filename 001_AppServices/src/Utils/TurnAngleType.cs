namespace App.Services.Utils {
    /// <summary>
    /// LeftAngle is 0, the default.
    /// </summary>
    public enum TurnAngleType {
        /// <summary>
        /// 左转角(左拐角)
        /// </summary>
        LeftAngle,
        /// <summary>
        /// 右转角(右拐角)
        /// </summary>
        RightAngle,
        // The app's names: the left angle is the interior one.
        Left = LeftAngle,
        LEFT = LeftAngle,
        Interior = LeftAngle,
        RIGHT = RightAngle
    }
}
