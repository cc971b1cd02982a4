/*
 * Looks up, filters and converts NamePoco objects by name for selection lists made of NameChecked
 * items. GetNamePocosByNameChecks sends each checked name through GetPocobyName, which falls back
 * to a placeholder built from AtomConst.NullPoco. The getNameChecks* methods go the other way,
 * building unchecked NameChecked items from pocos or strings.
 */
using System.Collections.Generic;
using System.Linq;
using App.Droid.Utils;
using App.Services.Poco;

namespace App.Droid.Methods
{
    public static class AtomPocoMethods
    {
        /// <summary>
        /// Returns the first item whose Name equals name by the case-sensitive, ordinal string ==,
        /// so with duplicate names the earlier one wins. A null list or no match yields a new T
        /// carrying AtomConst.NullPoco's Name and Status, so the result is never null.
        /// </summary>
        public static T GetPocobyName<T>(List<T> pocoList, string name)
            where T : NamePoco, new()
        {
            if (pocoList != null)
            {
                foreach (T item in pocoList)
                {
                    if (item.Name == name)
                        return item;
                }
            }
            T tempPoco = new T();
            tempPoco.Name = AtomConst.NullPoco.Name;
            tempPoco.Status = AtomConst.NullPoco.Status;
            return tempPoco;
        }

        /// <summary>
        /// As an extension method it can be called on a null poco without throwing, and a null poco
        /// counts as empty.
        /// </summary>
        public static bool IsNullNamePoco(this NamePoco poco)
        {
            // A whitespace-only Name also counts as null.
            if (poco == null || poco == AtomConst.NullPoco || string.IsNullOrWhiteSpace(poco.Name))
                return true;
            return false;
        }

        /// <summary>
        /// Keeps the order of fileItems and skips unchecked entries. A checked name with no match
        /// still adds a placeholder, so the result always holds one entry per checked item. A null
        /// fileItems throws from the foreach.
        /// </summary>
        public static List<T> GetNamePocosByNameChecks<T>(IList<NameChecked> fileItems, List<T> orginalList)
        where T : NamePoco, new()
        {
            var list = new List<T>();
            foreach (var item in fileItems)
            {
                if (item.Checked)
                    list.Add(GetPocobyName(orginalList, item.Name));
            }
            return list;
        }

        public static List<string> GetStringsByNameChecks(List<NameChecked> fileItems)
        {
            var list = new List<string>();
            foreach (var item in fileItems)
            {
                if (item.Checked)
                    list.Add(item.Name);
            }
            return list;
        }

        /// <summary>
        /// Every produced item starts unchecked, and isCheckeShown only sets IsCheckedShown. Input
        /// order and duplicates are kept one for one.
        /// </summary>
        public static List<NameChecked> getNameChecksByNamePocos<T>(IList<T> list, bool isCheckeShown = true)
                      where T : NamePoco
        {
            var invertedList = list.Select(item => new NameChecked
            {
                Name = item.Name,
                Checked = false,
                IsCheckedShown = isCheckeShown
            }).ToList();
            return invertedList;
        }

        public static List<NameChecked> getNameChecksByStrings(List<string> list, bool isCheckeShown = true)
        {
            var invertedList = list.Select(item => new NameChecked
            {
                Name = item,
                Checked = false,
                IsCheckedShown = isCheckeShown
            }).ToList();
            return invertedList;
        }
    }
}
