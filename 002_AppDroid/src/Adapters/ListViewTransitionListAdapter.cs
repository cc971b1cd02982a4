/*
 * Binds TransitionPoco items to listitem_transition rows showing name, transition type, line
 * direction, start point name, azimuth, length, start and end radius, interval and start station.
 * Most fields are read by casting the item to NamePoco or GeometryTransitionPoco, so every item
 * must be both, and a failed cast throws out of GetView, which catches nothing. Numbers are
 * written as invariant-culture strings into the angle, distance and station views. Type and
 * direction values become display text through AtomTypeParseMethods using the context's resources.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Services.Poco;
using System.Globalization;
using App.Droid.Methods;
using App.Droid.CustomViews;

namespace App.Droid.Adapters
{
    public class ListViewTransitionListAdapter : BaseAdapter<TransitionPoco>
    {
        private Context context;
        private List<TransitionPoco> datas;

        public ListViewTransitionListAdapter(Context context, List<TransitionPoco> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (convertView == null)
            {
                // With attachToRoot false, parent only supplies layout parameters; the list adds
                // the row itself.
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_transition, parent, false);
                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.name);
                holder.type = convertView.FindViewById<TextView>(Resource.Id.type);
                holder.direction = convertView.FindViewById<TextView>(Resource.Id.direction);
                holder.startPoint = convertView.FindViewById<TextView>(Resource.Id.startPoint);
                holder.azimuth = convertView.FindViewById<AngleTextView>(Resource.Id.azimuth);
                holder.length = convertView.FindViewById<DistanceTextView>(Resource.Id.length);
                holder.startRadius = convertView.FindViewById<DistanceTextView>(Resource.Id.startRadius);
                holder.endRadius = convertView.FindViewById<DistanceTextView>(Resource.Id.endRadius);
                holder.interval = convertView.FindViewById<DistanceTextView>(Resource.Id.interval);
                holder.startStation = convertView.FindViewById<StationTextView>(Resource.Id.startStation);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            // Each cast applies to the same object, so an item of another runtime type throws
            // InvalidCastException here or in the lines below.
            holder.name.Text = ((NamePoco)datas[position]).Name;
            holder.type.Text = AtomTypeParseMethods.GetTransitionTypeString(context.Resources, ((GeometryTransitionPoco)datas[position]).TransitionType);
            holder.direction.Text = AtomTypeParseMethods.GetLineDirectionString(context.Resources, ((GeometryTransitionPoco)datas[position]).Direction);
            // When StartPoint is null, the label is cleared. A recycled row then does not keep the
            // start point name from an earlier item.
            if (datas[position].StartPoint != null)
                holder.startPoint.Text = ((NamePoco)datas[position].StartPoint).Name;
            else
                holder.startPoint.Text = string.Empty;
            // The invariant culture always writes a period as the decimal separator, so the text
            // handed to these views does not depend on the device locale.
            holder.azimuth.AngleText = ((GeometryTransitionPoco)datas[position]).Azimuth.ToString(CultureInfo.InvariantCulture);
            holder.length.DistanceText = ((GeometryTransitionPoco)datas[position]).Length.ToString(CultureInfo.InvariantCulture);
            holder.startRadius.DistanceText = ((GeometryTransitionPoco)datas[position]).StartRadius.ToString(CultureInfo.InvariantCulture);
            holder.endRadius.DistanceText = ((GeometryTransitionPoco)datas[position]).EndRadius.ToString(CultureInfo.InvariantCulture);
            // Interval and StartStation are read from TransitionPoco itself, with no cast.
            holder.interval.DistanceText = datas[position].Interval.ToString(CultureInfo.InvariantCulture);
            // startStation is a StationTextView, yet it receives its value through the
            // DistanceText property.
            holder.startStation.DistanceText = datas[position].StartStation.ToString(CultureInfo.InvariantCulture);

            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public TextView type;
            public TextView direction;
            public TextView startPoint;
            public AngleTextView azimuth;
            public DistanceTextView length;
            public DistanceTextView startRadius;
            public DistanceTextView endRadius;
            public DistanceTextView interval;
            public StationTextView startStation;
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

        public override TransitionPoco this[int position]
        {
            get
            {
                return datas[position];
            }
        }
    }
}
