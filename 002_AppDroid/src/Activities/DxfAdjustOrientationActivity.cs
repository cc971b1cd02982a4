/*
 * Lets the user pair points from the active job with points picked from a DXF drawing, then uses
 * the first two pairs to rotate and shift every DXF feature into a separate adjusted data set. Two
 * GetElementFragment instances send their picks through OnLoadPoint events into LoadPoint, which
 * fills the left (job) and right (DXF) panels. The Add button appends the current pair to a list
 * shown by ListViewDxfPointPairListAdapter. That same button, chosen by its text, adds pairs,
 * confirms an edit or runs the alignment, which writes azimuth, north and east offsets into the
 * DXF configuration. The geometry rewrite runs on a background task, and the configuration then
 * goes back to the calling activity or on to MapActivity.
 */
namespace App.Droid.Activities
{
    using Adapters;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Locations;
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
    using System.Threading.Tasks;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using Brimeto.Ems.Geometries;
    using Brimeto.Ems.Lsi;

    [Activity(Label = "DxfAdjustOrientationActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class DxfAdjustOrientationActivity : AtomBaseActivity
    {
        /// <summary>
        /// Left-panel views show the job point of the pair being built; the right-panel views below
        /// show the DXF point.
        /// </summary>
        private TextView pointNameLeft;
        private DistanceTextView northLeft;
        private DistanceTextView eastLeft;
        private DistanceTextView elevationLeft;
        private TextView pointNameRight;
        private DistanceTextView northRight;
        private DistanceTextView eastRight;
        private DistanceTextView elevationRight;
        private Button add;
        private ListView pointPairList;
        /// <summary>
        /// Shares the pointPairs list instance, so list changes only show after
        /// NotifyDataSetChanged.
        /// </summary>
        private ListViewDxfPointPairListAdapter pointPairTableAdapter;

        private JobPoco jobPoco;
        /// <summary>
        /// Coordinate reference system of the active job, used to convert DXF features into point
        /// objects and to save the adjusted ones.
        /// </summary>
        private ICrs crs;

        /// <summary>
        /// The points currently loaded into each panel. LoadPoint replaces these references, and
        /// Add_Click stores them as a pair.
        /// </summary>
        private PointPoco pointLeft;
        private PointPoco pointRight;
        /// <summary>
        /// Position of the long-pressed pair, kept so that confirming an edit writes the new pair
        /// back to the same slot.
        /// </summary>
        private int indexSelected;
        /// <summary>
        /// Item1 is the job point and Item2 the DXF point. Only the first two pairs feed the
        /// alignment.
        /// </summary>
        private List<Tuple<PointPoco, PointPoco>> pointPairs;

        /// <summary>
        /// Navigation parameter holding the DXF configuration that this screen reads, fills with
        /// adjustment values and returns.
        /// </summary>
        private DxfAdjustOrientationParam dxfAdjustOrientationParam;

        private ProgressDialogView progress;

        /// <summary>
        /// Data set that receives the adjusted geometries. It is written on the background task and
        /// read by the continuation and by Close.
        /// </summary>
        private IDataSetMetadata adjustLayer;

        private FrameLayout leftPointContainer;
        private GetElementFragment leftPointFragment;

        private FrameLayout rightPointContainer;
        private GetElementFragment rightPointFragment;

        /// <summary>
        /// Backing field for IsEditMode, whose setter also updates the left fragment.
        /// </summary>
        private bool isEditMode;

        protected override void SetContentView()
        {
            this.SetContentView(Resource.Layout.DxfAdjustOrientationActivity);
        }

        protected override void Initialize()
        {
            // The parameter arrives as JSON under ConstValue.NavToKey. The right fragment setup,
            // the alignment and the returned result all read its dxfConfiguration.
            this.dxfAdjustOrientationParam = JsonConvert.DeserializeObject<DxfAdjustOrientationParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (this.ActionBar != null)
            {
                // Shows the screen title together with the active job.
                this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.title_adjust_orientation), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            // Each handler is detached only if its object exists, because the fields stay null
            // when setup failed or never ran.
            if (this.leftPointFragment != null)
            {
                this.leftPointFragment.OnLoadPoint -= LeftPointFragment_OnLoadPoint;
                this.leftPointFragment.OnGetEditPoint -= LeftPointFragment_OnGetEditPoint;
            }

            if (this.rightPointFragment != null)
            {
                this.rightPointFragment.OnLoadPoint -= RightPointFragment_OnLoadPoint;
            }

            if (this.add != null)
            {
                this.add.Click -= this.Add_Click;
            }

            if (this.pointPairList != null)
            {
                this.pointPairList.ItemLongClick -= this.PointPairList_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            // Dismisses the progress dialog so it does not outlive the activity.
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            // The left panel uses the generic point info ids, and the right panel uses ids
            // specific to its own layout.
            this.pointNameLeft = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.point_name);
            this.northLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_north);
            this.eastLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_east);
            this.elevationLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_elevation);

            this.pointNameRight = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.layout_point_right_info_point_value);
            this.northRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.layout_point_right_info_north_value);
            this.eastRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.layout_point_right_info_east_value);
            this.elevationRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.layout_point_right_info_elevation_value);

            this.add = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.add);
            this.pointPairList = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.list_view_point_pair);
        }

        protected override void InitFields()
        {
            // Needs pointPairList from FindViews to be set already, because the adapter is
            // attached to it here.
            progress = new ProgressDialogView(this, Resource.String.Loading, true);
            this.pointLeft = new PointPoco();
            this.pointRight = new PointPoco();
            this.pointPairs = new List<Tuple<PointPoco, PointPoco>>();
            this.pointPairTableAdapter = new ListViewDxfPointPairListAdapter(this, pointPairs);
            this.pointPairList.Adapter = this.pointPairTableAdapter;
        }

        protected override void InitConfig()
        {
            try
            {
                this.jobPoco = PlateauService.jobService.GetActiveJob();
                // GetCrs takes this flag by ref and may change it, but the value is not read
                // afterwards.
                bool useHorizontalCrs = true;
                this.crs = AtomMiscMethods.GetCrs(jobPoco, ref useHorizontalCrs);

                // A failure in either step is only logged. The fragments may then be missing and
                // crs may stay null.
                InitGetElementFragmentStartPoint();
                InitGetElementFragmentEndPoint();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void InitGetElementFragmentStartPoint()
        {
            // The left panel picks points from the job itself, through the overlap survey purpose,
            // and its picks arrive in LeftPointFragment_OnLoadPoint.
            leftPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.layout_point_left);
            if (this.leftPointContainer != null)
            {
                this.leftPointFragment = new GetElementFragment();
                this.leftPointFragment.JobPoco = jobPoco;
                this.leftPointFragment.SurveyPurpose = SurveyPurpose.SelectOverlapSurvey;
                this.leftPointFragment.ElementType = AtomElementType.Point;
                this.leftPointFragment.OnLoadPoint += LeftPointFragment_OnLoadPoint;
                // Lets the fragment fetch the current left point, through
                // LeftPointFragment_OnGetEditPoint, while a pair is being edited.
                this.leftPointFragment.OnGetEditPoint += LeftPointFragment_OnGetEditPoint;
                this.leftPointFragment.MapOperationType = MapOperationType.SelectGeometryForDxfAdjust;

                if (!this.leftPointFragment.IsAdded)
                {
                    // Replace puts this fragment in the container in place of any fragment already
                    // there.
                    FragmentTransaction trans = this.FragmentManager.BeginTransaction();
                    trans.Replace(Resource.Id.layout_point_left, this.leftPointFragment);
                    trans.Commit();
                }
            }
        }

        private void InitGetElementFragmentEndPoint()
        {
            // The right panel selects from the DXF drawing only. Define and measure are hidden,
            // and the fragment gets the DXF configuration so it can show that file.
            rightPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.layout_point_right);
            if (this.rightPointContainer != null)
            {
                this.rightPointFragment = new GetElementFragment();
                this.rightPointFragment.JobPoco = jobPoco;
                this.rightPointFragment.SurveyPurpose = SurveyPurpose.SelectOverlapSurvey;
                this.rightPointFragment.ElementType = AtomElementType.Point;
                this.rightPointFragment.OnLoadPoint += RightPointFragment_OnLoadPoint;
                this.rightPointFragment.DefineVisibility = false;
                this.rightPointFragment.MeasureVisibility = false;
                this.rightPointFragment.MapOperationType = MapOperationType.SelectDxf;
                this.rightPointFragment.ViewPointsType = ViewPointsType.ViewAndSelectDxf;
                this.rightPointFragment.DxfConfiguration = dxfAdjustOrientationParam.dxfConfiguration;

                if (!this.rightPointFragment.IsAdded)
                {
                    FragmentTransaction trans = this.FragmentManager.BeginTransaction();
                    trans.Replace(Resource.Id.layout_point_right, this.rightPointFragment);
                    trans.Commit();
                }
            }
        }

        protected override void InitViews()
        {
            this.add.Click += this.Add_Click;
            this.pointPairList.ItemLongClick += this.PointPairList_ItemLongClick;
        }

        private void Add_Click(object sender, EventArgs e)
        {
            try
            {
                // The button text acts as the mode. btn_add collects pairs, and btn_alignment
                // either confirms an edit or runs the alignment.
                if (this.add.Text == this.Resources.GetString(Resource.String.btn_add))
                {
                    // A pair is added only if all six coordinate fields are filled and none reads
                    // NaN. Otherwise the user is asked to input the point.
                    if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.northLeft.DistanceText) && !BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.eastLeft.DistanceText) && !BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.elevationLeft.DistanceText) &&
                        !BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.northRight.DistanceText) && !BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.eastRight.DistanceText) && !BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.elevationRight.DistanceText))
                    {
                        // Stores the current point objects themselves. The next LoadPoint replaces
                        // the field references, so the stored pair is left unchanged.
                        this.pointPairs.Add(new Tuple<PointPoco, PointPoco>(this.pointLeft, this.pointRight));
                        this.pointPairTableAdapter.NotifyDataSetChanged();
                        BasePopupMethods.ToastShow(this, Resource.String.point_added_successfully, ToastLength.Short);
                        // Clears only the displayed text. pointLeft and pointRight keep their
                        // values until the next point is loaded.
                        ClearPoint();

                        // Two pairs are enough for one azimuth on each side, so the button then
                        // offers the alignment.
                        if (this.pointPairs.Count >= 2)
                        {
                            this.add.Text = this.Resources.GetString(Resource.String.btn_alignment);
                        }
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.input_point);
                    }
                }
                else if (this.add.Text == this.Resources.GetString(Resource.String.btn_alignment))
                {
                    if (IsEditMode)
                    {
                        // Overwrites the pair at the long-pressed position, then sets the button
                        // text back from the pair count.
                        pointPairs[indexSelected] = new Tuple<PointPoco, PointPoco>(this.pointLeft, this.pointRight);
                        this.pointPairTableAdapter.NotifyDataSetChanged();
                        if (pointPairs.Count >= 2)
                        {
                            this.add.Text = this.Resources.GetString(Resource.String.btn_alignment);
                        }
                        else
                        {
                            this.add.Text = this.Resources.GetString(Resource.String.btn_add);
                        }

                        IsEditMode = false;
                    }
                    else
                    {
                        // The direction from pair 0 to pair 1 is measured in the job points and in
                        // the DXF points. Their difference is the rotation to apply to the
                        // drawing, for example 90 − 0 = 90.
                        double azimuthLeft = PlateauService.cogoService.CalcAzimuthByTwoPoints(pointPairs[0].Item1, pointPairs[1].Item1);
                        double azimuthRight = PlateauService.cogoService.CalcAzimuthByTwoPoints(pointPairs[0].Item2, pointPairs[1].Item2);

                        dxfAdjustOrientationParam.dxfConfiguration.azimuthAdjust = azimuthLeft - azimuthRight;
                        // Translation that moves DXF anchor point pair[0].Item2 onto job point
                        // pair[0].Item1. For example, job (150, 120) and DXF (100, 100) give
                        // northAdjust 50 and eastAdjust 20.
                        dxfAdjustOrientationParam.dxfConfiguration.northAdjust = pointPairs[0].Item1.North - pointPairs[0].Item2.North;
                        dxfAdjustOrientationParam.dxfConfiguration.eastAdjust = pointPairs[0].Item1.East - pointPairs[0].Item2.East;
                        // The DXF point of the first pair is the pivot that CalcAdjustPoint
                        // rotates around.
                        dxfAdjustOrientationParam.dxfConfiguration.pointAdjust = pointPairs[0].Item2;

                        // These values are written to the configuration before the confirm dialog
                        // opens, so they remain on it whichever button is chosen.
                        dxfAdjustOrientationParam.dxfConfiguration.orientation = DxfOrientation.Adjusted;

                        // Two callbacks follow. The first saves and returns the result to the
                        // caller, and the second saves and opens the map.
                        BasePopupMethods.AlertConfirm(this, Resource.String.are_you_sure_adjust, Resource.String.btn_finish_and_save, () =>
                        {
                            //handle save and back to previous activity
                            Task.Factory.StartNew(() =>
                            {
                                AdjustOrientation();
                            }).ContinueWith((x) =>
                            {
                                progress.Dismiss();
                                // RanToCompletion means AdjustOrientation did not throw.
                                // SaveGeometriesToAdjustLayer rethrows its errors, so a failed
                                // save ends in the adjust_failure alert.
                                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                {
                                    if (adjustLayer != null)
                                    {
                                        // Recording the layer id here makes Close keep the new
                                        // layer instead of deleting it as a cancelled one.
                                        dxfAdjustOrientationParam.dxfConfiguration.dataSetIdAdjust = adjustLayer.Id;
                                    }

                                    //back to previous activity
                                    Intent intent = new Intent(this, dxfAdjustOrientationParam.typeActivity);
                                    // The configuration goes back under NavBackKey to an intent
                                    // built for the activity type named in the parameter.
                                    intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(dxfAdjustOrientationParam.dxfConfiguration));
                                    this.SetResult(Result.Ok, intent);
                                    this.Close();
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.adjust_failure);
                                }

                            }, TaskScheduler.FromCurrentSynchronizationContext());

                            //waiting for adjusting
                            progress.Show();

                            return true;
                        }, () =>
                        {
                            //handle save and back to map
                            Task.Factory.StartNew(() =>
                            {
                                AdjustOrientation();
                            }).ContinueWith((x) =>
                            {
                                progress.Dismiss();
                                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                {
                                    if (adjustLayer != null)
                                    {
                                        dxfAdjustOrientationParam.dxfConfiguration.dataSetIdAdjust = adjustLayer.Id;
                                    }

                                    //back to map
                                    MapParam mapParam = new MapParam();
                                    // The map opens in view mode with the adjusted configuration
                                    // under NavToKey. This activity is not closed on this path.
                                    mapParam.operationType = MapOperationType.ViewDxf;
                                    mapParam.dxfConfiguration = dxfAdjustOrientationParam.dxfConfiguration;

                                    Intent intent = new Intent(this, typeof(MapActivity));
                                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(mapParam));

                                    this.StartActivity(intent);
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.adjust_failure);
                                }

                            }, TaskScheduler.FromCurrentSynchronizationContext());

                            //waiting for adjusting
                            progress.Show();

                            return false;
                        }, Resource.String.btn_save_and_view_map, null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void AdjustOrientation()
        {
            // Reuses the adjust layer if the configuration already names one. Otherwise a new
            // layer is created and its id is set by the caller after success.
            adjustLayer = PlateauService.dataService.GetDataSet(dxfAdjustOrientationParam.dxfConfiguration.dataSetIdAdjust);
            if (adjustLayer == null)
            {
                // The layer name joins the job name, the config separator, the Dxf source type
                // name, the DXF file name before its last dot, the word Adjust and a random
                // number. For example "site.dxf" contributes "site", and the name needs a dot for
                // Substring to get a valid length.
                adjustLayer = PlateauService.dataService.CreateDataSet($"{jobPoco.Name}{ConfigTags.ConfigSeparator}{FeatureSourceType.Dxf.Name()}_{dxfAdjustOrientationParam.dxfConfiguration.name.Substring(0, dxfAdjustOrientationParam.dxfConfiguration.name.LastIndexOf("."))}Adjust{new Random().NextDouble()}", jobPoco.CoordSys.GetId(PlateauService.coordSysService), DataSetType.FeatureData);

                if (adjustLayer == null)
                {
                    // The alert is posted to the UI thread because this method runs on a
                    // background task.
                    RunOnUiThread(() => { BasePopupMethods.AlertOK(this, Resource.String.error_occured); });
                }

                SaveGeometriesToAdjustLayer(dxfAdjustOrientationParam.dxfConfiguration.dataSetId, adjustLayer.Id);
            }
            else
            {
                //Clear exsting features
                DeleteGeometriesInAdjustLayer(adjustLayer.Id);

                //Save adjusted geometries
                SaveGeometriesToAdjustLayer(dxfAdjustOrientationParam.dxfConfiguration.dataSetId, adjustLayer.Id);
            }
        }

        private void DeleteGeometriesInAdjustLayer(int adjustLayerId)
        {
            try
            {
                // Errors here are logged and swallowed, so the save that follows still runs.
                PlateauService.dataService.DeleteFeaturesOfDataSet(adjustLayerId);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every feature is converted, corrected and collected, then written in a single save at
        /// the end. If an exception is thrown during the loop, nothing is saved and the error is
        /// logged and rethrown. Feature types other than the five handled here are skipped.
        /// </summary>
        private void SaveGeometriesToAdjustLayer(int dxfLayerId, int adjustLayerId)
        {
            try
            {
                List<GeometryPoco> dxfGeometryPocos = new List<GeometryPoco>();

                // The read order comes from the app's data-order setting. SkipNone is passed as
                // the feature flag.
                foreach (IGeoFeature geoFeature in PlateauService.dataService.ListGeoFeaturesOfDataSet(dxfLayerId, AtomMiscMethods.IsDataOrderDesending(), FeatureFlag.SkipNone))
                {
                    if (geoFeature.Geometry.Type == GeometryType.Point)
                    {
                        GeometryPointPoco geometryPoint = geoFeature.PointToGeometryPointPoco(crs, PlateauService.coordSysService.DefaultCrs);
                        // Each point is moved by the same rotate-and-shift, then given the adjust
                        // layer id and the original name.
                        GeometryPointPoco pointNew = CalcAdjustPoint(geometryPoint);
                        pointNew.DataSetId = adjustLayerId;
                        pointNew.Name = geometryPoint.Name;
                        dxfGeometryPocos.Add(pointNew);
                    }
                    else if (geoFeature.Geometry.Type == GeometryType.Line)
                    {
                        GeometryLinePoco geometryLine = geoFeature.LineToGeometryLinePoco(crs, PlateauService.coordSysService.DefaultCrs);
                        GeometryLinePoco lineNew = new GeometryLinePoco();
                        lineNew.DataSetId = adjustLayerId;
                        lineNew.Name = geometryLine.Name;
                        lineNew.Points = new List<GeometryPointPoco>();
                        // Every vertex of a line or polygon is adjusted separately. The vertices
                        // keep their order, and the shape is not scaled.
                        foreach (GeometryPointPoco pt in geometryLine.Points)
                        {
                            GeometryPointPoco ptNew = CalcAdjustPoint(pt);
                            lineNew.Points.Add(ptNew);
                        }

                        dxfGeometryPocos.Add(lineNew);
                    }
                    else if (geoFeature.Geometry.Type == GeometryType.Polygon)
                    {
                        GeometryPolygonPoco geometryPolygon = geoFeature.PolygonToGeometryPolygonPoco(crs, PlateauService.coordSysService.DefaultCrs);
                        GeometryPolygonPoco polygonNew = new GeometryPolygonPoco();
                        polygonNew.DataSetId = adjustLayerId;
                        polygonNew.Name = geometryPolygon.Name;
                        polygonNew.Points = new List<GeometryPointPoco>();
                        foreach (GeometryPointPoco pt in geometryPolygon.Points)
                        {
                            GeometryPointPoco ptNew = CalcAdjustPoint(pt);
                            polygonNew.Points.Add(ptNew);
                        }

                        dxfGeometryPocos.Add(polygonNew);
                    }
                    else if (geoFeature.Geometry.Type == GeometryType.Circle)
                    {
                        GeometryCirclePoco geometryCircle = geoFeature.CircleToGeometryCirclePoco(crs, PlateauService.coordSysService.DefaultCrs);
                        GeometryCirclePoco circleNew = new GeometryCirclePoco();
                        circleNew.Center = CalcAdjustPoint(geometryCircle.Center);
                        circleNew.DataSetId = adjustLayerId;
                        circleNew.Name = geometryCircle.Name;
                        // The radius is copied as it is, because the adjustment only rotates and
                        // translates, and distances are kept.
                        circleNew.Radius = geometryCircle.Radius;
                        dxfGeometryPocos.Add(circleNew);
                    }
                    else if (geoFeature.Geometry.Type == GeometryType.Arc)
                    {
                        GeometryArcPoco geometryArc = geoFeature.ArcToGeometryArcPoco(crs, PlateauService.coordSysService.DefaultCrs);
                        GeometryArcPoco arcNew = new GeometryArcPoco();
                        arcNew.Center = CalcAdjustPoint(geometryArc.Center);
                        arcNew.DataSetId = adjustLayerId;
                        arcNew.Name = geometryArc.Name;
                        arcNew.Radius = geometryArc.Radius;
                        // Arc angles are shifted by subtracting azimuthAdjust, which is the
                        // opposite sign to the one CalcAdjustPoint adds to point azimuths.
                        arcNew.StartAngle = geometryArc.StartAngle - dxfAdjustOrientationParam.dxfConfiguration.azimuthAdjust;
                        arcNew.EndAngle = geometryArc.EndAngle - dxfAdjustOrientationParam.dxfConfiguration.azimuthAdjust;
                        dxfGeometryPocos.Add(arcNew);
                    }
                }

                // All collected geometries are written in one call, together with the job crs and
                // the default crs.
                PlateauService.dataService.SaveGeometryPocos(dxfGeometryPocos, crs, PlateauService.coordSysService.DefaultCrs, true);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                throw;
            }
        }

        private GeometryPointPoco CalcAdjustPoint(GeometryPointPoco targetPoint)
        {
            //Calculate distance and azimuth from referencePoint to targetPoint at result layer
            double distance;
            double deltaElevation;
            double azimuth;
            // Finds where the target lies relative to the DXF anchor pointAdjust, as a horizontal
            // distance, an elevation difference and an azimuth.
            PlateauService.cogoService.CalcDistanceAndAzimuth(dxfAdjustOrientationParam.dxfConfiguration.pointAdjust, targetPoint, out distance, out deltaElevation, out azimuth);

            //Calculate adjusted point
            GeometryPointPoco startPointAdjust = new GeometryPointPoco() { North = dxfAdjustOrientationParam.dxfConfiguration.pointAdjust.North + dxfAdjustOrientationParam.dxfConfiguration.northAdjust, East = dxfAdjustOrientationParam.dxfConfiguration.pointAdjust.East + dxfAdjustOrientationParam.dxfConfiguration.eastAdjust, Elevation = dxfAdjustOrientationParam.dxfConfiguration.pointAdjust.Elevation };
            // Places the point at the same distance and elevation change from the moved anchor,
            // with the azimuth turned by azimuthAdjust. For example a DXF point 10 away at azimuth
            // 0 becomes 10 away from (150, 120) at azimuth 90.
            return PlateauService.cogoService.CalcPoint(startPointAdjust, distance, deltaElevation, azimuth + dxfAdjustOrientationParam.dxfConfiguration.azimuthAdjust);
        }

        /// <summary>
        /// ClearPoint
        /// </summary>
        private void ClearPoint()
        {
            // Clearing the fields makes the next Add fail validation until new points are loaded
            // into both panels.
            this.pointNameLeft.Text = string.Empty;
            this.northLeft.DistanceText = string.Empty;
            this.eastLeft.DistanceText = string.Empty;
            this.elevationLeft.DistanceText = string.Empty;

            this.pointNameRight.Text = string.Empty;
            this.northRight.DistanceText = string.Empty;
            this.eastRight.DistanceText = string.Empty;
            this.elevationRight.DistanceText = string.Empty;
        }

        private void PointPairList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // Saved for the edit path, where Add_Click writes the confirmed pair back to this
                // position.
                indexSelected = e.Position;

                BasePopupMethods.AlertSelect(this, new List<string> { Resources.GetString(Resource.String.btn_edit), Resources.GetString(Resource.String.btn_delete) }, new List<Action>
                {
                    () =>
                    {
                        // Entering edit mode switches the button to btn_alignment. The next press
                        // then takes the edit branch instead of aligning.
                        IsEditMode =  true;
                        this.add.Text = this.Resources.GetString(Resource.String.btn_alignment);
                        LoadPoint(pointPairs[e.Position].Item1, true);
                        LoadPoint(pointPairs[e.Position].Item2, false);
                    },
                    () =>
                    {
                        // After a delete, fewer than two pairs cannot give an azimuth, so the
                        // button goes back to adding.
                        pointPairs.RemoveAt(e.Position);
                        this.pointPairTableAdapter.NotifyDataSetChanged();
                        if (pointPairs.Count<2)
                        {
                            this.add.Text = this.Resources.GetString(Resource.String.btn_add);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private bool IsEditMode
        {
            set
            {
                isEditMode = value;
                // The left fragment's IsDefineEdit follows this flag, so leftPointFragment must
                // already exist when the flag is set.
                this.leftPointFragment.IsDefineEdit = isEditMode;
            }
            get
            {
                return isEditMode;
            }
        }

        private void LeftPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadPoint(obj, true);
        }

        private PointPoco LeftPointFragment_OnGetEditPoint()
        {
            // Gives the left fragment the point currently shown on the left, which is the one
            // being edited in edit mode.
            return this.pointLeft;
        }

        private void RightPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadPoint(obj, false);
        }

        private void LoadPoint(PointPoco pointLoad, bool isLeft)
        {
            try
            {
                if (isLeft)
                {
                    this.pointNameLeft.Text = pointLoad.Name;
                    // Values are formatted with the invariant culture, so the decimal separator is
                    // '.' whatever the device locale.
                    this.northLeft.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    this.eastLeft.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    this.elevationLeft.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
                    // The panel takes the loaded object itself and marks it as grid coordinates,
                    // which changes the caller's object as well.
                    pointLeft = pointLoad;
                    this.pointLeft.CoordinateType = CoordinateType.Grid;
                }
                else
                {
                    this.pointNameRight.Text = pointLoad.Name;
                    this.northRight.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    this.eastRight.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    this.elevationRight.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
                    pointRight = pointLoad;
                    this.pointRight.CoordinateType = CoordinateType.Grid;
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        public override void Close()
        {
            //Delete new layer when cancel
            if (this.dxfAdjustOrientationParam.dxfConfiguration.dataSetIdAdjust == 0 && adjustLayer != null)
            {
                PlateauService.dataService.DeleteDataSetWithFeatures(adjustLayer.Id);
            }

            base.Close();
        }
    }
}
