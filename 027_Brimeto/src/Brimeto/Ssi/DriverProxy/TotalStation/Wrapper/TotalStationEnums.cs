using System;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces;
using ISensor = Brimeto.Ssi.ISensor;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
    /// <summary>
    /// Describes the type of a display element
    /// </summary>
    public enum DisplayElementTypeProxy : int
    {
        /// <summary>
        /// All of these enums start at zero and number their members in order, so inserting or
        /// reordering a member shifts every value after it and breaks the match with native values.
        /// </summary>
        DET_Text = 0,
        DET_Bitmap,
    }

    /// <summary>
    /// Type of target button for example for cursor movement
    /// </summary>
    public enum ButtonTypeProxy : int
    {
        BT_Twist = 0,
        BT_Up,
        BT_Down,
        BT_Enter,
        BT_Side,
    }

    /// <summary>
    ///  Describes the status light states
    /// </summary>
    public enum StatusLightStateProxy : int
    {
        Off = 0,
        On,
        Slow,
        Fast,
        FastIfLocked,
        OnIfLocked,
        /// <summary>
        /// The last three states depend on whether the target is locked.
        /// </summary>
        OnIfUnLocked,
    }

    /// <summary>
    ///  Describes the status light types
    /// </summary>
    public enum StatusLightTypeProxy : int
    {
        RedLED = 0,
        GreenLED,
        BlueLED,
        WhiteLED,
    }

    /// <summary>
    ///  Describes a measurement mode of the distance measuring device
    /// </summary>
    public enum MeasurementModeProxy : int
    {
        MM_Fine = 0,
        MM_Coarse,
    }

    /// <summary>
    ///  Describes current states of the measuring device
    /// </summary>
    public enum MeasurementStateProxy : int
    {
        /// <summary>
        /// MS_Measuring is 0, so a state that was never set reads as measuring.
        /// </summary>
        MS_Measuring = 0,
        MS_NotMeasuring,
        MS_Cancelling,
    }

    /// <summary>
    ///  Describes target types that a TS can detect automatically
    /// </summary>
    public enum TargetTypeProxy : int
    {
        /// <summary>
        /// Members must keep their order; any new target type should be added at the end.
        /// </summary>
        TT_DirectReflex = 0,
        TT_DirectReflexHighPowerLaser,
        TT_DirectReflexAdvanced,
        TT_Prism,
        TT_PrismId,
        TT_PrismAdvanced,
        TT_Brimeto360,
        TT_Brimeto360Passive,
        TT_BrimetoMultiTrack,
        TT_BrimetoMultiTrackPassive,
        TT_BrimetoMultiTrackMachineControl,
        TT_PrismFinelock,
        TT_PrismFinelockLongRange,
        TT_PrismLongRange,
        TT_GreenHighPowerLaser,
        TT_BrimetoActiveTrack360,
        TT_PrismWithSize,
        TT_ReflectiveFoilSticker,
        TT_CateyeSticker,
        TT_Prism360Degree,
        TT_Cateye360Degree,
    }

    /// <summary>
    ///  Describes target modes supported by a TS
    /// </summary>
    public enum TargetModeProxy : int
    {
        TM_Prism = 0,
        TM_Cateye,
        TM_Foil,
    }

    /// <summary>
    ///  Describes search states of a TS
    /// </summary>
    public enum SearchStateProxy : int
    {
        SS_Searching = 0,
        SS_NotSearching,
    }

    /// <summary>
    ///  Describes current states of the instrument targetting system
    /// </summary>
    public enum TargetStateProxy : int
    {
        /// <summary>
        /// TS_Locked is 0, so the default value of this type means locked.
        /// </summary>
        TS_Locked = 0,
        TS_Unlocked,
    }

    /// <summary>
    ///  Describes current states of the instrument tracking device
    /// </summary>
    public enum TrackingStateProxy : int
    {
        /// <summary>
        /// This type has separate starting and stopping states, while TurnToStateProxy only has
        /// turning and not turning.
        /// </summary>
        OTS_Starting = 0,
        OTS_Tracking,
        OTS_Stopping,
        OTS_NotTracking,
    }

    /// <summary>
    ///  Describes current states of the instrument turning device (single step turns)
    /// </summary>
    public enum TurnToStateProxy : int
    {
        TTS_Turning = 0,
        TTS_NotTurning,
    }

    /// <summary>
    ///  Describes current states of the track light
    /// </summary>
    public enum TrackLightStateProxy : int
    {
        TLS_On = 0,
        TLS_Off,
    }

    /// <summary>
    ///  Describes a direction preset
    /// </summary>
    public enum DirectionPresetProxy : int
    {
        /// <summary>
        /// The directions go clockwise in 45 degree steps starting from up, e.g. DP_Right is 2 and
        /// DP_Left is 6.
        /// </summary>
        DP_Up = 0,
        DP_UpRight,
        DP_Right,
        DP_DownRight,
        DP_Down,
        DP_DownLeft,
        DP_Left,
        DP_UpLeft,
    }

    /// <summary>
    ///  Describes the turning state of the instrument (multiple step joystick turns)
    /// </summary>
    public enum TurningStateProxy : int
    {
        /// <summary>
        /// The TS_ prefix also appears in TargetStateProxy and TiltStateProxy; names only clash
        /// within one enum, so these do not conflict.
        /// </summary>
        TS_Starting = 0,
        TS_Turning,
        TS_Stopping,
        TS_NotTurning,
    }

    /// <summary>
    ///  Describes the joystick turn types
    /// </summary>
    public enum JoystickTurnTypeProxy : int
    {
        JTT_VariableDirection = 0,
        JTT_PresetDirection,
    }

    /// <summary>
    ///  Describes the turn features of a TS
    /// </summary>
    public enum TurnToFeatureTypeProxy : int
    {
        TTFT_Speed = 0,
        TTFT_DualSpeed,
        TTFT_ServoFocus,
    }

    /// <summary>
    ///  Describes instrument faces: I/II
    /// </summary>
    public enum InstrumentFaceProxy : int
    {
        /// <summary>
        /// IF_Face1 is 0 and IF_Face2 is 1.
        /// </summary>
        IF_Face1 = 0,
        IF_Face2,
    }

    /// <summary>
    ///  Describes the speed mode of the instrument knobs
    /// </summary>
    public enum KnobSpeedModeProxy : int
    {
        KSM_Normal = 0,
        KSM_ConstantSpeed,
    }

    /// <summary>
    ///  Describes a TS search mode
    /// </summary>
    public enum SearchModeProxy : int
    {
        SM_TargetByTarget = 0,
        SM_CoarseAndFine,
        SM_Download,
    }

    /// <summary>
    ///  Searchview: wide or small view
    /// </summary>
    public enum SearchViewProxy : int
    {
        SV_WideView = 0,
        SV_SmallView,
    }

    /// <summary>
    ///  Describes the target mode of a radio
    /// </summary>
    public enum RadioModeProxy : int
    {
        RM_Single = 0,
        RM_Base,
    }

    /// <summary>
    ///  Describes the locking mode for a 360 degree prism
    /// </summary>
    public enum Prism360DegreeTargetLockModeProxy : int
    {
        PTLM_Active = 0,
        PTLM_ShortRangeOptimization,
    }

    /// <summary>
    ///  Describes the autolock options for a Brimeto active track 360 target
    /// </summary>
    public enum Brimeto360CheckIdModeProxy : int
    {
        TCID_Search = 0,
        TCID_SearchAndMeasure,
        TCID_Always,
    }

    /// <summary>
    ///  Describes the ID time options for Brimeto MultiTrack targets
    /// </summary>
    public enum BrimetoMultiTrackCheckIdModeProxy : int
    {
        TMTCIM_Active = 0,
        TMTCIM_SemiActive,
    }

    /// <summary>
    ///  Describes the tilt states
    /// </summary>
    public enum TiltStateProxy : int
    {
        /// <summary>
        /// TS_Ok is 0, so a tilt state that was never set reads as OK and not as TS_Unknown.
        /// </summary>
        TS_Ok = 0,
        TS_OutOfRange,
        TS_Unknown,
        TS_NeedsCalibration,
        TS_NeedsCheck,
    }

    /// <summary>
    ///  Describes the states of a high power laser
    /// </summary>
    public enum GreenHighPowerLaserStateProxy : int
    {
        /// <summary>
        /// GPLS_Ok is 0, so an unset laser state reads as OK.
        /// </summary>
        GPLS_Ok = 0,
        GPLS_Overheat,
        GPLS_OverheatShutdown,
        GPLS_Service,
    }

    /// <summary>
    ///  Describes the operating mode of a high power laser
    /// </summary>
    public enum GreenHighPowerLaserModeProxy : int
    {
        /// <summary>
        /// GPLM_Off is 0, so the default laser mode is off.
        /// </summary>
        GPLM_Off = 0,
        GPLM_Low,
        GPLM_High,
    }

    /// <summary>
    ///  Describes the service info types of a total station
    /// </summary>
    public enum ServiceInfoTypeProxy : int
    {
        /// <summary>
        /// SIT_NextServiceDate is 0.
        /// </summary>
        SIT_NextServiceDate = 0,
        SIT_RuntimeInfo,
        SIT_RuntimeLeftInfo,
        SIT_ServiceRequiredInfo,
        SIT_LaserNeedsService,
        SIT_LaserLowPowerRuntime,
        SIT_LaserHighPowerRuntime,
    }

    /// <summary>
    ///  Describes the working mode of a total station
    /// </summary>
    public enum WorkingModeProxy : int
    {
        /// <summary>
        /// WM_Manual is 0, so the default working mode is manual.
        /// </summary>
        WM_Manual = 0,
        WM_Searchlock,
        WM_Autolock,
    }

    /// <summary>
    ///  Describes which search parameter to set
    /// </summary>
    public enum SearchParameterTypeProxy : int
    {
        /// <summary>
        /// The search parameter types are numbered in order from 0 to 5.
        /// </summary>
        SPT_RelativeAngles = 0,
        SPT_HorizontalAngle,
        SPT_AbsoluteAngles,
        SPT_SearchMode,
        SPT_SearchView,
        SPT_TargetMode,
    }

    /// <summary>
    ///  Describes which instrument target aiming parameter to set
    /// </summary>
    public enum TargetAimingParameterTypeProxy : int
    {
        TAPT_LostTargetFollowTime = 0,
        TAPT_KnobSpeed,
    }

    /// <summary>
    ///  Describes which turn to parameter to set
    /// </summary>
    public enum TurnToParameterTypeProxy : int
    {
        TTPT_Angle = 0,
        TTPT_HorizontalAngle,
        TTPT_VerticalAngle,
    }

    /// <summary>
    ///  Describes the observation types of a total station
    /// </summary>
    public enum TSObservationTypeProxy : int
    {
        OT_AngleObservation = 0,
        OT_DistanceObservation,
        OT_AngleObservationPrecision,
        OT_DistanceObservationPrecision,
        OT_AngleObservationAccuracy,
        OT_DistanceObservationAccuracy,
        OT_TiltObservation,
        OT_TimeObservation,
    }

    /// <summary>
    ///  Describes which tracking mode a total station supports
    /// </summary>
    public enum TrackingModeProxy : int
    {
        /// <summary>
        /// TM_Normal is 0 and TM_TwentyHz is 2.
        /// </summary>
        TM_Normal = 0,
        TM_TenHz,
        TM_TwentyHz,
    }

    /// <summary>
    ///  Describes which measurement parameter to set
    /// </summary>
    public enum MeasurementParameterTypeProxy : int
    {
        /// <summary>
        /// MPT_DistancePrecision is 0.
        /// </summary>
        MPT_DistancePrecision = 0,
        MPT_Mode,
        MPT_EdmTimeout,
        MPT_PointList,
    }

    /// <summary>
    ///  Describes which measurement types are supported by the Total Station
    /// </summary>
    public enum MeasurementTypeProxy : int
    {
        /// <summary>
        /// MT_Angles is 0, so the default measurement type is angles only, without distance.
        /// </summary>
        MT_Angles = 0,
        MT_AnglesAndDistance,
    }
}
