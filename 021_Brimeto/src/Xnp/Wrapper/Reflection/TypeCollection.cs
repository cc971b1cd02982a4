/*
 * Stores DeviceValueType items in a list plus a dictionary keyed by each item's Type_Id, so items
 * can be looked up by id and new instances of a stored type created on demand. The new Add,
 * AddRange, Remove, RemoveAt, RemoveRange and Clear hide the List methods to keep both stores in
 * step. Calls made through a List<DeviceValueType> reference bypass them and change only the list.
 */
using System;
using System.Collections.Generic;
using Brimeto.Types.Devices;

#pragma warning disable 1591
namespace Brimeto.Xnp.Wrapper.Reflection
{
	/// <summary>
	/// Helper class to store type ids and DeviceValueTypes
	/// </summary>
	class TypeCollection : List<DeviceValueType>
    {
        private readonly string _name = string.Empty;
        private readonly Dictionary<int, DeviceValueType> _types = new Dictionary<int, DeviceValueType>();

        public TypeCollection(string name) { _name = name; }
        
        /// <summary>
        /// The items go through the hiding AddRange, so items with duplicate ids are dropped.
        /// </summary>
        public TypeCollection(string name, IEnumerable<DeviceValueType> collection) { _name = name; AddRange(collection); }

        public TypeCollection(string name, int capacity) : base(capacity) { _name = name; }

        public string Name { get { return _name; } }

        public Dictionary<int, DeviceValueType> Types { get { return _types; } }

        /// <summary>
        /// Drops the dictionary entry by id alone, whichever object that entry holds.
        /// </summary>
        private void MakeKeyUnique(DeviceValueType type)
        {
            if (_types.ContainsKey((int)type.Type_Id))
                _types.Remove((int)type.Type_Id);
        }

        public DeviceValueType GetItem(int id)
        {
            if (_types.ContainsKey(id))
            {
                // Returns a new instance of the stored item's runtime type, not the stored object.
                var obj = Activator.CreateInstance(_types[id].GetType());
                if (obj is DeviceValueType)
                    return obj as DeviceValueType;
            }
            return null;
        }

        public Type GetItemType(int id)
        {
            if (!_types.ContainsKey(id)) return null;
            return _types[id].GetType();
        }

        public new void Clear()
        {
            _types.Clear();
            base.Clear();
        }

        public new void Add(DeviceValueType item)
        {
            // The first item with a given Type_Id is kept; later items with the same id are
            // skipped in both stores.
            if (!_types.ContainsKey((int)item.Type_Id))
            {
                base.Add(item);
                _types.Add((int)item.Type_Id, item);
            }
        }

        public new void AddRange(IEnumerable<DeviceValueType> collection)
        {
            foreach (DeviceValueType t in collection)
                Add(t);
        }

        public new bool Remove(DeviceValueType item)
        {
            MakeKeyUnique(item);
            return base.Remove(item);
        }

        public new void RemoveAt(int index)
        {
            // An index outside the list is ignored instead of throwing.
            if (index < 0 || index >= this.Count)
                return;

            DeviceValueType type = this[index];
            MakeKeyUnique(type);

            base.RemoveAt(index);
        }

        public new void RemoveRange(int index, int count)
        {
            int iStop = index + count;

            // Only the loop end is clamped: with index 2 and count 5 on 4 items, ids of items 2
            // and 3 are dropped.
            if (iStop > Count)
                iStop = Count;

            for (int i = index; i < iStop; i++)
            {
                DeviceValueType type = this[i];
                MakeKeyUnique(type);
            }
            base.RemoveRange(index, count);
        }
	}
}
#pragma warning restore 1591
