/*
 * Runs the static-logging screen for a connected receiver or total station. The user enters a
 * point name and code and picks a log interval, then starts or stops a static survey through
 * PlateauService.receiverService. Receiver, instrument and antenna events keep the log state, file
 * name, memory, elapsed time and baseline length current. InitConfig subscribes to those events
 * and fills the inputs from views located in FindViews; DestroyEvents and DestroyObjects remove
 * the subscriptions and dismiss the progress dialogs. The fields staticParamPoco, antennaPoco and
 * isLoggingOfStatic carry state between the handlers, the start and stop flows, and the saved
 * survey report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;

using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// Fixed to portrait, and it declares orientation, layout, keyboard and screen-size changes as
    /// handled by the activity itself, so Android does not recreate it and the subscribed handlers
    /// and dialogs survive those changes.
    /// </summary>
    [Activity(Label = "StaticActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
       ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation
       | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.SmallestScreenSize)]
    public class StaticActivity : AtomBaseActivity
    {
        #region View Objects

        private RowCollapseExpand positionRow;
        private FrameLayout positionLayout;
        private TextView logState;
        private TextView logFile;
        private DecimalTextView memoryAvailable;
        private ImageButton clearMemory;
        private EditText pointName;
        private EditText pointCode;
        private EditText logDuration;
        private Spinner logInterval;
        private TextView path;
        private ImageButton selectPath;

        private Button start;
        private Button stop;

        private ArrayAdapter<double> logIntervalAdapter;

        #endregion

        #region Fragments

        /// <summary>
        /// Hosted in frameLayout_Main_Static_PositionReport; its OnClose closes this activity.
        /// </summary>
        private PositionReportFragment positionReportFragment;

        #endregion

        /// <summary>
        /// Last saved static survey report. It is read in InitConfig, updated after a successful
        /// start, and updated again when the log file name changes.
        /// </summary>
        private StaticParamPoco staticParamPoco;
        /// <summary>
        /// Antenna settings for the current instrument series. start_Click refuses to start while
        /// this or its antenna is null.
        /// </summary>
        private AntennaPoco antennaPoco;
        /// <summary>
        /// Read once in Initialize. Total stations get the path row, no cloud action and no
        /// clear-memory button.
        /// </summary>
        private PositionInstrumentType instrumentType;
        /// <summary>
        /// True when the active logging is a static survey rather than stop-and-go. It picks the
        /// stop messages and decides whether stopping needs confirmation. It starts as true, so the
        /// stop flow assumes static until SetLogState reports otherwise.
        /// </summary>
        private bool isLoggingOfStatic = true;

        private ProgressDialogView progressStart;
        private ProgressDialogView progressStop;
        private ProgressDialogView progressClear;
        private TextView baseLineLength;
        private TextView elapseTime;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.tab_Main_Static);
        }

        protected override void Initialize()
        {
            // The type is read before base.Initialize so the action bar branch here and the view
            // setup both see the current instrument.
            instrumentType = PlateauService.utilService.GetInstrumentType();

            // The file manager action is added only for non total stations and only when an action
            // bar exists.
            if (ActionBar != null && instrumentType != PositionInstrumentType.Total_Station)
            {
                actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Drawable.ic_cloud_circle, OpenFileMamanger)
                };
                actionViewList = this.setActionBarCustomView(ActionBar, Resource.Layout.actionbar_custom, actions);
            }

            InitPositionReport();
            base.Initialize();
        }

        /// <summary>
        /// Opens the received-files screen. SingleTop and ClearTop reuse an existing instance of
        /// that screen instead of stacking a new one.
        /// </summary>
        private void OpenFileMamanger(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(ReceiverFilesActivity));
            intent.SetFlags(
                ActivityFlags.SingleTop | ActivityFlags.ClearTop | ActivityFlags.NewTask);
            StartActivity(intent);
        }

        /// <summary>
        /// Re-reads the receiver's logging state on every resume, so the buttons and status text
        /// match logging that started or stopped while the screen was hidden.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                ActionBar.SetTitle(Resources.GetString(Resource.String.title_job),
                    PlateauService.jobService.ActiveJob);
            }

            SetLogState(PlateauService.receiverService.LoggingState.IsLogging,
                PlateauService.receiverService.LoggingState.SurveyType);
        }

        /// <summary>
        /// Removes the receiver and instrument handlers added in InitConfig. The antenna handler is
        /// removed in DestroyObjects.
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
        }

        /// <summary>
        /// Dismisses any progress dialog still showing, then removes the antenna handler added in
        /// InitConfig.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progressStart != null)
            {
                progressStart.Dismiss();
            }

            if (progressStop != null)
            {
                progressStop.Dismiss();
            }

            if (progressClear != null)
            {
                progressClear.Dismiss();
            }

            if (PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }
        }

        /// <summary>
        /// Creates a new PositionReportFragment and puts it into the frame layout with Replace,
        /// which swaps out any fragment already there. Nothing is created if the layout is not
        /// found.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.frameLayout_Main_Static_PositionReport);

            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;

                if (!positionReportFragment.IsAdded)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.frameLayout_Main_Static_PositionReport, positionReportFragment);
                    ft.Commit();
                }
            }
        }

        private void PositionReportFragment_OnClose()
        {
            Close();
        }

        /// <summary>
        /// Looks up every view and sets the layout's starting visibility. The log-duration row is
        /// always hidden. The path row is shown only for total stations, where it starts with the
        /// receiver's download directory. The elapsed-time and baseline rows stay hidden until
        /// SetLogState sees a static survey.
        /// </summary>
        protected override void FindViews()
        {
            positionRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.rowCollapseExpand_Main_Static_Position);
            positionRow.Text = Resources.GetString(Resource.String.msg_position);
            logState = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.textView_Main_Static_LogLiState);
            logFile = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.textView_Main_Static_LogLiFile);
            memoryAvailable = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.textView_Main_Static_MemoryAvailable);
            clearMemory = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.imageButton_Main_Static_ClearMemory);

            if (instrumentType == PositionInstrumentType.Total_Station)
            {
                ((View)clearMemory.Parent).Visibility = Android.Views.ViewStates.Gone;
            }

            pointName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.editText_Main_Static_PointName);
            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.editText_Main_Static_Code);
            logDuration = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.editText_Main_Static_LogDuration);
            ((View)logDuration.Parent).Visibility = Android.Views.ViewStates.Gone;
            logInterval = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner_Main_Static_LogInterval);
            // Interval items come from LogIntervalItems, so the spinner lists the rates for the
            // instrument connected at this moment.
            logIntervalAdapter = new ArrayAdapter<double>(this, Resource.Layout.support_simple_spinner_item, LogIntervalItems);
            logIntervalAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            logInterval.Adapter = logIntervalAdapter;
            logInterval.DropDownWidth = AtomConst.DropDownListWidth;
            path = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.textView_Main_Sattic_Path);
            path.Text = instrumentType == PositionInstrumentType.Total_Station ? PlateauService.receiverService.DownloadDirectory : string.Empty;
            selectPath = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.imageButton_Main_Sattic_SelectPath);
            ((View)path.Parent).Visibility = instrumentType == PositionInstrumentType.Total_Station ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.button_Main_Static_Record_Start);
            stop = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.button_Main_Static_Record_Stop);
            elapseTime = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.textView_Main_Static_ElapseTime);
            ((View)elapseTime.Parent).Visibility = Android.Views.ViewStates.Gone;
            baseLineLength = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.textView_Main_Static_LineLong);
            ((View)baseLineLength.Parent).Visibility = Android.Views.ViewStates.Gone;
        }

        protected override void InitFields()
        {
            progressStart = new ProgressDialogView(this, Resource.String.msg_start);
            progressStop = new ProgressDialogView(this, Resource.String.msg_stop);
            progressClear = new ProgressDialogView(this, Resource.String.msg_clearing_memory);
        }

        /// <summary>
        /// Needs the views from FindViews, because it writes into pointName, pointCode and the
        /// spinner. Handlers are attached only after the report is loaded; an exception anywhere in
        /// the block is logged and skips the rest, including the subscriptions.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);

                SetLogState(PlateauService.receiverService.LoggingState.IsLogging,
                    PlateauService.receiverService.LoggingState.SurveyType);

                // The report also gives the saved interval. Assigning it to
                // SelectedLogIntervalItems moves the spinner to that value.
                staticParamPoco = PlateauService.receiverService.GetStaticSurveyReport(true);

                pointName.Text = staticParamPoco.ptName;
                pointCode.Text = staticParamPoco.ptCode;

                SelectedLogIntervalItems = staticParamPoco.interval;

                PlateauService.receiverService.OnLogInfoUpdate += instrumentService_OnLogInfoUpdate;

                PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;

                PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
            }
            catch (Exception ex)
            {
                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Can be raised off the UI thread, so the new antenna is stored through RunOnUiThread. An
        /// AntennaPoco is created when none exists yet, so a later start sees the latest antenna.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                RunOnUiThread(new Action(() =>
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
                        Logger<StaticActivity>(this).Error(ex.ToString());
                    }

                }));
            }
            catch (Exception ex)
            {
                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only a disconnect is handled. It blanks every log field on the UI thread; the logState
        /// null check skips this when the views were never found.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            if (isDisposed)
            {
                return;
            }

            if (obj == InstrumentStatus.DisConnected)
            {
                RunOnUiThread(new Action(() =>
                {
                    if (logState != null)
                    {
                        logState.Text = string.Empty;
                        logFile.Text = string.Empty;
                        memoryAvailable.DecimalText = string.Empty;
                        baseLineLength.Text = string.Empty;
                        elapseTime.Text = string.Empty;
                    }
                }));
            }
        }

        /// <summary>
        /// Called for each log info update; the work runs on the UI thread. The state text uses the
        /// receiver's current IsLogging flag together with the survey type from the update.
        /// </summary>
        private void instrumentService_OnLogInfoUpdate(StaticLogInfo obj)
        {
            if (isDisposed)
            {
                return;
            }

            RunOnUiThread(new Action(() =>
            {
                try
                {
                    SetLogState(PlateauService.receiverService.LoggingState.IsLogging, obj.SurveyType);

                    logFile.Text = obj.FileName;
                    // Bytes is cast to long and formatted by UtilsUnitMethods.ShowSize for the
                    // memory field.
                    memoryAvailable.DecimalText = UtilsUnitMethods.ShowSize((long)obj.Bytes);

                    // Saves the report only when the receiver shows a file name different from the
                    // one stored and the log state string is "Active". Repeated updates for the
                    // same file therefore write the report once.
                    if (logFile.Text != staticParamPoco.logFile && obj.Logstate == "Active")
                    {
                        staticParamPoco.logFile = logFile.Text;
                        PlateauService.receiverService.SetStaticSurveyReport(staticParamPoco, true);
                    }

                    // The baseline value is divided by 1000 before display. For example, 2500
                    // becomes 2.5 and is shown as "2.5"; 12345 becomes 12.345 and is shown as
                    // "12.3" with one decimal in invariant culture.
                    double distance = obj.BaseLineLength / 1000;

                    // Elapsed time and baseline stay blank until LoggingTime is positive. The
                    // baseline also stays blank when the divided distance is negative.
                    elapseTime.Text = obj.LoggingTime > 0 ? obj.LoggingTime.ToString() : string.Empty;
                    baseLineLength.Text = obj.LoggingTime > 0 && distance >= 0 ? distance.ToString("F1", CultureInfo.InvariantCulture) : string.Empty;
                }
                catch (Exception ex)
                {
                    Logger<StaticActivity>(this).Error(ex.ToString());
                }
            }));
        }

        /// <summary>
        /// The single place that maps logging state to the UI. While logging, Start is disabled,
        /// Stop is enabled and the input rows are locked. When not logging, the opposite holds and
        /// the file and memory fields are cleared. The elapsed-time and baseline rows are shown
        /// only while a static survey is logging.
        /// </summary>
        private void SetLogState(bool isLogging, string surveyType)
        {
            if (isLogging)
            {
                logState.Text = Resources.GetString(Resource.String.msg_logging)
                    + GetLoggingType(surveyType);
                logState.SetTextColor(Color.DarkGreen);

                // Recorded here so stop_Click and StopHandler know whether the running survey is
                // static or stop-and-go.
                isLoggingOfStatic = (surveyType == AtomConst.StaticSurvey);

                start.Enabled = false;
                stop.Enabled = true;
                EnalbeParameters(false);

                if (isLoggingOfStatic)
                {
                    SetVisibilityDataForObservationTimer(true);
                }
                else
                {
                    SetVisibilityDataForObservationTimer(false);
                }
            }
            else
            {
                logState.Text = Resources.GetString(Resource.String.msg_not_logging);
                logState.SetTextColor(Color.Red);

                start.Enabled = true;
                stop.Enabled = false;
                EnalbeParameters(true);

                logFile.Text = string.Empty;
                memoryAvailable.DecimalText = string.Empty;

                SetVisibilityDataForObservationTimer(false);
            }
        }

        /// <summary>
        /// Toggles editing on the parent rows of each input. The hidden log-duration row is
        /// included as well.
        /// </summary>
        private void EnalbeParameters(bool enable)
        {
            BaseViewMethods.SetViewGroupEditable((ViewGroup)pointName.Parent, enable);
            BaseViewMethods.SetViewGroupEditable((ViewGroup)pointCode.Parent, enable);
            BaseViewMethods.SetViewGroupEditable((ViewGroup)logDuration.Parent, enable);
            BaseViewMethods.SetViewGroupEditable((ViewGroup)logInterval.Parent, enable);
            BaseViewMethods.SetViewGroupEditable((ViewGroup)path.Parent, enable);
        }

        /// <summary>
        /// Adds a bracketed static or stop-and-go label after the logging text. Any other survey
        /// type adds nothing.
        /// </summary>
        private string GetLoggingType(string surveyType)
        {
            if (surveyType == AtomConst.StaticSurvey)
            {
                return " (" + Resources.GetString(Resource.String.lt_static) + ")";
            }
            else if (surveyType == AtomConst.StopAndGoSurvey)
            {
                return " (" + Resources.GetString(Resource.String.lt_stop_and_go) + ")";
            }

            return string.Empty;
        }

        /// <summary>
        /// Connects the button, spinner and row handlers. The position row starts with
        /// CollapseVisibility false.
        /// </summary>
        protected override void InitViews()
        {
            positionRow.OnCollapseExpand += PositionRow_OnCollapseExpand;
            clearMemory.Click += ClearMemory_Click;
            logInterval.ItemSelected += logInterval_ItemSelected;
            selectPath.Click += SelectPath_Click;
            start.Click += start_Click;
            stop.Click += stop_Click;

            positionRow.CollapseVisibility = false;
        }

        /// <summary>
        /// A true argument hides the position report frame; false shows it.
        /// </summary>
        private void PositionRow_OnCollapseExpand(bool obj)
        {
            positionLayout.Visibility = obj ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
        }

        /// <summary>
        /// Asks for confirmation, then deletes all receiver files. The continuation is attached
        /// before the progress dialog is shown and runs on the UI synchronization context, where it
        /// dismisses the dialog and shows a toast or an alert. A faulted or cancelled task is
        /// treated as a failure, the same as a result that is not IsSuccess.
        /// </summary>
        private void ClearMemory_Click(object sender, EventArgs e)
        {
            try
            {
                this.AlertConfirm(Resource.String.msg_warning, Resource.String.msg_clear_memory_confirm, () =>
                {
                        PlateauService.receiverService.DeleteAllFiles().ContinueWith(t =>
                        {
                            progressClear.Dismiss();

                            if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            {
                                if (t.Result.IsSuccess())
                                {
                                    this.ToastShow(Resource.String.msg_clear_memory_success, ToastLength.Short);
                                }
                                else
                                {
                                    this.AlertOK(Resource.String.msg_clear_memory_fail);
                                }
                            }
                            else
                            {
                                this.AlertOK(Resource.String.msg_clear_memory_fail);
                            }

                        }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

                        progressClear.Show();

                    // Returning true from the confirm callback accepts the confirmation.
                    return true;
                });
            }
            catch (Exception ex)
            {
                if (progressClear.IsShowing)
                {
                    progressClear.Dismiss();
                }

                this.AlertOK(Resource.String.msg_clear_memory_fail);

                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// A new selection is applied through SelectedLogIntervalItems only when the spinner's Tag
        /// differs from the chosen position. For example, picking position 7 in the default list
        /// passes 0.1 to the setter.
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
                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens a folder picker starting at the receiver's download directory and writes the
        /// chosen folder into the path row. That path is later passed to StartStaticSurvey.
        /// </summary>
        private void SelectPath_Click(object sender, EventArgs e)
        {
            try
            {
                AtomViewMethods.SelectPath(this, PlateauService.receiverService.DownloadDirectory, (x) => path.Text = x);
            }
            catch (Exception ex)
            {
                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops early when the point name is empty or only spaces, or when no antenna data has
        /// been loaded. The antenna height and measure-to value come from AtomAntennaMethods for
        /// the current instrument type.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);

                if (this.IsInputEmptyOrOnlySpacePopup(pointName.Text, Resource.String.msg_pt_name))
                {
                    return;
                }

                if (antennaPoco == null || antennaPoco.antenna == null)
                {
                    this.AlertOK(Resources.GetString(Resource.String.msg_antenna_data_invalid),
                        Resources.GetString(Resource.String.msg_warning));

                    return;
                }

                double antennaHeight;
                string mesureTo;

                AtomAntennaMethods.GetAntennaHeightAndMesureTo(antennaPoco, instrumentType, out antennaHeight, out mesureTo);

                // Starts raw-data logging with the selected interval, the fixed
                // AtomConst.StaticDuration and the path text. The progress dialog is shown after
                // the continuation is attached; the continuation then dismisses it on the UI
                // thread.
                PlateauService.receiverService.StartStaticSurvey(pointName.Text, pointCode.Text,
                     SelectedLogIntervalItems, AtomConst.StaticDuration, antennaHeight, mesureTo,
                    path.Text, string.Empty, SurveyType.StaticRawData).ContinueWith((t) =>
                    {
                        progressStart.Dismiss();

                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                this.ToastShow(Resource.String.msg_start_raw_data_success, ToastLength.Short);

                                // Only on success: the chosen path becomes the post-processing
                                // directory. StopHandler later combines that directory with the
                                // log file name.
                                PlateauService.utilService.SetPostProcessingDirectory(path.Text);

                                if (staticParamPoco != null)
                                {
                                    staticParamPoco.ptName = pointName.Text;
                                    staticParamPoco.ptCode = pointCode.Text;
                                    // The start time is stored in UTC with invariant culture, so
                                    // the saved text does not depend on the device locale. The
                                    // antenna fields are copied from antennaPoco, which was
                                    // checked non-null above.
                                    staticParamPoco.startTime = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                                    staticParamPoco.interval = SelectedLogIntervalItems;
                                    staticParamPoco.antennaModel = antennaPoco.antenna.AntennaModel;
                                    staticParamPoco.measureMethod = antennaPoco.antenna.MeasureTo;
                                    staticParamPoco.measureMethodOriginal = antennaPoco.antenna.MeasureMethodOriginal;
                                    staticParamPoco.antennaHeight = antennaPoco.antenna.AntennaHeight;
                                    PlateauService.receiverService.SetStaticSurveyReport(staticParamPoco, true);
                                }
                            }
                            else
                            {
                                this.AlertOK(Resource.String.msg_start_raw_data_fail);
                            }
                        }
                        else
                        {
                            this.AlertOK(Resource.String.msg_start_raw_data_fail);
                        }
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

                progressStart.Show();
            }
            catch (Exception ex)
            {
                if (progressStart.IsShowing)
                {
                    progressStart.Dismiss();
                }

                this.AlertOK(Resource.String.msg_start_raw_data_fail);

                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stop-and-go logging, where isLoggingOfStatic is false, needs confirmation before
        /// stopping; a static survey stops at once. Both paths go through StopHandler.
        /// </summary>
        private void stop_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);

                if (!isLoggingOfStatic)
                {
                    this.AlertConfirm(Resource.String.msg_confirm, Resource.String.msg_stop_raw_data_confirm, () =>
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
                {
                    progressStop.Dismiss();
                }

                this.AlertOK(isLoggingOfStatic ? Resource.String.msg_stop_static_data_fail : Resource.String.msg_stop_raw_data_fail);

                Logger<StaticActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the survey, then on the UI thread dismisses the progress dialog. On success it
        /// makes the logged file visible at the post-processing directory combined with the
        /// displayed log file name, resets the UI and the receiver's IsLogging flag, and shows a
        /// success toast. Failure messages depend on isLoggingOfStatic.
        /// </summary>
        private void StopHandler()
        {
            PlateauService.receiverService.StopStaticSurvey().ContinueWith(t =>
            {
                progressStop.Dismiss();

                if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    if (t.Result.IsSuccess())
                    {
                        AtomMiscMethods.FourceFileVisble(this,  new string[] { System.IO.Path.Combine(PlateauService.utilService.GetPostProcessingDirectory(), logFile.Text) });

                        // Passing false resets the buttons and inputs and hides the timer rows.
                        // The survey type only mirrors the stopped mode.
                        SetLogState(false, isLoggingOfStatic ? AtomConst.StaticSurvey : AtomConst.StopAndGoSurvey);
                        PlateauService.receiverService.LoggingState.IsLogging = false;

                        this.ToastShow(isLoggingOfStatic ? Resource.String.msg_stop_static_data_success : Resource.String.msg_stop_raw_data_success, ToastLength.Short);
                    }
                    else
                    {
                        this.AlertOK(isLoggingOfStatic ? Resource.String.msg_stop_static_data_fail : Resource.String.msg_stop_raw_data_fail);
                    }
                }
                else
                {
                    this.AlertOK(isLoggingOfStatic ? Resource.String.msg_stop_static_data_fail : Resource.String.msg_stop_raw_data_fail);
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            progressStop.Show();
        }

        /// <summary>
        /// Shows or hides the rows that hold the elapsed time and the baseline length together.
        /// </summary>
        private void SetVisibilityDataForObservationTimer(bool visible)
        {
            if (visible)
            {
                ((View)elapseTime.Parent).Visibility = Android.Views.ViewStates.Visible;
                ((View)baseLineLength.Parent).Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                ((View)elapseTime.Parent).Visibility = Android.Views.ViewStates.Gone;
                ((View)baseLineLength.Parent).Visibility = Android.Views.ViewStates.Gone;
            }
        }

        /// <summary>
        /// Rebuilt on every read from the connected instrument, so the list and its indexes follow
        /// the current device. Within SMART the model name, upper-cased, picks the list; a null
        /// name at any step matches no constant and gets the SMART default. Other series are
        /// checked by series alone. For example, a GG02 returns 11 rates with 0.05 at index 7.
        /// </summary>
        public List<double> LogIntervalItems
        {
            get
            {
                string deviceModel = PlateauService.instrumentService?.InstrumentProperties?.Name?.ToUpperInvariant();

                var seriesOfInstrument = PlateauService.instrumentService.CurrentInstrumentSerie;

                // Reads CurrentInstrumentSerie again here; it is the same value held in
                // seriesOfInstrument.
                if (PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.SMART)
                {
                    if (deviceModel == AppBaseConst.SP60 || deviceModel == AppBaseConst.SMAX || deviceModel == AppBaseConst.R4S)
                    {
                        return new List<double>
                        {
                            1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5
                        };
                    }
                    else if (deviceModel == AppBaseConst.SP80)
                    {
                        return new List<double>
                        {
                            1, 2, 5, 10, 15, 30, 60, 0.05, 0.1, 0.2, 0.5
                        };
                    }
                    else if (deviceModel == AppBaseConst.MB2 || deviceModel == AppBaseConst.SP20 || deviceModel == AppBaseConst.TDC150)
                    {
                        return new List<double>
                        {
                            1, 2, 5, 10, 15, 30, 60, 0.5
                        };
                    }
                    return new List<double>
                    {
                        1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5
                    };

                }
                else if (seriesOfInstrument == InstrumentSeries.GG01 || seriesOfInstrument == InstrumentSeries.GG02)
                {
                    return new List<double>
                    {
                        1, 2, 5, 10, 15, 30, 60, 0.05, 0.1, 0.2, 0.5
                    };
                }
                else if (seriesOfInstrument == InstrumentSeries.CORONADO)
                {
                    return new List<double>
                    {
                        1, 2, 5, 10, 15, 30, 60, 0.2, 0.5
                    };
                }
                else if (seriesOfInstrument == InstrumentSeries.SP60)
                {
                    return new List<double>
                    {
                        1, 2, 5, 10, 15, 30, 60, 0.2, 0.5
                    };
                }
                // Any series not matched above gets the same ten values as the SMART default.
                return new List<double>
                {
                    1, 2, 5, 10, 15, 30, 60, 0.1, 0.2, 0.5
                };

            }
        }

        /// <summary>
        /// Backing value for the selected interval. It keeps its last value whenever the spinner
        /// could not be moved.
        /// </summary>
        private double selectedLogIntervalItems;

        /// <summary>
        /// Setting moves the spinner to the index of the value in LogIntervalItems. The value is
        /// stored only when SetSpinnerSelection reports success, so start_Click never sends an
        /// interval the spinner is not showing.
        /// </summary>
        public double SelectedLogIntervalItems
        {
            get
            {
                return selectedLogIntervalItems;
            }
            set
            {
                if ((logInterval).SetSpinnerSelection(LogIntervalItems.GetConstIndex(value)))
                {
                    selectedLogIntervalItems = value;
                }
            }
        }
    }
}
