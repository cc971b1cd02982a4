// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Gnss.*: the GNSS
// receiver's feature interfaces (positioning, RTK, data logging, satellites, antenna, radio, files),
// their parameters, observations and events. Written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Gnss
{
    public class Coordinates // C Height,Latitude,Longitude
    {
    }

    public class DatumRtcmGridResidualsEventArgs : EventArgs
    {
    }

    public class DatumRtcmParametersEventArgs : EventArgs
    {
    }

    public interface IAvailableMemory
    {
    }

    public interface ILinkParameter
    {
    }

    public interface ILinkParameterControllerInternetSettings
    {
    }

    public interface ILinkParameterExternalRadioSettings
    {
    }

    public interface ILinkParameterInternalBluetoothSettings
    {
    }

    public interface ILinkParameterInternalInternetSettings
    {
    }

    public enum InterfaceTypeGnss
    {
        RtxQuickStartBeta
    }

    public enum LoggingInfoType
    {
        LogFileInfo,
        LoggingTimeFastStatic,
        AchievedBaselineLength,
        AvailableMemory,
        LogStartTime,
        LogState,
        LogTimeToGo,
        LoggingTime,
        SessionState,
        SurveyMode,
        SurveyMotionState,
        SurveyType
    }

    public class PositionRate // ? 
    {
    }

    public class ReferenceStationUpdateEventArgs : EventArgs
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Antenna
{
    public class AntennaHeightConfiguration // C 
    {
    }

    public enum AntennaType
    {
        External,
        Internal
    }

    public enum GnssConfigurationParameter
    {
        RTKLauncherModeDefaultItems
    }

    public interface IAntenna
    {
    }

    public interface IAntennaExternal
    {
    }

    public interface IAntennaInternal
    {
    }

    public interface ILogAntennaHeightParameter
    {
    }

    public interface ISsiAntenna : ISsiInterface
    {
    }

    public enum MeasurementMethod
    {
        Vertical
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.DataLog
{
    public interface ICorrectionDataSourceBluetoothRoverSettings
    {
    }

    public interface IFastStaticSurveyLogSession
    {
    }

    public interface ILogAchievedBaselineLength
    {
    }

    public interface ILogDurationParameter
    {
    }

    public interface ILogFileInfo
    {
    }

    public interface ILogFileParameter
    {
    }

    public interface ILogIntervalParameter
    {
    }

    public interface ILogPointCodeParameter
    {
    }

    public interface ILogPointNameParameter
    {
    }

    public interface ILogSessionState
    {
    }

    public interface ILogStartTime
    {
    }

    public interface ILogState
    {
    }

    public interface ILogSurveyMode
    {
    }

    public interface ILogSurveyMotionState
    {
    }

    public interface ILogSurveyType
    {
    }

    public interface ILogTime
    {
    }

    public interface ILogTimeFastStatic
    {
    }

    public interface ILogTimeToGo
    {
    }

    public interface ISsiDataLogSurvey : ISsiInterface
    {
    }

    public interface ISurveyLogSession
    {
    }

    public class LogInfoUpdateEventArgs : EventArgs
    {
    }

    public enum LogParameterType
    {
        LogAntennaHeight,
        LogFile,
        LogPointCode,
        LogPointName,
        LogDuration,
        LogInterval
    }

    public class LogSettings // C Add()
    {
    }

    public enum LogState
    {
        Active
    }

    public enum SurveyLogSessionType
    {
        FastStatic,
        AutoLogging,
        HighAccuracyBaseSite,
        Kinematic,
        Static,
        StaticCheck
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.GnssBase
{
    public class RadioConfigGnssBase // ? 
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Positioning
{
    public interface ICoordinateObservation
    {
    }

    public interface ISsiPositioning : ISsiInterface
    {
    }

    public enum MotionState
    {
        kMotionStateDynamic
    }

    public enum ObservationType
    {
        Coordinate,
        CorrectionAge,
        DilutionOfPrecision,
        Epoch,
        ExtendedDilutionOfPrecision,
        GeoidUndulation,
        GpsTime,
        GroundCoordinate,
        GroundPrecision,
        MagneticDisturbance,
        PositionSigma,
        Precision,
        RTXPositioningType,
        RTXVelocity,
        RatioAtInitialization,
        ReferenceSource,
        ReferenceSystem,
        Rms,
        RtkProgress,
        RtkStatus,
        Satellites,
        SolutionType,
        Tilt,
        TiltPrecision,
        VCV,
        Velocity
    }

    public class PositioningObservationEventArgs : EventArgs
    {
    }

    public enum PositioningParameterType
    {
        kPPT_MotionState,
        MotionState,
        PositionRate
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.RadioConfigurationGnss
{
    public enum GrsRadioType
    {
        Rx410
    }

    public interface IRadioConfigurationAirLinkSpeed
    {
    }

    public interface IRadioConfigurationBrimeto
    {
    }

    public interface IRadioConfigurationForwardErrorCorrection
    {
    }

    public interface IRadioConfigurationGnss
    {
    }

    public interface IRadioConfigurationOutputPower
    {
    }

    public interface IRadioConfigurationPacificCrest
    {
    }

    public interface IRadioConfigurationScrambler
    {
    }

    public interface IRadioConfigurationSensitivity
    {
    }

    public interface ISsiRadioConfigurationGnss : ISsiInterface
    {
    }

    public class RadioConfigurationGnss // C ErrorCorrectionOn=,OutputPower=,ScramblerOn=,Sensitivity=,Speed=,Type=
    {
    }

    public class RadioConfigurationGnssWithTimeslotDelay // C ErrorCorrectionOn=,OutputPower=,ScramblerOn=,Sensitivity=,Speed=,TimeDelay=,Type=
    {
    }

    public enum RadioProtocolType
    {
        AIRLINK_0_SD,
        AIRLINK_14_SD,
        AIRLINK_19_SD,
        AIRLINK_38_SD,
        GenericMsk,
        Rx410
    }

    public class RadioSensitivityMode // C/I ToString()
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles
{
    public class FileImportProgressEventArgs : EventArgs
    {
    }

    public interface ISsiReceiverFiles : ISsiInterface
    {
    }

    public class ReceiverFile // ? 
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Rtk
{
    public enum CorrectionDataSourceType
    {
        NTRIP,
        RoverViaRadio,
        GSM_External,
        GSM_Internal,
        VirtualReferenceStation,
        BaseViaRadio,
        PPPViaInternet,
        RTXViaSatellite,
        BluetoothRover,
        DirectIP,
        RTX,
        RTXViaIP
    }

    public enum FileStreamInputTypes
    {
        LogFileData,
        ReceivedData,
        RinexData,
        RtcmFileData,
        RtkBaseData
    }

    public enum GnssStreamInputSource
    {
        LogFileData,
        ReceivedData,
        RinexData,
        RtcmFileData,
        RtkBaseData
    }

    public enum HeightType
    {
        ElevationAmsl,
        EllipsoidalHeight
    }

    public interface ICorrectionAgeObservation
    {
    }

    public interface ICorrectionDataSourceRtxViaIpSettings
    {
    }

    public interface IDilutionOfPrecisionObservation
    {
    }

    public interface IEpochObservation
    {
    }

    public interface IExtendedDilutionOfPrecisionObservation
    {
    }

    public interface IGeoidUndulationObservation
    {
    }

    public interface IGpsTimeObservation
    {
    }

    public interface IGroundCoordinateObservation
    {
    }

    public interface IGroundPrecisionObservation
    {
    }

    public interface ILinkParameterInternalRadioSettings
    {
    }

    public interface IMagneticDisturbanceObservation
    {
    }

    public interface IObservationContainer
    {
    }

    public interface IPositionSigmaObservation
    {
    }

    public interface IPrecisionObservation
    {
    }

    public interface IRTXPositionTypeObservation
    {
    }

    public interface IRTXVelocityObservation
    {
    }

    public interface IRatioAtInitializationObservation
    {
    }

    public interface IReferenceSourceObservation
    {
    }

    public interface IReferenceSystemObservation
    {
    }

    public interface IRmsObservation
    {
    }

    public interface IRtkFeature
    {
    }

    public interface IRtkProgressObservation
    {
    }

    public interface IRtkStatusObservation
    {
    }

    public interface ISatellitesObservation
    {
    }

    public interface ISolutionTypeObservation
    {
    }

    public interface ISsiRtkSurvey : ISsiInterface
    {
    }

    public interface ITiltPrecisionObservation
    {
    }

    public interface IVCVObservation
    {
    }

    public interface IVelocityObservation
    {
    }

    public enum LinkParameterType
    {
        BluetoothModem,
        ControllerModem,
        ExternalRadio,
        InternalModem,
        InternalRadio,
        InternetViaExternalDevice,
        InternetViaInternalDevice,
        InternetViaSatellite,
        InternalBluetooth,
        InternalRadioSettings,
        LinkParameterTypeBluetooth,
        LinkParameterTypeModemInternal,
        LinkParameterTypeNtrip,
        LinkParameterTypeRadioExternal,
        LinkParameterTypeRadioInternal,
        LinkParameterTypeSatelliteRtx,
        PPPService
    }

    public class MountPointRequestedEventArgs : EventArgs
    {
    }

    public enum RTKCorrectionsMode
    {
        Auto,
        ManualDirectRadioBrimetoGrsRtk,
        ManualRtkBase
    }

    public class RTXDataStream // C/I ToString()
    {
    }

    public enum RTXPositionType
    {
        Unknown
    }

    public enum ReferenceFrame
    {
        None
    }

    public class SurveySettings // C CorrectionDataSource
    {
    }

    public enum TraceLevel
    {
        Info
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart
{
    public interface ILinkParameterRTXSatelliteSettings
    {
    }

    public interface ISsiRtxQuickStartBeta : ISsiInterface
    {
    }

    public class RtxInitializationStateChangedEventArgs : EventArgs
    {
    }

    public class StartSurveyParametersNtrip // C NtripAuthorizationOverride=,NtripChunkedEncodingOverride=
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Satellites
{
    public interface ISatellite
    {
    }

    public interface ISatelliteMaskParameter
    {
    }

    public interface ISatelliteMaskParameterMinElevation
    {
    }

    public interface ISatelliteMaskParameterTrackBeiDou
    {
    }

    public interface ISatelliteMaskParameterTrackGPS
    {
    }

    public interface ISatelliteMaskParameterTrackGalileo
    {
    }

    public interface ISatelliteMaskParameterTrackGlonass
    {
    }

    public interface ISatelliteMaskParameterTrackIRNSS
    {
    }

    public interface ISatelliteMaskParameterTrackL2C
    {
    }

    public interface ISatelliteMaskParameterTrackL5
    {
    }

    public interface ISatelliteMaskParameterTrackQZSS
    {
    }

    public interface ISatelliteMaskParameterTrackSBAS
    {
    }

    public interface ISsiSatellites : ISsiInterface
    {
    }

    public class SatelliteMask // C Parameters
    {
    }

    public enum SatelliteMaskParameterType
    {
        MinimumElevation,
        TrackBeiDou,
        TrackGPS,
        TrackGalileo,
        TrackGlonass,
        TrackQZSS,
        BEIDOU,
        GALILEO,
        GLONASS,
        GPS,
        IRNSS,
        L2C,
        L5,
        MIN_ELEVATION,
        QZSS,
        SBAS,
        MinElevation,
        TRACK_BEIDOU,
        TRACK_GALILEO,
        TRACK_GLONASS,
        TRACK_GPS,
        TRACK_IRNSS,
        TRACK_L2C,
        TRACK_L5,
        TRACK_QZSS,
        TRACK_SBAS
    }

    public class SatelliteUpdateEventArgs : EventArgs
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.SensorProperties
{
    public enum SensorPropertyTypeGnss
    {
        NumberOfChannels,
        ReceiverId
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Survey
{
    public class SurveyStateChangedEventArgs : EventArgs
    {
    }
}
