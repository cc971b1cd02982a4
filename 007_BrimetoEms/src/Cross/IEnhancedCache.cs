namespace Brimeto.Ems.Cross
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A typed cache with sliding or absolute expiry per item.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IEnhancedCache
    {
        /// <summary>
        /// With a sliding expiry, expiry is measured from the item's last access.
        /// </summary>
        void Add<TKey, TValue>(TKey key, TValue value, TimeSpan slidingExpiry, CacheItemPriority priority = CacheItemPriority.Normal) where TValue : class;
        /// <summary>
        /// With an absolute expiry, the item expires at a fixed time.
        /// </summary>
        void Add<TKey, TValue>(TKey key, TValue value, DateTime absoluteExpiry, CacheItemPriority priority = CacheItemPriority.Normal) where TValue : class;

        TValue Get<TKey, TValue>(TKey key) where TValue : class;
        /// <summary>
        /// The untyped Get is for callers that do not know the value type.
        /// </summary>
        object Get<TKey>(TKey key);

        void Remove<TKey>(TKey key);

        void Clear();

        IEnumerable<TKey> Keys<TKey>();
        IEnumerable<object> Keys();

        int TotalItems();

        /// <summary>
        /// Only items with CacheItemPriority.Normal should be purged. 
        /// Items with CacheItemPriority.High should not be purged. Base on this, we can design something in the future.
        /// </summary>
        int PurgeNormalPriorities();

        /// <summary>
        /// Raised when a key leaves the cache.
        /// </summary>
        event EventHandler KeyRemoved;
    }
}
