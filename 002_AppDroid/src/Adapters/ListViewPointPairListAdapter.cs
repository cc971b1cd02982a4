/*
 * Binds a list of point pairs to list rows that each show two points side by side, one table per
 * point. GetView inflates the row layout only when the list view offers no view to reuse. It looks
 * up every field once into a ViewHolder kept on the view's Tag. On every call it fills each
 * point's name and the coordinate fields that match that point's coordinate type, hides the rest,
 * and picks a background by row parity. The first table shows the tuple's second point and the
 * second table shows its first point. The adapter keeps the caller's list rather than a copy, so
 * Count and the indexer follow later changes to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Poco;
using Brimeto.Ems.Definition;
using Math = System.Math;

namespace App.Droid.Adapters
{
    /// <summary>
    /// Each element is one row; Item1 and Item2 are the two points displayed together in that row.
    /// </summary>
    public class ListViewPointPairListAdapter : BaseAdapter<Tuple<PointPoco, PointPoco>>
    {
        /// <summary>
        /// Used here only to reach the layout inflater service when a new row view has to be built.
        /// </summary>
        private Context context;
        /// <summary>
        /// Positions index this list directly, so a position outside 0 to Count - 1 throws from the
        /// List indexer.
        /// </summary>
        private List<Tuple<PointPoco, PointPoco>> datas;

        public ListViewPointPairListAdapter(Context context, List<Tuple<PointPoco, PointPoco>> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        /// <summary>
        /// The list view calls this for each row it shows; convertView is a row this method
        /// returned earlier and now offered for reuse, or null when none is available.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;
            if (convertView == null)
            {
                // Inflating with attachToRoot false applies the parent's layout parameters while
                // leaving it to the list view to add the row.
                convertView =
                    ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(
                        Resource.Layout.listview_cogopoint_pair_items, parent, false);

                // All lookups happen once here and are cached, so binding a recycled row costs no
                // FindViewById calls.
                viewHolder = new ViewHolder();
                viewHolder.pt0Table = convertView.FindViewById<TableLayout>(Resource.Id.pt0Table);
                viewHolder.pt0Name = convertView.FindViewById<TextView>(Resource.Id.pt0Name);
                viewHolder.pt0north = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_north);
                viewHolder.pt0east = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_east);
                viewHolder.pt0elev = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_elev);
                viewHolder.pt0lat = convertView.FindViewById<AngleTextView>(Resource.Id.pt0_lat);
                viewHolder.pt0lon = convertView.FindViewById<AngleTextView>(Resource.Id.pt0_lon);
                viewHolder.pt0height = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_height);
                viewHolder.pt0X = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_x);
                viewHolder.pt0Y = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_y);
                viewHolder.pt0Z = convertView.FindViewById<DistanceTextView>(Resource.Id.pt0_z);

                // Called once per inflated row, not on every bind, with the group that holds the
                // rows and the north and east rows themselves, so any rearrangement it makes stays
                // with the view through recycling.
                AtomViewMethods.SwapNorthEast(viewHolder.pt0north.Parent.Parent as ViewGroup, viewHolder.pt0north.Parent as View, viewHolder.pt0east.Parent as View);

                viewHolder.pt1Table = convertView.FindViewById<TableLayout>(Resource.Id.pt1Table);
                viewHolder.pt1Name = convertView.FindViewById<TextView>(Resource.Id.pt1Name);
                viewHolder.pt1north = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_north);
                viewHolder.pt1east = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_east);
                viewHolder.pt1elev = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_elev);
                viewHolder.pt1lat = convertView.FindViewById<AngleTextView>(Resource.Id.pt1_lat);
                viewHolder.pt1lon = convertView.FindViewById<AngleTextView>(Resource.Id.pt1_lon);
                viewHolder.pt1height = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_height);
                viewHolder.pt1X = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_x);
                viewHolder.pt1Y = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_y);
                viewHolder.pt1Z = convertView.FindViewById<DistanceTextView>(Resource.Id.pt1_z);

                // Same call for the second table's north and east rows.
                AtomViewMethods.SwapNorthEast(viewHolder.pt1north.Parent.Parent as ViewGroup, viewHolder.pt1north.Parent as View, viewHolder.pt1east.Parent as View);

                // Storing the holder on the Tag is what lets a recycled view bring its cached
                // lookups back in the else branch.
                convertView.Tag = viewHolder;
            }
            else
            {
                // A recycled view was built by the branch above, so its Tag holds the cached
                // lookups.
                viewHolder = convertView.Tag as ViewHolder;
            }

            // The sides cross: the first table takes Item2 and the second takes Item1, so swapping
            // these would swap which point appears where.
            viewHolder.pt0Name.Text = datas[position].Item2.Name;
            viewHolder.pt1Name.Text = datas[position].Item1.Name;

            // Each coordinate type shows its own three fields and hides the other six by setting
            // their parent rows to Gone, which drops them from layout instead of leaving blank
            // space. Every branch sets all nine, because a recycled row may still carry the
            // visibility left by a point of another type. A type that matches none of the three
            // branches changes nothing, and the row keeps what it last showed.
            if (datas[position].Item2.CoordinateType == CoordinateType.Grid)
            {
                // Values are formatted with the invariant culture, so 1234.5 is passed as "1234.5"
                // with a period on any device locale.
                viewHolder.pt0north.DistanceText = datas[position].Item2.North.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0east.DistanceText = datas[position].Item2.East.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0elev.DistanceText = datas[position].Item2.Elevation.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt0north.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0east.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0elev.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0lat.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0lon.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0height.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0X.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0Y.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0Z.Parent as View).Visibility = ViewStates.Gone;
            }
            else if(datas[position].Item2.CoordinateType == CoordinateType.Geodetic)
            {
                // Latitude and longitude go to angle views, while height goes to a distance view.
                viewHolder.pt0lat.AngleText = datas[position].Item2.Latitude.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0lon.AngleText = datas[position].Item2.Longitude.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0height.DistanceText = datas[position].Item2.Height.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt0north.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0east.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0elev.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0lat.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0lon.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0height.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0X.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0Y.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0Z.Parent as View).Visibility = ViewStates.Gone;
            }
            else if (datas[position].Item2.CoordinateType == CoordinateType.Cartesian)
            {
                // Cartesian points show only X, Y and Z.
                viewHolder.pt0X.DistanceText = datas[position].Item2.X.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0Y.DistanceText = datas[position].Item2.Y.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt0Z.DistanceText = datas[position].Item2.Z.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt0north.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0east.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0elev.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0lat.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0lon.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0height.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt0X.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0Y.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt0Z.Parent as View).Visibility = ViewStates.Visible;
            }

            // The same three-way choice for Item1 into the second table; it is decided on its own,
            // so the two sides of one row can use different coordinate types.
            if (datas[position].Item1.CoordinateType == CoordinateType.Grid)
            {
                viewHolder.pt1north.DistanceText = datas[position].Item1.North.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1east.DistanceText = datas[position].Item1.East.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1elev.DistanceText = datas[position].Item1.Elevation.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt1north.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1east.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1elev.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1lat.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1lon.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1height.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1X.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1Y.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1Z.Parent as View).Visibility = ViewStates.Gone;
            }
            else if (datas[position].Item1.CoordinateType == CoordinateType.Geodetic)
            {
                viewHolder.pt1lat.AngleText = datas[position].Item1.Latitude.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1lon.AngleText = datas[position].Item1.Longitude.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1height.DistanceText = datas[position].Item1.Height.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt1north.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1east.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1elev.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1lat.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1lon.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1height.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1X.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1Y.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1Z.Parent as View).Visibility = ViewStates.Gone;
            }
            else if (datas[position].Item1.CoordinateType == CoordinateType.Cartesian)
            {
                viewHolder.pt1X.DistanceText = datas[position].Item1.X.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1Y.DistanceText = datas[position].Item1.Y.ToString(CultureInfo.InvariantCulture);
                viewHolder.pt1Z.DistanceText = datas[position].Item1.Z.ToString(CultureInfo.InvariantCulture);
                (viewHolder.pt1north.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1east.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1elev.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1lat.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1lon.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1height.Parent as View).Visibility = ViewStates.Gone;
                (viewHolder.pt1X.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1Y.Parent as View).Visibility = ViewStates.Visible;
                (viewHolder.pt1Z.Parent as View).Visibility = ViewStates.Visible;
            }

            // Both tables get the same background, chosen by parity: positions 0 and 2 use the
            // even drawable, and position 3 gives 3 % 2 = 1 and uses the odd one. It is set on
            // every bind because a recycled view may come from a row of the other parity.
            if (position%2 == 0)
            {
                viewHolder.pt0Table.SetBackgroundResource(Resource.Drawable.row_unselected_row_bg_even);
                viewHolder.pt1Table.SetBackgroundResource(Resource.Drawable.row_unselected_row_bg_even);
            }
            else
            {
                viewHolder.pt0Table.SetBackgroundResource(Resource.Drawable.row_selected_row_bg_odd);
                viewHolder.pt1Table.SetBackgroundResource(Resource.Drawable.row_selected_row_bg_odd);
            }

            return convertView;
        }

        /// <summary>
        /// Read live from the stored list, so adds and removes on the caller's list change the row
        /// count.
        /// </summary>
        public override int Count
        {
            get { return datas.Count; }
        }

        /// <summary>
        /// Every row reports id 0 whatever its position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        /// <summary>
        /// Returns null for every position; row data is reached through the typed indexer below.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Returns the pair straight from the list, with the list's own range check.
        /// </summary>
        public override Tuple<PointPoco,PointPoco> this[int position]
        {
            get { return datas[position]; }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds only Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// Views of the first table, which displays Item2.
            /// </summary>
            public TableLayout pt0Table;
            public TextView pt0Name;
            public DistanceTextView pt0north;
            public DistanceTextView pt0east;
            public DistanceTextView pt0elev;
            public AngleTextView pt0lat;
            public AngleTextView pt0lon;
            public DistanceTextView pt0height;
            public DistanceTextView pt0X;
            public DistanceTextView pt0Y;
            public DistanceTextView pt0Z;
            
            /// <summary>
            /// Views of the second table, which displays Item1.
            /// </summary>
            public TableLayout pt1Table;
            public TextView pt1Name;
            public DistanceTextView pt1north;
            public DistanceTextView pt1east;
            public DistanceTextView pt1elev;
            public AngleTextView pt1lat;
            public AngleTextView pt1lon;
            public DistanceTextView pt1height;
            public DistanceTextView pt1X;
            public DistanceTextView pt1Y;
            public DistanceTextView pt1Z;
        }
    }
}
