namespace App.Services.Utils {
    /// <summary>
    /// None is 0, the default when no instrument series is set.
    /// </summary>
    public enum InstrumentSeries {
        None,
        SP,
        SPS585,
        SPS985,
        SPS985L,
        TotalStationBrimetoByNikon,
        TotalStationNikon,
        R4s,
        R8s,
        SPS,
        R2,
        R10,
        R12,
        TSC3,
        Slate,
        Series_600_m,
        Classic,
        Gcs900
    }
}
