/*
 * Enums shared across the app's screens and helpers. Several declare aliases that share another
 * member's value, for example LineType.Line and Straight both equal StraightLine, and
 * MapOperationType.Normal equals ViewAll. Aliases compare equal, and a switch cannot list two
 * names with one value as separate case labels. Enums starting at 1 or higher have no member for
 * their default value of 0.
 */
namespace App.Droid.Utils
{
    public enum AtomElementType
    {
        Point = 0,
        Line,
        Arc,
        Transition,
        Alignment,
        Road
    }

    /// <summary>
    /// The RTK radio helpers act on Base and Rover; with None they add no formats and leave the
    /// view alone.
    /// </summary>
    public enum BaseRover
    {
        Base,
        Rover,
        None
    }

    /// <summary>
    /// Members carry explicit values, so a cast gives that number and not an ordinal;
    /// (int)BatteryLevel.Low is 30.
    /// </summary>
    public enum BatteryLevel
    {
        None = 0,
        Critical = 5,
        Low = 30,
        Medium = 50,
        High = 80,
        Full = 100,
    }

    public enum CalcAreaPerimeterType
    {
        AreaPerimeter2D,
        AreaPerimeter3D
    }

    /// <summary>
    /// DistanceAzimuth is an alias of Point2Point (0), not a fourth case.
    /// </summary>
    public enum CalcDistanceAzimuthType
    {
        Point2Point,
        Point2Line,
        OffsetSurvey,
        DistanceAzimuth = Point2Point
    }

    public enum CalcPointType
    {
        Azimuth = 0,
        TurnedAngle,
        DistanceDistance
    }

    public enum CrsListOpenFrom
    {
        Manage = 0,
        Export = 1,
        ManageCoorSys = Manage
    }

    public enum DataOrder
    {
        TimeAscending = 0,
        TimeDescending = 1
    }

    public enum DisplayLevel
    {
        Low = 0,
        Normal,
        Large,
        XLarge
    }

    /// <summary>
    /// The export screen chooses txt_csv, dat or auto_cad_dxf when it builds its export parameter.
    /// </summary>
    public enum ExportSurveyData
    {
        txt = 0,
        csv = 1,
        txt_csv = 2,
        dat = 3,
        auto_cad_dxf = 4
    }

    /// <summary>
    /// External radio port saved with the RTK radio settings; Unknown (0) shows no port.
    /// </summary>
    public enum ExtRadioPort
    {
        /// <summary>
        /// The radio helpers cast these to int: Sdl is 1, Uhf is 2, Uhf_Cellular is 3. Renumbering
        /// changes the numbers they hand out.
        /// </summary>
        Unknown = 0,
        Sdl,
        Uhf,
        Uhf_Cellular
    }

    public enum FileInfoType
    {
        File = 0,
        Folder
    }

    public enum ImportExport
    {
        Import = 0,
        Export = 1
    }

    public enum JobOperationType
    {
        New = 0,
        Open = 1,
        Modify = 2
    }

    /// <summary>
    /// Line and Straight are aliases, so all three names equal 0.
    /// </summary>
    public enum LineType
    {
        StraightLine,
        Arc,
        Transition,
        Line = StraightLine,
        Straight = StraightLine
    }

    public enum MRResultOprationType
    {
        AddRound = 0,
        RoundsCompleted,
        Cancle,
        Delete,
        Edit
    }

    public enum MapOperationType
    {
        ViewAll = 0,
        ViewGeometry,
        ViewDxf,
        ViewRoad,
        PreviewDxf,
        SelectGeometry,
        SelectDxf,
        SelectGeometryForDxfAdjust,
        Normal = ViewAll
    }

    public enum NewOpenType
    {
        New = 0,
        Open = 1
    }

    public enum NewPointType
    {
        Define = 0,
        Measure = 1
    }

    public enum OperationType
    {
        New = 0,
        NewFromExist,
        Edit,
        Delete,
        View
    }

    public enum ResidualRMSType
    {
        PlaneTrans,
        Constant,
        InclinedPlane
    }

    /// <summary>
    /// Ok is first, so default(RetLicenseStatus) is Ok.
    /// </summary>
    public enum RetLicenseStatus
    {
        Ok,
        Error_PopnAlreadyUsed,
        Error_PopnNotFound,
        Error_NetwrokException,
        Error_SaveLicenseFailed,
        Error_UnknowError,
        Error_TrialAlreadyUsed,
        Error_CheckLicFailed,
        Error_PopnInvaild
    }

    public enum RoadHorizontalElementType
    {
        Line = 0,
        Arc = 1
    }

    /// <summary>
    /// The numbers match StakeoutOpticalType member for member, so a cast between the two keeps the
    /// name.
    /// </summary>
    public enum StakeoutGnssType
    {
        Point = 101,
        StraintLine = 102,
        Arc = 103,
        Transition = 104,
        Alignment = 105
    }

    public enum StakeoutOpticalType
    {
        Point = 101,
        StraintLine = 102,
        Arc = 103,
        Transition = 104,
        Alignment = 105
    }

    /// <summary>
    /// Numbering starts at 1, so default(SurveyGnssType) is 0, which is not a named member.
    /// </summary>
    public enum SurveyGnssType
    {
        Point = 1,
        CtrlPoint = 2,
        Offset = 3,

        Continuous = 4,

        /// <summary>
        /// Static and StopAndGo each have an alias below, so a switch can list only one name for
        /// each.
        /// </summary>
        Static = 5,
        StopAndGo = 6,
        // The names the GNSS survey menu opens the static and stop-and-go screens under.
        StaticSingle = Static,
        FastStatic = StopAndGo,
    }

    /// <summary>
    /// As with SurveyGnssType, 0 has no member here.
    /// </summary>
    public enum SurveyOpticalType
    {
        NewStationSetup = 1,
        LastStationSetup = 2,
        TopoPoint = 3,
        Offset = 4,
        MeasureRounds = 5
    }

    public enum SurveyPurpose
    {
        Gerneral = 0,
        Select,
        SelectOverlapSurvey
    }

    public enum TraverseResultOprationType
    {
        Completed = 0,
        Cancle,
        /// <summary>
        /// save is an alias of Completed (0).
        /// </summary>
        save = Completed
    }

    public enum ViewAlignmentsType
    {
        ViewOnly = 0,
        ViewAndSelect,
        RoadCenterLine
    }

    public enum ViewArcsType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewCrossSectionsType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewLinesType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewPointCodesType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewPointsType
    {
        ViewOnlyActiveJob = 0,
        ViewOnlySelectedJob,
        ViewAndSelect,
        ViewAndSelectDxf,
        ViewFromStakeout,
        ViewFromCOGO,
        /// <summary>
        /// Default is an alias of ViewOnlyActiveJob (0).
        /// </summary>
        Default = ViewOnlyActiveJob
    }

    public enum ViewRoadsType
    {
        ViewOnly = 0,
        ViewAndSelect,
        /// <summary>
        /// View is an alias of ViewOnly (0).
        /// </summary>
        View = ViewOnly
    }

    public enum ViewRoverConfigurationsType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewTransitionsType
    {
        ViewOnly = 0,
        ViewAndSelect
    }

    public enum ViewTraverseDetailType
    {
        ViewOnly = 0,
        ViewAndMeasure
    }

    public enum ViewTraversesType
    {
        ViewOnly = 0,
        ViewAndSelect
    }
}
