/*
 * Adapter for a list of alignment intersection points, one row each, using the view-holder
 * pattern. A row's views are looked up once, when it is first inflated, and reused when Android
 * recycles the row. The adapter keeps the caller's list itself, so changes to that list appear
 * after the list view is refreshed.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Roads;

namespace App.Droid.Adapters
{
    /// <summary>
    /// Rows of a horizontal alignment's intersection points: type, point name, station, radius and
    /// the two transition lengths.
    /// </summary>
    class ListViewAlignmentIntersectionPointsAdapter : BaseAdapter<AlignmentIntersectionPoint>
    {
        Context context;
        /// <summary>
        /// The caller's list, read on every GetView and Count call.
        /// </summary>
        List<AlignmentIntersectionPoint> datas;

        public ListViewAlignmentIntersectionPointsAdapter(Context context, List<AlignmentIntersectionPoint> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            // The layout is inflated only when no recycled row is passed in. The holder is stored
            // in Tag, so recycled rows skip FindViewById.
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.alignment_horizontal_intersection_item, parent, false);
                holder = new ViewHolder();
                holder.type = convertView.FindViewById<TextView>(Resource.Id.alignment_horizontal_pi_item_type);
                holder.point = convertView.FindViewById<TextView>(Resource.Id.alignment_horizontal_pi_item_point);
                holder.station = convertView.FindViewById<StationTextView>(Resource.Id.alignment_horizontal_pi_item_station);
                holder.radius = convertView.FindViewById<DistanceTextView>(Resource.Id.alignment_horizontal_pi_item_radius);
                holder.ls1 = convertView.FindViewById<DistanceTextView>(Resource.Id.alignment_horizontal_pi_item_ls1);
                holder.ls2 = convertView.FindViewById<DistanceTextView>(Resource.Id.alignment_horizontal_pi_item_ls2);
                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            var item = datas[position];
            holder.type.Text = AtomTypeParseMethods.GetAlignmentHorizontalIntersectionPointTypeString(context.Resources, item.type);
            // An intersection point without a point shows an empty name.
            holder.point.Text = item.point?.Name;
            // Numbers go to the custom text views as invariant-culture strings, so 1234.5 becomes
            // "1234.5" whatever the device locale.
            holder.station.DistanceText = item.station.ToString(CultureInfo.InvariantCulture);
            holder.radius.DistanceText = item.curveRadius.ToString(CultureInfo.InvariantCulture);
            holder.ls1.DistanceText = item.LS1.ToString(CultureInfo.InvariantCulture);
            holder.ls2.DistanceText = item.LS2.ToString(CultureInfo.InvariantCulture);
            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Rows have no ids and GetItem returns no Java object. Callers read rows through the typed
        /// indexer.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override AlignmentIntersectionPoint this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only holds Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView type;
            public TextView point;
            public StationTextView station;
            public DistanceTextView radius;
            public DistanceTextView ls1;
            public DistanceTextView ls2;
        }
    }
}
