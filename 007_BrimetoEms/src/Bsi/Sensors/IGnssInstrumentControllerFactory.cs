namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches GNSS instrument controllers, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGnssInstrumentControllerFactory : IDisposable
    {
        IReadOnlyList<IGnssInstrumentController> GetAll();
        IGnssInstrumentController GetOrCreate(PositionInstrumentType provider, string parameter = "");
    }
}
