/*
 * Adapter for the rows of the COGO point picker, using the view-holder pattern. Each row is a
 * PointCheck from the caller's list. The check box mirrors IsChecked, and the other cells show the
 * point's name, code, type, control flag and coordinates. Selection lives in the PointCheck
 * objects, not in the views, so a recycled row always shows the state of the item it is bound to.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    /// <summary>
    /// Point rows of the COGO point picker: a check box to select the point, its name, code, type,
    /// control flag and grid coordinates.
    /// </summary>
    public class ListViewCogoPointListAdapter : BaseAdapter<PointCheck>
    {
        Context context;
        /// <summary>
        /// The caller's list, read on every GetView and Count call. IsChecked in these items is the
        /// only record of the selection.
        /// </summary>
        List<PointCheck> datas;

        public ListViewCogoPointListAdapter(Context context, List<PointCheck> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // The layout is inflated only for a new row. The holder in Tag spares the lookups
                // on recycled rows.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.cogo_data_points_table, parent, false);
                holder = new ViewHolder();
                holder.ptCheck = convertView.FindViewById<CheckBox>(Resource.Id.cogo_data_point_list_point_name_check);
                // The check box does not take clicks itself. It only displays IsChecked, so
                // changing a selection means setting IsChecked on the item and refreshing the
                // list.
                holder.ptCheck.Clickable = false;
                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.cogo_data_point_list_point_name);
                holder.ptCode = convertView.FindViewById<TextView>(Resource.Id.cogo_data_point_list_code_value);
                holder.ptType = convertView.FindViewById<TextView>(Resource.Id.cogo_data_point_list_type_value);
                holder.ctrlPt = convertView.FindViewById<TextView>(Resource.Id.cogo_data_point_list_ctrl_point_value);
                holder.north = convertView.FindViewById<DistanceTextView>(Resource.Id.cogo_data_point_list_north_value);
                holder.east = convertView.FindViewById<DistanceTextView>(Resource.Id.cogo_data_point_list_east_value);
                holder.elev = convertView.FindViewById<DistanceTextView>(Resource.Id.cogo_data_point_list_elevation_value);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            var point = datas[position].point;
            // The checked state is set on every bind. Otherwise a recycled row would keep the tick
            // of its previous item.
            holder.ptCheck.Checked = datas[position].IsChecked;
            holder.ptName.Text = point.Name;
            holder.ptCode.Text = point.Code;
            // The point type and control flag are turned into display text by helper methods,
            // using the context's resources.
            holder.ptType.Text = AtomTypeParseMethods.GetPointType(point, context.Resources);
            holder.ctrlPt.Text = AtomValidateMethods.IsCtrlPoint(point, context.Resources);
            // Coordinates go out as invariant-culture strings, e.g. 5123.456 becomes "5123.456".
            holder.north.DistanceText = point.North.ToString(CultureInfo.InvariantCulture);
            holder.east.DistanceText = point.East.ToString(CultureInfo.InvariantCulture);
            holder.elev.DistanceText = point.Elevation.ToString(CultureInfo.InvariantCulture);
            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Rows have no ids and GetItem returns no Java object. Callers use the typed indexer.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Object GetItem(int position) => null;
        public override PointCheck this[int position] => datas[position];

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag takes only Java objects.
        /// </summary>
        class ViewHolder : Object
        {
            public CheckBox ptCheck;
            public TextView ptName;
            public TextView ptCode;
            public TextView ptType;
            public TextView ctrlPt;
            public DistanceTextView north;
            public DistanceTextView east;
            public DistanceTextView elev;
        }
    }
}
