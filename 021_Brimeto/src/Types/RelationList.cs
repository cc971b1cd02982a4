/*
 * Wraps a List<T> that belongs to an owner object. Items implementing ICollectableBase get their
 * Parent set to that owner when added, inserted or assigned, and cleared when removed. The add and
 * insert overloads can also call an InsertModifyer for each new item, passing the list as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Types
{
	partial class RelationList<T> : IList<T> where T: class
	{
		internal delegate void InsertModifyer(object sender, object item);
		internal delegate void Refreshed(object sender, object item);

		/// <summary>
		/// The owner that SetParent assigns to every item implementing ICollectableBase.
		/// </summary>
		protected ICollectableBase parent;
		protected List<T> theList;

		public RelationList(ICollectableBase parent)
		{
			this.parent = parent;
			theList = new List<T>();
		}
		public RelationList(ICollectableBase parent, IEnumerable<T> collection)
		{
			this.parent = parent;
			theList = new List<T>(collection);
		}
		public RelationList(ICollectableBase parent, int capacity)
		{
			this.parent = parent;
			theList = new List<T>(capacity);
		}

		/// <summary>
		/// Items that do not implement ICollectableBase are skipped, and null items are ignored.
		/// </summary>
		protected void ClearParent(T item)
		{
			if (item == null)
			{
				return;
			}
			var pitem = item as ICollectableBase;
			if( pitem != null)
			{
				pitem.Parent = null;
			}
		}
		protected void SetParent(T item)
		{
			if (item == null)
			{
				return;
			}
			var pitem = item as ICollectableBase;
			if (pitem != null)
			{
				pitem.Parent = parent;
			}
		}




		/// <summary>
		/// A null comparer makes List&lt;T&gt; sort with Comparer&lt;T&gt;.Default.
		/// </summary>
		public virtual void Sort(IComparer<T> comparer)
		{
			theList.Sort(0, theList.Count, comparer);
		}
		public virtual void Sort(int index, int count, IComparer<T> comparer)
		{
			theList.Sort(index, count, comparer);
		}
		/// <summary>
		/// The callback runs once per item in list order. Changing the list inside the callback
		/// makes the enumerator throw InvalidOperationException.
		/// </summary>
		public virtual void Refresh(Refreshed refresh)
		{
			if (theList == null || theList.Count == 0)
			{
				return;
			}
			if (refresh == null)
			{
				return;
			}
			foreach (var it in theList)
			{
				refresh(this, it);
			}
		}
		/// <summary>
		/// The item is stored and its Parent is set before the modifier runs, so the callback sees
		/// it already in place.
		/// </summary>
		public virtual void Add(T item, InsertModifyer modifyer)
		{
			theList.Add(item);
			SetParent(item);
			if (modifyer != null)
			{
				modifyer(this, item);
			}
		}
		/// <summary>
		/// The collection is enumerated twice, once to store the items and once to set parents and
		/// call the modifier for each.
		/// </summary>
		public virtual void AddRange(IEnumerable<T> collection, InsertModifyer modifyer)
		{
			theList.AddRange(collection);
			foreach (var it in collection)
			{
				SetParent(it);
				if (modifyer != null)
				{
					modifyer(this, it);
				}
			}
		}
		public virtual void Insert(int index, T item, InsertModifyer modifyer)
		{
			theList.Insert(index, item);
			SetParent(item);
			if (modifyer != null)
			{
				modifyer(this, item);
			}
		}
		public virtual void InsertRange(int index, IEnumerable<T> collection, InsertModifyer modifyer)
		{
			theList.InsertRange(index, collection);
			foreach (var it in collection)
			{
				SetParent(it);
				if (modifyer != null)
				{
					modifyer(this, it);
				}
			}
		}
		public virtual bool Remove(T item)
		{
			var res = theList.Remove(item);
			ClearParent(item);
			return res;
		}
		public virtual int RemoveAll(Predicate<T> match)
		{
			// The matches are gathered before removal, since they can no longer be found in the
			// list afterwards.
			var filtered = theList.FindAll(match);

			var index = theList.RemoveAll(match);
			foreach (T it in filtered)
			{
				ClearParent(it);
			}
			return index;
		}
		public virtual void RemoveRange(int index, int count)
		{
			// GetRange copies the items before removal so their parents can still be cleared.
			var filtered = theList.GetRange(index, count);
			theList.RemoveRange(index, count);
			foreach (T it in filtered)
			{
				ClearParent(it);
			}
		}
		public virtual T[] ToArray()
		{
			return theList.ToArray();
		}


		public void Add(T item)
		{
			Add(item, null);
		}
		public void Clear()
		{
			theList.Clear();
		}
		public bool Contains(T item)
		{

			return theList.Contains(item);
		}
		public void CopyTo(T[] array, int arrayIndex)
		{

			theList.CopyTo(array, arrayIndex);
		}
		public int Count
		{
			get { return theList.Count; }
		}
		public bool IsReadOnly
		{
			get { return (theList as ICollection<T>).IsReadOnly; }
		}
		public IEnumerator<T> GetEnumerator()
		{
			return theList.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return theList.GetEnumerator();
		}
		public int IndexOf(T item)
		{
			return theList.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			Insert(index, item, null);
		}
		public T this[int index]
		{
			get
			{
				return theList[index];
			}
			set
			{
				// The new item's Parent is set to this list's owner.
				theList[index] = value; SetParent(value);
			}
		}
	}
}
