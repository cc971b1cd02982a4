/*
 * Fills list rows whose items are lists of strings, one string for each TextView that is a direct
 * child of the row layout. On first inflation the row's children are collected in order into a
 * ViewHolder stored in the Tag, and later binds reuse that list.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace App.Droid.Adapters
{
    public class ListViewAdapter : ArrayAdapter<List<string>>
    {
        Context context;
        int resId;
        List<List<string>> items;

        public ListViewAdapter(Context context, int resId, List<List<string>> items) : base(context, resId, items)
        {
            this.context = context;
            this.resId = resId;
            this.items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(resId, parent, false);

                holder = new ViewHolder();

                ViewGroup viewGroup = (ViewGroup)convertView;
                for (int i = 0; i < viewGroup.ChildCount; i++)
                {
                    View childView = viewGroup.GetChildAt(i);
                    // Children that aren't TextViews are stored as null, which keeps the list
                    // aligned with the child order.
                    holder.textViewList.Add(childView as TextView);
                }
                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            // j counts only the TextViews. With children [TextView, ImageView, TextView] and
            // strings ["a","b"], the first child gets "a" and the third gets "b". Each item needs
            // at least as many strings as the row has TextViews.
            int j = 0;
            for (int i = 0; i < holder.textViewList.Count; i++)
            {
                TextView tv = holder.textViewList[i];
                if (tv != null)
                {
                    tv.Text = items[position][j];
                    j++;
                }
            }
            return convertView;
        }

        public override int Count => items.Count;

        private class ViewHolder : Java.Lang.Object
        {
            public List<TextView> textViewList = new List<TextView>();
        }
    }
}
