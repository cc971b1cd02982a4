namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// Instrument series the app can work with; the series picks the driver and the antenna
    /// defaults. Stored as its name.
    /// </summary>
    [Code(Developers.Peter)]
    public enum InstrumentSeries
    {
        None,
        Brimeto5600,
        Brimeto5700,
        Brimeto5800,
        BrimetoS3,
        CORONADO,
        Classic,
        ER,
        GG01,
        GG02,
        GNSS,
        Gcs900,
        MiniR,
        R10,
        R12,
        R12i,
        R2,
        R4s,
        R7,
        R8,
        R8s,
        S5,
        SMART,
        SP,
        SP60,
        SPInstrument,
        SPS,
        STSeries,
        Series_600_m,
        Slate,
        Sync42Instrument,
        TDL450,
        TSC3,
        TotalStationBrimetoByNikon,
        TotalStationNikon,
        X900,
        X900Plus,
        X900Trio,
        X900TrioPro,
        XCN
    }
}
