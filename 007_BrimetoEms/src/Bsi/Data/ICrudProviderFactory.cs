namespace Brimeto.Ems.Bsi.Data
{
    using System;
    using System.Collections.Generic;
    using Cross;

    /// <summary>
    /// Creates and caches data providers, one per kind.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ICrudProviderFactory : IDisposable
    {
        IReadOnlyList<ICrudProvider> GetAll();
        ICrudProvider GetOrCreate(CrudProviderType provider, string parameter = "");
    }
}
