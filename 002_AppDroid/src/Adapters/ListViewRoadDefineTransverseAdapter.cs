/*
 * Binds road cross-section elements to list rows that show a one-based index, an optional check
 * box, the element's width and its slope as a percentage. GetView inflates a row only when no view
 * is offered for reuse and caches its views in a ViewHolder on the Tag. On every call it refills
 * each field. The public isCheckVisible flag decides whether the check box shows and is read again
 * on each bind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Services.Roads;

namespace App.Droid.Adapters
{
    class ListViewRoadDefineTransverseAdapter : BaseAdapter<AlignmentCrossSection>
    {
        private Context context;
        private List<AlignmentCrossSection> datas;

        /// <summary>
        /// Read at inflation and again at every bind, so after this changes, recycled rows pick it
        /// up when the list redraws them.
        /// </summary>
        public bool isCheckVisible = false;

        public ListViewRoadDefineTransverseAdapter(Context context, List<AlignmentCrossSection> datas)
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
                        Resource.Layout.listview_road_define_transverse_items, parent, false);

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
                viewHolder.transverseWidth = convertView.FindViewById<DistanceTextView>(Resource.Id.transverseWidth);
                viewHolder.transverseSlope = convertView.FindViewById<TextView>(Resource.Id.transverseSlope);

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
            viewHolder.transverseWidth.DistanceText = datas[position].width.ToString(CultureInfo.InvariantCulture);
            // Slope is scaled by 100 and given a percent sign, so 0.5 is shown as "50%".
            viewHolder.transverseSlope.Text = (datas[position].slope * 100) + "%";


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
        public override AlignmentCrossSection this[int position]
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
            public DistanceTextView transverseWidth;
            public TextView transverseSlope;
        }
    }
}
