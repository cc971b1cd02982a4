namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches GNSS position providers, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGnssPositionProviderFactory : IDisposable
    {
        IReadOnlyList<IGnssPositionProvider> GetAll();
        IGnssPositionProvider GetOrCreate(PositionProviderType provider, string parameter = "");
    }
}
