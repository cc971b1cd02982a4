namespace Brimeto.Sally.CameraS
{
    /// <summary>
    /// The cameras of the instrument. The values are not known from these files.
    /// </summary>
    internal enum CameraId : byte
    {
        OverviewCamera = 0,
        MeasureCamera = 1,
        PanoramaCamera = 2,
        TeleCamera = 3,
        PlummetCamera = 4,
        BundleCam = 5,
        IllegalCameraId = 255
    }
}

namespace Brimeto.Sally.CameraS
{
    /// <summary>
    /// How a video frame is compressed; a is the value a new frame event starts with. The values
    /// are not known from these files.
    /// </summary>
    internal enum CompressionType : byte
    {
        a = 0,
        Intra = 1,
        Delta = 2
    }

    /// <summary>
    /// Rotation applied to the camera image; only Off is named by its users.
    /// </summary>
    internal enum ImageRotation : byte
    {
        Off = 0
    }

    /// <summary>
    /// Kind of camera lens; only Standard is named by its users.
    /// </summary>
    internal enum LensKind : byte
    {
        Standard = 0
    }

    /// <summary>
    /// Orientation of the camera image; only a, the starting value, is named by its users.
    /// </summary>
    internal enum ImageOrientation : byte
    {
        a = 0
    }

    /// <summary>
    /// Whether the camera moved while a frame was taken. The values are not known from these
    /// files.
    /// </summary>
    internal enum MovementStatus : byte
    {
        a = 0,
        Stopped = 1
    }

    // Settings carried with a frame or an image source. The files here create and compare them
    // but use none of their members, so they hold none.

    internal class ImageProperties
    {
    }

    internal class ExposureSettings
    {
    }

    internal class FocusProperties
    {
    }

    internal class EdmProperties
    {
    }
}

// Namespaces that files of the camera driver import but that hold no type of this assembly.
namespace Brimeto.Sally.SxCameraEncodedTypes { }
namespace Brimeto.Contracts { }
