namespace Brimeto.Ems.Bsi.Sensors
{
    using Cross;

    /// <summary>
    /// PIT: Position Instruement Type, means the engine to produce the raw position
    /// </summary>
    [Cross.Code(Developers.Peter)]
    public enum PositionInstrumentType : byte
    {
        /// <summary>
        /// Values 0 to 3 are GNSS sources and 10 is optical; the gap leaves room for more GNSS
        /// types.
        /// </summary>
        None,

        /// <summary>
        /// Internal GNSS device
        /// </summary>
        InternalGnss,

        /// <summary>
        /// Internal Pro-Color GNSS device, i.e., InternalGnss with RTK support.
        /// </summary>
        InternalProGnss,
        
        /// <summary>
        /// External Pro-Color GNSS device, i.e., External GNSS with RTK support.
        /// </summary>
        ExternalProGnss = 3,

        // =======================
        // Optical, Odometer, Conventional...
        // =======================

        /// <summary>
        /// External optical instrument.
        /// </summary>
        ExternalOptical = 10,
        // Instrument kinds the app layer selects; SSi and XamarinOptical are the names the
        // platform exports the external GNSS and optical instruments under. The main screen's
        // switch stores GS, TS or TS_COMBINED: the GNSS receiver the start stores (Sp20, Sp85) is
        // GS, and the screens' names for the total station are TS. The instrument service connects
        // a Bluetooth receiver (TstInstrument) by its address and the handheld's own receiver
        // (ProInstrument) over the internal link. Aliases are only compared, never read as text.
        Brimeto = 11,
        BrimetoTotalStation = TS,
        Camera = 13,
        CatsOverBluetooth = 14,
        DiggerDCM = 15,
        FccV2ip = 16,
        GNSSInstrument = 17,
        GNSSRover = 18,
        GPS = 19,
        GS = 20,
        GeodimeterATS = 21,
        Gnss = 22,
        Handheld = 23,
        Optical = TS,
        OpticalInstrument = TS,
        PositionMaster = 26,
        PrismStonex = 27,
        ProInstrument = Handheld,
        SSi = ExternalProGnss,
        Slate = 30,
        Sp20 = GS,
        Sp85 = GS,
        SpectraPrecisionTotalStation = TS,
        Station = TS,
        TS = 35,
        TSC3 = 36,
        TSCE = TS,
        TS_COMBINED = 38,
        TotalStatation = TS,
        TotalStation = TS,
        TotalStationRemote = TS,
        Total_Station = 42,
        Ts = TS,
        TstInstrument = GS,
        Unknown = 45,
        XamarinOptical = ExternalOptical,
    }
}
