// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon: the two-way table a
// driver fills to map its own values onto the SDK's. Written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.DriverCommon
{
    /// <summary>
    /// A table of key/value pairs filled once by <see cref="Fill"/>; <see cref="Map"/> is the one
    /// instance of each table.
    /// </summary>
    public abstract class MappingTable<TMap, TKey, TValue> where TMap : MappingTable<TMap, TKey, TValue>, new()
    {
        private static readonly Lazy<TMap> Instance = new Lazy<TMap>(() =>
        {
            var map = new TMap();
            map.Fill();
            return map;
        });

        private readonly List<KeyValuePair<TKey, TValue>> pairs = new List<KeyValuePair<TKey, TValue>>();

        public static TMap Map
        {
            get { return Instance.Value; }
        }

        /// <summary>Adds the table's pairs; a table without pairs keeps this empty default.</summary>
        protected virtual void Fill()
        {
        }

        protected void Add(TKey key, TValue value)
        {
            pairs.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <summary>The keys in the order the table was filled.</summary>
        public IEnumerable<TKey> Keys
        {
            get { return pairs.ConvertAll(p => p.Key); }
        }

        public bool HasValueForKey(TKey key)
        {
            return pairs.Exists(p => EqualityComparer<TKey>.Default.Equals(p.Key, key));
        }

        public bool HasKeyForValue(TValue value)
        {
            return pairs.Exists(p => EqualityComparer<TValue>.Default.Equals(p.Value, value));
        }

        /// <summary>The value of the first pair with the key; a key not in the table throws.</summary>
        public TValue MapKeyToValue(TKey key)
        {
            foreach (var pair in pairs)
                if (EqualityComparer<TKey>.Default.Equals(pair.Key, key))
                    return pair.Value;
            throw new KeyNotFoundException(string.Format("{0}: no value for {1}.", typeof(TMap).Name, key));
        }

        /// <summary>The key of the first pair with the value; a value not in the table throws.</summary>
        public TKey MapValueToKey(TValue value)
        {
            foreach (var pair in pairs)
                if (EqualityComparer<TValue>.Default.Equals(pair.Value, value))
                    return pair.Key;
            throw new KeyNotFoundException(string.Format("{0}: no key for {1}.", typeof(TMap).Name, value));
        }
    }
}
