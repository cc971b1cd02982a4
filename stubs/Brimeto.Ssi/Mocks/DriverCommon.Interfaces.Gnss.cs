// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss: the
// position observations a GNSS driver reports, the reference station, and the bases of the option
// code, electronic bubble and RTX quick start features. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.ElectronicBubble;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss
{
    /// <summary>A position observation of a given type.</summary>
    public abstract class Observation : IObservation
    {
        protected Observation(ObservationType type)
        {
            Type = type;
        }

        public ObservationType Type { get; private set; }
    }

    /// <summary>The observations of one position update; each is found by its type.</summary>
    public class ObservationContainer : IObservationContainer
    {
        private readonly List<Observation> observations = new List<Observation>();

        public void Add(Observation observation)
        {
            observations.Add(observation);
        }

        public bool HasObservation<TObservation>(ObservationType type) where TObservation : IObservation
        {
            return observations.Any(o => o.Type == type && o is TObservation);
        }

        /// <summary>The observation of the given type; throws when the update holds none.</summary>
        public TObservation GetObservation<TObservation>(ObservationType type) where TObservation : IObservation
        {
            var observation = observations.FirstOrDefault(o => o.Type == type && o is TObservation);
            if (observation == null)
                throw new ArgumentException("The update holds no observation of type " + type + ".", nameof(type));
            return (TObservation)(object)observation;
        }
    }

    public class CoordinateObservation : Observation, ICoordinateObservation
    {
        public CoordinateObservation(Coordinates coordinates) : base(ObservationType.Coordinate)
        {
            Coordinates = coordinates;
        }

        public Coordinates Coordinates { get; private set; }
    }

    public class SolutionTypeObservation : Observation, ISolutionTypeObservation
    {
        public SolutionTypeObservation(SolutionType solutionType) : base(ObservationType.SolutionType)
        {
            SolutionType = solutionType;
        }

        public SolutionType SolutionType { get; private set; }
    }

    public class DilutionOfPrecisionObservation : Observation, IDilutionOfPrecisionObservation
    {
        public DilutionOfPrecisionObservation(double pdop, double hdop, double vdop) : base(ObservationType.DilutionOfPrecision)
        {
            PDOP = pdop;
            HDOP = hdop;
            VDOP = vdop;
        }

        public double PDOP { get; private set; }

        public double HDOP { get; private set; }

        public double VDOP { get; private set; }
    }

    /// <summary>Horizontal and vertical precision of the position, in metres.</summary>
    public class PrecisionObservation : Observation, IPrecisionObservation
    {
        public PrecisionObservation(double horizontalPrecision, double verticalPrecision) : base(ObservationType.Precision)
        {
            HorizontalPrecision = horizontalPrecision;
            VerticalPrecision = verticalPrecision;
        }

        public double HorizontalPrecision { get; private set; }

        public double VerticalPrecision { get; private set; }
    }

    public class GpsTimeObservation : Observation, IGpsTimeObservation
    {
        public GpsTimeObservation(DateTime gpsTime, int leapSeconds) : base(ObservationType.GpsTime)
        {
            GpsTime = gpsTime;
            LeapSeconds = leapSeconds;
        }

        public DateTime GpsTime { get; private set; }

        public int LeapSeconds { get; private set; }
    }

    public class ReferenceStation : IReferenceStation
    {
        public ReferenceStation(Coordinates coordinates, string name, int id, double antennaHeight, IAdvancedBaseData advancedBaseData)
        {
            Coordinates = coordinates;
            Name = name;
            ID = id;
            AntennaHeight = antennaHeight;
            AdvancedBaseData = advancedBaseData;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public Coordinates Coordinates { get; private set; }

        public double AntennaHeight { get; private set; }

        public IAdvancedBaseData AdvancedBaseData { get; private set; }
    }

    public abstract class SsiOptionCodeBase : ISsiOptionCode
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.OptionCode; }
        }

        public abstract void InstallOptionCode(string code);
    }

    /// <summary>How long a calibration stays valid and when the last one was made.</summary>
    public class CalibrationAgeInformation
    {
        public CalibrationAgeInformation(int validityDurationDays, DateTime lastCalibration)
        {
            ValidityDurationDays = validityDurationDays;
            LastCalibration = lastCalibration;
        }

        public int ValidityDurationDays { get; private set; }

        public DateTime LastCalibration { get; private set; }
    }

    public abstract class SsiElectronicBubbleBetaBase : ISsiElectronicBubbleBeta
    {
        public event EventHandler<TiltValuesChangedEventArgs> TiltValuesChanged;

        public event EventHandler<ElectronicBubbleStateChangedEventArgs> ElectronicBubbleStateChanged;

        protected SsiElectronicBubbleBetaBase(SensorCommonState initialState)
        {
            ElectronicBubbleState = initialState;
            StreamingState = StreamingState.Stopped;
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.ElectronicBubbleBeta; }
        }

        public SensorCommonState ElectronicBubbleState { get; private set; }

        public StreamingState StreamingState { get; protected set; }

        public abstract TiltValues GetTiltValues();

        public abstract void StartStreamingTiltValues();

        public abstract void StopStreamingTiltValues();

        public abstract void SetCalibrationAgeLimit(int calibrationAgeLimit);

        public abstract CalibrationAgeInformation GetCalibrationAgeInformation();

        protected void OnTiltValuesChanged(TiltValues tiltValues)
        {
            TiltValuesChanged?.Invoke(this, new TiltValuesChangedEventArgs(tiltValues));
        }

        protected void OnElectronicBubbleStateChanged(SensorCommonState state)
        {
            ElectronicBubbleState = state;
            ElectronicBubbleStateChanged?.Invoke(this, new ElectronicBubbleStateChangedEventArgs(state));
        }
    }

    public abstract class SsiRtxQuickStartBetaBase : ISsiRtxQuickStartBeta
    {
        private RtxInitializationState currentState = RtxInitializationState.NotInitializable;

        public event EventHandler<RtxInitializationStateChangedEventArgs> RtxInitializationStateChanged;

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.RtxQuickStartBeta; }
        }

        public RtxInitializationState CurrentState
        {
            get { return currentState; }
            protected set
            {
                if (value == currentState)
                    return;
                currentState = value;
                RtxInitializationStateChanged?.Invoke(this, new RtxInitializationStateChangedEventArgs(value));
            }
        }

        public abstract void InitRtxReferencePosition(Coordinates coordinates);

        public abstract void CompleteInitialization();

        public abstract void CancelInitRtxReferencePosition();

        public IAsyncResult BeginInitRtxReferencePosition(Coordinates coordinates, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(InitRtxReferencePosition, coordinates, callback, state);
        }

        public void EndInitRtxReferencePosition(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }
}
