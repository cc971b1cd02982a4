/*
 * Measuring panel for a cross-section survey. The road name and station come from the JSON
 * argument, and together they form the cross section's name. The fragment keeps the latest
 * position pushed by the position service. Each Measure copies that position, saves it as a
 * section point, then opens or creates the cross section with that name and appends the saved
 * point to its left or right list. The host talks to the fragment through three events: one
 * reports whether positions are arriving, one unfreezes the shown position, and one receives the
 * saved point.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Newtonsoft.Json;

namespace App.Droid.Fragments
{
    /// <summary>
    /// The measuring panel of the cross-section survey: each measure saves the current GNSS
    /// position as a point (flagged as a section point) and adds it to the left or right side of
    /// the cross section of the road at the station handed in (CrossSectionSurveyParam), creating
    /// that cross section on its first point; the trial's cross-section limit applies.
    /// </summary>
    public class SurveyCrossSectionOperationFragment : AtomBaseFragment
    {
        /// <summary>
        /// Raised before each measure so the host can release the point it kept frozen after the
        /// previous save.
        /// </summary>
        public event Action OnUnFreezePosition;
        /// <summary>
        /// Raised with the saved position and true once the point has been stored in the cross
        /// section.
        /// </summary>
        public event Action<PointPoco, bool> OnDoAfterSavePointForPosition;
        /// <summary>
        /// The host's answer to whether positions are currently being reported. If nothing is
        /// subscribed, only lastPosition is checked.
        /// </summary>
        public event Func<bool> OnIsPosReporting;

        /// <summary>
        /// Holds roadId and station, read from the JSON argument in InitFields.
        /// </summary>
        private CrossSectionSurveyParam param;
        private string roadName;
        /// <summary>
        /// The latest position from PositionChanged. It is null until the first position arrives,
        /// and Measure refuses to run until then.
        /// </summary>
        private PointPoco lastPosition;
        private TextView name;
        private EditText pointName;
        private EditText pointCode;
        private CheckBox rightSide;
        private Button measure;

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.survey_cross_section_operation_fragment, container, false);
        }

        protected override void FindViews()
        {
            name = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.survey_cross_section_name);
            pointName = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_cross_section_point_name);
            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_cross_section_point_code);
            rightSide = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.survey_cross_section_station_right);
            measure = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.survey_cross_section_measure);
        }

        protected override void InitFields()
        {
            param = JsonConvert.DeserializeObject<CrossSectionSurveyParam>(Arguments.GetString(ConstValue.NavToKey));
            // roadId is used as an index into the road list in the current data order. An index
            // past the end gives an empty road name.
            roadName = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending()).ElementAtOrDefault(param.roadId)?.Name ?? string.Empty;
        }

        protected override void InitConfig()
        {
            name.Text = CrossSectionName;
        }

        protected override void InitViews()
        {
            measure.Click += measure_Click;
            // Subscribes to the shared position service. DestroyEvents removes the handler, so the
            // service stops calling this fragment after it is destroyed.
            PlateauService.positionService.PositionChanged += positioningService_PositionChanged;
        }

        protected override void DestroyEvents()
        {
            if (measure != null) measure.Click -= measure_Click;
            PlateauService.positionService.PositionChanged -= positioningService_PositionChanged;
        }

        protected override void DestroyObjects() { }

        /// <summary>The cross section's name: the road and the station, e.g. "R1_100.000".</summary>
        private string CrossSectionName => roadName + "_" + param.station.ToString("F3", CultureInfo.InvariantCulture);

        private void positioningService_PositionChanged(object sender, PointPoco position)
        {
            lastPosition = position;
        }

        private void measure_Click(object sender, EventArgs e) => Measure();

        public void Measure()
        {
            try
            {
                // && binds tighter than ||. The measure stops if a subscribed host says positions
                // are not reporting, or if no position has arrived yet.
                if (OnIsPosReporting != null && !OnIsPosReporting() || lastPosition == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.Message_NotGetCorrectPoint);
                    return;
                }
                // The point saved before stays shown (frozen) until the next measure.
                OnUnFreezePosition?.Invoke();
                var jobPoco = PlateauService.jobService.GetActiveJob();
                // The point limit is checked first. Both trial checks simply end the measure here
                // without any popup of their own.
                if (jobPoco == null || AtomTrialMethods.IsPointNumberExceed(context, jobPoco)) return;
                // Looks for an existing cross section by exact name among all cross sections. When
                // one exists, the cross-section limit is not checked.
                var existing = PlateauService.roadService.ListCrossSection(false).FirstOrDefault(c => c.Name == CrossSectionName);
                if (existing == null && AtomTrialMethods.IsCrossSectionNumberExceed(context, jobPoco, CrossSectionName)) return;

                // A JSON round trip makes a separate PointPoco. The edits below therefore never
                // change lastPosition, which the service keeps replacing.
                var position = JsonConvert.DeserializeObject<PointPoco>(JsonConvert.SerializeObject(lastPosition));
                position.Name = pointName.Text;
                position.Code = pointCode.Text;
                position.SourceType = FeatureSourceType.StakeOut;
                position.Flags = FeatureFlag.Measured | FeatureFlag.Section;
                position.SuiteName = CrossSectionName;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                // When the instrument reports ready the point is tagged as RTK, otherwise as
                // having no correction.
                position.PointCreationType = PlateauService.instrumentService.IsReady ? PointCreationType.FromGPSWithRTK : PointCreationType.FromGPSWithNoCorrection;
                AntennaPoco antenna = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
                position.AntennaHeight = antenna.antenna.AntennaHeight;
                // When the link names cannot be set up, the measure ends here and nothing is
                // saved.
                if (!AtomPositionMethods.ConfigGpsPositionLinkNames(context, position, antenna)) return;

                bool isGridCoor = false;
                var crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                // The antenna height offset is passed in negated.
                NamePoco saved = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs,
                    AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys), -PlateauService.antennaService.GetAntennaHeightOffset(antenna));
                if (!saved.Status.IsSuccess())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.alert_save_point_fail);
                    return;
                }

                // The station's centre point comes back as North, East and Elevation at indices 0,
                // 1 and 2. If it is null, the new cross section has no StationPoint. An existing
                // cross section is opened as stored and keeps its own station point.
                var pillar = PlateauService.roadService.CalcRoadStationCentralPillar(PlateauService.roadService.OpenRoad(new NamePoco { Name = roadName }), param.station);
                var crossSection = existing == null ? new CrossSectionPoco { Name = CrossSectionName, RoadName = roadName, Station = param.station,
                    StationPoint = pillar == null ? null : new PointPoco { North = pillar[0], East = pillar[1], Elevation = pillar[2] } }
                                                    : PlateauService.roadService.OpenCrossSection(existing);
                // The saved entry takes the typed point name before it is added to a side list.
                saved.Name = position.Name;
                (rightSide.Checked ? crossSection.RightPoints : crossSection.LeftPoints).Add(saved);
                // The point goes on the right list when the box is checked, otherwise on the left.
                // A new cross section is created, an existing one updated.
                var result = existing == null ? PlateauService.roadService.CreateCrossSection(crossSection) : PlateauService.roadService.UpdateCrossSection(crossSection);
                // If this step fails, the point stays saved in the job from the earlier SavePoint
                // step but is not part of the cross section.
                if (result == null || !result.Status.IsSuccess())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.alert_save_point_fail);
                    return;
                }
                OnDoAfterSavePointForPosition?.Invoke(position, true);
                // The name field advances for the next measure, using
                // SurveyOperationFragment.NextName.
                pointName.Text = SurveyOperationFragment.NextName(pointName.Text);
            }
            catch (Exception ex)
            {
                // Errors are only logged. The user sees no alert from this path.
                Brimeto.Ems.Cross.Log.Logger<SurveyCrossSectionOperationFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>Saves the active job when the screen closes.</summary>
        public void SaveJob()
        {
            // Saves only when a job is active. With no active job nothing happens.
            var jobPoco = PlateauService.jobService.GetActiveJob();
            if (jobPoco != null) PlateauService.jobService.Save(jobPoco);
        }
    }
}
