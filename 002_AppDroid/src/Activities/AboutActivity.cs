using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.License;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using static Brimeto.Ems.Cross.Log;
using Timer = System.Timers.Timer;

namespace App.Droid.Activities
{
    [Activity(Label = "AboutActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class AboutActivity : AtomBaseActivity
    {
        private TextView versionInfo;
        private TextView versionDate;
        private TextView copyright;
        private TableRow languageRow;
        private TextView language;
        private TableRow licenseRow;
        private TextView license;
        private TableRow warrantyRow;
        private TextView warranty;
        private TableRow agreementRow;
        private TableRow contactUsRow;
        private TableRow checkNewVersionRow;
        private TableRow userManualRow;
        private TableRow diagnosticsRow;
        private ImageView corporationLogo;
        private ProgressDialogView progress;
        /// <summary>
        /// One-shot timers that bound each hidden tap sequence; InitFields sets their interval and
        /// handler.
        /// </summary>
        private Timer hideTimer;
        private Timer showTimer;
        /// <summary>
        /// Taps on the version text since its window opened. It is compared with
        /// AtomConst.positionReportThread and is cleared by hideTimer only if it never passed that
        /// threshold.
        /// </summary>
        private int hidePositionReportCount = 0;
        private int showPositionReportCount = 0;
        /// <summary>
        /// The decoded logo is kept here so DestroyObjects can recycle its pixel memory.
        /// </summary>
        private Bitmap logoBitmap = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.fragment_about);
        }

        /// <summary>
        /// The title and the license and warranty labels are refreshed on every resume, not only
        /// once. Returning from the license or warranty screens therefore shows the current state.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                Methods.AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.str_menu_About), Utils.PlateauService.jobService.ActiveJob ?? null);
            }

