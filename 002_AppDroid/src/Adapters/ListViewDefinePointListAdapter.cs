/*
 * Shows PointCheck entries as rows of the listview_define_point layout, each with name, code,
 * point type, control-point text, an optional check box and coordinates. GetView inflates a row
 * and caches its child views in a ViewHolder on first use, then on every call fills them from the
 * entry's point. It shows only the coordinate group that matches the point's CoordinateType. The
 * public isCheckVisible flag is read during each binding, so changing it affects rows bound after
 * the change. Count and the typed indexer read the list given to the constructor.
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
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Definition;

namespace App.Droid.Adapters
{
    public class ListViewDefinePointListAdapter : BaseAdapter<PointCheck>
    {
        private Context context;
        private List<PointCheck> datas;
        /// <summary>
        /// Read by GetView on every binding, so toggling it takes effect for each row the next time
        /// that row is bound.
        /// </summary>
        public bool isCheckVisible;

        public ListViewDefinePointListAdapter(Context context, List<PointCheck> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_define_point, parent, false);

                holder = new ViewHolder();
                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.definePointList_tvName);
                holder.ptCheck = convertView.FindViewById<CheckBox>(Resource.Id.definePointList_ckCheck);
                // A non-clickable check box does not take the tap itself, so its state changes
                // only through the Checked assignment further down.
                holder.ptCheck.Clickable = false;
                // The same visibility step runs again on every binding, and that later step
                // decides what a row finally shows.
                if (isCheckVisible)
                {
                    holder.ptCheck.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ptCheck.Visibility = ViewStates.Gone;
                }
                holder.ptCode = convertView.FindViewById<TextView>(Resource.Id.definePointList_tvCode);
                holder.ptType = convertView.FindViewById<TextView>(Resource.Id.definePointList_tvType);
                holder.ctrlPt = convertView.FindViewById<TextView>(Resource.Id.definePointList_tvCtrlPt);
                holder.north = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvNorth);
                holder.east = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvEast);
                holder.elev = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvElev);
                holder.lat = convertView.FindViewById<AngleTextView>(Resource.Id.definePointList_tvLat);
                holder.lon = convertView.FindViewById<AngleTextView>(Resource.Id.definePointList_tvLon);
                holder.height = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvHeight);
                holder.x = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvX);
                holder.y = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvY);
                holder.z = convertView.FindViewById<DistanceTextView>(Resource.Id.definePointList_tvZ);
                // Passes the rows holding north and east, and the container holding both, to
                // AtomViewMethods.SwapNorthEast; this runs only when a row is inflated, so a
                // recycled row is not passed again.
                AtomViewMethods.SwapNorthEast((ViewGroup)holder.north.Parent.Parent, (View)holder.north.Parent, (View)holder.east.Parent);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            // The holder is reused across records, so every view is written on each call.
            holder.ptName.Text = datas[position].point.Name;
            if (isCheckVisible)
            {
                holder.ptCheck.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.ptCheck.Visibility = ViewStates.Gone;
            }
            holder.ptCheck.Checked = datas[position].IsChecked;
            holder.ptCode.Text = datas[position].point.Code;
            // The point type and control-point labels are text built from the point and the app
            // resources.
            holder.ptType.Text = AtomTypeParseMethods.GetPointType(datas[position].point, context.Resources);
            holder.ctrlPt.Text = AtomValidateMethods.IsCtrlPoint(datas[position].point, context.Resources);
            // All coordinate values are written every time, even those in groups hidden below,
            // using invariant culture so the decimal separator is always a dot, e.g. 5021.25 is
            // passed as "5021.25".
            holder.north.DistanceText = datas[position].point.North.ToString(CultureInfo.InvariantCulture);
            holder.east.DistanceText = datas[position].point.East.ToString(CultureInfo.InvariantCulture);
            holder.elev.DistanceText = datas[position].point.Elevation.ToString(CultureInfo.InvariantCulture);
            holder.lat.AngleText = datas[position].point.Latitude.ToString(CultureInfo.InvariantCulture);
            holder.lon.AngleText = datas[position].point.Longitude.ToString(CultureInfo.InvariantCulture);
            holder.height.DistanceText = datas[position].point.Height.ToString(CultureInfo.InvariantCulture);
            holder.x.DistanceText = datas[position].point.X.ToString(CultureInfo.InvariantCulture);
            holder.y.DistanceText = datas[position].point.Y.ToString(CultureInfo.InvariantCulture);
            holder.z.DistanceText = datas[position].point.Z.ToString(CultureInfo.InvariantCulture);
            // One group of three coordinate rows is shown: latitude, longitude and height for
            // Geodetic, north, east and elevation for Grid, X, Y and Z for Cartesian; the other
            // six are set Gone so they take no space. Visibility is set on each value's parent, so
            // the whole containing row appears or vanishes with its value.
            if (datas[position].point.CoordinateType == CoordinateType.Geodetic)
            {
                ((View)holder.lat.Parent).Visibility = ViewStates.Visible;
                ((View)holder.lon.Parent).Visibility = ViewStates.Visible;
                ((View)holder.height.Parent).Visibility = ViewStates.Visible;
                ((View)holder.north.Parent).Visibility = ViewStates.Gone;
                ((View)holder.east.Parent).Visibility = ViewStates.Gone;
                ((View)holder.elev.Parent).Visibility = ViewStates.Gone;
                ((View)holder.x.Parent).Visibility = ViewStates.Gone;
                ((View)holder.y.Parent).Visibility = ViewStates.Gone;
                ((View)holder.z.Parent).Visibility = ViewStates.Gone;
            }
            else if (datas[position].point.CoordinateType == CoordinateType.Grid)
            {
                ((View)holder.lat.Parent).Visibility = ViewStates.Gone;
                ((View)holder.lon.Parent).Visibility = ViewStates.Gone;
                ((View)holder.height.Parent).Visibility = ViewStates.Gone;
                ((View)holder.north.Parent).Visibility = ViewStates.Visible;
                ((View)holder.east.Parent).Visibility = ViewStates.Visible;
                ((View)holder.elev.Parent).Visibility = ViewStates.Visible;
                ((View)holder.x.Parent).Visibility = ViewStates.Gone;
                ((View)holder.y.Parent).Visibility = ViewStates.Gone;
                ((View)holder.z.Parent).Visibility = ViewStates.Gone;
            }
            else if (datas[position].point.CoordinateType == CoordinateType.Cartesian)
            {
                ((View)holder.lat.Parent).Visibility = ViewStates.Gone;
                ((View)holder.lon.Parent).Visibility = ViewStates.Gone;
                ((View)holder.height.Parent).Visibility = ViewStates.Gone;
                ((View)holder.north.Parent).Visibility = ViewStates.Gone;
                ((View)holder.east.Parent).Visibility = ViewStates.Gone;
                ((View)holder.elev.Parent).Visibility = ViewStates.Gone;
                ((View)holder.x.Parent).Visibility = ViewStates.Visible;
                ((View)holder.y.Parent).Visibility = ViewStates.Visible;
                ((View)holder.z.Parent).Visibility = ViewStates.Visible;
            }
            // A CoordinateType that matches none of the three branches leaves the visibilities
            // from the row's previous binding or from the layout.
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
        /// Every row reports id 0 and GetItem returns null; the entry itself is read through the
        /// typed indexer.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override PointCheck this[int position] => datas[position];

        /// <summary>
        /// Holds the child views looked up once per inflated row; it extends Java.Lang.Object so it
        /// can sit in View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView ptName;
            public CheckBox ptCheck;
            public TextView ptCode;
            public TextView ptType;
            public TextView ctrlPt;
            public DistanceTextView north;
            public DistanceTextView east;
            public DistanceTextView elev;
            public AngleTextView lat;
            public AngleTextView lon;
            public DistanceTextView height;
            public DistanceTextView x;
            public DistanceTextView y;
            public DistanceTextView z;
        }
    }
}
