/*
 * Shows and saves the result of a traverse computation. InitConfig reads the active job, picks the
 * traverse named in the intent's JSON parameter, binds the list adapter to pointsResult and then
 * hands off to one of three handlers based on the traverse type. The open handler lists the
 * observed points plus their final station. The connecting and closed handlers correct the
 * interior angles, derive leg azimuths, distances and coordinates, fill pointsResult with edited
 * copies and display the closure errors. Ok_Click saves the computed stations as points; on
 * success the result is written back to the job and a Completed feedback goes to the calling
 * activity, while Home and Back send Cancle.
 */
namespace App.Droid.Activities
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using App.Droid.CustomViews;
    using App.Services.Poco;
    using App.Services.Services;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using App.Droid.Methods;
    using Brimeto.Ems.Lsi;
    using App.Services.Utils;
    using App.Droid.Adapters;
    using Newtonsoft.Json;
    using App.Droid.Utils;
    using System.Globalization;
    
    /// <summary>
    /// Traverse result activity
    /// </summary>
    [Activity(Label = "TraverseResultActivity", Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    public class TraverseResultActivity : AtomBaseActivity
    {
        /// <summary>
        /// Shows the angular closure error; only the connecting and closed handlers write it, so an
        /// open traverse leaves it as the layout defines it.
        /// </summary>
        private AngleTextView angleClosureErrorView;

        /// <summary>
        /// Shows the linear closure error reported for connecting and closed traverses.
        /// </summary>
        private DistanceTextView distanceClosureErrorView;

        /// <summary>
        /// Shows the relative closure error in the form "1/N (value)", where N is the truncated
        /// reciprocal.
        /// </summary>
        private TextView distanceRelativeClosureErrorView;

        private ListView traverseDetailTable;

        private Button ok;

        /// <summary>
        /// Built in InitConfig over the pointsResult list itself, so the handlers add rows to that
        /// list and then call NotifyDataSetChanged rather than giving the adapter new data.
        /// </summary>
        private ListViewTraverseDetailListAdapter traversePointTableAdapter;

        /// <summary>
        /// Rows that are displayed and later saved. Row 0 is always the start station; for closed
        /// and connecting traverses the last row is a known point as well, which Ok_Click relies on
        /// when it chooses the range to save.
        /// </summary>
        private List<TraversePoint> pointsResult = new List<TraversePoint>();

        /// <summary>
        /// Scratch list that is cleared and refilled each time the user confirms a save.
        /// </summary>
        private List<PointPoco> pointsSave = new List<PointPoco>();

        private JobPoco jobPoco;

        private TraversePoco traversePoco;

        private TraverseParam param;

        /// <summary>
        /// Filled through the ref argument of GetCrs in InitConfig and passed with crs to every
        /// save call.
        /// </summary>
        private bool isGridCoor;

        private ICrs crs;

        /// <summary>
        /// Set the content view
        /// </summary>
        protected override void SetContentView()
        {
            this.SetContentView(Resource.Layout.TraverseResult);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected override void Initialize()
        {
            if (this.ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.str_osr_job_titile), PlateauService.jobService.ActiveJob);
            }

            // InitConfig looks up the traverse by param.poco.Name and BackToTraversePoints builds
            // its intent from param.typeActivity, so param has to be filled before either of them
            // runs.
            this.param = JsonConvert.DeserializeObject<TraverseParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        /// <summary>
        /// Destroy the events
        /// </summary>
        protected override void DestroyEvents()
        {
        }

        /// <summary>
        /// Destroy the objects
        /// </summary>
        protected override void DestroyObjects()
        {
        }

        /// <summary>
        /// Find the views
        /// </summary>
        protected override void FindViews()
        {
            // InitConfig assigns the adapter to traverseDetailTable, and the handlers write to the
            // closure views, so these lookups must be done before those steps.
            this.angleClosureErrorView = BaseViewMethods.FindViewById<AngleTextView>(this.viewList, this, Resource.Id.AngleClosureErrorView);
            this.distanceClosureErrorView = BaseViewMethods.FindViewById<DistanceTextView>(this.viewList, this, Resource.Id.DistanceClosureErrorView);
            this.distanceRelativeClosureErrorView = BaseViewMethods.FindViewById<TextView>(this.viewList, this, Resource.Id.DistanceRelativeClosureErrorView);
            this.traverseDetailTable = BaseViewMethods.FindViewById<ListView>(this.viewList, this, Resource.Id.TraverseDetailTable);
            this.ok = BaseViewMethods.FindViewById<Button>(this.viewList, this, Resource.Id.OK);
        }

        /// <summary>
        /// Initialize fields
        /// </summary>
        protected override void InitFields()
        {
        }

        /// <summary>
        /// Initialize configuations
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                // With no active job nothing is computed: an alert is shown and the table stays
                // empty.
                this.jobPoco = PlateauService.jobService.GetActiveJob();
                if (this.jobPoco != null)
                {
                    this.crs = AtomMiscMethods.GetCrs(this.jobPoco, ref this.isGridCoor, false, null, null);
                    // Takes the first traverse in the job whose name matches the one passed in. If
                    // none matches, ElementAt throws, the catch below logs the error and the
                    // screen stays empty.
                    this.traversePoco = PlateauService.jobService.ListTraverses(this.jobPoco, AtomMiscMethods.IsDataOrderDesending()).Where(x => x.Name == this.param.poco.Name).ElementAt(0);
                    // The adapter is created before any handler runs, so it already holds the list
                    // that the handlers fill. It also receives the traverse's turn angle type.
                    this.traversePointTableAdapter = new ListViewTraverseDetailListAdapter(this, this.pointsResult, this.traversePoco.TurnAngleType);
                    this.traverseDetailTable.Adapter = this.traversePointTableAdapter;
                    // A traverse type other than these three leaves pointsResult empty.
                    if (this.traversePoco.TraverseType == TraverseType.Open)
                    {
                        this.OpenTraverseHandler();
                    }
                    else if (this.traversePoco.TraverseType == TraverseType.Connecting)
                    {
                        this.ConnectingTraverseHandler();
                    }
                    else if (this.traversePoco.TraverseType == TraverseType.Closed)
                    {
                        this.ClosedTraverseHandler();
                    }
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.str_osr_job_not_exist);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Initialize the views
        /// </summary>
        protected override void InitViews()
        {
            this.ok.Click += this.Ok_Click;
        }

        /// <summary>
        /// Handle the event which is triggerred on click ok button
        /// </summary>
        /// <param name="sender">Sender parameter</param>
        /// <param name="e">Event data</param>
        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // save the computed results as points
                this.AlertConfirm(
                  Resource.String.str_msg_title,
                  Resource.String.str_osr_job_save_points_msg,
                  () =>
                  {
                      try
                      {
                          // Chooses which rows to save. Row 0 is the known start in every case.
                          // Closed and connecting traverses also end on a known point, so their
                          // last row is skipped as well. For example, 5 rows give indices 1 to 3
                          // for a closed traverse and 1 to 4 for an open one.
                          int start = 1, end;
                          if (this.traversePoco.TraverseType == TraverseType.Closed || this.traversePoco.TraverseType == TraverseType.Connecting)
                          {
                              end = this.pointsResult.Count - 1;
                          }
                          else
                          {
                              end = this.pointsResult.Count;
                          }

                          this.pointsSave.Clear();
                          for (int i = start; i < end; i++)
                          {
                              // SourceType is set first because the dataset lookup two lines down
                              // is keyed on it.
                              this.pointsResult[i].Station.SourceType = FeatureSourceType.Computed;
                              this.pointsResult[i].Station.Flags = Brimeto.Ems.Definition.FeatureFlag.None;
                              this.pointsResult[i].Station.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(this.pointsResult[i].Station.SourceType, this.jobPoco.DataSetList);
                              this.pointsResult[i].Station.CoordinateType = Brimeto.Ems.Definition.CoordinateType.Local;
                              this.pointsResult[i].Station.UpdateTime = DateTime.UtcNow;
                              this.pointsResult[i].Station.TimeStampStart = DateTime.UtcNow;
                              this.pointsResult[i].Station.TimeStampEnd = DateTime.UtcNow;
                              this.pointsResult[i].Station.PointCreationType = PointCreationType.Computed;
                              // Each saved station takes its record names from the row before it,
                              // which is the row it was observed from.
                              this.pointsResult[i].Station.TotalStationRecordName = this.pointsResult[i - 1].TotalStationRecordName;
                              this.pointsResult[i].Station.StationRecordName = this.pointsResult[i - 1].StationRecordName;
                              this.pointsResult[i].Station.TargetRecordName = this.pointsResult[i - 1].TargetRecordName;
                              this.pointsSave.Add(this.pointsResult[i].Station);
                          }

                          // SavePoints closes the screen on success and stays open to show the
                          // failure otherwise.
                          this.SavePoints(this.pointsSave);

                          return true;
                      }
                      catch (Exception ex)
                      {
                          this.Logger().Error(ex.ToString());
                          // The callback returns true after an error too, once the error has been
                          // logged.
                          return true;
                      }
                  });
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Save a list of points
        /// </summary>
        /// <param name="pointsSave">The points want to save</param>
        private void SavePoints(List<PointPoco> pointsSave)
        {
            // Saves with the job's crs and grid flag from InitConfig, with the default coordinate
            // system passed as the second system.
            var result = PlateauService.dataService.SavePoints(pointsSave, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor: isGridCoor);
            if (result.Status.IsSuccess())
            {
                BasePopupMethods.ToastShow(this, Resource.String.str_osr_travese_save_points_success, ToastLength.Short);
                // The job's traverse is updated and the result intent is set before Close, so the
                // caller gets the Completed feedback.
                this.BackToTraversePoints(TraverseResultOprationType.Completed);
                this.Close();
            }
            else
            {
                this.ShowSaveFailResult(result, Resource.String.str_osr_travese_save_points_failed);
            }
        }

        /// <summary>
        /// Save the point
        /// </summary>
        /// <param name="point">The point want to save</param>
        private void SavePoint(PointPoco point)
        {
            point.TimeStampStart = DateTime.UtcNow;
            point.TimeStampEnd = DateTime.UtcNow;
            point.PointCreationType = PointCreationType.Traverse;
            AtomPositionMethods.ConfigTotalStationPositionLinkNames(point, null, PlateauService.targetService.GetTarget(), false);

            // output the point
            var result = PlateauService.dataService.SavePoint(point, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor: isGridCoor);
            if (!result.Status.IsSuccess())
            {
                this.ShowSaveFailResult(result, Resource.String.str_osr_travese_save_points_failed);
            }
        }

        /// <summary>
        /// The traverse result handler of open traverse
        /// </summary>
        private void OpenTraverseHandler()
        {
            try
            {
                // An open traverse needs at least one observed point, because the extra final row
                // is built from the last point's foresight.
                if (this.traversePoco.Points.Count < 1)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.str_osr_traverse_should_exceed_one_point);

                    return;
                }

                this.pointsResult.Clear();
                // AddRange puts the traverse's own TraversePoint objects into the list, not
                // copies.
                this.pointsResult.AddRange(this.traversePoco.Points);
                // Adds the foresight of the last point as a final row. For example, stations A and
                // B where B sights C give rows A, B and C; C has B as its backsight and its
                // backsight azimuth runs from B to C, while its interior and foresight azimuth are
                // NaN because nothing is sighted from it.
                this.pointsResult.Add(new TraversePoint
                {
                    Station = this.traversePoco.Points[this.traversePoco.Points.Count - 1].Foresight,
                    Backsight = this.traversePoco.Points[this.traversePoco.Points.Count - 1].Station,
                    Foresight = null,
                    Interior = double.NaN,
                    BacksightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(this.traversePoco.Points[this.traversePoco.Points.Count - 1].Station, this.traversePoco.Points[this.traversePoco.Points.Count - 1].Foresight),
                    ForesightAzimuth = double.NaN,
                });

                this.traversePointTableAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// The traverse result handler of connecting traverse
        /// </summary>
        private void ConnectingTraverseHandler()
        {
            try
            {
                // A connecting traverse needs at least three points: a known start, a known end
                // and at least one station between them.
                if (this.traversePoco.Points.Count < 3)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.str_osr_traverse_should_exceed_three_points);

                    return;
                }

                // One measured interior angle per point, so the list has Points.Count entries.
                List<double> interiors = traversePoco.Points.Select(x => x.Interior).ToList();
                // These two fixed azimuths come from the known points. The first runs from the
                // start backsight to the start point, the second from the end point to its
                // foresight; the angle closure is checked against them.
                double backAz = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoco.StartPointBacksight, traversePoco.StartPoint);
                double foreAz = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoco.EndPoint, traversePoco.EndPointForesight);
                double angleClosureError = PlateauService.opticalAlgorithService.CalcConnectingTraverseAngleClosureError(interiors, traversePoco.TurnAngleType == TurnAngleType.Left,
                    backAz, foreAz);
                // Right angles turn the azimuth the other way, so they take the correction's other sign.
                this.DoAngleClosureErrorCorrection(interiors, traversePoco.TurnAngleType == TurnAngleType.Left ? angleClosureError : -angleClosureError, false);

                // The leg azimuths are carried forward from the azimuth of the first point's
                // backsight to its station, using the corrected interiors.
                List<double> azimuths = CalcAzimuth(interiors);
                // Gives Points.Count - 1 leg lengths, reduced by each foresight's combined scale
                // factor.
                List<double> dists = CalcDistances(isClosed: false);
                Tuple<List<double>, List<double>> deltaCoordinate = PlateauService.opticalAlgorithService.CalcTraverseDeltaCoordinate(dists, azimuths);
                // The linear misclosure is found by comparing the summed coordinate differences
                // with the known north and east of the first and last stations.
                double distanceClosureError = PlateauService.opticalAlgorithService.CalcConnectingTravreseDistanceClosureError(deltaCoordinate.Item1, deltaCoordinate.Item2, traversePoco.Points[0].Station.North, traversePoco.Points[traversePoco.Points.Count - 1].Station.North, traversePoco.Points[0].Station.East, traversePoco.Points[traversePoco.Points.Count - 1].Station.East);
                double distanceRelativeClosureError = PlateauService.opticalAlgorithService.CalcTraverseDistanceRelativeClosureError(dists, distanceClosureError);
                // The adjusted coordinates are computed between the two known stations; only
                // entries for the stations between them are read below.
                List<PointPoco> coordinates = PlateauService.opticalAlgorithService.CalcConnectingTraverseCoordinates(this.traversePoco.Points[0].Station, deltaCoordinate.Item1, deltaCoordinate.Item2, dists, this.traversePoco.Points[0].Station.North, this.traversePoco.Points[this.traversePoco.Points.Count - 1].Station.North, this.traversePoco.Points[0].Station.East, this.traversePoco.Points[this.traversePoco.Points.Count - 1].Station.East);
                // The edits below are made on a deep copy, so traversePoco.Points keeps the
                // measured values.
                List<TraversePoint> tempPoints = CopyTraversePoints(traversePoco.Points);
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    // The first row keeps its known coordinates. Its backsight azimuth is the
                    // fixed start azimuth and its foresight azimuth is the first leg.
                    if (i == 0)
                    {                        
                        tempPoints[i].BacksightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoco.StartPointBacksight, traversePoco.StartPoint);
                        tempPoints[i].ForesightAzimuth = azimuths[i];
                    }
                    else if (i == tempPoints.Count - 1)
                    {
                        // The last row keeps its known coordinates and takes the end point's name.
                        // Its foresight azimuth is the fixed closing azimuth rather than a
                        // computed leg.
                        tempPoints[i].BacksightAzimuth = azimuths[i - 1];
                        tempPoints[i].ForesightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoco.EndPoint, traversePoco.EndPointForesight);
                        tempPoints[i].Station.Name = traversePoco.EndPoint.Name;
                    }
                    else
                    {
                        // Only the stations between the two ends get adjusted coordinates. Their
                        // backsight and foresight azimuths are the legs before and after them.
                        tempPoints[i].Station.North = coordinates[i].North;
                        tempPoints[i].Station.East = coordinates[i].East;
                        tempPoints[i].BacksightAzimuth = azimuths[i - 1];
                        tempPoints[i].ForesightAzimuth = azimuths[i];
                    }

                    // Every row, including both ends, shows its corrected interior angle.
                    tempPoints[i].Interior = interiors[i];
                }

                this.pointsResult.AddRange(tempPoints);

                traversePointTableAdapter.NotifyDataSetChanged();
                angleClosureErrorView.AngleText = angleClosureError.ToString(CultureInfo.InvariantCulture);
                distanceClosureErrorView.DistanceText = distanceClosureError.ToString(CultureInfo.InvariantCulture);
                // The relative error is shown as a ratio by truncating its reciprocal. For
                // example, 0.00015 gives 6666.67, truncated to 6666, and is displayed as "1/6666
                // (0.000150)".
                int rel = (int)(1.0 / distanceRelativeClosureError);

                this.distanceRelativeClosureErrorView.Text = $"1/{rel} ({distanceRelativeClosureError.ToString("F6" ,CultureInfo.InvariantCulture)})";
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Copy the points from source
        /// </summary>
        /// <param name="from">The source point list</param>
        /// <returns>The point list</returns>
        private List<TraversePoint> CopyTraversePoints(List<TraversePoint> from)
        {
            // A JSON round trip builds new objects all the way down, so changing a copied
            // Station's coordinates or name leaves the source list untouched.
            String text = JsonConvert.SerializeObject(from);
            return JsonConvert.DeserializeObject<List<TraversePoint>>(text);
        }

        /// <summary>
        /// The traverse result handler of closed traverse
        /// </summary>
        private void ClosedTraverseHandler()
        {
            try
            {
                // A closed traverse needs at least four points, and its last point returns to the
                // start.
                if (this.traversePoco.Points.Count < 4)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.str_osr_traverse_should_exceed_four_points);

                    return;
                }

                List<double> interiors = traversePoco.Points.Select(x => x.Interior).ToList();
                // May replace every angle with its complement to 360 so that the angles describe
                // the interior of the figure; the flag records this so the angles can be turned
                // back for display.
                bool transformed = this.TransfomrInteriors(interiors);
                // The closing angle, measured at the last point where the traverse returns to the
                // start, takes the place of the first entry and the last entry is removed. For
                // example, [a0, b, c, d, a4] becomes [a4, b, c, d], one angle per corner of the
                // polygon.
                interiors[0] = interiors[interiors.Count - 1];
                interiors.RemoveAt(interiors.Count - 1);
                // The closed-figure misclosure needs only the interior angles, with no reference
                // azimuths.
                double angleClosureError = PlateauService.opticalAlgorithService.CalcClosureTraverseAngleClosureError(interiors);
                // The correction covers the corners only, so it leaves out the last point, which
                // repeats the start.
                this.DoAngleClosureErrorCorrection(interiors, angleClosureError, true);

                // Keeps the corrected closing angle so the last row can show it, before the first
                // entry is overwritten.
                double firstItem = interiors[0];
                // Puts back the first point's measured interior, complemented if the angles were
                // transformed, so that the legs are carried from the first point's own backsight.
                interiors[0] = transformed ? 360 - traversePoco.Points[0].Interior : traversePoco.Points[0].Interior;
                // After a transform, the complemented angles already express the other turn
                // direction, so CalcAzimuth takes the other rule.
                List<double> azimuths = CalcAzimuth(interiors, transformed);
                List<double> dists = CalcDistances(isClosed: true);
                Tuple<List<double>, List<double>> deltaCoordinate = PlateauService.opticalAlgorithService.CalcTraverseDeltaCoordinate(dists, azimuths);
                // For a closed loop the coordinate differences should add up to zero, so no known
                // end coordinates are passed.
                double distanceClosureError = PlateauService.opticalAlgorithService.CalcClosureTravreseDistanceClosureError(deltaCoordinate.Item1, deltaCoordinate.Item2);
                double distanceRelativeClosureError = PlateauService.opticalAlgorithService.CalcTraverseDistanceRelativeClosureError(dists, distanceClosureError);                
                // Coordinates are carried from the first point's station around the loop; rows 1
                // onward take their north and east from this list.
                List<PointPoco> coordinates = PlateauService.opticalAlgorithService.CalcClosureTraverseCoordinates(this.traversePoco.Points[0].Station, deltaCoordinate.Item1, deltaCoordinate.Item2, dists);
                // The edits below are made on a deep copy, so traversePoco.Points keeps the
                // measured values.
                List<TraversePoint> tempPoints = CopyTraversePoints(traversePoco.Points);
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    if (i == 0)
                    {
                        tempPoints[i].BacksightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoco.StartPointBacksight, traversePoco.StartPoint);                        
                        // The start row shows no interior angle; its angle was used only to set
                        // the direction of the first leg.
                        tempPoints[i].Interior = double.NaN;
                    }
                    else
                    {
                        tempPoints[i].Station.North = coordinates[i].North;
                        tempPoints[i].Station.East = coordinates[i].East;
                        tempPoints[i].BacksightAzimuth = azimuths[i - 1];
                        // Transformed angles are turned back by 360 - x so the rows show them as
                        // they were measured. The last row gets the corrected closing angle that
                        // was kept in firstItem.
                        if(transformed)
                        {
                            if(i == tempPoints.Count - 1)
                            {
                                tempPoints[i].Interior = 360 - firstItem;
                            }
                            else
                            {
                                tempPoints[i].Interior = 360 - interiors[i];
                            }
                        }
                        else
                        {
                            if (i == tempPoints.Count - 1)
                            {
                                tempPoints[i].Interior = firstItem;
                            }
                            else
                            {
                                tempPoints[i].Interior = interiors[i];
                            }
                        }
                    }

                    // The last row closes the loop: its foresight azimuth is the first leg and its
                    // station takes the start point's name.
                    if(i == tempPoints.Count - 1)
                    {
                        tempPoints[i].ForesightAzimuth = azimuths[0];
                        tempPoints[i].Station.Name = traversePoco.StartPoint.Name;
                    }
                    else
                    {
                        tempPoints[i].ForesightAzimuth = azimuths[i];
                    }
                }

                this.pointsResult.AddRange(tempPoints);

                this.traversePointTableAdapter.NotifyDataSetChanged();
                this.angleClosureErrorView.AngleText = angleClosureError.ToString(CultureInfo.InvariantCulture);
                this.distanceClosureErrorView.DistanceText = distanceClosureError.ToString(CultureInfo.InvariantCulture);
                // The same ratio display as in the connecting handler, for example 0.0002 gives
                // "1/5000 (0.000200)".
                int rel = (int)(1.0 / distanceRelativeClosureError);
                this.distanceRelativeClosureErrorView.Text = $"1/{rel} ({distanceRelativeClosureError.ToString("F6", CultureInfo.InvariantCulture)})";
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Transfom the traverse interior angles
        /// </summary>
        /// <param name="interiors">Interior angles</param>
        /// <returns>True means transformed; false means not transformed.</returns>
        private bool TransfomrInteriors(List<double> interiors)
        {
            // For n angles the complements add up to 360n - sum, so the list is transformed
            // exactly when its sum is at least 180n. For example, four angles summing to 1080 have
            // complements summing to 360 and are transformed; four angles summing to 360 are kept.
            double sum = interiors.Sum();
            List<double> transformedInteriors = interiors.Select(x => 360 - x).ToList();
            double newSum = transformedInteriors.Sum();
            // When both sums are equal, the angles are transformed.
            if(sum < newSum)
            {
                return false;
            }

            for (int i = 0; i < interiors.Count; i++)
            {
                interiors[i] = transformedInteriors[i];
            }

            return true;
        }

        /// <summary>
        /// Do angle closure error correction on interior angles
        /// </summary>
        /// <param name="interiors">>Interior angles</param>
        /// <param name="angleClosureError">Angle closure error</param>
        /// <param name="isClosed">Mark the traverse is closed</param>
        private void DoAngleClosureErrorCorrection(List<double> interiors, double angleClosureError, bool isClosed)
        {
            List<Tuple<PointPoco, PointPoco>> backForePoints = new List<Tuple<PointPoco, PointPoco>>();
            // Builds one (station, foresight) pair for each corrected angle. A closed traverse
            // leaves out its last point, so 5 points give 4 pairs to match the 4 corner angles;
            // open and connecting traverses pair every point.
            int end = isClosed ? this.traversePoco.Points.Count - 1 : this.traversePoco.Points.Count;
            for (int i = 0; i < end; i++)
            {
                PointPoco backPoint = this.traversePoco.Points[i].Station;
                PointPoco forePoint = this.traversePoco.Points[i].Foresight;
                backForePoints.Add(new Tuple<PointPoco, PointPoco>(backPoint, forePoint));
            }

            // The callers go on to use the same interiors list after this call.
            PlateauService.opticalAlgorithService.CorrectTraverseInteriors(interiors, angleClosureError, backForePoints);
        }

        /// <summary>
        /// Calculate the azimuth list
        /// </summary>
        /// <param name="interiors">The interior angle list</param>
        /// <returns>The azimuth list</returns>
        private List<double> CalcAzimuth(List<double> interiors, bool transformed = false)
        {
            // The starting azimuth runs from the first point's backsight to its station; every leg
            // azimuth is carried forward from it.
            PointPoco backPoint = this.traversePoco.Points[0].Backsight;
            PointPoco standPoint = this.traversePoco.Points[0].Station;
            double az = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(backPoint, standPoint);
            // The turn-direction flag is the left flag exclusive-or transformed: left and
            // untransformed, or right and transformed, give true, and the other two combinations
            // give false.
            return PlateauService.opticalAlgorithService.CalcTraverseAzimuths((this.traversePoco.TurnAngleType == TurnAngleType.Left) != transformed, az, interiors);
        }

        /// <summary>
        /// Calculate the distance list
        /// </summary>
        /// <param name="isClosed">Mark the traverse is closed</param>
        /// <returns>The distance list</returns>
        private List<double> CalcDistances(bool isClosed)
        {
            List<double> results = new List<double>();
            // Yields one horizontal distance per leg, Points.Count - 1 in all; isClosed does not
            // change the count, and every station but the last needs a Foresight. Each leg is reduced
            // by its foresight's combined scale factor to the grid the known points lie on.
            for (int i = 0; i < this.traversePoco.Points.Count - 1; i++)
            {
                results.Add(this.traversePoco.Points[i].Foresight.HD * this.traversePoco.Points[i].Foresight.CombineScaleFactor);
            }

            return results;
        }

        /// <summary>
        /// Called when  options item selected
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>True means the event has been handled</returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Home is reported to the caller as a cancellation.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    this.BackToTraversePoints(TraverseResultOprationType.Cancle);
                }

                // The item is still passed to the base class after the cancel result has been set.
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Called when key up
        /// </summary>
        /// <param name="keyCode">Key code</param>
        /// <param name="e">Key event</param>
        /// <returns>True means the event has been handled</returns>
        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    // Back is reported to the caller as a cancellation; the key is still passed to
                    // the base class afterward.
                    this.BackToTraversePoints(TraverseResultOprationType.Cancle);
                }

                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Back to traverse page
        /// </summary>
        /// <param name="traverseResultOprationType">The result operation type</param>
        private void BackToTraversePoints(TraverseResultOprationType traverseResultOprationType)
        {
            // Only a completed save writes the computed rows into the traverse and persists it to
            // the job; a cancellation leaves the job unchanged.
            if (traverseResultOprationType == TraverseResultOprationType.Completed)
            {
                traversePoco.PointsResult = this.pointsResult;
                PlateauService.jobService.UpdateTraverse(this.traversePoco,this.jobPoco);
            }

            // The result is addressed to the activity type supplied in the incoming parameter. The
            // operation type is sent as JSON under the return key.
            Intent intent = new Intent(this, this.param.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(new TraverseResultFeedback()
            {
                TraverseResultOprationType = traverseResultOprationType,
            }));
            // The result code is always Ok. The caller tells completion from cancellation by the
            // feedback's operation type.
            this.SetResult(Result.Ok, intent);
        }
    }
}
