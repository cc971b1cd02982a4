/*
 * Shared value sets and reading interfaces for the instrument, GNSS, survey and result-code
 * layers; none of it runs code. Many enums carry aliases that reuse another member's value, so one
 * constant answers to each caller's name. A switch can list only one of those names per value,
 * because duplicate case labels do not compile. A member without an explicit value takes the
 * previous declared member plus one, aliases included, which is why aliases sit last or the next
 * new member gets an explicit number. ISensorReading is the base of both reading interfaces, and
 * IParameterRule is typed by ParameterValueType and ParameterRequirement.
 */
namespace Brimeto.Ems.Definition
{
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Each member is one bit (1, 2, 4 and 8), so relations combine in the byte and a test with
    /// &amp; picks out one of them; for example, Contains | Intersects is 0x05.
    /// </summary>
    [Code(Developers.Peter)]
    public enum FlagRelation : byte
    {
        Contains = 0x01,
        Within = 0x02,
        Intersects = 0x04,
        Equals = 0x08
    }

    [Code(Developers.Peter)]
    public enum GnssDifferentialEngine : byte
    {
        None,
        Kalman,
        LeastSquares
    }

    [Code(Developers.Peter)]
    public enum GnssMotionStatus : byte
    {
        None,
        Static,
        Kinematic
    }

    /// <summary>
    /// Internal to the assembly; values run from None 0 to RTKAndRTKLocation 12 by position, so
    /// inserting a member renumbers all that follow.
    /// </summary>
    [Code(Developers.Peter)]
    internal enum GnssPositionDetailType : byte
    {
        None,
        Autonomous,
        CodeDiff,
        PhaseDiff,
        OmniSTARVBS,
        OmniSTARXP,
        OmniSTARHP,
        OmniSTARHPPlusG2,
        CDGP,
        CDGPS,
        SBASPlus,
        SBAS,
        RTKAndRTKLocation
    }

    [Code(Developers.Peter)]
    public enum GnssPositionDimension : byte
    {
        None,
        ClockOnly,
        Hgt,
        LatLon,
        LatLonHgt
    }

    [Code(Developers.Peter | Developers.Jack, comments: "2015-01-19 add new solution types")]
    public enum GnssSolutionType : byte
    {
        None,
        Autonomous,
        Differential,
        RTKFloat,
        RTKFixed,
        RTX,
        SBAS,
        XFill,
        HDRTK
    }

    /// <summary>
    /// The six base states take 0 to 5, LinkDown being 5, and the aliases reuse them: Started and
    /// Rover equal Running (1), Stopped and Idle equal NotRunning (3), and NotStarted equals None
    /// (0).
    /// </summary>
    [Code(Developers.Jianlin)]
    public enum GnssSurveyState : byte
    {
        None,
        Running,
        Starting,
        NotRunning,
        Ending,
        LinkDown, // used for checking network activity up or down
        // The app's names. Base is a base survey running, which the rover screen tells apart from its own.
        Started = Running,
        Rover = Running,
        Stopped = NotRunning,
        Idle = NotRunning,
        NotStarted = None,
        /// <summary>
        /// An implicit value after NotStarted (0) would be 1, Running's value, so LinkDown + 1
        /// gives Base a state of its own, 6.
        /// </summary>
        Base = LinkDown + 1
    }

