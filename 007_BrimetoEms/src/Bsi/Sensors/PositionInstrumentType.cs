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
    }
}
