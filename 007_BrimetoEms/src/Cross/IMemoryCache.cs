/*
 * Internal cache interface that adds count bounds and a key check to ISimpleCache.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Code(Developers.Peter)]
    interface IMemoryCache<K, T> : ISimpleCache<K, T>, IDisposable
    {
        int MinCount { get; set; }
        int MaxCount { get; set; }
        bool Contains(K key);
    }
}
