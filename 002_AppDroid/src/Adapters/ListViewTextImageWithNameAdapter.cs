/*
 * Fills the same listitem_textimage layout as ListViewTextImageAdapter, but from TextImageWithName
 * items whose label sits in a nested textName object. GetView inflates and caches the label and
 * image views once per row in a ViewHolder kept in Tag. On every call it sets the label from a
 * resource id or from literal text, then sets the icon.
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
    public class ListViewTextImageWithNameAdapter : BaseAdapter<TextImageWithName>
    {
        private Context context;
        private List<TextImageWithName> items;

        public ListViewTextImageWithNameAdapter(Context context, List<TextImageWithName> items)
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

            // textName must be non-null. A textId above 0 is a string resource; 0 or less falls
            // back to the literal text. Either way, a recycled row's old label is replaced.
            if (items[position].textName.textId > 0)
                holder.text.SetText(items[position].textName.textId);
            else
                holder.text.Text = items[position].textName.text;
            // imageId must name a drawable resource for SetImageResource.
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

        public override TextImageWithName this[int position]
        {
            get
            {
                return items[position];
            }
        }
    }
}
