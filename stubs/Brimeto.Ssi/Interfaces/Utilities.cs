// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Files and
// Brimeto.Ssi.Interfaces.Utilities.*: files on the instrument, scan frames, points, colours and
// time estimates. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Files
{
    public enum FileType
    {
        File,
        Project,
        ProjectFolder,
        Scan,
        ScanFile,
        Panorama,
        PanoramaFile
    }

    /// <summary>A file kept on the instrument.</summary>
    public interface IFileInfo
    {
        FileType Type { get; }

        string Name { get; }

        string Path { get; }
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Types
{
    /// <summary>Shapes of the area a scan covers.</summary>
    public enum FrameType
    {
        Undefined,
        Rectangular,
        Polygonal,
        FullFrame,
        Full360,
        Dome,
        Hemisphere,
        Planar,
        Ring,
        MoreThanPiHorizontal,
        FrameDome,
        FrameFull,
        FramePlanar,
        FramePolygonal,
        FrameRectangular,
        FrameRectangularComplementary,
        FrameRing
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Frame
{
    using Brimeto.Ssi.Interfaces.Utilities.Types;

    /// <summary>The area a scan covers.</summary>
    public interface IFrame
    {
        FrameType FrameType { get; }
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Time
{
    /// <summary>How long an operation has taken and will take.</summary>
    public interface ITimeEstimate
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Color
{
    public interface IOneByteLuminance
    {
        byte Luminance { get; }
    }

    public interface IRGBColorModel
    {
        byte Red { get; }

        byte Green { get; }

        byte Blue { get; }
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Point
{
    /// <summary>A measured point.</summary>
    public interface I3DPoint
    {
    }

    public interface ICartesian3DPoint : I3DPoint
    {
        double X { get; }

        double Y { get; }

        double Z { get; }
    }

    public class Cartesian3DPoint : ICartesian3DPoint
    {
        public Cartesian3DPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Cartesian3DPoint(ICartesian3DPoint point) : this(point.X, point.Y, point.Z)
        {
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Scanning
{
    // The scanner bridge imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Services
{
    // The vision bridge's JPEG format adapter imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}
