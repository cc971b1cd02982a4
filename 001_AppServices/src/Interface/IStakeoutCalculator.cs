namespace App.Services.Interface
{
    /// <summary>
    /// Tracks progress toward a destination point as positions arrive one at a time.
    /// </summary>
    public interface IStakeoutCalculator : IStakeoutProgressInfo
    {
        double[] DestPoint { get; }
        double[] CurrPosition { get; }
        double[] PrePostion { get; }
        /// <summary>
        /// Horizontal distance within which the destination counts as reached.
        /// </summary>
        double HTolerance { get; }
        /// <summary>
        /// Feed each new position here. The result reports whether the target has been reached.
        /// </summary>
        bool Step(double x, double y, double z);
    }

    /// <summary>
    /// Guidance values shown to the user while walking to a stakeout point.
    /// </summary>
    public interface IStakeoutProgressInfo
    {
        double ToFront { get; }
        double ToLeft { get; }
        double HoriDist { get; }
        double SlopeDist { get; }
        double TurnAngle { get; }
        double VertOffset { get; }
        double GridXOffset { get; }
        double GridYOffset { get; }
        bool Reached { get; }
    }
}
