/*
 * Lists ReceiverFileInfo entries in rows of the listview_file_list layout, showing file name,
 * creation time and size. Row views are inflated once, their text views are cached in a ViewHolder
 * kept in the Tag, and each call refills them from the entry at the requested position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Services;
using App.Services.Utils;
using App.Services.Poco;
using Brimeto.Ems.Definition;

namespace App.Droid.Adapters
{
    public class ListViewFileListAdapter : BaseAdapter<ReceiverFileInfo>
    {
        private Context context;
        private List<ReceiverFileInfo> datas;

        public ListViewFileListAdapter(Context context, List<ReceiverFileInfo> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_file_list, parent, false);

                holder = new ViewHolder();
                holder.fileName = convertView.FindViewById<TextView>(Resource.Id.fileList_tvFileName);
                holder.createTime = convertView.FindViewById<TextView>(Resource.Id.fileList_tvCreateTime);
                holder.size = convertView.FindViewById<TextView>(Resource.Id.fileList_tvSize);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            holder.fileName.Text = datas[position].FileName;
            // The stored creation time is converted to device local time and printed in the
            // current culture's default date and time format.
            holder.createTime.Text = datas[position].Created.ToLocalTime().ToString();
            // The raw size value becomes display text through UtilsUnitMethods.ShowSize.
            holder.size.Text = UtilsUnitMethods.ShowSize(datas[position].Size);
            return convertView;
        }

        public override int Count
        {
            get
            {
                return datas.Count;
            }
        }

        /// <summary>
        /// Each row reports id 0 and GetItem returns null; entries are read through the typed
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

        public override ReceiverFileInfo this[int position] => datas[position];

        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in the inflated row's View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView fileName;
            public TextView createTime;
            public TextView size;
        }
    }
}
