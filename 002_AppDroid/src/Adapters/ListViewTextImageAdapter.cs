/*
 * Fills listitem_textimage rows with a label and an icon from a list of TextImage items. Each item
 * gives its label either as a string resource id or as literal text, together with an image
 * resource id. Child views are looked up once per inflated row and reused through the ViewHolder
 * kept in Tag.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewTextImageAdapter : BaseAdapter<TextImage>
    {
        private Context context;
        private List<TextImage> items;

        public ListViewTextImageAdapter(Context context, List<TextImage> items)
        {
            this.context = context;
            this.items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_textimage, parent, false);
                holder = new ViewHolder();
                holder.text = convertView.FindViewById<TextView>(Resource.Id.label);
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.label_image);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            // Android resource ids are positive, so a textId of 0 or less means no resource and
            // the literal text is shown instead. Either branch overwrites whatever a recycled row
            // displayed before.
            if (items[position].textId > 0)
                holder.text.SetText(items[position].textId);
            else
                holder.text.Text = items[position].text;
            // imageId is passed straight to SetImageResource, so it must name a drawable resource.
            holder.image.SetImageResource(items[position].imageId);

            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView text;
            public ImageView image;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Every row reports id 0 and GetItem returns null; items are read through the typed
        /// indexer.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override TextImage this[int position]
        {
            get
            {
                return items[position];
            }
        }
    }
}