    /// <summary>
    /// A GNSS fix where position, local grid values, NumOfEpochs, ReferenceSystemReferenceFrame,
    /// RtxPositionType, the variance members and Photo are settable, while the solution, DOP,
    /// precision and clock figures are get-only.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGnssPositionReading : ISensorReading
    {
        double Longitude { get; set; }
        double Latitude { get; set; }
        double Height { get; set; }
        /// <summary>
        /// SolutionType, Datum and RtkStatus are strings, so a reading's solution type is text
        /// rather than a GnssSolutionType value.
        /// </summary>
        string SolutionType { get; }
        string Datum { get; }
        string RtkStatus { get; }
        double HVelocity { get; }
        double VVelocity { get; }
        double Heading { get; }
        GnssPositionDimension Dimension { get; }
        double AgeOfCorrection { get; }
        int Epoch { get; }
        int NumOfEpochs { get; set; }
        string ReferenceSystemReferenceFrame { get; set; }

        double ReferenceSystemEpoch { get; }
        string RreferenceSystemTectonicPlate { get; }
        string RtxPositionType { get; set; }
        int NumOfSatsInUse { get; }
        double ClockOffset { get; }
        double ClockDrift { get; }
        double GDOP { get; }
        double PDOP { get; }
        double HDOP { get; }
        double VDOP { get; }
        double TDOP { get; }
        double HPrecision { get; }
        double VPrecision { get; }
        double RMS { get; }
        double East { get; set; }
        double North { get; set; }
        double Elevation { get; set; }
        double HeightCorrection { get; set; }
        bool IsNEECalculated { get; }

        /// <summary>
        /// UnitVariance comes first, then six VCV members named for the pairs xx, xy, xz, yy, yz
        /// and zz, one triangle of a 3×3 layout; mirrored pairs such as yx have no member of their
        /// own.
        /// </summary>
        double UnitVariance { get; set; }
        double VCVxx { get; set; }
        double VCVxy { get; set; }
        double VCVxz { get; set; }
        double VCVyy { get; set; }
        double VCVyz { get; set; }
        double VCVzz { get; set; }

        // photo doesn't need to be here, but make somethings easier.
        string Photo { get; set; }
    }

    /// <summary>
    /// Every member is get-only, so code holding this interface cannot change an observation's
    /// angles, distance, or their precision and accuracy figures.
    /// </summary>
    [Code(Developers.Ryan)]
    public interface IOpticalPositionReading : ISensorReading
    {
        double HorizontalAngle { get; }
        double VerticalAngle { get; }
        double SlopeDistance { get; }
        double HorizontalAnglePrecision { get; }
        double VerticalAnglePrecision { get; }
        double SlopeDistancePrecision { get; }
        double DirectionalPrecision { get; }
        double HorizontalAngleAccuracy { get; }
        double VerticalAngleAccuracy { get; }
        double SlopeDistanceAccuracy { get; }
        double Trunnion { get; }
        double Sighting { get; }
    }

    /// <summary>
    /// One named parameter's rule: its value type, whether it is M or O, and a description, all
    /// get-only.
    /// </summary>
    [Code(Developers.Joshua)]
    public interface IParameterRule
    {
        string Name { get; }
        ParameterValueType ValueType { get; }
        ParameterRequirement Requirement { get; }
        string Description { get; }
    }

    /// <summary>
    /// Base of both reading interfaces: start and end time stamps and a validity flag.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ISensorReading
    {
        System.DateTime TimeStampStart { get; }
        System.DateTime TimeStampEnd { get; }
        bool IsValid { get; }
    }

