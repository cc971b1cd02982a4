/*
 * A prioritized filter: Predicate tests an item, Process transforms it, and filters compare
 * against one another.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Code(Developers.Peter)]
    public interface IFilter<T> : IComparable<IFilter<T>>
    {
        int Priority { get; }
        bool Predicate(T obj);
        T Process(T obj);
    }
}
