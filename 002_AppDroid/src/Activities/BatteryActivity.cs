/*
 * Shows the instrument's power state in three text fields and keeps them current. InitConfig
 * paints the service's last known status at once. InitViews subscribes to OnPowerStatusChanged so
 * that each later report repaints the fields, and DestroyEvents removes that subscription. Every
 * status, the first one or a later one, passes through ShowPowerStatus, which decides for each
 * field whether it is filled or left empty.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// The instrument's power, opened from the instrument panel's battery icon: the internal
    /// battery's charge and whether it is charging, or external power; it follows the
    /// instrument service's power reports while shown.
    /// </summary>
    [Activity(Label = "BatteryActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class BatteryActivity : AtomBaseActivity
    {
        TextView internalPower;
        TextView internalCharging;
        TextView externalPower;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.battery);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.battery), PlateauService.jobService.ActiveJob);
        }

        protected override void FindViews()
        {
            internalPower = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.internal_battery_power_value);
            internalCharging = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.internal_battery_charging_value);
            externalPower = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.external_battery_power_value);
        }

        protected override void InitFields() { }

        protected override void InitConfig()
        {
            // Painting the cached status here keeps the fields from staying empty until the
            // service sends its next report.
            ShowPowerStatus(PlateauService.instrumentService.LastPowerStatus);
        }

        protected override void InitViews()
        {
            PlateauService.instrumentService.OnPowerStatusChanged += instrumentService_OnPowerStatusChanged;
        }

        protected override void DestroyEvents()
        {
            // Unsubscribing drops the service's reference to this handler, so a closed screen
            // stops receiving reports.
            PlateauService.instrumentService.OnPowerStatusChanged -= instrumentService_OnPowerStatusChanged;
        }

        protected override void DestroyObjects() { }

        private void instrumentService_OnPowerStatusChanged(PowerStatus powerStatus)
        {
            // Reports may arrive off the UI thread, and TextViews must be set on it. The
            // isDisposed check skips a report that was queued before the screen was torn down.
            RunOnUiThread(() =>
            {
                if (!isDisposed)
                    ShowPowerStatus(powerStatus);
            });
        }

        /// <summary>
        /// A status not read yet (no source, NaN percent) leaves the values empty.
        /// </summary>
        private void ShowPowerStatus(PowerStatus powerStatus)
        {
            try
            {
                // Battery values need both a battery source and a real percent. A null status
                // makes both flags false, so all three fields are cleared.
                bool isBattery = powerStatus != null && powerStatus.PowerSource == PowerSourceType.Battery && !double.IsNaN(powerStatus.PowerPercent);
                bool isExternal = powerStatus != null && powerStatus.PowerSource == PowerSourceType.ExternalPower;
                // Math.Round rounds halves to even, so 57.6 shows "58%" and 42.5 shows "42%".
                // Invariant culture keeps the digits the same in every locale.
                internalPower.Text = isBattery ? Math.Round(powerStatus.PowerPercent).ToString(CultureInfo.InvariantCulture) + "%" : string.Empty;
                internalCharging.Text = isBattery ? Resources.GetString(powerStatus.IsCharging ? Resource.String.charging : Resource.String.battery) : string.Empty;
                // On external power both battery fields are cleared, so only one source is ever
                // shown.
                externalPower.Text = isExternal ? Resources.GetString(Resource.String.external_power) : string.Empty;
            }
            catch (Exception ex)
            {
                // An error is only logged, and the fields keep what they showed before.
                Logger<BatteryActivity>(this).Error(ex.ToString());
            }
        }
    }
}
