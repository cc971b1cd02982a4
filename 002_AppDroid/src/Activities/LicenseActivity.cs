/*
 * Lets the user activate the app with a license key typed into either the simple-login field or
 * the warranty field, or switch to the trial version from the help link. The overrides set the
 * layout, look up the views, build one progress dialog and wire the handlers, and DestroyEvents
 * detaches the click handlers again. Both key fields share one text-changed handler that rewrites
 * the input into dashed groups and keeps the last formatted text in beforeText. A button click
 * asks for confirmation, then Login or WarrantyLogin checks the key, sends it through
 * LicenseManager with the device and version list, and on success opens MainActivity and finishes
 * this screen.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

using Brimeto.Ems;
using Brimeto.Ems.Cross;

using App.Droid.Methods;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Droid.License;

using System.Collections.Generic;
using Android.Support.V4.View;
using System.Threading.Tasks;
using System.Drawing;
using System.Text.RegularExpressions;


namespace App.Droid.Activities
{
    /// <summary>
    /// Declaring these configuration changes makes Android deliver rotation, keyboard, locale and
    /// layout-direction changes to the running activity instead of recreating it, so typed keys and
    /// beforeText survive them.
    /// </summary>
    [Activity(
        Label = "LicenseActivity",
            Icon = "@drawable/ic_action_atom",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        ConfigurationChanges
            = Android.Content.PM.ConfigChanges.Orientation
            | Android.Content.PM.ConfigChanges.ScreenSize
            | Android.Content.PM.ConfigChanges.KeyboardHidden
            | Android.Content.PM.ConfigChanges.Locale
            | Android.Content.PM.ConfigChanges.LayoutDirection
    )]
    public class LicenseActivity : AtomBaseActivity
    {
        private EditText simpleLoginLicenseKey;
        private Button simpleLogin;
        private EditText warrantyLicenseKey;
        private Button warrantyLogin;
        private TextView help;
        /// <summary>
        /// Built once in InitFields and shared by both requests; each request shows it and its
        /// continuation dismisses it.
        /// </summary>
        private ProgressDialogView progress;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.license);
        }
        protected override void Initialize()
        {
            BaseMethods.SetTitle(
                ActionBar,
                Resources.GetString(Resource.String.app_name),
                ""
            );
            base.Initialize();
        }
		protected override void DestroyEvents()
        {
            // The null checks let this run even when FindViews never assigned the views.
            if (help != null)
            {
                help.Click -= Help_Click;
            }
            if (simpleLogin != null)
            {
                simpleLogin.Click -= simpleLogin_Click;
            }
            if (warrantyLogin != null)
            {
                warrantyLogin.Click -= warranty_Click;
            }
        }

        protected override void DestroyObjects() { }

        /// <summary>
        /// Last text this activity wrote into a key field, starting empty; both fields share it, so
        /// switching fields compares against the other field's last value.
        /// </summary>
        private string beforeText = "";
        /// <summary>
        /// Returns true without adding items, so the action bar shows no menu entries.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        protected override void FindViews()
        {
            simpleLoginLicenseKey = viewList.FindViewById<EditText>(this, Resource.Id.simpleLoginLicenseKey);
            // A visible-password input type keeps the keyboard from suggesting or auto-correcting
            // characters in the key.
            simpleLoginLicenseKey.InputType = Android.Text.InputTypes.TextVariationVisiblePassword;
            simpleLogin = viewList.FindViewById<Button>(this, Resource.Id.simpleLogin);
            warrantyLicenseKey = viewList.FindViewById<EditText>(this, Resource.Id.warrantyLicenseKey);
            warrantyLicenseKey.InputType = Android.Text.InputTypes.TextVariationVisiblePassword;
            warrantyLogin = viewList.FindViewById<Button>(this, Resource.Id.warrantyLogin);
            help = viewList.FindViewById<TextView>(this, Resource.Id.help);
            // Underlining the help text makes it read as a link.
            help.PaintFlags |= PaintFlags.UnderlineText;
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(
                this,
                Resource.String.updating,
                true,
                false,
                null,
                false,
                false,
                (int)100,
                (int)1,
                false
            );

        }

        protected override void InitConfig() { }

        protected override void InitViews()
        {
            // Both key fields use the same formatting handler; the sender tells it which field to
            // rewrite.
            simpleLoginLicenseKey.TextChanged += SimpleLoginLicenseKey_TextChanged;
            simpleLogin.Click += simpleLogin_Click;
            warrantyLicenseKey.TextChanged += SimpleLoginLicenseKey_TextChanged;
            warrantyLogin.Click += warranty_Click;
            help.Click += Help_Click;
        }

        /// <summary>
        /// Two confirmations in a row: accepting the welcome dialog opens a second one, and only
        /// accepting that switches to the trial version and opens MainActivity.
        /// </summary>
        void Help_Click(object sender, System.EventArgs e)
        {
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
                            EnterMainActivity();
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

        /// <summary>
        /// Rewrites the field as uppercase groups of 6, 5, 5 and 8 characters. For example, typing
        /// six characters "ABCDEF" becomes "ABCDEF-", and a full 24-character key becomes
        /// "AAAAAA-BBBBB-CCCCC-DDDDDDDD".
        /// </summary>
        void SimpleLoginLicenseKey_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                string text = e.Text.ToString().ToUpperInvariant();
                // Assigning Text below raises this event again with the formatted text; since that
                // equals beforeText, the nested call returns here instead of looping.
                if (beforeText.Equals(text)) { return; }

                //  游標於第二三四五組末端時可進行刪除
                if (beforeText.Equals(text + "-"))
                {
                    // Backspacing "ABCDEF-" yields "ABCDEF", which plus a dash equals beforeText,
                    // so one more character is dropped and the result is "ABCDE" rather than the
                    // dash coming straight back.
                    text = text.Remove(text.Length - 1);
                }
                //  超過長度則不允許輸入
                else if (text.Length > 27)
                {
                    // 27 is the full key of 24 characters plus three dashes; anything longer is
                    // discarded by restoring the previous text.
                    text = beforeText;
                }

                // 第一步：移除所有橫線
                text = text.Replace("-", "");

                // 第二步：依照格式長度加入橫線
                if (text.Length >= 16) { text = text.Insert(16, "-"); }
                // Dashes go in from the highest position down (16, 11, 6), so each insert leaves
                // the earlier positions of the dash-free text unchanged.
                if (text.Length >= 11) { text = text.Insert(11, "-"); }
                if (text.Length >= 6) { text = text.Insert(6, "-"); }
                // beforeText is updated before Text is assigned so the re-raised event already
                // sees the new value.
                beforeText = text;
                (sender as EditText).Text = text;
                (sender as EditText).SetSelection((sender as EditText).Text.Length);
            }
            catch (System.Exception ex)
            {
                // Failures are only logged; the field keeps whatever text it had.
                var logger = Log.Logger<LicenseActivity>(this);
                logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// True only for a non-blank key that, after trimming, matches four dash-separated groups
        /// of 6, 5, 5 and 8 characters, the same layout the text handler produces.
        /// </summary>
        private Boolean CheckPopnKey(String key)
        {
            String pattern = @"^[0-9|A-Z]{6}-[0-9|A-Z]{5}-[0-9|A-Z]{5}-[0-9|A-Z]{8}$";
            if (String.IsNullOrWhiteSpace(key))
            {
                return false;
            }
            else
            {
                return new Regex(pattern).IsMatch(key.Trim());
            }
        }

        /// <summary>
        /// Hides the keyboard and asks for confirmation; the key is read and sent only when the
        /// user accepts.
        /// </summary>
        void simpleLogin_Click(object sender, System.EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, this.CurrentFocus);
                BasePopupMethods.AlertConfirm(
                    this,
                    Resource.String.AlertTitleInformation,
                    Resource.String.sslg,
                    () => {
                        Login();
                        return true;
                    },
                    null,
                    0
                );
            }
            catch (System.Exception ex)
            {
                var logger = Log.Logger<LicenseActivity>(this);
                logger.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// A well-formed key goes to the server. Otherwise it is compared with
        /// LicenseConst.SuperKey, which creates a local license with no network call. Any other
        /// text shows the wrong-key alert.
        /// </summary>
        void Login()
        {
            try
            {
                string key = simpleLoginLicenseKey.Text.Trim();
                // Fetched before the key check because both the server request and the
                // super-license path need it.
                List<string> idCombinedVersionNumber = AtomLicenseMethod.GetIdCombinedVersionNumber(this, AtomConst.VersionName);

                if (CheckPopnKey(key))
                {
                    // Without a connection only an alert is shown, and no request is made.
                    if (!AtomValidateMethods.IsNetworkConnected(this))
                    {
                        BasePopupMethods.AlertOK(
                            this,
                            Resource.String.no_internet_connection
                        );
                    }
                    else
                    {
                        // The continuation runs on the UI synchronization context captured here,
                        // so it may dismiss the dialog, show alerts and start MainActivity
                        // directly.
                        LicenseManager.Instance().RequestSetupPOPNLicense(key, idCombinedVersionNumber)
                            .ContinueWith(x => {
                                if (progress != null)
                                {
                                    if (progress.IsShowing)
                                    {
                                        progress.Dismiss();
                                    }
                                }

                                // A faulted or cancelled request gets the generic failure alert. A
                                // completed request shows its status as an alert, or as a toast
                                // before entering MainActivity when the status is Ok.
                                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                {
                                    if (x.Result != RetLicenseStatus.Ok)
                                    {
                                        BasePopupMethods.AlertOK(
                                            this,
                                            AtomTypeParseMethods.GetErrorMsgByRetLicenseStatus(x.Result)
                                        );
                                    }
                                    else
                                    {
                                        BasePopupMethods.ToastShow(
                                            this,
                                            AtomTypeParseMethods.GetErrorMsgByRetLicenseStatus(x.Result),
                                            ToastLength.Short
                                        );
                                        EnterMainActivity();
                                    }
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(
                                        this,
                                        Resource.String.failed_to_request_license
                                    );
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        // Shown after the continuation is attached; the continuation dismisses it
                        // whatever the outcome.
                        progress.Show();
                    }
                }
                else
                {
                    // Reached for any key that fails the format check, including an empty one.
                    if (key == LicenseConst.SuperKey)
                    {
                        LicenseManager.Instance().CreateDevicesSuperLicense(key, idCombinedVersionNumber);
                        EnterMainActivity();
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.license_coppied_wrong);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger<LicenseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same confirmation flow as simpleLogin_Click, but it reads the warranty field and calls
        /// WarrantyLogin.
        /// </summary>
        void warranty_Click(object sender, System.EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, this.CurrentFocus);
                BasePopupMethods.AlertConfirm(
                    this,
                    Resource.String.AlertTitleInformation,
                    Resource.String.sslg,
                    () => {
                        WarrantyLogin();
                        return true;
                    },
                    null,
                    0
                );
            }
            catch (System.Exception ex)
            {
                var logger = Log.Logger<LicenseActivity>(this);
                logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Follows Login step for step, except that it reads the warranty field and asks
        /// LicenseManager for a warranty setup instead of a license setup.
        /// </summary>
        void WarrantyLogin()
        {
            try
            {
                string key = warrantyLicenseKey.Text.Trim();
                List<string> idCombinedVersionNumber = AtomLicenseMethod.GetIdCombinedVersionNumber(this, AtomConst.VersionName);

                if (CheckPopnKey(key))
                {
                    if (!AtomValidateMethods.IsNetworkConnected(this))
                    {
                        BasePopupMethods.AlertOK(
                            this,
                            Resource.String.no_internet_connection
                        );
                    }
                    else
                    {
                        LicenseManager.Instance().RequestSetupPOPNWarranty(key, idCombinedVersionNumber)
                            .ContinueWith(x => {
                                // Unlike Login, this dereferences progress without a null check,
                                // so it relies on InitFields having created it.
                                if (progress.IsShowing)
                                {
                                    progress.Dismiss();
                                }

                                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                {
                                    if (x.Result != RetLicenseStatus.Ok)
                                    {
                                        BasePopupMethods.AlertOK(
                                            this,
                                            AtomTypeParseMethods.GetErrorMsgByRetLicenseStatus(x.Result)
                                        );
                                    }
                                    else
                                    {
                                        BasePopupMethods.ToastShow(
                                            this,
                                            AtomTypeParseMethods.GetErrorMsgByRetLicenseStatus(x.Result),
                                            ToastLength.Short
                                        );
                                        EnterMainActivity();
                                    }
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(
                                        this,
                                        Resource.String.failed_to_request_license
                                    );
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        progress.Show();
                    }
                }
                else
                {
                    if (key == LicenseConst.SuperKey)
                    {
                        LicenseManager.Instance().CreateDevicesSuperLicense(key, idCombinedVersionNumber);
                        EnterMainActivity();
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.license_coppied_wrong);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger<LicenseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// ClearTop removes activities above an existing MainActivity, and Finish drops this screen
        /// so Back does not return to it.
        /// </summary>
        private void EnterMainActivity()
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);

            Finish();
        }
    }
}
