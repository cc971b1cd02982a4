/*
 * Adapter that shows the backsights of a station setup, one row each, using the view-holder
 * pattern. A row shows the backsight's name and its HA, VA and SD observations, followed by five
 * error columns. The observation cells are blank when the row has no Backsight. The error cells
 * are blank until HasError is true. Values go to the custom text views as invariant-culture
 * strings.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    /// <summary>
    /// The backsights measured in a station setup, with their observations and, once the station
    /// is computed, their errors (left empty while HasError is false).
    /// </summary>
    class ListViewBacksightPointListAdapter : BaseAdapter<StationSetupPoint>
    {
        Context context;
        /// <summary>
        /// The caller's list, read on every GetView and Count call.
        /// </summary>
        List<StationSetupPoint> datas;

        public ListViewBacksightPointListAdapter(Context context, List<StationSetupPoint> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // The layout is inflated only for a new row. Recycled rows reuse the holder stored
                // in Tag.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.backsight_points_item, parent, false);
                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.backsight_point_name);
                holder.ha = convertView.FindViewById<AngleTextView>(Resource.Id.backsight_horizontal_angle);
                holder.va = convertView.FindViewById<AngleTextView>(Resource.Id.backsight_vertical_angle);
                holder.sd = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_slop_distance);
                holder.hdError = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_horizontal_hd_error);
                holder.vdError = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_vertical_vd_error);
                holder.deltaNorth = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_delta_north);
                holder.deltaEast = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_delta_east);
                holder.distanceError = convertView.FindViewById<DistanceTextView>(Resource.Id.backsight_coordinate_distance_error);
                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            var item = datas[position];
            // Without a Backsight, the name, HA, VA and SD cells are all blank, not zero.
            holder.name.Text = item.Backsight?.Name;
            // Example: HA 45.5 is written as "45.5" in any locale, and a missing Backsight gives
            // "".
            holder.ha.AngleText = item.Backsight == null ? string.Empty : item.Backsight.HA.ToString(CultureInfo.InvariantCulture);
            holder.va.AngleText = item.Backsight == null ? string.Empty : item.Backsight.VA.ToString(CultureInfo.InvariantCulture);
            holder.sd.DistanceText = item.Backsight == null ? string.Empty : item.Backsight.SD.ToString(CultureInfo.InvariantCulture);
            // Example: before the station is computed, HasError is false and all five error cells
            // stay blank, so 0.0 is not shown as "0". Once HasError is true, HDError 0.003 shows
            // "0.003".
            holder.hdError.DistanceText = item.HasError ? item.HDError.ToString(CultureInfo.InvariantCulture) : string.Empty;
            holder.vdError.DistanceText = item.HasError ? item.VDError.ToString(CultureInfo.InvariantCulture) : string.Empty;
            holder.deltaNorth.DistanceText = item.HasError ? item.DeltaNorth.ToString(CultureInfo.InvariantCulture) : string.Empty;
            holder.deltaEast.DistanceText = item.HasError ? item.DeltaEast.ToString(CultureInfo.InvariantCulture) : string.Empty;
            holder.distanceError.DistanceText = item.HasError ? item.CoordinateDistanceError.ToString(CultureInfo.InvariantCulture) : string.Empty;
            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Rows have no ids and GetItem returns no Java object. The typed indexer gives the row's
        /// StationSetupPoint.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override StationSetupPoint this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag takes only Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public AngleTextView ha;
            public AngleTextView va;
            public DistanceTextView sd;
            public DistanceTextView hdError;
            public DistanceTextView vdError;
            public DistanceTextView deltaNorth;
            public DistanceTextView deltaEast;
            public DistanceTextView distanceError;
        }
    }
}
