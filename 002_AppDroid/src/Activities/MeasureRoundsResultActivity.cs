/*
 * Shows the results of a set of measurement rounds for a station setup or a traverse leg, and lets
 * the user view each round, delete rounds, ask for more rounds or accept the result. The launching
 * intent carries the parameters as JSON, and the result goes back to the activity type named in
 * them as a JSON feedback object. A spinner lists an average entry followed by the round numbers.
 * Setting SelectedRoundItem picks which loader fills the shared point list: CalcAverage over all
 * undeleted rounds, or LoadRound for one round. Both loaders first reduce each round's
 * face-one/face-two readings with CalculateMeasureRoundResultByF1F2. FindViews must run before
 * InitFields and InitConfig, because both use the spinner and its adapter, and InitConfig needs
 * the station setup loaded before it selects the average entry.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Brimeto.Ems.Cross.Log;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "MeasureRoundsResultActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MeasureRoundsResultActivity : AtomBaseActivity
    {
        private Spinner round;
        private ListView pointResult;
        private Button deleteRound, addRound, ok;
        private ArrayAdapter<string> roundAdapter;
        private ListViewMeasureRoundsPointListAdapter pointResultAdapter;
        /// <summary>
        /// Parameters read from the launching intent. MeasureRoundsDatas holds every round in
        /// measurement order, and DeleteRound_Click sets their Deleted flags, so this object is
        /// also the record of which rounds still count.
        /// </summary>
        private MeasureRoundsResultParam param = null;
        /// <summary>
        /// Owned by this activity and handed to the list adapter as the same instance. CalcAverage
        /// and LoadRound clear and refill it in place, so the adapter shows new rows only after
        /// NotifyDataSetChanged. Ok_Click reads the averaged rows from it.
        /// </summary>
        private List<MeasureRoundsResultPoint> measureRoundsResultPointList = new List<MeasureRoundsResultPoint>();
        /// <summary>
        /// Stays null when no job is active. CalcAverage and LoadRound then return without touching
        /// the list.
        /// </summary>
        private JobPoco jobPoco = null;
        private OpticalStation stationSetup = null;
        /// <summary>
        /// Filled by reference in InitConfig from the job's coordinate settings and passed on to
        /// SavePoints.
        /// </summary>
        private bool isGridCoor;
        private ICrs crs = null;
        /// <summary>
        /// Entry 0 is the localized average label; the rest are 1-based round numbers as text.
        /// Deleting a round removes its text, so spinner positions stop matching round numbers,
        /// which is why handlers parse the text rather than use the position.
        /// </summary>
        private List<string> roundItems = new List<string>();
        /// <summary>
        /// Zero-based indexes into param.MeasureRoundsDatas of the deleted rounds, kept in
        /// descending order and returned to the caller on add-round and cancel.
        /// </summary>
        private List<int> deleteIndexes;
        private string selectedRoundItem;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.measure_rounds_result);
        }

        protected override void Initialize()
        {
            // The whole screen depends on this object; every later method reads param without a
            // null check.
            param = JsonConvert.DeserializeObject<MeasureRoundsResultParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                // Only the title differs between the rounds-result mode and the
                // backsight-orientation (traverse) mode.
                if (param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
                {
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.instrumentMual_measureRounds_result), PlateauService.jobService.ActiveJob ?? null);
                }
                else
                {
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.instrumentMual_setUpInstruments_BacksightOrientationRound), PlateauService.jobService.ActiveJob ?? null);
                }
            }

            base.Initialize();
        }

        /// <summary>
        /// The null checks let teardown run even when FindViews did not reach every view.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (round != null)
            {
                round.ItemSelected -= Round_ItemSelected;
            }

            if (deleteRound != null)
            {
                deleteRound.Click -= DeleteRound_Click;
            }

            if (addRound != null)
            {
                addRound.Click -= AddRound_Click;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // Only the round adapter is disposed here; the point list adapter is left as is.
            BaseDisposeMethods.DisposeAdapter<string>(roundAdapter);
        }

        protected override void FindViews()
        {
            round = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner_round);
            // The adapter wraps the RoundItems list itself, so the CollectionView helpers below
            // change the list and the adapter together.
            roundAdapter = new ArrayAdapter<string>(this, Resource.Layout.row_spinner, RoundItems);
            roundAdapter.SetDropDownViewResource(Resource.Layout.row_spinner_list);
            round.Adapter = roundAdapter;

            pointResult = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.listview_measure_rounds_point_result);
            // Built on the same list instance that the loaders refill, so no new adapter is needed
            // when the rows change.
            pointResultAdapter = new ListViewMeasureRoundsPointListAdapter(this, measureRoundsResultPointList);
            pointResult.Adapter = pointResultAdapter;

            deleteRound = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_delete_round);
            addRound = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_add_round);

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_ok);
        }

        protected override void InitFields()
        {
            // The spinner is rebuilt from scratch. With three rounds it becomes [average, "1",
            // "2", "3"].
            BaseCollectionMethods.CollectionViewClear<string>(RoundItems, roundAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(RoundItems, roundAdapter, Resources.GetString(Resource.String.instrumentMual_measureRounds_result_average));

            for (int i = 1; i <= param.MeasureRoundsDatas.Count; i++)
            {
                BaseCollectionMethods.CollectionViewAdd<string>(RoundItems, roundAdapter, i.ToString());
            }

            // Starts empty every time the fields are set up, so deletions from a previous showing
            // are not carried over.
            deleteIndexes = new List<int>();
        }

        protected override void InitConfig()
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);

                    // Goes through the property setter, which moves the spinner and runs
                    // CalcAverage. That is why stationSetup has to be assigned just above.
                    SelectedRoundItem = RoundItems[0];

                    // Fills isGridCoor by reference along with the CRS; both are used only when
                    // the points are saved.
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                }
            }
            catch (System.Exception ex)
            {
                // A failure here leaves jobPoco or stationSetup unset and is only logged, so the
                // screen opens with an empty or partial list.
                Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            // Handlers are attached only after InitConfig's programmatic selection, so that first
            // selection does not go through Round_ItemSelected.
            round.ItemSelected += Round_ItemSelected;
            deleteRound.Click += DeleteRound_Click;
            addRound.Click += AddRound_Click;
            ok.Click += Ok_Click;
        }

        #region Event Handler

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // With every round deleted there is no result to accept.
                if (param.MeasureRoundsDatas.All(x => x.Deleted))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.instrumentMual_measureRounds_result_msg_notselectround);
                    return;
                }

                // The confirm text depends on whether points are about to be saved or a traverse
                // leg is being filled.
                int textResourceId = 0;

                if (param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
                {
                    textResourceId = Resource.String.instrumentMual_measureRounds_result_msg_confirmMeasureRoundsResult;
                }
                else
                {
                    textResourceId = Resource.String.instrumentMual_measureRounds_result_msg_confirmTraverseAngleMRResult;
                }
                // The average is recalculated inside the confirm callback, so the accepted values
                // come from every undeleted round whichever round the spinner shows.
                BasePopupMethods.AlertConfirm(this, Resource.String.common_msg_title_tip, textResourceId, () =>
                {
                    // calc average
                    CalcAverage();

                    if (param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
                    {
                        // In rounds-result mode the averaged backsight row in slot 0 is dropped,
                        // so only foresights are saved. The check reads the first round in param,
                        // not the first undeleted round.
                        if (param.MeasureRoundsDatas.Count > 0 && param.MeasureRoundsDatas[0].BacksightIncluded)
                        {
                            measureRoundsResultPointList.RemoveAt(0);
                        }

                        var target = PlateauService.targetService.GetTarget();

                        // Each averaged row becomes a measured point. Horiz rows are flagged
                        // DistOnly and all others Normal. All three timestamps use UTC now, and
                        // the setup station's name and coordinates are copied onto the point.
                        var ptList = measureRoundsResultPointList.Select(x =>
                        {
                            x.Point.SourceType = FeatureSourceType.Measured;
                            x.Point.Flags = (x.Point.MeasurementType == MeasurementType.Horiz) ? FeatureFlag.DistOnly : FeatureFlag.Normal;
                            x.Point.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(x.Point.SourceType, jobPoco.DataSetList);
                            x.Point.CoordinateType = CoordinateType.Measured;
                            x.Point.UpdateTime = DateTime.UtcNow;
                            x.Point.TimeStampStart = DateTime.UtcNow;
                            x.Point.TimeStampEnd = DateTime.UtcNow;
                            x.Point.PointCreationType = PointCreationType.OpticalPoint | PointCreationType.TotalStationPoint;
                            x.Point.StationName = stationSetup.station.Name;
                            x.Point.StationNorth = stationSetup.station.North;
                            x.Point.StationEast = stationSetup.station.East;
                            x.Point.StationElevation = stationSetup.station.Elevation;
                            AtomPositionMethods.ConfigTotalStationPositionLinkNames(x.Point, stationSetup, target, true);
                            return x.Point;
                        }).ToList();

                        // Points go in with the job CRS and the default CRS. On success the caller
                        // gets RoundsCompleted and the screen closes; on failure the error is
                        // shown and the screen stays open.
                        NamePoco savePointStatus = PlateauService.dataService.SavePoints(ptList, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true);
                        if (savePointStatus.Status.IsSuccess())
                        {
                            BasePopupMethods.ToastShow(this, Resource.String.instrumentMual_measureRounds_result_msg_addMeasureRounds, ToastLength.Short);
                            BackToMeasureRounds(MRResultOprationType.RoundsCompleted);
                            Close();
                        }
                        else
                        {
                            BaseValidateMethods.ShowSaveFailResult(this, savePointStatus, Resource.String.error_msg_save_point);
                        }
                    }
                    else
                    {
                        // calc TraversePoint
                        param.TraversePoint.Backsight.HA = measureRoundsResultPointList[0].Point.HA;
                        // Traverse mode assumes row 0 is the averaged backsight and row 1 the
                        // averaged foresight, so at least two rows are needed. Only the
                        // backsight's angle and distance values are overwritten; its other fields
                        // stay as they were.
                        param.TraversePoint.Backsight.VA = measureRoundsResultPointList[0].Point.VA;
                        param.TraversePoint.Backsight.SD = measureRoundsResultPointList[0].Point.SD;
                        param.TraversePoint.Backsight.HD = measureRoundsResultPointList[0].Point.HD;
                        param.TraversePoint.Backsight.VD = measureRoundsResultPointList[0].Point.VD;
                        param.TraversePoint.Foresight = measureRoundsResultPointList[1].Point;

                        // Azimuth from the traverse station to the backsight. The stored backsight
                        // azimuth is its reverse, for example 30 gives 210 and 270 gives 90.
                        var azimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(param.TraversePoint.Station, param.TraversePoint.Backsight);
                        var foreSightAzimuth = PlateauService.opticalAlgorithService.CalcForesightAzimuthByBacksight(param.TraversePoint.Foresight.HA, azimuth, param.TraversePoint.Backsight.HA);
                        param.TraversePoint.BacksightAzimuth = MathTool.ModPositive(azimuth + 180, 360);
                        param.TraversePoint.ForesightAzimuth = foreSightAzimuth;
                        // The interior angle uses the left or right formula set in the traverse
                        // settings, both built from the station-to-backsight azimuth and the
                        // foresight azimuth.
                        param.TraversePoint.Interior = PlateauService.surveyService.GetTraverseSettings().TurnAngleType == TurnAngleType.Left ?
                            PlateauService.opticalAlgorithService.CalcLeftInteriorByTwoAzimuth(azimuth, foreSightAzimuth) : PlateauService.opticalAlgorithService.CalcRightInteriorByTwoAzimuth(azimuth, foreSightAzimuth);

                        // The completed traverse point is returned to the activity type named in
                        // param, and the screen closes.
                        var intent = new Intent(this, param.typeActivity);
                        intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(new MRResultFeedback()
                        {
                            MRResultOprType = MRResultOprationType.RoundsCompleted,
                            TraversePoint = param.TraversePoint
                        }));

                        SetResult(Result.Ok, intent);
                        Close();
                    }

                    return true;
                });
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
                // Any exception while setting up the confirm dialog is logged and reported with
                // the generic save-failed message.
                BasePopupMethods.AlertOK(this, Resource.String.error_msg_save_point);
            }
        }

        private void AddRound_Click(object sender, EventArgs e)
        {
            try
            {
                // After confirmation the caller receives AddRound together with the indexes
                // deleted so far, and this screen closes.
                BasePopupMethods.AlertConfirm(this, Resource.String.common_msg_title_tip, Resource.String.instrumentMual_measureRounds_result_msg_addMeasureRounds, () =>
                {
                    var intent = new Intent(this, param.typeActivity);
                    intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(new MRResultFeedback()
                    {
                        MRResultOprType = MRResultOprationType.AddRound,
                        DeleteIndexes = deleteIndexes
                    }));

                    SetResult(Result.Ok, intent);
                    Close();

                    return true;
                });
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void DeleteRound_Click(object sender, EventArgs e)
        {
            try
            {
                // The average entry cannot be deleted. The check compares the selected text with
                // the localized label.
                if (SelectedRoundItem == this.Resources.GetString(Resource.String.instrumentMual_measureRounds_result_average))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.instrumentMual_measureRounds_result_msg_notselectround);
                    return;
                }

                BasePopupMethods.AlertConfirm(this, Resource.String.common_msg_title_tip, Resource.String.instrumentMual_measureRounds_result_msg_deleteMeasureRounds, () =>
                {
                    // For example, deleting "2" removes "2" from the spinner, adds index 1 to
                    // deleteIndexes, re-sorts so [0, 1] becomes [1, 0], and flags round index 1 as
                    // Deleted.
                    BaseCollectionMethods.CollectionViewRemove<string>(RoundItems, roundAdapter, SelectedRoundItem);
                    deleteIndexes.Add(ValueParseMethods.IntParse(SelectedRoundItem) - 1);
                    deleteIndexes.Sort((x, y) => { return y.CompareTo(x); });
                    param.MeasureRoundsDatas[ValueParseMethods.IntParse(SelectedRoundItem) - 1].Deleted = true;
                    // Has to come after the two parses above, since they read the number from the
                    // current selection. Reselecting the average then recalculates it without the
                    // deleted round.
                    SelectedRoundItem = this.Resources.GetString(Resource.String.instrumentMual_measureRounds_result_average);

                    return true;
                });
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void Round_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The property is set only when the chosen position differs from the spinner's
                // Tag, or the Tag is empty, so a repeated event for the same position does not
                // reload the list.
                if (((int)((Spinner)sender).Tag != e.Position) || (((Spinner)sender).Tag == null))
                {
                    SelectedRoundItem = RoundItems[e.Position];
                }
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// 测回列表
        /// </summary>
        public List<string> RoundItems { get => roundItems; set => roundItems = value; }

        /// <summary>
        /// 选择的测回列表项
        /// </summary>
        public string SelectedRoundItem
        {
            get
            {
                return selectedRoundItem;
            }
            set
            {
                // The text is mapped to a spinner position. The stored value and the list change
                // only when SetSpinnerSelection returns true, so an unknown text leaves the
                // selection unchanged.
                if (round.SetSpinnerSelection(RoundItems.GetConstIndex(value)))
                {
                    selectedRoundItem = value;

                    if (SelectedRoundItem == this.Resources.GetString(Resource.String.instrumentMual_measureRounds_result_average))
                    {
                        LoadAverageResult();
                    }
                    else
                    {
                        // A round entry holds a 1-based number, so "3" loads
                        // param.MeasureRoundsDatas[2].
                        LoadRound(ValueParseMethods.IntParse(SelectedRoundItem) - 1);
                    }
                }
            }
        }

        #endregion


        #region Private Method

        private void LoadAverageResult()
        {
            try
            {
                // CalcAverage fills the list in place; the notify call then redraws it.
                CalcAverage();
                pointResultAdapter.NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds one row per target, sums each undeleted round's reduced HA, VA and SD into it,
        /// then divides by the number of rounds. It also computes HD and VD, coordinates for
        /// slope-reduced foresights and standard deviations. In traverse mode Ok_Click relies on
        /// the results it leaves behind.
        /// </summary>
        private void CalcAverage()
        {
            if (jobPoco == null)
                return;

            // Deleted rounds are skipped here, so the divisor later is the number of undeleted
            // rounds.
            List<MeasureRoundsResultData> measureRoundsResultDatas = new List<MeasureRoundsResultData>();
            foreach (var item in param.MeasureRoundsDatas)
            {
                if (!item.Deleted)
                {
                    measureRoundsResultDatas.Add(CalculateMeasureRoundResultByF1F2(item));
                }
            }

            measureRoundsResultPointList.Clear();
            if (measureRoundsResultDatas.Count > 0)
            {
                // The row layout comes from the first undeleted round: the backsight in slot 0
                // when it is included, then the foresights in order. Later rounds are indexed as
                // if they have the same layout.
                if (measureRoundsResultDatas[0].BacksightIncluded)
                {
                    // The new rows carry name, code, heights, scale factor and type from the first
                    // round; their HA, VA and SD are used as running sums in the loop below.
                    var nullResultPoint = new MeasureRoundsResultPoint();
                    nullResultPoint.Point.Name = measureRoundsResultDatas[0].Backsight.Name;
                    nullResultPoint.Point.Code = measureRoundsResultDatas[0].Backsight.Code;
                    nullResultPoint.Point.InstrumentHeight = measureRoundsResultDatas[0].Backsight.InstrumentHeight;
                    nullResultPoint.Point.TargetHeight = measureRoundsResultDatas[0].Backsight.TargetHeight;
                    nullResultPoint.Point.CombineScaleFactor = measureRoundsResultDatas[0].Backsight.CombineScaleFactor;
                    nullResultPoint.Point.MeasurementType = measureRoundsResultDatas[0].Backsight.MeasurementType;
                    nullResultPoint.IsBacksight = true;
                    measureRoundsResultPointList.Add(nullResultPoint);
                }
                foreach (var item in measureRoundsResultDatas[0].Foresights)
                {
                    var nullResultPoint = new MeasureRoundsResultPoint();
                    nullResultPoint.Point.Name = item.Name;
                    nullResultPoint.Point.Code = item.Code;
                    nullResultPoint.Point.InstrumentHeight = item.InstrumentHeight;
                    nullResultPoint.Point.TargetHeight = item.TargetHeight;
                    nullResultPoint.Point.CombineScaleFactor = item.CombineScaleFactor;
                    nullResultPoint.Point.MeasurementType = item.MeasurementType;
                    nullResultPoint.IsBacksight = false;
                    measureRoundsResultPointList.Add(nullResultPoint);
                }
            }

            // One StdRawData per result row, at the same index, holding every round's values for
            // that row.
            List<StdRawData> stdRawDataList = new List<StdRawData>();
            for (int i = 0; i < measureRoundsResultDatas.Count; i++)
            {
                if (measureRoundsResultDatas[i].BacksightIncluded)
                {
                    // Each round's HA on the first round's side of the 0/360 seam (a backsight read near HA 0).
                    var backsightHA = measureRoundsResultDatas[0].Backsight.HA + Math.IEEERemainder(measureRoundsResultDatas[i].Backsight.HA - measureRoundsResultDatas[0].Backsight.HA, 360.0);
                    // For example, first round 359.9 and this round 0.1: IEEERemainder(-359.8,
                    // 360) is 0.2, so 360.1 is summed rather than 0.1.
                    measureRoundsResultPointList[0].Point.HA += backsightHA;
                    measureRoundsResultPointList[0].Point.VA += measureRoundsResultDatas[i].Backsight.VA;
                    measureRoundsResultPointList[0].Point.SD += measureRoundsResultDatas[i].Backsight.SD;

                    // The per-row containers are created while the first round is read; later
                    // rounds only append to them.
                    if (i == 0)
                    {
                        stdRawDataList.Add(new StdRawData());
                    }

                    stdRawDataList[0].HAList.Add(backsightHA);
                    stdRawDataList[0].VAList.Add(measureRoundsResultDatas[i].Backsight.VA);
                    stdRawDataList[0].SDList.Add(measureRoundsResultDatas[i].Backsight.SD);
                }

                for (int j = 0; j < measureRoundsResultDatas[i].Foresights.Count; j++)
                {
                    // When the backsight takes slot 0, foresight j goes to row j+1, for example j
                    // = 0 goes to row 1.
                    var nThPoint = measureRoundsResultDatas[i].BacksightIncluded ? j + 1 : j;
                    // Same seam handling as for the backsight, measured against the first round's
                    // reading of the same foresight.
                    var foresightHA = measureRoundsResultDatas[0].Foresights[j].HA + Math.IEEERemainder(measureRoundsResultDatas[i].Foresights[j].HA - measureRoundsResultDatas[0].Foresights[j].HA, 360.0);
                    measureRoundsResultPointList[nThPoint].Point.HA += foresightHA;
                    measureRoundsResultPointList[nThPoint].Point.VA += measureRoundsResultDatas[i].Foresights[j].VA;
                    measureRoundsResultPointList[nThPoint].Point.SD += measureRoundsResultDatas[i].Foresights[j].SD;

                    if (i == 0)
                    {
                        stdRawDataList.Add(new StdRawData());
                    }

                    stdRawDataList[nThPoint].HAList.Add(foresightHA);
                    stdRawDataList[nThPoint].VAList.Add(measureRoundsResultDatas[i].Foresights[j].VA);
                    stdRawDataList[nThPoint].SDList.Add(measureRoundsResultDatas[i].Foresights[j].SD);
                }
            }

            // The backsight HA that CalcNee uses to turn a foresight HA into an azimuth. In
            // rounds-result mode it starts as the setup's measured backsight HA.
            double backsighteHA = 0;
            if (param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
            {
                backsighteHA = stationSetup.Backsight.BacksightPointMeasured.HA;
            }
            else if (measureRoundsResultPointList.Count > 0)
            {
                // Slot 0 is still a sum at this point (the division happens in the loop below), so
                // it is divided here to give the mean over the rounds.
                backsighteHA = measureRoundsResultPointList[0].Point.HA / measureRoundsResultDatas.Count;
            }

            int measureRoundsResultDatasCount = measureRoundsResultDatas.Count;
            for (int i = 0; i < measureRoundsResultPointList.Count; i++)
            {
                // Arithmetic mean of angles, back on the circle. For example, two rounds with HA 10 and 20 give
                // 15, with HA 359.9997 and 0.0003 give 0.
                measureRoundsResultPointList[i].Point.HA = MathTool.ModPositive(measureRoundsResultPointList[i].Point.HA / measureRoundsResultDatasCount, 360.0);
                // VA and SD are plain means, because they do not wrap the way HA does.
                measureRoundsResultPointList[i].Point.VA /= measureRoundsResultDatasCount;
                measureRoundsResultPointList[i].Point.SD /= measureRoundsResultDatasCount;
                // if HD and VD not empty ,calc again may cause value change.
                measureRoundsResultPointList[i].Point.HD = PlateauService.opticalAlgorithService.CalcHorizontalDistance(measureRoundsResultPointList[i].Point.SD, measureRoundsResultPointList[i].Point.VA);
                measureRoundsResultPointList[i].Point.VD = PlateauService.opticalAlgorithService.CalcVerticalDistance(measureRoundsResultPointList[i].Point.SD, measureRoundsResultPointList[i].Point.VA);

                // Runs when i is 0, so before any foresight row. Every foresight then uses the
                // mean of the setup's backsight HA and the averaged round backsight HA, for
                // example 10.0004 and 10.0002 give 10.0003.
                if (i == 0 && measureRoundsResultDatas[0].BacksightIncluded && param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
                {
                    backsighteHA = (stationSetup.Backsight.BacksightPointMeasured.HA + measureRoundsResultPointList[i].Point.HA) / 2;
                }

                if (jobPoco != null)
                {
                    // The backsight row gets no coordinates. Among foresights, only SlopeReduced
                    // rows get North, East and Elevation.
                    if (i != 0 || !measureRoundsResultDatas[0].BacksightIncluded)
                    {
                        if (measureRoundsResultPointList[i].Point.MeasurementType == MeasurementType.SlopeReduced)
                        {
                            CalcNee(measureRoundsResultPointList[i], backsighteHA);
                        }
                    }
                }

                // The averaged view always shows standard deviations, taken from the per-round
                // values gathered above.
                measureRoundsResultPointList[i].HasStd = true;
                measureRoundsResultPointList[i].HAStd = PlateauService.opticalAlgorithService.CalcStd(stdRawDataList[i].HAList);
                measureRoundsResultPointList[i].VAStd = PlateauService.opticalAlgorithService.CalcStd(stdRawDataList[i].VAList);
                measureRoundsResultPointList[i].SDStd = PlateauService.opticalAlgorithService.CalcStd(stdRawDataList[i].SDList);
            }
        }

        /// <summary>
        /// Puts the target's coordinates and final reduced values on the row. The foresight azimuth
        /// comes from the station orientation azimuth and the difference between the row HA and the
        /// backsight HA. VA and SD are corrected for instrument and target height before HD and VD
        /// are derived, and HD is scaled by the row's combined scale factor before the coordinates
        /// are taken from the station point.
        /// </summary>
        private void CalcNee(MeasureRoundsResultPoint item, double haBacksight)
        {
            // Rounds-result mode uses the setup's stored backsight azimuth. Traverse mode
            // recomputes the azimuth from the traverse station to its backsight.
            var stationAzimuth = param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult ?
                stationSetup.BacksightAzimuth : PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(param.TraversePoint.Station, param.TraversePoint.Backsight);
            var azimuth = PlateauService.opticalAlgorithService.CalcForesightAzimuthByBacksight(item.Point.HA, stationAzimuth, haBacksight);
            var vaForTargetHeight = PlateauService.opticalAlgorithService.CalcVaByInstrumentAndTargetHeight(item.Point.VA, item.Point.SD, item.Point.InstrumentHeight, item.Point.TargetHeight);
            var sdForTargetHeight = PlateauService.opticalAlgorithService.CalcSDByInstrumentAndTargetHeight(item.Point.VA, item.Point.SD, item.Point.InstrumentHeight, item.Point.TargetHeight);
            var hdForTargetHeight = PlateauService.opticalAlgorithService.CalcHorizontalDistance(sdForTargetHeight, vaForTargetHeight);
            var vdForTargetHeight = PlateauService.opticalAlgorithService.CalcVerticalDistance(sdForTargetHeight, vaForTargetHeight);
            PointPoco priorPoint = param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult ?
                stationSetup.station : param.TraversePoint.Station;
            // For example, a corrected HD of 100 with a combined scale factor of 0.9996 is passed
            // in as 99.96, while VD is not scaled.
            var azimuthPoint = PlateauService.opticalAlgorithService.CalcNee(priorPoint, hdForTargetHeight * item.Point.CombineScaleFactor, vdForTargetHeight, azimuth);
            item.Point.North = azimuthPoint.North;
            item.Point.East = azimuthPoint.East;
            item.Point.Elevation = azimuthPoint.Elevation;

            item.Point.VAFinal = vaForTargetHeight;
            item.Point.SDFinal = sdForTargetHeight;
            item.Point.HDFinal = hdForTargetHeight;
            item.Point.VDFinal = vdForTargetHeight;
        }

        /// <summary>
        /// Shows one round's reduced values without averaging. HasStd is false because a single
        /// round has no spread. The index is zero-based into param.MeasureRoundsDatas, and deleted
        /// rounds cannot be reached because their spinner entries are gone.
        /// </summary>
        private void LoadRound(int index)
        {
            try
            {
                if (jobPoco == null)
                    return;

                MeasureRoundsResultData item = CalculateMeasureRoundResultByF1F2(param.MeasureRoundsDatas[index]);
                measureRoundsResultPointList.Clear();
                if (item.BacksightIncluded)
                {
                    MeasureRoundsResultPoint nullResultPoint = new MeasureRoundsResultPoint();
                    nullResultPoint.Point.Name = item.Backsight.Name;
                    nullResultPoint.Point.Code = item.Backsight.Code;
                    nullResultPoint.Point.HA = item.Backsight.HA;
                    nullResultPoint.Point.VA = item.Backsight.VA;
                    nullResultPoint.Point.SD = item.Backsight.SD;
                    nullResultPoint.Point.InstrumentHeight = item.Backsight.InstrumentHeight;
                    nullResultPoint.Point.TargetHeight = item.Backsight.TargetHeight;
                    nullResultPoint.Point.CombineScaleFactor = item.Backsight.CombineScaleFactor;
                    nullResultPoint.Point.MeasurementType = item.Backsight.MeasurementType;
                    nullResultPoint.IsBacksight = true;
                    nullResultPoint.HasStd = false;
                    measureRoundsResultPointList.Add(nullResultPoint);
                }

                foreach (var foresight in item.Foresights)
                {
                    MeasureRoundsResultPoint nullResultPoint = new MeasureRoundsResultPoint();
                    nullResultPoint.Point.Name = foresight.Name;
                    nullResultPoint.Point.Code = foresight.Code;
                    nullResultPoint.Point.HA = foresight.HA;
                    nullResultPoint.Point.VA = foresight.VA;
                    nullResultPoint.Point.SD = foresight.SD;
                    nullResultPoint.Point.InstrumentHeight = foresight.InstrumentHeight;
                    nullResultPoint.Point.TargetHeight = foresight.TargetHeight;
                    nullResultPoint.Point.CombineScaleFactor = foresight.CombineScaleFactor;
                    nullResultPoint.Point.MeasurementType = foresight.MeasurementType;
                    nullResultPoint.IsBacksight = false;
                    nullResultPoint.HasStd = false;
                    measureRoundsResultPointList.Add(nullResultPoint);
                }

                double backsighteHA = 0;
                if (param.ViewMeasureRoundsResultType == ViewMeasureRoundsResultType.RoundsResult)
                {
                    // With a backsight in this round, the reference is the mean of the setup's
                    // backsight HA and this round's backsight HA; without one, the setup's value
                    // alone is used.
                    backsighteHA = item.BacksightIncluded ? (stationSetup.Backsight.BacksightPointMeasured.HA + item.Backsight.HA) / 2
                    : stationSetup.Backsight.BacksightPointMeasured.HA;
                }
                else
                {
                    // Traverse mode takes this round's first row as the backsight reference.
                    backsighteHA = measureRoundsResultPointList[0].Point.HA;
                }

                // Starts past the backsight row when there is one, so only foresights get
                // coordinates.
                for (int i = (item.BacksightIncluded ? 1 : 0); i < measureRoundsResultPointList.Count; i++)
                {
                    if (jobPoco != null &&
                         measureRoundsResultPointList[i].Point.MeasurementType == MeasurementType.SlopeReduced)
                    {
                        CalcNee(measureRoundsResultPointList[i], backsighteHA);
                    }
                }

                pointResultAdapter.NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reduces one round's face-one and face-two readings to a single reading per target.
        /// Descriptive fields always come from face one. HA, VA and SD are combined by the optical
        /// service when face two exists, and face-one values are used alone otherwise.
        /// </summary>
        private MeasureRoundsResultData CalculateMeasureRoundResultByF1F2(MeasureRoundsData item)
        {
            MeasureRoundsResultData result = new MeasureRoundsResultData();
            result.BacksightIncluded = item.BacksightIncluded;
            if (result.BacksightIncluded)
            {
                result.Backsight.Name = item.BacksightF1.Name;
                result.Backsight.Code = item.BacksightF1.Code;
                result.Backsight.InstrumentHeight = item.BacksightF1.InstrumentHeight;
                result.Backsight.TargetHeight = item.BacksightF1.TargetHeight;
                result.Backsight.CombineScaleFactor = item.BacksightF1.CombineScaleFactor;
                result.Backsight.MeasurementType = item.BacksightF1.MeasurementType;

                // A round without a face-two backsight takes the face-one angles and distance as
                // they are.
                if (item.BacksightF2 == null)
                {
                    result.Backsight.HA = item.BacksightF1.HA;
                    result.Backsight.VA = item.BacksightF1.VA;
                    result.Backsight.SD = item.BacksightF1.SD;
                }
                else
                {
                    result.Backsight.HA = PlateauService.opticalAlgorithService.CalcHAByF1F2(item.BacksightF1.HA, item.BacksightF2.HA);
                    result.Backsight.VA = PlateauService.opticalAlgorithService.CalcVAByF1F2(item.BacksightF1.VA, item.BacksightF2.VA);
                    result.Backsight.SD = PlateauService.opticalAlgorithService.CalcSDByF1F2(item.BacksightF1.SD, item.BacksightF2.SD);
                }
            }

            for (int i = 0; i < item.ForesightsF1.Count; i++)
            {
                PointPoco foresightF = new PointPoco();
                foresightF.Name = item.ForesightsF1[i].Name;
                foresightF.Code = item.ForesightsF1[i].Code;
                foresightF.InstrumentHeight = item.ForesightsF1[i].InstrumentHeight;
                foresightF.TargetHeight = item.ForesightsF1[i].TargetHeight;
                foresightF.CombineScaleFactor = item.ForesightsF1[i].CombineScaleFactor;
                foresightF.MeasurementType = item.ForesightsF1[i].MeasurementType;

                // An empty face-two foresight list means face one alone. Otherwise ForesightsF2[i]
                // is paired with ForesightsF1[i], so it needs at least as many entries as face
                // one.
                if (item.ForesightsF2.Count == 0)
                {
                    foresightF.HA = item.ForesightsF1[i].HA;
                    foresightF.VA = item.ForesightsF1[i].VA;
                    foresightF.SD = item.ForesightsF1[i].SD;
                }
                else
                {
                    foresightF.HA = PlateauService.opticalAlgorithService.CalcHAByF1F2(item.ForesightsF1[i].HA, item.ForesightsF2[i].HA);
                    foresightF.VA = PlateauService.opticalAlgorithService.CalcVAByF1F2(item.ForesightsF1[i].VA, item.ForesightsF2[i].VA);
                    foresightF.SD = PlateauService.opticalAlgorithService.CalcSDByF1F2(item.ForesightsF1[i].SD, item.ForesightsF2[i].SD);
                }

                result.Foresights.Add(foresightF);
            }

            return result;
        }

        #endregion


        #region Override

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The Home button sends Cancle back along with the deleted indexes, and the base
                // class then handles the item as usual.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    BackToMeasureRounds(MRResultOprationType.Cancle);
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return false;
            }
        }

        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            try
            {
                // The Back key also sends Cancle before base handling, so deletions made here
                // still reach the caller.
                if (keyCode == Keycode.Back)
                {
                    BackToMeasureRounds(MRResultOprationType.Cancle);
                }

                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return false;
            }
        }

        #endregion


        #region Method

        /// <summary>
        /// Only sets the activity result; it does not close the screen. Ok_Click calls Close itself
        /// after using it, and the Home and Back paths rely on base handling.
        /// </summary>
        private void BackToMeasureRounds(MRResultOprationType mRResultOprationType)
        {
            var intent = new Intent(this, param.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(new MRResultFeedback()
            {
                MRResultOprType = mRResultOprationType,
                DeleteIndexes = deleteIndexes
            }));

            SetResult(Result.Ok, intent);
        }

        #endregion
    }
}
