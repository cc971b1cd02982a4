/*
 * Shows files and folders from a list of FileSystemInfo objects, one icon and name per row of the
 * listview_file_manager layout. The layout's check box is hidden on every binding, so rows here
 * only display entries. Views are inflated once per row and cached in a ViewHolder kept in the
 * Tag, then refilled from the entry at each position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Services;
using App.Services.Utils;
using App.Services.Poco;
using Brimeto.Ems.Definition;

namespace App.Droid.Adapters
{
    public class ListViewFileManagerAdapter : BaseAdapter<System.IO.FileSystemInfo>
    {
        private Context context;
        private List<System.IO.FileSystemInfo> items;

        public ListViewFileManagerAdapter(Context context, List<System.IO.FileSystemInfo> items)
        {
            this.context = context;
            this.items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listview_file_manager, parent, false);

                holder = new ViewHolder();
                holder.image = convertView.FindViewById<ImageView>(Resource.Id.fileManager_ivImage);
                holder.text = convertView.FindViewById<TextView>(Resource.Id.fileManager_tvText);
                holder.check = convertView.FindViewById<CheckBox>(Resource.Id.fileManager_chCheck);
                // Not clickable, so a tap on the row is not taken by the check box, which is
                // hidden here in any case.
                holder.check.Clickable = false;

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            // BaseFileMethods.IsDirectory chooses between the folder and file icon; the text is
            // the entry's Name, which carries no directory path.
            holder.image.SetImageResource(BaseFileMethods.IsDirectory(items[position]) ? Resource.Drawable.icon_folder : Resource.Drawable.icon_file);
            holder.text.Text = items[position].Name;
            holder.check.Visibility = ViewStates.Gone;
            return convertView;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Every row has id 0 and GetItem returns null; the typed indexer gives the entry.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override System.IO.FileSystemInfo this[int position] => items[position];

        private class ViewHolder : Java.Lang.Object
        {
            public ImageView image;
            public TextView text;
            public CheckBox check;
        }
    }
}
