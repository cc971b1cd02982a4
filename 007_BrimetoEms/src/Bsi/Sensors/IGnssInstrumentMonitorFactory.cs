namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches GNSS instrument monitors, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGnssInstrumentMonitorFactory : IDisposable
    {
        IReadOnlyList<IGnssInstrumentMonitor> GetAll();
        IGnssInstrumentMonitor GetOrCreate(PositionMonitorType provider, string parameter = "");
    }
}
