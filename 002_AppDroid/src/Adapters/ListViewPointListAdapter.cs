/*
 * Shows survey points in a ListView: name, local time stamp, an optional check box, photo name,
 * code, point type and control-point marker, then either grid coordinates (north, east, elevation)
 * or geographic ones (latitude, longitude, height). Which set appears depends on the point's
 * coordinate type and on the isGrid flag fixed in the constructor, while the public isCheckVisible
 * field decides whether the check box shows. Rows are inflated once, cached in a ViewHolder in the
 * row's Tag and have their north and east entries swapped at that time; each bind then writes the
 * text and sets the visibility of both coordinate groups, since recycled rows keep their previous
 * state.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Object = Java.Lang.Object;

namespace App.Droid.Adapters
{
    public class ListViewPointListAdapter : BaseAdapter<PointCheck>
    {
        Context context;
        List<PointCheck> datas;
        /// <summary>
        /// Set once in the constructor and read only for points whose coordinate type is not
        /// Global, to choose grid display over latitude and longitude.
        /// </summary>
        bool isGrid;

        /// <summary>
        /// A public field, so it can change after construction; GetView reads it on every bind, so
        /// rows bound after a change follow the new value.
        /// </summary>
        public bool isCheckVisible;

        public ListViewPointListAdapter(Context context, List<PointCheck> datas, bool isGrid)
        {
            this.context = context;
            this.datas = datas;
            this.isGrid = isGrid;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                var layoutInflater = (LayoutInflater)context.GetSystemService("layout_inflater");
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_measure_rounds_point_list, parent, false);
                holder = new ViewHolder();

                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.textView_point_name);
                holder.ptDateTime = convertView.FindViewById<TextView>(Resource.Id.textView_point_datetime);
                holder.ptCheck = convertView.FindViewById<CheckBox>(Resource.Id.checkBox_point_check);
                holder.ptCheck.Clickable = false;
                // The visibility set here is overwritten again on every bind below, so a newly
                // inflated row and a recycled row end up the same.
                if (isCheckVisible) holder.ptCheck.Visibility = ViewStates.Visible;
                else holder.ptCheck.Visibility = ViewStates.Gone;
                holder.ptPhotoName = convertView.FindViewById<TextView>(Resource.Id.textView_point_photoName);

                holder.ptCode = convertView.FindViewById<TextView>(Resource.Id.textView_point_code);
                holder.ptType = convertView.FindViewById<TextView>(Resource.Id.textView_point_type);
                holder.ctrlPt = convertView.FindViewById<TextView>(Resource.Id.textView_point_ctrlPt);
                holder.north = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_north);
                holder.east = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_east);
                holder.elev = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_elevation);
                holder.lat = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_lat);
                holder.lon = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_lon);
                holder.height = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_height);

                // Swap north & east.
                AtomViewMethods.SwapNorthEast((ViewGroup)(holder.north.Parent).Parent,
                                              (View)holder.north.Parent,
                                              (View)holder.east.Parent);

                // The swap happens only on inflation, so each row view is rearranged once and
                // keeps that layout when recycled.
                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Point.
            holder.ptName.Text = datas[position].point.Name;
            // A DateTime with zero ticks, the default value, counts as no time stamp and shows
            // empty text; any other value is converted to the device's local time and printed in
            // the invariant culture's format.
            if (datas[position].point.TimeStampStart.Ticks > 0) holder.ptDateTime.Text = datas[position].point.TimeStampStart.ToLocalTime().ToString(CultureInfo.InvariantCulture); // to local time time !!!
            else holder.ptDateTime.Text = System.String.Empty;

            if (isCheckVisible) holder.ptCheck.Visibility = ViewStates.Visible;
            else holder.ptCheck.Visibility = ViewStates.Gone;
            // The check box is not clickable, so this flag is its only source of state, and it is
            // written on every bind.
            holder.ptCheck.Checked = datas[position].IsChecked;

            holder.ptCode.Text = datas[position].point.Code;
            holder.ptPhotoName.Text = datas[position].point.Photo;
            // Both texts come from helper methods that receive the app resources, so they are
            // resolved on each bind rather than stored on the point.
            holder.ptType.Text = AtomTypeParseMethods.GetPointType(datas[position].point, context.Resources);
            holder.ctrlPt.Text = AtomValidateMethods.IsCtrlPoint(datas[position].point, context.Resources);

            // Global points show north, east and elevation and hide latitude, longitude and
            // height, whatever isGrid says.
            if (datas[position].point.CoordinateType == Brimeto.Ems.Definition.CoordinateType.Global)
            {
                // For an angle-only point the three coordinate fields are emptied instead of
                // showing its stored North, East and Elevation.
                if (AtomValidateMethods.IsAngleOnlyPoint(datas[position].point, context.Resources))
                {
                    holder.north.DistanceText = System.String.Empty;
                    holder.east.DistanceText = System.String.Empty;
                    holder.elev.DistanceText = System.String.Empty;
                }
                else
                {
                    holder.north.DistanceText = datas[position].point.North.ToString(CultureInfo.InvariantCulture);
                    holder.east.DistanceText = datas[position].point.East.ToString(CultureInfo.InvariantCulture);
                    holder.elev.DistanceText = datas[position].point.Elevation.ToString(CultureInfo.InvariantCulture);
                }
                ((View)holder.north.Parent).Visibility = ViewStates.Visible;
                ((View)holder.east.Parent).Visibility = ViewStates.Visible;
                ((View)holder.elev.Parent).Visibility = ViewStates.Visible;
                ((View)holder.lat.Parent).Visibility = ViewStates.Gone;
                ((View)holder.lon.Parent).Visibility = ViewStates.Gone;
                ((View)holder.height.Parent).Visibility = ViewStates.Gone;
            }
            else
            {
                // For other coordinate types isGrid picks the group: true shows north, east and
                // elevation from the point, false shows latitude, longitude and height. The texts
                // of the hidden group are left as they were.
                if (isGrid)
                {
                    ((View)holder.north.Parent).Visibility = ViewStates.Visible;
                    ((View)holder.east.Parent).Visibility = ViewStates.Visible;
                    ((View)holder.elev.Parent).Visibility = ViewStates.Visible;
                    ((View)holder.lat.Parent).Visibility = ViewStates.Gone;
                    ((View)holder.lon.Parent).Visibility = ViewStates.Gone;
                    ((View)holder.height.Parent).Visibility = ViewStates.Gone;

                    holder.north.DistanceText = datas[position].point.North.ToString(CultureInfo.InvariantCulture);
                    holder.east.DistanceText = datas[position].point.East.ToString(CultureInfo.InvariantCulture);
                    holder.elev.DistanceText = datas[position].point.Elevation.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    ((View)holder.north.Parent).Visibility = ViewStates.Gone;
                    ((View)holder.east.Parent).Visibility = ViewStates.Gone;
                    ((View)holder.elev.Parent).Visibility = ViewStates.Gone;
                    ((View)holder.lat.Parent).Visibility = ViewStates.Visible;
                    ((View)holder.lon.Parent).Visibility = ViewStates.Visible;
                    ((View)holder.height.Parent).Visibility = ViewStates.Visible;

                    // Latitude and longitude go to AngleTextView as invariant-culture strings;
                    // height goes to a DistanceTextView, like elevation in the grid case.
                    holder.lat.AngleText = datas[position].point.Latitude.ToString(CultureInfo.InvariantCulture);
                    holder.lon.AngleText = datas[position].point.Longitude.ToString(CultureInfo.InvariantCulture);
                    holder.height.DistanceText = datas[position].point.Height.ToString(CultureInfo.InvariantCulture);
                }
            }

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

        public override PointCheck this[int position]
        {
            get { return datas[position]; }
        }

        class ViewHolder : Object
        {
            public TextView ptName;
            public TextView ptDateTime;
            public CheckBox ptCheck;
            public TextView ptPhotoName;
            public TextView ptCode;
            public TextView ptType;
            public TextView ctrlPt;
            public DistanceTextView north;
            public DistanceTextView east;
            public DistanceTextView elev;
            public AngleTextView lat;
            public AngleTextView lon;
            public DistanceTextView height;
        }
    }
}
