/*
 * Runs the home screen: a grid whose click positions index a six-entry list of actions that open
 * the job, manage, survey, application, tools and about activities. Initialize reads the stored
 * instrument type early, because the grid icon, the battery receiver, handheld calibration and
 * auto-connect all depend on it. It then reopens the last job and, when the instrument series has
 * a driver entry, obtains the Tpsdk licence and sets the series driver; success may lead
 * AutoConnect to open the receiver activity. The licence and driver steps share one progress
 * dialog, which their UI-thread continuations dismiss. Events and broadcast receivers registered
 * here are removed in DestroyEvents. Switching instrument type or changing locale starts this
 * activity again so that initialisation runs afresh.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Adapter;
using App.Droid.CustomViews;
using App.Droid.License;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using System.IO;
using Android.OS;
using BatteryStatus = Android.OS.BatteryStatus;
using DisconnectMode = Brimeto.Ssi.Connection.DisconnectMode;

namespace App.Droid.Activities
{
    [Activity(Label = "MainActivity", Icon = "@drawable/ic_action_atom",  ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
              ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class MainActivity : MainBaseActivity
    {
        /// <summary>
        /// Created in OnCreateOptionsMenu, so it stays null until the options menu exists;
        /// DestroyObjects and exit both check for null before using it.
        /// </summary>
        Utils.InstrumentPanelBase instrumentPanel;
        /// <summary>
        /// Parallel to actionsMain: the click handler uses the clicked position to index
        /// actionsMain, so the grid items must be in the same order as the actions.
        /// </summary>
        List<Utils.GridItem> items;
        /// <summary>
        /// Filled by InitActions in a fixed order that defines which action each grid position
        /// runs, from 0 (ShowJob) to 5 (ShowAbout).
        /// </summary>
        List<Action> actionsMain;
        GridView gridView;
        /// <summary>
        /// Shared by the licence and driver flows: it is shown after their task continuation is
        /// attached and dismissed inside that continuation.
        /// </summary>
        ProgressDialogView progress;
        /// <summary>
        /// Read once in Initialize from utilService; SwitchHandler writes a new value to storage
        /// and restarts the activity instead of changing this field in place.
        /// </summary>
        PositionInstrumentType instrumentType;
        Utils.ActionReceiver changeLocaleReceiver;
        /// <summary>
        /// Registered only for PositionInstrumentType.TSC3, so it stays null for other types and
        /// DestroyEvents then skips unregistering it.
        /// </summary>
        Utils.ActionReceiver powerStatusReceiver;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Builds the instrument panel from the current instrumentType, so Initialize has to
            // set that field before the menu is created for the panel to match the stored type.
            this.instrumentPanel = Methods.AtomActionBarMethods.GetInstrumentPanel(this.instrumentType, this.MenuInflater, menu, this, this.Close, this.decimalSeparator);

            return base.OnCreateOptionsMenu(menu);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Main);
        }

        protected override void Initialize()
        {
            try
            {
                // The subscriptions are made first in the try block; DestroyEvents removes the
                // same two handlers, so both places must stay in step when handlers are added or
                // renamed.
                PlateauService.receiverService.OnDatumRtcmUpdate += this.ReceiverService_OnDatumRtcmChanged;
                PlateauService.receiverService.OnReferenceStationStatusChanged += this.ReceiverService_OnReferenceStationStatusChanged;
                // The type is read before InitializeGrid, InitReceiver, InitHandeldCalibration and
                // the licence steps, all of which branch on it. The instrument service is given
                // the same value so that both agree.
                this.instrumentType = PlateauService.utilService.GetInstrumentType();
                PlateauService.instrumentService.InstrumentType = this.instrumentType;
                if (ActionBar != null)
                {
                    // The home button is enabled only in trial mode, where OnOptionsItemSelected
                    // uses it to open the licence screen.
                    ActionBar.SetHomeButtonEnabled(LicenseManager.Instance().IsTrialMode);
                    ActionBar.SetDisplayHomeAsUpEnabled(false);
                    this.UpdateTitle(this.ActionBar);
                    SetActionBarViews(ActionBar);
                    AppBaseConst.HomeActivity = GetType();
                }

                // Fallback when there is no action bar: HomeActivity is otherwise set from GetType
                // above, and here it is only filled in if nothing has set it yet.
                if (AppBaseConst.HomeActivity == null)
                {
                    AppBaseConst.HomeActivity = typeof(Activities.MainActivity);
                }                

                // Everything from here to the end sits in one try block, so an exception in any
                // step skips all later steps, such as receiver registration and the online licence
                // check, and is only logged.
                InitializeGrid();

                base.Initialize();
                LoadJobLastOpened();

                // With no instrument series that has a driver chosen yet, the user is asked first; the
                // licence and driver set-up is deferred until a series is known.
                if (Array.IndexOf(DriverSeries, GetInstrumentSerie()) < 0)
                {
                    UserSelectInstrumentSeries();
                }
                else
                {
                    InitTpsdkLicense();
                }

                InitReceiver();
                AppMethods.SetLanguage(this, AtomConst.DebugSwitchOn);
                CheckLicenseOnline();
                InitHandeldCalibration();
            }
            catch (Exception e)
            {
                Log.Logger(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Does nothing when there is no action bar or no job service. The subtitle is the trial
        /// text in trial mode and null otherwise, which clears a previously shown trial subtitle.
        /// </summary>
        void UpdateTitle(ActionBar actionBar)
        {
            if (actionBar != null && PlateauService.jobService != null)
            {
                AtomActionBarMethods.SetTitle(actionBar, GetString(Resource.String.menu_main_title), PlateauService.jobService.ActiveJob);
                AtomActionBarMethods.SetSubTitle(actionBar, LicenseManager.Instance().IsTrialMode ? GetString(Resource.String.trial) : null);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Refreshes the title each time the activity returns to the foreground, so the active
            // job and trial state shown stay current after other screens change them.
            UpdateTitle(ActionBar);
        }

        protected override void DestroyEvents()
        {
            // Each removal is guarded by a null check because initialisation can fail partway. For
            // example, gridView stays null if InitializeGrid threw before assigning it, and a
            // receiver stays null if it was never registered.
            if (gridView != null)
            {
                gridView.ItemClick -= gridView_ItemClick;
            }

            if (PlateauService.receiverService != null)
            {
                PlateauService.receiverService.OnDatumRtcmUpdate -= this.ReceiverService_OnDatumRtcmChanged;
                PlateauService.receiverService.OnReferenceStationStatusChanged -= this.ReceiverService_OnReferenceStationStatusChanged;
            }

            if (changeLocaleReceiver != null)
            {
                this.UnregisterReceiver(this.changeLocaleReceiver);
            }

            if (powerStatusReceiver != null)
            {
                this.UnregisterReceiver(this.powerStatusReceiver);
            }
        }

        protected override void DestroyObjects()
        {
            if (instrumentPanel != null)
            {
                // The panel exists only if the options menu was created, hence the null check
                // before disposing.
                this.instrumentPanel.Dispose();
            }

            base.DestroyObjectsHandler();
        }


        void InitializeGrid()
        {
            try
            {
                InitActions();

                InitGridItem();

                // Runs after InitActions and InitGridItem, so the adapter receives the finished
                // item list; any exception in these steps is logged and leaves the grid without a
                // click handler.
                gridView = BaseViewMethods.FindViewById<GridView>(this.viewList, this, Resource.Id.gridView);
                gridView.Adapter = new GridViewAdapter(this, this.items);

                gridView.ItemClick += gridView_ItemClick;
            }
            catch (Exception e)
            {
                Log.Logger(this).Error(e.ToString());
            }
        }

        protected override View GetSwitchParentView()
        {
            return this.gridView;
        }

        protected override void SwitchHandler(PositionInstrumentType instrumentType)
        {
            // A connected instrument in either online state is disconnected before the type
            // changes, and the KeepPowerOn mode leaves the device powered.
            if (PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.Online || PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.OnlineAbnormalState)
            {
                PlateauService.instrumentService.Disconnect(DisconnectMode.KeepPowerOn.ToString());
            }

            PlateauService.utilService.SetInstrumentType(instrumentType);
            PlateauService.instrumentService.InstrumentType = instrumentType;

            // Maps the chosen type to an instrument series: DiggerDCM and TSC3 both use the TSC3
            // series, Slate uses the Slate series, and any other type leaves the current series
            // unchanged. Only TSC3 also turns on auto-connect for the next start.
            if (instrumentType == PositionInstrumentType.DiggerDCM)
            {
                PlateauService.instrumentService.SetInstrumentSerie(InstrumentSeries.TSC3);
            }
            else if (instrumentType == PositionInstrumentType.TSC3)
            {
                PlateauService.instrumentService.SetInstrumentSerie(InstrumentSeries.TSC3);
                AtomConst.autoConnect = true;
            }
            else if (instrumentType == PositionInstrumentType.Slate)
            {
                PlateauService.instrumentService.SetInstrumentSerie(InstrumentSeries.Slate);
            }

            // Starts a fresh copy of this activity with ClearTop and finishes this one, so
            // Initialize runs again and reads the newly stored type.
            Intent stationSettingIntent = new Intent(this, this.GetType());
            stationSettingIntent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(stationSettingIntent);

            this.Finish();
        }

        protected override void FindViews()
        {    
        }

        protected override void InitFields()
        {
            this.progress = new ProgressDialogView(this, Resource.String.valid_waiting, true, false, null);
        }

        protected override void InitConfig()
        {
        }

        protected override void InitViews()
        {
        }

        void InitGridItem()
        {
            this.items = GetGridItem();

            // Index 2 is the third grid item, which matches ShowSurvey in actionsMain, so its icon
            // reflects the optical instrument type. With fewer than three items this throws, and
            // InitializeGrid's catch skips the rest of the grid set-up.
            ChangeOpticalSurveyIcon(this.instrumentType, this.items[2]);
        }

        void InitActions()
        {
            // A new list is built on every call, replacing any earlier one, so the positions
            // always run 0 to 5 in the order added below.
            this.actionsMain = new List<System.Action>();

            this.actionsMain.Add(ShowJob);
            this.actionsMain.Add(ShowManage);
            this.actionsMain.Add(ShowSurvey);
            this.actionsMain.Add(ShowApplication);
            this.actionsMain.Add(ShowTools);
            this.actionsMain.Add(ShowAbout);

            ActionHandler(this.actionsMain);
        }

        void gridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A position outside the list throws, and the exception is caught and logged
                // rather than closing the activity.
                this.actionsMain[e.Position]();
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }


        private void ShowJob()
        {
            Intent jobIntent = new Intent(this, typeof(JobManageActivity));
            // With ClearTop and SingleTop, an existing instance of the target in the task is kept
            // and the activities above it are closed, instead of a new copy being stacked; the
            // other Show methods use the same flags.
            jobIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(jobIntent);
        }

        void ShowManage()
        {
            Intent manageIntent = new Intent(this, typeof(ManageActivity));
            manageIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(manageIntent);
        }

        void ShowSurvey()
        {
            Intent surveyIntent = new Intent(this, typeof(SurveyManageActivity));
            surveyIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(surveyIntent);
        }

        void ShowApplication()
        {
            Intent applicationIntent = new Intent(this, typeof(ApplicationActivity));
            applicationIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(applicationIntent);
        }

        void ShowTools()
        {
            Intent toolsIntent = new Intent(this, typeof(ToolsActivity));
            toolsIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(toolsIntent);
        }

        protected override void ShowAbout()
        {
            Intent aboutIntent = new Intent(this, typeof(AboutActivity));
            aboutIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            this.StartActivity(aboutIntent);
        }

        void LoadJobLastOpened()
        {
            try
            {
                // The last job is opened only if it has a name and job info. Its coordinate system
                // is checked first: a null system, an Id of 0 or a system that can already
                // transform leads straight to the else branch, which opens the job.
                var j = PlateauService.jobService.GetJobLastOpened();
                if (!AtomPocoMethods.IsNullNamePoco(j) && PlateauService.jobService.GetJobInfo(j) != null)
                {
                    var crs = PlateauService.jobService.GetJobInfo(j).CoordSys;
                    if (crs != null && crs.Id != 0 && !PlateauService.coordSysService.CheckCrsCanTransform(crs.Id))
                    {
                        // Customised geo files cannot be downloaded, so if any are missing the
                        // user is told the first missing name and the job is not opened.
                        var missGeoFiles = PlateauService.coordSysService.CustomizedGeoFileLostList(crs.Id);
                        if (missGeoFiles.Count > 0)
                        {
                            BasePopupMethods.AlertOK(this, GetString(Resource.String.needUploadGeoFile).Replace(ConstValue.StringReplaceX, missGeoFiles[0]));
                            return;
                        }

                        var downgeoFiles = PlateauService.coordSysService.GeoFileDowloadListByCrs(crs.Id);
                        if (downgeoFiles.Count > 0)
                        {
                            // The job is opened only after the download completes and the
                            // transformer is rebuilt successfully. If the transformer cannot be
                            // rebuilt, the job stays closed and the title is not updated.
                            AtomMiscMethods.DownloadGeoFiles(this, downgeoFiles, () =>
                            {
                                if (PlateauService.coordSysService.GetCrsInfoById(crs.Id).RecreateTransformer())
                                {
                                    AtomMiscMethods.SetSpatialReferenceWhenLoadJob(PlateauService.jobService.Open(j));
                                    this.UpdateTitle(this.ActionBar);
                                }
                            }, null);
                            // Returns at once because opening happens in the download callback. If
                            // the system cannot transform and both file lists are empty, neither
                            // branch runs and the job is not opened.
                            return;
                        }
                    }
                    else
                    {
                        AtomMiscMethods.SetSpatialReferenceWhenLoadJob(PlateauService.jobService.Open(j));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Logger(this).Error(e.ToString());
            }
        }

        public override bool OnKeyUp(Android.Views.Keycode keyCode, KeyEvent e)
        {
            // Returning true consumes the Back key, so the activity is not closed directly; it
            // closes only through exit when the user confirms the dialog.
            if (keyCode == Keycode.Back)
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.confirm_title, Resource.String.confirm_exit_message, () =>
                {
                    exit();

                    return true;
                });

                return true;
            }

            return base.OnKeyUp(keyCode, e);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Returns true for the home item in every mode, but the licence activity opens
                // only in trial mode, the only mode in which Initialize enables the home button.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (LicenseManager.Instance().IsTrialMode)
                    {
                        Intent logoIntent = new Intent(this, typeof(LicenseActivity));
                        logoIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                        this.StartActivity(logoIntent);
                    }

                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                Log.Logger(this).Error(e.ToString());

                return false;
            }
        }

        void exit()
        {
            // Releases panel events, audio, licence state and platform state before finishing, so
            // the next start begins from a reset state rather than only closing the screen.
            if (this.instrumentPanel != null)
            {
                this.instrumentPanel.ClearEvent();
            }

            AudioMethods.Clean();
            LicenseManager.Instance().Clear();

            PlatBase.Reset();
            this.Finish();
        }

        void CreateTpsdkLicense()
        {
            // The continuation runs on the synchronization context captured here, which is the UI
            // thread when called from Initialize, so it may touch the dialog and popups. A faulted
            // or cancelled task only dismisses the progress dialog and shows no message.
            LicenseManager.Instance().RequestDlAndSetupTpsdkLicense(this.ApplicationContext).ContinueWith(x =>
                                         {
                                             if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                             {
                                                 // Continues to SetDriver only when the request
                                                 // returned true and a licence file now exists.
                                                 // Otherwise the failure alert's OK button calls
                                                 // exit, so the app cannot continue without the
                                                 // licence.
                                                 if (x.Result && LicenseManager.Instance().HasLicenseFile)
                                                 {
                                                     SetDriver();
                                                 }
                                                 else
                                                 {
                                                     if (progress.IsShowing)
                                                     {
                                                         progress.Dismiss();
                                                     }

                                                     BasePopupMethods.AlertOK(this, Resources.GetString(Resource.String.license_failure_message), Resources.GetString(Resource.String.model_verification_fail), () =>
                                                     {
                                                         exit();

                                                         return true;
                                                     });
                                                 }
                                             }
                                             else
                                             {
                                                 if (progress.IsShowing)
                                                 {
                                                     progress.Dismiss();
                                                 }
                                             }
                                         }, TaskScheduler.FromCurrentSynchronizationContext());

            // The dialog is shown after the continuation is attached. Because the continuation is
            // queued to the UI thread, it cannot run before this method returns, so Dismiss comes
            // after Show.
            progress.Show();
        }

        void SetDriver()
        {
            // Uses the series currently set on the instrument service. The progress dialog is
            // dismissed in every outcome, and auto-connect is tried only when the driver task ran
            // to completion and returned true.
            PlateauService.instrumentService.SetInstrumentSeriesDriver(PlateauService.instrumentService.CurrentInstrumentSerie, LicenseConst.TpsdkProductName, LicenseConst.TpsdkProductId).ContinueWith(t =>
             {
                 if (progress.IsShowing)
                 {
                     progress.Dismiss();
                 }

                 if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion && t.Result)
                 {
                     BasePopupMethods.ToastShow(this, Resource.String.license_success_message, ToastLength.Short);
                     AutoConnect();
                 }
                 else
                 {
                     BasePopupMethods.AlertOK(this, Resource.String.license_failure_message);
                 }
             }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        protected override void InitTpsdkLicense()
        {
            try
            {
                // Three outcomes: an existing licence goes straight to SetDriver; a missing
                // licence with a network connection is downloaded by CreateTpsdkLicense; a missing
                // licence without a network connection shows an alert whose OK exits the app.
                if (!LicenseManager.Instance().HasTpSdkLicense(this.ApplicationContext))
                {
                    if (!AtomValidateMethods.IsNetworkConnected(this))
                    {
                        BasePopupMethods.AlertOK(this, Resources.GetString(Resource.String.license_failure_message), Resources.GetString(Resource.String.model_verification_fail), () =>
                        {
                            exit();

                            return true;
                        });

                        return;
                    }

                    CreateTpsdkLicense();
                }
                else
                {
                    SetDriver();
                    // Shown after SetDriver has attached its continuation; that continuation is
                    // queued to the UI thread and so dismisses the dialog only after this Show.
                    progress.Show();
                }
            }
            catch (Exception e)
            {
                Log.Logger(this).Error(e.ToString());
            }
        }


        void AutoConnect()
        {
            // A start that came from the startup path with a TSC3 instrument always auto-connects;
            // otherwise the flag keeps its current value, which SwitchHandler may have set to
            // true.
            if (AtomConst.mainFromStartup && this.instrumentType == PositionInstrumentType.TSC3)
            {
                AtomConst.autoConnect = true;
            }

            if (AtomConst.autoConnect)
            {
                Intent receiverIntent = new Intent(this, typeof(ReceiverActivity));
                receiverIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                this.StartActivity(receiverIntent);
            }
        }

        void InitReceiver()
        {
            // Always registered. The locale handler restarts this activity so that text in the new
            // language is loaded.
            this.changeLocaleReceiver = new Utils.ActionReceiver(this.ClearAllAndReloadMainActivity);
            var filter = new IntentFilter(Intent.ActionLocaleChanged);
            this.RegisterReceiver(this.changeLocaleReceiver, filter);

            // The battery receiver is registered only for TSC3. The same type check in
            // DestroyEvents is replaced by a null check on the receiver.
            if (this.instrumentType == PositionInstrumentType.TSC3)
            {
                this.powerStatusReceiver = new Utils.ActionReceiver(this.SetPowerStatus);
                var intentFilter = new IntentFilter(Intent.ActionBatteryChanged);
                this.RegisterReceiver(this.powerStatusReceiver, intentFilter);

            }
        }

        private void ClearAllAndReloadMainActivity(Context context, Intent intent)
        {
            // Starts this activity with ClearTop but without SingleTop. With the default launch
            // mode, that closes the existing instance and creates a new one, so Initialize runs
            // again.
            Intent stationSettingIntent = new Intent(this, typeof(MainActivity));
            stationSettingIntent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(stationSettingIntent);
        }

        void SetPowerStatus(Context context, Intent intent)
        {
            // A missing extra reads as -1. A status of -1 is neither Charging nor Full, so it is
            // reported as battery power, and a level of -1 becomes the raw percentage.
            var status = intent.GetIntExtra(BatteryManager.ExtraStatus, -1);
            // Full counts as charging, so a full battery on the charger reports AC as its power
            // source.
            var isCharging = status == (int)BatteryStatus.Charging || status == (int)BatteryStatus.Full;
            int level = intent.GetIntExtra(BatteryManager.ExtraLevel, -1);
            intent.GetIntExtra(BatteryManager.ExtraScale, -1);
            var powerStatus = new PowerStatus();
            powerStatus.IsCharging = isCharging;
            powerStatus.PowerPercent = level;
            powerStatus.PowerSource = isCharging ? PowerSourceType.Ac : PowerSourceType.Battery;
            // The state is derived from the raw level; for example, status Discharging with level
            // 40 gives Warning.
            powerStatus.State = this.GetPowerState(status, level).ToString();

            // Every status sent from here is marked as internal, so the instrument service treats
            // the handheld's own battery as the source.
            powerStatus.IsInternalProGnss = true;

            PlateauService.instrumentService.instrumentManager_OnPowerStatusChanged(powerStatus);
        }

        BatteryState GetPowerState(int status, int level)
        {
            // An Unknown status always gives Charging, whatever the level.
            if (status == (int)BatteryStatus.Unknown)
            {
                return BatteryState.Charging;
            }

            // For other statuses: 51 to 100 gives Normal, 16 to 50 gives Warning, and below 15
            // (including -1) gives Low. A level of exactly 15, or above 100, matches none of the
            // ranges and reaches the final return, Charging.
            if (level > 50.0 && level <= 100)
            {
                return BatteryState.Normal;
            }
            if (level > 15.0 && level <= 50)
            {
                return BatteryState.Warning;
            }
            if (level < 15.0)
            {
                return BatteryState.Low;
            }

            return BatteryState.Charging;

        }


        void CheckLicenseOnline()
        {
            // No check is made offline, in trial mode, or when the POPN equals the super key, so
            // those cases never switch to trial from here.
            if (!AtomValidateMethods.IsNetworkConnected(this) || LicenseManager.Instance().IsTrialMode || LicenseManager.Instance().POPN == LicenseConst.SuperKey)
            {
                return;
            }
            // Runs on a background task, so the UI work at the end is posted with RunOnUiThread;
            // any exception inside is logged and discarded.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                                                         {
                                                             try
                                                             {
                                                                 //Refresh POPN data
                                                                 DateTime lastOnlineCheckDate = PlateauService.utilService.GetLicenseOnlineCheckDate();
                                                                 // TimeSpan.Days counts whole days, so the check runs
                                                                 // only once at least 8 full days have passed. For
                                                                 // example, 7 days and 23 hours gives Days equal to 7
                                                                 // and no check.
                                                                 if (DateTime.Now.Subtract(lastOnlineCheckDate).Days > 7)
                                                                 {
                                                                     // The date is saved before the server checks, so a
                                                                     // check that fails or throws still postpones the
                                                                     // next attempt by the same interval.
                                                                     PlateauService.utilService.SetLicenseOnlineCheckDate(DateTime.Now);

                                                                     var changed = false;
                                                                     var combinedVersionNumber = AtomLicenseMethod.GetIdCombinedVersionNumber(this, AtomConst.VersionName);
                                                                     // The licence stays active if either the POPN check
                                                                     // returns OK or, when a warranty file exists, the
                                                                     // warranty check passes.
                                                                     if (LicenseManager.Instance().CheckPopnLicense(LicenseManager.Instance().POPN, combinedVersionNumber) == FPutPopnLicenseServerSrv.ReturnedValue.OK)
                                                                     {
                                                                         changed = true;
                                                                     }
                                                                     if (LicenseManager.Instance().HasWarrantyFile && LicenseManager.Instance().CheckPopnWarranty(LicenseManager.Instance().WarrantyPOPN, combinedVersionNumber))
                                                                     {
                                                                         changed = true;
                                                                     }

                                                                     if (!changed)
                                                                     {
                                                                         RunOnUiThread(() =>
                                                                                  {
                                                                                      //Change License to TrialMode
                                                                                      BasePopupMethods.AlertOK(this, Resource.String.license_not_authority);
                                                                                      AtomLicenseMethod.SwitchToTrialVersion(this);
                                                                                      this.UpdateTitle(this.ActionBar);
                                                                                  });
                                                                     }
                                                                 }
                                                             }
                                                             catch (Exception e)
                                                             {
                                                                 Log.Logger(this).Error(e.ToString());
                                                             }
                                                         });
        }

        void InitHandeldCalibration()
        {
            if (this.instrumentType == PositionInstrumentType.TSC3)
            {
                try
                {
                    // The calibration folder is looked up under external storage, and the first
                    // file whose name equals calibration.xml ignoring case and calibrates
                    // successfully ends the method.
                    var dir = new DirectoryInfo(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, AtomConst.CalibrationFolderName));
                    if (dir != null && dir.Exists)
                    {
                        var fileInfos = dir.GetFileSystemInfos();
                        foreach (var file in fileInfos)
                        {
                            if (file.Name.ToUpperInvariant().Equals("calibration.xml".ToUpperInvariant()))
                            {
                                if (AtomMiscMethods.Calibrate(file.FullName))
                                {
                                    return;
                                }
                            }
                        }
                    }

                    // Reached when the folder is missing, no file matches, or every matching file
                    // fails to calibrate. The generic camera parameters are applied in that case,
                    // and also after an exception.
                    PlateauService.utilService.SetCameraViewParameters(PlateauService.utilService.GetCameraViewGenericParameters());
                }
                catch (Exception e)
                {
                    Log.Logger(this).Error(e.ToString());
                    PlateauService.utilService.SetCameraViewParameters(PlateauService.utilService.GetCameraViewGenericParameters());
                }
            }
        }


        void ReceiverService_OnDatumRtcmChanged(int recreate, string rtdFileName, bool firstRcv, System.Action<bool> actionUpdateRtdFile)
        {
            // All handling is posted to the UI thread because it shows popups and starts an
            // activity.
            this.RunOnUiThread(() =>
            {
                var isBroadcastRtcm = false;
                try
                {
                    // Any failure in this chain, such as having no active job or no coordinate
                    // system, leaves isBroadcastRtcm false and so skips the confirmation branch.
                    isBroadcastRtcm = PlateauService.jobService.GetActiveJob().CoordSys.IsBroadcastRtcm;
                }
                catch (Exception)
                {

                }
                // The first message is always accepted and applied to the datum. Later messages
                // with recreate equal to 2 on a broadcast system ask the user: confirming accepts
                // and applies, while the last callback passes false. Every other message is
                // accepted without a datum update.
                if (firstRcv)
                {
                    actionUpdateRtdFile(true);
                    this.UpdateDatum(rtdFileName);
                }
                else if (recreate == 2 && isBroadcastRtcm)
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.confirm_title, Resource.String.antenna_and_datum_shift_recreation, () =>
                    {
                        actionUpdateRtdFile(true);
                        this.UpdateDatum(rtdFileName);
                        return true;
                    }, null, 0, (o, e) =>
                    {
                        actionUpdateRtdFile(false);
                    });
                }
                else
                {
                    actionUpdateRtdFile(true);
                }

                // Runs right after the dialog is shown, not after the user answers. SingleTop with
                // ClearTop brings this existing instance forward instead of recreating it.
                Intent stationSettingIntent = new Intent(this, typeof(MainActivity));
                stationSettingIntent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                this.StartActivity(stationSettingIntent);
            });
        }

        private void UpdateDatum(string rtdFileName)
        {
            // The datum update uses the job active at the time of the call; success gives a short
            // toast and failure gives an alert that needs OK.
            if (AtomMiscMethods.BroadcastRtcmUpdate(this, PlateauService.jobService.GetActiveJob(), rtdFileName))
            {
                BasePopupMethods.ToastShow(this, Resource.String.rtd_success_upload_message, ToastLength.Short);
            }
            else
            {
                BasePopupMethods.AlertOK(this, Resource.String.rtd_failed_upload_message);
            }
        }

        void ReceiverService_OnReferenceStationStatusChanged(ReferenceStation obj)
        {
            // A station is recorded once per active job: it is added, together with its antenna
            // record, only when the job has no matching station yet. With no active job, nothing
            // is recorded.
            if (PlateauService.jobService.ActiveJob != null &&
                PlateauService.dataEnvironmentService.GetReferenceStation(obj, PlateauService.jobService.ActiveJob) == null)
            {
                PlateauService.dataEnvironmentService.AddReferenceStation(obj, PlateauService.jobService.ActiveJob);
                this.AddBaseAntennaRecord(obj);
            }
        }

        void AddBaseAntennaRecord(ReferenceStation obj)
        {
            // Antenna IDs of 0 or less are skipped. An existing record is looked up by a name
            // built from an empty serial, the antenna ID and the height, and the new record stores
            // those same three values.
            if (obj.AntennaID > 0 && PlateauService.dataEnvironmentService.GetBaseAntennaRecord(ServiceMethod.GetAntennaRecordName(String.Empty, obj.AntennaID.ToInvariantString(), obj.AntennaHeight), PlateauService.jobService.ActiveJob) == null)
            {
                var antennaRecord = new AntennaRecord();
                antennaRecord.ReceiverSerialNumber = String.Empty;
                antennaRecord.AntennaNumber = obj.AntennaID.ToInvariantString();
                antennaRecord.ReducedHeight = obj.AntennaHeight;
                PlateauService.dataEnvironmentService.AddBaseAntennaRecord(antennaRecord, PlateauService.jobService.ActiveJob);
            }
        }
    }
}
