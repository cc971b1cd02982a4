/*
 * Binds a list of ImageTextText entries to a ListView, each row showing one image and two texts
 * given as resource ids. A row is inflated and its three child views looked up only when the list
 * has no recycled view to offer; the lookups are cached in a ViewHolder held in the row's Tag, so
 * reused rows skip FindViewById. Every call then writes all three views from the entry at the
 * position, overwriting whatever a recycled row showed before.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewImageTextTextAdapter : BaseAdapter<ImageTextText>
    {
        private Context context;
        private List<ImageTextText> items;
        public ListViewImageTextTextAdapter(Context context, List<ImageTextText> items)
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
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_image_text_text, parent, false);
                holder = new ViewHolder();
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.imageView_image);
                holder.text0 = convertView.FindViewById<TextView>(Resource.Id.textView_text0);
                holder.text1 = convertView.FindViewById<TextView>(Resource.Id.textView_text1);
                convertView.Tag = holder;
            }
            else
            {
                // A recycled row was inflated by this method, so its Tag holds the ViewHolder set
                // there and the views need not be looked up again.
                holder = (convertView.Tag as ViewHolder);
            }

            holder.image.SetImageResource(items[position].imageId);
            holder.text0.SetText(items[position].text0Id);
            holder.text1.SetText(items[position].text1Id);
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

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override ImageTextText this[int position]
        {
            get { return items[position]; }
        }

        class ViewHolder : Java.Lang.Object
        {
            public ImageView image;
            public TextView text0;
            public TextView text1;
        }
    }
}
