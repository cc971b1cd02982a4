using System.Collections.Generic;
using App.Services.Poco;

namespace App.Droid.Methods
{
    public static class AtomCollectionMethods
    {
        /// <summary>
        /// Position of the item with value's name (items read from the database are other objects
        /// than the one held), or int.MaxValue, the spinner's "no selection", when there is none.
        /// </summary>
        public static int GetIndex<T>(this List<T> items, T value) where T : NamePoco
        {
            int index = value == null || items == null ? -1 : items.FindIndex(x => x != null && x.Name == value.Name);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
