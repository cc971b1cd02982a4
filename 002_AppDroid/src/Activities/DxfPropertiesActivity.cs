/*
 * Shows the properties of an imported DXF dataset and lets the user confirm its distance unit,
 * orientation and visibility before they are returned to the calling activity. A
 * DxfPropertiesParam read from the starting intent drives the screen: it picks the map preview
 * fragment, fills the three spinners and, on accept, receives the chosen settings and is sent back
 * as the result. Geometry counts per type load asynchronously and are written to the text views on
 * the UI thread. The Selected…Item properties hold localized labels and are the state shared by
 * spinner events, setup code and accept handling; AcceptHandler maps those labels back to enum
 * values. When the accepted unit differs from the configured one, the dataset's points, lines,
 * polygons, circles and arcs are converted and rewritten on a background task before the result is
 * returned.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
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
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Maps;
using Brimeto.Ems.Units;

namespace App.Droid.Activities
{
    /// <summary>
    /// Listing orientation, screen size, locale, keyboard and layout direction in
    /// ConfigurationChanges makes Android deliver those changes to the running activity instead of
    /// recreating it, so the loaded fragments, open dialogs and current selections survive them.
    /// </summary>
    [Android.App.Activity(Label = "DxfActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
                             Icon = "@drawable/ic_action_atom",
                             ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Locale
                                | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.LayoutDirection)]

    public class DxfPropertiesActivity : AtomBaseActivity
    {
        #region View Properties

        /// <summary>
        /// Per-type geometry counts; they are written only by the InitConfig continuation and keep
        /// whatever text the layout gave them when the dataset is missing, empty or fails to load.
        /// </summary>
        TextView pointNumber;
        TextView lineNumber;
        TextView polygonNumber;
        TextView circleNumber;
        TextView arcNumber;
        /// <summary>
        /// Each spinner is bound to an adapter over its matching item list in FindViews and reports
        /// the user's choice to the corresponding Selected…Item property.
        /// </summary>
        Spinner distanceUnit;
        Spinner orientation;
        Spinner visibility;
        /// <summary>
        /// Hosts whichever preview fragment matches the current orientation; if the layout has no
        /// frame_Map, no preview is loaded at all.
        /// </summary>
        FrameLayout mapLayout = null;
        #endregion ViewProperties

        #region Fragment Properties
        /// <summary>
        /// Created in FindViews over the item lists below and released in DestroyObjects;
        /// InitFields passes each list together with its adapter to the collection helpers when
        /// filling them.
        /// </summary>
        private ArrayAdapter<string> distanceUnitAdapter;
        private ArrayAdapter<string> orientationAdapter;
        private ArrayAdapter<string> visibilityAdapter;

        /// <summary>
        /// One cached fragment per orientation: each is built on first use and reused afterwards,
        /// so switching back and forth does not create new previews.
        /// </summary>
        MapFragment mapOriginalFragment = null;
        MapFragment mapAdjustFragment = null;
        #endregion Fragment Properties

        #region Variables Properties
        /// <summary>
        /// Backing lists for the spinners; a position reported by a spinner indexes straight into
        /// its list, and GetConstIndex looks labels up in these same lists.
        /// </summary>
        private List<string> distanceUnitItems = new List<string>();
        private List<string> orientationItems = new List<string>();
        private List<string> visibilityItems = new List<string>();

        /// <summary>
        /// Its dxfConfiguration is both the input that sets up the screen and the object that
        /// AcceptHandler edits and returns. It must be set before FindViews, InitFields and
        /// InitConfig run, since all three dereference it.
        /// </summary>
        private DxfPropertiesParam dxfPropertiesParam;
        #endregion Variables Properties

        #region Object Properties
        /// <summary>
        /// Shown while geometry counts load; it is created in InitFields and used by InitConfig, so
        /// InitFields must run first.
        /// </summary>
        private ProgressDialogView progress;
        /// <summary>
        /// Shown while UpdateGeometries converts the dataset after a confirmed unit change.
        /// </summary>
        ProgressDialogView progressUpdate = null;
        
        private Map map = null;
        private JobPoco jobPoco = null;
        /// <summary>
        /// Coordinate reference system of the active job, resolved in InitConfig and passed to
        /// every poco conversion and to the final update in UpdateGeometries.
        /// </summary>
        private ICrs crs = null;
        #endregion Object Properties

        #region Override Methods
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Screen_Prop_For_Dxf);
        }

        protected override void Initialize()
        {
            // The parameter is the JSON string under NavToKey; every later setup step reads
            // dxfConfiguration from it.
            this.dxfPropertiesParam = JsonConvert.DeserializeObject<DxfPropertiesParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            // Action bar
            if (ActionBar != null)
            {
                // Custom action view
                if (dxfPropertiesParam.type == OperationType.Edit)
                {
                    // Only Edit mode gets the accept action; in any other operation type Accept is
                    // not wired to anything here, so the screen only displays the properties.
                    this.actions = new List<CustomViewAction>() { new CustomViewAction(Resource.Id.action_accept, Accept) };
                    this.actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.action_bar_actions_accept, actions);
                }
            }

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Action bar
            if (ActionBar != null)
            {
                // The title is set on each resume, so it reflects whichever job is active at that
                // moment.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.tvTitleActivityDxfProperties),
                    PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            // DistanceUnit item selected
            if (distanceUnit != null)
            {
                // Removing a freshly built delegate works because delegates compare equal by
                // target and method; it must name the same handler that InitViews subscribed.
                distanceUnit.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(distanceUnit_ItemSelected);
            }

            // Orientation Item selected
            if (orientation != null)
            {
                orientation.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(orientation_ItemSelected);
            }
        }

        protected override void DestroyObjects()
        {
            // Dispose object
            BaseDisposeMethods.DisposeAdapter(distanceUnitAdapter);
            BaseDisposeMethods.DisposeAdapter(orientationAdapter);
            BaseDisposeMethods.DisposeAdapter(visibilityAdapter);

            // Dispose dialog
            if (progress != null)
            { 
                // Dismissing the dialogs here keeps them from staying attached to a window that is
                // being torn down.
                progress.Dismiss();
            }

            if (progressUpdate != null)
            {
                progressUpdate.Dismiss();
            }
        }

        protected override void FindViews()
        {
            pointNumber = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_Value_Point_Number);
            lineNumber = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_Value_Line_Number);
            polygonNumber = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_Value_Polygon_Number);
            circleNumber = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_Value_Circle_Number);
            arcNumber = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_Value_Arc_Number);
            distanceUnit = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner_DistanceUnit);
            // The adapters are created here, and InitFields fills the lists through them, so
            // FindViews must run before InitFields.
            distanceUnitAdapter = new ArrayAdapter<string>(this, Resource.Layout.Item_Spinner_Default_Layout, this.DistanceUnitItems);
            distanceUnitAdapter.SetDropDownViewResource(Resource.Layout.ListSpinnerDropdownRecord);
            distanceUnit.Adapter = distanceUnitAdapter;
            orientation = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner_Orientation);
            orientationAdapter = new ArrayAdapter<string>(this, Resource.Layout.Item_Spinner_Default_Layout, this.OrientationItems);
            orientationAdapter.SetDropDownViewResource(Resource.Layout.ListSpinnerDropdownRecord);
            orientation.Adapter = orientationAdapter;
            visibility = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.spinner_Visibility);
            visibilityAdapter = new ArrayAdapter<string>(this, Resource.Layout.Item_Spinner_Default_Layout, this.VisibilityItems);
            visibilityAdapter.SetDropDownViewResource(Resource.Layout.ListSpinnerDropdownRecord);
            visibility.Adapter = visibilityAdapter;
            mapLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.frame_Map);
            // map fragment
            if (mapLayout != null)
            {
                // Original mode
                if (dxfPropertiesParam.dxfConfiguration.orientation == DxfOrientation.Original)
                {
                    LoadMapOriginalFragment();
                }
                // Adjust mode
                else if (dxfPropertiesParam.dxfConfiguration.orientation == DxfOrientation.Adjust)
                {
                    LoadMapAdjustFragment();
                }
            }
        }

        /// <summary>
        /// Shows the Original-mode preview in frame_Map. The first call builds the fragment and its
        /// arguments once; later calls reuse the cached instance and only replace the frame
        /// contents when it is not currently added, so toggling orientation swaps between the two
        /// cached fragments.
        /// </summary>
        private void LoadMapOriginalFragment()
        {
            if (mapOriginalFragment == null)
            {
                mapOriginalFragment = new MapFragment();
                MapParam param = new MapParam()
                {
                    operationType = MapOperationType.PreviewDxf,
                    dxfConfiguration = dxfPropertiesParam.dxfConfiguration
                };
                // Forcing Original on the parameter before serialization means the fragment
                // receives that mode whatever orientation the configuration held.
                param.dxfConfiguration.orientation = DxfOrientation.Original;
                Bundle bundle = new Bundle();
                // Arguments carry the whole MapParam as JSON under NavToKey, the same key the
                // activity's own intent uses.
                bundle.PutString(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                mapOriginalFragment.Arguments = bundle;

                if (!mapOriginalFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    // Replace removes whatever fragment currently sits in frame_Map, so only one
                    // preview is shown at a time.
                    transaction.Replace(Resource.Id.frame_Map, mapOriginalFragment);
                    transaction.Commit();
                }
            }
            else if (!mapOriginalFragment.IsAdded)
            {
                var transaction = FragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_Map, mapOriginalFragment);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Same flow as LoadMapOriginalFragment, but with Adjust forced in the arguments and the
        /// instance cached separately in mapAdjustFragment.
        /// </summary>
        private void LoadMapAdjustFragment()
        {
            if (mapAdjustFragment == null)
            {
                mapAdjustFragment = new MapFragment();
                MapParam param = new MapParam()
                {
                    operationType = MapOperationType.PreviewDxf,
                    dxfConfiguration = dxfPropertiesParam.dxfConfiguration
                };
                param.dxfConfiguration.orientation = DxfOrientation.Adjust;
                Bundle bundle = new Bundle();
                bundle.PutString(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                mapAdjustFragment.Arguments = bundle;

                if (!mapAdjustFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.frame_Map, mapAdjustFragment);
                    transaction.Commit();
                }
            }
            else if (!mapAdjustFragment.IsAdded)
            {
                var transaction = FragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_Map, mapAdjustFragment);
                transaction.Commit();
            }
        }

        protected override void InitFields()
        {
            // Both dialogs are created here with their messages; progress is used by InitConfig
            // and progressUpdate by Accept.
            progress = new ProgressDialogView(this, Resource.String.progress_accept_create_job, true);
            progressUpdate = new ProgressDialogView(this, Resource.String.progress_accept, true);

            // DistanceUnit source
            BaseCollectionMethods.CollectionViewClear<string>(DistanceUnitItems, distanceUnitAdapter);
            // Meter
            if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Meter)
            {
                BaseCollectionMethods.CollectionViewAdd<string>(DistanceUnitItems, distanceUnitAdapter,
                    Resources.GetString(Resource.String.tvTextMeter));
            }
            // Foot
            else if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Foot)
            {
                BaseCollectionMethods.CollectionViewAdd<string>(DistanceUnitItems, distanceUnitAdapter,
                    Resources.GetString(Resource.String.tvTextFoot));
            }
            // US Foot
            else if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Us_Foot)
            {
                BaseCollectionMethods.CollectionViewAdd<string>(DistanceUnitItems, distanceUnitAdapter,
                    Resources.GetString(Resource.String.tvTextUsFootUnits));
            }

            // Orientation source
            BaseCollectionMethods.CollectionViewClear<string>(OrientationItems, orientationAdapter);
            // Original
            BaseCollectionMethods.CollectionViewAdd<string>(OrientationItems, orientationAdapter,
                Resources.GetString(Resource.String.tvTextOriginal));
            // Adjust
            BaseCollectionMethods.CollectionViewAdd<string>(OrientationItems, orientationAdapter,
                Resources.GetString(Resource.String.tvTextAdjust));

            // Visibility source
            BaseCollectionMethods.CollectionViewClear<string>(VisibilityItems, visibilityAdapter);
            // True
            BaseCollectionMethods.CollectionViewAdd<string>(VisibilityItems, visibilityAdapter,
                Resources.GetString(Resource.String.tvTextVisibilityTrue));
            // False
            BaseCollectionMethods.CollectionViewAdd<string>(VisibilityItems, visibilityAdapter,
                Resources.GetString(Resource.String.tvTextVisibilityFalse));

            // Init map
            map = new Map();
            // Light gray (0xFFD3D3D3)
            map.BackColor = -2894893;
        }

        protected override void InitConfig()
        {
            try
            {
                // The active job supplies the coordinate reference system used later when
                // converting geometries.
                jobPoco = PlateauService.jobService.GetActiveJob();

                // The flag is passed by reference and is not read again after the call.
                bool emsResetCoordSys = true;
                crs = AtomMiscMethods.GetCrs(jobPoco, ref emsResetCoordSys);

                // A missing dataset skips both the count loading and the initial spinner
                // selections below.
                var dataset = PlateauService.dataService.GetDataSet(dxfPropertiesParam.dxfConfiguration.dataSetId);
                if (dataset != null)
                {
                    // Get geometries of dataset
                    PlateauService.dataService.ListGeometriesOfDataSetAsync(dataset.Id,
                        AtomMiscMethods.IsDataOrderDesending(), FeatureFlag.All,
                        0, 100000000).ContinueWith(x =>
                    {
                        // The dialog is dismissed whatever the outcome, including a faulted or
                        // cancelled load.
                        progress.Dismiss();

                        // Only a successful, non-empty result updates the counts; an empty list or
                        // a failure leaves the text views as they were.
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                        {
                            List<IGeometry> geoms = x.Result;

                            // Set the geometries number
                            int pointCount = 0;
                            int lineCount = 0;
                            int polygonCount = 0;
                            int circleCount = 0;
                            int arcCount = 0;
                            foreach (var g in geoms)
                            {
                                // Point
                                if (g.Type == GeometryType.Point)
                                {
                                    pointCount++;
                                }
                                // Line
                                else if (g.Type == GeometryType.Line)
                                {
                                    lineCount++;
                                }
                                // Polygon
                                else if (g.Type == GeometryType.Polygon)
                                {
                                    polygonCount++;
                                }
                                // Circle
                                else if (g.Type == GeometryType.Circle)
                                {
                                    circleCount++;
                                }
                                // Arc
                                else if (g.Type == GeometryType.Arc)
                                {
                                    arcCount++;
                                }
                            }
                            
                            // Invariant culture keeps the digits free of locale-specific
                            // formatting.
                            pointNumber.Text = pointCount.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                            lineNumber.Text = lineCount.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                            polygonNumber.Text = polygonCount.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                            circleNumber.Text = circleCount.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                            arcNumber.Text = arcCount.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    // Show runs after the continuation is scheduled, but that continuation is
                    // posted to this UI context and cannot run until the current method returns,
                    // so the dialog is shown before it is dismissed.
                    progress.Show();

                    // Item DistanceUnit
                    SelectedDistanceUnitItem = GetDistanceUnitStr();

                    // Item Orientation
                    if (dxfPropertiesParam.dxfConfiguration.orientation == DxfOrientation.Original)
                    {
                        // Assignments go through the SelectedOrientationItem setter, which falls
                        // back to Original with an alert when Adjust is requested but the
                        // configuration has no adjusted dataset.
                        SelectedOrientationItem = Resources.GetString(Resource.String.tvTextOriginal);
                    }
                    else if (dxfPropertiesParam.dxfConfiguration.orientation == DxfOrientation.Adjust)
                    {
                        SelectedOrientationItem = Resources.GetString(Resource.String.tvTextAdjust);
                    }

                    // Item Visibility
                    if (dxfPropertiesParam.dxfConfiguration.visibility == true)
                    {
                        // Visibility is a bool, so exactly one of the two labels is selected.
                        SelectedVisibilityItem = Resources.GetString(Resource.String.tvTextVisibilityTrue);
                    }
                    else
                    {
                        SelectedVisibilityItem = Resources.GetString(Resource.String.tvTextVisibilityFalse);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure can happen before the dialog was shown, hence the IsShowing check;
                // the error is only logged and the screen stays open.
                if (progress.IsShowing)
                    progress.Dismiss();

                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps the configured DistanceType to its localized label, falling back to the meter label
        /// for any other value. Accept compares this label with the current selection to decide
        /// whether geometries need converting, and UnitConvert uses it as the source unit.
        /// </summary>
        private string GetDistanceUnitStr()
        {
            if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Meter)
            {
                return Resources.GetString(Resource.String.tvTextMeter);
            }
            else if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Foot)
            {
                return Resources.GetString(Resource.String.tvTextFoot);
            }
            else if (dxfPropertiesParam.dxfConfiguration.distanceUnit == DistanceType.Us_Foot)
            {
                return Resources.GetString(Resource.String.tvTextUsFootUnits);
            }

            return Resources.GetString(Resource.String.tvTextMeter);
        }

        /// <summary>
        /// Each handler indexes its item list by the reported position, so the lists must already
        /// be filled when a selection event arrives.
        /// </summary>
        protected override void InitViews()
        {
            // DistanceUnit item selected
            distanceUnit.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(distanceUnit_ItemSelected);
            // Orientation Item selected
            orientation.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(orientation_ItemSelected);
            // Visibility item selected
            visibility.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Visibility_ItemSelected);
        }

        #endregion Override Methods

        #region Self Methods
        /// <summary>
        /// When the selected unit label matches the configured one the settings are returned at
        /// once. Otherwise the user must confirm; UpdateGeometries then runs off the UI thread and
        /// AcceptHandler is called only after it completes successfully. Without confirmation
        /// neither the update nor AcceptHandler runs.
        /// </summary>
        void Accept(object sender, EventArgs e)
        {
            string originalDistanceUnitStr = GetDistanceUnitStr();
            if (SelectedDistanceUnitItem != originalDistanceUnitStr)
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.dialog_title_message, Resource.String.message_dialog_content_dxf_properites_unit, () =>
                {
                    // Running the conversion on a pool task keeps the UI thread free while every
                    // feature of the dataset is read, converted and written.
                    Task.Factory.StartNew(() =>
                    {
                        UpdateGeometries(originalDistanceUnitStr);
                    }).ContinueWith(x => 
                    {
                        // Dismissal happens on the UI context whether the update succeeded or
                        // faulted.
                        progressUpdate.Dismiss();

                        // A fault inside UpdateGeometries is logged there and rethrown, so the
                        // task faults and reaches the error alert instead of reporting success.
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                        {
                            AcceptHandler();
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.message_dialog_content_update_geometries_error_support_properties);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    // As in InitConfig, Show runs before the UI-scheduled continuation can dismiss
                    // the dialog.
                    progressUpdate.Show();
                    return true;
                },
                null,
                0, null, true, 0, 0);
            }
            else
            {
                AcceptHandler();
            }
        }

        /// <summary>
        /// Reads every geo feature of the dataset, builds a poco for each point, line, polygon,
        /// circle or arc with its lengths converted from the configured unit to the selected unit,
        /// and writes them back together. Features of any other type are left out of the update.
        /// </summary>
        private void UpdateGeometries(string originalDistanceUnitStr)
        {
            try
            {
                // Converted pocos are collected here and written in a single call after the loop,
                // so an exception while building them stops before anything is stored.
                List<GeometryPoco> newGeomPocos = new List<GeometryPoco>();

                // This synchronous read runs on the background task started by Accept.
                var geoFeatures = PlateauService.dataService.ListGeoFeaturesOfDataSet(dxfPropertiesParam.dxfConfiguration.dataSetId,
                        AtomMiscMethods.IsDataOrderDesending(), FeatureFlag.All,
                        0, 100000000);
                foreach (var geoFeature in geoFeatures)
                {
                    // Point
                    if (geoFeature.Geometry.Type == GeometryType.Point)
                    {
                        // North, East and Elevation are each converted; for a meter dataset
                        // switched to foot, a point at North 100 has that value passed through
                        // UnitMethods.MeterToFeet(100).
                        GeometryPointPoco newGeomPoint = ServiceMethod.PointToGeometryPointPoco(geoFeature, crs, PlateauService.coordSysService.DefaultCrs);

                        newGeomPoint.North = UnitConvert(newGeomPoint.North, originalDistanceUnitStr);
                        newGeomPoint.East = UnitConvert(newGeomPoint.East, originalDistanceUnitStr);
                        newGeomPoint.Elevation = UnitConvert(newGeomPoint.Elevation, originalDistanceUnitStr);
                        // use first 
                        newGeomPoint.CoordinateType = CoordinateType.FirstCoordinateType;

                        newGeomPocos.Add(newGeomPoint);
                    }
                    // Line
                    else if (geoFeature.Geometry.Type == GeometryType.Line)
                    {
                        GeometryLinePoco newGeomLine = ServiceMethod.LineToGeometryLinePoco(geoFeature, crs, null);

                        // Every vertex is converted in place in the poco's point list, so the line
                        // keeps its vertex order and count.
                        for (int i = 0; i < newGeomLine.Points.Count(); i++)
                        {
                            newGeomLine.Points[i].North = UnitConvert(newGeomLine.Points[i].North, originalDistanceUnitStr);
                            newGeomLine.Points[i].East = UnitConvert(newGeomLine.Points[i].East, originalDistanceUnitStr);
                            newGeomLine.Points[i].Elevation = UnitConvert(newGeomLine.Points[i].Elevation, originalDistanceUnitStr);
                            // use first 
                            newGeomLine.Points[i].CoordinateType = CoordinateType.FirstCoordinateType;
                        }

                        newGeomPocos.Add(newGeomLine);
                    }
                    // Polygon
                    else if (geoFeature.Geometry.Type == GeometryType.Polygon)
                    {
                        GeometryPolygonPoco newGeomPolygon = ServiceMethod.PolygonToGeometryPolygonPoco(geoFeature, crs, null);

                        // Polygon vertices get the same in-place conversion as line vertices.
                        for (int i = 0; i < newGeomPolygon.Points.Count(); i++)
                        {
                            newGeomPolygon.Points[i].North = UnitConvert(newGeomPolygon.Points[i].North, originalDistanceUnitStr);
                            newGeomPolygon.Points[i].East = UnitConvert(newGeomPolygon.Points[i].East, originalDistanceUnitStr);
                            newGeomPolygon.Points[i].Elevation = UnitConvert(newGeomPolygon.Points[i].Elevation, originalDistanceUnitStr);
                            // use first 
                            newGeomPolygon.Points[i].CoordinateType = CoordinateType.FirstCoordinateType;
                        }

                        newGeomPocos.Add(newGeomPolygon);
                    }
                    // Circle
                    else if (geoFeature.Geometry.Type == GeometryType.Circle)
                    {
                        GeometryCirclePoco newGeomCircle = ServiceMethod.CircleToGeometryCirclePoco(geoFeature, crs, null);

                        // The centre coordinates and the radius are lengths in the same unit, so
                        // both are converted; a radius of 5 in metres switched to US feet becomes
                        // MeterToFeetUS(5).
                        newGeomCircle.Center.North = UnitConvert(newGeomCircle.Center.North, originalDistanceUnitStr);
                        newGeomCircle.Center.East = UnitConvert(newGeomCircle.Center.East, originalDistanceUnitStr);
                        newGeomCircle.Center.Elevation = UnitConvert(newGeomCircle.Center.Elevation, originalDistanceUnitStr);
                        // use first 
                        newGeomCircle.Center.CoordinateType = CoordinateType.FirstCoordinateType;

                        newGeomCircle.Radius = UnitConvert(newGeomCircle.Radius, originalDistanceUnitStr);

                        newGeomPocos.Add(newGeomCircle);
                    }
                    // Arc
                    else if (geoFeature.Geometry.Type == GeometryType.Arc)
                    {
                        // As with the circle, only the centre and radius are converted here.
                        GeometryArcPoco newGeomArc = ServiceMethod.ArcToGeometryArcPoco(geoFeature, crs, null);
                        newGeomArc.Center.North = UnitConvert(newGeomArc.Center.North, originalDistanceUnitStr);
                        newGeomArc.Center.East = UnitConvert(newGeomArc.Center.East, originalDistanceUnitStr);
                        newGeomArc.Center.Elevation = UnitConvert(newGeomArc.Center.Elevation, originalDistanceUnitStr);
                        // use first 
                        newGeomArc.Center.CoordinateType = CoordinateType.FirstCoordinateType;

                        newGeomArc.Radius = UnitConvert(newGeomArc.Radius, originalDistanceUnitStr);

                        newGeomPocos.Add(newGeomArc);
                    }
                }

                // Update geometries
                PlateauService.dataService.UpdateGeometryPocos(newGeomPocos, crs, PlateauService.coordSysService.DefaultCrs, true);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Writes the current selections into dxfPropertiesParam.dxfConfiguration, then returns it
        /// as JSON under NavBackKey with Result.Ok and closes. Labels are compared with freshly
        /// loaded resource strings, so a selection matching no label leaves the unit or orientation
        /// as configured. An exception is logged, and Close is skipped if the failure comes before
        /// it.
        /// </summary>
        private void AcceptHandler()
        {
            try
            {
                // Set properties to config
                // Distance unit
                if (SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextMeter))
                {
                    dxfPropertiesParam.dxfConfiguration.distanceUnit = DistanceType.Meter;
                }
                else if (SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextFoot))
                {
                    dxfPropertiesParam.dxfConfiguration.distanceUnit = DistanceType.Foot;
                }
                else if (SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextUsFootUnits))
                {
                    dxfPropertiesParam.dxfConfiguration.distanceUnit = DistanceType.Us_Foot;
                }

                // Orientation
                if (SelectedOrientationItem == Resources.GetString(Resource.String.tvTextOriginal))
                {
                    dxfPropertiesParam.dxfConfiguration.orientation = DxfOrientation.Original;
                }
                else if (SelectedOrientationItem == Resources.GetString(Resource.String.tvTextAdjust))
                {
                    dxfPropertiesParam.dxfConfiguration.orientation = DxfOrientation.Adjust;
                }

                // Visibility
                dxfPropertiesParam.dxfConfiguration.visibility = SelectedVisibilityItem == Resources.GetString(Resource.String.tvTextVisibilityTrue);

                // Back to editing activity
                Intent intent = new Intent(this, dxfPropertiesParam.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(dxfPropertiesParam.dxfConfiguration));
                // The result intent carries only the serialized configuration; the selected enum
                // values above are what the caller receives.
                SetResult(Android.App.Result.Ok, intent);
                Close();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts a length from the unit named by originalDistanceUnitStr to the currently
        /// selected unit, both given as localized labels. Conversions between foot and US foot go
        /// through metres, for example Foot to Us-Foot is MeterToFeetUS(FeetToMeter(distance)). A
        /// same-unit pair, or any label matching none of the six cases, returns the distance
        /// unchanged.
        /// </summary>
        private double UnitConvert(double distance, string originalDistanceUnitStr)
        {
            // Meter to Foot
            if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextMeter) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextFoot))
            {
                return UnitMethods.MeterToFeet(distance);
            }
            // Foot to Meter
            else if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextFoot) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextMeter))
            {
                return UnitMethods.FeetToMeter(distance);
            }
            // Meter to Us-Foot
            if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextMeter) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextUsFootUnits))
            {
                return UnitMethods.MeterToFeetUS(distance);
            }
            // Us-Foot unit to Meter
            else if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextUsFootUnits) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextMeter))
            {
                return UnitMethods.FeetUSToMeter(distance);
            }
            // Foot to Us-Foot
            else if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextFoot) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextUsFootUnits))
            {
                return UnitMethods.MeterToFeetUS(UnitMethods.FeetToMeter(distance));
            }
            // Us-Foot to Foot
            else if (originalDistanceUnitStr == Resources.GetString(Resource.String.tvTextUsFootUnits) &&
                SelectedDistanceUnitItem == Resources.GetString(Resource.String.tvTextFoot))
            {
                return UnitMethods.MeterToFeet(UnitMethods.FeetUSToMeter(distance));
            }

            return distance;
        }

        /// <summary>
        /// Stores the label at the reported position through SelectedDistanceUnitItem when that
        /// position differs from the index held in the spinner's Tag or no Tag is set. Any
        /// exception, such as a position outside the list, is logged and the selection is left
        /// unchanged.
        /// </summary>
        private void distanceUnit_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDistanceUnitItem = DistanceUnitItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Routing the choice through SelectedOrientationItem is what swaps the preview fragment or
        /// reverts Adjust to Original.
        /// </summary>
        private void orientation_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (((int)((sender as Spinner).Tag) != e.Position) || ((sender as Spinner).Tag == null))
                {
                    this.SelectedOrientationItem = OrientationItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check as the other handlers; the stored label is what AcceptHandler
        /// turns into the visibility flag.
        /// </summary>
        private void Visibility_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (((int)((sender as Spinner).Tag) != e.Position) || ((sender as Spinner).Tag == null))
                {
                    this.SelectedVisibilityItem = VisibilityItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        #endregion Self Methods

        #region Set,Get Methods
        public List<string> DistanceUnitItems
        {
            get
            {
                return distanceUnitItems;
            }
            set
            {
                distanceUnitItems = value;
            }
        }
        private string selectedDistanceUnitItem = null;
        /// <summary>
        /// The setter moves the spinner to the index of the value in DistanceUnitItems and stores
        /// the label only when SetSpinnerSelection reports success, keeping the stored label and
        /// the spinner in step.
        /// </summary>
        public string SelectedDistanceUnitItem
        {
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.distanceUnit, BaseCollectionMethods.GetConstIndex(this.DistanceUnitItems, value)))
                {
                    this.selectedDistanceUnitItem = value;
                }
            }
            get
            {
                return selectedDistanceUnitItem;
            }
        }

        public List<string> OrientationItems
        {
            get
            {
                return orientationItems;
            }
            set
            {
                orientationItems = value;
            }
        }
        private string selectedOrientationItem = null;
        /// <summary>
        /// Besides moving the spinner, the setter requires an adjusted dataset before Adjust is
        /// accepted and swaps the preview fragment when the label actually changes.
        /// </summary>
        public string SelectedOrientationItem
        {
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.orientation, BaseCollectionMethods.GetConstIndex(this.OrientationItems, value)))
                {
                    // Confirm the orientation is original
                    if (dxfPropertiesParam.dxfConfiguration.dataSetIdAdjust == 0 && value == Resources.GetString(Resource.String.tvTextAdjust))
                    {
                        // With dataSetIdAdjust at 0 there is no adjusted data, so the setter
                        // reassigns itself with Original, which moves the spinner back and loads
                        // the original preview, and returns before Adjust is stored; the alert
                        // tells the user why.
                        SelectedOrientationItem = Resources.GetString(Resource.String.tvTextOriginal);
                        BasePopupMethods.AlertOK(this, Resources.GetString(Resource.String.message_dialog_content_adjust_not_support_selected_original),
                            Resources.GetString(Resource.String.dialog_title_message));
                        return;
                    }
                    else
                    {
                        // Comparing with the stored label avoids reloading the preview when the
                        // same orientation is chosen again; while the stored value is still null,
                        // the first assignment loads the matching fragment.
                        if (selectedOrientationItem != value)
                        {
                            if (value == Resources.GetString(Resource.String.tvTextOriginal))
                            {
                                LoadMapOriginalFragment();
                            }
                            else if (value == Resources.GetString(Resource.String.tvTextAdjust))
                            {
                                LoadMapAdjustFragment();
                            }
                        }
                    }
                    // Stored after the fragment switch so the comparison above always sees the
                    // previous label.
                    this.selectedOrientationItem = value;
                }
            }
            get
            {
                return selectedOrientationItem;
            }
        }

        public List<string> VisibilityItems
        {
            get
            {
                return visibilityItems;
            }
            set
            {
                visibilityItems = value;
            }
        }
        private string selectedVisibilityItem = null;
        public string SelectedVisibilityItem
        {
            set
            {
                // Stores the label only after the spinner accepts the index; AcceptHandler reads
                // it back when building the result.
                if (BaseViewMethods.SetSpinnerSelection(this.visibility, BaseCollectionMethods.GetConstIndex(this.VisibilityItems, value)))
                {
                    this.selectedVisibilityItem = value;
                }
            }
            get
            {
                return selectedVisibilityItem;
            }
        }

        #endregion Set,Get Methods
    }
}
