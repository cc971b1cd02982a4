using System;
using System.Globalization;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using Brimeto.Ems.Definition;

namespace App.Droid.Utils
{
    /// <summary>
    /// The instrument panel of a screen's action bar (GNSS or optical), with the battery view both
    /// panels show. ClearEvent detaches it from the instrument services; Dispose also releases its
    /// views.
    /// </summary>
    public abstract class InstrumentPanelBase : IDisposable
    {
        /// <summary>Set on dispose, so events already queued return without touching the views.</summary>
        protected bool isDisposed;

        private ImageView batteryIcon;
        private TextView batteryText;

        public abstract void ClearEvent();

        public abstract void Dispose();

        /// <summary>
        /// Takes the battery icon and percentage of the panel's battery view; on screens smaller
        /// than normal only the icon is shown.
        /// </summary>
        protected void CreateBatteryImage(LinearLayout layout, ScreenLayout screenLayout, Activity activity)
        {
            batteryIcon = layout.FindViewById<ImageView>(Resource.Id.battery_icon);
            batteryText = layout.FindViewById<TextView>(Resource.Id.action_status_battery_text);
            batteryText.Visibility = (screenLayout & ScreenLayout.SizeMask) < ScreenLayout.SizeNormal ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Shows the power status on the UI thread: the icon of the nearest quarter (0, 25, 50, 75,
        /// 100 %) and the percentage, or the unknown icon when no status is known.
        /// </summary>
        protected void SetPowerStatus(Activity activity, PowerStatus powerStatus)
        {
            if (batteryIcon == null)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                if (isDisposed)
                {
                    return;
                }
                bool known = powerStatus != null && powerStatus.PowerPercent >= 0;
                double percent = known ? powerStatus.PowerPercent : 0;
                batteryIcon.SetImageResource(!known ? Resource.Drawable.ic_action_status_battery_unknown
                    : percent >= 87.5 ? Resource.Drawable.ic_action_status_battery_100
                    : percent >= 62.5 ? Resource.Drawable.ic_action_status_battery_75
                    : percent >= 37.5 ? Resource.Drawable.ic_action_status_battery_50
                    : percent >= 12.5 ? Resource.Drawable.ic_action_status_battery_25
                    : Resource.Drawable.ic_action_status_battery_0);
                batteryText.Text = known ? Math.Round(percent).ToString(CultureInfo.InvariantCulture) + "%" : string.Empty;
            });
        }

        protected void DisposeBattery()
        {
            BaseDisposeMethods.DisposeView(batteryIcon);
            BaseDisposeMethods.DisposeView(batteryText);
        }
    }
}
