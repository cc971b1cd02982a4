/*
 * Binds a list of SatelliteTableData items to listitem_satellite rows showing name, used flag,
 * azimuth and elevation with a degree sign, and four SNR values. GetView inflates a row and caches
 * its child views in a ViewHolder kept in the row's Tag, or reuses both when the list passes back
 * a recycled row. Each row also has an on/off button whose Tag records the row position and its
 * enabled state at bind time. EnableSatellite reads that record, flips Enabled on the shared list
 * item and reports the change through the item's OnEnableChanged callback.
 */
using System.Collections.Generic;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Droid.Utils;
using App.Droid.CustomViews;

namespace App.Droid.Adapters
{
    public class ListViewSatelliteAdapter : BaseAdapter<SatelliteTableData>
    {
        private Context context;
        /// <summary>
        /// The caller's list is held by reference, so Count and the indexer read it live and
        /// changes made by its owner appear when the list redraws.
        /// </summary>
        private List<SatelliteTableData> datas;

        public ListViewSatelliteAdapter(Context context, List<SatelliteTableData> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                ViewHolder holder = null;
                if (convertView == null)
                {
                    // Inflating with attachToRoot false lets parent supply the layout parameters
                    // while leaving the list to add the row itself.
                    convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_satellite, parent, false);
                    holder = new ViewHolder();
                    holder.no = convertView.FindViewById<TextView>(Resource.Id.no);
                    holder.used = convertView.FindViewById<TextView>(Resource.Id.used);
                    holder.enable = convertView.FindViewById<Button>(Resource.Id.enable);
                    holder.azimuth = convertView.FindViewById<TextView>(Resource.Id.azimuth);
                    holder.elevation = convertView.FindViewById<TextView>(Resource.Id.elevation);
                    holder.snr1 = convertView.FindViewById<DecimalTextView>(Resource.Id.snr1);
                    holder.snr2 = convertView.FindViewById<DecimalTextView>(Resource.Id.snr2);
                    holder.snr2c = convertView.FindViewById<DecimalTextView>(Resource.Id.snr2c);
                    holder.snr5 = convertView.FindViewById<DecimalTextView>(Resource.Id.snr5);
                    // ViewHolder derives from Java.Lang.Object so it can be stored in Tag; a
                    // recycled row then skips the FindViewById lookups.
                    convertView.Tag = holder;
                }
                else
                {
                    holder = convertView.Tag as ViewHolder;
                }

                holder.no.Text = datas[position].Name;
                holder.used.Text = datas[position].Used;
                holder.enable.SetText(GetEnableText(datas[position].Enabled));
                EnableTag enableTag = new EnableTag { pos = position, enabled = datas[position].Enabled };
                // Tag takes a Java.Lang.Object, so the plain EnableTag is carried inside the
                // wrapper and read back through Value in EnableSatellite.
                holder.enable.Tag = new AtomJavaObjectWrapper<EnableTag>(enableTag);
                // A recycled button still has the handler from its earlier binding; removing it
                // first keeps a single subscription, so one tap flips Enabled once rather than
                // once per binding.
                holder.enable.Click -= EnableSatellite;
                holder.enable.Click += EnableSatellite;
                holder.enable.Visibility = ViewStates.Gone;
                holder.azimuth.Text = datas[position].Azimuth + UnitSymbol.degree;
                holder.elevation.Text = datas[position].Elevation + UnitSymbol.degree;
                holder.snr1.DecimalText = datas[position].Snr1;
                holder.snr2.DecimalText = datas[position].Snr2;
                holder.snr2c.DecimalText = datas[position].Snr2c;
                holder.snr5.DecimalText = datas[position].Snr5;
                return convertView;
            }
            catch (Exception ex) { Brimeto.Ems.Cross.Log.Logger<ListViewSatelliteAdapter>(this).Error(ex.ToString()); }
            // Reached only after the catch has logged an exception, so the list receives null
            // instead of a row view.
            return null;
        }

        /// <summary>
        /// The flip uses the enabled value captured at the last GetView, not the item's current
        /// value: with enabled true in the tag, the item becomes false and OnEnableChanged(pos,
        /// false) is called. The button's text and tag keep their old values until the row is bound
        /// again.
        /// </summary>
        void EnableSatellite(object sender, EventArgs e)
        {
            AtomJavaObjectWrapper<EnableTag> tag = ((Button)sender).Tag as AtomJavaObjectWrapper<EnableTag>;
            bool enabled = tag.Value.enabled;
            int pos = tag.Value.pos;
            datas[pos].Enabled = !enabled;
            if (datas[pos].OnEnableChanged != null)
                datas[pos].OnEnableChanged(pos, !enabled);
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView no;
            public TextView used;
            public Button enable;
            public TextView azimuth;
            public TextView elevation;
            public DecimalTextView snr1;
            public DecimalTextView snr2;
            public DecimalTextView snr2c;
            public DecimalTextView snr5;
        }

        private class EnableTag
        {
            public int pos;
            public bool enabled;
        }

        public override int Count
        {
            get
            {
                return datas.Count;
            }
        }

        /// <summary>
        /// Every row reports id 0 and GetItem returns null, so items are reached through the typed
        /// indexer over datas.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override SatelliteTableData this[int position]
        {
            get
            {
                return datas[position];
            }
        }

        /// <summary>
        /// Maps the flag to the string resource id of the on or off label, which Button.SetText
        /// resolves.
        /// </summary>
        int GetEnableText(bool enable)
        {
            return enable ? Resource.String.ems_common_commandbutton_label_on : Resource.String.ems_common_commandbutton_label_off;
        }
    }
}
