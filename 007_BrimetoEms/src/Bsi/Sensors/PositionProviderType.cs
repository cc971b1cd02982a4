namespace Brimeto.Ems.Bsi.Sensors
{
    using Cross;

    /// <summary>
    /// System: Create a generic position provider that support delayed loading, lazy initalization.
    /// TpsdkGnss: TPSDK framework Gnss positions. The PI is InternalGnss, or InternalProGnss, or ExternalGnss, or ExternalProGnss.
    /// OysterGnss: Android Oyster framework Gnss positions. The PI is InternalGnss only, through Android Location.
    /// TpsdkOptical: TPSDK framework optical positions. The PI is ExternalOptical, only 1 EOS is connected.
    /// </summary>
    [Cross.Code(Developers.Peter)]
    public enum PositionProviderType : byte
    {
        /// <summary>
        /// GNSS providers are 1 to 3 and optical providers start at 10. Adding a GNSS provider
        /// beyond 9 would collide with the optical range.
        /// </summary>
        None,

        /// <summary>
        /// A generic position provider that support delayed loading, lazy initalization.
        /// </summary>
        System,

        /// <summary>
        /// TPSDK framework Gnss positions. The PI is InternalGnss, or InternalProGnss, or ExternalGnss, or ExternalProGnss.
        /// </summary>
        TpsdkGnss,
        
        /// <summary>
        /// Android Location framework Gnss positions. The PI is Pro-Gnss only, through Android Location.
        /// </summary>
        OysterGnss,
        
        // =======================
        // Optical, Odometer, Conventional...
        // =======================

        /// <summary>
        /// TPSDK framework optical positions. The PI is ExternalOptical, only 1 EOS is connected.
        /// </summary>
        TpsdkOptical = 10,
        // The names the platform exports its providers under, and those the app switches to:
        // the phone's own location (Native, Handheld) and the connected instrument (SSi, Xamarin,
        // Instrument).
        Native = OysterGnss,
        Handheld = OysterGnss,
        SSi = TpsdkGnss,
        Xamarin = TpsdkGnss,
        Instrument = TpsdkGnss,
        // GNSS with RTK corrections from an internet NTRIP caster, the source a control-point
        // survey asks for: the receiver's positions (no provider of its own reports them).
        RtkInternetNtrip = TpsdkGnss,
    }
}
