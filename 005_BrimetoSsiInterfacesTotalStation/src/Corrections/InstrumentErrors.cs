namespace Brimeto.Ssi.Interfaces.TotalStation.Corrections
{
    /// <summary>A collimation error: the horizontal and vertical offset of a line of sight.</summary>
    public interface ICollimationError : IInstrumentError
    {
        double HorizontalAngle { get; }

        double VerticalAngle { get; }
    }

    public interface IOpticalCollimationError : ICollimationError { }
    public interface ITrackerCollimationError : ICollimationError { }
    public interface IGreenHighPowerLaserCollimationError : ICollimationError { }
    public interface ITrunnionAxisError : IInstrumentError { }
    public interface ITiltOffset : IInstrumentError { }
}