    /// <summary>
    /// Byte-backed; the base states run 0 to 22 by position (Ready 4, Idle 8, NotConnected 10,
    /// ReConnected 14, ResourceNotInstalled 15, SensorUnavailable 16, Online 21), and the aliases
    /// below reuse them. Names that differ only in case are separate states: Ready is 4 but ready
    /// is 18, and Disconnected is 2 but DisConnected is 10.
    /// </summary>
    [Code(Developers.Joshua)]
    public enum InstrumentStatus : byte
    {
        Disabled,
        Unlicensed,
        Disconnected,
        Connected,
        Ready,
        // States the instrument layers report as well.
        ConnectFailed,
        Connecting,
        Error,
        Idle,
        Initializing,
        NotConnected,
        NotLoaded,
        Off,
        Powered,
        ReConnected,
        ResourceNotInstalled,
        SensorUnavailable,
        inusable,
        ready,
        transceiving,
        useable,
        // The connected states the app's instrument switch checks.
        Online,
        OnlineAbnormalState,
        // The app's names: the optical sensor reports Ready and ReConnected when usable, the GNSS
        // receiver P2PReady and Idle, and NotConnected when it goes.
        // The GNSS receiver's connected state is the Ready its manager (GnssInstrumentManager) waits for.
        P2PReady = Ready,
        /// <summary>
        /// Available, Configured, DirectConnection and INSTRUMENT_READY, like P2PReady, all equal
        /// Ready (4), so comparing against any one of them matches all.
        /// </summary>
        Available = P2PReady,
        Configured = Ready,
        DirectConnection = Ready,
        StreamingMeasurementsMode = ReConnected,
        INSTRUMENT_READY = P2PReady,
        INSTRUMENT_RECORDING = Idle,
        INSTRUMENT_DISCONNECTED = NotConnected,
        DisConnected = NotConnected,
        Disconnect = NotConnected,
        INSTRUMENT_UNKNOWN = SensorUnavailable,
        /// <summary>
        /// NoInstrument refers to NotStarted, which is declared after it; the compiler follows the
        /// chain, so NoInstrument, NotStarted and ResourceNotInstalled are all 15.
        /// </summary>
        NoInstrument = NotStarted,
        // The optical controller's state before its driver starts, which its manager reads as
        // ResourceNotInstalled.
        NotStarted = ResourceNotInstalled
    }

    [Code(Developers.Jack)]
    public enum InternalOrExternal : byte
    {
        Unknown = 0,
        Internal = 1,
        External = 2
    }

    public enum LineDirection
    {
        Line = 0,
        Left = -1,
        Right = 1,
        // Other names the callers use.
        None = Line,
        Normal = Line,
        Anticlockwise = Left,
        Clockwise = Right,
        // The road's two ways, as RoadService writes and reads them.
        Way1 = Right,
        Way2 = Left,
        FORWARD = Right,
        REVERSE = Left
    }

    /// <summary>
    /// Base members take 0 to 10 by position (InternalInternet 0, InternalModem 2, InternalRadio 5,
    /// ExternalRadio 7, SBASSatellite 10); the aliases reuse these, so Network, NTRIP and
    /// NetworkRTK are 0 and Internal is 5.
    /// </summary>
    [Code(Developers.Jack)]
    public enum LinkParameterType : byte
    {
        InternalInternet,
        ControllerInternet,
        InternalModem,
        ControllerModem,
        BluetoothModem,
        InternalRadio,
        InternalBluetooth,
        ExternalRadio,
        RTXSatellite,
        Satellite, //Positioning with Satellite with static surveying or RTK surveying, SBASSatellite is for SBAS Future
        SBASSatellite,
        // Other names the callers use.
        DataLink_InternalRadio = InternalRadio,
        DataLink_ExternalRadio = ExternalRadio,
        DataLink_Cellular = InternalModem,
        Radio = InternalRadio,
        Modem = InternalModem,
        Network = InternalInternet,
        Net = InternalInternet,
        NTRIP = InternalInternet,
        NetworkRTK = InternalInternet,
        Internal = InternalRadio,
        External = ExternalRadio,
        /// <summary>
        /// An implicit value after External (7) would be 8, RTXSatellite's value, so SBASSatellite
        /// + 3 sets Serial to 13. That leaves 11 and 12 unnamed; SerialPort is also 13, and USB
        /// through NotSelected follow at 14 to 19.
        /// </summary>
        Serial = SBASSatellite + 3,
        SerialPort = Serial,
        USB,
        SSL,
        BT_Broadcast,
        BT_Control,
        C,
        NotSelected
    }

    public enum MeasurementMode
    {	// field value, enumeration cardinal
        Fine = 0,
        Coarse = 1
    }

