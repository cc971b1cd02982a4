namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// The default 0 is Grid.
    /// </summary>
    public enum CoordinateSystemType : byte
    {
        Grid,
        ScaleOnly,
        NoDatumNoProjection,
        NoGrid,
        BroadcastRtcm,              ///< CS are broadcasted by RTCM message.
        Xyz = NoGrid,               ///< No coordinate system at all: coordinates stay WGS84.
        LatLong = BroadcastRtcm + 1 ///< The job's own coordinate system.
    }
}
