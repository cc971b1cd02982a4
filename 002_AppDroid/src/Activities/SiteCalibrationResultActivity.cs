/*
 * Displays the parameters solved by a site calibration and, on request, turns them into a new
 * custom coordinate system for the active job. A CalcResultParam arrives as JSON in the intent,
 * and its calcType string, compared against localized resource strings, decides which of the three
 * result tables (plane transformation, constant elevation fit, inclined plane) are shown and
 * filled. The same comparison later decides which horizontal and vertical adjustments go into the
 * new system. Tapping the residual row opens SiteCalibrationResidualRmsActivity. Tapping apply
 * asks for a name, creates and saves the system, re-transforms the job's target points and
 * broadcasts a close action that this activity also listens for.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;
using System;
using System.Globalization;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Droid.Adapters;
using App.Services.Interface;


namespace App.Droid.Activities
{
    [Activity(Label = "CalculationResultActivity", Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    public class SiteCalibrationResultActivity : AtomBaseActivity
    {
        #region ATTENTION: Controllers
        //xml控件
        private TableLayout planeTransTable;
        private TableRow planeTransRow;

        //平面四参数求解结果
        private DistanceTextView originNorthing;
        private DistanceTextView originEasting;
        private DistanceTextView northingTransform;
        private DistanceTextView eastingTransform;
        private AngleTextView rotation;
        private DecimalTextView planeTransScale;

        //高程拟合求解结果
        private TableLayout constantTable;
        private TableRow constantRow;
        private DistanceTextView constant;

        //平面拟合求解结果
        private TableLayout inclinedPlaneTable;
        private TableRow inclinedPlaneRow;
        private DistanceTextView inclinePlaneOriginNorthing;
        private DistanceTextView inclinePlaneOriginEasting;
        private DecimalTextView inclinePlaneSlopeNorth;
        private DecimalTextView inclinePlaneSlopeEast;
        private DistanceTextView inclinePlaneConstant;

        //残差
        private TableRow residualRms;
        /// <summary>
        /// Starts the naming dialog that creates the new coordinate system from the calibration.
        /// </summary>
        private Button apply;

        #endregion

        #region ATTENTION: Parameters
        //un-transfer parameters
        private JobPoco jobPoco;
        //navigation parameters
        public CalcResultParam calcResultParam;
        /// <summary>
        /// Registered in InitReceiver and unregistered in DestroyEvents; it closes this screen when
        /// the calibration is applied.
        /// </summary>
        private ActionReceiver closeReceiver;
        #endregion

        protected override void SetContentView()
        {  
            SetContentView(Resource.Layout.SiteCalibrationResultActivity);
        }

        protected override void Initialize()
        {
            // The parameter is read before base.Initialize() is called, so it is already set if
            // the base setup goes on to InitConfig, which depends on calcType.
            calcResultParam = Newtonsoft.Json.JsonConvert.DeserializeObject<CalcResultParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
            // The close receiver is registered only after the base setup has run.
            InitReceiver();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The title is set again on every resume, so it reflects the job that is active at
            // that moment.
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.site_calibration_title_apply), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents()
        {
            // The null checks skip detaching when a view was never bound.
            if (residualRms != null)
                residualRms.Click -= residualRms_Click;
            if (apply != null)
                apply.Click -= apply_Click;

            // Pairs with RegisterReceiver in InitReceiver.
            if (closeReceiver != null)
                UnregisterReceiver(closeReceiver);
        }
        protected override void DestroyObjects()
        {
        }
        #region ATTENTION:Processes

        protected override void FindViews()
        {
            planeTransTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.tableLayout_calibration_result_plane_trans);
            planeTransRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow_calibration_result_plane_trans);
            originNorthing = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_origin_north);
            originEasting = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_origin_east);
            northingTransform = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_north_transform);
            eastingTransform = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_east_transform);
            rotation = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.angleTextView_calibration_result_rotation);
            planeTransScale = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.decimalTextView_calibration_result_scale);
            constantTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.tableLayout_calibration_result_elevation_fit);
            constantRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow_calibration_result_elevation_fit);
            constant = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_constant);
            inclinedPlaneTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.tableLayout_calibration_result_plane_fit);
            inclinedPlaneRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow_calibration_result_plane_fit);
            inclinePlaneOriginNorthing = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_hold_north);
            inclinePlaneOriginEasting = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_hold_east);
            inclinePlaneSlopeNorth = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.decimalTextView_calibration_result_slope_north);
            inclinePlaneSlopeEast = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.decimalTextView_calibration_result_slope_east);
            inclinePlaneConstant = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_plane_fit_constant);
            residualRms = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow_calibration_result_plane_fit_residual_rms);
            apply = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.button_calibration_result_apply);
        }
        protected override void InitFields()
        {

        }
        protected override void InitConfig()
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                // On failure the method stops before any table visibility is changed or any value
                // is written, so the layout keeps its default state.
                if (!jobPoco.Status.IsSuccess())
                {
                    BasePopupMethods.AlertOK(this, Resource.String.db_failed_get_active_job);
                    return;
                }

                // calcType is matched as text against localized strings, so a value built from
                // other resource text matches none of the branches and nothing is shown.
                if (calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans))
                {
                    planeTransTable.Visibility = ViewStates.Visible;
                    constantTable.Visibility = ViewStates.Gone;
                    inclinedPlaneTable.Visibility = ViewStates.Gone;

                    DisplayPlanTrans();
                }
                else if (calcResultParam.calcType == Resources.GetString(Resource.String.elevation_fit))
                {
                    planeTransTable.Visibility = ViewStates.Gone;
                    constantTable.Visibility = ViewStates.Visible;
                    inclinedPlaneTable.Visibility = ViewStates.Gone;

                    DisplayConstant();
                }
                else if (calcResultParam.calcType == Resources.GetString(Resource.String.inclined_plane))
                {
                    planeTransTable.Visibility = ViewStates.Gone;
                    constantTable.Visibility = ViewStates.Gone;
                    inclinedPlaneTable.Visibility = ViewStates.Visible;

                    DisplayInclinedPlane();
                }
                else
                {
                    // The combined types show the plane table and exactly one vertical table:
                    // plane_trans_inclined_plane shows the plane and inclined-plane tables and
                    // hides the constant table.
                    if (calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_elevation_fit) || calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_inclined_plane))
                    {
                        planeTransTable.Visibility = ViewStates.Visible;
                        
                        DisplayPlanTrans();

                        if (calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_elevation_fit))
                        {
                            constantTable.Visibility = ViewStates.Visible;
                            inclinedPlaneTable.Visibility = ViewStates.Gone;

                            DisplayConstant();
                        }
                        else if (calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_inclined_plane))
                        {
                            constantTable.Visibility = ViewStates.Gone;
                            inclinedPlaneTable.Visibility = ViewStates.Visible;

                            DisplayInclinedPlane();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so the screen can be left partly filled.
                this.Logger().Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// Fills the plane transformation table from horizontalAdjust, formatting every value with
        /// invariant culture.
        /// </summary>
        private void DisplayPlanTrans()
        {
            originNorthing.DistanceText = calcResultParam.horizontalAdjust.OriginNorth.ToString(CultureInfo.InvariantCulture);
            originEasting.DistanceText = calcResultParam.horizontalAdjust.OriginEast.ToString(CultureInfo.InvariantCulture);
            northingTransform.DistanceText = calcResultParam.horizontalAdjust.TranslationNorth.ToString(CultureInfo.InvariantCulture);
            eastingTransform.DistanceText = calcResultParam.horizontalAdjust.TranslationEast.ToString(CultureInfo.InvariantCulture);
            // Rotation is held in radians and shown in degrees after BaseUnitMethods.TransAngle;
            // GetHorizontalAdjustment uses the raw radian value instead.
            rotation.AngleText = BaseUnitMethods.TransAngle(Radian.ToDegree(calcResultParam.horizontalAdjust.Rotation), 360, 0).ToString(CultureInfo.InvariantCulture);
            // "F8" fixes eight decimals, so a scale of 1.0000123456789 is shown as "1.00001235".
            planeTransScale.DecimalText = calcResultParam.horizontalAdjust.ScaleFactor.ToString("F8",CultureInfo.InvariantCulture);
        }
        private void DisplayConstant()
        {
            // Only the constant is shown for the elevation fit; the same field feeds the
            // inclined-plane constant.
            constant.DistanceText = calcResultParam.verticalAdjust.Constant.ToString(CultureInfo.InvariantCulture);
        }
        private void DisplayInclinedPlane()
        {
            inclinePlaneOriginNorthing.DistanceText = calcResultParam.verticalAdjust.OriginNorth.ToString(CultureInfo.InvariantCulture);
            inclinePlaneOriginEasting.DistanceText = calcResultParam.verticalAdjust.OriginEast.ToString(CultureInfo.InvariantCulture);
            // Slopes are shown multiplied by one million, so a slope of 0.000002 appears as 2;
            // GetVerticalAdjustment passes the unscaled slopes.
            inclinePlaneSlopeNorth.DecimalText = (calcResultParam.verticalAdjust.SlopeNorth * 1000000).ToString(CultureInfo.InvariantCulture);
            inclinePlaneSlopeEast.DecimalText = (calcResultParam.verticalAdjust.SlopeEast * 1000000).ToString(CultureInfo.InvariantCulture);
            inclinePlaneConstant.DistanceText = calcResultParam.verticalAdjust.Constant.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region ATTENTION:Events

        protected override void InitViews()
        {
            // Handlers attached here are detached in DestroyEvents.
            residualRms.Click += residualRms_Click;

            apply.Click += apply_Click;
        }

        private void planeTransResidualRms_Click(object sender, EventArgs e)
        {
            try
            {
                if (calcResultParam.ResidualRms.Reziduals == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.calibration_values_do_not_exist);
                    return;
                }
                Intent intent = new Intent(this, typeof(SiteCalibrationResidualRmsActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                var residualRmsParam = new ResidualRMSParam();
                residualRmsParam.residualRmsType = ResidualRMSType.PlaneTrans;
                residualRmsParam.residualRms = calcResultParam.ResidualRms;
                intent.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(residualRmsParam));
                StartActivity(intent);

            }
            catch (Exception exception)
            {
                exception.ToString();
            }
        }

        private void residualRms_Click(object sender, EventArgs e)
        {
            try
            {
                // Without residuals an alert is shown and the residual screen is not opened.
                if (calcResultParam.ResidualRms.Reziduals == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.calibration_values_do_not_exist);
                    return;
                }
                Intent intent = new Intent(this, typeof(SiteCalibrationResidualRmsActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                var residualRmsParam = new ResidualRMSParam();
                // Only the residual data is set here; the object is serialized under NavToKey and
                // read back by SiteCalibrationResidualRmsActivity.Initialize.
                residualRmsParam.residualRms = calcResultParam.ResidualRms;
                intent.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(residualRmsParam));
                StartActivity(intent);

            }
            catch (Exception exception)
            {
                exception.ToString();
            }
        }
        private void ShowVerticalAdjustResidualRms(VerticalAdjustmentTypes type)
        {
        }

        private void apply_Click(object sender, EventArgs e)
        {
            try
            {
                // Applying takes two dialogs: a confirmation first, then a name input built from
                // input_edit_text.
                BasePopupMethods.AlertConfirm(this, Resource.String.text_create_coord_sys, Resource.String.alert_input_name, () =>
                {
                    // The inflated EditText is disposed on every path that returns true and in the
                    // cancel callback, so each of those paths ends by releasing it.
                    var editText = (EditText)this.LayoutInflater.Inflate(Resource.Layout.input_edit_text, null);
                    BasePopupMethods.AlertCustomView(this, Resource.String.alert_input_name, editText, () =>
                    {
                        try
                        {
                            BaseMiscMethods.HideKeyboard(this, editText.WindowToken);
                            // A name that is empty or only spaces, or that already exists among
                            // the zone names of the customized system, is rejected; the validation
                            // helpers show their own popups.
                            if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, editText.Text, Resource.String.alert_invalid_name))
                                return false;

                            if (BaseValidateMethods.IsInputExist(this, editText.Text, PlateauService.coordSysService.GetZoneNamesOfSystem(PlateauService.coordSysService.CustomizedSystem).ToList()))
                                return false;

                            // The new system keeps the datum, geoid and shift grid of the job's
                            // current system, and takes its projection and both adjustments from
                            // the calibration.
                            ICrs selectedCoordSys = PlateauService.coordSysService.GetCoordSys(jobPoco.CoordSys.SystemName, jobPoco.CoordSys.ZoneName);
                            ICrs coordSys = PlateauService.coordSysService.CreateCoordSys(editText.Text, selectedCoordSys.Datum, selectedCoordSys.Geoid,
                                                                                            selectedCoordSys.ShiftGrid, GetProjection(selectedCoordSys),
                                                                                            GetHorizontalAdjustment(selectedCoordSys),
                                                                                            GetVerticalAdjustment(selectedCoordSys));
                            if (coordSys == null)
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.text_create_coord_sys_fail);
                            }
                            else
                            {
                                // The job is switched to the newly created system, with its update
                                // time copied from the system's UpdatedUtc.
                                jobPoco.CoordSys = new CoordSysPoco(
                                    coordSys.SystemName,
                                    coordSys.Name,
                                    PlateauService.coordSysService, false)
                                {
                                    UpdateTime = coordSys.UpdatedUtc,
                                };

                                // If saving the job fails, the alert is shown, the view is
                                // disposed and no data set or point is updated.
                                if (!PlateauService.jobService.Save(jobPoco).Status.IsSuccess())
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.save_calibration_to_job_failed);
                                    BaseDisposeMethods.DisposeView(editText);
                                    return true;
                                }

                                // When the data set SRID update succeeds, the target points are
                                // re-transformed and CloseSiteCalibration is broadcast; this
                                // activity's own closeReceiver gets that broadcast and calls
                                // HideAndClose.
                                if (AtomDataMethods.UpdateDataSetSrid(jobPoco))
                                {
                                    //更新目标点的平面坐标
                                    UpdateTargetPoints(coordSys);
                                    BasePopupMethods.ToastShow(this, Resource.String.apply_site_calibration_success, ToastLength.Short);
                                    Intent intent = new Intent();
                                    intent.SetAction(AtomBroadcastCode.CloseSiteCalibration);
                                    SendBroadcast(intent);
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.apply_site_calibration_failed);
                                }
                            }

                            BaseDisposeMethods.DisposeView(editText);
                        }
                        catch (Exception exception)
                        {
                            // Any exception while creating or applying the system shows the same
                            // failure alert as a failed SRID update, then it is logged.
                            BasePopupMethods.AlertOK(this, Resource.String.apply_site_calibration_failed);
                            BaseDisposeMethods.DisposeView(editText);
                            this.Logger().Error(exception.ToString());
                        }
                        return true;
                    }, null, 0, (sc, ec) =>
                    {
                        BaseMiscMethods.HideKeyboard(this, editText.WindowToken);
                        BaseDisposeMethods.DisposeView(editText);
                    });
                    return true;
                });
            }
            catch (Exception exception)
            {
                this.Logger().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Chooses the projection for the new system: the existing one, or a local transverse
        /// mercator built from the first point pair.
        /// </summary>
        private Projection GetProjection(ICrs coordSys)
        {
            // For a system with no datum and no projection, the first four default parameters are
            // overwritten from the first point pair: latitude and longitude from Item1, north and
            // east from Item2. This needs PointPairList to hold at least one pair.
            if (AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
            {
                var descs = PlateauService.coordSysService.GetParamDescsByType(ProjectionTypes.LocalTransverseMercator);
                var values = PlateauService.coordSysService.GetDefaultParamValue(descs);

                values[0] = jobPoco.PointPairList[0].Item1.Latitude;
                values[1] = jobPoco.PointPairList[0].Item1.Longitude;
                values[2] = jobPoco.PointPairList[0].Item2.North;
                values[3] = jobPoco.PointPairList[0].Item2.East;

                return new Projection(ProjectionTypes.LocalTransverseMercator, descs, values);
            }
            else
            {
                return coordSys.Projection;
            }
        }

        /// <summary>
        /// Chooses the horizontal adjustment for the new system from calcType.
        /// </summary>
        private HorizontalAdjustment GetHorizontalAdjustment(ICrs coordSys)
        {
            // Only the three calc types that include the plane transformation produce a horizontal
            // adjustment; elevation_fit and inclined_plane get HorizontalAdjustment.None.
            if (calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans) ||
                calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_elevation_fit) ||
                calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_inclined_plane))
            {
                return new HorizontalAdjustment(
                    calcResultParam.horizontalAdjust.OriginNorth, 
                    calcResultParam.horizontalAdjust.OriginEast,
                    calcResultParam.horizontalAdjust.TranslationNorth, 
                    calcResultParam.horizontalAdjust.TranslationEast, 
                    new Radian(calcResultParam.horizontalAdjust.Rotation),
                    calcResultParam.horizontalAdjust.ScaleFactor);
            }
            else
            {
                return HorizontalAdjustment.None;
            }
        }
        /// <summary>
        /// Chooses the vertical adjustment for the new system from calcType.
        /// </summary>
        private VerticalAdjustment GetVerticalAdjustment(ICrs coordSys)
        {
            // The constant fit uses only the constant: elevation_fit or plane_trans_elevation_fit
            // gives VerticalAdjustment(Constant).
            if (calcResultParam.calcType == Resources.GetString(Resource.String.elevation_fit) ||
                calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_elevation_fit))
            {
                return new VerticalAdjustment(calcResultParam.verticalAdjust.Constant);
            }
            else if (calcResultParam.calcType == Resources.GetString(Resource.String.inclined_plane) ||
                     calcResultParam.calcType == Resources.GetString(Resource.String.plane_trans_inclined_plane))
            {
                return new VerticalAdjustment(
                    calcResultParam.verticalAdjust.OriginNorth, 
                    calcResultParam.verticalAdjust.OriginEast, 
                    calcResultParam.verticalAdjust.SlopeNorth, 
                    calcResultParam.verticalAdjust.SlopeEast,
                    calcResultParam.verticalAdjust.Constant);
            }
            else
            {
                return VerticalAdjustment.None;
            }
        }
        /// <summary>
        /// Writes each target point (Item2 of every pair) back to its geo feature after
        /// transforming it.
        /// </summary>
        private void UpdateTargetPoints(ICrs crs)
        {
            for (int i = 0; i < jobPoco.PointPairList.Count; i++)
            {
                var targetPoint = jobPoco.PointPairList[i].Item2;
                // The feature is fetched before the point is transformed, and the transformed
                // point is then written into it and updated through the data service.
                var geoFeature = PlateauService.dataService.GetGeoFeature(targetPoint.Id);
                // The point is transformed between the newly created crs and the coordinate
                // service's DefaultCrs.
                PlateauService.dataService.TransformPointCoordinate(targetPoint, crs, PlateauService.coordSysService.DefaultCrs, true);
                PlateauService.dataService.SetGeoFeature(geoFeature, targetPoint);
                PlateauService.dataService.UpdateGeoFeature(geoFeature);
            }
        }
        #endregion
        private void InitReceiver()
        {
            // Listens for the CloseSiteCalibration action that apply_Click broadcasts after a
            // successful apply.
            closeReceiver = new ActionReceiver(CloseHandler);
            IntentFilter closeIntentFilter = new IntentFilter(AtomBroadcastCode.CloseSiteCalibration);
            RegisterReceiver(closeReceiver, closeIntentFilter);
        }
        /// <summary>
        /// Closes this screen whenever the close action is received.
        /// </summary>
        private void CloseHandler(Context context, Intent intent)
        {
            HideAndClose();
        }
    }
}