    public enum MeasurementType
    {	// field value, enumeration cardinal
        Angles = 0,
        AnglesAndDistance = 1,
        Angle = Angles,
        // The app's names. Approximated distances, horizontal-only and image sightings are kinds of
        // their own.
        MeasurementAngle = Angles,
        AngularMeasurement = Angles,
        ANGLE_N_DISTANCES = AnglesAndDistance,
        Angleanddistance = AnglesAndDistance,
        Distance = AnglesAndDistance,
        DistanceMeasurement = AnglesAndDistance,
        Recorded = AnglesAndDistance,
        SingleShot = AnglesAndDistance,
        Slope = AnglesAndDistance,
        SlopeReduced = AnglesAndDistance,
        /// <summary>
        /// Takes 2, one past SlopeReduced (1), the alias just before it; Horiz and eImage follow as
        /// 3 and 4.
        /// </summary>
        ANGLE_AND_APPROXIMATED_DISTANCES,
        Horiz,
        eImage
    }

    [Code(Developers.Joshua)]
    public enum ParameterRequirement : byte
    {
        M, //Mandatory
        O  //Optional
    }

    [Code(Developers.Joshua)]
    public enum ParameterValueType : byte
    {
        String,
        Integer,
        Double,
        Bool
    }

    /// <summary>
    /// Base states run 0 to 3, and the names below alias them: Connected equals Enabled (1), Ok
    /// equals Ready (2) and HardwareFailed equals OutOfService (3).
    /// </summary>
    [Code(Developers.Peter)]
    public enum PositionProviderStatus : byte
    {
        Disabled,
        Enabled,
        Ready,
        OutOfService,
        // The names the platform's providers report under.
        Disable = Disabled,
        NotEnabled = Disabled,
        Enable = Enabled,
        Connected = Enabled,
        Ok = Ready,
        HardwareFailed = OutOfService
    }

    /// <summary>
    /// Each value is its rate in hertz, so 1000 divided by the cast value gives the interval in
    /// milliseconds; for example, FiveHz gives 200. No member is 0, so an unset field matches none
    /// of them.
    /// </summary>
    [Code(Developers.Jack)]
    public enum PositioningRate : byte
    {
        OneHz = 1,
        FiveHz = 5,
        TenHz = 10
    }

    [Code(Developers.Joshua)]
    public enum PowerSource : byte
    {
        Internal,
        External
    }

    /// <summary>
    /// Ac is declared before the aliases, so it takes the next new value, 3; External and Internal
    /// then reuse ExternalPower (2) and Battery (1).
    /// </summary>
    [Code(Developers.Jianlin)]
    public enum PowerSourceType : byte
    {
        None,
        Battery,
        ExternalPower,
        // Mains (AC) power, as the app reports a charging handheld.
        Ac,
        External = ExternalPower,
        // The handheld's own battery, as the GNSS controller reports it.
        Internal = Battery
    }

    /// <summary>
    /// Byte keys at 100 to 102, clear of SharedCacheKeys' 0 to 3 when both are read as numbers.
    /// </summary>
    [Code(Developers.Peter)]
    internal enum ProtectedCacheKeys : byte
    {
        ResetCoordinateSystemDaos_Short = 100,

        CurrentPosition_Ever = 101,
        CurrentInstrumentConfig_Ever = 102
    }

    /// <summary>
    /// No explicit values, so each frame's number is its position (Off 0, AutoSelection 1, ITRF2014
    /// 38, ITRF2014Ext 41), and inserting a frame mid-list renumbers all after it. Unknown (39) and
    /// Unk (40) are separate values.
    /// </summary>
    public enum ReferenceFrameRtx
    {
        Off,
        AutoSelection,
        ITRF1988,
        ITRF1989,
        ITRF1990,
        ITRF1991,
        ITRF1992,
        ITRF1993,
        ITRF1994,
        ITRF1996,
        ITRF1997,
        ITRF2000,
        ITRF2005,
        ITRF2008,
        NAD83,
        NAD83CSRS,
        NAD83CORS96,
        ETRS89,
        ETRF2000R05,
        GDA94,
        SIRGAS2000,
        SIRGAS95,
        SIRGASCON,
        NAD832011,
        NAD83MA11,
        NAD83PA11,
        RGF93v2,
        CGCS2000,
        NZGD2000,
        JGD2000,
        POSGAR07,
        RGAF09,
        RGFG95,
        RGNC9193,
        RGR92,
        RGTAAF07,
        MAGNASIRGAS,
        EST97,
        ITRF2014,
        Unknown,
        Unk,
        ITRF2014Ext
    }

