/*
 * Binds JobListItem entries to a ListView, filling each row's text views from the item's string
 * list and colouring the row by its active flag. Instead of fixed view ids, the holder records the
 * row's direct children in order when the row is inflated, and binding walks that record handing
 * out strings one by one. The background is set on both branches so a recycled row does not keep
 * the colour of its previous item.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    public class ListViewJobAdapter : BaseAdapter<JobListItem>
    {
        private Context context;
        private List<JobListItem> items;
        public ListViewJobAdapter(Context context, List<JobListItem> items)
        {
            this.context = context;
            this.items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                var layoutInflater = (LayoutInflater)context.GetSystemService("layout_inflater");
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_job, parent, false);
                holder = new ViewHolder();

                // Find all TextViews.
                ViewGroup group = (ViewGroup)convertView;
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View view = group.GetChildAt(i);
                    // Children that are not TextViews are stored as null to keep the list in child
                    // order; nested views inside child groups are not searched.
                    holder.textViewList.Add(view as TextView);
                }

                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Set the datas.
            int listIndex = 0;
            // listIndex advances only for non-null entries, so strings map onto TextViews in order
            // and other children are skipped: for children [TextView, ImageView, TextView],
            // items[0] goes to the first and items[1] to the third. The item's list needs at least
            // as many strings as the row has TextViews.
            for (int i = 0; i < holder.textViewList.Count; i++)
            {
                TextView textView = holder.textViewList[i];
                if (textView != null)
                {
                    textView.Text = items[position].items[listIndex];
                    listIndex++;
                }
            }

            if (items[position].isActive)
            {
                convertView.SetBackgroundResource(Resource.Color.background_item_job1);
            }
            else
            {
                convertView.SetBackgroundResource(Resource.Color.background_item_job);
            }

            return convertView;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Object GetItem(int position)
        {
            return null;
        }

        public override JobListItem this[int position]
        {
            get { return items[position]; }
        }

        class ViewHolder : Object
        {
            public List<TextView> textViewList = new List<TextView>();
        }
    }
}
