/*
 * Adapter that shows the job's arcs, one row each, using the view-holder pattern. Views are looked
 * up once at inflation and reused when rows are recycled. Each bind reads the arc at that position
 * from the caller's list. Numbers are written as invariant-culture strings, and a missing start or
 * end point is left blank.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Poco;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    /// <summary>
    /// Rows of the job's arcs, as the line rows: name, how the arc is defined, start and end
    /// point, interval, start station and length.
    /// </summary>
    public class ListViewArcListAdapter : BaseAdapter<ArcPoco>
    {
        Context context;
        /// <summary>
        /// The caller's list, read on every GetView and Count call.
        /// </summary>
        List<ArcPoco> datas;

        public ListViewArcListAdapter(Context context, List<ArcPoco> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // The layout is inflated only when no recycled row is given. The holder kept in
                // Tag spares later lookups.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.arcs_item, parent, false);
                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.textView_point_name);
                holder.arcType = convertView.FindViewById<TextView>(Resource.Id.arcType);
                holder.startPoint = convertView.FindViewById<TextView>(Resource.Id.textView_point_startPoint);
                holder.endPoint = convertView.FindViewById<TextView>(Resource.Id.textView_point_endPoint);
                holder.interval = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_interval);
                holder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.textView_point_startStation);
                holder.length = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_length);
                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            var arc = datas[position];
            holder.name.Text = arc.Name;
            // The arc type enum becomes display text through the context's resources.
            holder.arcType.Text = AtomTypeParseMethods.GetArcTypeString(context.Resources, arc.ArcType);
            // Start and end points may be null. The row then shows an empty name instead of
            // failing.
            holder.startPoint.Text = arc.StartPoint?.Name;
            holder.endPoint.Text = arc.EndPoint?.Name;
            // Invariant culture keeps "." as the separator, e.g. 12.5 becomes "12.5" even on a
            // comma locale.
            holder.interval.DistanceText = arc.Interval.ToString(CultureInfo.InvariantCulture);
            holder.startStation.DistanceText = arc.StartStation.ToString(CultureInfo.InvariantCulture);
            holder.length.DistanceText = arc.Length.ToString(CultureInfo.InvariantCulture);
            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Rows have no ids and GetItem returns no Java object. Items are read through the typed
        /// indexer.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Object GetItem(int position) => null;
        public override ArcPoco this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag stores only Java objects.
        /// </summary>
        class ViewHolder : Object
        {
            public TextView name;
            public TextView arcType;
            public TextView startPoint;
            public TextView endPoint;
            public DistanceTextView interval;
            public StationTextView startStation;
            public DistanceTextView length;
        }
    }
}
