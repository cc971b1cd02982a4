/*
 * Binds road entries to list rows showing each road's name, start station, end station and
 * interval. GetView inflates the row layout only when no view is offered for reuse, caches the
 * four views in a ViewHolder on the Tag, and refreshes all four on every call. Each row reads from
 * the road of its RoadCheck element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Definition;
using Math = System.Math;

namespace App.Droid.Adapters
{
    public class ListViewRoadListAdapter : BaseAdapter<RoadCheck>
    {
        private Context context;
        private List<RoadCheck> datas;

        public bool isCheckVisible = false;

        public ListViewRoadListAdapter(Context context, List<RoadCheck> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;
            if (convertView == null)
            {
                // Inflating with attachToRoot false applies the parent's layout parameters while
                // leaving it to the list view to add the row.
                convertView =
                    ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(
                        Resource.Layout.listview_road_items, parent, false);

                viewHolder = new ViewHolder();
                viewHolder.ptName = convertView.FindViewById<TextView>(Resource.Id.ptName);
                viewHolder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.startStation);
                viewHolder.endStation = convertView.FindViewById<StationTextView>(Resource.Id.endStation);
                viewHolder.interval = convertView.FindViewById<DistanceTextView>(Resource.Id.interval);
                
                convertView.Tag = viewHolder;
            }
            else
            {
                viewHolder = convertView.Tag as ViewHolder;
            }

            // All four values come from the element's road. The numbers use the invariant culture,
            // so a station of 1050.25 is passed as "1050.25" on any device locale.
            viewHolder.ptName.Text = datas[position].road.Name;
            viewHolder.startStation.DistanceText = datas[position].road.StartStation.ToString(CultureInfo.InvariantCulture);
            viewHolder.endStation.DistanceText = datas[position].road.EndStation.ToString(CultureInfo.InvariantCulture);
            viewHolder.interval.DistanceText = datas[position].road.Interval.ToString(CultureInfo.InvariantCulture);

            return convertView;
        }

        /// <summary>
        /// Counted live from the caller's list, since the adapter holds that list and not a copy.
        /// </summary>
        public override int Count
        {
            get { return datas.Count; }
        }

        /// <summary>
        /// Every row reports id 0, and GetItem below returns null, so row data is reached through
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

        public override RoadCheck this[int position]
        {
            get { return datas[position]; }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds only Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView ptName;
            public StationTextView startStation;
            public StationTextView endStation;
            public DistanceTextView interval;
        }
    }
}
