namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// One observed value, such as an angle or a distance.
    /// </summary>
    public interface IObservation
    {
    }

    /// <summary>
    /// The observations of one measurement, found by their type.
    /// </summary>
    public interface IObservationContainer
    {
        T GetObservation<T>() where T : IObservation;

        bool HasObservation<T>() where T : IObservation;
    }

    public enum MeasurementParameterType
    {
        Mode,
        DistancePrecision,
        DirectionalPrecision,
        PointList
    }

    public interface IMeasurementParameter
    {
        MeasurementParameterType Type { get; }
    }

    public enum MeasurementType
    {
        MeasureAngle,
        MeasureAngles,
        MeasureAngleAndDistance,
        AngleAndDistance,
        AngleAndDistanceOnTarget
    }

    public enum MeasurementState
    {
        Idle,
        Measuring,
        STOPPED
    }

    public enum TrackingState
    {
        Idle,
        Locking,
        Stopping,
        Stopped,
        STOPPED
    }

    public interface ISsiMeasurement : ISsiInterface
    {
    }

    public interface ISsiMeasurePoints : ISsiInterface
    {
    }

    public interface ISsiSearchAndMeasure : ISsiInterface
    {
    }

    public interface ISsiTracking : ISsiInterface
    {
    }

    public interface ISsiIdleData : ISsiInterface
    {
    }
}
