namespace App.Services.Utils {
    public enum StakeoutGuideType {
        /// <summary>
        /// Gives the axes used for guidance: grid north/east or forward/left of the user.
        /// </summary>
        NorthwardEastward,
        ForwardLeftward,
        // The app's names for the two guides.
        North = NorthwardEastward,
        WS_Coor = NorthwardEastward,
        DirectionIncrement = NorthwardEastward,
        PerPoint = ForwardLeftward,
        Dir_Offset = ForwardLeftward,
        LeftRightAndForwardBackward = ForwardLeftward,
        // The settings screen's two choices: guide along grid axes (line) or toward each point.
        line = NorthwardEastward,
        points = ForwardLeftward
    }
}
