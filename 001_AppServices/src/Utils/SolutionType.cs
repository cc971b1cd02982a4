namespace App.Services.Utils {
    /// <summary>
    /// Values are single bits, so types combine as flags. All is 65535, which sets all sixteen low
    /// bits.
    /// </summary>
    public enum SolutionType {
        None        = 1,
        Auto        = 2,
        RTKFloat    = 4,
        Differential= 8,
        RtkFixed    = 16,
        InternalGPS = 32,
        RTX         = 64,
        SBAS        = 128,
        DGPS        = 256,
        HDRTK       = 512,
        RTXFast     = 1024,
        All         = 65535,
        // The point filter's names. The fixes it lists that no solution text maps to are bits of
        // their own, inside All.
        AllSolutions = All,
        Autonomous = Auto,
        RTK = RtkFixed,
        PPPGNSS = RTX,
        NavFix = InternalGPS,
        ITRAFix = 2048,
        Manual = 4096,
        CartesianFix = 8192,
        ComputedPoint = 16384
    }
}
