namespace Brimeto.Ems.Definition
{
    using Cross;

    /// <summary>
    /// The default 0 is Unknown.
    /// </summary>
    [Code(Developers.Jack)]
    public enum BatteryState : byte
    {
        Unknown = 0,
        Ok,
        Low,
        Critical,
        // The handheld's states as the app grades its battery level.
        Charging,
        Normal,
        Warning,
    };
}
