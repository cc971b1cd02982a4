/*
 * Shows the current license key and its activation and expiration dates, and offers a route to
 * enter a new key or to switch to the trial version. The key is read from LicenseManager, and the
 * super key is displayed as LicenseConst.DummyKey. The dates are converted to local time and shown
 * in short date form. The new-license button hands off to LicenseActivity, while the help link
 * runs the same two-step trial confirmation as that screen.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.License;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    [Activity(
        Label = "AboutActivity",
            Icon = "@drawable/ic_action_atom",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        ConfigurationChanges
            = Android.Content.PM.ConfigChanges.Orientation
            | Android.Content.PM.ConfigChanges.ScreenSize
            | Android.Content.PM.ConfigChanges.KeyboardHidden
            | Android.Content.PM.ConfigChanges.Locale
            | Android.Content.PM.ConfigChanges.LayoutDirection
    )]
    public class LicenseInfoActivity : AtomBaseActivity
    {
        private TextView license;
        private TextView activationDate;
        private TextView expirationDate;
        private Button newLicense;
        private TextView help;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.license_info);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                // Re-applied on every resume, so the subtitle follows whatever ActiveJob is at
                // that moment.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.select_license), PlateauService.jobService.ActiveJob);
            }
        }

		protected override void DestroyEvents()
        {
            if (help != null)
            {
                help.Click -= Help_Click;
            }
            if (newLicense != null)
            {
                newLicense.Click -= NewLicense_Click;
            }
        }

        protected override void DestroyObjects() { }

        protected override void FindViews()
        {
            license = viewList.FindViewById<TextView>(this, Resource.Id.license);
            activationDate = viewList.FindViewById<TextView>(this, Resource.Id.activation_date);
            expirationDate = viewList.FindViewById<TextView>(this, Resource.Id.expiration_date);
            newLicense = viewList.FindViewById<Button>(this, Resource.Id.new_license);
            help = viewList.FindViewById<TextView>(this, Resource.Id.help);
            help.PaintFlags |= PaintFlags.UnderlineText;
        }

        protected override void InitFields() { }

        protected override void InitConfig()
        {
            // The super key is never put on screen; DummyKey is displayed in its place.
            license.Text = LicenseManager.Instance().POPN == LicenseConst.SuperKey ? LicenseConst.DummyKey : LicenseManager.Instance().POPN;
            // The dates are converted with ToLocalTime before short formatting, so they follow the
            // device's time zone and culture.
            activationDate.Text = LicenseManager.Instance().ActivationDate.ToLocalTime().ToShortDateString();
            expirationDate.Text = LicenseManager.Instance().ExpirationDate.ToLocalTime().ToShortDateString();
        }

        protected override void InitViews()
        {
            newLicense.Click += NewLicense_Click;
            help.Click += Help_Click;
        }

        void NewLicense_Click(object sender, System.EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LicenseActivity));
            // SingleTop together with ClearTop reuses an existing LicenseActivity at the top
            // instead of stacking a new one.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            Close();
        }

        void Help_Click(object sender, System.EventArgs e)
        {
            // Accepting the welcome dialog opens a second confirmation. Only accepting that one
            // switches to the trial version and opens MainActivity with ClearTop, finishing this
            // screen.
            BasePopupMethods.AlertConfirm(
                this,
                Resource.String.AlertTitleWelcome,
                Resource.String.no_license_welcome,
                () => {
                    BasePopupMethods.AlertConfirm(
                        this,
                        Resource.String.AlertTitleInformation,
                        Resource.String.no_license_proceed,
                        () => {
                            AtomLicenseMethod.SwitchToTrialVersion(this);
                            Intent intent = new Intent(this, typeof(MainActivity));
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                            Finish();
                            return true;
                        },
                        null,
                        0
                    );
                    return true;
                },
                null,
                0,
                null,
                true,
                Resource.String.no_license_quit
            );
        }
    }
}