            ShowLicenseAndWarranty();
        }

        /// <summary>
        /// Detaches every handler attached in InitViews and stops both timers. Each null check lets
        /// this run even if a field was never assigned. The Elapsed handlers also test isDisposed,
        /// for a tick already in flight.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (checkNewVersionRow != null)
            {
                checkNewVersionRow.Click -= checkNewVersionRow_Click;
            }
            if (userManualRow != null)
            {
                userManualRow.Click -= userManualRow_Click;
            }
            if (contactUsRow != null)
            {
                contactUsRow.Click -= contactUsRow_Click;
            }
            if (versionInfo != null)
            {
                versionInfo.Click -= versionInfo_Click;
            }
            if (languageRow != null)
            {
                languageRow.Click -= LanguageRow_Click;
            }
            if (agreementRow != null)
            {
                agreementRow.Click -= AgreementRow_Click;
            }
            if (licenseRow != null)
            {
                licenseRow.Click -= LicenseRow_Click;
            }
            if (warrantyRow != null)
            {
                warrantyRow.Click -= WarrantyRow_Click;
            }
            if (copyright != null)
            {
                copyright.Click -= copyright_Click;
            }
            if (diagnosticsRow != null)
            {
                diagnosticsRow.Click -= DiagnosticsRow_Click;
            }
            if (hideTimer != null)
            {
                hideTimer.Elapsed -= hideTimer_Elapsed;
                hideTimer.Stop();
            }
            if (showTimer != null)
            {
                showTimer.Elapsed -= showTimer_Elapsed;
                showTimer.Stop();
            }
        }

        /// <summary>
        /// IsRecycled guards against recycling twice; after Recycle the ImageView must not draw the
        /// bitmap again. GC.Collect then requests a full collection.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
            if (logoBitmap != null && !logoBitmap.IsRecycled)
            {
                logoBitmap.Recycle();
            }

            GC.Collect();
        }

        protected override void FindViews()
        {
            versionInfo = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_versionInfoText);
            versionDate = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_versionInfoDateText);
            copyright = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_copyrightText);
            checkNewVersionRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_checkNewVersionRow);
            userManualRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_userManualRow);
            corporationLogo = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.about_corporationLogo);
            // The options read from the drawable go into LoadScaledBitmap with a 400 by 150
            // target. The result is kept in logoBitmap so it can be recycled.
            BitmapFactory.Options logoOptions = null;
            logoOptions = Methods.BaseImageMethods.GetBitmapOptions(Resources, Resource.Drawable.GarviRo);
            logoBitmap = Methods.BaseImageMethods.LoadScaledBitmap(Resources, Resource.Drawable.GarviRo, logoOptions, 400, 150);
            corporationLogo.SetImageBitmap(logoBitmap);

            contactUsRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_contactUsRow);
            languageRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_languageRow);
            language = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_language);
            agreementRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_agreementRow);
            licenseRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_licenseRow);
            license = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_license);
            warrantyRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_warrantyRow);
            warranty = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.about_warranty);
            diagnosticsRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.about_diagnosticsRow);
        }

        protected override void InitFields()
        {
            // The progress dialog is created once here; checkNewVersionRow_Click shows and
            // dismisses it.
            progress = new ProgressDialogView(this, Resource.String.str_CheckingUpdate);

            // Both timers fire once, because AutoReset is false, 120000 ms (two minutes) after
            // Start. A tap sequence must pass the threshold within that window or its count is
            // cleared.
            hideTimer = new Timer();
            hideTimer.Interval = 120000;
            hideTimer.AutoReset = false;
            hideTimer.Elapsed += hideTimer_Elapsed;

            showTimer = new Timer();
            showTimer.Interval = 120000;
            showTimer.AutoReset = false;
            showTimer.Elapsed += showTimer_Elapsed;
        }

        protected override void InitConfig()
        {
            // The version label joins the application label and a version name derived from
            // pInfo.VersionName. The build date is derived from the same VersionName string.
            PackageInfo pInfo = PackageManager.GetPackageInfo(PackageName, 0);
            ApplicationInfo aInfo = PackageManager.GetApplicationInfo(ApplicationInfo.PackageName, 0);
            versionInfo.Text = PackageManager.GetApplicationLabel(aInfo) + " " + AtomLicenseMethod.GetVersionNameFromPackage(pInfo.VersionName);
            versionDate.Text = AtomLicenseMethod.GetVersionCreatedDateExactlyFromPackage(pInfo.VersionName);
            language.Text = AtomTypeParseMethods.GetLanguageNativeString(Resources, CurrentLanguage.language);

            // Both rows are hidden at startup, so their click handlers fire only if something
            // makes the rows visible again.
            checkNewVersionRow.Visibility = ViewStates.Gone;
            userManualRow.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Trial mode is tested before expiry, so a trial license shows the trial-days text
        /// whatever its date. Otherwise the license shows expired or enabled, judged against
        /// DateTime.Now. The warranty shows expired when it is expired or invalid, and activated
        /// otherwise. Any exception is logged and leaves the labels as they were.
        /// </summary>
        private void ShowLicenseAndWarranty()
        {
            try
            {
                if (license != null)
                {
                    if (LicenseManager.Instance().IsTrialMode)
                    {
                        license.Text = Resources.GetString(Resource.String.str_tryDays);
                    }
                    else if (LicenseManager.Instance().IsExpired(DateTime.Now))
                    {
                        license.Text = Resources.GetString(Resource.String.str_Expired);
                    }
                    else
                    {
                        license.Text = Resources.GetString(Resource.String.str_Enabled);
                    }
                }

                if (warranty != null)
                {

                    if (LicenseManager.Instance().WarrantyIsExpiredOrInvalid(DateTime.Now))
                    {
                        warranty.Text = Resources.GetString(Resource.String.str_Expired);
                    }
                    else
                    {
                        warranty.Text = Resources.GetString(Resource.String.str_ActivatedNew);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }
        protected override void InitViews()
        {
            checkNewVersionRow.Click += checkNewVersionRow_Click;
            userManualRow.Click += userManualRow_Click;
            versionInfo.Click += versionInfo_Click;
            copyright.Click += copyright_Click;

            contactUsRow.Click += contactUsRow_Click;
            languageRow.Click += LanguageRow_Click;
            agreementRow.Click += AgreementRow_Click;
            licenseRow.Click += LicenseRow_Click;
            warrantyRow.Click += WarrantyRow_Click;
            diagnosticsRow.Click += DiagnosticsRow_Click;
        }

        private void DiagnosticsRow_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(DiagnosticsActivity));
                // With SingleTop and ClearTop, a target already in the task has the activities
                // above it removed and receives the intent, instead of a new copy being stacked.
                // The other navigation rows use the same flags.
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        private void checkNewVersionRow_Click(object sender, EventArgs e)
        {
            try
            {
                int versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;

                Upgrade upgrade = new Upgrade(this, versionCode);
                // The continuation runs on the UI synchronization context captured here, so it can
                // dismiss the dialog and show alerts. Since this handler is on that same thread,
                // progress.Show below runs before the continuation can.
                upgrade.CheckNewVersion().ContinueWith(x =>
                {
                    progress.Dismiss();

                    // IsCompleted is also true for faulted and cancelled tasks, so the Status test
                    // is what admits only a successful run. Any other outcome, or a null result,
                    // shows the generic check-update error.
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null)
                        {
                            // Result 0 offers to open the new package, -1 to -3 show alerts and -4
                            // shows a toast that there is no new version. Any other code shows
                            // nothing.
                            if (x.Result.result == 0)
                            {
                                BasePopupMethods.AlertConfirm(this, Resource.String.str_Muppgrade, Resource.String.str_Updating, () =>
                                {
                                    // The package URL is upgrade.Domain + "/app/" +
                                    // AppName.SurveyMobile + ".apk", opened with ActionView so the
                                    // system picks a handler.
                                    Android.Net.Uri uri = Android.Net.Uri.Parse(upgrade.Domain + "/app/" + AppName.SurveyMobile + ".apk");
                                    Intent intent = new Intent(Intent.ActionView, uri);
                                    StartActivity(intent);

                                    return true;
                                });
                            }
                            else if (x.Result.result == -1)
                                BasePopupMethods.AlertOK(this, Resource.String.str_InvalidVersion);
                            else if (x.Result.result == -2)
                                BasePopupMethods.AlertOK(this, Resource.String.str_NoNetToCheckUpdate);
                            else if (x.Result.result == -3)
                                BasePopupMethods.AlertOK(this, Resource.String.str_CheckUpdateError);
                            else if (x.Result.result == -4)
                                BasePopupMethods.ToastShow(this, Resource.String.str_NoNewVersion);
                            return;
                        }
                        else
                            BasePopupMethods.AlertOK(this, Resource.String.str_CheckUpdateError);
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.str_CheckUpdateError);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

                progress.Show();
            }
            catch (Exception ex)
            {
                // An exception from PackageManager or Upgrade arrives here before Show; the
                // IsShowing test dismisses the dialog only when it is actually up.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }

                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        private void userManualRow_Click(object sender, EventArgs e)
        {
            try
            {
                // Upgrade is built here only to read Domain. With the version code, Domain forms
                // the manual URI that opens after the user confirms.
                int versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;
                Upgrade upgrade = new Upgrade(this, versionCode);
                BasePopupMethods.AlertConfirm(this, Resource.String.str_Muppgrade, Resource.String.str_UrlToManual, () =>
                 {
                     Intent intent = new Intent(Intent.ActionView, AppMethods.GetUserManualUri(upgrade.Domain, versionCode));
                     StartActivity(intent);

                     return true;
                 });
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Hidden switch: every tap counts. With threshold N, tap N+1 within the window shows a
        /// toast, sets AtomConst.DebugSwitchOn and reveals the language row. Every later tap
        /// repeats this, because the count is not cleared. The first tap starts hideTimer.
        /// </summary>
        private void versionInfo_Click(object sender, EventArgs e)
        {
            hidePositionReportCount++;
            if (hidePositionReportCount > AtomConst.positionReportThread)
            {
                BasePopupMethods.ToastShow(this, Resource.String.str_HideDataLinkStatus, ToastLength.Short);

                AtomConst.DebugSwitchOn = true;
                languageRow.Visibility = ViewStates.Visible;
            }
            if (hidePositionReportCount == 1)
            {
                hideTimer.Start();
            }

        }

        /// <summary>
        /// Runs on a thread-pool thread two minutes after the first tap. A count that never
        /// exceeded the threshold is reset to 0, so a slow sequence starts over; a count past the
        /// threshold is left as it is.
        /// </summary>
        private void hideTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (isDisposed)
            {
                return;
            }

            if (hidePositionReportCount <= AtomConst.positionReportThread)
            {
                hidePositionReportCount = 0;
            }
        }

        private void copyright_Click(object sender, EventArgs e)
        {
            showPositionReportCount++;
            if (showPositionReportCount > AtomConst.positionReportThread)
            {
                BasePopupMethods.ToastShow(this, Resource.String.str_ShowDataLinkStatus, ToastLength.Short);
                AtomConst.DebugSwitchOn = false;
            }
            if (showPositionReportCount == 1)
            {
                showTimer.Start();
            }
        }

        private void showTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (isDisposed)
            {
                return;
            }

            if (showPositionReportCount <= AtomConst.positionReportThread)
            {
                showPositionReportCount = 0;
            }
        }

        private void contactUsRow_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(ContactUsActivity));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }


        private void LanguageRow_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LanguageActivity));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        private void AgreementRow_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(AgreementActivity));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                // AgreementActivity reads this serialized ActivityNavParam. Passing
                // AboutActivity's type makes it open read-only, with its action bar kept and the
                // back key enabled.
                intent.PutExtra(Utils.ConstValue.NavToKey, JsonConvert.SerializeObject(new Utils.ActivityNavParam() { typeActivity = GetType() }));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        private void LicenseRow_Click(object sender, EventArgs e)
        {
            try
            {
                // A trial license opens LicenseActivity; any other state opens
                // LicenseInfoActivity.
                Type myType = LicenseManager.Instance().IsTrialMode ? typeof(LicenseActivity) : typeof(LicenseInfoActivity);
                Intent intent = new Intent(this, myType);
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }

        private void WarrantyRow_Click(object sender, EventArgs e)
        {
            try
            {
                // A warranty that is expired or invalid at DateTime.Now opens LicenseActivity; a
                // valid one opens WarrantyInfoActivity.
                Type myType = LicenseManager.Instance().WarrantyIsExpiredOrInvalid(DateTime.Now) ? typeof(LicenseActivity) : typeof(WarrantyInfoActivity);
                Intent intent = new Intent(this, myType);
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<AboutActivity>(this).Error(ex.ToString());
            }
        }
    }
}
