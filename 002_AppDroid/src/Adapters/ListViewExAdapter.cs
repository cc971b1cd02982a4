/*
 * Fills table rows from lists of strings: the i-th string of an item goes into the i-th direct
 * child of a row inflated from the layout id given to the constructor. Rows get striped
 * backgrounds, optionally in pairs, and column widths can be forced through maxList. Child views
 * are collected once per inflated row and cached in a ViewHolder in the Tag.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using App.Services.Poco;

namespace App.Droid.Adapters
{
    public class ListViewExAdapter : BaseAdapter<List<string>>
    {
        private Context context;
        private int resId;
        private List<List<string>> datas;
        /// <summary>
        /// When true, two consecutive rows share one background band.
        /// </summary>
        public bool isPair = false;
        /// <summary>
        /// Optional column widths, one per child view; they are applied only when the count equals
        /// the row's child count.
        /// </summary>
        public List<int> maxList = null;

        public ListViewExAdapter(Context context, int resId, List<List<string>> datas, bool isPair = false)
        {
            this.context = context;
            this.resId = resId;
            this.datas = datas;
            this.isPair = isPair;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(resId, parent, false);

                holder = new ViewHolder();
                ViewGroup container = (ViewGroup)convertView;
                // Collects the root's direct children in layout order; a child that is not a
                // TextView is stored as null by the as cast, and nested children are not searched.
                for (int i = 0; i < container.ChildCount; i++)
                {
                    View the_child = container.GetChildAt(i);
                    holder.textViewList.Add(the_child as TextView);
                }

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            int position_ = 0;
            if (isPair)
            {
                // With pairing, positions 0 and 1 map to 0 and get table_border_body_2, positions
                // 2 and 3 map to 1 and get table_border_body_0, and so on.
                position_ = position / 2;
            }
            else
            {
                position_ = position;
            }
            if (position_ % 2 == 0)
            {
                convertView.SetBackgroundResource(Resource.Drawable.table_border_body_2);
            }
            else
            {
                convertView.SetBackgroundResource(Resource.Drawable.table_border_body_0);
            }
            for (int i = 0; i < holder.textViewList.Count; i++)
            {
                // Custom text views take the string through their own text property, and the rest
                // get it as plain Text; each inner list needs at least as many strings as the row
                // has children.
                if(holder.textViewList[i] is CustomViews.DistanceTextView)
                {
                    ((holder.textViewList[i]) as CustomViews.DistanceTextView).DistanceText = datas[position][i];
                }
                else if(holder.textViewList[i] is CustomViews.AngleTextView)
                {
                    ((holder.textViewList[i]) as CustomViews.AngleTextView).AngleText = datas[position][i];
                }
                else if (holder.textViewList[i] is CustomViews.AreaTextView)
                {
                    ((holder.textViewList[i]) as CustomViews.AreaTextView).AreaText = datas[position][i];
                }
                else
                {
                    holder.textViewList[i].Text = datas[position][i];
                }
                if(maxList != null && maxList.Count == holder.textViewList.Count)
                {
                    // The width comes from maxList in pixels and the height wraps the content;
                    // e.g. maxList [120, 80] on a two-child row fixes the columns at 120 and 80
                    // pixels.
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(maxList[i], LinearLayout.LayoutParams.WrapContent);
                    holder.textViewList[i].LayoutParameters = layoutParams;
                }
            }
            return convertView;
        }

        public override int Count
        {
            get
            {
                return datas.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override List<string> this[int position] => datas[position];

        private class ViewHolder : Java.Lang.Object
        {
            public List<TextView> textViewList = new List<TextView>();
        }
    }
}
