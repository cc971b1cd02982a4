/*
 * Shows pairs of points side by side, one row of the listview_dxf_point_pair layout per Tuple,
 * with the first point in one table and the second point in the other. GetView inflates a row and
 * caches its ten child views in a ViewHolder only when no recycled view is given. It then writes
 * names plus north, east and elevation values for both points and picks a striped background from
 * the row position. Count and the typed indexer read the list passed to the constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using App.Services.Poco;
using App.Droid.CustomViews;

namespace App.Droid.Adapters
{
    public class ListViewDxfPointPairListAdapter : BaseAdapter<Tuple<PointPoco, PointPoco>>
    {
        private Context context;
        private List<Tuple<PointPoco, PointPoco>> datas;

        public ListViewDxfPointPairListAdapter(Context context, List<Tuple<PointPoco, PointPoco>> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_dxf_point_pair, parent, false);

                holder = new ViewHolder();
                holder.pt0Table = convertView.FindViewById<TableLayout>(Resource.Id.listviewDxfPointPair_tablePt0);
                holder.pt0Name = convertView.FindViewById<TextView>(Resource.Id.listviewDxfPointPair_tvPt0Name);
                holder.pt0north = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt0North);
                holder.pt0east = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt0East);
                holder.pt0elev = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt0Elev);
                holder.pt1Table = convertView.FindViewById<TableLayout>(Resource.Id.listviewDxfPointPair_tablePt1);
                holder.pt1Name = convertView.FindViewById<TextView>(Resource.Id.listviewDxfPointPair_tvPt1Name);
                holder.pt1north = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt1North);
                holder.pt1east = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt1East);
                holder.pt1elev = convertView.FindViewById<DistanceTextView>(Resource.Id.listviewDxfPointPair_tvPt1Elev);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            // Item1 fills the pt0 views and Item2 the pt1 views; both points of every pair are
            // read directly, so neither may be null.
            holder.pt0Name.Text = datas[position].Item1.Name;
            holder.pt1Name.Text = datas[position].Item2.Name;
            // Invariant culture keeps a dot as the decimal separator regardless of locale, e.g.
            // 102.75 is passed as "102.75".
            holder.pt0north.DistanceText = datas[position].Item1.North.ToString(CultureInfo.InvariantCulture);
            holder.pt0east.DistanceText = datas[position].Item1.East.ToString(CultureInfo.InvariantCulture);
            holder.pt0elev.DistanceText = datas[position].Item1.Elevation.ToString(CultureInfo.InvariantCulture);
            holder.pt1north.DistanceText = datas[position].Item2.North.ToString(CultureInfo.InvariantCulture);
            holder.pt1east.DistanceText = datas[position].Item2.East.ToString(CultureInfo.InvariantCulture);
            holder.pt1elev.DistanceText = datas[position].Item2.Elevation.ToString(CultureInfo.InvariantCulture);
            // Even rows 0, 2, 4 get table_border_body_1 and odd rows get table_border_body_0,
            // applied to both tables so a pair reads as one band. The background is set on every
            // call because a recycled row may have come from a row of the other parity.
            if (position % 2 == 0)
            {
                holder.pt0Table.SetBackgroundResource(Resource.Drawable.table_border_body_1);
                holder.pt1Table.SetBackgroundResource(Resource.Drawable.table_border_body_1);
            }
            else
            {
                holder.pt0Table.SetBackgroundResource(Resource.Drawable.table_border_body_0);
                holder.pt1Table.SetBackgroundResource(Resource.Drawable.table_border_body_0);
            }
            return convertView;
        }

        public override int Count
        {
            get
            {
                return datas.Count;
            }
        }

        /// <summary>
        /// Every row has id 0 and GetItem returns null; the pair itself comes from the typed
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

        public override Tuple<PointPoco, PointPoco> this[int position] => datas[position];

        /// <summary>
        /// Cached child views of one inflated row, kept in View.Tag, which is why it extends
        /// Java.Lang.Object.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TableLayout pt0Table;
            public TextView pt0Name;
            public DistanceTextView pt0north;
            public DistanceTextView pt0east;
            public DistanceTextView pt0elev;
            public TableLayout pt1Table;
            public TextView pt1Name;
            public DistanceTextView pt1north;
            public DistanceTextView pt1east;
            public DistanceTextView pt1elev;
        }
    }
}
