/*
 * Declares the contracts a scan is set up through. An IScanParameter holds a resolution, a frame,
 * a point format and a storage manager, and builds each resolution, frame or manager from a type
 * value, with List methods enumerating the types on offer. Each resolution interface derives from
 * IScanResolution and adds its own settable value beside read-only minimum and maximum bounds.
 * Estimates come back from IScanParameter either synchronously or through a Begin/End pair, and
 * several enums carry alias members that reuse the value of another member.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ssi.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Interfaces.Utilities.Types;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Scan files for this manager kind go to a caller-set folder; the inherited ScanManageType
    /// lets a holder of a plain IScanManagement tell the manager kinds apart.
    /// </summary>
    public interface IManagementExternalStorage : IScanManagement
    {
        string ScanFileFolder { get; set; }
    }

    /// <summary>
    /// Unlike the external kind, this manager also reports NextScanId as a read-only value.
    /// </summary>
    public interface IManagementInternalStorage : IScanManagement
    {
        string InstrumentFileFolder { get; set; }

        int NextScanId { get; }
    }

    /// <summary>
    /// The interval and both bounds are SphericalAngles values, so angular limits are given per
    /// axis rather than as one number.
    /// </summary>
    public interface IResolutionAngular : IScanResolution, IEquatable<IScanResolution>
    {
        SphericalAngles IntervalInRadian { get; set; }

        SphericalAngles ResolutionMin { get; }

        SphericalAngles ResolutionMax { get; }
    }

    /// <summary>
    /// PresetType and SubLevel are settable, while the two List properties expose the preset types
    /// and sub-levels an implementer offers.
    /// </summary>
    public interface IResolutionPreset : IScanResolution, IEquatable<IScanResolution>
    {
        IEnumerable<PresetType> ListSupportedPresetTypes { get; }

        PresetType PresetType { get; set; }

        IEnumerable<int> ListSupportedSubLevel { get; }

        int SubLevel { get; set; }
    }

    public interface IResolutionSpatial : IScanResolution, IEquatable<IScanResolution>
    {
        double IntervalInMeter { get; set; }

        double ResolutionMin { get; }

        double ResolutionMax { get; }
    }

    /// <summary>
    /// Speed resolution has two independent settings, frequency and vertical speed, each with its
    /// own read-only bounds.
    /// </summary>
    public interface IResolutionSpeed : IScanResolution, IEquatable<IScanResolution>
    {
        double Frequency { get; set; }

        double FrequencyMin { get; }

        double FrequencyMax { get; }

        double VerticalSpeed { get; set; }

        double VerticalSpeedMin { get; }

        double VerticalSpeedMax { get; }
    }

    public interface IResolutionTimeBased : IScanResolution, IEquatable<IScanResolution>
    {
        TimeSpan TimeLimit { get; set; }

        TimeSpan TimeLimitMin { get; }

        TimeSpan TimeLimitMax { get; }
    }

    public interface IScanEstimate
    {
        ITimeEstimate TimeEstimate { get; }

        int PointsNumberRemaining { get; }

        int PointsNumberScanned { get; }

        int PointsNumberPredicted { get; }
    }

    public interface IScanFileInfo : IFileInfo
    {
        Guid ScanUuid { get; }

        IScanParameter ScanParameter { get; }

        Stream PreviewImage();

        Stream Thumbnail();

        bool InstrumentLeveled { get; }

        int NumberOfPoints { get; }
    }

    public interface IScanManagement
    {
        ScanManageType ScanManageType { get; }
    }

    public interface IScanParameter
    {
        IScanResolution Resolution { get; set; }

        IFrame Frame { get; set; }

        PointFormatType PointFormatType { get; set; }

        IScanManagement Manager { get; set; }

        IEnumerable<ResolutionType> ListAllScanResolutionTypes();

        IScanManagement CreateScanManager(ScanManageType manageType);
        
        IEnumerable<ScanManageType> ListSupportedScanManageTypes();

        IScanResolution CreateScanResolution(ResolutionType resolutionType);

        IEnumerable<FrameType> ListAllFrameTypes();

        IFrame CreateScanFrame(FrameType scanFrameType);
        
        IEnumerable<PointFormatType> ListAllPointFormatTypes();

        /// <summary>
        /// BeginEstimateScan returns an IAsyncResult that is handed to EndEstimateScan to obtain
        /// the IScanEstimate; EstimateScan is the blocking form.
        /// </summary>
        IAsyncResult BeginEstimateScan(AsyncCallback callback, object state);
        IScanEstimate EndEstimateScan(IAsyncResult asyncResult);
        IScanEstimate EstimateScan();

        bool SaveParameter();
    }

    public interface IScanResolution : IEquatable<IScanResolution>
    {
        ResolutionType ResolutionType { get; }
    }

    public enum PresetType
    {
        Coarse,

        Standard,

        Fine,

        SuperFine,

        /// <summary>
        /// Superfine is an alias with the same underlying value as SuperFine (3), so the two
        /// compare equal.
        /// </summary>
        Superfine = SuperFine,
    }

    public enum ResolutionType
    {
        Angular,

        Spatial,

        PresetAngles,

        PresetSpatials,

        TimeBased,

        Speed,

        PresetSpeed,

        Preset,

        /// <summary>
        /// The members from Angular to Preset take values 0 to 7; these aliases reuse them, for
        /// example SpatialResolution equals Spatial (1) and PresetSpeedResolution equals
        /// PresetSpeed (6).
        /// </summary>
        AngularResolution = Angular,

        SpatialResolution = Spatial,

        PresetAngularResolution = PresetAngles,

        TimeBasedResolution = TimeBased,

        SpeedResolution = Speed,

        PresetSpeedResolution = PresetSpeed
    }

    public enum ScanManageType
    {
        InternalStorage,

        ExternalStorage,

        InternalManageOnly,

        DownloadFile,

        Manual
    }

    public enum ScanState
    {
        Idle,
        Starting,
        Running,
        Scanning,
        Measuring,
        PostProcessing,
        Suspending,
        Suspended,
        Resuming,
        Stopping,
        Stopped,
        Streaming,
        /// <summary>
        /// The upper-case members alias mixed-case ones, for example STOPPING equals Stopping (9);
        /// Scanning, Measuring, PostProcessing, Stopped and Streaming have no alias.
        /// </summary>
        IDLE = Idle,
        STARTING = Starting,
        RUNNING = Running,
        SUSPENDING = Suspending,
        SUSPENDED = Suspended,
        RESUMING = Resuming,
        STOPPING = Stopping,
    }
}
