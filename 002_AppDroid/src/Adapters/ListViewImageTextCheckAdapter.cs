/*
 * Shows ImageTextChecked items as an image, a text and a check box that mirrors each item's
 * isChecked value, reusing the file manager row layout. It derives from ArrayAdapter, which is
 * handed the same layout and list, but it overrides GetView and Count to inflate and bind rows
 * itself.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewImageTextCheckAdapter : ArrayAdapter<ImageTextChecked>
    {
        private Context context;
        private List<ImageTextChecked> items;

        public ListViewImageTextCheckAdapter(Context context, List<ImageTextChecked> items) : base(context, Resource.Layout.listview_file_manager, items)
        {
            this.context = context;
            this.items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_file_manager, parent, false);

                holder = new ViewHolder();
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.fileManager_ivImage);
                holder.text = convertView.FindViewById<TextView>(Resource.Id.fileManager_tvText);
                holder.check = convertView.FindViewById<CheckBox>(Resource.Id.fileManager_chCheck);
                // The check box is not clickable, so a tap does not toggle it; it changes only
                // when the item's isChecked changes and the row is bound again.
                holder.check.Clickable = false;

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            holder.image.SetImageResource(items[position].imageId);
            holder.text.Text = items[position].text;
            // Written on every binding so a recycled row does not keep the previous item's check
            // state.
            holder.check.Checked = items[position].isChecked;
            return convertView;
        }

        /// <summary>
        /// Read straight from the list field, so the count always follows that list.
        /// </summary>
        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        private class ViewHolder : Java.Lang.Object
        {
            public ImageView image;
            public TextView text;
            public CheckBox check;
        }
    }
}
