/*
 * Adapter that shows the job's horizontal alignments, one row each, using the view-holder pattern.
 * Views are looked up once when a row is inflated and reused on recycling. Each bind reads the
 * alignment at that position from the caller's list and converts the station and interval values
 * to invariant-culture strings.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Roads;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    /// <summary>
    /// Rows of the job's horizontal alignments: name, how it was defined, start and end station
    /// and interval.
    /// </summary>
    public class ListViewAlignmentListAdapter : BaseAdapter<AlignmentHorizontal>
    {
        Context context;
        /// <summary>
        /// The caller's list, read on every GetView and Count call.
        /// </summary>
        List<AlignmentHorizontal> datas;

        public ListViewAlignmentListAdapter(Context context, List<AlignmentHorizontal> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // The layout is inflated only for a new row. The holder in Tag lets recycled rows
                // skip the view lookups.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.alignments_item, parent, false);
                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.textView_point_name);
                holder.method = convertView.FindViewById<TextView>(Resource.Id.alignment_horizontal_pi_item_type);
                holder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.textView_point_startStation);
                holder.endStation = convertView.FindViewById<StationTextView>(Resource.Id.lvaei_pt_endStation_tv);
                holder.interval = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_interval);
                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            var item = datas[position];
            holder.name.Text = item.Name;
            // The define-method enum is turned into display text using the context's resources.
            holder.method.Text = AtomTypeParseMethods.GetAlignmentHorizontalDefineMethodString(context.Resources, item.horizontalDefineMethod);
            // Invariant culture keeps "." as the decimal separator on any device locale, e.g.
            // 250.75 becomes "250.75".
            holder.startStation.DistanceText = item.StartStation.ToString(CultureInfo.InvariantCulture);
            holder.endStation.DistanceText = item.EndStation.ToString(CultureInfo.InvariantCulture);
            holder.interval.DistanceText = item.Interval.ToString(CultureInfo.InvariantCulture);
            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Rows have no ids and GetItem returns no Java object. Callers use the typed indexer.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Object GetItem(int position) => null;
        public override AlignmentHorizontal this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag takes only Java objects.
        /// </summary>
        class ViewHolder : Object
        {
            public TextView name;
            public TextView method;
            public StationTextView startStation;
            public StationTextView endStation;
            public DistanceTextView interval;
        }
    }
}
