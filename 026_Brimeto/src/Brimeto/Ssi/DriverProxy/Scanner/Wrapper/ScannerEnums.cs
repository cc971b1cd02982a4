/*
 * Declares the proxy-side enumerations for point formats, scan presets, resolution types and scan
 * states. The point format and scan state enums are turned into public types through the mapping
 * tables in SsiScanner.
 */
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
    /// <summary>
    /// Each of the three members selects one branch of SsiScanner's point conversion, which sets
    /// how many values every point carries.
    /// </summary>
    public enum PointFormatTypeProxy
    {
        PointFormat_CartesianCoordinates,
        PointFormat_CartesianCoordinatesAndLuminance,
        PointFormat_CartesianCoordinatesLuminanceRGB,
    }

    public enum PresetTypeProxy
    {
        PresetType_Coarse,
        PresetType_Standard,
        PresetType_Fine,
        PresetType_SuperFine
    }

    public enum ResolutionTypeProxy 
    {
        ResolutionType_Angular,
        ResolutionType_Spatial,
        ResolutionType_PresetAngles,
        ResolutionType_PresetSpatials,
        ResolutionType_TimeBased,
        ResolutionType_Speed,
        ResolutionType_PresetSpeed
    }

    public enum ScanStateProxy
    {
         ScanState_Idle,
         ScanState_Starting,
         ScanState_Running,
         ScanState_Suspending,
         ScanState_Suspended,
         ScanState_Resuming,
         ScanState_Stopping
    }
}
