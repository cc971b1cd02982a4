/*
 * A Dictionary limited to reference-type values that adds insert-or-replace in a single call.
 */
using System.Collections.Generic;

namespace Brimeto.Types
{
	class MyMap<TKey, TValue> : Dictionary<TKey, TValue> where TValue: class
	{
		public MyMap() :base()
		{
		}
		public MyMap(IDictionary<TKey, TValue> dictionary) : base(dictionary)
		{
		}
		public MyMap(IEqualityComparer<TKey> comparer) : base(comparer)
		{
		}
		public MyMap(int capacity) : base(capacity)
		{
		}
		public MyMap(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary,comparer)
		{
		}
		public MyMap(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer)
		{
		}

		public bool AddOrAssign(TKey key, TValue value)
		{
			// Existing keys are replaced by default.
			return AddOrAssign(key, value, true);
		}
		public bool AddOrAssign(TKey key, TValue value, bool replace)
		{
			if (this.ContainsKey(key))
			{
				if (replace)
				{
					this[key] = value;
					return true;
				}
			}
			else
			{
				this.Add(key, value);
				return true;
			}
			// Only reached when the key exists and replace is false, so the map is left unchanged.
			return false;
		}
		public bool Remove(TKey key)
		{
			// Hides the base method with the same name and only forwards to it.
			return (this as Dictionary<TKey, TValue>).Remove(key);
		}
	}
}
