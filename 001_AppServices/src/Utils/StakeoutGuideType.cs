namespace App.Services.Utils {
    public enum StakeoutGuideType {
        /// <summary>
        /// Gives the axes used for guidance: grid north/east or forward/left of the user.
        /// </summary>
        NorthwardEastward,
        ForwardLeftward
    }
}
