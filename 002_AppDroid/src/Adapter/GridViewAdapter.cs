/*
 * Binds a list of GridItem values to grid cells, each inflated from the GridItem layout with one
 * text view and one image view. Cells are recycled through a ViewHolder kept in the view's Tag, so
 * the view lookups happen once per inflated cell. The display level is worked out once in the
 * constructor from the screen layout and display metrics, then reused for every cell.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.Adapter
{
    public class GridViewAdapter : BaseAdapter<GridItem>
    {
        Context context;
        List<GridItem> gridItems;

        DisplayLevel level = DisplayLevel.Normal;

        public GridViewAdapter(Context context, List<GridItem> gridItems)
        {
            this.context = context;
            this.gridItems = gridItems;
            level = BaseLayoutMethods.GetDisplayLevel(context.Resources.Configuration.ScreenLayout, context.Resources.DisplayMetrics);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.GridItem, null);

                holder = new ViewHolder();
                holder.text = convertView.FindViewById<TextView>(Resource.Id.textView);

                // On normal-size screens at the Normal display level the label shrinks by 2 px.
                // Doing it only at inflation keeps a recycled cell from shrinking again on each
                // bind.
                if ((context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask) == ScreenLayout.SizeNormal && level == DisplayLevel.Normal)
                    holder.text.SetTextSize(ComplexUnitType.Px, holder.text.TextSize - 2);

                holder.image = convertView.FindViewById<ImageView>(Resource.Id.imageView);

                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            // TextId and ImageId are resource ids, which the views resolve into a string and a
            // drawable.
            holder.text.SetText(gridItems[position].TextId);
            holder.image.SetImageResource(gridItems[position].ImageId);
            return convertView;
        }

        public override int Count => gridItems.Count;
        public override long GetItemId(int position) => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override GridItem this[int position] => gridItems[position];

        private class ViewHolder : Java.Lang.Object
        {
            public TextView text;
            public ImageView image;
        }
    }
}
