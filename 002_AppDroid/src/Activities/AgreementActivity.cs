/*
 * Shows the agreement text read from a stream, in one of two modes chosen by the type carried in
 * the navigation parameter. Opened from AboutActivity, it is read-only: the action bar stays, the
 * check row and both buttons are hidden, and the back key works. From any other screen the action
 * bar is hidden and the back key is swallowed. The user must then tick the check row to reveal
 * Continue, which records agreement for this version and runs the license check, or use Exit,
 * which resets the platform and finishes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using App.Droid.License;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.IO;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Activity(Label = "AgreementActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class AgreementActivity : AtomBaseActivity
    {
        private TextView agreementContext;
        private CheckBox agreementCheck;
        private LinearLayout agreementCheckLayout;
        private Button agreementContinue;
        private Button agreementExit;

        private Utils.ActivityNavParam param;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_agreement);
        }


        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                Methods.AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.str_Agreement), Utils.PlateauService.jobService.ActiveJob ?? null);
            }
        }

        protected override void Initialize()
        {
            // param.typeActivity decides the mode, and FindViews and OnKeyUp read it again. From
            // any screen other than AboutActivity the action bar is hidden.
            param = JsonConvert.DeserializeObject<Utils.ActivityNavParam>(Intent.GetStringExtra(Utils.ConstValue.NavToKey));

            if (param.typeActivity != typeof(AboutActivity) && null != ActionBar)
            {
                ActionBar.Hide();
            }

            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (agreementCheckLayout != null)
            {
                agreementCheckLayout.Click -= agreementCheckLayout_Click;
            }
            if (agreementContinue != null)
            {
                agreementContinue.Click -= continueOp_Click;
            }
        }

        protected override void DestroyObjects()
        {
        }


        /// <summary>
        /// Returns true without adding any items.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        protected override void FindViews()
        {
            agreementContext = Methods.BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.agreement_content);
            agreementCheck = Methods.BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.agreement_check);
            // The box starts unticked and only Exit is visible. Opened from AboutActivity, the
            // check row and both buttons are hidden, leaving only the text.
            agreementCheck.Checked = false;
            agreementCheckLayout = Methods.BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.agreement_check_layout);
            agreementContinue = Methods.BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.agreement_continue);
            agreementExit = Methods.BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.agreement_exit);
            agreementContinue.Visibility = ViewStates.Gone;
            agreementExit.Visibility = ViewStates.Visible;

            if (param.typeActivity == typeof(AboutActivity))
            {
                agreementCheckLayout.Visibility = ViewStates.Gone;
                agreementContinue.Visibility = ViewStates.Gone;
                agreementExit.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            ReadAgreement();
        }

        /// <summary>
        /// Reads the agreement stream in 256-byte chunks until Read returns 0. Each chunk is
        /// decoded as UTF-16 little-endian (Encoding.Unicode) and appended; the stream is then
        /// closed and the full text shown.
        /// </summary>
        private void ReadAgreement()
        {
            String text = String.Empty; ;
            Stream inputRaw = Utils.AppMethods.GetAgreementStream(this);
            int bufferSize = 256;
            byte[] buffer = new byte[bufferSize];
            int readLength = inputRaw.Read(buffer, 0, bufferSize);
            while (readLength > 0)
            {
                text += System.Text.Encoding.Unicode.GetString(buffer, 0, readLength);
                readLength = inputRaw.Read(buffer, 0, bufferSize);
            }
            inputRaw.Close();

            agreementContext.Text = text;
        }

        protected override void InitViews()
        {
            agreementCheckLayout.Click += agreementCheckLayout_Click;
            agreementContinue.Click += continueOp_Click;
            agreementExit.Click += agreementExit_Click;
        }

        /// <summary>
        /// The checked state is tested before it is flipped. After each tap, Continue is visible
        /// exactly when the box is ticked, and Exit exactly when it is not.
        /// </summary>
        private void agreementCheckLayout_Click(object sender, EventArgs e)
        {
            try
            {
                if (agreementCheck.Checked)
                {
                    agreementContinue.Visibility = ViewStates.Gone;
                    agreementExit.Visibility = ViewStates.Visible;
                }
                else
                {
                    agreementContinue.Visibility = ViewStates.Visible;
                    agreementExit.Visibility = ViewStates.Gone;
                }
                agreementCheck.Checked = !agreementCheck.Checked;
            }
            catch (Exception ex)
            {
                Logger<AgreementActivity>(this).Error(ex.ToString());
            }
        }

        private void continueOp_Click(object sender, EventArgs e)
        {
            try
            {
                // Agreement is recorded against the installed version code before the license
                // check runs.
                int versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;
                Utils.PlateauService.agreementService.SetVersionCheck(new AgreementCheckPoco() { Agreed = true, VersionNo = versionCode });

                Methods.AtomLicenseMethod.CheckAppLicense(this);
            }
            catch (Exception ex)
            {
                Logger<AgreementActivity>(this).Error(ex.ToString());
            }
        }

        private void agreementExit_Click(object sender, EventArgs e)
        {
            try
            {
                exit();
            }
            catch (Exception ex)
            {
                Logger<AgreementActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears instrument events and resets the platform before the activity finishes.
        /// </summary>
        private void exit()
        {
            ClearInstrumentEvent();
            Brimeto.Ems.PlatBase.Reset();

            Finish();
        }

        /// <summary>
        /// Outside the About path the back key is consumed, so the user must leave through Continue
        /// or Exit. From About it behaves normally.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                if (param.typeActivity != typeof(AboutActivity))
                {
                    return true;
                }
            }

            return base.OnKeyUp(keyCode, e);
        }
    }
}