    /// <summary>
    /// Explicit codes grouped by hundreds: 2xx success, 4xx logic errors, 5xx internal errors and
    /// 6xx driver and instrument errors. A reused number makes a new name an alias of the old code
    /// rather than a code of its own.
    /// </summary>
    [Code(Developers.Peter)]
    public enum ReturnCode
    {
        [Description("No information.")]
        None = 0,
        [Description("The operation is done.")]
        Ok = 200,
        [Description("The Create operation is successfully done.")]
        Ok_Created = 201,
        [Description("The Update operation is successfully done.")]
        Ok_Updated = 202,
        [Description("The Update/Delete/Reset operations are successfully done.")]
        Ok_Accepted = 203,
        [Description("The operation had bad syntax or parameters.")]
        Error_Logic_BadRequest = 400,
        [Description("The operation is not authorized.")]
        Error_Logic_Unauthorized = 401,
        [Description("The operation resource or data is not found.")]
        Error_Logic_NotFound = 404,
        [Description("The operation is conflict with already existed data.")]
        Error_Logic_Conflict = 409,
        [Description("Error occurred in internal when implement this operation.")]
        Error_Internal = 500,
        [Description("The operation failed for unknown reasons.")]
        Error_Internal_OperationFailed = 501,
        [Description("The operation failed due to timeout.")]
        Error_Internal_Timeout = 511,
        [Description("The operation failed because of connection failed.")]
        Error_Internal_ConnectFail = 512,
        [Description("The operation target is not connected.")]
        Error_Internal_NotConnected = 513,
        [Description("The parameter used in operation is not correct.")]
        Error_Internal_Parameter = 514,
        [Description("The operation is not supported.")]
        Error_Internal_NotSupportedOperation = 515,
        [Description("The operation has already been done before.")]
        Error_Internal_DuplicateOperation = 516,
        [Description("The operation target or pre-condition is not ready.")]
        Error_Internal_NotReady = 517,
        [Description("The operation is cancelled.")]
        Error_Internal_Cancelled = 518,
        [Description("The operation data is not valid")]
        Error_Internal_InvalidData = 519,

        [Description("The receiver GSM modem exception")]
        Error_Driver_GSMModemException = 600,
        [Description("The internet not available exception")]
        Error_Driver_InternetNotConnectedException=601,
        [Description("The NTRIP authorization exception")]
        Error_Driver_NTRIPSetupException_Authorization= 602,
        [Description("The wrong static log session")]
        Error_Driver_WrongStaticLogSession= 603,

        // Success codes the callers use under other names (200-399 count as success).
        OK = 210,
        /// <summary>
        /// These are codes of their own, 210 to 218, not aliases of Ok (200); OK just above is 210
        /// and differs from Ok only in case.
        /// </summary>
        Success = 211,
        Succeeded = 212,
        NoError = 213,
        AddSuccess = 214,
        UpdateSuccess = 215,
        Configuration_Update_Sucessful = 216,
        New_Configuration_Created = 217,
        InstrumentDriverLoadOK = 218,

