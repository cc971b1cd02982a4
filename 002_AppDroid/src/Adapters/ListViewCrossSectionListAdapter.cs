/*
 * Binds a list of CrossSectionPoco records to rows of the listview_cross_section layout. GetView
 * inflates a row only when the list offers no recycled view, caches the row's child views in a
 * ViewHolder stored in the row's Tag, and then writes the record at the given position into those
 * views. Count and the typed indexer both read the list passed to the constructor, so changes to
 * that list show up in Count and in rows bound afterwards.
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
    public class ListViewCrossSectionListAdapter : BaseAdapter<CrossSectionPoco>
    {
        private Context context;
        private List<CrossSectionPoco> datas;

        public ListViewCrossSectionListAdapter(Context context, List<CrossSectionPoco> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        /// <summary>
        /// A recycled row keeps whatever the previous record put into it, so every view below is
        /// written on each call, including the empty and hidden cases.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_cross_section, parent, false);

                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.crossSectionList_tvName);
                holder.roadName = convertView.FindViewById<TextView>(Resource.Id.crossSectionList_tvRoad);
                holder.station = convertView.FindViewById<StationTextView>(Resource.Id.crossSectionList_tvStation);
                holder.stationPoint = convertView.FindViewById<TextView>(Resource.Id.crossSectionList_tvStationPoint);
                holder.leftEdgePointCount = convertView.FindViewById<TextView>(Resource.Id.crossSectionList_tvLeftPoints);
                holder.rightEdgePointCount = convertView.FindViewById<TextView>(Resource.Id.crossSectionList_tvRightPoints);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            holder.name.Text = datas[position].Name;
            // A blank or whitespace-only road name hides the road label's whole parent container
            // instead of leaving an empty label.
            if (!string.IsNullOrWhiteSpace(datas[position].RoadName))
            {
                holder.roadName.Text = datas[position].RoadName;
                ((View)holder.roadName.Parent).Visibility = ViewStates.Visible;
            }
            else
            {
                ((View)holder.roadName.Parent).Visibility = ViewStates.Gone;
            }
            // Invariant culture keeps a dot as the decimal separator on any device locale, e.g. a
            // station of 120.5 is passed as "120.5".
            holder.station.DistanceText = datas[position].Station.ToString(CultureInfo.InvariantCulture);
            if (datas[position].StationPoint != null)
            {
                holder.stationPoint.Text = datas[position].StationPoint.Name;
            }
            else
            {
                // Cleared explicitly so a recycled row does not keep the station point name of an
                // earlier record.
                holder.stationPoint.Text = string.Empty;
            }
            // Only the number of left and right points is shown, not the points themselves.
            holder.leftEdgePointCount.Text = datas[position].LeftPoints.Count.ToString(CultureInfo.InvariantCulture);
            holder.rightEdgePointCount.Text = datas[position].RightPoints.Count.ToString(CultureInfo.InvariantCulture);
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
        /// Every row reports id 0 and GetItem returns null; the record itself is reached through
        /// the typed indexer.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override CrossSectionPoco this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in the Java-side View.Tag property.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public TextView roadName;
            public StationTextView station;
            public TextView stationPoint;
            public TextView leftEdgePointCount;
            public TextView rightEdgePointCount;
        }
    }
}
