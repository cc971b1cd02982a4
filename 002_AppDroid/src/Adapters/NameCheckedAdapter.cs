/*
 * Binds a list of NameChecked items to rows that each show a name and a checkbox, reusing inflated
 * rows through a ViewHolder kept in each row's Tag. The checkbox mirrors the item's Checked value
 * and is shown only when IsCheckedShown is set. Count reads the same list that was handed to the
 * base ArrayAdapter.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;


namespace App.Droid.Adapters
{
    public class NameCheckedAdapter : ArrayAdapter<Utils.NameChecked>
    {
        private Context context;

        private List<Utils.NameChecked> nameCheckeds;

        public NameCheckedAdapter(Context context, List<Utils.NameChecked> nameCheckeds)
            : base(context, Resource.Layout.listview_name_checked, nameCheckeds)
        {
            this.context = context;
            this.nameCheckeds = nameCheckeds;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService))
                    .Inflate(Resource.Layout.listview_name_checked, parent, false);
                holder = new ViewHolder();
                holder.text = convertView.FindViewById<TextView>(Resource.Id.nameChecked_Text);
                holder.check = convertView.FindViewById<CheckBox>(Resource.Id.nameChecked_Check);
                // Not clickable, so taps reach the list row and the box only mirrors the item's
                // Checked value.
                holder.check.Clickable = false;
                convertView.Tag = holder;
            }
            else
            {
                // A recycled row already carries its holder, so the FindViewById lookups are not
                // repeated.
                holder = convertView.Tag as ViewHolder;
            }
            if (nameCheckeds.Count > 0)
            {
                holder.text.Text = nameCheckeds[position].Name;
                holder.check.Checked = nameCheckeds[position].Checked;
            }
            else
            {
                holder.text.Text = string.Empty;
                holder.check.Checked = false;
            }
            if (nameCheckeds[position].IsCheckedShown)
                holder.check.Visibility = ViewStates.Visible;
            else
                holder.check.Visibility = ViewStates.Gone;
            return convertView;
        }

        public override int Count
        {
            get
            {
                return nameCheckeds.Count;
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView text;
            public CheckBox check;
        }
    }
}