        // Logic errors of the callers.
        ArgumentOutOfRangeException = 410,
        InvalidParameter = 411,
        InvalidFileName = 412,
        NameAlreadyExists = 413,
        /// <summary>
        /// The only alias in this block: FileExists is Error_Logic_Conflict (409). The numbers
        /// resume at 415 after NameAlreadyExists (413), so 414 is unnamed.
        /// </summary>
        FileExists = Error_Logic_Conflict,
        NotFoundFile = 415,
        DataIsEmpty = 416,
        ExportHasNoTargets = 417,
        UserCanceled = 418,
        CRSDOWNLOAD_USER_CANCELED = 419,
        InvalidOperationException = 420,
        STATE_INVALID = 421,
        TYPE_ISSUE = 422,

        // Internal errors of the callers.
        Failed = 530,
        /// <summary>
        /// Unknown (531) and Unkown (532) are distinct codes, as are NotImplementError and
        /// NotImplementedException (539, 540) and NotSupported and NotSupportedException (541,
        /// 542), so checking one name misses the other.
        /// </summary>
        Unknown = 531,
        Unkown = 532,
        OTHER_FAILURE = 533,
        INTERNAL_ERROR = 534,
        Internal_Error = 535,
        InternalProviderError = 536,
        ExecutionError = 537,
        ServerError = 538,
        NotImplementError = 539,
        NotImplementedException = 540,
        NotSupported = 541,
        NotSupportedException = 542,
        NotReady = 543,
        CRSDOWNLOAD_FAIL = 544,
        InitializeContextFailed = 545,
        ProvideOptionsFailed = 546,
        SetConditionsFailed = 547,
        PositionStopping = 548,
        GetReadingTimedOut = 549,

        // Instrument and driver errors of the callers.
        ConnectionToDeviceFail = 610,
        CorrectorConnectionFailed = 611,
        CreateSessionToDeviceFail = 612,
        DeleteSessionToDeviceFail = 613,
        DisconnectionToDeviceFail = 614,
        DriverAlreadyStarted = 615,
        GsmModemNotSetUp = 616,
        INSTRUMENT_NOT_CONFIGURED = 617,
        INSTRUMENT_NOT_CONNECTED = 618,
        InitializeStationFailed = 619,
        InstrumentDriverLoadFailed = 620,
        InstrumentDriverNotLoad = 621,
        InstrumentIsBusy = 622,
        InstrumentNotAvailable = 623,
        LaserLockFailed = 624,
        NoInstrumentConnectOrR900NoLicense = 625,
        NtripAuthenticationFail = 626,
        NtripInternetConnectionFail = 627,
        RTCMMessagesNotReceived = 628,
        RXSENSOR_CMD_FAILED = 629,
        Sensor_Not_Connected = 630,
        SetDeviceAntennaheightFail = 631,
        SetDeviceDefaultFail = 632,
        SetSatelliteMinElevationFail = 633,
        SetSatelliteTackFail = 634,
        StopCurrentSessionToDeviceFail = 635
    }

    public enum RtcmDatumCalculationType
    {
        ApproxSevenparam,
        ExactSevenparam,
        AbridgedMolo,
        BadekasMolo,
        DatumUnknown,
    }

    public enum RtcmHeightIndicationType
    {
        Geometric,
        LocalPhysical,
        WGS84Physical,
        UnknownGeoid,
    }

    public enum RtxInitializationState
    {
        NotInitializable,
        Initializable,
        Initializing,
        Initialized
    }

    [Code(Developers.Jack)]
    public enum SatelliteDifferential : byte
    {
        Off,
        SBAS
    }

    /// <summary>
    /// Int-backed with gaps: All is -1, the device sensors are 1, 3 and 4, and Gnss and its alias
    /// GnssPosition are 1001. BuiltInGNSS is 1002, one past the alias before it.
    /// </summary>
    public enum SensorType
    {
        All = -1,
        Accelerometer = 1,
        Orientation = 3,
        Gyroscope = 4,
        Gnss = 1001,
        // The name the platform's phone-GPS provider starts its sensor under.
        GnssPosition = Gnss,
        // The GNSS receiver built into the handheld, that 008's GNSS controller drives.
        BuiltInGNSS
    }

