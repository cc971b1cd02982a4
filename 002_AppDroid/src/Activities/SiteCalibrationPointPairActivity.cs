/*
 * Shows the active job's source/target point pairs, lets the user edit or delete a pair through a
 * long-press menu, and on Calc runs the site calibration fit chosen by the calcType label passed
 * in the launch intent. The job, its coordinate system (crs) and the Datas list are shared across
 * the handlers. Datas holds the same tuple instances as jobPoco.PointPairList. The adapter built
 * in FindViews must exist before InitConfig fills the list and notifies it. A calculation first
 * rewrites each source point's north/east/elevation from its latitude/longitude/height through
 * crs, then builds CalibrationPointPair inputs and calls the fit for the selected ControlRange. It
 * then opens SiteCalibrationResultActivity with the fitted parameters serialized as JSON. A close
 * broadcast ends the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Services;
using App.Droid.Methods;
using App.Droid.Utils;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Globalization;
using Brimeto.Ems.Calculation;
using App.Services.Poco;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Newtonsoft.Json;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// Calculation Point Pair Activity
    /// </summary>
    [Activity(Label = "CalculationPointPairActivity",
        ScreenOrientation = ScreenOrientation.Portrait,
        Icon = "@drawable/ic_action_atom",
        ConfigurationChanges = ConfigChanges.Locale |
                               ConfigChanges.KeyboardHidden |
                               ConfigChanges.Orientation |
                               ConfigChanges.ScreenSize |
                               ConfigChanges.LayoutDirection
    )]
    public class SiteCalibrationPointPairActivity : AtomBaseActivity
    {
        /// <summary>
        /// Backing list for the table. The adapter is constructed from this list in FindViews, and
        /// the code keeps the same instance throughout, changing it only with AddRange, RemoveAt
        /// and Clear, each followed by NotifyDataSetChanged.
        /// </summary>
        private List<Tuple<PointPoco, PointPoco>> datas = new List<Tuple<PointPoco, PointPoco>>();
        #region Propertys

        public List<Tuple<PointPoco, PointPoco>> Datas
        {
            get { return datas; }
            set { datas = value; }
        }

        #endregion

        #region Views
        private ListView pointPairTable;
        private ListViewPointPairListAdapter pointPairTableAdapter;
        private Button calc;
        #endregion

        /// <summary>
        /// Active job loaded in InitConfig and reloaded after an edit. Its PointPairList is what
        /// the calculations read and what a delete saves.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Set in InitConfig only when the job's coordinate system passes one of the two checks
        /// there. TransformPointPairList may replace it with a newly created system before a
        /// calculation.
        /// </summary>
        private ICrs crs;
        /// <summary>
        /// Parsed from the launch intent. Its calcType label selects the fit in GetContralRange and
        /// is forwarded unchanged to the result screen.
        /// </summary>
        public CalcPointPairParam calcPointPairParam;
        /// <summary>
        /// Registered in InitReceiver and unregistered in DestroyEvents.
        /// </summary>
        private ActionReceiver closeReceiver;
        #region Overrides
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.SiteCalibrationPointPair);
        }
        protected override void Initialize()
        {
            // The launching screen passes CalcPointPairParam as a JSON string under
            // ConstValue.NavToKey. It is parsed here, ahead of base.Initialize and the receiver
            // registration.
            calcPointPairParam = JsonConvert.DeserializeObject<CalcPointPairParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
            InitReceiver();
        }
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // The title combines the site calibration string with the active job.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.txt_site_calibration), PlateauService.jobService.ActiveJob);
            }
        }
        protected override void DestroyEvents()
        {
            // Removes the handlers attached in InitViews and the receiver from InitReceiver. The
            // null checks let this run even when those steps did not complete.
            if (pointPairTable != null)
            {
                pointPairTable.ItemLongClick -= pointPairTable_ItemLongClick;
            }
            if (calc != null)
            {
                calc.Click -= calc_Click;
            }
            if (closeReceiver != null)
            {
                UnregisterReceiver(closeReceiver);
            }
        }
        protected override void DestroyObjects() { }
        protected override void FindViews()
        {
            pointPairTable = viewList.FindViewById<ListView>(this, Resource.Id.lvPointPair);
            // Datas is still empty at this point; InitConfig fills it and calls
            // NotifyDataSetChanged on this adapter.
            pointPairTableAdapter = new ListViewPointPairListAdapter(this, Datas);
            pointPairTable.Adapter = pointPairTableAdapter;

            calc = viewList.FindViewById<Button>(this, Resource.Id.btnCalc);
        }
        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            jobPoco = PlateauService.jobService.GetActiveJob();
            if (jobPoco != null)
            {
                // crs is looked up only for an existing system or the no-datum-no-projection kind;
                // in any other case the field keeps its previous value.
                if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) || AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
                {
                    crs = PlateauService.coordSysService.GetCoordSys(jobPoco.CoordSys.SystemName, jobPoco.CoordSys.ZoneName);
                }
            }
            if (jobPoco != null)
            {
                // AddRange copies references, so Datas and jobPoco.PointPairList share the same
                // tuples and PointPoco objects. Values written into source points during a
                // calculation therefore also appear in the table's data.
                Datas.AddRange(jobPoco.PointPairList);
            }
            // Runs even when no job was found, so the table then shows an empty list.
            pointPairTableAdapter.NotifyDataSetChanged();
        }
        protected override void InitViews()
        {
            pointPairTable.ItemLongClick += pointPairTable_ItemLongClick;
            calc.Click += calc_Click;
        }

        /// <summary>
        /// selectAction and action are built in the same order, so each label sits at the same
        /// index as its action: modify first, delete second. e.Position indexes both Datas and
        /// jobPoco.PointPairList, which hold the pairs in the same order.
        /// </summary>
        private void pointPairTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var activity = this;
            var selectAction = new List<string>();
            selectAction.Add(Resources.GetString(Resource.String.txt_modify));
            selectAction.Add(Resources.GetString(Resource.String.txt_delete));

            var action = new List<Action>();
            action.Add(new Action(() =>
            {
                try
                {
                    // Opens the pair editor in Edit mode for the pressed row. The reply arrives in
                    // OnActivityResult under site_calibration_pair_modify, which reloads the list.
                    Intent intent = new Intent(this, typeof(SiteCalibrationActivity));
                    SiteCalibrationParam param = new SiteCalibrationParam()
                    {
                        typeActivity = this.GetType(),
                        type = OperationType.Edit,
                        index = e.Position
                    };
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                    StartActivityForResult(intent, AtomRequestCode.site_calibration_pair_modify);
                }
                catch (Exception ex)
                {
                    Logger<SiteCalibrationPointPairActivity>(this).Error(ex.ToString());
                }
            }));
            action.Add(new Action(() =>
            {
                try
                {
                    // The pair is removed from the job and saved before Datas is changed, so the
                    // two lists keep matching indexes. If RemoveAt or Save throws, the exception
                    // is only logged and Datas is left as it was.
                    jobPoco.PointPairList.RemoveAt(e.Position);
                    PlateauService.jobService.Save(jobPoco);

                    Datas.RemoveAt(e.Position);
                    pointPairTableAdapter.NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    Logger<SiteCalibrationPointPairActivity>(this).Error(ex.ToString());
                }
            }));

            BasePopupMethods.AlertSelect(activity,
                                         selectAction, action,
                                         Resources.GetString(Resource.String.txt_select), null);
        }
        private void calc_Click(object sender, EventArgs e)
        {
            try
            {
                // A fit needs at least two pairs. With fewer, an alert is shown and nothing is
                // transformed or computed.
                if (jobPoco.PointPairList.Count < 2)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txt_point_pair_two_messages);
                    return;
                }
                // TransformPointPairList shows its own alert before returning false, so this only
                // stops the calculation.
                if (!TransformPointPairList()) return;

                List<CalibrationPointPair> calcList = ConvertToCalibrationPointPair();

                // The range is derived from the calcType label and then stamped on every pair. For
                // example, the elevation_fit label gives Vertical for all pairs.
                var contralrange = GetContralRange();
                calcList.ForEach(p => { p.ControlRange = contralrange; });

                // isTrue flags a failed fit in any branch. The flagging branch breaks out of the
                // switch early, and the shared failure alert below reports it.
                var resultCalc = (SiteAdjustmentResult)null;

                CalcResultParam param = new CalcResultParam();
                bool isTrue = false;
                switch (contralrange)
                {
                    // Horizontal fills only horizontalAdjust. Residuals and RMS come from the same
                    // calibrator result.
                    case ControlRange.Horizontal:
                        resultCalc = PlateauService.calculateService.CalibratorCalculate(calcList);
                        if (resultCalc == null)
                        {
                            isTrue = true; break;
                        }
                        param.horizontalAdjust = GetHorizontalParam(resultCalc);
                        param.ResidualRms = new NavResidualRms();
                        param.ResidualRms.Reziduals = resultCalc.Residuals.Select(x => x.Residual).ToList();
                        param.ResidualRms.RMS = resultCalc.RMS;
                        break;
                    // Full takes both the horizontal and the vertical parameters from a single
                    // calibrator result.
                    case ControlRange.Full:
                        resultCalc = PlateauService.calculateService.CalibratorCalculate(calcList);
                        if (resultCalc == null)
                        {
                            isTrue = true; break;
                        }
                        param.horizontalAdjust = GetHorizontalParam(resultCalc);
                        param.verticalAdjust = GetVerticalParam(resultCalc);

                        param.ResidualRms = new NavResidualRms();
                        param.ResidualRms.Reziduals = resultCalc.Residuals.Select(x => x.Residual).ToList();
                        param.ResidualRms.RMS = resultCalc.RMS;
                        break;
                    // Full_Auto takes the horizontal part from the calibrator, but the vertical
                    // part, residuals and RMS come from the separate constant fit. Either fit
                    // returning null fails the whole calculation.
                    case ControlRange.Full_Auto:
                        resultCalc = PlateauService.calculateService.CalibratorCalculate(calcList);
                        if (resultCalc == null)
                        {
                            isTrue = true; break;
                        }
                        param.horizontalAdjust = GetHorizontalParam(resultCalc);

                        param.verticalAdjust = new VerticalAdjustmentNav();
                        var result = CalculateConst(calcList);
                        if (result == null) { isTrue = true; break; }
                        param.verticalAdjust.Constant = result.ConstantAdjustment;

                        param.ResidualRms = new NavResidualRms();
                        param.ResidualRms.Reziduals = result.Residuals.Select(x => x.Residual).ToList();
                        param.ResidualRms.RMS = result.RMS;
                        break;
                    // Vertical skips the calibrator and uses only the constant height fit.
                    case ControlRange.Vertical:
                        var c = CalculateConst(calcList);

                        if (c == null)
                        {
                            isTrue = true; break;
                        }

                        param.verticalAdjust = new VerticalAdjustmentNav();
                        param.verticalAdjust.Constant = c.ConstantAdjustment;

                        param.ResidualRms = new NavResidualRms();
                        param.ResidualRms.Reziduals = c.Residuals.Select(x => x.Residual).ToList();
                        param.ResidualRms.RMS = c.RMS;
                        break;
                    // VerticalInclined uses the inclined plane fit and maps all its vertical
                    // fields through GetVerticalParam.
                    case ControlRange.VerticalInclined:
                        var i = CalculteInclined(calcList);
                        if (i == null) { isTrue = true; break; }
                        param.verticalAdjust = GetVerticalParam(i);

                        param.ResidualRms = new NavResidualRms();
                        param.ResidualRms.Reziduals = i.Residuals.Select(x => x.Residual).ToList();
                        param.ResidualRms.RMS = i.RMS;
                        break;
                }
                if (isTrue)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txt_calc_false_messages);
                    return;
                }
                // Forwarding calcType and this activity type lets the result screen know which fit
                // produced the values and where it was opened from.
                param.calcType = calcPointPairParam.calcType;
                param.typeActivity = this.GetType();
                var intent = new Intent(this, typeof(SiteCalibrationResultActivity));
                // With ClearTop plus SingleTop, an existing result activity in the task is brought
                // forward and receives this intent, and the activities above it are finished.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                // Any exception from the transform, conversion or fit is logged and reported with
                // the same alert as a null result.
                Logger<SiteCalibrationPointPairActivity>(this).Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.txt_calc_false_messages);
            }
        }
        private SiteAdjustmentResult CalculateConst(List<CalibrationPointPair> list)
        {
            // Returns null when CalculateConstant reports false, and calc_Click treats that as a
            // failure. The fit reads jobPoco.PointPairList, whose source points were just updated;
            // the list argument is only stored as InputCollection.
            SiteAdjustmentResult result = null;
            VerticalAdjustment adjust;
            VerticalConstantCorrection correction;
            if (PlateauService.calculateService.CalculateConstant(jobPoco.PointPairList, out adjust, out correction))
            {
                result = new SiteAdjustmentResult();
                result.ConstantAdjustment = adjust.Constant;
                // Each raw residual value is wrapped in a Residuals object so the result has the
                // same shape as a calibrator result.
                result.Residuals = correction.Rezidual.Select(r => new Residuals() { Residual = r }).ToList();
                result.InputCollection = list;
            }
            return result;
        }
        private SiteAdjustmentResult CalculteInclined(List<CalibrationPointPair> list)
        {
            // The result object is created up front and filled from the out values of the inclined
            // plane fit: origin, constant, the two slopes and per-point residuals.
            SiteAdjustmentResult result = new SiteAdjustmentResult();
            VerticalAdjustment adjust;
            VerticalInclinedCorrection correction;
            PlateauService.calculateService.CalculateInclinedPlane(jobPoco.PointPairList, out adjust, out correction);
            result.VertOriginNorth = adjust.OriginNorth;
            result.VertOriginEast = adjust.OriginEast;
            result.ConstantAdjustment = adjust.Constant;
            result.SlopeNorth = adjust.SlopeNorth;
            result.SlopeEast = adjust.SlopeEast;
            result.Residuals = correction.Rezidual.Select(r => new Residuals() { Residual = r }).ToList();
            result.InputCollection = list;
            return result;
        }
        /// <summary> 参数转换 水平 计算结果到参数</summary>
        private HorizontalAdjustmentNav GetHorizontalParam(SiteAdjustmentResult result)
        {
            // Copies the horizontal origin, rotation, scale and translations from the fit into the
            // object serialized for the result screen.
            return new HorizontalAdjustmentNav()
            {
                OriginNorth = result.HorOriginNorth,
                OriginEast = result.HorOriginEast,
                Rotation = result.Rotation,
                ScaleFactor = result.Scale,
                TranslationNorth = result.TransNorth,
                TranslationEast = result.TransEast
            };
        }
        private VerticalAdjustmentNav GetVerticalParam(SiteAdjustmentResult result)
        {
            // Copies the vertical origin, slopes and constant. For a constant-only result, the
            // origin and slope fields carry whatever SiteAdjustmentResult holds by default.
            return new VerticalAdjustmentNav()
            {
                OriginNorth = result.VertOriginNorth,
                OriginEast = result.VertOriginEast,
                SlopeNorth = result.SlopeNorth,
                SlopeEast = result.SlopeEast,
                Constant = result.ConstantAdjustment
            };
        }
        private List<CalibrationPointPair> ConvertToCalibrationPointPair()
        {
            // Item1 becomes the source and Item2 the target, one pair per job pair in list order,
            // each marked IsInUse. The source North/East/Elev are the values
            // TransformPointPairList wrote just before this call.
            return jobPoco.PointPairList.Select(x => new CalibrationPointPair()
            {
                PointSource = new CalibrationPoint()
                {
                    Lat = x.Item1.Latitude,
                    Lon = x.Item1.Longitude,
                    Height = x.Item1.Height,
                    North = x.Item1.North,
                    East = x.Item1.East,
                    Elev = x.Item1.Elevation
                },
                PointTarget = new CalibrationPoint()
                {
                    Lat = x.Item2.Latitude,
                    Lon = x.Item2.Longitude,
                    Height = x.Item2.Height,
                    North = x.Item2.North,
                    East = x.Item2.East,
                    Elev = x.Item2.Elevation
                },
                IsInUse = true
            }).ToList();
        }
        /// <summary>
        /// Maps the localized calcType label to a ControlRange by comparing it with resource
        /// strings, so it depends on the caller passing exactly those strings in the same locale.
        /// Any unmatched label falls back to Full. These are the labels SiteCalibrationResultActivity
        /// reads: plane transformation + elevation fit maps to Full_Auto, which uses a constant
        /// vertical fit; plane transformation + inclined plane maps to Full.
        /// </summary>
        private ControlRange GetContralRange()
        {
            var result = ControlRange.Full;
            // Each label is compared with a resource string in turn, and the first match wins. For
            // example, a calcType equal to the inclined_plane string gives VerticalInclined, which
            // calc_Click routes to CalculteInclined only.
            if (calcPointPairParam.calcType == Resources.GetString(Resource.String.plane_trans))
            {
                result = ControlRange.Horizontal;
            }
            else if (calcPointPairParam.calcType == Resources.GetString(Resource.String.elevation_fit))
            {
                result = ControlRange.Vertical;
            }
            else if (calcPointPairParam.calcType == Resources.GetString(Resource.String.inclined_plane))
            {
                result = ControlRange.VerticalInclined;
            }
            else if (calcPointPairParam.calcType == Resources.GetString(Resource.String.plane_trans_elevation_fit))
            {
                result = ControlRange.Full_Auto;
            }
            else if (calcPointPairParam.calcType == Resources.GetString(Resource.String.plane_trans_inclined_plane))
            {
                result = ControlRange.Full;
            }
            return result;
        }
        #endregion

        #region private methods

        private bool TransformPointPairList()
        {
            // With no datum and no projection, a local tangent plane system is built for this
            // calculation. The first four default parameter values are overwritten with the first
            // pair's source latitude and longitude and its target north and east.
            if (AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
            {
                var paramDesc = PlateauService.coordSysService.
                                               GetParamDescsByType(ProjectionTypes.LocalTangentPlane);
                var paramValues = PlateauService.coordSysService.
                                                 GetDefaultParamValue(paramDesc);
                paramValues[0] = jobPoco.PointPairList[0].Item1.Latitude;
                paramValues[1] = jobPoco.PointPairList[0].Item1.Longitude;
                paramValues[2] = jobPoco.PointPairList[0].Item2.North;
                paramValues[3] = jobPoco.PointPairList[0].Item2.East;

                Random random = new Random();
                // Random.Next gives a non-negative integer, formatted with invariant digits. It
                // serves only as the name of the created system.
                var name = random.Next().ToString(CultureInfo.InvariantCulture);

                var zonePrj = new Projection(ProjectionTypes.LocalTangentPlane, paramDesc, paramValues);

                // Keeps the datum, geoid, shift grid and adjustments of the current crs, and
                // replaces only the projection.
                crs = PlateauService.coordSysService.CreateCoordSysOnly(name,
                                                                        crs.Datum,
                                                                        crs.Geoid,
                                                                        crs.ShiftGrid,
                                                                        zonePrj,
                                                                        crs.HorizAdjustment,
                                                                        crs.VertAdjustment);
                // The crs field has already been assigned the null result when this alert is
                // shown.
                if (crs == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txt_create_coordinate_fail_2);
                    return false;
                }
            }
            else if (crs.HorizAdjustment != HorizontalAdjustment.None ||
                     crs.VertAdjustment != VerticalAdjustment.None)
            {//创建无调整的搜索坐标系,作替换之用
                // Same naming and creation step as the branch above, but it keeps the job's
                // projection and sets both adjustments to None. Any other crs is used as it is.
                Random random = new Random();
                var name = random.Next().ToString(CultureInfo.InvariantCulture);
                //校准源时应该使用无调整的坐标系转换 用来计算
                crs = PlateauService.coordSysService.CreateCoordSysOnly(name,
                                                                        crs.Datum,
                                                                        crs.Geoid,
                                                                        crs.ShiftGrid,
                                                                        crs.Projection,
                                                                        HorizontalAdjustment.None,
                                                                        VerticalAdjustment.None);
                if (crs == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txt_create_coordinate_fail_2);
                    return false;
                }
            }

            // Only the source point (Item1) of each pair is transformed, in place. The targets
            // keep their stored values, and the job is not saved here.
            for (int i = 0; i < jobPoco.PointPairList.Count; i++)
            {
                TransformPointPairLLH2NEE(jobPoco.PointPairList[i].Item1);
            }

            return true;
        }

        private void TransformPointPairLLH2NEE(PointPoco point)
        {
            // Converts latitude, longitude and height to north, east and elevation through
            // whichever crs TransformPointPairList left in the field.
            var nee = PlateauService.coordSysService.Transform(crs, new double[]
            {
                point.Latitude,point.Longitude,point.Height
            }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);

            // The output array is read as north, east, elevation in that order. Any previous
            // values on the point are overwritten.
            point.North = nee[0];
            point.East = nee[1];
            point.Elevation = nee[2];
        }

        /// <summary>
        /// Builds a new list in which both points of every pair are re-expressed as
        /// north/east/elevation in coor. Plane points pass from NEE to LLH through crs, then to NEE
        /// through coor. Geodetic points go straight to coor. Cartesian points pass through LLH
        /// first, using DefaultCrs for the source and crs for the target.
        /// </summary>
        private List<Tuple<PointPoco, PointPoco>> GetNEEListByCoor(List<Tuple<PointPoco, PointPoco>> list, ICrs coor)
        {
            try
            {
                List<Tuple<PointPoco, PointPoco>> neeList = new List<Tuple<PointPoco, PointPoco>>();
                foreach (var item in list)
                {
                    // The arrays start as zeros. A point of any other coordinate type therefore
                    // yields North, East and Elevation of 0; for example, a Geodetic source paired
                    // with such a target gives a target at 0,0,0.
                    double[] sourceBaseNEE = new double[3];
                    double[] targetBaseNEE = new double[3];

                    if (item.Item1.CoordinateType == CoordinateType.Plane)
                    {
                        var destArray = PlateauService.coordSysService.Transform(crs, new double[] { item.Item1.North, item.Item1.East, item.Item1.Elevation }, CoordinateTypes.OrientatedNEE, CoordinateTypes.ReferenceGlobalLLH);
                        sourceBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { destArray[0], destArray[1], destArray[2] }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }
                    else if (item.Item1.CoordinateType == CoordinateType.Geodetic)
                    {
                        sourceBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { item.Item1.Latitude, item.Item1.Longitude, item.Item1.Height }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }
                    else if (item.Item1.CoordinateType == CoordinateType.Cartesian)
                    {
                        var tempArray = PlateauService.coordSysService.Transform(PlateauService.coordSysService.DefaultCrs, new double[] { item.Item1.X, item.Item1.Y, item.Item1.Z }, CoordinateTypes.Cartesian, CoordinateTypes.ReferenceGlobalLLH);
                        sourceBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { tempArray[0], tempArray[1], tempArray[2] }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }

                    if (item.Item2.CoordinateType == CoordinateType.Plane)
                    {
                        var destArray = PlateauService.coordSysService.Transform(crs, new double[] { item.Item2.North, item.Item2.East, item.Item2.Elevation }, CoordinateTypes.OrientatedNEE, CoordinateTypes.ReferenceGlobalLLH);
                        targetBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { destArray[0], destArray[1], destArray[2] }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }
                    else if (item.Item2.CoordinateType == CoordinateType.Geodetic)
                    {
                        targetBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { item.Item2.Latitude, item.Item2.Longitude, item.Item2.Height }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }
                    else if (item.Item2.CoordinateType == CoordinateType.Cartesian)
                    {
                        var tempArray = PlateauService.coordSysService.Transform(crs, new double[] { item.Item2.X, item.Item2.Y, item.Item2.Z }, CoordinateTypes.Cartesian, CoordinateTypes.ReferenceGlobalLLH);
                        targetBaseNEE = PlateauService.coordSysService.Transform(coor, new double[] { tempArray[0], tempArray[1], tempArray[2] }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    }
                    // The new points carry only NEE values and the Plane type; the input pairs are
                    // not modified.
                    neeList.Add(new Tuple<PointPoco, PointPoco>(
                       new PointPoco() { North = sourceBaseNEE[0], East = sourceBaseNEE[1], Elevation = sourceBaseNEE[2], CoordinateType = CoordinateType.Plane },
                       new PointPoco() { North = targetBaseNEE[0], East = targetBaseNEE[1], Elevation = targetBaseNEE[2], CoordinateType = CoordinateType.Plane }));
                }
                return neeList;
            }
            catch (Exception e)
            {
                Logger<SiteCalibrationPointPairActivity>(this).Error(e.ToString());
                // Any exception from a transform is logged, and the whole conversion returns null
                // rather than a partial list.
                return null;
            }
        }
        #endregion
        #region Receiver Events
        private void InitReceiver()
        {
            // Listens for the CloseSiteCalibration broadcast, so this screen can be closed from
            // elsewhere in the flow; CloseHandler then calls HideAndClose.
            closeReceiver = new ActionReceiver(this.CloseHandler);
            var filter = new IntentFilter(AtomBroadcastCode.CloseSiteCalibration);
            RegisterReceiver(closeReceiver, filter);
        }
        private void CloseHandler(Context context, Intent intent)
        {
            HideAndClose();
        }
        #endregion

        /// <summary>转换监听返回方法</summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Only a successful return from the modify request is handled; other request codes
                // and cancelled results leave the list unchanged.
                if (requestCode == AtomRequestCode.site_calibration_pair_modify && resultCode == Result.Ok)//修改
                {
                    // The edit happened in another activity, so the active job is fetched again.
                    // Datas is then cleared and refilled in place, keeping the instance the
                    // adapter was built with.
                    jobPoco = PlateauService.jobService.GetActiveJob();
                    Datas.Clear();
                    Datas.AddRange(jobPoco.PointPairList);
                    pointPairTableAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                Logger<SiteCalibrationPointPairActivity>(this).Error(ex.ToString());
            }
        }
    }
}
