/*
 * Shows TraverseCheck entries in listitem_traverselist rows with the traverse name, its type text,
 * its number of points and the station sequence joined by arrows. GetView reads all of these
 * through each entry's traverse field. It rebuilds the sequence text on every call, so a recycled
 * row never keeps an earlier traverse's stations.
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
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.Adapters
{
    public class ListViewTraversesAdapter : BaseAdapter<TraverseCheck>
    {
        private Context context;
        private List<TraverseCheck> datas;
        public bool isCheckVisible = false;
        /// <summary>
        /// Separator placed between consecutive station texts in the points label.
        /// </summary>
        string connection = " -> ";

        public ListViewTraversesAdapter(Context context, List<TraverseCheck> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_traverselist, parent, false);
                holder = new ViewHolder();
                holder.name = convertView.FindViewById<TextView>(Resource.Id.name);
                holder.type = convertView.FindViewById<TextView>(Resource.Id.type);
                holder.pointCount = convertView.FindViewById<TextView>(Resource.Id.pointCount);
                holder.points = convertView.FindViewById<TextView>(Resource.Id.points);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            holder.name.Text = ((NamePoco)(datas[position].traverse)).Name;
            holder.type.Text = AtomTypeParseMethods.GetTraverseTypeString(context.Resources, datas[position].traverse.TraverseType);
            holder.pointCount.Text = datas[position].traverse.Points.Count.ToString(CultureInfo.InvariantCulture);
            // Clearing first matters on a recycled row; without it, the appends below would add to
            // the previous item's sequence.
            holder.points.Text = string.Empty;
            // Each point's Station is appended with a trailing separator. For stations A, B and C
            // the text becomes "A -> B -> C -> ", and the next step trims it to "A -> B -> C".
            datas[position].traverse.Points.ForEach(x => holder.points.Text += x.Station + connection);
            // An empty Points list leaves the text empty, so Contains is false and nothing is
            // removed. Otherwise Remove cuts everything from the last separator onward.
            if (holder.points.Text.Contains(connection))
                holder.points.Text = holder.points.Text.Remove(holder.points.Text.LastIndexOf(connection));
            
            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public TextView type;
            public TextView pointCount;
            public TextView points;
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

        public override TraverseCheck this[int position]
        {
            get
            {
                return datas[position];
            }
        }
    }
}
