/*
 * Shows Subscription records in listitem_subscription rows with type, start date, end date and
 * option. GetView inflates a row once and caches its four TextViews in a ViewHolder stored in Tag.
 * On every call, including for recycled rows, it refills them from the item at that position.
 * Exceptions raised while binding are not caught here and reach the caller.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Brimeto.Ems.Definition;

namespace App.Droid.Adapters
{
    public class ListViewSubscriptionAdapter : BaseAdapter<Subscription>
    {
        private Context context;
        private List<Subscription> datas;

        public ListViewSubscriptionAdapter(Context context, List<Subscription> datas)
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
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_subscription, parent, false);
                holder = new ViewHolder();
                holder.subscriptionType = convertView.FindViewById<TextView>(Resource.Id.subscription_type);
                holder.startDate = convertView.FindViewById<TextView>(Resource.Id.subscription_startDate);
                holder.endDate = convertView.FindViewById<TextView>(Resource.Id.subscription_endDate);
                holder.option = convertView.FindViewById<TextView>(Resource.Id.subscription_option);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            holder.subscriptionType.Text = datas[position].SubscriptionType;
            // Start and End are DateTime values shifted to device local time first, and
            // ToLocalTime treats a value of Unspecified kind as UTC. ToShortDateString then uses
            // the current culture's pattern, so the date format follows the device locale.
            holder.startDate.Text = datas[position].Start.ToLocalTime().ToShortDateString();
            holder.endDate.Text = datas[position].End.ToLocalTime().ToShortDateString();
            holder.option.Text = datas[position].Option;

            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView subscriptionType;
            public TextView startDate;
            public TextView endDate;
            public TextView option;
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

        public override Subscription this[int position]
        {
            get
            {
                return datas[position];
            }
        }
    }
}
