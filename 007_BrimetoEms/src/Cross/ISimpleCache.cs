/*
 * Minimal disposable key-value cache with add, remove and find.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Code(Developers.Peter)]
    public interface ISimpleCache<K, T> : IDisposable
    {
        void Add(K key, T value);

        void Remove(K key);

        T Find(K key);
    }
}
