/*
 * Shows traverse stations in listitem_traversedetaillist rows with point name, code, north, east
 * and elevation, the turned angle, and the backsight and foresight azimuths. The turned-angle
 * caption depends only on turnAngleType, which is fixed in the constructor. For that reason, the
 * caption and the north/east layout order are set once when a row is inflated and kept when the
 * row is recycled. Each TraversePoint's Station is cast to NamePoco, GeometryPoco and
 * GeometryPointPoco in turn, so it must be all three.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Services.Poco;
using App.Droid.Methods;
using App.Droid.CustomViews;
using System.Globalization;
using App.Services.Utils;

namespace App.Droid.Adapters
{
    public class ListViewTraverseDetailListAdapter : BaseAdapter<TraversePoint>
    {
        private Context context;
        private List<TraversePoint> datas;
        public bool isCheckVisible = false;
        /// <summary>
        /// Assigned only in the constructor; switching between interior and exterior captions needs
        /// a new adapter.
        /// </summary>
        private TurnAngleType turnAngleType;

        public ListViewTraverseDetailListAdapter(Context context, List<TraversePoint> datas, TurnAngleType turnAngleType)
        {
            this.context = context;
            this.datas = datas;
            this.turnAngleType = turnAngleType;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_traversedetaillist, parent, false);
                holder = new ViewHolder();
                holder.ptName = convertView.FindViewById<TextView>(Resource.Id.ptname);
                holder.ptCode = convertView.FindViewById<TextView>(Resource.Id.ptcode);
                holder.north = convertView.FindViewById<DistanceTextView>(Resource.Id.north);
                holder.east = convertView.FindViewById<DistanceTextView>(Resource.Id.east);
                holder.elev = convertView.FindViewById<DistanceTextView>(Resource.Id.elev);
                holder.interior = convertView.FindViewById<AngleTextView>(Resource.Id.interior);
                holder.interiorName = convertView.FindViewById<TextView>(Resource.Id.interior_name);
                // The caption becomes the turned-angle label, a line break, then the interior or
                // exterior word in brackets.
                string azimuthType = (turnAngleType == TurnAngleType.Interior) ? context.Resources.GetString(Resource.String.ems_prism_interior) : context.Resources.GetString(Resource.String.ems_prism_exterior);
                holder.interiorName.Text = context.Resources.GetString(Resource.String.tt_common_label_traverse_tr_interiorangle) + "\n(" + azimuthType + ")";
                holder.backsightAzimuth = convertView.FindViewById<AngleTextView>(Resource.Id.backsightAzimuth);
                holder.foresightAzimuth = convertView.FindViewById<AngleTextView>(Resource.Id.foresightAzimuth);
                // Runs only when a row is inflated. North's parent is its own container, and that
                // container's parent holds both containers. A recycled row already has this
                // arrangement, so the step is not repeated on reuse.
                AtomViewMethods.SwapNorthEast(holder.north.Parent.Parent as ViewGroup, holder.north.Parent as View, holder.east.Parent as View);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            // Station must be non-null, because Name is read straight from the cast result.
            holder.ptName.Text = ((NamePoco)(datas[position].Station)).Name;
            holder.ptCode.Text = ((GeometryPoco)(datas[position].Station)).Code;
            holder.north.DistanceText = ((GeometryPointPoco)(datas[position].Station)).North.ToString(CultureInfo.InvariantCulture);
            holder.east.DistanceText = ((GeometryPointPoco)(datas[position].Station)).East.ToString(CultureInfo.InvariantCulture);
            holder.elev.DistanceText = ((GeometryPointPoco)(datas[position].Station)).Elevation.ToString(CultureInfo.InvariantCulture);
            // Invariant-culture text keeps a period as the decimal separator on every device
            // locale.
            holder.interior.AngleText = datas[position].Interior.ToString(CultureInfo.InvariantCulture);
            holder.backsightAzimuth.AngleText = datas[position].BacksightAzimuth.ToString(CultureInfo.InvariantCulture);
            holder.foresightAzimuth.AngleText = datas[position].ForesightAzimuth.ToString(CultureInfo.InvariantCulture);
            
            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView ptName;
            public TextView ptCode;
            public DistanceTextView north;
            public DistanceTextView east;
            public DistanceTextView elev;
            public AngleTextView interior;
            public TextView interiorName;
            public AngleTextView backsightAzimuth;
            public AngleTextView foresightAzimuth;
        }

        public override int Count
        {
            get
            {
                return datas.Count;
            }
        }

        /// <summary>
        /// Every row reports id 0 and GetItem returns null; items are read through the typed
        /// indexer.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override TraversePoint this[int position]
        {
            get
            {
                return datas[position];
            }
        }
    }
}
