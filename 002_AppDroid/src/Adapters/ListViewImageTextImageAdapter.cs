/*
 * Binds a list of ImageTextImage entries to a ListView, each row showing two images and one text
 * looked up by resource id. GetView inflates a row only when no recycled view is passed in, caches
 * its three child views in a ViewHolder kept in the row's Tag, and then rebinds all three from the
 * entry at the position on every call. Count and the indexer read the same list the constructor
 * stored, so the caller and the adapter share one list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewImageTextImageAdapter : BaseAdapter<ImageTextImage>
    {
        private Context context;
        private List<ImageTextImage> items;
        public ListViewImageTextImageAdapter(Context context, List<ImageTextImage> items)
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
                // Passing the parent with false gives the row the parent's layout params without
                // attaching it; the ListView attaches the returned view itself.
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_image_text_image, parent, false);
                holder = new ViewHolder();
                holder.image0 = convertView.FindViewById<ImageView>(Resource.Id.imageView_image0);
                holder.image1 = convertView.FindViewById<ImageView>(Resource.Id.imageView_image1);
                holder.text = convertView.FindViewById<TextView>(Resource.Id.textView_text);
                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            holder.image0.SetImageResource(items[position].image0Id);
            holder.image1.SetImageResource(items[position].image1Id);
            // textId is a string resource id, so SetText loads the text from resources rather than
            // showing the number.
            holder.text.SetText(items[position].textId);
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

        public override ImageTextImage this[int position]
        {
            get { return items[position]; }
        }

        class ViewHolder : Java.Lang.Object
        {
            public ImageView image0;
            public ImageView image1;
            public TextView text;
        }
    }
}
