namespace CameraDriver
{
    /// <summary>
    /// State of a measurement as the instrument reports it. The names a to f are the ones the
    /// calibration switches on; their values, like Unknown's, are not known from these files.
    /// </summary>
    internal enum MeasurementState : byte
    {
        a = 0,
        b = 1,
        c = 2,
        d = 3,
        e = 4,
        f = 5,
        Unknown = 255
    }

    /// <summary>
    /// Tasks the camera can run; the driver checks its task list for them. The values are not
    /// known from these files.
    /// </summary>
    internal enum TaskKind : byte
    {
        Focus = 1,
        Zoom = 2,
        Video = 3,
        Illumination = 4,
        ModeControl = 5,
        Tracking = 6,
        Panorama = 7,
        Calibration = 8,
        Distortion = 9,
        FixedMode = 10,
        Streaming = 11,
        StatusFlags = 12
    }
}
