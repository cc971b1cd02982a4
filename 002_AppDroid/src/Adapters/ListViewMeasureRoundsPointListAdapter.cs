/*
 * Shows the per-point results of a measure-rounds run in a ListView: name, code, whether the point
 * is a backsight or foresight, its north, east and elevation, its horizontal and vertical angles
 * and slope distance, and optionally the standard deviations of those three readings. Row views
 * are inflated once, cached in a ViewHolder in the row's Tag and have the places of their north
 * and east entries swapped at that time; each later bind only writes values and toggles
 * visibility. Visibility is set on each value's parent view, so whatever shares that parent
 * appears or vanishes with the value, and both states are written on every bind because a recycled
 * row keeps what its previous item left.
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
    public class ListViewMeasureRoundsPointListAdapter : BaseAdapter<MeasureRoundsResultPoint>
    {
        Context context;
        List<MeasureRoundsResultPoint> datas;

        public ListViewMeasureRoundsPointListAdapter(Context context, List<MeasureRoundsResultPoint> datas)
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
                convertView = layoutInflater.Inflate(Resource.Layout.list_item_measure_rounds_result_point, parent, false);
                holder = new ViewHolder();

                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.textView_point_name);
                holder.ptCode = convertView.FindViewById<TextView>(Resource.Id.textView_point_code);
                holder.ptType = convertView.FindViewById<TextView>(Resource.Id.textView_point_type);
                // Distances go to DistanceTextView and angles to AngleTextView; both take the
                // value as an invariant-culture string through DistanceText or AngleText.
                holder.north = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_north);
                holder.east = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_east);
                holder.elev = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_elevation);
                holder.ha = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_ha);
                holder.va = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_va);
                holder.sd = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_sd);
                // The three std views are looked up for every new row, even when the result has no
                // std, because whether they show is decided per item at bind time.
                holder.haStd = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_haStd);
                holder.vaStd = convertView.FindViewById<AngleTextView>(Resource.Id.textView_point_vaStd);
                holder.sdStd = convertView.FindViewById<DistanceTextView>(Resource.Id.textView_point_sdStd);

                // Swap north & east.
                AtomViewMethods.SwapNorthEast((ViewGroup)(holder.north.Parent).Parent,
                                              (View)holder.north.Parent,
                                              (View)holder.east.Parent);

                // The swap is done here rather than during binding, so each row view is rearranged
                // once when created and recycled rows keep that order.
                convertView.Tag = holder;
            }
            else
            {
                holder = (convertView.Tag as ViewHolder);
            }

            // Point.
            holder.ptName.Text = datas[position].Point.Name;
            holder.ptCode.Text = datas[position].Point.Code;
            // The sight title comes from the string resources, not from the point itself.
            holder.ptType.Text = datas[position].IsBacksight ? context.Resources.GetString(Resource.String.title_back_sight) : context.Resources.GetString(Resource.String.title_fore_sight);
            // Coordinates are hidden for every backsight and for any foresight whose measurement
            // type is eImage; all other foresights show them. The second check only matters when
            // IsBacksight is false.
            if (datas[position].IsBacksight || (!datas[position].IsBacksight && datas[position].Point.MeasurementType == Brimeto.Ems.Definition.MeasurementType.eImage))
            {
                ((View)holder.north.Parent).Visibility = ViewStates.Gone;
                ((View)holder.east.Parent).Visibility = ViewStates.Gone;
                ((View)holder.elev.Parent).Visibility = ViewStates.Gone;
            }
            else
            {
                ((View)holder.north.Parent).Visibility = ViewStates.Visible;
                ((View)holder.east.Parent).Visibility = ViewStates.Visible;
                ((View)holder.elev.Parent).Visibility = ViewStates.Visible;
            }

            // Coordinates are written even when their rows are hidden; only the visibility depends
            // on the check above.
            holder.north.DistanceText = datas[position].Point.North.ToString(CultureInfo.InvariantCulture);
            holder.east.DistanceText = datas[position].Point.East.ToString(CultureInfo.InvariantCulture);
            holder.elev.DistanceText = datas[position].Point.Elevation.ToString(CultureInfo.InvariantCulture);
            holder.ha.AngleText = datas[position].Point.HA.ToString(CultureInfo.InvariantCulture);
            holder.va.AngleText = datas[position].Point.VA.ToString(CultureInfo.InvariantCulture);
            holder.sd.DistanceText = datas[position].Point.SD.ToString(CultureInfo.InvariantCulture);


            // Show std if needed.
            if (datas[position].HasStd)
            {
                ((View)holder.haStd.Parent).Visibility = ViewStates.Visible;
                ((View)holder.vaStd.Parent).Visibility = ViewStates.Visible;
                ((View)holder.sdStd.Parent).Visibility = ViewStates.Visible;

                // The std values are written only when HasStd is true; otherwise their rows are
                // hidden and keep a recycled row's old text, unseen while hidden.
                holder.haStd.AngleText = datas[position].HAStd.ToString(CultureInfo.InvariantCulture);
                holder.vaStd.AngleText = datas[position].VAStd.ToString(CultureInfo.InvariantCulture);
                holder.sdStd.DistanceText = datas[position].SDStd.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                ((View)holder.haStd.Parent).Visibility = ViewStates.Gone;
                ((View)holder.vaStd.Parent).Visibility = ViewStates.Gone;
                ((View)holder.sdStd.Parent).Visibility = ViewStates.Gone;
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

        public override MeasureRoundsResultPoint this[int position]
        {
            get { return datas[position]; }
        }

        class ViewHolder : Object
        {
            public TextView ptName;
            public TextView ptCode;
            public TextView ptType;
            public DistanceTextView north;
            public DistanceTextView east;
            public DistanceTextView elev;
            public AngleTextView ha;
            public AngleTextView va;
            public DistanceTextView sd;
            public AngleTextView haStd;
            public AngleTextView vaStd;
            public DistanceTextView sdStd;
        }
    }
}
