using System.Collections.Generic;
using Android.Widget;

namespace App.Droid.Methods
{
    /// <summary>
    /// Keeps a screen's item list and the adapter showing it in step. An ArrayAdapter holds its
    /// own copy of the items, so it is changed too; any other adapter reads the list itself and is
    /// only told that the data changed.
    /// </summary>
    public static class BaseCollectionMethods
    {
        public static void CollectionViewAdd<T>(this List<T> items, BaseAdapter adapter, T item)
        {
            items.Add(item);
            if (adapter is ArrayAdapter<T> arrayAdapter)
                arrayAdapter.Add(item);
            else
                adapter?.NotifyDataSetChanged();
        }

        public static void CollectionViewAddRange<T>(this List<T> items, BaseAdapter adapter, IEnumerable<T> range)
        {
            var added = new List<T>(range);
            items.AddRange(added);
            if (adapter is ArrayAdapter<T> arrayAdapter)
                added.ForEach(arrayAdapter.Add);
            else
                adapter?.NotifyDataSetChanged();
        }

        public static void CollectionViewInsert<T>(this List<T> items, BaseAdapter adapter, T item, int index)
        {
            items.Insert(index, item);
            if (adapter is ArrayAdapter<T> arrayAdapter)
                arrayAdapter.Insert(item, index);
            else
                adapter?.NotifyDataSetChanged();
        }

        public static void CollectionViewRemove<T>(this List<T> items, BaseAdapter adapter, T item)
        {
            items.Remove(item);
            if (adapter is ArrayAdapter<T> arrayAdapter)
                arrayAdapter.Remove(item);
            else
                adapter?.NotifyDataSetChanged();
        }

        public static void CollectionViewClear<T>(this List<T> items, BaseAdapter adapter)
        {
            items.Clear();
            if (adapter is ArrayAdapter arrayAdapter)
                arrayAdapter.Clear();
            else
                adapter?.NotifyDataSetChanged();
        }

        /// <summary>
        /// Position of value in a list of fixed choices, or int.MaxValue (the spinner's "no
        /// selection", which SetSpinnerSelection refuses) when it is not there.
        /// </summary>
        public static int GetConstIndex<T>(this List<T> items, T value)
        {
            int index = items == null ? -1 : items.IndexOf(value);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
