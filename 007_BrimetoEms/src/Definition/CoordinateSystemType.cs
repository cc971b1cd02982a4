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
        BroadcastRtcm              ///< CS are broadcasted by RTCM message.
    }
}
