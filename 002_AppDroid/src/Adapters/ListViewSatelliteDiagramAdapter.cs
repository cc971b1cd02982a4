/*
 * Draws one horizontal bar per satellite in listitem_satellitediagram rows. Each row shows the
 * satellite name beside a second TextView whose width follows signal strength, labelled with the
 * SNR text and backed by a drawable for the satellite system. GetSNR picks the strength, GetView
 * turns it into a width against the screen width, and GetDrawable picks the background. Rows are
 * inflated once and then reused through a ViewHolder stored in the view's Tag.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Droid.Utils;
using App.Droid.CustomViews;

namespace App.Droid.Adapters
{
    public class ListViewSatelliteDiagramAdapter : BaseAdapter<SatelliteTableData>
    {
        private Context context;
        /// <summary>
        /// The caller's list is held by reference; Count and the indexer read it live.
        /// </summary>
        private List<SatelliteTableData> datas;

        public ListViewSatelliteDiagramAdapter(Context context, List<SatelliteTableData> datas)
        {
            this.context = context;
            this.datas = datas;
        }

        /// <summary>
        /// Takes the first positive value in the order Snr1, Snr2, Snr5, and returns its text
        /// through snrTxt. The texts are written with the invariant culture, so they are read with
        /// it; null or text that is not a number counts as 0.
        /// </summary>
        private double GetSNR(SatelliteTableData data, out string snrTxt)
        {
            // TryParse leaves snr at 0 when parsing fails, so each failed step falls through to
            // the next value.
            double snr;
            double.TryParse(data.Snr1, NumberStyles.Float, CultureInfo.InvariantCulture, out snr);
            snrTxt = data.Snr1;
            if (snr > 0)
                return snr;

            double.TryParse(data.Snr2, NumberStyles.Float, CultureInfo.InvariantCulture, out snr);
            snrTxt = data.Snr2;
            if (snr > 0)
                return snr;

            double.TryParse(data.Snr5, NumberStyles.Float, CultureInfo.InvariantCulture, out snr);
            snrTxt = data.Snr5;
            if (snr > 0)
                return snr;

            // The 0.1 fallback gives 0.1 / 60 * 1040, about 1.7 pixels, on a 1080-pixel-wide
            // screen, which the int cast makes 1. In this case snrTxt is left holding Snr5, which
            // may be null or non-numeric.
            return 0.1;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                ViewHolder holder = null;
                if (convertView == null)
                {
                    convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.listitem_satellitediagram, parent, false);
                    holder = new ViewHolder();
                    holder.name = convertView.FindViewById<TextView>(Resource.Id.name);
                    holder.view = convertView.FindViewById<TextView>(Resource.Id.view);
                    convertView.Tag = holder;
                }
                else
                {
                    holder = convertView.Tag as ViewHolder;
                }

                holder.name.Text = datas[position].Name;
                // The row's existing LayoutParams object is edited and then assigned back; the
                // assignment is what makes the view lay out again with the new width.
                ViewGroup.LayoutParams lp = holder.view.LayoutParameters;
                string snrTxt;
                double snr = GetSNR(datas[position], out snrTxt);
                // The width grows linearly with SNR, with 60 as full scale over the screen width
                // minus 40 pixels. Example: SNR 30 on a 1080-pixel-wide screen gives 30 / 60 *
                // 1040 = 520 pixels. An SNR above 60 gives more than 1040 pixels.
                lp.Width = (int)(snr / 60 * (context.Resources.DisplayMetrics.WidthPixels - 40));
                holder.view.LayoutParameters = lp;
                holder.view.Text = snrTxt;
                holder.view.SetBackgroundResource(GetDrawable(datas[position]));
                return convertView;
            }
            catch (Exception ex) { Brimeto.Ems.Cross.Log.Logger<ListViewSatelliteDiagramAdapter>(this).Error(ex.ToString()); }
            // Reached only after the catch has logged an exception, so the list receives null
            // instead of a row view.
            return null;
        }

        /// <summary>
        /// Maps each listed satellite system to its bar drawable; any other SatelliteType falls
        /// back to the GPS drawable.
        /// </summary>
        private int GetDrawable(SatelliteTableData item)
        {
            switch (item.SatelliteType)
            {
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GPS:
                    return Resource.Drawable.Satellite_GPS;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GLONASS:
                    return Resource.Drawable.Satellite_Glonass;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.QZSS:
                    return Resource.Drawable.Satellite_QZSS;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.BeiDou:
                    return Resource.Drawable.Satellite_Beidou;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.Galileo:
                    return Resource.Drawable.Satellite_Galileo;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.IRNSS:
                    return Resource.Drawable.Satellite_Navic;
                case Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.SBAS:
                    return Resource.Drawable.Satellite_SBAS;
                default:
                    return Resource.Drawable.Satellite_GPS;
            }
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public TextView view;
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

        public override SatelliteTableData this[int position]
        {
            get
            {
                return datas[position];
            }
        }

        /// <summary>
        /// Maps the flag to the string resource id of the on or off label.
        /// </summary>
        int GetEnableText(bool enable)
        {
            return enable ? Resource.String.ems_common_commandbutton_label_on : Resource.String.ems_common_commandbutton_label_off;
        }
    }
}
