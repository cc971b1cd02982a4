/*
 * Shows a list of LineCheck entries in a ListView, one row per line with its name, start and end
 * point names, interval, start station, length and azimuth. The numbers are turned into
 * invariant-culture strings and handed to the custom DistanceTextView, StationTextView and
 * AngleTextView controls through their DistanceText and AngleText properties, so the text passed
 * in uses a period as decimal separator whatever the device locale. Rows are inflated once and
 * reused through a ViewHolder kept in the row's Tag, and each bind rewrites every field.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Services.Poco;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    public class ListViewLineListAdapter : BaseAdapter<LineCheck>
    {
        Context context;
        /// <summary>
        /// Kept by reference, not copied; Count, the indexer and GetView all index into this same
        /// list.
        /// </summary>
        List<LineCheck> datas;

        public bool isCheckVisible;

        public ListViewLineListAdapter(Context context, List<LineCheck> datas)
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
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_line, parent, false);
                holder = new ViewHolder();

                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.textView_point_name);

                holder.startPoint = convertView.FindViewById<TextView>(Resource.Id.textView_point_startPoint);
                holder.endPoint = convertView.FindViewById<TextView>(Resource.Id.textView_point_endPoint);
                holder.interval = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_interval);
                // The start station goes to a StationTextView, yet it is set below through the
                // same DistanceText property as the distance fields.
                holder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.textView_point_startStation);
                holder.length = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_length);
                holder.azimuth = convertView.FindViewById<AngleTextView>(Resource.Id.textView_azimuth);

                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Point.
            holder.ptName.Text = datas[position].line.Name;

            holder.startPoint.Text = datas[position].line.StartPosition.Name;
            holder.endPoint.Text = datas[position].line.EndPosition.Name;
            // ToString with the invariant culture writes a period for decimals, so 12.5 stays 12.5
            // rather than becoming 12,5 on a device set to a comma locale.
            holder.interval.DistanceText = datas[position].line.Interval.ToString(CultureInfo.InvariantCulture);
            holder.startStation.DistanceText = datas[position].line.StartStation.ToString(CultureInfo.InvariantCulture);
            holder.length.DistanceText = datas[position].line.Length.ToString(CultureInfo.InvariantCulture);
            holder.azimuth.AngleText = datas[position].line.Azimuth.Value.ToString(CultureInfo.InvariantCulture);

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

        public override LineCheck this[int position]
        {
            get { return datas[position]; }
        }

        class ViewHolder : Object
        {
            public TextView ptName;
            public TextView startPoint;
            public TextView endPoint;
            public DistanceTextView interval;
            public StationTextView startStation;
            public DistanceTextView length;
            public AngleTextView azimuth;
        }
    }
}
