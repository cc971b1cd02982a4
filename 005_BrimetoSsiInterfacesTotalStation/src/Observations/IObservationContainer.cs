/*
 * Declares the measurement vocabulary of a total station: observation interfaces that each carry
 * one kind of value, a container that hands them out by type, parameter interfaces tagged by
 * MeasurementParameterType, and service interfaces built on ISsiInterface. Through ISsiMeasurement
 * a caller asks which measurement types are supported and, for each type, which parameter types.
 * It then creates parameters, measures, and reads the resulting IObservationContainer. Measuring
 * and cancelling are offered both as blocking calls and as Begin/End pairs, while tracking pushes
 * its observations through an event instead of returning them.
 */
using System;
using System.Collections.Generic;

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
        /// <summary>
        /// The type argument selects the observation, for example
        /// GetObservation&lt;IDistanceObservation&gt;() for the slope distance;
        /// HasObservation&lt;T&gt; asks about the same type without fetching it.
        /// </summary>
        T GetObservation<T>() where T : IObservation;

        bool HasObservation<T>() where T : IObservation;
    }

    public enum MeasurementParameterType
    {
        Mode,
        DistancePrecision,
        DirectionalPrecision,
        ParameterTypeDirectionalPrecision,
        ParameterTypeEdmTimeout,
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
        AngleAndDistanceOnTarget,
        // The names of the survey platform's measurement types, which 008's optical controller
        // converts by name.
        Angles = MeasureAngles,
        /// <summary>
        /// Angles and AnglesAndDistance are aliases with the same underlying values as
        /// MeasureAngles and AngleAndDistance, so each pair compares equal, and ToString on such a
        /// value may give either name.
        /// </summary>
        AnglesAndDistance = AngleAndDistance
    }

    public enum MeasurementState
    {
        Unknown,
        Idle,
        Ready,
        Measuring,
        InProgress,
        Completed,
        Canceling,
        Cancelling,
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
        MeasurementState MeasurementState { get; }

        IEnumerable<MeasurementType> ListSupportedMeasurementTypes();

        /// <summary>
        /// Parameter support depends on the measurement type, so the list is requested per type;
        /// IsSupported checks a single pair.
        /// </summary>
        IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType measurementType);

        bool IsSupported(MeasurementType measurementType, MeasurementParameterType parameterType);

        IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType parameterType);

        IObservationContainer Measure(MeasurementSettings settings);
        /// <summary>
        /// BeginMeasure returns an IAsyncResult that must be handed to EndMeasure, which yields the
        /// observations as an IObservationContainer, as Measure does; callback and state follow the
        /// usual .NET Begin/End pattern.
        /// </summary>
        IAsyncResult BeginMeasure(MeasurementSettings settings, AsyncCallback callback, object state);
        IObservationContainer EndMeasure(IAsyncResult asyncResult);

        void CancelMeasure();
        IAsyncResult BeginCancelMeasure(AsyncCallback callback, object state);
        void EndCancelMeasure(IAsyncResult asyncResult);
    }

    public interface ISsiMeasurePoints : ISsiInterface
    {
    }

    public interface ISsiSearchAndMeasure : ISsiInterface
    {
    }

    public interface ISsiTracking : ISsiInterface
    {
        /// <summary>
        /// Tracking delivers its observations only through this event, since StartTracking returns
        /// nothing.
        /// </summary>
        event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;

        TrackingState TrackingState { get; }

        IEnumerable<TrackingMode> ListSupportedTrackingModes();

        void StartTracking(TrackingMode mode);

        void StopTracking();
    }

    public interface ISsiIdleData : ISsiInterface
    {
    }

    public interface IAngleAccuracyObservation : IObservation
    {
        double HorizontalAngleAccuracy { get; }

        double VerticalAngleAccuracy { get; }
    }

    public interface IAngleObservation : IObservation
    {
        SphericalAngles Angles { get; }
    }

    public interface IAnglePrecisionObservation : IObservation
    {
        double HorizontalAnglePrecision { get; }

        double VerticalAnglePrecision { get; }
    }

    public interface IDirectionalPrecisionObservation : IObservation
    {
        double DirectionalPrecision { get; }
    }

    public interface IDistanceAccuracyObservation : IObservation
    {
        double SlopeDistanceAccuracy { get; }
    }

    public interface IDistanceObservation : IObservation
    {
        double SlopeDistance { get; }
    }

    public interface IDistancePrecisionObservation : IObservation
    {
        double SlopeDistancePrecision { get; }
    }

    public interface IMeasurementParameterDirectionalPrecision : IMeasurementParameter
    {
        double StandardDeviation { get; set; }
    }

    public interface IMeasurementParameterDistancePrecision : IMeasurementParameter
    {
        double StandardDeviation { get; set; }
    }

    public enum MeasurementMode
    {
        Auto,
        Fast
    }

    public interface IMeasurementParameterMode : IMeasurementParameter
    {
        MeasurementMode Mode { get; set; }
    }

    /// <summary>
    /// Tilt of the instrument across (trunnion) and along (sighting) the telescope.
    /// </summary>
    public interface ITiltObservation : IObservation
    {
        double Trunnion { get; }

        double Sighting { get; }
    }

    public interface ITimeObservation : IObservation
    {
        DateTime TimeUtc { get; }
    }

    public enum TrackingMode
    {
        Slow,
        Fast,
        Normal
    }
}
