/*
 * Shows horizontal alignment elements as list rows: a 1-based index, an optional checkbox, the
 * element type, start and end stations, length, radii and direction. Views are found once per
 * inflated row and kept in a ViewHolder in the row's Tag. Which detail rows are visible depends on
 * the element type. Checkbox visibility follows the public isCheckVisible flag at each bind.
 * Numbers go to the station and distance views as invariant-culture strings through their
 * DistanceText setters.
 */
using System;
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
    class ListViewAlignmentElementsAdapter : BaseAdapter<AlignmentHorizontalElement>
    {
        Context context;
        List<AlignmentHorizontalElement> datas;

        /// <summary>
        /// Read on every GetView call, so rows bound after the flag changes follow the new value,
        /// recycled rows included.
        /// </summary>
        public bool isCheckVisible = false;

        public ListViewAlignmentElementsAdapter(Context context, List<AlignmentHorizontalElement> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                // Inflated against parent without attaching, so the row keeps the layout
                // parameters declared in its XML.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.ListViewAlignmentElementsItem, parent, false);

                holder = new ViewHolder();
                holder.ptIndex = convertView.FindViewById<TextView>(Resource.Id.lvaei_pt_index_tv);
                holder.ptCheck = convertView.FindViewById<CheckBox>(Resource.Id.lvaei_pt_check_cb);
                // Not clickable, so taps on the checkbox are not handled by the checkbox itself.
                holder.ptCheck.Clickable = false;
                if (isCheckVisible)
                    holder.ptCheck.Visibility = ViewStates.Visible;
                else
                    holder.ptCheck.Visibility = ViewStates.Gone;
                holder.type = convertView.FindViewById<TextView>(Resource.Id.lvaei_pt_type_tv);
                holder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.lvaei_pt_startStation_tv);
                holder.length = convertView.FindViewById<DistanceTextView>(Resource.Id.lvaei_pt_length_tv);
                holder.endStation = convertView.FindViewById<StationTextView>(Resource.Id.lvaei_pt_endStation_tv);
                holder.startRadiusText = convertView.FindViewById<TextView>(Resource.Id.lvaei_pt_startradius_text_tv);
                holder.startRadius = convertView.FindViewById<DistanceTextView>(Resource.Id.lvaei_pt_startRadius_tv);
                holder.endRadius = convertView.FindViewById<DistanceTextView>(Resource.Id.lvaei_pt_endRadius_tv);
                holder.direction = convertView.FindViewById<TextView>(Resource.Id.lvaei_pt_direction_tv);

                convertView.Tag = holder;
            }
            else
                holder = convertView.Tag as ViewHolder;

            // Position 0 is shown as "1". Invariant culture keeps the digits independent of the
            // device locale.
            holder.ptIndex.Text = (position + 1).ToString(CultureInfo.InvariantCulture);

            if (isCheckVisible)
                holder.ptCheck.Visibility = ViewStates.Visible;
            else
                holder.ptCheck.Visibility = ViewStates.Gone;

            holder.type.Text = AtomTypeParseMethods.GetAlignmentHorizontalElementTypeString(context.Resources, datas[position].type);
            // Values are passed as invariant-culture text, so the decimal point is '.' whatever
            // the device locale.
            holder.startStation.DistanceText = datas[position].startStation.ToString(CultureInfo.InvariantCulture);
            holder.length.DistanceText = datas[position].length.ToString(CultureInfo.InvariantCulture);
            holder.endStation.DistanceText = datas[position].endStation.ToString(CultureInfo.InvariantCulture);

            // Arcs get the start-radius label, and every other type uses the plain radius label.
            if (datas[position].type == AlignmentHorizontalElementType.Arc)
                holder.startRadiusText.Text = context.GetString(Resource.String.sp_startRadius_lb);
            else
                holder.startRadiusText.Text = context.GetString(Resource.String.radius_radius_lb);
            holder.startRadius.DistanceText = datas[position].startRadius.ToString(CultureInfo.InvariantCulture);
            holder.endRadius.DistanceText = datas[position].endRadius.ToString(CultureInfo.InvariantCulture);
            holder.direction.Text = AtomTypeParseMethods.GetLineDirectionString(context.Resources, datas[position].direction);

            // Visibility is set on each value view's parent, so the whole container is hidden or
            // shown. Lines hide radius and direction. Arcs show start radius and direction but
            // hide end radius. Spirals show all three. It is set on every bind because a recycled
            // row still carries the previous element's visibility.
            if (datas[position].type == AlignmentHorizontalElementType.Line)
            {
                ((View)holder.startRadius.Parent).Visibility = ViewStates.Gone;
                ((View)holder.endRadius.Parent).Visibility = ViewStates.Gone;
                ((View)holder.direction.Parent).Visibility = ViewStates.Gone;
            }
            else if (datas[position].type == AlignmentHorizontalElementType.Arc)
            {
                ((View)holder.startRadius.Parent).Visibility = ViewStates.Visible;
                ((View)holder.endRadius.Parent).Visibility = ViewStates.Gone;
                ((View)holder.direction.Parent).Visibility = ViewStates.Visible;
            }
            else if (datas[position].type == AlignmentHorizontalElementType.Spiral)
            {
                ((View)holder.startRadius.Parent).Visibility = ViewStates.Visible;
                ((View)holder.endRadius.Parent).Visibility = ViewStates.Visible;
                ((View)holder.direction.Parent).Visibility = ViewStates.Visible;
            }

            return convertView;
        }

        public override int Count => datas.Count;
        /// <summary>
        /// Items are reached through the typed indexer; the Java-facing GetItem returns null and
        /// every id is 0.
        /// </summary>
        public override long GetItemId(int position) => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override AlignmentHorizontalElement this[int position] => datas[position];

        private class ViewHolder : Java.Lang.Object
        {
            public TextView ptIndex;
            public CheckBox ptCheck;
            public TextView type;
            public StationTextView startStation;
            public DistanceTextView length;
            public StationTextView endStation;
            public TextView startRadiusText;
            public DistanceTextView startRadius;
            public DistanceTextView endRadius;
            public TextView direction;
        }
    }
}
