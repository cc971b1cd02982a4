namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches optical instrument controllers, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IOpticalInstrumentControllerFactory : IDisposable
    {
        IReadOnlyList<IOpticalInstrumentController> GetAll();
        IOpticalInstrumentController GetOrCreate(PositionInstrumentType provider, string parameter = "");
    }
}
