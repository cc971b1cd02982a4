/*
 * Runs a map screen that can host four fragments (map, position report, survey operation, camera),
 * a bubble-level view and a geometry colour popup. Its launch settings arrive as a JSON MapParam
 * in the intent under NavToKey. They set the action bar buttons, the title, whether the survey
 * panel is built, and which activity type gets the result. The activity connects fragment events
 * to handlers that pass state between fragments: the survey fragment reads and writes last points
 * on the position report, freezes and unfreezes it, and opens the camera overlay, whose OK and
 * cancel lead back into measuring. It returns either a picked GeometryPoco or a MapMeasureConfig
 * to the caller under NavBackKey.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using App.Droid.Fragments;
using App.Droid.Utils;
using Android.OS;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Lsi;
using App.Droid.Methods;
using App.Droid.CustomViews;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using App.Services.Poco;
using Android.Graphics.Drawables;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. Because the listed configuration changes are declared here, Android does not
    /// recreate the activity on rotation, locale, keyboard or layout direction changes, so the
    /// fragments and fields built in Initialize stay in place.
    /// </summary>
    [Activity(Label = "MapActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class MapActivity : AtomBaseActivity
    {
        FrameLayout mapLayout;
        MapFragment mapFragment;
        FrameLayout positionLayout;
        PositionReportFragment positionReportFragment;
        /// <summary>
        /// Container for the survey panel. It is looked up only in InitSurveyOperation, so it stays
        /// null when mapParam.DoSurvey is false.
        /// </summary>
        FrameLayout operationLaout;
        SurveyOperationFragment surveyOperationFragment;
        /// <summary>
        /// Overlay holding the camera and bubble level. It is hidden at init, shown by
        /// SurveyOperationFragment_OnInvokeCamera and hidden again by QuitCamera.
        /// </summary>
        FrameLayout cameraBubbleLayout;
        FrameLayout cameraLayout;
        CameraFragment cameraFragment;
        BubbleLeveling bubbleLeveling;
        /// <summary>
        /// Launch settings deserialized in Initialize. Later code reads them for action bar
        /// content, title, survey setup and the result target type.
        /// </summary>
        MapParam mapParam;

        /// <summary>
        /// Colour picker popup built in InitFields, toggled by ShowGeometryColor and dismissed in
        /// DestroyObjects.
        /// </summary>
        PopupWindow popupWindow;
        JobPoco jobPoco;
        /// <summary>
        /// Filled in InitConfig: AtomMiscMethods.GetCrs returns the CRS and writes this flag
        /// through its ref parameter.
        /// </summary>
        bool isGridCoor;
        ICrs crs;

        PositionInstrumentType instrumentType;
        AntennaPoco antennaPoco;
        /// <summary>
        /// Decided once in OnCreate. It gates creation of the camera fragment, the camera colour on
        /// unfreeze, and hiding the panel before measuring.
        /// </summary>
        bool useCamera = false;
        /// <summary>
        /// Reads the instrument type and the antenna of the current instrument series to decide
        /// useCamera. This happens before base.OnCreate, so the value is already set for anything
        /// base.OnCreate triggers.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            instrumentType = PlateauService.utilService.GetInstrumentType();
            antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            bool isTrotterWorkflow = AtomValidateMethods.IsTrotterWorkflow(instrumentType, antennaPoco);
            // Short-circuit: AtomMiscMethods.UserCamera is consulted only when the workflow check
            // passes. Both must be true for camera mode.
            useCamera = isTrotterWorkflow && AtomMiscMethods.UserCamera();

            base.OnCreate(bundle);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.map);
        }
        /// <summary>
        /// Parses the launch settings, builds the action bar, then creates the fragments in order:
        /// map, position report, camera, and survey panel (only when DoSurvey). The base
        /// initialization runs last.
        /// </summary>
        protected override void Initialize()
        {
            // The intent must carry the MapParam JSON under NavToKey; every mode check below reads
            // the result.
            mapParam = JsonConvert.DeserializeObject<MapParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                // DXF selection and viewing get only the settings button on the edit bar layout.
                // All other modes also get the colours button that toggles popupWindow.
                if (mapParam.operationType == MapOperationType.SelectDxf || mapParam.operationType == MapOperationType.ViewDxf)
                {
                    actions = new List<CustomViewAction>() { new CustomViewAction(Resource.Id.actionSettings, ShowMapSettings) };
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this,ActionBar, Resource.Layout.items_edit_action_bar, actions);
                }
                else
                {
                    actions = new List<CustomViewAction>() { new CustomViewAction(Resource.Id.actionSettings, ShowMapSettings),
                    new CustomViewAction(Resource.Id.ActionColors, ShowGeometryColor) };
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.items_map_action_bar, actions);
                }
            }
            // The position report is created before the survey panel, whose callbacks read and
            // write it.
            InitMap();
            InitPositionReport();
            InitCameraAndBubbleLeveling();
            // The survey panel and its ten event subscriptions exist only in survey mode.
            if (mapParam.DoSurvey)
            {
                InitSurveyOperation();
            }
            base.Initialize();
        }

        /// <summary>
        /// Picks the title by operation type: road, any of the three DXF modes, or the general map
        /// title. It sets the title together with the active job on every resume.
        /// </summary>
        protected override void OnResume()
        {
            if (ActionBar != null)
            {
                int titleResID;
                if (mapParam.operationType == MapOperationType.ViewRoad)
                {
                    titleResID = Resource.String.road_title;
                }
                else if (mapParam.operationType == MapOperationType.PreviewDxf || mapParam.operationType == MapOperationType.SelectDxf || mapParam.operationType == MapOperationType.ViewDxf)
                {
                    titleResID = Resource.String.title_dxf;
                }
                else
                {
                    titleResID = Resource.String.menu_map_title;
                }
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(titleResID), PlateauService.jobService.ActiveJob);
            }
            base.OnResume();
        }
        /// <summary>
        /// Opens map settings and sends this activity's type in an ActivityNavParam.
        /// ClearTop|SingleTop reuse an existing settings instance in the task instead of stacking a
        /// new one. The map_settings request code ties the answer to OnActivityResult.
        /// </summary>
        void ShowMapSettings(System.Object sender, EventArgs e)
        {
            try
            {
                ActivityNavParam nav = new ActivityNavParam();
                nav.typeActivity = GetType();
                Intent intent = new Intent(this,typeof(MapSettingsActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(nav));
                StartActivityForResult(intent, AtomRequestCode.map_settings);
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Toggles the colour popup. When opening, it aligns the popup's top-right corner with the
        /// map view's top-right corner. Example: map at screen (0, 200), 1080 wide, popup 300 wide
        /// gives x = 0 + 1080 − 300 = 780 and y = 200.
        /// </summary>
        void ShowGeometryColor(System.Object sender, EventArgs e)
        {
            try
            {
                if (popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
                else
                {
                    // GetLocationOnScreen fills arr[0] with the view's screen x and arr[1] with
                    // its screen y.
                    int[] arr = new int[2];
                    mapFragment.mapView.GetLocationOnScreen(arr);
                    popupWindow.ShowAtLocation(mapFragment.mapView, GravityFlags.NoGravity, arr[0] + mapFragment.mapView.MeasuredWidth - popupWindow.Width, arr[1]); 
                }
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }
        /// <summary>
        /// Detaches the handlers attached in the Init methods and by the distance monitor. Each
        /// fragment is null-checked because it is only created in the modes that need it. Removing
        /// the antenna service subscription stops the shared service from calling back into this
        /// torn-down activity.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (mapFragment != null)
            {
                mapFragment.OnSelect -= MapFragment_OnSelect;
                mapFragment.OnMeasure -= MapFragment_OnMeasure;
                mapFragment.OnShowSurveyConfig -= MapFragment_OnShowSurveyConfig;
            }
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
                surveyOperationFragment.OnIsPosReporting -= SurveyOperationFragment_OnIsPosReporting;
                surveyOperationFragment.OnStartContinuousDistanceMonitor -= SurveyOperationFragment_OnStartContinuousDistanceMonitor;
                surveyOperationFragment.OnStopContinuousDistanceMonitor -= SurveyOperationFragment_OnStopContinuousDistanceMonitor;
                surveyOperationFragment.OnInvokeCamera -= SurveyOperationFragment_OnInvokeCamera;
                surveyOperationFragment.OnContinuousPointMeasured -= SurveyOperationFragment_OnContinuousPointMeasured;
            }
            if (cameraFragment != null)
            {
                cameraFragment.OnCancel -= CameraFragment_OnCancel;
                cameraFragment.OnOK -= CameraFragment_OnOK;
                cameraFragment.OnCalibrate -= CameraFragment_OnCalibrate;
            }
            if (PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }
        }

        /// <summary>
        /// Dismisses the popup so it is not left showing over a window that is going away.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (popupWindow != null)
            {
                popupWindow.Dismiss();
            }
        }

        /// <summary>
        /// Creates the map fragment and subscribes to its select, measure, show-config and
        /// background events. The fragment gets this activity's own intent extras as arguments, so
        /// it sees the same MapParam JSON.
        /// </summary>
        private void InitMap()
        {
            mapLayout = viewList.FindViewById<FrameLayout>(this, Resource.Id.mapLayout);
            if (mapLayout != null)
            {
                mapFragment = new MapFragment();
                mapFragment.OnSelect += MapFragment_OnSelect;
                mapFragment.OnMeasure += MapFragment_OnMeasure;
                mapFragment.OnShowSurveyConfig += MapFragment_OnShowSurveyConfig;
                mapFragment.OnChangePositionBackground += ChangePositionBackground;
                mapFragment.Arguments = Intent.Extras;
                // Guards against adding the fragment a second time; the instance is new at this
                // point.
                if (!mapFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.mapLayout, mapFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The map's config button flips the survey panel between visible and gone.
        /// </summary>
        private void MapFragment_OnShowSurveyConfig()
        {
            operationLaout.Visibility = operationLaout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// The map's measure button forwards to the survey fragment. In camera mode, for any survey
        /// type other than Continuous, the survey panel is hidden first.
        /// </summary>
        private void MapFragment_OnMeasure()
        {
            try {
                if (useCamera && mapParam.surveyGnssParam.surveyType != SurveyGnssType.Continuous)
                {
                    operationLaout.Visibility = ViewStates.Gone;
                }
                surveyOperationFragment.InvokeMeasureHandler();
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }
       
        /// <summary>
        /// Sends the picked geometry as JSON under NavBackKey to the caller type named in mapParam,
        /// marks the result Ok and closes.
        /// </summary>
        private void MapFragment_OnSelect(GeometryPoco obj)
        {
            Intent intent = new Intent(this, mapParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(obj));
            SetResult(Result.Ok, intent);
            Close();
        }

        /// <summary>
        /// The position report fragment is created whenever its layout exists, even outside survey
        /// mode. It uses the lite layout.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = viewList.FindViewById<FrameLayout>(this, Resource.Id.positionLayout);
            if (positionLayout != null)
            {
                // Outside survey mode the position strip is hidden, but the fragment is still
                // added below.
                if (!mapParam.DoSurvey)
                {
                    positionLayout.Visibility = ViewStates.Gone;
                }
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;
                positionReportFragment.IsLiteLayout = true;

                if (!positionReportFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.positionLayout, positionReportFragment);
                    transaction.Commit();
                } 
            }
        }
        /// <summary>
        /// Closing the position report closes the whole map screen.
        /// </summary>
        private void PositionReportFragment_OnClose()
        {
            Close();
        }

        /// <summary>
        /// Hides the camera overlay, finds the bubble level, and in camera mode sets the bubble's
        /// antenna height and adds the camera fragment with its cancel, OK and calibrate handlers.
        /// </summary>
        private void InitCameraAndBubbleLeveling()
        {
            cameraBubbleLayout = viewList.FindViewById<FrameLayout>(this, Resource.Id.cameraBubbleLayout);
            cameraBubbleLayout.Visibility = ViewStates.Gone;
            bubbleLeveling = viewList.FindViewById<BubbleLeveling>(this, Resource.Id.bubbleLeveling);
            cameraLayout = viewList.FindViewById<FrameLayout>(this, Resource.Id.cameraLayout);
            if (cameraLayout != null)
            {
                if (useCamera)
                {
                    bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                    cameraFragment = new CameraFragment();
                    cameraFragment.OnCancel += CameraFragment_OnCancel;
                    cameraFragment.OnOK += CameraFragment_OnOK;
                    cameraFragment.OnCalibrate += CameraFragment_OnCalibrate;
                    if (!cameraFragment.IsAdded)
                    {
                        var transaction = FragmentManager.BeginTransaction();
                        transaction.Replace(Resource.Id.cameraLayout, cameraFragment);
                        transaction.Commit();
                    }
                }
            }
            // Subscribed whether or not camera mode is on; the handler keeps the bubble level's
            // antenna height current.
            PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
        }

        private void CameraFragment_OnCalibrate()
        {
            if (bubbleLeveling != null)
            {
                bubbleLeveling.Calibrate();
            }
        }

        /// <summary>
        /// Three cases. With multiple epochs, measuring starts and QuitCamera is handed over as the
        /// callback, so the overlay stays open for now. With a single epoch, the camera closes
        /// first; a continuous survey then stops measuring, and any other survey starts one
        /// measurement with no callback.
        /// </summary>
        private void CameraFragment_OnOK(bool isContinuousSurvey, bool isMultipleEpochs)
        {
            if (isMultipleEpochs)
            {
                surveyOperationFragment.StartMeasureHandler(QuitCamera);
            }
            else
            {
                QuitCamera();
                if (isContinuousSurvey)
                {
                    surveyOperationFragment.StopMeasureHandler();
                }
                else
                {
                    surveyOperationFragment.StartMeasureHandler(null);
                }
            }
        }

        /// <summary>
        /// Undoes SurveyOperationFragment_OnInvokeCamera: hides the overlay, stops the camera and
        /// clears the position report's camera flag.
        /// </summary>
        private void QuitCamera()
        {
            cameraBubbleLayout.Visibility = ViewStates.Gone;
            cameraFragment.StopCamera();
            positionReportFragment.UseCamera = false;
        }

        private void CameraFragment_OnCancel()
        {
            QuitCamera();
        }

        /// <summary>
        /// Skips the update if the activity is already disposed, then moves to the UI thread before
        /// touching views. It creates an AntennaPoco if none was loaded, stores the new antenna in
        /// it and recomputes the bubble level's antenna height. Both levels catch and log errors so
        /// a failing update does not throw into the service.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try {
                if (isDisposed)
                {
                    return;
                }
                RunOnUiThread(() =>
                {
                    try
                    {
                        if (antennaPoco == null)
                        {
                            antennaPoco = new AntennaPoco();
                        }
                        antennaPoco.antenna = antenna;
                        bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                    }
                    catch (Exception ex)
                    {
                        Log.Logger<MapActivity>(this).Error(ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the survey panel: copies the saved point name, code, photo, epochs, intervals and
        /// time-mode flag from mapParam.measureConfig, subscribes its ten events, and passes
        /// surveyGnssParam as JSON in its arguments under NavToKey.
        /// </summary>
        private void InitSurveyOperation()
        {
            operationLaout = viewList.FindViewById<FrameLayout>(this, Resource.Id.operationLayout);

            if (operationLaout != null)
            {
                // The panel starts hidden; MapFragment_OnShowSurveyConfig and
                // MapFragment_OnMeasure change it later.
                operationLaout.Visibility = ViewStates.Gone;
                surveyOperationFragment = new SurveyOperationFragment();
                surveyOperationFragment.UserCamera = useCamera;
                surveyOperationFragment.OnMap = true;
                surveyOperationFragment.PointName = mapParam.measureConfig.ptName;
                surveyOperationFragment.PointCode = mapParam.measureConfig.ptCode;
                surveyOperationFragment.Photo = mapParam.measureConfig.ptPhoto;
                surveyOperationFragment.Epoches = mapParam.measureConfig.epoches;
                surveyOperationFragment.TimeInterval = mapParam.measureConfig.timeInterval;
                surveyOperationFragment.DistanceInterval = mapParam.measureConfig.distanceInterval;
                surveyOperationFragment.IsContinuousTime = mapParam.measureConfig.isContinuousTime;

                surveyOperationFragment.OnGetLastContinuousPoint += SurveyOperationFragment_OnGetLastContinuousPoint;
                surveyOperationFragment.OnSetLastContinuousPoint += SurveyOperationFragment_OnSetLastContinuousPoint;
                surveyOperationFragment.OnGetLastPoint += SurveyOperationFragment_OnGetLastPoint;
                surveyOperationFragment.OnUnFreezePosition += SurveyOperationFragment_OnUnFreezePosition;
                surveyOperationFragment.OnDoAfterSavePointForPosition += SurveyOperationFragment_OnDoAfterSavePointForPosition;
                surveyOperationFragment.OnIsPosReporting += SurveyOperationFragment_OnIsPosReporting;
                surveyOperationFragment.OnStartContinuousDistanceMonitor += SurveyOperationFragment_OnStartContinuousDistanceMonitor;
                surveyOperationFragment.OnStopContinuousDistanceMonitor += SurveyOperationFragment_OnStopContinuousDistanceMonitor;
                surveyOperationFragment.OnInvokeCamera += SurveyOperationFragment_OnInvokeCamera;
                surveyOperationFragment.OnContinuousPointMeasured += SurveyOperationFragment_OnContinuousPointMeasured;

                // This intent is used only to build an extras Bundle for the fragment arguments;
                // it is never started.
                Intent intent = new Intent();
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(mapParam.surveyGnssParam));
                surveyOperationFragment.Arguments = intent.Extras;

                if (!surveyOperationFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.operationLayout, surveyOperationFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Syncs the map's measure button animation with whether continuous measuring is running.
        /// The bool argument is not read.
        /// </summary>
        private void SurveyOperationFragment_OnContinuousPointMeasured(bool obj)
        {
            mapFragment?.SetMeasureButtonAnimation(surveyOperationFragment.IsContinuousWorking);
        }

        /// <summary>
        /// The last continuous point lives on the position report fragment. This getter and the
        /// setter below are how the survey fragment reads and writes it.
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
        /// Ends a freeze and recolours the position: camera colour when the instrument is ready in
        /// camera mode, black when ready otherwise, red when the instrument is not ready.
        /// </summary>
        private void SurveyOperationFragment_OnUnFreezePosition()
        {
            positionReportFragment.IsFreezeReport = false;
            if (PlateauService.instrumentService.IsReady)
            {
                if (useCamera)
                {
                    positionReportFragment.SetPostionColor(AtomConst.CameraColor);
                }
                else
                {
                    positionReportFragment.SetPostionColor(Color.Black);
                }
            }
            else
            {
                positionReportFragment.SetPostionColor(Color.Red);
            }
        }

        /// <summary>
        /// Shows the saved position. With freeze set, the report stays frozen and blue until
        /// SurveyOperationFragment_OnUnFreezePosition.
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

        private bool SurveyOperationFragment_OnIsPosReporting()
        {
            return positionReportFragment.IsPosReporting;
        }

        /// <summary>
        /// Starts distance-based continuous measuring by listening for positions. A second start
        /// without a stop adds the handler again, and it then runs twice per position.
        /// </summary>
        private void SurveyOperationFragment_OnStartContinuousDistanceMonitor()
        {
            positionReportFragment.OnCalculateDistance += PositionReportFragment_OnCalculateDistance;
        }

        private void SurveyOperationFragment_OnStopContinuousDistanceMonitor()
        {
            if (positionReportFragment != null)
            {
                positionReportFragment.OnCalculateDistance -= PositionReportFragment_OnCalculateDistance;
            }
        }

        private void SurveyOperationFragment_OnInvokeCamera(bool isContinuousSurvey, bool isMultipleEpochs)
        {
            cameraBubbleLayout.Visibility = ViewStates.Visible;
            cameraFragment.IsContinuousSurvey = isContinuousSurvey;
            cameraFragment.IsMultipleEpochs = isMultipleEpochs;
            cameraFragment.StartCamera();
            positionReportFragment.UseCamera = true;
        }

        
        /// <summary>
        /// Skips the check after disposal, then measures the horizontal distance from the last
        /// recorded continuous point to the new one on the UI thread. A point is recorded only when
        /// that distance reaches ContinuousDistance. Example: with a 5 m threshold, 3.2 m records
        /// nothing; a later 5.4 m adds 5.4 to Elapsed, makes that point the new base and records
        /// it.
        /// </summary>
        private void PositionReportFragment_OnCalculateDistance(PointPoco currPoint)
        {
            if (isDisposed)
            {
                return;
            }
            RunOnUiThread(() =>
            {
                try
                {
                    double distance = PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(positionReportFragment.LastContinuousPoint, currPoint);
                    if (distance >= surveyOperationFragment.ContinuousDistance)
                    {
                        surveyOperationFragment.Elapsed += distance;
                        // Only recorded points move the base, so distances add up from the last
                        // recorded point, not from the last reported one.
                        positionReportFragment.LastContinuousPoint = currPoint;
                        surveyOperationFragment.GetPositionResult(currPoint);    
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger<MapActivity>(this).Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// When the window regains focus, it queues a redraw of the map view if the view is still
        /// alive.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            try {
                if (hasFocus && mapFragment.mapView != null && !mapFragment.mapView.IsDisposed)
                {
                    mapFragment.mapView.QueueInvalidate();
                }
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }

        protected override void FindViews()
        {

        }

        /// <summary>
        /// Builds the colour popup. Measure(0,0) passes unspecified specs, so the view reports its
        /// natural content size, and the popup takes that size. The popup is focusable and
        /// dismissable by touching outside it, with a white background.
        /// </summary>
        protected override void InitFields()
        {
            View contentView = LayoutInflater.From(this).Inflate(Resource.Layout.items_geometry_color, null);
            contentView.Measure(0,0);
            popupWindow = new PopupWindow(contentView, contentView.MeasuredWidth, contentView.MeasuredHeight, true);
            popupWindow.Touchable = true;
            popupWindow.SetBackgroundDrawable(new ColorDrawable(Color.White));
            popupWindow.OutsideTouchable = true;
            popupWindow.AnimationStyle = Resource.Style.popupAnimation;
        }

        /// <summary>
        /// Loads the active job and derives its CRS and the grid-coordinate flag.
        /// </summary>
        protected override void InitConfig()
        {
            jobPoco = PlateauService.jobService.GetActiveJob();
            crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
        }

        protected override void InitViews()
        {

        }

        /// <summary>
        /// After map settings return Ok, it reloads the saved settings and applies auto-scroll, map
        /// source and online base map to the map view. It also switches the position strip
        /// background to match.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if(requestCode == AtomRequestCode.map_settings && resultCode == Result.Ok)
                {
                    MapSettingsPoco mapSettings = PlateauService.utilService.GetMapSettings();
                    if (mapSettings != null)
                    {
                        mapFragment.mapView.AutoScroll = mapSettings.AutoScroll;
                        mapFragment.mapView.MapServiceName = mapSettings.MapSource;
                        mapFragment.mapView.ShowBaseMap = mapSettings.OnlineMap;
                        ChangePositionBackground(mapSettings.OnlineMap);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the white button drawable over an online base map and the plain background
        /// otherwise. The map fragment also calls this through OnChangePositionBackground.
        /// </summary>
        private void ChangePositionBackground(bool showMap)
        {
            positionReportFragment.SetLiteLayoutBackground(showMap ? Resource.Drawable.white_button : Resource.Drawable.background);
        }

        /// <summary>
        /// In survey mode, Back first stores the measure config as the result, then falls through
        /// to the base handling. Volume-down triggers a measurement and consumes the key; outside
        /// survey mode it goes to the base.
        /// </summary>
        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            try 
            { 
                if(keyCode == Keycode.Back)
                {
                    if (mapParam.DoSurvey)
                    {
                        ReturnToSurvey();
                    }
                }
                else if(keyCode == Keycode.VolumeDown)
                {
                    if (mapParam.DoSurvey)
                    {
                        surveyOperationFragment.InvokeMeasureHandler();
                        return true;
                    }
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch(Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Volume-down is always consumed on key down so the system volume does not change. The
        /// action itself happens in OnKeyUp.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown)
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        /// <summary>
        /// The home/up button stores the survey result the same way as Back before the base
        /// handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (mapParam.DoSurvey)
                    {
                        ReturnToSurvey();
                    }
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Log.Logger<MapActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stops continuous measuring if it is running, packs the panel's current settings into a
        /// MapMeasureConfig and sets it as the Ok result for the caller. It does not close the
        /// activity; its callers continue to base handling afterwards.
        /// </summary>
        void ReturnToSurvey()
        {
            // Captured before stopping, so the result still records that continuous measuring was
            // running.
            bool isContinuousWorking = surveyOperationFragment.IsContinuousWorking;
            if (isContinuousWorking)
            {
                surveyOperationFragment.StopContinuousSurvey();
            }
            MapMeasureConfig measureConfig = new MapMeasureConfig();
            measureConfig.ptName = surveyOperationFragment.PointName;
            measureConfig.ptCode = surveyOperationFragment.PointCode;
            measureConfig.ptPhoto = surveyOperationFragment.Photo;
            measureConfig.epoches = surveyOperationFragment.Epoches;
            measureConfig.timeInterval = surveyOperationFragment.TimeInterval;
            measureConfig.distanceInterval = surveyOperationFragment.DistanceInterval;
            measureConfig.isContinuousTime = surveyOperationFragment.IsContinuousTime;
            measureConfig.isContinuousWorking = isContinuousWorking;
            Intent intent = new Intent(this, mapParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(measureConfig));
            SetResult(Result.Ok, intent);
        }
    }
}
