/*
 * Runs one receiver's stop-and-go survey screen. The user starts a session with a chosen logging
 * interval, then logs single points, each for an occupation time counted by a one-second timer,
 * and finally stops the session. Receiver, instrument and antenna service events arrive off the UI
 * thread and are marshalled onto it to refresh the log state, file name, free memory and antenna.
 * SetLogState and SetVisibility switch the form between an idle layout (interval, path, Start) and
 * a running layout (point name and code, occupation time, Start Log). The shared flags
 * isLoggingPoint and isLoggingOfStopAndGo, together with the timer, decide what Stop and Back do.
 * Point settings are read with GetStaticSurveyReport and written back with SetStaticSurveyReport,
 * so they carry over between visits.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. The listed configuration changes are handled by the activity itself, so
    /// rotation, locale or keyboard changes do not destroy and recreate it, and the running timer
    /// and counters stay in this instance.
    /// </summary>
    [Activity(Label = "StopAndGoActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class StopAndGoActivity : AtomBaseActivity
    {
        #region  Declare

        #region Findviews

        /// <summary>
        /// Header row for the position report. Its collapse event shows or hides positionLayout.
        /// </summary>
        private RowCollapseExpand positionRow;

        /// <summary>
        /// Container that InitPositionReport fills with the position report fragment.
        /// </summary>
        private FrameLayout positionLayout;

        /// <summary>
        /// logState shows whether logging is running, plus the survey type. logFile shows the file
        /// name from the latest receiver log update.
        /// </summary>
        private TextView logState, logFile;

        /// <summary>
        /// Filled from the byte count in each log update and cleared on disconnect or when logging
        /// stops.
        /// </summary>
        private DecimalTextView memoryAvailable;

        /// <summary>
        /// Its parent row is hidden when the instrument type is GeodimeterATS.
        /// </summary>
        private ImageButton clearMemory;

        /// <summary>
        /// After each stop, pointName is advanced with NextNameWithNumber so the next point gets a
        /// new name.
        /// </summary>
        private EditText pointName, pointCode;

        /// <summary>
        /// Both the spinner and the adapter are built from LogIntervalItems in FindViews. Spinner
        /// positions match that list's order.
        /// </summary>
        private Spinner logInterval;

        private ArrayAdapter<double> logIntervalAdapter;

        /// <summary>
        /// Sent to StartStopAndGoSurvey as the target directory and stored as the post-processing
        /// directory when the start succeeds.
        /// </summary>
        private TextView path;

        private ImageButton selectPath;

        /// <summary>
        /// Occupation time in seconds. Empty or zero means a point log never stops by itself.
        /// </summary>
        private RangeEditText occupationTime;

        /// <summary>
        /// Shows the seconds counted by the timer for the current point log.
        /// </summary>
        private TextView elapseTime;

        private Button start, stop, startLog;

        #endregion Findviews

        #region Fagment

        /// <summary>
        /// Closing this fragment closes the whole activity.
        /// </summary>
        private PositionReportFragment positionReportFragment;

        #endregion Fagment

        #region Poco

        /// <summary>
        /// If this is null, or its antenna is null, starting a session, starting a point log and
        /// stopping a point log are all refused.
        /// </summary>
        private AntennaPoco antennaPoco;

        /// <summary>
        /// Persisted point settings: name, code, occupation time, interval, log file and antenna
        /// data.
        /// </summary>
        private StaticParamPoco stopAndGoParamPoco;

        #endregion Poco

        #region ProgressView

        /// <summary>
        /// Each dialog is shown after its async receiver call is issued and dismissed in that
        /// call's continuation. All of them are dismissed in DestroyObjects.
        /// </summary>
        private ProgressDialogView progressStart, progressStop, progressStartLog, progressStopLog, progressClear;

        #endregion ProgressView

        #region Field

        /// <summary>
        /// A System.Timers.Timer, so Elapsed fires on a thread-pool thread. Its Enabled flag also
        /// serves as "a point is being logged" in CanExit and StopStopAndGo.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Incremented once per tick and reset to zero by StopLog.
        /// </summary>
        private int elapseTimeCount;

        /// <summary>
        /// Target tick count for the current point. int.MaxValue means it never auto-stops.
        /// </summary>
        private int occupationTimeCount;

        /// <summary>
        /// isLoggingOfStopAndGo selects the confirm dialog and the messages used when stopping.
        /// isLoggingPoint routes the Stop button to StopLog instead of ending the whole session.
        /// </summary>
        private bool isLoggingOfStopAndGo = true, isLoggingPoint;

        /// <summary>
        /// Deserialized from the intent extra. Its typeActivity is the target of every SetResult
        /// call here.
        /// </summary>
        private ActivityNavParam param;

        private PositionInstrumentType instrumentType;

        /// <summary>
        /// Backing field of SelectedLogIntervalItems, which is the interval passed to
        /// StartStopAndGoSurvey.
        /// </summary>
        private double selectedLogIntervalItems;

        #endregion Field

        #endregion Declare

        #region Initial Atom

        /// <summary>
        /// Inflates this screen's layout.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.StopAndGoActivity);
        }

        /// <summary>
        /// instrumentType and param are assigned before base.Initialize runs, and the position
        /// report fragment is created before it too. The folder action is added to the action bar
        /// for every instrument type except GeodimeterATS.
        /// </summary>
        protected override void Initialize()
        {
            instrumentType = PlateauService.utilService.GetInstrumentType();
            param = JsonConvert.DeserializeObject<ActivityNavParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null && instrumentType != PositionInstrumentType.GeodimeterATS)
            {
                actions = new List<CustomViewAction> {
                     new CustomViewAction(Resource.Drawable.ic_folder, OpenFileMamanger)
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.AppbarToolbarReceiverLayout2, actions);
            }
            InitPositionReport();
            base.Initialize();
        }

        /// <summary>
        /// Opens the receiver file list. ClearTop and SingleTop reuse an existing instance on the
        /// back stack instead of stacking a second one.
        /// </summary>
        private void OpenFileMamanger(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(ReceiverFilesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        /// <summary>
        /// Each time the screen returns, it refreshes the title and resumes a session flagged
        /// IsContinueFastStatic. It then calls SetLogState so the layout matches the service's
        /// logging state.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.title_pdu_StopAndGo), PlateauService.jobService.ActiveJob ?? null);
            }

            if (PlateauService.receiverService.IsContinueFastStatic)
            {
                PlateauService.receiverService.ContinueStaticLogSession();
            }
            SetLogState(PlateauService.receiverService.LoggingState.IsLogging, PlateauService.receiverService.LoggingState.SurveyType);
        }

        /// <summary>
        /// Unhooks the service events that InitConfig attached, so the services stop calling into
        /// this activity.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (positionRow != null)
                positionRow.OnCollapseExpand -= PositionRow_OnCollapseExpand;

            if (PlateauService.receiverService != null)
            {
                PlateauService.receiverService.OnLogInfoUpdate -= instrumentService_OnLogInfoUpdate;
                PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            }

            if (PlateauService.antennaService != null)
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;

            if (positionRow != null)
                positionRow.OnCollapseExpand += PositionRow_OnCollapseExpand;

            if (clearMemory != null)
                clearMemory.Click += ClearMemory_Click;

            if (logInterval != null)
                logInterval.ItemSelected += logInterval_ItemSelected;

            if (selectPath != null)
                selectPath.Click += SelectPath_Click;

            if (start != null)
                start.Click += start_Click;

            if (stop != null)
                stop.Click += stop_Click;

            if (startLog != null)
                startLog.Click += StartLog_Click;
        }

        /// <summary>
        /// Dismisses every progress dialog so none outlives the activity window.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progressStart != null)
                progressStart.Dismiss();

            if (progressStop != null)
                progressStop.Dismiss();

            if (progressStartLog != null)
                progressStartLog.Dismiss();

            if (progressStopLog != null)
                progressStopLog.Dismiss();

            if (progressClear != null)
                progressClear.Dismiss();
        }

        #endregion Initial Atom

        #region Events

        /// <summary>
        /// Home is blocked while a point is logging. Otherwise a Canceled result is returned to
        /// typeActivity, if one is set.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    if (!CanExit())
                        return true;

                    if (param.typeActivity != null)
                        SetResult(Result.Canceled, new Intent(this, param.typeActivity));

                    return base.OnOptionsItemSelected(item);
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Back follows the same rule as Home. Any exception is logged, and false is returned,
        /// which reports the key as not handled.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                switch (keyCode)
                {
                    case Keycode.Back:
                        if (!CanExit())
                            return true;

                        if (param.typeActivity != null)
                            SetResult(Result.Canceled, new Intent(this, param.typeActivity));

                        return base.OnKeyUp(keyCode, e);
                    default:
                        return base.OnKeyUp(keyCode, e);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns false and shows an alert while the timer runs, that is, during a point log.
        /// Otherwise returns true.
        /// </summary>
        private bool CanExit()
        {
            if (timer.Enabled)
            {
                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StopAndGo_Exit);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the position report fragment, subscribes to its close event and puts it into the
        /// frame layout with a replace transaction. Nothing happens if the layout is not found.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.framelayout__stopandgo_positionreport);

            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;

                if (!positionReportFragment.IsAdded)
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.framelayout__stopandgo_positionreport, positionReportFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Closing the embedded report closes this activity.
        /// </summary>
        private void PositionReportFragment_OnClose()
        {
            Close();
        }

        /// <summary>
        /// Binds every view, builds the interval spinner and sets the initial visibility for the
        /// idle layout.
        /// </summary>
        protected override void FindViews()
        {
            positionRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.rowCollapseExpand__stopandgo_positionreport);
            positionRow.Text = Resources.GetString(Resource.String.title_pdu_PositionReport);

            logState = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.logstate);
            logFile = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.logfile);

            memoryAvailable = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.decimalTextView__stopandgo_memoryavailable);
            clearMemory = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.imgbtn__stopandgo_cleardisk);

            // The memory row is hidden for this instrument type, as is the folder action in
            // Initialize.
            if (instrumentType == PositionInstrumentType.GeodimeterATS)
            {
                ((View)clearMemory.Parent).Visibility = ViewStates.Gone;
            }

            pointName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.edt__stopandgo_pointname);
            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.edt__stopandgo_pointcode);

            logInterval = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner__stopandgo_loggingint);
            // LogIntervalItems returns a new list on each read. The adapter keeps this one, and
            // later reads line up with it by position only while the instrument series and name
            // stay the same.
            logIntervalAdapter = new ArrayAdapter<double>(this, Resource.Layout.SpinnerItemWithText, LogIntervalItems);
            logIntervalAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem);
            logInterval.Adapter = logIntervalAdapter;
            logInterval.DropDownWidth = AtomConst.DropDownListWidth;

            path = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt__stopandgoleft_path);
            // The path starts at the receiver's download directory. SelectPath_Click can change it
            // later.
            path.Text = PlateauService.receiverService.DownloadDirectory;
            selectPath = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.imgbtn__stopandgoleft_path);

            ((View)path.Parent).Visibility = instrumentType == PositionInstrumentType.GeodimeterATS ? ViewStates.Visible : ViewStates.Gone;

            occupationTime = BaseViewMethods.FindViewById<RangeEditText>(viewList, this, Resource.Id.edt__stopandgoleft_occupationtime);
            // Numeric class only, so the field takes digits that IntParse later reads as whole
            // seconds.
            occupationTime.InputType = InputTypes.ClassNumber;

            elapseTime = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt__stopandgoleft_elapsedtime);
            // The elapsed-time row stays hidden until SetEnableAndVisibility(false) shows it at
            // the start of a point log.
            elapseTime.SetTextColor(Color.Red);
            ((View)elapseTime.Parent).Visibility = ViewStates.Gone;

            // Start begins the session, Stop ends either a point log or the session, and Start Log
            // begins a point log.
            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn__stopandgoleft_startstopandgo);
            stop = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn__stopandgoleft_stopstopandgo);
            startLog = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn__stopandgoleft_startlogging);
        }

        /// <summary>
        /// A 1000 ms interval with AutoReset makes Elapsed fire every second until stopped, so each
        /// tick counts one second of occupation.
        /// </summary>
        protected override void InitFields()
        {
            progressStart = new ProgressDialogView(this, Resource.String.title_pdu_StartStopAndGo);
            progressStop = new ProgressDialogView(this, Resource.String.title_pdu_StopStopAndGo);
            progressStartLog = new ProgressDialogView(this, Resource.String.title_pdu_StartStopAndGo);
            progressStopLog = new ProgressDialogView(this, Resource.String.title_pdu_StopStopAndGo);
            progressClear = new ProgressDialogView(this, Resource.String.msg_pdu_ClearMemory);
            timer = new Timer();
            timer.AutoReset = true;
            timer.Interval = 1000;
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Loads the antenna for the current series, syncs the log state and restores the saved
        /// point fields and interval. It then subscribes to service events. Any exception is
        /// logged, and steps after the failing one are skipped.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                //Antenna
                antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);

                SetLogState(PlateauService.receiverService.LoggingState.IsLogging, PlateauService.receiverService.LoggingState.SurveyType);

                // Reads the report with the false flag. Every SetStaticSurveyReport call here also
                // passes false.
                stopAndGoParamPoco = PlateauService.receiverService.GetStaticSurveyReport(false);
                pointName.Text = stopAndGoParamPoco.ptName;
                BaseViewMethods.SetEditTextCursorEnd(pointName);
                pointCode.Text = stopAndGoParamPoco.ptCode;
                // int.MaxValue stored as the occupation time is shown as an empty field. A stored
                // 30 is shown as "30".
                if (stopAndGoParamPoco.occupationTime == int.MaxValue)
                {
                    occupationTime.RangeText = string.Empty;
                }
                else
                {
                    occupationTime.RangeText = stopAndGoParamPoco.occupationTime.ToString(CultureInfo.InvariantCulture);
                }
                // Goes through the property setter, so the spinner moves to the saved interval.
                // The value is kept only if that position is selected.
                SelectedLogIntervalItems = stopAndGoParamPoco.interval;
                PlateauService.receiverService.OnLogInfoUpdate += instrumentService_OnLogInfoUpdate;
                PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
                PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the cached antenna on the UI thread, creating the holder if there is none, so
        /// later antenna checks see the new settings.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                // After disposal the event is ignored, so no UI work is queued for a closed
                // screen.
                if (isDisposed)
                    return;

                RunOnUiThread(() =>
                {
                    try
                    {
                        if (antennaPoco == null)
                        {
                            antennaPoco = new AntennaPoco();
                        }
                        antennaPoco.antenna = antenna;
                    }
                    catch (Exception ex)
                    {
                        this.Logger().Error(ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only Disconnect is handled. It blanks the log state, file and memory fields, and all
        /// other statuses are ignored.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            if (isDisposed)
                return;

            if (obj == InstrumentStatus.Disconnect)
                RunOnUiThread(() =>
                {
                    if (logState != null)
                    {
                        logState.Text = string.Empty;
                        logFile.Text = string.Empty;
                        memoryAvailable.DecimalText = string.Empty;
                    }
                });
        }

        /// <summary>
        /// Applies a receiver log update on the UI thread. The logging state comes from the
        /// service's LoggingState, not from the update itself.
        /// </summary>
        private void instrumentService_OnLogInfoUpdate(StaticLogInfo obj)
        {
            if (isDisposed)
                return;

            RunOnUiThread(() =>
            {
                try
                {
                    // For example, LoggingTime 0 gives false. A non-zero LoggingTime with the
                    // stop-and-go survey type gives true, which makes Stop end the point log.
                    isLoggingPoint = !obj.LoggingTime.Equals(0) && obj.SurveyType == AtomConst.StopAndGoSurvey;
                    SetLogState(PlateauService.receiverService.LoggingState.IsLogging, obj.SurveyType);

                    logFile.Text = obj.FileName;
                    memoryAvailable.DecimalText = UtilsUnitMethods.ShowSize((long)obj.Bytes);

                    // A new file name is persisted only while Logstate is "Active", so the report
                    // keeps the file of the running log.
                    if (logFile.Text != stopAndGoParamPoco.logFile && obj.Logstate == "Active")
                    {
                        stopAndGoParamPoco.logFile = logFile.Text;
                        PlateauService.receiverService.SetStaticSurveyReport(stopAndGoParamPoco, false);
                    }
                }
                catch (Exception ex)
                {
                    this.Logger().Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// With isLogging true, it shows the running layout and green text, disables Start and
        /// enables Stop. With false, it shows red text, clears the file, memory and elapsed fields,
        /// advances the point name and unlocks the point inputs. The name advances on every call
        /// with false, including the calls from InitConfig and OnResume.
        /// </summary>
        private void SetLogState(bool isLogging, string surveyType)
        {
            SetVisibility(isLogging);
            if (isLogging)
            {
                logState.Text = Resources.GetString(Resource.String.msg_pdu_LogState_StarLogging) + GetLoggingType(surveyType);
                logState.SetTextColor(Color.DarkGreen);

                // Any other survey type, such as static, sets this to false, so stopping skips the
                // confirmation and uses the static messages.
                isLoggingOfStopAndGo = surveyType == AtomConst.StopAndGoSurvey;
                start.Enabled = false;
                stop.Enabled = true;
            }
            else
            {
                logState.Text = Resources.GetString(Resource.String.msg_pdu_LogState_StopLogging);
                logState.SetTextColor(Color.Red);

                start.Enabled = true;
                stop.Enabled = false;

                logFile.Text = string.Empty;
                memoryAvailable.DecimalText = string.Empty;

                elapseTime.Text = string.Empty;
                pointName.Text = pointName.Text.NextNameWithNumber();
                BaseViewMethods.SetEditTextCursorEnd(pointName);
                SetEnableAndVisibility(true);
            }
        }

        /// <summary>
        /// Returns a bracketed survey name to append to the log state text. An unknown type adds
        /// nothing.
        /// </summary>
        private string GetLoggingType(string surveyType)
        {
            if (surveyType == AtomConst.StaticSurvey)
            {
                return " (" + Resources.GetString(Resource.String.title_pdu_StaticSurvey) + ")";
            }
            else if (surveyType == AtomConst.StopAndGoSurvey)
            {
                return " (" + Resources.GetString(Resource.String.title_pdu_StopAndGo) + ")";
            }

            return string.Empty;
        }

        /// <summary>
        /// true shows the point inputs and Start Log. false shows the interval, Start and, only for
        /// GeodimeterATS, the path, matching FindViews.
        /// </summary>
        private void SetVisibility(bool isStart)
        {
            if (isStart)
            {
                ((View)pointName.Parent).Visibility = ViewStates.Visible;
                ((View)pointCode.Parent).Visibility = ViewStates.Visible;
                ((View)occupationTime.Parent).Visibility = ViewStates.Visible;
                ((View)logInterval.Parent).Visibility = ViewStates.Gone;
                ((View)path.Parent).Visibility = ViewStates.Gone;
                start.Visibility = ViewStates.Gone;
                startLog.Visibility = ViewStates.Visible;
            }
            else
            {
                ((View)pointName.Parent).Visibility = ViewStates.Gone;
                ((View)pointCode.Parent).Visibility = ViewStates.Gone;
                ((View)occupationTime.Parent).Visibility = ViewStates.Gone;
                ((View)logInterval.Parent).Visibility = ViewStates.Visible;
                ((View)path.Parent).Visibility = instrumentType == PositionInstrumentType.GeodimeterATS ? ViewStates.Visible : ViewStates.Gone;
                start.Visibility = ViewStates.Visible;
                startLog.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Attaches the click and selection handlers once the views are bound.
        /// </summary>
        protected override void InitViews()
        {
            positionRow.OnCollapseExpand += PositionRow_OnCollapseExpand;
            clearMemory.Click += ClearMemory_Click;
            logInterval.ItemSelected += logInterval_ItemSelected;
            selectPath.Click += SelectPath_Click;
            start.Click += start_Click;
            stop.Click += stop_Click;
            startLog.Click += StartLog_Click;

            positionRow.CollapseVisibility = false;
        }

        /// <summary>
        /// Collapsed (true) hides the report container, and expanded shows it.
        /// </summary>
        private void PositionRow_OnCollapseExpand(bool obj)
        {
            positionLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Asks for confirmation, then deletes all receiver files. The catch covers only the
        /// synchronous part: showing the confirmation, and issuing the call and the dialog once
        /// confirmed.
        /// </summary>
        private void ClearMemory_Click(object sender, EventArgs e)
        {
            try
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.title_common_Message, Resource.String.msg_common_ItemsAndConfigurationWillBeDeleted, () =>
                {
                    PlateauService.receiverService.DeleteAllFiles()
                        .ContinueWith(t =>
                        {
                            progressClear.Dismiss();
                            // A faulted or canceled task gets the same failure alert as a result
                            // that is not a success.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                if (t.Result.IsSuccess())
                                {
                                    BasePopupMethods.ToastShow(this, Resource.String.msg_pdu_ClearMemory_Success);
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_ClearMemory_Failure);
                                }
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_ClearMemory_Failure);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());

                    progressClear.Show();
                    return true;
                });
            }
            catch (Exception ex)
            {
                if (progressClear.IsShowing)
                    progressClear.Dismiss();

                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_ClearMemory_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Takes the interval at the chosen position from a fresh LogIntervalItems list, and only
        /// when the spinner's Tag differs from that position.
        /// </summary>
        private void logInterval_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    SelectedLogIntervalItems = LogIntervalItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens a folder picker rooted at the download directory. The chosen path replaces the
        /// path text, which start_Click later sends to the receiver.
        /// </summary>
        private void SelectPath_Click(object sender, EventArgs e)
        {
            try
            {
                AtomViewMethods.SelectPath(this, PlateauService.receiverService.DownloadDirectory, x => path.Text = x);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Requires an antenna. It derives the antenna height and measure-to, then starts the
        /// session with the selected interval, AtomConst.StaticDuration and the path. On success it
        /// stores the session data in the report and closes the screen with an Ok result.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            try
            {
                if (antennaPoco == null || antennaPoco.antenna == null)
                {
                    BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.msg_saf_CheckAntennaHeight), this.Resources.GetString(Resource.String.title_common_Message), null);
                    return;
                }

                double antennaHeight;
                string measureTo;
                AtomAntennaMethods.GetAntennaHeightAndMesureTo(antennaPoco, instrumentType, out antennaHeight, out measureTo);

                PlateauService.receiverService.StartStopAndGoSurvey(SelectedLogIntervalItems, AtomConst.StaticDuration, antennaHeight, measureTo, path.Text, string.Empty)
                    .ContinueWith(t =>
                    {
                        //Dismiss
                        progressStart.Dismiss();

                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.msg_pdu_Start_Success);
                                // The path becomes the post-processing directory, which
                                // StopHandler later combines with the log file name.
                                PlateauService.utilService.SetPostProcessingDirectory(path.Text);

                                if (stopAndGoParamPoco != null)
                                {
                                    // Written in invariant culture, so the stored start time has
                                    // the same format whatever the device locale.
                                    stopAndGoParamPoco.startTime = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                                    stopAndGoParamPoco.interval = SelectedLogIntervalItems;
                                    stopAndGoParamPoco.antennaModel = antennaPoco.antenna.AntennaModel;
                                    stopAndGoParamPoco.measureMethod = antennaPoco.antenna.MeasureTo;
                                    stopAndGoParamPoco.measureMethodOriginal = antennaPoco.antenna.MeasureMethodOriginal;
                                    stopAndGoParamPoco.antennaHeight = antennaPoco.antenna.AntennaHeight;
                                    PlateauService.receiverService.SetStaticSurveyReport(stopAndGoParamPoco, false);
                                }

                                // The screen is left only after the report is saved, so the caller
                                // sees the new session data.
                                CloseActivity();
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_Start_Failure);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_Start_Failure);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                progressStart.Show();
            }
            catch (Exception ex)
            {
                if (progressStart.IsShowing)
                    progressStart.Dismiss();

                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_Start_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Closes on the UI thread with an Ok result. If typeActivity is null, nothing happens and
        /// the screen stays open.
        /// </summary>
        private void CloseActivity()
        {
            RunOnUiThread(() =>
            {
                if (param.typeActivity != null)
                {
                    SetResult(Result.Ok, new Intent(this, param.typeActivity));
                    Close();
                }
            });
        }

        /// <summary>
        /// While a point is logging, Stop ends only that point. Otherwise it ends the whole
        /// session.
        /// </summary>
        private void stop_Click(object sender, EventArgs e)
        {
            if (isLoggingPoint)
                StopLog();
            else
                StopStopAndGo();
        }

        /// <summary>
        /// Hides the keyboard and refuses while the timer runs. A stop-and-go session needs
        /// confirmation before stopping, and any other survey type stops at once.
        /// </summary>
        private void StopStopAndGo()
        {
            try
            {
                this.HideKeyboard(CurrentFocus);
                if (timer.Enabled)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StopLogging_Saving);
                    return;
                }

                if (isLoggingOfStopAndGo)
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.msg_pdu_Stop_React, Resource.String.msg_common_ItemsAndConfigurationWillBeSaved, () =>
                    {
                        StopHandler();
                        return true;
                    });
                }
                else
                {
                    StopHandler();
                }
            }
            catch (Exception ex)
            {
                if (progressStop.IsShowing)
                    progressStop.Dismiss();

                BasePopupMethods.AlertOK(this, isLoggingOfStopAndGo ? Resource.String.msg_pdu_Stop_Failure : Resource.String.msg_pdu_StopStatic_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the survey. On success it makes the log file visible, switches to the idle layout,
        /// clears the service's IsLogging flag and shows a toast.
        /// </summary>
        private void StopHandler()
        {
            PlateauService.receiverService.StopStopAndGoSurvey()
                .ContinueWith(t =>
                {
                    progressStop.Dismiss();

                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        if (t.Result.IsSuccess())
                        {
                            // For example, post-processing directory "D" and log file "F" give
                            // "D/F". This must run before SetLogState(false), which clears
                            // logFile.Text; in the other order only the directory would be passed.
                            this.FourceFileVisble(new string[] { System.IO.Path.Combine(PlateauService.utilService.GetPostProcessingDirectory(), logFile.Text) });

                            SetLogState(false, isLoggingOfStopAndGo ? AtomConst.StopAndGoSurvey : AtomConst.StaticSurvey);
                            // Clearing the service flag keeps OnResume from switching the screen
                            // back to the running layout.
                            PlateauService.receiverService.LoggingState.IsLogging = false;
                            BasePopupMethods.ToastShow(this, isLoggingOfStopAndGo ? Resource.String.msg_pdu_Stop_Success : Resource.String.msg_pdu_StopStatic_Success);

                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, isLoggingOfStopAndGo ? Resource.String.msg_pdu_Stop_Failure : Resource.String.msg_pdu_StopStatic_Failure);
                        }
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, isLoggingOfStopAndGo ? Resource.String.msg_pdu_Stop_Failure : Resource.String.msg_pdu_StopStatic_Failure);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

            progressStop.Show();
        }
        /// <summary>
        /// Refuses while a point is logging, if the point name is blank, or if there is no antenna.
        /// It then starts a point log. If the receiver returns a non-success result, it restarts a
        /// stop-and-go survey with zeroed parameters and tries the point log once more.
        /// </summary>
        private void StartLog_Click(object sender, EventArgs e)
        {
            try
            {
                if (isLoggingPoint)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_IsLogging);
                    return;
                }

                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, pointName.Text, Resource.String.msg_pdu_CheckPointName))
                    return;

                if (antennaPoco == null || antennaPoco.antenna == null)
                {
                    BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.msg_saf_CheckAntennaHeight), this.Resources.GetString(Resource.String.title_common_Message), null);
                    return;
                }

                // Stop is disabled while the point log starts. It is re-enabled on every failure
                // path, and by the first timer tick once isLoggingPoint is set.
                stop.Enabled = false;
                double antennaHeight;
                string measureTo;
                AtomAntennaMethods.GetAntennaHeightAndMesureTo(antennaPoco, instrumentType, out antennaHeight, out measureTo);

                PlateauService.receiverService.StartStopAndGoSurveyLog(pointName.Text, pointCode.Text, antennaHeight, measureTo, string.Empty, string.Empty)
                    .ContinueWith(t =>
                    {
                        //Dismiss
                        progressStartLog.Dismiss();

                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                StartLogSuccess();
                            }
                            else
                            {
                                // The second log attempt runs after this restart task finishes,
                                // whatever its outcome.
                                PlateauService.receiverService.StartStopAndGoSurvey(0, 0, 0, string.Empty, string.Empty, string.Empty, SurveyType.StopAndGo)
                                    .ContinueWith(x =>
                                    {
                                        PlateauService.receiverService.StartStopAndGoSurveyLog(pointName.Text, pointCode.Text, antennaHeight, measureTo, string.Empty, string.Empty)
                                            .ContinueWith(tt =>
                                            {
                                                if (tt.IsCompleted && tt.Status == TaskStatus.RanToCompletion)
                                                {
                                                    if (tt.Result.IsSuccess())
                                                    {
                                                        StartLogSuccess();
                                                    }
                                                    else
                                                    {
                                                        // A result code of 603 gets its own alert. Every
                                                        // other failure gets the generic start-logging
                                                        // alert.
                                                        if ((int)tt.Result == 603)
                                                        {
                                                            BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_FilenameExisted);
                                                        }
                                                        else
                                                        {
                                                            BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_Failure);
                                                        }

                                                        stop.Enabled = true;
                                                    }
                                                }
                                                else
                                                {
                                                    stop.Enabled = true;
                                                    BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_Failure);
                                                }
                                            }, TaskScheduler.FromCurrentSynchronizationContext());
                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        }
                        else
                        {
                            stop.Enabled = true;
                            BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_Failure);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                progressStartLog.Show();
            }
            catch (Exception ex)
            {
                stop.Enabled = true;
                if (progressStartLog.IsShowing)
                    progressStartLog.Dismiss();

                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StartLogging_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the target tick count. For example, "45" stops the log at the 45th tick, about 45 s
        /// later, while an empty field or "0" gives int.MaxValue, so the log runs until Stop. It
        /// then starts the timer and locks the point inputs.
        /// </summary>
        private void StartLogSuccess()
        {
            BasePopupMethods.ToastShow(this, Resource.String.msg_pdu_StartLogging_Success);

            if (string.IsNullOrWhiteSpace(occupationTime.RangeText) || (!string.IsNullOrWhiteSpace(occupationTime.RangeText) && ValueParseMethods.IntParse(occupationTime.RangeText).Equals(0)))
            {
                occupationTimeCount = int.MaxValue;
            }
            else
            {
                occupationTimeCount = ValueParseMethods.IntParse(occupationTime.RangeText);
            }
            timer.Start();
            SetEnableAndVisibility(false);
        }

        /// <summary>
        /// Runs on a thread-pool thread. The count is incremented there, and the views are updated
        /// and the stop check made on the UI thread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (isDisposed)
                return;

            elapseTimeCount++;
            RunOnUiThread(() =>
            {
                if (isLoggingPoint)
                {
                    // Stop becomes usable again only once a log update has marked a point as
                    // logging.
                    stop.Enabled = true;
                }
                elapseTime.Text = elapseTimeCount.ToString(CultureInfo.InvariantCulture);
                // With a target of 45, tick 45 calls StopLog. With int.MaxValue the count never
                // reaches it.
                if (elapseTimeCount >= occupationTimeCount)
                    StopLog();
            });
        }

        /// <summary>
        /// Stops the timer and zeroes both counters before anything else, so a point log ends even
        /// if a later step fails. It then ends the point log on the receiver with the point name
        /// and code.
        /// </summary>
        private void StopLog()
        {
            try
            {
                timer.Stop();
                elapseTimeCount = 0;
                occupationTimeCount = 0;

                if (antennaPoco == null || antennaPoco.antenna == null)
                {
                    BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.msg_saf_CheckAntennaHeight), this.Resources.GetString(Resource.String.title_common_Message), null);
                    return;
                }

                double antennaHeight;
                string measureTo;
                AtomAntennaMethods.GetAntennaHeightAndMesureTo(antennaPoco, instrumentType, out antennaHeight, out measureTo);

                PlateauService.receiverService.StopStopAndGoSurveyLog(pointName.Text, pointCode.Text, antennaHeight, measureTo, string.Empty, string.Empty)
                    .ContinueWith(t =>
                    {
                        progressStopLog.Dismiss();

                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.msg_pdu_StopLogging_Success);
                            }
                            else
                            {
                                // If the receiver refuses to stop the point, the user is offered
                                // to stop the whole survey. The return skips the reset below, so
                                // the inputs stay locked.
                                BasePopupMethods.AlertConfirm(this, Resource.String.title_common_Message, Resource.String.msg_pdu_StopLogging_StopSurvey, () =>
                                {
                                    StopStopAndGo();
                                    return true;
                                });
                                return;
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StopLogging_Failure);
                            return;
                        }

                        // Runs only after a successful stop. It clears the elapsed time, advances
                        // the point name and unlocks the inputs for the next point.
                        elapseTime.Text = string.Empty;
                        pointName.Text = pointName.Text.NextNameWithNumber();
                        BaseViewMethods.SetEditTextCursorEnd(pointName);
                        SetEnableAndVisibility(true);

                        if (stopAndGoParamPoco != null)
                        {
                            // The saved name is the advanced one, so reopening the screen offers
                            // the next point.
                            stopAndGoParamPoco.ptName = pointName.Text;
                            stopAndGoParamPoco.ptCode = pointCode.Text;
                            // An empty occupation field is saved as int.MaxValue, which InitConfig
                            // turns back into an empty field.
                            if (string.IsNullOrWhiteSpace(occupationTime.RangeText))
                            {
                                stopAndGoParamPoco.occupationTime = int.MaxValue;
                            }
                            else
                            {
                                stopAndGoParamPoco.occupationTime = ValueParseMethods.IntParse(occupationTime.RangeText);
                            }
                            PlateauService.receiverService.SetStaticSurveyReport(stopAndGoParamPoco, false);
                        }

                    }, TaskScheduler.FromCurrentSynchronizationContext());

                progressStopLog.Show();
            }
            catch (Exception ex)
            {
                if (progressStopLog.IsShowing)
                    progressStopLog.Dismiss();

                BasePopupMethods.AlertOK(this, Resource.String.msg_pdu_StopLogging_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// true unlocks the point name, code, occupation time and Start Log, and hides the elapsed
        /// row. false locks them and shows the elapsed row during a point log.
        /// </summary>
        private void SetEnableAndVisibility(bool isEnable)
        {
            pointName.Enabled = isEnable;
            pointCode.Enabled = isEnable;
            occupationTime.Enabled = isEnable;
            startLog.Enabled = isEnable;
            if (isEnable)
            {
                ((View)elapseTime.Parent).Visibility = ViewStates.Gone;
            }
            else
            {
                ((View)elapseTime.Parent).Visibility = ViewStates.Visible;
            }
        }

        #endregion Events

        #region Spinner Item

        /// <summary>
        /// Builds the selectable intervals in seconds for the current series and, for GNSS, the
        /// upper-cased model name. Whole-second values come first and sub-second values after 60,
        /// so each list's positions are fixed. A GNSS model with no name, or an unlisted one, gets
        /// the default list.
        /// </summary>
        public List<double> LogIntervalItems
        {
            get
            {
                string name = PlateauService.instrumentService?.InstrumentProperties?.Name?.ToUpperInvariant();
                InstrumentSeries series = PlateauService.instrumentService.CurrentInstrumentSerie;

                if (series == InstrumentSeries.GNSS)
                {
                    if (name == AppBaseConst.SP60 || name == AppBaseConst.SMAX || name == AppBaseConst.R4S)
                        return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5 };
                    else if (name == AppBaseConst.SP80)
                        return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.05, 0.1, 0.2, 0.5 };
                    else if (name == AppBaseConst.MB2 || name == AppBaseConst.SP20 || name == AppBaseConst.TDC150)
                        return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.5 };
                    else
                        return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5 };
                }
                else if (series == InstrumentSeries.X900 || series == InstrumentSeries.X900Plus)
                    return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.05, 0.1, 0.2, 0.5 };
                else if (series == InstrumentSeries.X900Trio)
                    return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.2, 0.5 };
                else if (series == InstrumentSeries.X900TrioPro)
                    return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.2, 0.5 };
                else
                    return new List<double>() { 1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5 };
            }
        }

        /// <summary>
        /// The getter returns the last interval the spinner accepted. The setter looks up the
        /// value's position with GetConstIndex and stores the value only if SetSpinnerSelection
        /// reports success, otherwise the previous interval stays.
        /// </summary>
        public double SelectedLogIntervalItems
        {
            get { return selectedLogIntervalItems; }
            set { if (logInterval.SetSpinnerSelection(LogIntervalItems.GetConstIndex(value))) selectedLogIntervalItems = value; }
        }

        #endregion Spinner Item
    }
}
