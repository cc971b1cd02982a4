/*
 * Binds vertical alignment elements to list rows that show a one-based index, an optional check
 * box, the element type as text, station and elevation, plus the curve radius for parabolic curves
 * only. Views are inflated only when none is offered for reuse and are cached in a ViewHolder on
 * the Tag. Every bind refills the shown fields and resets each visibility it controls, so a reused
 * row shows nothing from its previous element.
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
    class ListViewRoadDefineVerticalAdapter : BaseAdapter<AlignmentVertical>
    {
        private Context context;
        private List<AlignmentVertical> datas;

        /// <summary>
        /// Read at inflation and at every bind; the read during binding is what updates recycled
        /// rows after the flag changes.
        /// </summary>
        public bool isCheckVisible = false;

        public ListViewRoadDefineVerticalAdapter(Context context, List<AlignmentVertical> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;
            if (convertView == null)
            {
                convertView =
                    ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(
                        Resource.Layout.listview_road_define_vertical_items, parent, false);

                viewHolder = new ViewHolder();
                viewHolder.ptIndex = convertView.FindViewById<TextView>(Resource.Id.ptIndex);
                viewHolder.ptCheck = convertView.FindViewById<CheckBox>(Resource.Id.ptCheck);
                // Not clickable, so a tap is not taken by the box itself and can reach the row.
                viewHolder.ptCheck.Clickable = false;
                if (isCheckVisible)
                {
                    viewHolder.ptCheck.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.ptCheck.Visibility = ViewStates.Gone;
                }
                viewHolder.type = convertView.FindViewById<TextView>(Resource.Id.type);
                viewHolder.station = convertView.FindViewById<StationTextView>(Resource.Id.station);
                viewHolder.elevation = convertView.FindViewById<DistanceTextView>(Resource.Id.elevation);
                viewHolder.curveRadius = convertView.FindViewById<DistanceTextView>(Resource.Id.curveRadius);

                convertView.Tag = viewHolder;
            }
            else
            {
                viewHolder = convertView.Tag as ViewHolder;
            }

            // One-based: position 0 shows "1".
            viewHolder.ptIndex.Text = (position + 1).ToString(CultureInfo.InvariantCulture);
            if (isCheckVisible)
            {
                viewHolder.ptCheck.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.ptCheck.Visibility = ViewStates.Gone;
            }
            // The type value is turned into display text with the resources of the stored context.
            viewHolder.type.Text = AtomTypeParseMethods.GetAlignmentVerticalElementTypeString(context.Resources, datas[position].type);
            // Station reaches the StationTextView through its DistanceText property as an
            // invariant-culture string.
            viewHolder.station.DistanceText = datas[position].station.ToString(CultureInfo.InvariantCulture);
            viewHolder.elevation.DistanceText = datas[position].elevation.ToString(CultureInfo.InvariantCulture);
            // The radius row is visible only for parabolic curves. For any other type it is
            // hidden, and its old text stays in place unseen.
            if (datas[position].type == AlignmentVerticalElementType.ParabolicCurve)
            {
                viewHolder.curveRadius.DistanceText = datas[position].curveRadius.ToString(CultureInfo.InvariantCulture);
                (viewHolder.curveRadius.Parent as View).Visibility = ViewStates.Visible;
            }
            else
            {
                (viewHolder.curveRadius.Parent as View).Visibility = ViewStates.Gone;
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

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Returns the element straight from the caller's list, with the list's own range check.
        /// </summary>
        public override AlignmentVertical this[int position]
        {
            get { return datas[position]; }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds only Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView ptIndex;
            public CheckBox ptCheck;
            public TextView type;
            public StationTextView station;
            public DistanceTextView elevation;
            public DistanceTextView curveRadius;
        }
    }
}
