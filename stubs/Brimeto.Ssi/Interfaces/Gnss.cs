// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Gnss.*: the GNSS
// receiver's feature interfaces (positioning, RTK, data logging, satellites, antenna, radio, files),
// their parameters, observations and events. Written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Gnss
{
    /// <summary>A geographic position: angles in radians, height in metres.</summary>
    public class Coordinates
    {
        public Coordinates(double longitude, double latitude, double height)
        {
            Longitude = longitude;
            Latitude = latitude;
            Height = height;
        }

        public double Longitude { get; private set; }

        public double Latitude { get; private set; }

        public double Height { get; private set; }
    }

    public enum PositionRate
    {
    }

    /// <summary>Names the GNSS feature interfaces.</summary>
    public class InterfaceTypeGnss : InterfaceType
    {
        protected InterfaceTypeGnss(string name) : base(name)
        {
        }

        public static readonly InterfaceType<RtxQuickStart.ISsiRtxQuickStartBeta> RtxQuickStartBeta = new InterfaceType<RtxQuickStart.ISsiRtxQuickStartBeta>("RtxQuickStartBeta");
        public static readonly InterfaceType<Positioning.ISsiPositioning> Positioning = new InterfaceType<Positioning.ISsiPositioning>("Positioning");
        public static readonly InterfaceType<Rtk.ISsiRtkSurvey> RtkSurvey = new InterfaceType<Rtk.ISsiRtkSurvey>("RtkSurvey");
        public static readonly InterfaceType<Satellites.ISsiSatellites> Satellites = new InterfaceType<Satellites.ISsiSatellites>("Satellites");
        public static readonly InterfaceType<Antenna.ISsiAntenna> Antenna = new InterfaceType<Antenna.ISsiAntenna>("Antenna");
        public static readonly InterfaceType<ElectronicBubble.ISsiElectronicBubbleBeta> ElectronicBubbleBeta = new InterfaceType<ElectronicBubble.ISsiElectronicBubbleBeta>("ElectronicBubbleBeta");
        public static readonly InterfaceType<NMEAOutput.ISsiNmeaOutputBeta> NmeaOutputBeta = new InterfaceType<NMEAOutput.ISsiNmeaOutputBeta>("NmeaOutputBeta");
        public static readonly InterfaceType<ISsiOptionCode> OptionCode = new InterfaceType<ISsiOptionCode>("OptionCode");
    }

    public enum LoggingInfoType
    {
        LogState,
        SessionState,
        SurveyMode,
        SurveyType,
        SurveyMotionState,
        LogFileInfo,
        LogStartTime,
        LoggingTime,
        LoggingTimeFastStatic,
        LogTimeToGo,
        AvailableMemory,
        AchievedBaselineLength
    }

    /// <summary>Free memory of the receiver.</summary>
    public interface IAvailableMemory : DataLog.ILogInfo
    {
        ulong Bytes { get; }
    }

    /// <summary>A way the receiver gets its corrections.</summary>
    public interface ILinkParameter
    {
    }

    public interface ILinkParameterInternalInternetSettings : ILinkParameter
    {
        string APN { get; set; }

        string Pin { get; set; }

        string User { get; set; }

        string Password { get; set; }
    }

    public interface ILinkParameterExternalRadioSettings : ILinkParameter
    {
        int Port { get; set; }

        int BaudRate { get; set; }

        int DataBits { get; set; }

        Parity Parity { get; set; }

        int StopBits { get; set; }
    }

    public interface ILinkParameterInternalBluetoothSettings : ILinkParameter
    {
    }

    public class ReferenceStationUpdateEventArgs : EventArgs
    {
        public ReferenceStationUpdateEventArgs(Rtk.IReferenceStation referenceStation)
        {
            ReferenceStation = referenceStation;
        }

        public Rtk.IReferenceStation ReferenceStation { get; private set; }
    }

    public class DatumRtcmParametersEventArgs : EventArgs
    {
        public DatumRtcmParametersEventArgs(Rtk.DatumRTCMParameters parameters)
        {
            DatumRTCMParameters = parameters;
        }

        public Rtk.DatumRTCMParameters DatumRTCMParameters { get; private set; }
    }

    public class DatumRtcmGridResidualsEventArgs : EventArgs
    {
        public DatumRtcmGridResidualsEventArgs(Rtk.DatumRTCMGridResiduals residuals)
        {
            DatumRTCMGridResiduals = residuals;
        }

        public Rtk.DatumRTCMGridResiduals DatumRTCMGridResiduals { get; private set; }
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Antenna
{
    public enum AntennaType
    {
        Internal,
        External
    }

    public enum MeasurementMethod
    {
        Vertical
    }

    /// <summary>Antenna height and how it was measured.</summary>
    public class AntennaHeightConfiguration
    {
        public AntennaHeightConfiguration(double height, MeasurementMethod measurementMethod)
        {
            Height = height;
            MeasurementMethod = measurementMethod;
        }

        public double Height { get; private set; }

        public MeasurementMethod MeasurementMethod { get; private set; }
    }

    public interface IAntenna
    {
        AntennaType Type { get; }

        AntennaHeightConfiguration HeightConfiguration { get; set; }
    }

    public interface IAntennaInternal : IAntenna
    {
        int ID { get; }

        string SerialNumber { get; }
    }

    public interface IAntennaExternal : IAntenna
    {
        int ID { get; set; }

        string SerialNumber { get; set; }
    }

    public interface ILogAntennaHeightParameter : DataLog.ILogParameter
    {
        AntennaHeightConfiguration HeightConfiguration { get; set; }
    }

    public interface ISsiAntenna : ISsiInterface
    {
        IReadOnlyList<AntennaType> ListSupportedAntennaTypes();

        IAntenna GetAntenna(AntennaType type);

        void SetAntenna(IAntenna antenna);
        IAsyncResult BeginSetAntenna(IAntenna antenna, AsyncCallback callback, object state);
        void EndSetAntenna(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.DataLog
{
    using Brimeto.Ssi.Logging;

    public enum SurveyLogSessionType
    {
        Static,
        FastStatic,
        Kinematic,
        HighAccuracyBaseSite,
        StaticCheck,
        AutoLogging
    }

    public enum LogParameterType
    {
        LogPointName,
        LogPointCode,
        LogInterval,
        LogDuration,
        LogAntennaHeight,
        LogFile
    }

    public interface ILogParameter
    {
    }

    public interface ILogPointNameParameter : ILogParameter
    {
        string Name { get; set; }
    }

    public interface ILogPointCodeParameter : ILogParameter
    {
        string Code { get; set; }
    }

    public interface ILogIntervalParameter : ILogParameter
    {
        /// <summary>Seconds between epochs.</summary>
        double Interval { get; set; }
    }

    public interface ILogDurationParameter : ILogParameter
    {
        /// <summary>Seconds.</summary>
        uint Duration { get; set; }
    }

    public interface ILogFileParameter : ILogParameter
    {
        string FilePath { get; set; }

        string FileName { get; set; }
    }

    /// <summary>The kind of session and the parameters it is started with.</summary>
    public class LogSettings
    {
        private readonly List<ILogParameter> parameters = new List<ILogParameter>();

        public LogSettings(SurveyLogSessionType logSessionType)
        {
            LogSessionType = logSessionType;
        }

        public SurveyLogSessionType LogSessionType { get; private set; }

        public IEnumerable<ILogParameter> Parameters
        {
            get { return parameters; }
        }

        public void Add(ILogParameter parameter)
        {
            parameters.Add(parameter);
        }
    }

    /// <summary>One value of the logging information a session reports.</summary>
    public interface ILogInfo
    {
    }

    public interface ILogState : ILogInfo
    {
        LogState LogActivityState { get; }
    }

    public enum SessionState
    {
    }

    public interface ILogSessionState : ILogInfo
    {
        SessionState SessionState { get; }
    }

    public enum SurveyMode
    {
    }

    public interface ILogSurveyMode : ILogInfo
    {
        SurveyMode SurveyMode { get; }
    }

    public interface ILogSurveyType : ILogInfo
    {
        SurveyLogSessionType SurveyType { get; }
    }

    public enum SurveyMotionState
    {
    }

    public interface ILogSurveyMotionState : ILogInfo
    {
        SurveyMotionState SurveyMotionState { get; }
    }

    public interface IReceiverFileInfo
    {
        string FileName { get; }

        DateTime Created { get; }

        uint Size { get; }
    }

    public interface ILogFileInfo : ILogInfo
    {
        IReceiverFileInfo ReceiverFileInfo { get; }
    }

    public interface ILogStartTime : ILogInfo
    {
        DateTime StartTime { get; }
    }

    public interface ILogTime : ILogInfo
    {
        /// <summary>Seconds logged.</summary>
        uint Time { get; }
    }

    public interface ILogTimeToGo : ILogInfo
    {
        /// <summary>Seconds still to log.</summary>
        int Time { get; }
    }

    /// <summary>Time still needed with 4, 5 and 6 satellites in a fast static occupation.</summary>
    public interface ILogTimeFastStatic : ILogInfo
    {
        uint Time4SV { get; }

        uint Time5SV { get; }

        uint Time6SV { get; }
    }

    public interface ILogAchievedBaselineLength : ILogInfo
    {
        double BaselineLength { get; }
    }

    public interface ILogInfoContainer
    {
        bool HasLogInfo<TLogInfo>(LoggingInfoType type) where TLogInfo : ILogInfo;

        TLogInfo GetLogInfo<TLogInfo>(LoggingInfoType type) where TLogInfo : ILogInfo;
    }

    public class LogInfoUpdateEventArgs : EventArgs
    {
        public LogInfoUpdateEventArgs(ILogInfoContainer logInfoContainer)
        {
            LogInfoContainer = logInfoContainer;
        }

        public ILogInfoContainer LogInfoContainer { get; private set; }
    }

    /// <summary>A running data logging session.</summary>
    public interface ISurveyLogSession
    {
        event EventHandler<LogInfoUpdateEventArgs> LogInfoUpdate;

        SurveyLogSessionType SurveyLogSessionType { get; }

        LogState LogState { get; }

        /// <summary>Where the session logs to.</summary>
        ILogFileParameter CurrentDataLog { get; }

        IEnumerable<string> ListDataLog(string filePath);

        void DeleteDataLog(string filePath, string fileName);
    }

    public interface IFastStaticSurveyLogSession : ISurveyLogSession
    {
        bool IsSupportedSessionLogParameterType(LogParameterType parameterType);

        IAsyncResult BeginStartMeasurement(LogSettings settings, AsyncCallback callback, object state);
        void EndStartMeasurement(IAsyncResult asyncResult);

        IAsyncResult BeginStoreMeasurement(LogSettings settings, AsyncCallback callback, object state);
        void EndStoreMeasurement(IAsyncResult asyncResult);
    }

    public interface ISsiDataLogSurvey : ISsiInterface
    {
        LogSettings CurrentLogSettings { get; }

        List<SurveyLogSessionType> ListSupportedSessionTypes();

        bool IsSupported(SurveyLogSessionType sessionType);

        bool IsSupported(SurveyLogSessionType sessionType, LogParameterType parameterType);

        TLogParameter CreateLogParameter<TLogParameter>(LogParameterType parameterType) where TLogParameter : ILogParameter;

        IAsyncResult BeginStartSurvey(LogSettings settings, AsyncCallback callback, object state);
        ISurveyLogSession EndStartSurvey(IAsyncResult asyncResult);

        IAsyncResult BeginEndSurvey(AsyncCallback callback, object state);
        void EndEndSurvey(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Positioning
{
    public enum ObservationType
    {
        Coordinate,
        CorrectionAge,
        Epoch,
        DilutionOfPrecision,
        ExtendedDilutionOfPrecision,
        GpsTime,
        SolutionType,
        Rms,
        Precision,
        RtkStatus,
        Satellites,
        ReferenceSource,
        ReferenceSystem,
        RTXPositioningType,
        RTXVelocity,
        VCV,
        GeoidUndulation,
        GroundCoordinate,
        GroundPrecision,
        MagneticDisturbance,
        PositionSigma,
        RatioAtInitialization,
        RtkProgress,
        Tilt,
        TiltPrecision,
        Velocity
    }

    /// <summary>One value of a position update.</summary>
    public interface IObservation
    {
    }

    /// <summary>The observations of one position update, found by their type.</summary>
    public interface IObservationContainer
    {
        bool HasObservation<TObservation>(ObservationType type) where TObservation : IObservation;

        TObservation GetObservation<TObservation>(ObservationType type) where TObservation : IObservation;
    }

    public class PositioningObservationEventArgs : EventArgs
    {
        private readonly IObservationContainer observations;

        public PositioningObservationEventArgs(IObservationContainer observations)
        {
            this.observations = observations;
        }

        public IObservationContainer GetObservations()
        {
            return observations;
        }
    }

    public enum PositioningParameterType
    {
        MotionState,
        PositionRate,
        kPPT_MotionState
    }

    public enum MotionState
    {
        kMotionStateDynamic
    }

    public enum SolutionType
    {
        Autonomous,
        RtkFixed
    }

    public enum RTKErrorStatus
    {
    }

    public enum RTKProgressStatus
    {
    }

    public enum ReferenceFrame
    {
        None,
        ITRF2014
    }

    /// <summary>The epoch an RTX position is given at.</summary>
    public enum ReferenceFrameEpoch
    {
        Now
    }

    public enum TectonicPlate
    {
        None,
        NoPlateModel
    }

    public enum RTXPositionType
    {
        Unknown
    }

    public interface ICoordinateObservation : IObservation
    {
        Coordinates Coordinates { get; }
    }

    public interface IGroundCoordinateObservation : IObservation
    {
        Coordinates Coordinates { get; }
    }

    public interface ICorrectionAgeObservation : IObservation
    {
        TimeSpan Age { get; }
    }

    public interface IEpochObservation : IObservation
    {
        int Epoch { get; }
    }

    public interface IDilutionOfPrecisionObservation : IObservation
    {
        double HDOP { get; }

        double VDOP { get; }

        double PDOP { get; }
    }

    public interface IExtendedDilutionOfPrecisionObservation : IDilutionOfPrecisionObservation
    {
        double GDOP { get; }

        double TDOP { get; }
    }

    public interface IGpsTimeObservation : IObservation
    {
        DateTime GpsTime { get; }
    }

    public interface ISolutionTypeObservation : IObservation
    {
        SolutionType SolutionType { get; }
    }

    public interface IRmsObservation : IObservation
    {
        double Rms { get; }
    }

    public interface IPrecisionObservation : IObservation
    {
        double HorizontalPrecision { get; }

        double VerticalPrecision { get; }
    }

    public interface IGroundPrecisionObservation : IPrecisionObservation
    {
    }

    public interface IRtkStatusObservation : IObservation
    {
        RTKErrorStatus RTKErrorStatus { get; }
    }

    public interface IRtkProgressObservation : IObservation
    {
        RTKProgressStatus RTKProgressStatus { get; }
    }

    public interface ISatellitesObservation : IObservation
    {
        int NumberOfSatellites { get; }
    }

    public interface IReferenceSourceObservation : IObservation
    {
        Coordinates Coordinates { get; }

        double Epoch { get; }

        ReferenceFrame ReferenceFrame { get; }
    }

    public interface IReferenceSystemObservation : IObservation
    {
        double Epoch { get; }

        ReferenceFrame ReferenceFrame { get; }

        TectonicPlate TectonicPlate { get; }
    }

    public interface IRTXPositionTypeObservation : IObservation
    {
        RTXPositionType RtxPositionType { get; }
    }

    public interface IRTXVelocityObservation : IObservation
    {
        double X { get; }

        double Y { get; }

        double Z { get; }
    }

    /// <summary>Variance-covariance of the position.</summary>
    public interface IVCVObservation : IObservation
    {
        double UnitVariance { get; }
        double VCVxx { get; }
        double VCVxy { get; }
        double VCVxz { get; }
        double VCVyy { get; }
        double VCVyz { get; }
        double VCVzz { get; }
    }

    public interface IGeoidUndulationObservation : IObservation
    {
        double Deviation { get; }
    }

    public interface IMagneticDisturbanceObservation : IObservation
    {
        double MagneticDirectionDisturbance { get; }

        double MagneticStrengthDisturbance { get; }
    }

    /// <summary>Error ellipse and sigmas of the position.</summary>
    public interface IPositionSigmaObservation : IObservation
    {
        double SigmaNorth { get; }
        double SigmaEast { get; }
        double SigmaHeight { get; }
        double CovarianceNE { get; }
        double SemiMajorAxis { get; }
        double SemiMinorAxis { get; }
        double Orientation { get; }
    }

    public interface IRatioAtInitializationObservation : IObservation
    {
        double Ratio { get; }
    }

    /// <summary>Tilt of a receiver with a tilt sensor.</summary>
    public interface ITiltObservation : IObservation
    {
        double Pitch { get; }

        double Roll { get; }

        double Yaw { get; }
    }

    public interface ITiltPrecisionObservation : IObservation
    {
        double PitchPrecision { get; }

        double RollPrecision { get; }

        double YawPrecision { get; }
    }

    public interface IVelocityObservation : IObservation
    {
        double Heading { get; }

        double Horizontal { get; }

        double Vertical { get; }
    }

    public interface ISsiPositioning : ISsiInterface
    {
        event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;

        IEnumerable<PositioningParameterType> ListSupportedPositioningParameterTypes();

        void StartPositioning(PositioningSettings settings);

        void StopPositioning();

        IAsyncResult BeginStopPositioning(AsyncCallback callback, object state);
        void EndStopPositioning(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Rtk
{
    /// <summary>Link kinds; the first ones keep the order of the survey core's link types.</summary>
    public enum LinkParameterType
    {
        InternetViaInternalDevice,
        InternetViaExternalDevice,
        InternalModem,
        ControllerModem,
        BluetoothModem,
        InternalRadio,
        InternalBluetooth,
        ExternalRadio,
        InternetViaSatellite,
        InternalRadioSettings,
        LinkParameterTypeNtrip,
        LinkParameterTypeModemInternal,
        LinkParameterTypeRadioInternal,
        LinkParameterTypeRadioExternal,
        LinkParameterTypeSatelliteRtx,
        LinkParameterTypeBluetooth,
        PPPService
    }

    public enum CorrectionDataSourceType
    {
        NTRIP,
        VirtualReferenceStation,
        GSM_Internal,
        GSM_External,
        RoverViaRadio,
        BaseViaRadio,
        BluetoothRover,
        RTXViaSatellite,
        RTXViaIP,
        RTX,
        PPPViaInternet,
        DirectIP,
        // The app's names: the NTRIP formats, the base's direct IP, the radios and Starfire.
        CmrNtrip = NTRIP,
        RtcmNtrip = NTRIP,
        RtxNtrip = NTRIP,
        DirectIPBase = DirectIP,
        Radio = RoverViaRadio,
        IntRadio = RoverViaRadio,
        StarfireItu = RTXViaSatellite
    }

    public enum SurveyState
    {
        Idle,
        NotRunning,
        Starting,
        StartingSurvey,
        Started,
        Running,
        SurveyOngoing,
        Ending,
        EndingSurvey,
        LinkDown
    }

    /// <summary>A radio channel the radio found.</summary>
    public interface IRadioChannel
    {
        int Id { get; }

        double Frequency { get; }

        bool InUse { get; }
    }

    public interface ILinkParameterInternalRadioSettings : ILinkParameter
    {
        int ChannelId { get; set; }

        IEnumerable<IRadioChannel> ScanForChannels();
    }

    /// <summary>Where the corrections come from.</summary>
    public interface ICorrectionDataSource
    {
        CorrectionDataSourceType Type { get; }
    }

    public interface IBluetoothDevice
    {
        string Name { get; }

        string Address { get; }
    }

    /// <summary>The Bluetooth devices a scan found.</summary>
    public class BluetoothDeviceListContainer
    {
        public BluetoothDeviceListContainer(IEnumerable<IBluetoothDevice> bluetoothDevices)
        {
            BluetoothDevices = new List<IBluetoothDevice>(bluetoothDevices);
        }

        public IReadOnlyList<IBluetoothDevice> BluetoothDevices { get; private set; }
    }

    public enum RTXDataStream
    {
        France
    }

    public interface ICorrectionDataSourceRtxViaIpSettings : ICorrectionDataSource
    {
        IEnumerable<RTXDataStream> ListSupportedRTXDataStreams();
    }

    /// <summary>An RTK feature to switch on for a survey.</summary>
    public interface IRtkFeature
    {
    }

    /// <summary>How an RTK survey is started: the link, the correction source and the features.</summary>
    public class SurveySettings
    {
        public SurveySettings(ILinkParameter linkParameter, ICorrectionDataSource correctionDataSource, IEnumerable<IRtkFeature> features)
        {
            LinkParameter = linkParameter;
            CorrectionDataSource = correctionDataSource;
            Features = features;
        }

        public ILinkParameter LinkParameter { get; private set; }

        public ICorrectionDataSource CorrectionDataSource { get; private set; }

        public IEnumerable<IRtkFeature> Features { get; private set; }
    }

    public interface IAdvancedBaseData
    {
        string Code { get; }

        int AntennaId { get; }
    }

    /// <summary>The base station the corrections come from.</summary>
    public interface IReferenceStation
    {
        int ID { get; }

        string Name { get; }

        Coordinates Coordinates { get; }

        double AntennaHeight { get; }

        /// <summary>Null when the base sends none.</summary>
        IAdvancedBaseData AdvancedBaseData { get; }
    }

    /// <summary>Datum transformation parameters sent in RTCM messages (1021-1023).</summary>
    public class DatumRTCMParameters
    {
        public int MessageNumber { get; set; }
        public int SystemIDNumber { get; set; }
        public int ComputationIndicator { get; set; }
        public int HeightIndicator { get; set; }
        public int Horz7PQualityIndicator { get; set; }
        public int Vert7PQualityIndicator { get; set; }
        public int InvolvedTransformationMessages { get; set; }
        public int PlateNumber { get; set; }
        public string SourceName { get; set; }
        public int SourceNameCounter { get; set; }
        public string SourceKey { get; set; }
        public double SourceSemiMajorAxis { get; set; }
        public double SourceSemiMinorAxis { get; set; }
        public string TargetName { get; set; }
        public int TargetNameCounter { get; set; }
        public string TargetKey { get; set; }
        public double TargetSemiMajorAxis { get; set; }
        public double TargetSemiMinorAxis { get; set; }
        public double DX { get; set; }
        public double DY { get; set; }
        public double DZ { get; set; }
        public double RX { get; set; }
        public double RY { get; set; }
        public double RZ { get; set; }
        public double SF { get; set; }
        public double MoloBadekasX { get; set; }
        public double MoloBadekasY { get; set; }
        public double MoloBadekasZ { get; set; }
        public double ValidAreaLatOrigin { get; set; }
        public double ValidAreaLongOrigin { get; set; }
        public double ValidAreaLatExtents { get; set; }
        public double ValidAreaLongExtents { get; set; }
    }

    /// <summary>Grid residuals of a datum transformation sent in RTCM messages.</summary>
    public class DatumRTCMGridResiduals
    {
        public int MessageNumber { get; set; }
        public int SystemIDNumber { get; set; }
        public int ModifiedJulianDate { get; set; }
        public int HorizontalShiftIndicator { get; set; }
        public int VerticalShiftIndicator { get; set; }
        public int HorizontalInterpolationMethod { get; set; }
        public int VerticalInterpolationMethod { get; set; }
        public int HorizontalGridQualityIndicator { get; set; }
        public int VerticalGridQualityIndicator { get; set; }
        public double GridAreaLatOrigin { get; set; }
        public double GridAreaLongOrigin { get; set; }
        public double GridAreaLatSpacing { get; set; }
        public double GridAreaLongSpacing { get; set; }
        public double MeanLatOffset { get; set; }
        public double MeanLongOffset { get; set; }
        public double MeanAltOffset { get; set; }
        public IList<double> LatOffsets { get; set; }
        public IList<double> LongOffsets { get; set; }
        public IList<double> AltOffsets { get; set; }
    }

    /// <summary>A source that delivers its corrections in one of several data formats.</summary>
    public interface ICorrectionDataSourceFormatSettings : ICorrectionDataSource
    {
        IEnumerable<CorrectionDataFormat> SupportedFormats { get; }

        /// <summary>Null leaves the choice to the receiver.</summary>
        CorrectionDataFormat? Format { get; set; }
    }

    /// <summary>Corrections from an NTRIP caster: its address, the login and the mount point.</summary>
    public interface ICorrectionDataSourceNtripSettings : ICorrectionDataSourceFormatSettings
    {
        string Server { get; set; }

        int Port { get; set; }

        string User { get; set; }

        string Password { get; set; }

        /// <summary>Empty makes the survey start load the caster's source table instead.</summary>
        string MountPoint { get; set; }

        /// <summary>The caster's source table, one row of fields per mount point (name first), as last loaded.</summary>
        string[][] MountPointTable { get; }
    }

    /// <summary>Corrections the receiver sends as a base from the given station.</summary>
    public interface ICorrectionDataSourceBaseSettings : ICorrectionDataSourceFormatSettings
    {
        Coordinates Coordinates { get; set; }

        int StationIndex { get; set; }

        string StationName { get; set; }

        string StationCode { get; set; }
    }

    /// <summary>RTX corrections and the reference system the positions are given in.</summary>
    public interface ICorrectionDataSourceRtxSettings : ICorrectionDataSource
    {
        string ReferenceFrame { get; set; }

        string ReferenceFrameEpoch { get; set; }

        string TectonicPlate { get; set; }

        /// <summary>Null leaves the choice to the receiver.</summary>
        RTXDataStream? Stream { get; set; }
    }

    /// <summary>Corrections from a base reached over Bluetooth.</summary>
    public interface ICorrectionDataSourceBluetoothRoverSettings : ICorrectionDataSource
    {
        string DeviceAddress { get; set; }

        IAsyncResult BeginLoadBluetoothDevices(AsyncCallback callback, object state);
        BluetoothDeviceListContainer EndLoadBluetoothDevices(IAsyncResult asyncResult);
    }

    public interface ISsiRtkSurvey : ISsiInterface
    {
        event EventHandler<Survey.SurveyStateChangedEventArgs> SurveyStateChanged;

        event EventHandler<ReferenceStationUpdateEventArgs> ReferenceStationUpdated;

        event EventHandler<DatumRtcmParametersEventArgs> DatumRTCMParametersUpdate;

        event EventHandler<DatumRtcmGridResidualsEventArgs> DatumRTCMGridResidualsUpdate;

        IEnumerable<LinkParameterType> ListSupportedLinkParameterTypes();

        IEnumerable<CorrectionDataSourceType> ListSupportedCorrectionDataSourceTypes(LinkParameterType linkParameterType);

        ILinkParameter CreateLinkParameter(LinkParameterType linkParameterType);

        ICorrectionDataSource CreateCorrectionDataSource(CorrectionDataSourceType correctionDataSourceType);

        /// <summary>The formats the receiver takes in as a rover from the source; empty when it does not offer the source.</summary>
        IEnumerable<CorrectionDataFormat> GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType correctionDataSourceType);

        /// <summary>The formats the receiver sends as a base through the source; empty when the source is no base source.</summary>
        IEnumerable<CorrectionDataFormat> GetSupportedBaseRtkCorrectionFormats(CorrectionDataSourceType correctionDataSourceType);

        IAsyncResult BeginStartSurvey(SurveySettings settings, AsyncCallback callback, object state);
        void EndStartSurvey(IAsyncResult asyncResult);

        IAsyncResult BeginEndSurvey(AsyncCallback callback, object state);
        void EndEndSurvey(IAsyncResult asyncResult);

        void DisconnectCorrectionSource(LinkParameterType linkParameterType);
        IAsyncResult BeginDisconnectCorrectionSource(LinkParameterType linkParameterType, AsyncCallback callback, object state);
        void EndDisconnectCorrectionSource(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart
{
    /// <summary>State of the initialisation from a known position; same order as the survey core's.</summary>
    public enum RtxInitializationState
    {
        NotInitializable,
        Initializable,
        Initializing,
        Initialized,
        RTX_Init_BRTX_Init_B_Available
    }

    public class RtxInitializationStateChangedEventArgs : EventArgs
    {
        public RtxInitializationStateChangedEventArgs(RtxInitializationState state)
        {
            State = state;
        }

        public RtxInitializationState State { get; private set; }
    }

    public interface ILinkParameterRTXSatelliteSettings : ILinkParameter
    {
    }

    public interface ISsiRtxQuickStartBeta : ISsiInterface
    {
        event EventHandler<RtxInitializationStateChangedEventArgs> RtxInitializationStateChanged;

        IAsyncResult BeginInitRtxReferencePosition(Coordinates coordinates, AsyncCallback callback, object state);
        void EndInitRtxReferencePosition(IAsyncResult asyncResult);

        void CompleteInitialization();

        void CancelInitRtxReferencePosition();
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Satellites
{
    public enum SatelliteType
    {
        GPS,
        Gps,
        GPSWAAS,
        SBAS,
        Glonass,
        GLONASS,
        Galileo,
        BeiDou,
        Beidou,
        QZSS,
        Omnistar,
        // Compared by name in capitals, or used as abbreviation keys.
        BEIDOU,
        GALILEO,
        OMNISTAR,
        UNKNOWN,
        IRNSS,
        Orbcomm
    }

    public interface ISatellite
    {
        int Number { get; }

        SatelliteType SatelliteType { get; }

        /// <summary>Radians.</summary>
        double Elevation { get; }

        /// <summary>Radians.</summary>
        double Azimuth { get; }

        double SNR1 { get; }

        double SNR2 { get; }

        double SNR2C { get; }

        double SNR5 { get; }

        bool Used { get; }

        bool Enabled { get; }
    }

    public interface ISatelliteContainer
    {
        IEnumerable<ISatellite> Satellites { get; }
    }

    public class SatelliteUpdateEventArgs : EventArgs
    {
        public SatelliteUpdateEventArgs(ISatelliteContainer satelliteContainer)
        {
            SatelliteContainer = satelliteContainer;
        }

        public ISatelliteContainer SatelliteContainer { get; private set; }
    }

    public enum SatelliteMaskParameterType
    {
        MinimumElevation,
        MinElevation = MinimumElevation,
        MIN_ELEVATION = MinimumElevation,
        TrackGPS,
        TRACK_GPS = TrackGPS,
        TrackGlonass,
        TRACK_GLONASS = TrackGlonass,
        TrackGalileo,
        TRACK_GALILEO = TrackGalileo,
        TrackBeiDou,
        TRACK_BEIDOU = TrackBeiDou,
        TrackQZSS,
        TRACK_QZSS = TrackQZSS,
        TRACK_L2C,
        TRACK_L5,
        TRACK_SBAS,
        TRACK_IRNSS,
        GPS = TRACK_GPS,
        GLONASS = TRACK_GLONASS,
        GALILEO = TRACK_GALILEO,
        BEIDOU = TRACK_BEIDOU,
        QZSS = TRACK_QZSS,
        L2C = TRACK_L2C,
        L5 = TRACK_L5,
        SBAS = TRACK_SBAS,
        IRNSS = TRACK_IRNSS,
        // The app's names for the rover's tracking switches.
        RovingGps = TRACK_GPS,
        RovingGlonass = TRACK_GLONASS,
        RovingGalileo = TRACK_GALILEO,
        RovingBeidou = TRACK_BEIDOU,
        RovingQzss = TRACK_QZSS,
        RovingSbas = TRACK_SBAS,
        RovingIrnss = TRACK_IRNSS
    }

    public interface ISatelliteMaskParameter
    {
        SatelliteMaskParameterType Type { get; }
    }

    public interface ISatelliteMaskParameterMinElevation : ISatelliteMaskParameter
    {
        double MinElevation { get; set; }

        double MinElevationMinimum { get; }

        double MinElevationMaximum { get; }
    }

    public interface ISatelliteMaskParameterTrackGPS : ISatelliteMaskParameter { bool TrackGPS { get; set; } }
    public interface ISatelliteMaskParameterTrackGlonass : ISatelliteMaskParameter { bool TrackGlonass { get; set; } }
    public interface ISatelliteMaskParameterTrackGalileo : ISatelliteMaskParameter { bool TrackGalileo { get; set; } }
    public interface ISatelliteMaskParameterTrackBeiDou : ISatelliteMaskParameter { bool TrackBeiDou { get; set; } }
    public interface ISatelliteMaskParameterTrackQZSS : ISatelliteMaskParameter { bool TrackQZSS { get; set; } }
    public interface ISatelliteMaskParameterTrackL2C : ISatelliteMaskParameter { bool TrackL2C { get; set; } }
    public interface ISatelliteMaskParameterTrackL5 : ISatelliteMaskParameter { bool TrackL5 { get; set; } }
    public interface ISatelliteMaskParameterTrackSBAS : ISatelliteMaskParameter { bool TrackSBAS { get; set; } }
    public interface ISatelliteMaskParameterTrackIRNSS : ISatelliteMaskParameter { bool TrackIRNSS { get; set; } }

    /// <summary>Which satellites the receiver tracks.</summary>
    public class SatelliteMask
    {
        public SatelliteMask(IEnumerable<ISatelliteMaskParameter> parameters)
        {
            Parameters = new List<ISatelliteMaskParameter>(parameters);
        }

        public IEnumerable<ISatelliteMaskParameter> Parameters { get; private set; }
    }

    public interface ISsiSatellites : ISsiInterface
    {
        event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate;

        List<SatelliteType> ListSupportedSatelliteTypes();

        void StartSatelliteStreaming();

        void StopSatelliteStreaming();

        void SetSatelliteEnabled(ISatellite satellite, bool enabled);

        SatelliteMask GetSatelliteMask();
        IAsyncResult BeginGetSatelliteMask(AsyncCallback callback, object state);
        SatelliteMask EndGetSatelliteMask(IAsyncResult asyncResult);

        IAsyncResult BeginSetSatelliteMask(SatelliteMask mask, AsyncCallback callback, object state);
        void EndSetSatelliteMask(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.RadioConfigurationGnss
{
    public enum RadioProtocolType
    {
        AIRLINK_0_SD,
        AIRLINK_14_SD,
        AIRLINK_19_SD,
        AIRLINK_38_SD,
        GenericMsk,
        Rx410
    }

    public enum RadioSensitivityMode
    {
    }

    public interface IRadioConfigurationGnss
    {
        RadioProtocolType Type { get; }
    }

    public interface IRadioConfigurationOutputPower : IRadioConfigurationGnss { double OutputPower { get; set; } }
    public interface IRadioConfigurationAirLinkSpeed : IRadioConfigurationGnss { int Speed { get; set; } }
    public interface IRadioConfigurationSensitivity : IRadioConfigurationGnss { RadioSensitivityMode Sensitivity { get; set; } }
    public interface IRadioConfigurationScrambler : IRadioConfigurationGnss { bool ScramblerOn { get; set; } }
    public interface IRadioConfigurationForwardErrorCorrection : IRadioConfigurationGnss { bool ErrorCorrectionOn { get; set; } }

    public interface IRadioConfigurationBrimeto : IRadioConfigurationGnss
    {
        IEnumerable<int> ListSupportedSpeedRates();

        IEnumerable<double> ListSupportedOutputPowerModes();
    }

    public interface IRadioConfigurationPacificCrest : IRadioConfigurationGnss
    {
        IEnumerable<int> ListSupportedSpeedRates();

        IEnumerable<double> ListSupportedOutputPowerModes();

        IEnumerable<RadioSensitivityMode> ListSupportedSensitivityModes();
    }

    public interface ISsiRadioConfigurationGnss : ISsiInterface
    {
        IEnumerable<RadioProtocolType> ListSupportedRadioModes();

        IRadioConfigurationGnss CreateRadioConfiguration(RadioProtocolType type);

        IAsyncResult BeginGetRadioConfiguration(AsyncCallback callback, object state);
        IRadioConfigurationGnss EndGetRadioConfiguration(IAsyncResult asyncResult);

        IAsyncResult BeginSetRadioConfiguration(IRadioConfigurationGnss configuration, AsyncCallback callback, object state);
        void EndSetRadioConfiguration(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles
{
    /// <summary>A file on the receiver.</summary>
    public class ReceiverFile
    {
        public ReceiverFile(string fileName, DateTime date, long fileSizeInBytes, long fileAvailableInBytes)
        {
            FileName = fileName;
            Date = date;
            FileSizeInBytes = fileSizeInBytes;
            FileAvailableInBytes = fileAvailableInBytes;
        }

        public string FileName { get; private set; }

        public DateTime Date { get; private set; }

        public long FileSizeInBytes { get; private set; }

        /// <summary>How much of the file has been copied to the controller.</summary>
        public long FileAvailableInBytes { get; private set; }
    }

    public class FileImportProgressEventArgs : EventArgs
    {
        public FileImportProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        /// <summary>Percent.</summary>
        public int Progress { get; private set; }
    }

    public interface ISsiReceiverFiles : ISsiInterface
    {
        event EventHandler<FileImportProgressEventArgs> FileImportProgress;

        /// <summary>Files being copied from the receiver.</summary>
        IEnumerable<ReceiverFile> PendingFiles { get; }

        IEnumerable<ReceiverFile> ListReceiverFiles(IEnumerable<ReceiverFile> pendingFiles);

        /// <summary>Copies the file to the controller; progress comes through FileImportProgress.</summary>
        void ImportReceiverFile(ReceiverFile file, string destinationPath);

        /// <summary>Stops every copy under way.</summary>
        void CancelImports();

        void DeleteReceiverFile(ReceiverFile file);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.SensorProperties
{
    using Brimeto.Ssi.Interfaces.SensorProperties;

    /// <summary>The sensor properties only receivers have.</summary>
    public class SensorPropertyTypeGnss : SensorPropertyType
    {
        protected SensorPropertyTypeGnss(string name) : base(name)
        {
        }

        public static readonly SensorPropertyType ReceiverId = new SensorPropertyTypeGnss("ReceiverId");
        public static readonly SensorPropertyType NumberOfChannels = new SensorPropertyTypeGnss("NumberOfChannels");
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Survey
{
    using Brimeto.Ssi.Interfaces.Gnss.Rtk;

    public class SurveyStateChangedEventArgs : EventArgs
    {
        public SurveyStateChangedEventArgs(SurveyState surveyState)
        {
            SurveyState = surveyState;
        }

        public SurveyState SurveyState { get; private set; }
    }
}
