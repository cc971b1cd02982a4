/*
 * Shows warranty details from the licence manager: an identifier, plus activation and expiration
 * dates converted to local time as short dates. A button goes to the licence screen and closes
 * this one, and an underlined help link switches to the trial version and returns to the main
 * screen after two confirmations. Click handlers are attached in InitViews and removed in
 * DestroyEvents.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using System;

namespace App.Droid.Activities
{
    [Activity(Label = "AboutActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class WarrantyInfoActivity : AtomBaseActivity
    {
        private TextView warranty;
        private TextView activationDate;
        private TextView expirationDate;
        private Button newWarranty;
        private TextView help;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DeviceInfoLayout);
        }

        protected override void OnResume()
        {
            // Sets the title on every resume, so it names the job that is active at that moment.
            base.OnResume();
            if (null != ActionBar)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.info_deviceInfo), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            // The null checks cover teardown before FindViews assigned the views; the same method
            // groups added in InitViews are removed.
            if (null != help)
            {
                help.Click -= Help_Click;
            }
            if (null != newWarranty)
            {
                newWarranty.Click -= this.NewWarrantyClick;
            }
        }

        protected override void DestroyObjects()
        {

        }

        protected override void FindViews()
        {
            warranty = BaseViewMethods.FindViewById<TextView>(this.viewList, this, Resource.Id.deviceInfo_warranty);
            activationDate = BaseViewMethods.FindViewById<TextView>(this.viewList, this, Resource.Id.deviceInfo_activationDate);
            expirationDate = BaseViewMethods.FindViewById<TextView>(this.viewList, this, Resource.Id.deviceInfo_expirationDate);
            newWarranty = BaseViewMethods.FindViewById<Button>(this.viewList, this, Resource.Id.deviceInfo_newWarranty);
            help = BaseViewMethods.FindViewById<TextView>(this.viewList, this, Resource.Id.deviceInfo_help);
            // Combines the underline flag with the existing paint flags using a bitwise or, so
            // flags already set on the text are kept.
            help.PaintFlags = help.PaintFlags | PaintFlags.UnderlineText;
        }

        protected override void InitFields()
        {

        }

        protected override void InitConfig()
        {
            // Each date passes through ToLocalTime before formatting, so the day shown follows the
            // device's time zone.
            this.warranty.Text = License.LicenseManager.Instance().WarrantyPOPN;
            this.activationDate.Text = License.LicenseManager.Instance().WarrantyActivationDate.ToLocalTime().ToShortDateString();
            this.expirationDate.Text = License.LicenseManager.Instance().WarrantyExpirationDate.ToLocalTime().ToShortDateString();
        }

        protected override void InitViews()
        {
            this.newWarranty.Click += this.NewWarrantyClick;
            help.Click += Help_Click;
        }

        private void NewWarrantyClick(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LicenseActivity));
            // ClearTop with SingleTop reuses a LicenseActivity already in the task and removes the
            // activities above it, instead of stacking a new copy; this screen is then closed.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            this.StartActivity(intent);
            this.Close();
        }

        private void Help_Click(object sender, EventArgs e)
        {
            // The trial switch runs only after the user confirms this dialog and then the nested
            // one; the inner callback then restarts MainActivity with ClearTop, which removes the
            // activities above an existing MainActivity, and finishes this screen.
            BasePopupMethods.AlertConfirm(
                this,
                Resource.String.operationConfirm_title,
                Resource.String.info_trialConfirm_content,
                () =>
                {
                    BasePopupMethods.AlertConfirm(
                        this,
                        Resource.String.info_trialTimeRemainingCfmtTitle,
                        Resource.String.info_switchToTrial_content,
                        () =>
                        {
                            AtomLicenseMethod.SwitchToTrialVersion(this);
                            var intent = new Intent(this, typeof(MainActivity));
                            intent.SetFlags(ActivityFlags.ClearTop);
                            this.StartActivity(intent);
                            this.Finish();
                            return true;
                        },
                        null,
                        0,
                        null,
                        true,
                        0,
                        0);
                    return true;
                },
                null,
                0,
                null,
                true,
                Resource.String.doItNow,
                0);
        }
    }
}
