/*
 * A disposable keyed factory: GetOrCreate yields a value for a key, with the string parameter
 * defaulting to empty, and GetAll returns a read-only list.
 */
namespace Brimeto.Ems.Bsi.Util
{
    using System;
    using System.Collections.Generic;

    [Cross.Code(Cross.Developers.Peter)]
    public interface IFactory<TKey, TValue> : IDisposable
    {
        IReadOnlyList<TValue> GetAll();

        TValue GetOrCreate(TKey identifier, string parameter = "");
    }
}
