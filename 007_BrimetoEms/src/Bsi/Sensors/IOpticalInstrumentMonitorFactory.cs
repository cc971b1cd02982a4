namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches optical instrument monitors, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IOpticalInstrumentMonitorFactory : IDisposable
    {
        IReadOnlyList<IOpticalInstrumentMonitor> GetAll();
        IOpticalInstrumentMonitor GetOrCreate(PositionMonitorType provider, string parameter = "");
    }
}
