/*
 * Shows a list of named filter entries, each with a checkbox reflecting the entry's Checked flag.
 * The checkbox is made non-clickable when the row is inflated, so tapping it does not toggle it by
 * itself; its state comes only from the entry at bind time. Rows are reused through a ViewHolder
 * kept in the row's Tag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    public class ListViewPointFilterAdapter : BaseAdapter<PointFilterChecked>
    {
        Context context;
        List<PointFilterChecked> pointFilterCheckeds;

        public ListViewPointFilterAdapter(Context context, List<PointFilterChecked> pointFilterCheckeds)
        {
            this.context = context;
            this.pointFilterCheckeds = pointFilterCheckeds;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                var layoutInflater = (LayoutInflater)context.GetSystemService("layout_inflater");
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_point_filter, parent, false);
                holder = new ViewHolder();

                holder.text = convertView.FindViewById<TextView>(Resource.Id.textView_name);
                holder.check = convertView.FindViewById<CheckBox>(Resource.Id.checkBox_visible);
                holder.check.Clickable = false;

                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Point.
            if (pointFilterCheckeds.Count > 0)
            {
                holder.text.Text = pointFilterCheckeds[position].Name;
                // Checked is set on every bind, so a recycled row shows the new entry's state
                // rather than the old one's.
                holder.check.Checked = pointFilterCheckeds[position].Checked;
            }
            else
            {
                // With an empty list the row is cleared to empty text and an unchecked box instead
                // of indexing into the list.
                holder.text.Text = "";
                holder.check.Checked = false;
            }

            return convertView;
        }

        public override int Count
        {
            get
            {
                if (pointFilterCheckeds == null) return -1;
                return pointFilterCheckeds.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Object GetItem(int position)
        {
            return null;
        }

        public override PointFilterChecked this[int position]
        {
            get { return pointFilterCheckeds[position]; }
        }

        class ViewHolder : Object
        {
            public TextView text;
            public CheckBox check;
        }
    }
}
