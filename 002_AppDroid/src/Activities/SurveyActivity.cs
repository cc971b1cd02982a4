/*
 * Runs a GNSS survey screen built from a position report fragment, a survey operation fragment
 * and, when the camera is enabled, a camera fragment with a bubble level overlay. The activity
 * connects them through events: the operation fragment never touches the report directly, but asks
 * this activity to read or write the report's last points, freeze state and colour, and to attach
 * distance monitoring for continuous surveys. OnCreate works out the instrument, antenna and
 * camera flags before calling base.OnCreate, and Initialize reads the start intent and builds the
 * three fragments. Back, Home and point selection all go through Exit, which saves the job, or
 * first asks for confirmation while a continuous survey is running.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using App.Services.Poco;
using App.Droid.Fragments;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Droid.Methods;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait follows the sensor, and keyboard, orientation and screen size changes are handled
    /// in place rather than by recreating the activity, so fragment state and event subscriptions
    /// survive rotation.
    /// </summary>
    [Activity(Label = "SurveyActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.SensorPortrait, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SurveyActivity : AtomBaseActivity
    {
        #region "Fields"

        /// <summary>
        /// The position report container and fragment; most handlers below read or write this
        /// fragment's last points, freeze flag and colour.
        /// </summary>
        FrameLayout positionLayout;
        PositionReportFragment positionReportFragment;
        /// <summary>
        /// Holds both the camera preview and the bubble level. It starts hidden and trades
        /// visibility with the operation container while the camera is active.
        /// </summary>
        FrameLayout cameraBubbleLevelingLayout;
        FrameLayout cameraLayout;
        CameraFragment cameraFragment;
        /// <summary>
        /// Level view whose AntennaHeight comes from antennaPoco when the camera is used, and again
        /// on every antenna settings change.
        /// </summary>
        BubbleLeveling bubbleLeveling;
        FrameLayout operationLaout;
        SurveyOperationFragment surveyOperationFragment;

        /// <summary>
        /// Deserialized from the start intent. Its surveyType selects the title, the exit behaviour
        /// and which map settings are copied back; its typeActivity is the target of the
        /// measured-point result.
        /// </summary>
        SurveyGnssParam surveyParam;
        PositionInstrumentType instrumentType;
        AntennaPoco antennaPoco;
        /// <summary>
        /// Both flags are set in OnCreate. useCamera is true only when the trotter workflow applies
        /// and the camera option is also on.
        /// </summary>
        bool isTrotterWorkflow;
        bool useCamera;

        #endregion

        #region "Activity life cycle"
        protected override void OnCreate(Bundle bundle)
        {
            // These lookups run before base.OnCreate, so the instrument type, antenna and camera
            // flag are already set when the base lifecycle continues.
            instrumentType = PlateauService.utilService.GetInstrumentType();
            antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            isTrotterWorkflow = AtomValidateMethods.IsTrotterWorkflow(instrumentType, antennaPoco);
            useCamera = isTrotterWorkflow && AtomMiscMethods.UserCamera();

            base.OnCreate(bundle);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.fm_surveying);
        }

        protected override void Initialize()
        {
            // Callers must put a SurveyGnssParam serialized as JSON under NavToKey, because the
            // rest of the activity reads surveyParam without null checks.
            surveyParam = JsonConvert.DeserializeObject<SurveyGnssParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            if (this.ActionBar != null)
            {
                // Two action bar icons, preview and map, each bound to its click handler.
                actions = new List<CustomViewAction>
                {
                    new CustomViewAction(Resource.Id.img_actionbar_preview, Preview),
                    new CustomViewAction(Resource.Id.img_actionbar_map, ShowMap)
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, this.ActionBar, Resource.Layout.actionbar_base, actions);
            }

            // Each builder looks up its container in viewList and commits its own fragment
            // transaction. base.Initialize runs only after all three are built.
            InitPositionReport();
            InitCameraAndBubbleLeveling();
            InitSurveyOperation();

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (this.ActionBar != null)
            {
                // The title depends on the survey type, with the active job passed alongside it. A
                // type outside these four leaves the title unchanged.
                if (surveyParam.surveyType == SurveyGnssType.Point)
                    this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.SURVEYING_SURVEY), PlateauService.jobService.ActiveJob ?? null);
                else if (surveyParam.surveyType == SurveyGnssType.CtrlPoint)
                    this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.SURVEYING_CTRLPOINT), PlateauService.jobService.ActiveJob ?? null);
                else if (surveyParam.surveyType == SurveyGnssType.Offset)
                    this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.SURVEYING_OFFSET), PlateauService.jobService.ActiveJob ?? null);
                else if (surveyParam.surveyType == SurveyGnssType.Continuous)
                    this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.SURVEYING_CONTINUOUS), PlateauService.jobService.ActiveJob ?? null);
            }
        }

        /// <summary>
        /// Removes every handler attached by the Init methods, plus OnCalculateDistance, which a
        /// continuous-distance start may have left attached. The null checks cover fragments that
        /// were never created because a container was missing or the camera is off.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (positionReportFragment != null)
            {
                positionReportFragment.OnClose -= PositionReportFragment_OnClose;
                positionReportFragment.OnCalculateDistance -= PositionReportFragment_OnCalculateDistance;
            }
            if (surveyOperationFragment != null)
            {
                surveyOperationFragment.OnGetLastContinuousPoint -= SurveyOperationFragment_OnGetLastContinuousPoint;
                surveyOperationFragment.OnSetLastContinuousPoint -= SurveyOperationFragment_OnSetLastContinuousPoint;
                surveyOperationFragment.OnGetLastPoint -= SurveyOperationFragment_OnGetLastPoint;
                surveyOperationFragment.OnUnFreezePosition -= SurveyOperationFragment_OnUnFreezePosition;
                surveyOperationFragment.OnDoAfterSavePointForPosition -= SurveyOperationFragment_OnDoAfterSavePointForPosition;
                surveyOperationFragment.OnMeasureAndSelectPoint -= SurveyOperationFragment_OnMeasureAndSelectPoint;
                surveyOperationFragment.OnIsPosReporting -= SurveyOperationFragment_OnIsPosReporting;
                surveyOperationFragment.OnStartContinuousDistanceMonitor -= SurveyOperationFragment_OnStartContinuousDistanceMonitor;
                surveyOperationFragment.OnStopContinuousDistanceMonitor -= SurveyOperationFragment_OnStopContinuousDistanceMonitor;
                surveyOperationFragment.OnInvokeCamera -= SurveyOperationFragment_OnInvokeCamera;
            }
            if (cameraFragment != null)
            {
                cameraFragment.OnCancel -= CameraFragment_OnCancel;
                cameraFragment.OnOK -= CameraFragment_OnOK;
                cameraFragment.OnCalibrate -= CameraFragment_OnCalibrate;
            }
            if (PlateauService.antennaService != null)
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
        }

        protected override void DestroyObjects()
        {
        }

        #endregion

        #region InitPositionReport
        /// <summary>
        /// If the container is found, creates the report fragment with the activity's own intent
        /// extras as its arguments, so it sees the same survey parameters. If the container is
        /// missing, positionReportFragment stays null.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fmlayout_pos_content);
            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;
                positionReportFragment.Arguments = this.Intent.Extras;
                if (!positionReportFragment.IsAdded)
                {
                    var fragTransition = FragmentManager.BeginTransaction();
                    fragTransition.Replace(Resource.Id.fmlayout_pos_content, positionReportFragment);
                    fragTransition.Commit();
                }
            }
        }
        #endregion

        #region InitCameraAndBubbleLeveling
        /// <summary>
        /// Always hides the camera/level container. Only when the camera is used does it set the
        /// level's antenna height and create the camera fragment; otherwise cameraFragment stays
        /// null. The antenna-settings subscription is made in both cases.
        /// </summary>
        private void InitCameraAndBubbleLeveling()
        {
            cameraBubbleLevelingLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fmlayout_camera_bubbleleveling_content);
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            bubbleLeveling = BaseViewMethods.FindViewById<BubbleLeveling>(viewList, this, Resource.Id.view_bubbleleveling);

            cameraLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fmlayout_camera_content);
            if (cameraLayout != null && useCamera)
            {
                bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                cameraFragment = new CameraFragment();
                cameraFragment.OnCancel += CameraFragment_OnCancel;
                cameraFragment.OnOK += CameraFragment_OnOK;
                cameraFragment.OnCalibrate += CameraFragment_OnCalibrate;
                if (!cameraFragment.IsAdded)
                {
                    var fragTransition = FragmentManager.BeginTransaction();
                    fragTransition.Replace(Resource.Id.fmlayout_camera_content, cameraFragment);
                    fragTransition.Commit();
                }
            }
            //Antenna settings in instrument menu change 
            PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
        }

        /// <summary>
        /// Passes a calibration request from the camera fragment on to the level view.
        /// </summary>
        private void CameraFragment_OnCalibrate()
        {
            if (bubbleLeveling != null)
                bubbleLeveling.Calibrate();
        }

        /// <summary>
        /// Three cases. With multiple epochs, measurement starts with QuitCamera handed to
        /// StartMeasureHandler instead of being called here. With a single epoch in a continuous
        /// survey, the camera closes and StopMeasureHandler runs. With a single epoch otherwise,
        /// the camera closes and measurement starts with no callback.
        /// </summary>
        private void CameraFragment_OnOK(bool isContinuousSurvey, bool isMultipleEpochs)
        {
            if (isMultipleEpochs)
                surveyOperationFragment.StartMeasureHandler(QuitCamera);
            else
            {
                QuitCamera();
                if (isContinuousSurvey)
                    surveyOperationFragment.StopMeasureHandler();
                else
                    surveyOperationFragment.StartMeasureHandler(null);
            }
        }

        /// <summary>
        /// Undoes OnInvokeCamera: shows the operation panel again, stops the camera and returns the
        /// report to its full layout. It dereferences cameraFragment, so it belongs only to the
        /// camera path.
        /// </summary>
        private void QuitCamera()
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLaout.Visibility = ViewStates.Visible;
            cameraFragment.StopCamera();
            positionReportFragment.IsLiteLayout = false;
            positionReportFragment.UseCamera = false;
        }

        private void CameraFragment_OnCancel()
        {
            QuitCamera();
        }

        /// <summary>
        /// Keeps antennaPoco in step with the instrument menu, creating it if no antenna was found
        /// at start. After the isDisposed check, the level height update is posted to the UI thread
        /// because it changes a view.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                if (isDisposed) return;
                RunOnUiThread(() =>
                {
                    try
                    {
                        if (antennaPoco == null)
                            antennaPoco = new AntennaPoco();
                        antennaPoco.antenna = antenna;
                        bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                    }
                    catch (Exception exx)
                    {
                        //from background thread
                        this.Logger<SurveyActivity>().Error(exx.ToString());
                    }
                });

            }
            catch (Exception ex)
            {
                //from background thread
                this.Logger<SurveyActivity>().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Closing the position report closes the whole activity.
        /// </summary>
        private void PositionReportFragment_OnClose()
        {
            Close();
        }
        #endregion

        #region InitSurveyOperation
        /// <summary>
        /// Builds the operation fragment, tells it whether the camera is on, subscribes the ten
        /// callbacks through which it reaches the report and the camera, and gives it the intent
        /// extras as arguments.
        /// </summary>
        private void InitSurveyOperation()
        {
            operationLaout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fmlayout_operation_content);
            if (operationLaout != null)
            {
                surveyOperationFragment = new SurveyOperationFragment();
                surveyOperationFragment.UserCamera = useCamera;
                surveyOperationFragment.OnGetLastContinuousPoint += SurveyOperationFragment_OnGetLastContinuousPoint;
                surveyOperationFragment.OnSetLastContinuousPoint += SurveyOperationFragment_OnSetLastContinuousPoint;
                surveyOperationFragment.OnGetLastPoint += SurveyOperationFragment_OnGetLastPoint;
                surveyOperationFragment.OnUnFreezePosition += SurveyOperationFragment_OnUnFreezePosition;
                surveyOperationFragment.OnDoAfterSavePointForPosition += SurveyOperationFragment_OnDoAfterSavePointForPosition;
                surveyOperationFragment.OnMeasureAndSelectPoint += SurveyOperationFragment_OnMeasureAndSelectPoint;
                surveyOperationFragment.OnIsPosReporting += SurveyOperationFragment_OnIsPosReporting;
                surveyOperationFragment.OnStartContinuousDistanceMonitor += SurveyOperationFragment_OnStartContinuousDistanceMonitor;
                surveyOperationFragment.OnStopContinuousDistanceMonitor += SurveyOperationFragment_OnStopContinuousDistanceMonitor;
                surveyOperationFragment.OnInvokeCamera += SurveyOperationFragment_OnInvokeCamera;
                surveyOperationFragment.Arguments = this.Intent.Extras;

                if (!surveyOperationFragment.IsAdded)
                {
                    var fragTransition = FragmentManager.BeginTransaction();
                    fragTransition.Replace(Resource.Id.fmlayout_operation_content, surveyOperationFragment);
                    fragTransition.Commit();
                }
            }
        }

        /// <summary>
        /// The last continuous point is the reference point for the distance check in
        /// PositionReportFragment_OnCalculateDistance.
        /// </summary>
        private PointPoco SurveyOperationFragment_OnGetLastContinuousPoint()
        {
            return positionReportFragment.LastContinuousPoint;
        }

        private void SurveyOperationFragment_OnSetLastContinuousPoint(PointPoco point)
        {
            positionReportFragment.LastContinuousPoint = point;
        }

        private PointPoco SurveyOperationFragment_OnGetLastPoint()
        {
            return positionReportFragment.LastPoint;
        }

        /// <summary>
        /// Unfreezing lets the report update again. Its colour shows instrument readiness: black
        /// when ready, red otherwise.
        /// </summary>
        private void SurveyOperationFragment_OnUnFreezePosition()
        {
            positionReportFragment.IsFreezeReport = false;
            if (PlateauService.instrumentService.IsReady)
                positionReportFragment.SetPostionColor(Color.Black);
            else
                positionReportFragment.SetPostionColor(Color.Red);
        }

        /// <summary>
        /// After a save the report shows the saved position. With freeze set, it is also marked
        /// frozen and drawn blue until OnUnFreezePosition clears it.
        /// </summary>
        private void SurveyOperationFragment_OnDoAfterSavePointForPosition(PointPoco position, bool freeze)
        {
            positionReportFragment.ShowPositionInfoAfterSave(position);
            if (freeze)
            {
                positionReportFragment.IsFreezeReport = true;
                positionReportFragment.SetPostionColor(Color.Blue);
            }
        }

        private void SurveyOperationFragment_OnMeasureAndSelectPoint(PointPoco position)
        {
            // SetResult comes before Exit, so the result is already in place whichever path ends
            // up closing the activity.
            var intent = new Intent(this, surveyParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(position));
            SetResult(Result.Ok, intent);
            // The job is saved through Exit before the activity closes; the result intent carries
            // the measured point back to the activity type named in the survey parameters. If Exit
            // shows the continuous-exit dialog, the dialog's OK path closes the activity instead.
            if (Exit())
                Close();
        }

        private bool SurveyOperationFragment_OnIsPosReporting()
        {
            return positionReportFragment.IsPosReporting;
        }

        /// <summary>
        /// Each start adds one subscription and each stop removes one, so starts and stops are
        /// expected in pairs.
        /// </summary>
        private void SurveyOperationFragment_OnStartContinuousDistanceMonitor()
        {
            positionReportFragment.OnCalculateDistance += PositionReportFragment_OnCalculateDistance;
        }

        private void SurveyOperationFragment_OnStopContinuousDistanceMonitor()
        {
            if (positionReportFragment != null)
                positionReportFragment.OnCalculateDistance -= PositionReportFragment_OnCalculateDistance;
        }

        /// <summary>
        /// Replaces the operation panel with the camera and level, and passes the survey mode to
        /// the camera fragment so that CameraFragment_OnOK receives the same flags back. It then
        /// starts the camera and switches the report to its lite layout.
        /// </summary>
        private void SurveyOperationFragment_OnInvokeCamera(bool isContinuousSurvey, bool isMultipleEpochs)
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Visible;
            operationLaout.Visibility = ViewStates.Gone;

            cameraFragment.IsContinuousSurvey = isContinuousSurvey;
            cameraFragment.IsMultipleEpochs = isMultipleEpochs;
            cameraFragment.StartCamera();
            positionReportFragment.IsLiteLayout = true;
            positionReportFragment.UseCamera = true;
        }

        /// <summary>
        /// Measures horizontal distance from the last recorded continuous point, not from the
        /// previous fix. With ContinuousDistance 5, fixes at 3.2 and then 4.9 are ignored; a fix at
        /// 5.4 adds 5.4 to Elapsed, becomes the new reference point and is sent to
        /// GetPositionResult.
        /// </summary>
        private void PositionReportFragment_OnCalculateDistance(PointPoco currPoint)
        {
            if (isDisposed) return;
            // The event is handled after the isDisposed check, and the work is posted to the UI
            // thread because it touches both fragments.
            RunOnUiThread(() =>
            {
                try
                {
                    var distance = PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(positionReportFragment.LastContinuousPoint, currPoint);
                    if (distance >= surveyOperationFragment.ContinuousDistance)
                    {
                        surveyOperationFragment.Elapsed += distance;
                        positionReportFragment.LastContinuousPoint = currPoint;
                        surveyOperationFragment.GetPositionResult(currPoint);
                    }
                }
                catch (Exception exx)
                {
                    //from background thread
                    this.Logger<SurveyActivity>().Error(exx.ToString());
                }
            });
        }
        #endregion

        /// <summary>
        /// These base hooks are left empty; views are looked up inside the Init methods instead.
        /// </summary>
        protected override void FindViews()
        {
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
        }

        protected override void InitViews()
        {
        }

        /// <summary>
        /// Opens the point list limited to the active job, with this activity type and the preview
        /// request code as the return route.
        /// </summary>
        void Preview(object sender, EventArgs e)
        {
            var viewPointParam = new ViewPointsParam();
            viewPointParam.typeActivity = this.GetType();
            viewPointParam.viewPointsType = ViewPointsType.ViewOnlyActiveJob;
            AtomNavMethods.StartDataPointsActivity(this, viewPointParam, AtomRequestCode.survey_preview_point_list);
        }

        /// <summary>
        /// Copies the current measure settings from the operation fragment into MapParam, centres
        /// the map on the last point, and enables surveying from the map. ClearTop and SingleTop
        /// reuse an existing map activity instead of stacking a new one, and the result returns
        /// under survey_measure_in_map.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            // Avoid crash due to jump to map view from camera layout 
            try
            {
                // isContinuousWorking is read first and sent to the map, and the map's returned
                // settings are not applied while a continuous survey runs.
                bool isContinuousWorking = surveyOperationFragment.IsContinuousWorking;

                var mapParam = new MapParam();
                mapParam.centerPoint = positionReportFragment.LastPoint;
                mapParam.operationType = MapOperationType.ViewAll;
                mapParam.measureConfig = new MapMeasureConfig();
                mapParam.measureConfig.ptName = surveyOperationFragment.PointName;
                mapParam.measureConfig.ptCode = surveyOperationFragment.PointCode;
                mapParam.measureConfig.ptPhoto = surveyOperationFragment.Photo;
                mapParam.measureConfig.epoches = surveyOperationFragment.Epoches;
                mapParam.measureConfig.timeInterval = surveyOperationFragment.TimeInterval;
                mapParam.measureConfig.distanceInterval = surveyOperationFragment.DistanceInterval;
                mapParam.measureConfig.isContinuousTime = surveyOperationFragment.IsContinuousTime;
                mapParam.measureConfig.isContinuousWorking = isContinuousWorking;
                mapParam.surveyGnssParam = surveyParam;
                mapParam.DoSurvey = true;
                mapParam.typeActivity = this.GetType();

                var intent = new Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(mapParam));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivityForResult(intent, AtomRequestCode.survey_measure_in_map);
            }
            catch (Exception ex)
            {
                this.Logger<SurveyActivity>().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Applies settings from the map only when the map request returned OK with a non-null
        /// config and no continuous survey is running. Name, code and epochs are always copied;
        /// intervals and the time/distance mode only for the Continuous type. The photo is sent to
        /// the map but not read back.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.survey_measure_in_map && resultCode == Result.Ok)
                {
                    var measureConfig = JsonConvert.DeserializeObject<MapMeasureConfig>(data.GetStringExtra(ConstValue.NavBackKey));
                    if (measureConfig != null && !surveyOperationFragment.IsContinuousWorking)
                    {
                        surveyOperationFragment.PointName = measureConfig.ptName;
                        surveyOperationFragment.PointCode = measureConfig.ptCode;
                        surveyOperationFragment.Epoches = measureConfig.epoches;
                        if (surveyParam.surveyType == SurveyGnssType.Continuous)
                        {
                            surveyOperationFragment.TimeInterval = measureConfig.timeInterval;
                            surveyOperationFragment.DistanceInterval = measureConfig.distanceInterval;
                            surveyOperationFragment.IsContinuousTime = measureConfig.isContinuousTime;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger<SurveyActivity>().Error(ex.ToString());
            }    
        }

        /// <summary>
        /// Returns true when the job has been saved and the caller may close. While a continuous
        /// survey is working, it shows a confirmation dialog and returns false; the dialog's OK
        /// path then saves and closes by itself.
        /// </summary>
        private bool Exit()
        {
            if (surveyParam.surveyType == SurveyGnssType.Continuous && surveyOperationFragment.IsContinuousWorking)
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.Globals_Information, Resource.String.SURVEYING_CONTINUOUS_EXIT_HINT,
                    delegate
                    {
                        surveyOperationFragment.SaveJob();
                        Close();
                        return true;
                    }, null);
                return false;
            }
            else
            {
                surveyOperationFragment.SaveJob();
                return true;
            }
        }

        // For button BACK to go backward activity
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Home is always reported as handled. The base handler, which performs the actual
                // back navigation, runs only if Exit allows closing.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (Exit())
                        base.OnOptionsItemSelected(item);
                    return true;
                }
                else
                    return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                this.Logger<SurveyActivity>().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns true only if a quick code popup was open and has just been closed, so Back
        /// dismisses the popup instead of leaving the screen. Any survey type outside these four
        /// returns false.
        /// </summary>
        private bool CloseQuickCodesPopup()
        {
            if (surveyParam.surveyType == SurveyGnssType.Point || surveyParam.surveyType == SurveyGnssType.CtrlPoint || surveyParam.surveyType == SurveyGnssType.Offset || surveyParam.surveyType == SurveyGnssType.Continuous)
            {
                if (surveyOperationFragment.IsShowQuckCode())
                {
                    surveyOperationFragment.CloseQuickCode();
                    return true;
                }
            }
            return false;
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // Back first closes an open quick code popup and stops there; otherwise it goes
                // through Exit like Home does.
                if (keyCode == Keycode.Back)
                {
                    if (CloseQuickCodesPopup())
                        return true;
                    if (Exit())
                        base.OnKeyUp(keyCode, e);
                    return true;
                }
                else if (keyCode == Keycode.VolumeDown)
                {
                    if (useCamera)
                        return true;
                    surveyOperationFragment.InvokeMeasureHandler();
                    return true;
                }
                else
                    return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                this.Logger<SurveyActivity>().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Volume-down is also consumed on key down, which keeps the system from changing the
        /// volume. The measure action itself happens in OnKeyUp.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown) return true;
            return base.OnKeyDown(keyCode, e);
        }

    }
}