    [Code(Developers.Peter)]
    internal enum SharedCacheKeys : int
    {
        ActiveJobPoco_Ever,
        ActiveJobDao_Ever,
        ActiveCoordinateSystems_Ever,
        ActiveCoordinateTransforms_Ever
    }

    /// <summary>
    /// New kinds run 0 to 19 by position: QuickStart 0 to RTX 5 explicitly, then StaticSingle 6
    /// through Check 11, the logging sessions 12 to 15, and Static to Kinematic 16 to 19.
    /// </summary>
    [Code(Developers.Jack | Developers.Jianlin)]
    public enum SurveyType : byte
    {
        QuickStart = 0,
        SinglePointPositioning = 1,
        RTKRadio = 2,
        VRS = 3,
        OmniSTAR = 4,
        RTX = 5,
        StaticSingle,
        StaticSingleOnController,
        FastStatic,
        FastStaticOnController,
        Continue,
        Check,
        // Logging sessions the receiver service starts.
        GNSS_STATIC_SURVEY,
        GNSS_STOP_AND_GO_SURVEY,
        StaticFile,
        StopAndGoFile,
        // Logging session kinds the GNSS controller maps to the receiver's session types.
        Static,
        StaticRapid,
        StaticEpoch,
        Kinematic,
        /// <summary>
        /// Declared last, StaticRawData and StopAndGo alias 12 and 13 without shifting the implicit
        /// numbers of Static to Kinematic.
        /// </summary>
        StaticRawData = GNSS_STATIC_SURVEY,
        StopAndGo = GNSS_STOP_AND_GO_SURVEY
    }

    /// <summary>
    /// Every plate has an explicit number, 1 to 56 in alphabetical order with Unknown at 0, so
    /// reordering members changes no value and an unset field reads Unknown.
    /// </summary>
    public enum TectonicPlate
    {
        Unknown = 0,
        AegeanSea = 1,
        Altiplano = 2,
        Amur = 3,
        Anatolia = 4,
        Antarctica = 5,
        Arabia = 6,
        Australia = 7,
        BalmoralReef = 8,
        BandaSea = 9,
        BirdsHead = 10,
        Burma = 11,
        Capricorn = 12,
        Caribbean = 13,
        Caroline = 14,
        Cocos = 15,
        ConwayReef = 16,
        Easter = 17,
        Eurasia = 18,
        Futuna = 19,
        Galapagos = 20,
        India = 21,
        JuanDeFuca = 22,
        JuanFernandez = 23,
        Kermadec = 24,
        Lwandle = 25,
        Macquarie = 26,
        Manus = 27,
        Maoke = 28,
        Mariana = 29,
        MoluccaSea = 30,
        Nazca = 31,
        NewHebrides = 32,
        Niuafoou = 33,
        NorthAmerica = 34,
        NorthAndes = 35,
        NorthBismarck = 36,
        Nubian = 37,
        Okhotsk = 38,
        Okinawa = 39,
        Pacific = 40,
        Panama = 41,
        PhilippineSea = 42,
        Rivera = 43,
        Sandwich = 44,
        Scotia = 45,
        Shetland = 46,
        SolomonSea = 47,
        Somalia = 48,
        SouthAmerica = 49,
        SouthBismarck = 50,
        Sunda = 51,
        Sur = 52,
        Timor = 53,
        Tonga = 54,
        Woodlark = 55,
        Yangtze = 56
    }

    /// <summary>
    /// Two values only: CubicParabola and its aliases Cubic, Cubic_Parabola and PARABOLA are 0,
    /// while Clothoid and SPIRAL are 1.
    /// </summary>
    public enum TransitionType
    {
        CubicParabola = 0,
        Clothoid = 1,
        // Other names the callers use.
        Cubic = CubicParabola,
        Cubic_Parabola = CubicParabola,
        SPIRAL = Clothoid,
        PARABOLA = CubicParabola
    }
}
