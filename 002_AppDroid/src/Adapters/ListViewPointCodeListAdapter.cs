/*
 * Lists point codes in a ListView, showing each code's name beside the same control-point icon on
 * every row. A row is inflated and its two views found only when no recycled row is passed in; the
 * ViewHolder kept in the row's Tag saves those lookups on reuse. Count and the indexer read the
 * list given to the constructor, and GetView indexes it directly, so position must lie within that
 * list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Services.Poco;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    public class ListViewPointCodeListAdapter : BaseAdapter<PointCode>
    {
        Context context;
        List<PointCode> datas;

        public ListViewPointCodeListAdapter(Context context, List<PointCode> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                var layoutInflater = (LayoutInflater)context.GetSystemService("layout_inflater");
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_point_code, parent, false);
                holder = new ViewHolder();

                holder.name = convertView.FindViewById<TextView>(Resource.Id.textView_name);
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.item_image);

                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Point.
            holder.name.Text = datas[position].Name;
            // The icon does not depend on the item; every row gets ic_ctrlpt.
            holder.image.SetImageResource(Resource.Drawable.ic_ctrlpt);

            return convertView;
        }

        public override int Count
        {
            get { return datas.Count; }
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Object GetItem(int position)
        {
            return null;
        }

        public override PointCode this[int position]
        {
            get { return datas[position]; }
        }

        class ViewHolder : Object
        {
            public TextView name;
            public ImageView image;
        }
    }
}
