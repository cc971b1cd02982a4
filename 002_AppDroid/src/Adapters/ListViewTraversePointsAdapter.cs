/*
 * Lists traverse stations in listitem_traversepoints rows with the station, backsight and
 * foresight names and the turned angle. The angle caption combines a fixed label with the interior
 * or exterior word chosen by turnAngleType. That value is set only in the constructor, so the
 * caption is written once when a row is inflated. Every GetView call, including for recycled rows,
 * refills the data fields from the item.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Services.Poco;
using App.Droid.CustomViews;
using System.Globalization;
using App.Services.Utils;

namespace App.Droid.Adapters
{
    public class ListViewTraversePointsAdapter : BaseAdapter<TraversePoint>
    {
        private Context context;
        private List<TraversePoint> datas;
        private TurnAngleType turnAngleType;

        public ListViewTraversePointsAdapter(Context context, List<TraversePoint> datas, TurnAngleType turnAngleType)
        {
            this.context = context;
            this.datas = datas;
            // Read only while inflating rows, so it decides the caption of every row this adapter
            // creates.
            this.turnAngleType = turnAngleType;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_traversepoints, parent, false);
                holder = new ViewHolder();
                holder.station = convertView.FindViewById<TextView>(Resource.Id.station);
                holder.backsight = convertView.FindViewById<TextView>(Resource.Id.backsight);
                holder.foresight = convertView.FindViewById<TextView>(Resource.Id.foresight);
                holder.interior = convertView.FindViewById<AngleTextView>(Resource.Id.interior);
                holder.interiorName = convertView.FindViewById<TextView>(Resource.Id.interior_name);
                string azimuthType = (turnAngleType == TurnAngleType.Interior) ? context.Resources.GetString(Resource.String.ems_prism_interior) : context.Resources.GetString(Resource.String.ems_prism_exterior);
                // The caption is the turned-angle label, a line break, then the interior or
                // exterior word in brackets.
                holder.interiorName.Text = context.Resources.GetString(Resource.String.tt_common_label_traverse_tr_interiorangle) + "\n(" + azimuthType + ")";
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            // Station, Backsight and Foresight are each cast to NamePoco and must be non-null,
            // because Name is read directly from them.
            holder.station.Text = ((NamePoco)(datas[position].Station)).Name;
            holder.backsight.Text = ((NamePoco)(datas[position].Backsight)).Name;
            holder.foresight.Text = ((NamePoco)(datas[position].Foresight)).Name;
            // Invariant-culture text keeps a period as the decimal separator whatever the device
            // locale.
            holder.interior.AngleText = datas[position].Interior.ToString(CultureInfo.InvariantCulture);

            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView station;
            public TextView backsight;
            public TextView foresight;
            public AngleTextView interior;
            public TextView interiorName;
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
