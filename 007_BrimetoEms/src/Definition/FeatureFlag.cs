namespace Brimeto.Ems.Definition
{
    using System;
    using Cross;

    /// <summary>
    /// Backed by a short, so All = -1 has every bit set and covers every flag.
    /// </summary>
    [Code(Developers.Peter)]
    [Flags]
    public enum FeatureFlag : short
    {
        Unknown = 0,
        ControlPoint = 1,
        Measured = 2,
        KeyIn = 4,
        Imported = 8,
        Calculated = 16,
        Sketched = 32,
        Stakeouted = 64,
        Updated = 128,
        Section = 256,
        AnglesOnly = 512,
        Deleted = 1024,
        All = -1,
        // Other names the callers use.
        None = Unknown,
        Any = All,
        Control = ControlPoint,
        Stakeout = Stakeouted,
        Point = Imported,
        SPS = Measured,
        ALL = All,
        ANY = All,
        Controlled = ControlPoint,
        Normal = Unknown,
        Observation = Measured,
        ANCHOR = ControlPoint,
        ChangeRecord = AnglesOnly,
        SkipNone = All,
        // New flags. The geometry kinds share the two highest bits, as a short holds no more.
        MAIN = 2048,
        VARIANCE = 4096,
        DistOnly = 8192,
        Line = 16384,
        Polyline = Line,
        Polygon = Line,
        Arc = short.MinValue
    }
}
