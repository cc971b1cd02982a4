/*
 * Shows rows of an image and a text, both taken as resource ids from ImageText items. The
 * textNormalSize flag chosen in the constructor picks one of two row layouts. Since the flag
 * cannot change later, every recycled row has the same layout and the cached ViewHolder lookups
 * stay valid.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewImageTextAdapter : BaseAdapter<ImageText>
    {
        private Context context;
        private List<ImageText> items;
        private bool textNormalSize;

        public ListViewImageTextAdapter(Context context, List<ImageText> items, bool textNormalSize = false)
        {
            this.context = context;
            this.items = items;
            this.textNormalSize = textNormalSize;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // Both layouts must contain the listviewImageText_ivImage and
                // listviewImageText_tvText ids, because the same lookups follow either inflate.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(textNormalSize ? Resource.Layout.listview_image_text_normal : Resource.Layout.listview_image_text, parent, false);

                holder = new ViewHolder();
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.listviewImageText_ivImage);
                holder.text = convertView.FindViewById<TextView>(Resource.Id.listviewImageText_tvText);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            holder.image.SetImageResource(items[position].imageId);
            // SetText with an int takes a string resource id, so the text is looked up from the
            // app resources rather than stored in the item.
            holder.text.SetText(items[position].textId);
            return convertView;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Each row has id 0 and GetItem returns null; the typed indexer returns the item.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override ImageText this[int position] => items[position];

        private class ViewHolder : Java.Lang.Object
        {
            public ImageView image;
            public TextView text;
        }
    }
}
