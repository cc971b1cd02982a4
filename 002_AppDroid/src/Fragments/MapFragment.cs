/*
 * Shows the active job on a map and lets the user inspect, pick and snap to its geometries.
 * OnCreateView reads a MapParam from the fragment arguments, and its operationType decides which
 * buttons are hidden, which layers LoadMapData builds (road, job data sets, DXF) and whether a
 * tapped feature is handed back through OnSelect. Map data is built on a worker task started by
 * InitConfig, and only its continuation, posted back to the UI thread, runs LoadMapSettings to
 * attach the map, wire the PanSelectTool and restore center and zoom. Taps reach
 * PanSelectTool_OnSelected: a single pick opens a detail dialog, while a multiple pick with a snap
 * mode on stores a derived point (midpoint, end, cross, arc vertex, center or nearest) in a
 * temporary snap data set. The temporary road, DXF select and snap data sets created here are
 * deleted in DestroyObjects, which also stores the current zoom level.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

using Brimeto.Ems;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Maps;
using Brimeto.Ems.Maps.DataSource;
using Brimeto.Ems.Maps.Layers;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Misc;
using Brimeto.Ems.Units;

using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Fragment hosting the MapControl and the toolbar buttons; it listens to global layout so that
    /// DXF modes can zoom to extents once the view has a size.
    /// </summary>
    public class MapFragment : AtomBaseFragment, ViewTreeObserver.IOnGlobalLayoutListener
    {
        #region Events

        /// <summary>
        /// Raised with the chosen geometry when the user confirms a pick in one of the select
        /// modes; the geometry's tag then holds whether it was also saved as a job point.
        /// </summary>
        public event Action<GeometryPoco> OnSelect;
        /// <summary>
        /// Raised when the survey configuration button is clicked; the handler is outside this
        /// class.
        /// </summary>
        public event Action OnShowSurveyConfig;
        /// <summary>
        /// Raised when the measure button is clicked; SetMeasureButtonAnimation lets the subscriber
        /// switch the button's look.
        /// </summary>
        public event Action OnMeasure;
        /// <summary>
        /// Raised after map settings load, with the OnlineMap flag from the stored MapSettingsPoco,
        /// so a subscriber can adapt to whether a background map is shown.
        /// </summary>
        public event Action<bool> OnChangePositionBackground;

        #endregion
        #region Methods

        public override void OnCreate( Bundle savedInstanceState )
        {
            base.OnCreate( savedInstanceState );
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
        {
            // mapParam is read here, before base.OnCreateView, because FindViews, InitFields,
            // InitConfig and LoadMapData all branch on it. The argument is JSON stored under
            // ConstValue.NavToKey.
            mapParam = JsonConvert.DeserializeObject<MapParam>( Arguments.GetString( ConstValue.NavToKey ) );

            return base.OnCreateView( inflater, container, savedInstanceState );
        }

        /// <summary>
        /// Removes every click handler attached in InitViews and SnapTo_Click, plus the selection
        /// handler from LoadMapSettings.
        /// </summary>
        protected override void DestroyEvents()
        {
            // Each check guards against a view never being found; the snap popup buttons are only
            // created the first time the snap button is clicked, so they can still be null here.
            if ( null != layers ) { layers.Click -= layers_Click; }
            if ( null != extends ) { extends.Click -= extends_Click; }
            if ( null != myLocation ) { myLocation.Click -= myLocation_Click; }
            if ( null != snapTo ) { snapTo.Click -= SnapTo_Click; }
            if ( null != surveyConfig ) { surveyConfig.Click -= MapSurveyConfig_Click; }
            if ( null != measure ) { measure.Click -= MapMeasure_Click; }

            // Popup buttons exist only if SnapTo_Click has built popupWindowSnapTo.
            if ( null != lineMiddlePoint ) { lineMiddlePoint.Click -= LineMiddlePoint_Click; }
            if ( null != lineEndPoint ) { lineEndPoint.Click -= LineEndPoint_Click; }
            if ( null != lineCrossPoint ) { lineCrossPoint.Click -= LineCrossPoint_Click; }
            if ( null != lineIntersectionPoint ) { lineIntersectionPoint.Click -= LineIntersectionPoint_Click; }
            if ( null != lineCenterPoint ) { lineCenterPoint.Click -= LineCenterPoint_Click; }
            if ( null != lineNearestPoint ) { lineNearestPoint.Click -= LineNearestPoint_Click; }
            if ( null != lineRemovePoint ) { lineRemovePoint.Click -= LineRemovePoint_Click; }

            // The tool cast yields null if the current tool is no longer a PanSelectTool, in which
            // case there is nothing to detach.
            if ( null != mapView && null != mapView.CurrentTool as PanSelectTool )
            {
                ( mapView.CurrentTool as PanSelectTool ).OnSelected -= PanSelectTool_OnSelected;
            }
        }

        /// <summary>
        /// Releases the dialog and popup, stores the final zoom level, and deletes the temporary
        /// data sets this fragment created, together with their features.
        /// </summary>
        protected override void DestroyObjects()
        {
            if ( null != progress ) { progress.Dismiss(); }

            // The zoom is written back into the existing settings object, so the next
            // LoadMapSettings restores it; nothing is stored when no settings record exists.
            if ( null != mapView )
            {
                MapSettingsPoco mapSettingsPoco = PlateauService.utilService.GetMapSettings();
                if ( null != mapSettingsPoco )
                {
                    mapSettingsPoco.ZoomLevel = mapView.ZoomLevel;
                    PlateauService.utilService.SetMapSettings( mapSettingsPoco );
                }
            }

            if ( null != popupWindowSnapTo ) { popupWindowSnapTo.Dispose(); }

            // These four data sets are only ever created by this fragment (LoadRoad,
            // LoadGeometryVerctorLayer, AddDxfSelectGeometries), so removing them here keeps them
            // from building up across map sessions.
            if ( null != dataSetDxfSelectLayer ) { PlateauService.dataService.DeleteDataSetWithFeatures( dataSetDxfSelectLayer.Id ); }
            if ( null != dataSetRoadLayer ) { PlateauService.dataService.DeleteDataSetWithFeatures( dataSetRoadLayer.Id ); }
            if ( null != dataSetRoadPointsLayer ) { PlateauService.dataService.DeleteDataSetWithFeatures( dataSetRoadPointsLayer.Id ); }
            if ( null != dataSetSnapToLayer ) { PlateauService.dataService.DeleteDataSetWithFeatures( dataSetSnapToLayer.Id ); }
        }

        /// <summary>
        /// Inflates FragmentMap without attaching it; the base class supplies the inflater field.
        /// </summary>
        protected override View Inflat( ViewGroup container )
        {
            return inflater.Inflate( Resource.Layout.FragmentMap, container, false );
        }

        protected override void FindViews()
        {
            // Finds the map and toolbar buttons and hides the ones that do not apply to the
            // current operation type.
            mapView = BaseViewMethods.FindViewById<MapControl>( viewList, view, Resource.Id.mapview );
            SystemSettingPoco systemSettingPoco = PlateauService.systemSettingService.Open();
            if ( null != systemSettingPoco )
            {
                // The map's distance display follows the length unit of the system settings;
                // without settings the MapControl keeps its own default.
                mapView.DistanceType = systemSettingPoco.Unit.Length;
            }
            layers = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_bg_layers );
            extends = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_bg_fit );
            myLocation = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_bg_mylocation );
            snapTo = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_bg_snap_to );
            surveyConfig = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_survey_config );
            measure = BaseViewMethods.FindViewById<ImageButton>( viewList, view, Resource.Id.map_measure_config );

            // The background layer manager is offered only in Normal mode; every select, view and
            // preview mode hides it.
            if ( mapParam.operationType != MapOperationType.Normal )
            {
                layers.Visibility = ViewStates.Gone;
            }

            // Survey and measure buttons show only when the caller asked for a survey and the
            // measure configuration is not in continuous working mode.
            if ( !mapParam.DoSurvey || mapParam.measureConfig.isContinuousWorking )
            {
                surveyConfig.Visibility = ViewStates.Gone;
                measure.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Builds the progress dialog, the style sheets used by each layer kind, and the empty Map
        /// and DXF layer list that LoadMapData fills.
        /// </summary>
        protected override void InitFields()
        {
            progress = new ProgressDialogView( context, Resource.String.loading, true, false, null, false, false );

            // One style per job data set position: LoadGeometryVerctorLayer gives the first four
            // data sets entries 0 to 3 and every later data set entry 4.
            style = new StyleSheet[] {
                new StyleSheet( Color.Black, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime ),
                new StyleSheet( Color.Purple, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime ),
                new StyleSheet( Color.Green, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime ),
                new StyleSheet( Color.Brown, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime ),
                new StyleSheet( Color.Blue,  Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime ),
            };
            // All job data set layers draw their points as circles.
            foreach ( StyleSheet item in style )
            {
                item.PointType = PointType.Circle;
            }

            // DXF layers draw in black when previewing a DXF and in orange otherwise, so in mixed
            // views they stand out from job data drawn in the palette above; DXF points always
            // draw as plus marks.
            if ( mapParam.operationType == MapOperationType.PreviewDxf )
            {
                styleDxf = new StyleSheet( Color.Black, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );
            }
            else
            {
                styleDxf = new StyleSheet( Color.Orange, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );
            }
            styleDxf.PointType = PointType.Plus;

            styleRoad = new StyleSheet( Color.Black, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );

            // Road key points are drawn red with plus marks, over the black road line drawn with
            // styleRoad.
            styleRoadPoints = new StyleSheet( Color.Red, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );
            styleRoadPoints.PointType = PointType.Plus;

            // Points created by the snap tools are drawn red as circles.
            styleSnapTo = new StyleSheet( Color.Red, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );
            styleSnapTo.PointType = PointType.Circle;

            // The map exists before the worker task starts, because LoadMapData adds layers to it
            // from that thread; it is only attached to mapView later in LoadMapSettings.
            map = new Map();
            map.BackColor = Color.Argb( 255, 211, 211, 211 );
            dxfLayers = new List<VectorLayer>();
        }

        /// <summary>
        /// Loads the active job's coordinate system, then builds layers in the background; without
        /// an active job no layers are built, LoadMapSettings never runs and the user only gets an
        /// alert.
        /// </summary>
        protected override void InitConfig()
        {
            jobPoco = PlateauService.jobService.GetActiveJob();
            if ( null != jobPoco )
            {
                // GetCrs also sets isGridCoor, which later decides whether point details show grid
                // or geodetic values and how SavePoint stores coordinates.
                crs = AtomMiscMethods.GetCrs( jobPoco, ref isGridCoor );
                // The continuation is scheduled on the UI synchronization context, so it cannot
                // run until this method returns; progress.Show therefore always happens before the
                // Dismiss in the continuation. ContinueWith without options also runs after a
                // faulted task, so the dialog closes and settings load even if LoadMapData threw.
                LoadMapDataAsync().ContinueWith( ( x ) =>
                {
                    progress.Dismiss();
                    LoadMapSettings();
                }, TaskScheduler.FromCurrentSynchronizationContext() );
                progress.Show();
            }
            else
            {
                // The dialog was built in InitFields but not shown on this path; the check only
                // dismisses it if it happens to be visible.
                if ( progress.IsShowing ) { progress.Dismiss(); }
                BasePopupMethods.AlertOK( context, Resource.String.ALERT_CurrentJobIsNull );
            }
        }

        /// <summary>
        /// Runs LoadMapData on a thread-pool thread; any exception stays in the returned task and
        /// is not observed by the continuation in InitConfig.
        /// </summary>
        private Task LoadMapDataAsync()
        {
            return Task.Factory.StartNew( () =>
            {
                LoadMapData();
            } );
        }

        /// <summary>
        /// Picks the layer sets for the operation type. ViewRoad loads only the road; Normal and
        /// SelectGeometry load both job geometry and visible DXF files; ViewGeometry and
        /// SelectGeometryForDxfAdjust load only job geometry; ViewDxf, PreviewDxf and SelectDxf
        /// load only DXF data. dataSetSnapToLayer is created only on the job geometry path.
        /// </summary>
        private void LoadMapData()
        {
            if ( mapParam.operationType == MapOperationType.ViewRoad ) { LoadRoad(); }
            else
            {
                if ( mapParam.operationType == MapOperationType.Normal
                    || mapParam.operationType == MapOperationType.ViewGeometry
                    || mapParam.operationType == MapOperationType.SelectGeometry
                    || mapParam.operationType == MapOperationType.SelectGeometryForDxfAdjust )
                {
                    LoadGeometryVerctorLayer();
                }

                if ( mapParam.operationType == MapOperationType.Normal
                    || mapParam.operationType == MapOperationType.ViewDxf
                    || mapParam.operationType == MapOperationType.PreviewDxf
                    || mapParam.operationType == MapOperationType.SelectDxf
                    || mapParam.operationType == MapOperationType.SelectGeometry )
                {
                    LoadDxf();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after loading: attaches the filled map, hooks selection and the
        /// RTX transform into mapView, then sets center and the stored view settings.
        /// </summary>
        private void LoadMapSettings()
        {
            mapView.ClearDecorations();
            mapView.BasicDecLayout = BasicDecorationsLayout.Plain;
            mapView.DecorationStyleSheet = new Brimeto.Ems.Maps.Renderer.Styles.StyleSheet( Color.Black, Color.Argb( 111, 128, 128, 128 ), Color.Red, Color.Lime );

            mapView.Map = map;
            // mapView calls rtxTrans to turn a GNSS reading into the coordinate it draws.
            mapView.rtxTrans = rtxTrans;
            ( mapView.CurrentTool as PanSelectTool ).SelectMargin = 16;
            ( mapView.CurrentTool as PanSelectTool ).OnSelected += PanSelectTool_OnSelected;

            // A caller-supplied center is used only when both latitude and longitude differ from
            // their default values; otherwise the map centers on the envelope of all loaded
            // layers, and stays as it is if that envelope is empty.
            if ( null != mapParam.centerPoint
                && !Defaults.IsDefaultValue( mapParam.centerPoint.Latitude )
                && !Defaults.IsDefaultValue( mapParam.centerPoint.Longitude ) )
            {
                mapView.Center = new Brimeto.Ems.Base.Coordinate( mapParam.centerPoint.Latitude, mapParam.centerPoint.Longitude );
            }
            else
            {
                EnvelopeLL envelope = MapViewCalc.GetMaxEnvelope( mapView );
                if ( envelope != null && !envelope.IsEmpty )
                {
                    mapView.Center = envelope.Center;
                }
            }

            // Zoom, auto scroll, base map service and online map flag all come from the shared map
            // settings; DestroyObjects writes the zoom back into the same record.
            MapSettingsPoco mapSettingsPoco = PlateauService.utilService.GetMapSettings();
            if ( null != mapSettingsPoco )
            {
                mapView.ZoomLevel = mapSettingsPoco.ZoomLevel;
                mapView.AutoScroll = mapSettingsPoco.AutoScroll;
                mapView.MapServiceName = mapSettingsPoco.MapSource;
                mapView.ShowBaseMap = mapSettingsPoco.OnlineMap;

                OnChangePositionBackground?.Invoke( mapSettingsPoco.OnlineMap );
            }
        }

        /// <summary>
        /// Converts a GNSS reading to a geodetic coordinate for display. Raw RTX readings are
        /// transformed from the frame and epoch they carry into global LLH, but only if the job CRS
        /// exists and reports CanTransformRtx; every other reading passes through unchanged. A
        /// default height is sent as 0 so the transform gets a real number. The three trailing NaN
        /// arguments are passed in both branches.
        /// </summary>
        private CoordinateZ rtxTrans( IGnssPositionReading reading )
        {
            if ( MiscMethods.IsRawRtx( reading.ReferenceSystemReferenceFrame ) && null != crs && true == crs.CanTransformRtx )
            {
                double newEpoch = reading.ReferenceSystemEpoch;
                // oldEpoch starts at 0 and is passed by reference, so the transform may replace
                // it; the value is not read afterwards.
                double oldEpoch = 0;

                double[] output = new double[3];
                crs.Transform(
                    MiscMethods.GetCoordinateTypeByReferenceFrame( reading.ReferenceSystemReferenceFrame ),
                    ref newEpoch,
                    reading.Latitude,
                    reading.Longitude,
                    Defaults.IsDefaultValue( reading.Height ) ? 0 : reading.Height,
                    CoordinateTypes.ReferenceGlobalLLH,
                    ref oldEpoch,
                    out output[0], out output[1], out output[2] );

                return new CoordinateZ( output[0], output[1], output[2], CoordinateType.Geodetic, double.NaN, double.NaN, double.NaN );
            }
            else
            {
                return new CoordinateZ( reading.Latitude, reading.Longitude, reading.Height, CoordinateType.Geodetic, double.NaN, double.NaN, double.NaN );
            }
        }

        /// <summary>
        /// Entry point for map taps. An empty or null id list means nothing was hit and is ignored.
        /// PanSelectTool.SelectMultiple is true only while a snap mode is on (see SwitchViewState),
        /// so taps go to MultipleSelect in snap mode and otherwise the first id alone goes to
        /// SingleSelect. Exceptions are logged rather than thrown back into the map control.
        /// </summary>
        private void PanSelectTool_OnSelected( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            try
            {
                if ( null == ids || 0 == ids.Count ) { return; }

                if ( ( mapView.CurrentTool as PanSelectTool ).SelectMultiple )
                {
                    MultipleSelect( coordinate, ids );
                }
                else
                {
                    SingleSelect( coordinate, ids[ 0 ] );
                }
            }
            catch ( System.Exception e )
            {
                Logger<MapFragment>( this ).Error( e.ToString() );
            }
        }

        /// <summary>
        /// Builds a detail view for the tapped feature by geometry type and shows it in a dialog.
        /// Types other than Point, LineString, Arc and Transition produce no view, so nothing is
        /// shown for them.
        /// </summary>
        private void SingleSelect( Brimeto.Ems.Base.Coordinate coordinate, int nearestGeometryId )
        {
            // In these three modes the dialog gets a Select action that returns the feature to the
            // caller through OnSelect.
            bool isOperationManualSelect = MapOperationType.SelectDxf == mapParam.operationType
                || MapOperationType.SelectGeometry == mapParam.operationType
                || MapOperationType.SelectGeometryForDxfAdjust == mapParam.operationType;

            // The geometry type is read from the raw feature, and the typed Get*View helper then
            // loads the matching poco in the job CRS.
            IGeoFeature geoFeature = PlateauService.dataService.GetGeoFeature( nearestGeometryId );
            View contentView = null;
            GeometryPoco geometryPoco = null;

            if ( geoFeature.Geometry.Type == GeometryType.Point )
            {
                var t = GetPointView( nearestGeometryId );
                contentView = t.Item1;
                geometryPoco = t.Item2;
            }

            else if ( geoFeature.Geometry.Type == GeometryType.LineString )
            {
                var t = GetLineView( nearestGeometryId );
                contentView = t.Item1;
                geometryPoco = t.Item2;
            }

            else if ( geoFeature.Geometry.Type == GeometryType.Arc )
            {
                var t = GetArcView( nearestGeometryId );
                contentView = t.Item1;
                geometryPoco = t.Item2;
            }

            else if ( geoFeature.Geometry.Type == GeometryType.Transition )
            {
                var t = GetTransitionView( nearestGeometryId );
                contentView = t.Item1;
                geometryPoco = t.Item2;
            }

            if ( null != contentView )
            {
                int title = 0;
                if ( geoFeature.Geometry.Type == GeometryType.Point ) { title = Resource.String.Points; }
                else if ( geoFeature.Geometry.Type == GeometryType.LineString ) { title = Resource.String.LineString; }
                else if ( geoFeature.Geometry.Type == GeometryType.Arc ) { title = Resource.String.Arc; }
                else if ( geoFeature.Geometry.Type == GeometryType.Transition ) { title = Resource.String.Transition; }

                // A point feature can be saved as a job point when it comes from the temporary snap
                // layer, or when it is a DXF feature picked in SelectGeometry mode.
                bool isSave = geometryPoco is PointPoco && ( ( null != dataSetSnapToLayer && geometryPoco.DataSetId == dataSetSnapToLayer.Id ) || ( mapParam.operationType == MapOperationType.SelectGeometry && null != dxfDataSetIds && dxfDataSetIds.Contains( geometryPoco.DataSetId ) ) );
                // Manual select modes: confirming may first save the point, then marks the poco
                // with whether it was saved and raises OnSelect. Returning true from the callback
                // is passed back to AlertCustomView.
                if ( isOperationManualSelect )
                {
                    BasePopupMethods.AlertCustomView(
                        context,
                        title,
                        contentView,
                        () =>
                        {
                            if ( isSave ) { SavePoint( geometryPoco ); }

                            geometryPoco.tag = isSave;
                            OnSelect?.Invoke( geometryPoco );
                            return true;
                        },
                        null,
                        0,
                        null,
                        true,
                        Resource.String.AtomSelect,
                        0,
                        true,
                        true,
                        true,
                        false,
                        false );
                }
                else
                {
                    // Outside select modes a point that qualifies for saving gets a SaveAsPoint
                    // action; every other feature gets a dialog with no positive callback, only
                    // the detail view.
                    if ( isSave )
                    {
                        BasePopupMethods.AlertCustomView(
                            context,
                            title,
                            contentView,
                            () =>
                            {
                                SavePoint( geometryPoco );
                                return true;
                            },
                            null,
                            0,
                            null,
                            true,
                            Resource.String.SaveAsPoint,
                            0,
                            true,
                            true,
                            true,
                            false,
                            !isOperationManualSelect );
                    }
                    else
                    {
                        BasePopupMethods.AlertCustomView(
                            context,
                            title,
                            contentView,
                            null,
                            null,
                            0,
                            null,
                            true,
                            Resource.String.SaveAsPoint,
                            0,
                            true,
                            true,
                            false,
                            false,
                            true );
                    }
                }
            }
        }

        /// <summary>
        /// Turns a picked point into a job point: it is reassigned to the job data set for the Osm
        /// source type, stamped with one UTC time for update, start and end, and saved through the
        /// data service with the job CRS. The poco passed in is changed in place, so the object
        /// later given to OnSelect carries the new data set id. A failed save shows the service's
        /// failure message.
        /// </summary>
        private void SavePoint( GeometryPoco geometryPoco )
        {
            /* save as point*/
            PointPoco pointPoco = geometryPoco as PointPoco;
            pointPoco.SourceType = FeatureSourceType.Osm;
            pointPoco.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType( pointPoco.SourceType, jobPoco.DataSetList );
            pointPoco.UpdateTime = DateTime.UtcNow;
            pointPoco.TimeStampStart = pointPoco.UpdateTime;
            pointPoco.TimeStampEnd = pointPoco.UpdateTime;
            pointPoco.PointCreationType = PointCreationType.Osm;

            NamePoco namePoco = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
            if ( !namePoco.Status.IsSuccess() )
            {
                BaseValidateMethods.ShowSaveFailResult( context, namePoco, Resource.String.SaveFailed );
            }
        }

        #region -- MultipleSelect --

        /// <summary>
        /// Runs the snap tool that is switched on. SwitchOtherViewsToDefault keeps at most one mode
        /// active, so the order of checks only matters if that rule is broken; with no mode on, a
        /// multiple pick does nothing.
        /// </summary>
        private void MultipleSelect( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            if ( true == IsSnapTo )
            {
                if ( true == IsLineMiddlePoint )
                {
                    GetLineMiddlePoint( coordinate, ids );
                }
                else if ( true == IsLineEndPoint )
                {
                    GetLineEndPoint( coordinate, ids );
                }
                else if ( true == IsLineCrossPoint )
                {
                    GetLineCrossPoint( coordinate, ids );
                }
                else if ( true == IsLineIntersectionPoint )
                {
                    GetLineIntersectionPoint( coordinate, ids );
                }
                else if ( true == IsLineCenterPoint )
                {
                    GetLineCenterPoint( coordinate, ids );
                }
                else if ( true == IsLineNearestPoint )
                {
                    GetLineNearestPoint( coordinate, ids );
                }
            }
        }

        /// <summary>
        /// Stores the midpoint of the segment nearest the tap. Example: start N 100, E 200, Z 10
        /// and end N 110, E 220, Z 14 give N 105, E 210, Z 12. After a successful save the mode
        /// button is switched off, so each snap creates one point.
        /// </summary>
        private void GetLineMiddlePoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            LinePoco nearestLine = GetNearestLine( GetPointPocoByCoordinate( coordinate ), ids );
            if ( null != nearestLine )
            {
                PointPoco pointPoco = new PointPoco();
                // Names get a random suffix between 0 and 9999, so two snaps on the same line
                // usually get different names.
                pointPoco.Name = nearestLine.Name + "_mid" + new Random().Next( 0, 10000 );
                pointPoco.North = ( nearestLine.StartPosition.North + nearestLine.EndPosition.North ) / 2;
                pointPoco.East = ( nearestLine.StartPosition.East + nearestLine.EndPosition.East ) / 2;
                pointPoco.Elevation = ( nearestLine.StartPosition.Elevation + nearestLine.EndPosition.Elevation ) / 2;
                pointPoco.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                pointPoco.SourceType = FeatureSourceType.Osm;
                // Snapped points go to the temporary snap data set, which DestroyObjects deletes
                // and LineRemovePoint empties.
                pointPoco.DataSetId = dataSetSnapToLayer.Id;

                NamePoco savedPoint = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
                if ( true == savedPoint.Status.IsSuccess() )
                {
                    SwitchViewStateToDefault( lineMiddlePoint, Resource.Drawable.AddpointlinemiddleNor );
                }
                else
                {
                    BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
                }
            }
        }

        /// <summary>
        /// Stores whichever end of the nearest segment is closer to the tap in horizontal distance;
        /// on an exact tie the end position is chosen because the test is strictly less than.
        /// </summary>
        private void GetLineEndPoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            PointPoco currentPoint = GetPointPocoByCoordinate( coordinate );
            LinePoco nearestLine = GetNearestLine( currentPoint, ids );
            if ( null != nearestLine )
            {
                double distToStart = PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints( currentPoint, nearestLine.StartPosition );
                double distToEnd = PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints( currentPoint, nearestLine.EndPosition );

                // The chosen end position object of the line is renamed and reassigned to the snap
                // data set before saving, rather than being copied first.
                PointPoco pointPoco = ( distToStart < distToEnd ) ? nearestLine.StartPosition : nearestLine.EndPosition;
                pointPoco.Name = nearestLine.Name + "_end" + new Random().Next( 0, 10000 );
                pointPoco.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                pointPoco.SourceType = FeatureSourceType.Osm;
                pointPoco.DataSetId = dataSetSnapToLayer.Id;

                NamePoco savedPoint = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
                if ( true == savedPoint.Status.IsSuccess() )
                {
                    SwitchViewStateToDefault( lineEndPoint, Resource.Drawable.AddpointlineendNor );
                }
                else
                {
                    BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
                }
            }
        }

        /// <summary>
        /// Returns the single segment closest to the tap among every segment of every LineString
        /// feature in ids, or null when none of the ids is a LineString. A feature with several
        /// segments contributes each one separately. Distances are taken as absolute values, so a
        /// signed result from the stakeout service does not matter. On equal distances the first
        /// segment found wins.
        /// </summary>
        private LinePoco GetNearestLine( PointPoco currentPoint, List<int> ids )
        {
            double shortestDist = double.MaxValue;
            double dist = 0;
            LinePoco nearestLine = null;
            List<Tuple<double, LinePoco>> distances = new List<Tuple<double, LinePoco>>();

            for ( int i = 0; i < ids.Count; i++ )
            {
                IGeoFeature feature = PlateauService.dataService.GetGeoFeature( ids[ i ] );
                if ( feature.Geometry.Type == GeometryType.LineString )
                {
                    // The last argument tells GetLines whether the feature belongs to a loaded DXF
                    // data set; it is false while dxfDataSetIds has not been built.
                    List<LinePoco> lines = PlateauService.dataService.GetLines( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs,
                        null == dxfDataSetIds ? false : dxfDataSetIds.Contains( feature.DataSetId ) );
                    foreach ( LinePoco line in lines )
                    {
                        dist = PlateauService.stakeoutService.GetShortestDistanceToLineSegment( line, currentPoint, out PointPoco pointResult );
                        dist = Math.Abs( dist );
                        distances.Add( new Tuple<double, LinePoco>( dist, line ) );
                    }
                }
            }

            if ( distances.Count == 0 ) { return null; }

            foreach ( Tuple<double, LinePoco> tuple in distances )
            {
                if ( tuple.Item1 < shortestDist )
                {
                    shortestDist = tuple.Item1;
                    nearestLine = tuple.Item2;
                }
            }

            return nearestLine;
        }

        /// <summary>
        /// Stores the intersection of the two segments nearest the tap, computed in plan only: all
        /// four end points are passed with a height of 0 and the result gets height 0. Nothing is
        /// saved if LinesIntersect reports failure or returns no point.
        /// </summary>
        private void GetLineCrossPoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            List<LinePoco> pair = GetTwoLines( GetPointPocoByCoordinate( coordinate ), ids );
            if ( null != pair )
            {
                LinePoco lineOne = pair[ 0 ];
                LinePoco lineTwo = pair[ 1 ];

                IHasXYZ intersectArray;
                bool isSucceed = PlateauService.cogoService.LinesIntersect(
                    CogoManager.CreateXYZ( lineOne.StartPosition.North, lineOne.StartPosition.East, 0 ),
                    CogoManager.CreateXYZ( lineOne.EndPosition.North, lineOne.EndPosition.East, 0 ),
                    CogoManager.CreateXYZ( lineTwo.StartPosition.North, lineTwo.StartPosition.East, 0 ),
                    CogoManager.CreateXYZ( lineTwo.EndPosition.North, lineTwo.EndPosition.East, 0 ),
                    out intersectArray );

                if ( isSucceed && null != intersectArray )
                {
                    PointPoco pointPoco = new PointPoco();
                    pointPoco.Name = lineOne.Name + "_" + lineTwo.Name + "_cross" + new Random().Next( 0, 10000 );
                    // The XYZ points were built with North as X and East as Y, so the result is
                    // read back in the same order.
                    pointPoco.North = intersectArray.X;
                    pointPoco.East = intersectArray.Y;
                    pointPoco.Height = 0;
                    pointPoco.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                    pointPoco.SourceType = FeatureSourceType.Osm;
                    pointPoco.DataSetId = dataSetSnapToLayer.Id;

                    NamePoco savedPoint = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
                    if ( true == savedPoint.Status.IsSuccess() )
                    {
                        SwitchViewStateToDefault( lineCrossPoint, Resource.Drawable.AddpointlinecrossNor );
                    }
                    else
                    {
                        BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
                    }
                }
            }
        }

        /// <summary>
        /// Returns the two segments nearest the tap, or null when fewer than two segments are
        /// found. With exactly two they are returned in discovery order without sorting; with more
        /// the list is sorted by absolute distance and the first two are taken. Two segments of one
        /// polyline can form the pair.
        /// </summary>
        private List<LinePoco> GetTwoLines( PointPoco currentPoint, List<int> ids )
        {
            List<Tuple<double, LinePoco>> pairC = new List<Tuple<double, LinePoco>>();

            double dist = 0;
            for ( int i = 0; i < ids.Count; i++ )
            {
                IGeoFeature feature = PlateauService.dataService.GetGeoFeature( ids[ i ] );

                if ( feature.Geometry.Type == GeometryType.LineString )
                {
                    List<LinePoco> ls = PlateauService.dataService.GetLines( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs,
                        null == dxfDataSetIds ? false : dxfDataSetIds.Contains( feature.DataSetId ) );
                    foreach ( LinePoco line in ls )
                    {
                        dist = PlateauService.stakeoutService.GetShortestDistanceToLineSegment( line, currentPoint, out PointPoco pointResult );
                        dist = Math.Abs( dist );
                        pairC.Add( new Tuple<double, LinePoco>( dist, line ) );
                    }
                }
            }
            if ( pairC.Count < 2 ) { return null; }

            if ( pairC.Count == 2 ) { return pairC.Select( x => x.Item2 ).ToList(); }

            pairC.Sort( ( x, y ) => x.Item1.CompareTo( y.Item1 ) );
            return pairC.Take( 2 ).Select( x => x.Item2 ).ToList();
        }

        /// <summary>
        /// Stores the point where the tangents at the two ends of the nearest arc meet. Half the
        /// arc's central angle, a, gives a distance R / cos(a) from the center along the bisector.
        /// Example: StartAngle 0, EndAngle 90, R 10: span 90, a 45, distance about 14.14. For a
        /// span of 270 the smaller side is used, a = (360 - 270) / 2 = 45, measured from EndAngle.
        /// </summary>
        private void GetLineIntersectionPoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            Tuple<int, ArcPoco> arcTuple = GetNearestArc( GetPointPocoByCoordinate( coordinate ), ids );
            if ( arcTuple == null ) { return; }
            ArcPoco arc = arcTuple.Item2;

            // ModPositive keeps the span in 0 to 360 even when EndAngle is smaller than
            // StartAngle, e.g. 30 - 300 becomes 90.
            double angleInCircle = MathTool.ModPositive( arc.EndAngle - arc.StartAngle, 360 );
            // A span of exactly 0 or 180 is rejected: at 180 the end tangents are parallel and
            // cos(90) would make the distance unbounded.
            if ( Math.Abs( angleInCircle % 180 ) < double.Epsilon ) { return; }

            double angle = 0;
            double startAngle = 0;
            if ( angleInCircle < 180 )
            {
                angle = angleInCircle / 2;
                startAngle = arc.StartAngle;
            }
            else
            {
                angle = ( 360 - angleInCircle ) / 2;
                startAngle = arc.EndAngle;
            }

            double dist = Math.Abs( arc.Radius / Math.Cos( Degree.ToRadian( angle ) ) );
            // startAngle is in the arc's Cartesian convention, so it is converted with the cogo
            // service before subtracting half the span; the result is the direction passed to
            // CalcPoint from the arc center.
            double dir = PlateauService.cogoService.TransformCartesianAngleAndGeographicAngle( startAngle ) - angle;
            GeometryPointPoco pt = PlateauService.cogoService.CalcPoint( arc.Center, dist, 0, dir );

            PointPoco pointPoco = new PointPoco();
            pointPoco.Name = arc.Name + "_inters" + new Random().Next( 0, 10000 );
            pointPoco.North = pt.North;
            pointPoco.East = pt.East;
            pointPoco.Elevation = pt.Elevation;
            pointPoco.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
            pointPoco.SourceType = FeatureSourceType.Osm;
            pointPoco.DataSetId = dataSetSnapToLayer.Id;

            NamePoco savedPoint = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
            if ( true == savedPoint.Status.IsSuccess() )
            {
                SwitchViewStateToDefault( lineIntersectionPoint, Resource.Drawable.AddpointlineinterNor );
            }
            else
            {
                BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
            }
        }

        /// <summary>
        /// Returns the id and arc of the Arc or Circle feature closest to the tap, or null if ids
        /// contains none. List.Sort is not stable, so between arcs at exactly equal distance either
        /// may be returned.
        /// </summary>
        private Tuple<int, ArcPoco> GetNearestArc( PointPoco currentPoint, List<int> ids )
        {
            List<Tuple<int, double, ArcPoco>> shortestDistToArcSegmentList = new List<Tuple<int, double, ArcPoco>>();

            for ( int i = 0; i < ids.Count; i++ )
            {
                IGeoFeature feature = PlateauService.dataService.GetGeoFeature( ids[ i ] );

                if ( GeometryType.Arc == feature.Geometry.Type || GeometryType.Circle == feature.Geometry.Type )
                {
                    ArcPoco arc = PlateauService.dataService.GetArc( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs,
                        null == dxfDataSetIds ? false : dxfDataSetIds.Contains( feature.DataSetId ) );
                    double shortestDist = PlateauService.stakeoutService.GetShortestDistanceToArc( arc, currentPoint );
                    shortestDist = Math.Abs( shortestDist );
                    shortestDistToArcSegmentList.Add( new Tuple<int, double, ArcPoco>( ids[ i ], shortestDist, arc ) );
                }
            }

            if ( shortestDistToArcSegmentList.Count == 0 ) { return null; }

            shortestDistToArcSegmentList.Sort( ( x, y ) => x.Item2.CompareTo( y.Item2 ) );
            return shortestDistToArcSegmentList.Take( 1 ).Select( x => new Tuple<int, ArcPoco>( x.Item1, x.Item3 ) ).ElementAt( 0 );
        }

        /// <summary>
        /// Stores the center of the nearest arc or circle, using the center's own elevation.
        /// </summary>
        private void GetLineCenterPoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            Tuple<int, ArcPoco> arcTuple = GetNearestArc( GetPointPocoByCoordinate( coordinate ), ids );
            if ( arcTuple == null ) { return; }
            ArcPoco arc = arcTuple.Item2;

            PointPoco pointPoco = new PointPoco();
            pointPoco.Name = arc.Name + "_center" + new Random().Next( 0, 10000 );
            pointPoco.North = arc.Center.North;
            pointPoco.East = arc.Center.East;
            pointPoco.Elevation = arc.Center.Elevation;
            pointPoco.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
            pointPoco.SourceType = FeatureSourceType.Osm;
            pointPoco.DataSetId = dataSetSnapToLayer.Id;

            NamePoco savedPoint = PlateauService.dataService.SavePoint( pointPoco, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
            if ( true == savedPoint.Status.IsSuccess() )
            {
                SwitchViewStateToDefault( lineCenterPoint, Resource.Drawable.AddpointlinecenterNor );
            }
            else
            {
                BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
            }
        }

        /// <summary>
        /// Stores the foot of the shortest distance from the tap to the nearest line segment, arc
        /// or transition among the picked features. The minimum search keeps the first of equal
        /// distances. The foot point is computed a second time for the winner; if it comes back
        /// null nothing is saved. Every branch stores elevation 0.
        /// </summary>
        private void GetLineNearestPoint( Brimeto.Ems.Base.Coordinate coordinate, List<int> ids )
        {
            PointPoco currentPoint = GetPointPocoByCoordinate( coordinate );
            List<Tuple<double, GeometryPoco>> distToLinesList = GetSelectedLinesDistance( currentPoint, ids );
            if ( distToLinesList.Count > 0 )
            {
                double shortestDist = double.MaxValue;
                GeometryPoco nearestLine = null;
                foreach ( Tuple<double, GeometryPoco> tuple in distToLinesList )
                {
                    if ( tuple.Item1 < shortestDist )
                    {
                        shortestDist = tuple.Item1;
                        nearestLine = tuple.Item2;
                    }
                }

                PointPoco nearestPoint = new PointPoco();

                if ( nearestLine is LinePoco )
                {
                    LinePoco line = nearestLine as LinePoco;
                    PlateauService.stakeoutService.GetShortestDistanceToLineSegment( line, currentPoint, out PointPoco pointResult );
                    if ( null == pointResult ) { return; }

                    nearestPoint.Name = line.Name + "_nearest" + new Random().Next( 0, 10000 );
                    nearestPoint.North = pointResult.North;
                    nearestPoint.East = pointResult.East;
                    nearestPoint.Elevation = 0;
                    nearestPoint.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                }
                else if ( nearestLine is ArcPoco )
                {
                    ArcPoco arc = nearestLine as ArcPoco;
                    PointPoco pointResult = PlateauService.cogoService.GetNearestPointOnArc( arc, currentPoint );
                    if ( null == pointResult ) { return; }

                    nearestPoint.Name = arc.Name + "_nearest" + new Random().Next( 0, 10000 );
                    nearestPoint.North = pointResult.North;
                    nearestPoint.East = pointResult.East;
                    nearestPoint.Elevation = 0;
                    nearestPoint.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                }
                else if ( nearestLine is TransitionPoco )
                {
                    TransitionPoco transition = nearestLine as TransitionPoco;
                    // The transition's foot point was left in its tag by GetSelectedLinesDistance;
                    // a null tag means none was found, and the snap is abandoned.
                    if ( null == transition.tag ) { return; }
                    Coordinate point = transition.tag as Coordinate;

                    nearestPoint.Name = transition.Name + "_nearest" + new Random().Next( 0, 10000 );
                    // The Coordinate's X is stored as North and Y as East, the same order the tap
                    // was converted in.
                    nearestPoint.North = point.X;
                    nearestPoint.East = point.Y;
                    nearestPoint.Elevation = 0;
                    nearestPoint.CoordinateType = CoordinateType.LocalGridCoordinateSystem;
                }

                nearestPoint.SourceType = FeatureSourceType.Osm;
                nearestPoint.DataSetId = dataSetSnapToLayer.Id;
                NamePoco savedPoint = PlateauService.dataService.SavePoint( nearestPoint, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, 0, true );
                if ( savedPoint.Status.IsSuccess() )
                {
                    SwitchViewStateToDefault( lineNearestPoint, Resource.Drawable.AddpointlinenearestNor );
                }
                else
                {
                    BaseValidateMethods.ShowSaveFailResult( context, savedPoint, Resource.String.SaveFailed );
                }
            }
        }

        /// <summary>
        /// Measures the tap's distance to every candidate among the picked features: each segment
        /// of a LineString, each Arc or Circle, and each Transition. Other types are skipped, so an
        /// empty list is possible. Line and arc distances are made absolute; the transition
        /// distance is used as the service returns it.
        /// </summary>
        private List<Tuple<double, GeometryPoco>> GetSelectedLinesDistance( PointPoco currentPoint, List<int> ids )
        {
            List<Tuple<double, GeometryPoco>> result = new List<Tuple<double, GeometryPoco>>();

            for ( int i = 0; i < ids.Count; i++ )
            {
                IGeoFeature feature = PlateauService.dataService.GetGeoFeature( ids[ i ] );
                if ( feature.Geometry.Type == GeometryType.LineString )
                {
                    List<LinePoco> lines = PlateauService.dataService.GetLines( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs, null == dxfDataSetIds ? false : dxfDataSetIds.Contains( feature.DataSetId ) );
                    foreach ( LinePoco line in lines )
                    {
                        double dist = PlateauService.stakeoutService.GetShortestDistanceToLineSegment( line, currentPoint, out PointPoco pointResult );
                        dist = Math.Abs( dist );
                        result.Add( new Tuple<double, GeometryPoco>( dist, line ) );
                    }
                }
                else if ( feature.Geometry.Type == GeometryType.Arc || feature.Geometry.Type == GeometryType.Circle )
                {
                    ArcPoco arc = PlateauService.dataService.GetArc( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs, null == dxfDataSetIds ? false : dxfDataSetIds.Contains( feature.DataSetId ) );
                    double dist = PlateauService.stakeoutService.GetShortestDistanceToArc( arc, currentPoint );
                    dist = Math.Abs( dist );
                    result.Add( new Tuple<double, GeometryPoco>( dist, arc ) );
                }
                else if ( feature.Geometry.Type == GeometryType.Transition )
                {
                    TransitionPoco transition = PlateauService.dataService.GetTransition( ids[ i ], crs, PlateauService.coordSysService.DefaultCrs );
                    PlateauService.stakeoutService.GetTransitionRealtimeStationAndOffset( transition, currentPoint, out double stationBack, out double stationAhead, out Coordinate pointResult, out double shortestDist );
                    // The foot point is kept in the transition's tag so GetLineNearestPoint can
                    // reuse it without recomputing the station and offset.
                    transition.tag = pointResult;

                    result.Add( new Tuple<double, GeometryPoco>( shortestDist, transition ) );
                }
            }

            return result;
        }

        /// <summary>
        /// Converts a tapped latitude and longitude, with height 0, from global LLH into the job
        /// CRS local grid; the grid result fills North, East and Elevation. Every snap tool
        /// measures in these grid units.
        /// </summary>
        private PointPoco GetPointPocoByCoordinate( Brimeto.Ems.Base.Coordinate coordinate )
        {
            double[] xy = PlateauService.coordSysService.Transform( crs, new double[] { coordinate.Latitude, coordinate.Longitude, 0 },
                CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.LocalGrid );
            return new PointPoco()
            {
                North = xy[ 0 ],
                East = xy[ 1 ],
                Elevation = xy[ 2 ]
            };
        }

        #endregion

        #region -- select view --

        /// <summary>
        /// Loads the point in the job CRS and fills the point detail layout. Returns the view
        /// together with the poco so SingleSelect can show the one and save or return the other.
        /// </summary>
        private Tuple<View, PointPoco> GetPointView( int id )
        {
            PointPoco pointPoco = PlateauService.dataService.GetPoint( id, crs, PlateauService.coordSysService.DefaultCrs );
            View view = inflater.Inflate( Resource.Layout.PointDetail, null, false );
            TextView name = view.FindViewById<TextView>( Resource.Id.Name );
            CheckBox followMode = view.FindViewById<CheckBox>( Resource.Id.FollowMode );
            TextView code = view.FindViewById<TextView>( Resource.Id.Code );
            TextView type = view.FindViewById<TextView>( Resource.Id.Type );
            TextView description = view.FindViewById<TextView>( Resource.Id.Description );
            DistanceTextView textViewN = view.FindViewById<DistanceTextView>( Resource.Id.N );
            DistanceTextView textViewE = view.FindViewById<DistanceTextView>( Resource.Id.E );
            DistanceTextView textViewZ = view.FindViewById<DistanceTextView>( Resource.Id.Z );
            AngleTextView textViewLat = view.FindViewById<AngleTextView>( Resource.Id.Lat );
            AngleTextView textViewLon = view.FindViewById<AngleTextView>( Resource.Id.Lon );
            DistanceTextView textViewGridZ = view.FindViewById<DistanceTextView>( Resource.Id.GridZ );

            // DXF points may have no name; they are shown as DXFPoint plus their id, and that name
            // is written back into the poco so a saved or selected point carries it.
            if ( null != dxfDataSetIds && dxfDataSetIds.Contains( pointPoco.DataSetId ) )
            {
                if ( string.IsNullOrEmpty( pointPoco.Name ) ) { name.Text = "DXFPoint" + pointPoco.Id; }
                else { name.Text = pointPoco.Name; }

                pointPoco.Name = name.Text;
            }
            else { name.Text = pointPoco.Name; }
            // The follow mode box in the shared layout never applies here.
            followMode.Visibility = ViewStates.Gone;
            code.Text = pointPoco.Code;
            type.Text = AtomTypeParseMethods.GetPointType( pointPoco, context.Resources );
            description.Text = AtomValidateMethods.IsCtrlPoint( pointPoco, context.Resources );
            // Points held in local grid always show N, E and Z, left blank for angle-only points.
            // Other points show grid values when the job uses grid coordinates, and latitude,
            // longitude and height otherwise. Each branch hides the rows of the other set by
            // changing the row's parent.
            if ( pointPoco.CoordinateType == CoordinateType.LocalGridCoordinateSystem )
            {
                if ( AtomValidateMethods.IsAngleOnlyPoint( pointPoco, context.Resources ) )
                {
                    textViewN.DistanceText = string.Empty;
                    textViewE.DistanceText = string.Empty;
                    textViewZ.DistanceText = string.Empty;
                }
                else
                {
                    // Values are written with the invariant culture; the DistanceTextView and
                    // AngleTextView setters take this text form.
                    textViewN.DistanceText = pointPoco.North.ToString( System.Globalization.CultureInfo.InvariantCulture );
                    textViewE.DistanceText = pointPoco.East.ToString( System.Globalization.CultureInfo.InvariantCulture );
                    textViewZ.DistanceText = pointPoco.Elevation.ToString( System.Globalization.CultureInfo.InvariantCulture );
                }

                textViewN.Parent.AsView().Visibility = ViewStates.Visible;
                textViewE.Parent.AsView().Visibility = ViewStates.Visible;
                textViewZ.Parent.AsView().Visibility = ViewStates.Visible;
                textViewLat.Parent.AsView().Visibility = ViewStates.Gone;
                textViewLon.Parent.AsView().Visibility = ViewStates.Gone;
                textViewGridZ.Parent.AsView().Visibility = ViewStates.Gone;
            }
            else if ( isGridCoor )
            {
                textViewN.Parent.AsView().Visibility = ViewStates.Visible;
                textViewE.Parent.AsView().Visibility = ViewStates.Visible;
                textViewZ.Parent.AsView().Visibility = ViewStates.Visible;
                textViewLat.Parent.AsView().Visibility = ViewStates.Gone;
                textViewLon.Parent.AsView().Visibility = ViewStates.Gone;
                textViewGridZ.Parent.AsView().Visibility = ViewStates.Gone;

                textViewN.DistanceText = pointPoco.North.ToString( System.Globalization.CultureInfo.InvariantCulture );
                textViewE.DistanceText = pointPoco.East.ToString( System.Globalization.CultureInfo.InvariantCulture );
                textViewZ.DistanceText = pointPoco.Elevation.ToString( System.Globalization.CultureInfo.InvariantCulture );
            }
            else
            {
                textViewN.Parent.AsView().Visibility = ViewStates.Gone;
                textViewE.Parent.AsView().Visibility = ViewStates.Gone;
                textViewZ.Parent.AsView().Visibility = ViewStates.Gone;
                textViewLat.Parent.AsView().Visibility = ViewStates.Visible;
                textViewLon.Parent.AsView().Visibility = ViewStates.Visible;
                textViewGridZ.Parent.AsView().Visibility = ViewStates.Visible;

                textViewLat.AngleText = pointPoco.Latitude.ToString( System.Globalization.CultureInfo.InvariantCulture );
                textViewLon.AngleText = pointPoco.Longitude.ToString( System.Globalization.CultureInfo.InvariantCulture );
                textViewGridZ.DistanceText = pointPoco.Height.ToString( System.Globalization.CultureInfo.InvariantCulture );
            }

            return new Tuple<View, PointPoco>( view, pointPoco );
        }

        /// <summary>
        /// Loads the line in the job CRS and fills the line detail layout; the DeltaHeight field is
        /// filled from the line's Interval value.
        /// </summary>
        private Tuple<View, LinePoco> GetLineView( int id )
        {
            LinePoco linePoco = PlateauService.dataService.GetLine( id, crs, PlateauService.coordSysService.DefaultCrs );
            View view = inflater.Inflate( Resource.Layout.LineDetail, null, false );
            TextView lineName = view.FindViewById<TextView>( Resource.Id.LineName );
            TextView textViewStartPoint = view.FindViewById<TextView>( Resource.Id.StartPoint );
            TextView textViewEndPoint = view.FindViewById<TextView>( Resource.Id.EndPoint );
            DistanceTextView textViewDeltaHeight = view.FindViewById<DistanceTextView>( Resource.Id.DeltaHeight );
            DistanceTextView textViewLength = view.FindViewById<DistanceTextView>( Resource.Id.Length );
            AngleTextView textViewAzimuth = view.FindViewById<AngleTextView>( Resource.Id.Azimuth );

            lineName.Text = linePoco.Name;
            textViewStartPoint.Text = linePoco.StartPosition.Name;
            textViewEndPoint.Text = linePoco.EndPosition.Name;
            textViewDeltaHeight.DistanceText = linePoco.Interval.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewLength.DistanceText = linePoco.Length.ToString( System.Globalization.CultureInfo.InvariantCulture );
            // Azimuth is read through .Value, so a line without an azimuth would throw here;
            // PanSelectTool_OnSelected logs such exceptions.
            textViewAzimuth.AngleText = linePoco.Azimuth.Value.ToString( System.Globalization.CultureInfo.InvariantCulture );

            return new Tuple<View, LinePoco>( view, linePoco );
        }

        /// <summary>
        /// Loads the arc with the DXF flag always false and fills the arc detail layout. Start,
        /// end, arc and center point names are set only when those points exist, leaving the
        /// layout's text otherwise.
        /// </summary>
        private Tuple<View, ArcPoco> GetArcView( int id )
        {
            ArcPoco arcPoco = PlateauService.dataService.GetArc( id, crs, PlateauService.coordSysService.DefaultCrs, false );
            View view = inflater.Inflate( Resource.Layout.ArcDetail, null, false );
            TextView name = view.FindViewById<TextView>( Resource.Id.ArcName );
            TextView textViewMode = view.FindViewById<TextView>( Resource.Id.TextViewMode );
            TextView textViewLocation = view.FindViewById<TextView>( Resource.Id.TextViewLocation );
            TextView textViewDipection = view.FindViewById<TextView>( Resource.Id.TextViewDipection );
            TextView textViewBegin = view.FindViewById<TextView>( Resource.Id.TextViewBegin );
            TextView textViewEnd = view.FindViewById<TextView>( Resource.Id.TextViewEnd );
            TextView textViewArc = view.FindViewById<TextView>( Resource.Id.TextViewArc );
            DistanceTextView textViewLongChord = view.FindViewById<DistanceTextView>( Resource.Id.LongChord );
            DistanceTextView textViewLength = view.FindViewById<DistanceTextView>( Resource.Id.Length );
            StationTextView textViewStation = view.FindViewById<StationTextView>( Resource.Id.Station );
            TextView textViewRadiusCenterPoint = view.FindViewById<TextView>( Resource.Id.TextViewRadiusCenterPoint );
            DistanceTextView textViewRadius = view.FindViewById<DistanceTextView>( Resource.Id.Radius );
            AngleTextView textViewBearing = view.FindViewById<AngleTextView>( Resource.Id.Bearing );
            AngleTextView textViewEndBearing = view.FindViewById<AngleTextView>( Resource.Id.EndBearing );

            name.Text = arcPoco.Name;
            textViewMode.Text = AtomTypeParseMethods.GetArcTypeString( context.Resources, arcPoco.ArcType );
            textViewLocation.Text = AtomTypeParseMethods.GetLineDirectionString( context.Resources, arcPoco.Direction );
            textViewDipection.Text = AtomTypeParseMethods.GetArcCenterLiesAtChordString( context.Resources, arcPoco.ArcCenterLiesAtChord );
            if ( null != arcPoco.StartPoint ) { textViewBegin.Text = arcPoco.StartPoint.Name; }
            if ( null != arcPoco.EndPoint ) { textViewEnd.Text = arcPoco.EndPoint.Name; }
            if ( null != arcPoco.ArcPoint ) { textViewArc.Text = arcPoco.ArcPoint.Name; }
            textViewLongChord.DistanceText = arcPoco.Interval.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewLength.DistanceText = arcPoco.Length.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewStation.DistanceText = arcPoco.StartStation.ToString( System.Globalization.CultureInfo.InvariantCulture );
            if ( null != arcPoco.CenterPoint ) { textViewRadiusCenterPoint.Text = arcPoco.CenterPoint.Name; }
            textViewRadius.DistanceText = arcPoco.Radius.ToString( System.Globalization.CultureInfo.InvariantCulture );
            // Both bearings are converted from the arc's Cartesian angles through the cogo service
            // before display.
            textViewBearing.AngleText = PlateauService.cogoService.TransformCartesianAngleAndGeographicAngle( arcPoco.EndAngle ).ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewEndBearing.AngleText = PlateauService.cogoService.TransformCartesianAngleAndGeographicAngle( arcPoco.StartAngle ).ToString( System.Globalization.CultureInfo.InvariantCulture );

            // Rows depend on how the arc is defined: a plain Arc shows location and chord side, a
            // Calculated_Arc shows location and center point, and a Circle shows only the arc
            // point row. Other arc types leave the layout's default visibility.
            if ( ArcType.Arc == arcPoco.ArcType )
            {
                textViewLocation.Parent.AsView().Visibility = ViewStates.Visible;
                textViewDipection.Parent.AsView().Visibility = ViewStates.Visible;
                textViewRadiusCenterPoint.Parent.AsView().Visibility = ViewStates.Gone;
                textViewArc.Parent.AsView().Visibility = ViewStates.Gone;
            }
            else if ( ArcType.Calculated_Arc == arcPoco.ArcType )
            {
                textViewLocation.Parent.AsView().Visibility = ViewStates.Visible;
                textViewDipection.Parent.AsView().Visibility = ViewStates.Gone;
                textViewRadiusCenterPoint.Parent.AsView().Visibility = ViewStates.Visible;
                textViewArc.Parent.AsView().Visibility = ViewStates.Gone;
            }
            else if ( ArcType.Circle == arcPoco.ArcType )
            {
                textViewLocation.Parent.AsView().Visibility = ViewStates.Gone;
                textViewDipection.Parent.AsView().Visibility = ViewStates.Gone;
                textViewRadiusCenterPoint.Parent.AsView().Visibility = ViewStates.Gone;
                textViewArc.Parent.AsView().Visibility = ViewStates.Visible;
            }

            return new Tuple<View, ArcPoco>( view, arcPoco );
        }

        /// <summary>
        /// Loads the transition in the job CRS and fills the transition detail layout; the start
        /// point name is set only when a start point exists.
        /// </summary>
        private Tuple<View, TransitionPoco> GetTransitionView( int id )
        {
            TransitionPoco transitionPoco = PlateauService.dataService.GetTransition( id, crs, PlateauService.coordSysService.DefaultCrs );
            View view = inflater.Inflate( Resource.Layout.TransitionDetail, null, false );
            TextView textViewName = view.FindViewById<TextView>( Resource.Id.Name );
            TextView textViewType = view.FindViewById<TextView>( Resource.Id.Type );
            TextView textViewRotation = view.FindViewById<TextView>( Resource.Id.Rotation );
            TextView textViewStartPoint = view.FindViewById<TextView>( Resource.Id.StartPoint );
            AngleTextView textViewAzimuth = view.FindViewById<AngleTextView>( Resource.Id.Azimuth );
            DistanceTextView textViewLength = view.FindViewById<DistanceTextView>( Resource.Id.Length );
            DistanceTextView textViewStartRadius = view.FindViewById<DistanceTextView>( Resource.Id.StartRadius );
            DistanceTextView textViewEndRadius = view.FindViewById<DistanceTextView>( Resource.Id.EndRadius );
            DistanceTextView textViewInterval = view.FindViewById<DistanceTextView>( Resource.Id.Interval );
            StationTextView textViewStartStation = view.FindViewById<StationTextView>( Resource.Id.StartStation );

            textViewName.Text = transitionPoco.Name;
            textViewType.Text = AtomTypeParseMethods.GetTransitionTypeString( context.Resources, transitionPoco.TransitionType );
            textViewRotation.Text = AtomTypeParseMethods.GetLineDirectionString( context.Resources, transitionPoco.Direction );
            if ( null != transitionPoco.StartPoint ) { textViewStartPoint.Text = transitionPoco.StartPoint.Name; }
            textViewAzimuth.AngleText = transitionPoco.Azimuth.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewLength.DistanceText = transitionPoco.Length.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewStartRadius.DistanceText = transitionPoco.StartRadius.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewEndRadius.DistanceText = transitionPoco.EndRadius.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewInterval.DistanceText = transitionPoco.Interval.ToString( System.Globalization.CultureInfo.InvariantCulture );
            textViewStartStation.DistanceText = transitionPoco.StartStation.ToString( System.Globalization.CultureInfo.InvariantCulture );

            return new Tuple<View, TransitionPoco>( view, transitionPoco );
        }

        #endregion
        #region -- load road/dxf/geometry into map --

        /// <summary>
        /// Returns the first road whose name matches exactly, or null. The list comes back in the
        /// user's data order setting, so with duplicate names that order decides which road is
        /// found.
        /// </summary>
        private RoadPoco GetRoadFromName( string name )
        {
            IEnumerable<RoadPoco> elements = PlateauService.roadService.ListRoad( AtomMiscMethods.IsDataOrderDesending() );
            for ( int i = 0; i < elements.Count(); i++ )
            {
                if ( name == elements.ElementAt( i ).Name ) { return elements.ElementAt( i ); }
            }
            return null;
        }

        /// <summary>
        /// Builds the ViewRoad layers: two new data sets, one holding the sampled horizontal
        /// alignment as a single multi-line and one holding its key points. Without a road name the
        /// caller's element list is sampled; otherwise the named road's elements are. The line is
        /// saved only when there are at least two samples, but both layers are added to the map in
        /// any case. Runs on the loading worker thread.
        /// </summary>
        private void LoadRoad()
        {
            // The random suffix keeps each map session's data set names apart; DestroyObjects
            // deletes these data sets by id.
            dataSetRoadLayer = PlateauService.dataService.CreateDataSet( "road_layer_name_" + new Random().Next(), 0, DataSetType.NotSet );
            dataSetRoadPointsLayer = PlateauService.dataService.CreateDataSet( "road_points_layer_name_" + new Random().Next(), 0, DataSetType.NotSet );
            if ( null != dataSetRoadLayer && null != dataSetRoadPointsLayer )
            {
                LinePoco alignmentHorizontalLinePoco = new LinePoco();
                alignmentHorizontalLinePoco.DataSetId = dataSetRoadLayer.Id;
                // A NaN azimuth is set on the multi-line, which has no single direction.
                alignmentHorizontalLinePoco.Azimuth = new Degree( double.NaN );
                List<PointPoco> pointPocos, HorizontalKeyPointPocos;

                if ( string.IsNullOrEmpty( mapParam.roadName ) )
                {
                    PlateauService.roadService.CalcRoadHorizontalSamplingPoint( mapParam.elements, out pointPocos, out HorizontalKeyPointPocos );
                }
                else
                {
                    RoadPoco roadPoco = GetRoadFromName( mapParam.roadName );
                    PlateauService.roadService.CalcRoadHorizontalSamplingPoint( roadPoco.alignmentHorizontal.alignmentHorizontalElements, out pointPocos, out HorizontalKeyPointPocos );
                }

                alignmentHorizontalLinePoco.Points = pointPocos;
                if ( null != alignmentHorizontalLinePoco.Points && alignmentHorizontalLinePoco.Points.Count >= 2 )
                {
                    // Samples come in local grid; each one also gets latitude, longitude and
                    // height converted through the job CRS before SaveMultiLine is called.
                    for ( int i = 0; i < alignmentHorizontalLinePoco.Points.Count; i++ )
                    {
                        double[] xyh = PlateauService.coordSysService.Transform(
                        crs,
                        new double[] { alignmentHorizontalLinePoco.Points[ i ].North, alignmentHorizontalLinePoco.Points[ i ].East, alignmentHorizontalLinePoco.Points[ i ].Elevation },
                        CoordinateTypes.LocalGrid,
                        CoordinateTypes.ReferenceGlobalLLH );

                        alignmentHorizontalLinePoco.Points[ i ].Latitude = xyh[ 0 ];
                        alignmentHorizontalLinePoco.Points[ i ].Longitude = xyh[ 1 ];
                        alignmentHorizontalLinePoco.Points[ i ].Height = xyh[ 2 ];
                    }
                    PlateauService.dataService.SaveMultiLine( alignmentHorizontalLinePoco, false );

                    if ( null != HorizontalKeyPointPocos )
                    {
                        for ( int i = 0; i < HorizontalKeyPointPocos.Count; i++ )
                        {
                            // Only the first key point is renamed, to the localized StartPoint
                            // text; the rest keep the names the road service produced.
                            if ( i == 0 )
                            {
                                HorizontalKeyPointPocos[ 0 ].Name = Resources.GetString( Resource.String.StartPoint );
                            }

                            HorizontalKeyPointPocos[ i ].DataSetId = dataSetRoadPointsLayer.Id;
                            PlateauService.dataService.SavePoint( HorizontalKeyPointPocos[ i ], crs, PlateauService.coordSysService.DefaultCrs, true, 0, false );
                        }
                    }
                }

                // The label function shows the feature's Name attribute and returns null when
                // there is none; every layer in this class uses the same rule.
                VectorLayer layerHorizontal = new VectorLayer( map.Projection, new DatasetSourceReadOnly( dataSetRoadLayer.Id ), styleRoad, ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, dataSetRoadLayer.Name );
                map.AddLayer( layerHorizontal );

                VectorLayer layerHorizontalPoints = new VectorLayer( map.Projection, new DatasetSourceReadOnly( dataSetRoadPointsLayer.Id ), styleRoadPoints, ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, dataSetRoadPointsLayer.Name );
                map.AddLayer( layerHorizontalPoints );
            }
        }

        /// <summary>
        /// Adds one read-only layer per job data set, in job order, then the snap data set layer.
        /// The snap data set is created here once per fragment and reused on later loads. Any
        /// exception is logged, so a failure partway leaves the layers added so far.
        /// </summary>
        private void LoadGeometryVerctorLayer()
        {
            try
            {
                for ( int i = 0; i < jobPoco.DataSetList.Count; i++ )
                {
                    DatasetSourceReadOnly datasetSource = new DatasetSourceReadOnly( jobPoco.DataSetList[ i ] );
                    // Example: with six data sets, positions 0 to 3 get style[0] to style[3] and
                    // positions 4 and 5 both get style[4].
                    VectorLayer layer = new VectorLayer( map.Projection, datasetSource, i < 4 ? style[ i ] : style[ 4 ], ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, PlateauService.dataService.GetDataSet( jobPoco.DataSetList[ i ] ).Name );
                    map.AddLayer( layer );
                }

                if ( null == dataSetSnapToLayer ) { dataSetSnapToLayer = PlateauService.dataService.CreateDataSet( "snap_to_name_" + new Random().Next(), 0, DataSetType.NotSet ); }
                VectorLayer layerAddPoint = new VectorLayer( map.Projection, new DatasetSourceReadOnly( dataSetSnapToLayer.Id ), styleSnapTo, ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, dataSetSnapToLayer.Name );
                map.AddLayer( layerAddPoint );
            }
            catch ( System.Exception e )
            {
                Logger<MapFragment>( this ).Error( e.ToString() );
            }
        }

        /// <summary>
        /// Rebuilds the list of DXF data set ids for the mode and adds a layer for each. SelectDxf
        /// uses the configured data set as is; PreviewDxf and ViewDxf use the adjusted data set
        /// when orientation is DxfAdjust and an adjusted id above 0 exists; Normal and
        /// SelectGeometry take every visible DXF configuration of the job with the same rule. Other
        /// modes end with an empty list. Called again from OnActivityResult after RemoveDxf.
        /// </summary>
        private void LoadDxf()
        {
            // The list is kept and cleared rather than replaced, because point views and snap
            // tools read it to know which data sets are DXF.
            if ( null == dxfDataSetIds ) { dxfDataSetIds = new List<int>(); }
            else { dxfDataSetIds.Clear(); }
            if ( mapParam.operationType == MapOperationType.SelectDxf ) { dxfDataSetIds.Add( mapParam.dxfConfiguration.dataSetId ); }
            else if ( mapParam.operationType == MapOperationType.PreviewDxf || mapParam.operationType == MapOperationType.ViewDxf )
            {
                dxfDataSetIds.Add( mapParam.dxfConfiguration.orientation == DxfOrientation.DxfAdjust && mapParam.dxfConfiguration.dataSetIdAdjust > 0 ? mapParam.dxfConfiguration.dataSetIdAdjust : mapParam.dxfConfiguration.dataSetId );
            }
            else if ( mapParam.operationType == MapOperationType.Normal || mapParam.operationType == MapOperationType.SelectGeometry )
            {
                foreach ( DxfConfiguration item in jobPoco.DxfConfigurations )
                {
                    if ( true == item.visibility ) { dxfDataSetIds.Add( item.orientation == DxfOrientation.DxfAdjust && item.dataSetIdAdjust > 0 ? item.dataSetIdAdjust : item.dataSetId ); }
                }
            }

            foreach ( int dataSetId in dxfDataSetIds )
            {
                AddDxfOriginaGeometries( dataSetId );
                // In SelectDxf mode each DXF also gets a layer of its vertices as individual
                // points, which gives the select tool targets for line, polygon, circle and arc
                // vertices.
                if ( mapParam.operationType == MapOperationType.SelectDxf )
                {
                    AddDxfSelectGeometries( dataSetId );
                }
            }
        }

        /// <summary>
        /// Adds a read-only layer over one DXF data set and records it in dxfLayers so RemoveDxf
        /// can take it off again. A failure, such as a missing data set, is logged and the layer
        /// skipped.
        /// </summary>
        private void AddDxfOriginaGeometries( int dataSetId )
        {
            try
            {
                VectorLayer layer = new VectorLayer( map.Projection, new DatasetSourceReadOnly( dataSetId ), styleDxf, ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, PlateauService.dataService.GetDataSet( dataSetId ).Name );
                map.AddLayer( layer );
                dxfLayers.Add( layer );
            }
            catch ( System.Exception e )
            {
                Logger<MapFragment>( this ).Error( e.ToString() );
            }
        }

        /// <summary>
        /// Creates a new data set, fills it with points at the DXF's vertices and shows it in the
        /// DXF style. dataSetDxfSelectLayer holds the latest created data set, which DestroyObjects
        /// deletes.
        /// </summary>
        private void AddDxfSelectGeometries( int dataSetId )
        {
            try
            {
                dataSetDxfSelectLayer = PlateauService.dataService.CreateDataSet( "dxf_select_layer_name_" + new Random().Next(), 0, DataSetType.NotSet );
                SaveDxfSelectPoints( GetSelectCoordinatesFromDxf( dataSetId ) );

                VectorLayer layer = new VectorLayer( map.Projection, new DatasetSourceReadOnly( dataSetDxfSelectLayer.Id ), styleDxf, ( f ) => { if ( null != f.Attributes && true == f.Attributes.ContainsKey( "Name" ) ) { return f.Attributes[ "Name" ]; } else { return null; } }, dataSetDxfSelectLayer.Name );
                map.AddLayer( layer );
                dxfLayers.Add( layer );
            }
            catch ( System.Exception e )
            {
                Logger<MapFragment>( this ).Error( e.ToString() );
            }
        }

        /// <summary>
        /// Saves one point per coordinate into the DXF select data set, named DXF_0, DXF_1 and so
        /// on in list order. Values go to latitude/longitude, X/Y or North/East depending on the
        /// coordinate type, and the third value is taken only from 3D coordinates, otherwise 0. Any
        /// other coordinate type leaves the position fields unset.
        /// </summary>
        private void SaveDxfSelectPoints( List<Coordinate> coordinates )
        {
            List<PointPoco> points = new List<PointPoco>();
            for ( int i = 0; i < coordinates.Count; i++ )
            {
                PointPoco pointPoco = new PointPoco();
                pointPoco.CoordinateType = coordinates[ i ].CoordinateType;
                if ( pointPoco.CoordinateType == CoordinateType.Geodetic )
                {
                    pointPoco.Latitude = coordinates[ i ].X;
                    pointPoco.Longitude = coordinates[ i ].Y;

                    pointPoco.Height = coordinates[ i ].Is3D ? ( coordinates[ i ] as CoordinateZ ).Z : 0;
                }
                else if ( pointPoco.CoordinateType == CoordinateType.LocalPlanerCoordinateSystem )
                {
                    pointPoco.X = coordinates[ i ].X;
                    pointPoco.Y = coordinates[ i ].Y;

                    pointPoco.Height = coordinates[ i ].Is3D ? ( coordinates[ i ] as CoordinateZ ).Z : 0;
                }
                else if ( pointPoco.CoordinateType == CoordinateType.LocalGridCoordinateSystem )
                {
                    pointPoco.North = coordinates[ i ].X;
                    pointPoco.East = coordinates[ i ].Y;

                    pointPoco.Elevation = coordinates[ i ].Is3D ? ( coordinates[ i ] as CoordinateZ ).Z : 0;
                }

                pointPoco.Name = "DXF_" + i;
                pointPoco.DataSetId = dataSetDxfSelectLayer.Id;
                points.Add( pointPoco );
            }
            PlateauService.dataService.SavePoints( points, crs, PlateauService.coordSysService.DefaultCrs, true, 0, false );
        }

        /// <summary>
        /// Collects pick points from a DXF data set: unnamed points, every vertex of lines and
        /// polygon shells, four points around each circle and the two ends of each arc. Named
        /// points are left out. Other geometry types contribute nothing.
        /// </summary>
        private List<Coordinate> GetSelectCoordinatesFromDxf( int dataSetId )
        {
            List<Coordinate> coordinates = new List<Coordinate>();
            IEnumerable<IGeoFeature> dxfGeoFeatures = PlateauService.dataService.ListGeoFeaturesOfDataSet( dataSetId, AtomMiscMethods.IsDataOrderDesending() );
            foreach ( IGeoFeature f in dxfGeoFeatures )
            {
                if ( f.Geometry.Type == GeometryType.Point )
                {
                    if ( string.IsNullOrWhiteSpace( ServiceMethod.GetAttribute( f, PointAttribute.Name ) ) )
                    {
                        coordinates.Add( ( f.Geometry as Brimeto.Ems.Geometries.Point ).Coordinate );
                    }
                }
                else if ( f.Geometry.Type == GeometryType.LineString )
                {
                    coordinates.AddRange( ( f.Geometry as LineString ).Coordinates );
                }
                else if ( f.Geometry.Type == GeometryType.Polygon )
                {
                    coordinates.AddRange( ( ( f.Geometry as Polygon ).Shell as LineString ).Coordinates );
                }
                else if ( f.Geometry.Type == GeometryType.Circle )
                {
                    // The circle is turned into a 36-segment polygon and four coordinates a
                    // quarter turn apart are taken with integer division; for a ring of n = 37
                    // coordinates the indices are 0, 9, 18 and 27.
                    ReadOnlyCollection<Coordinate> circles = ( ( f.Geometry as Circle ).ToPolygon( 36 ).Shell as LineString ).Coordinates;

                    coordinates.Add( circles[ 0 ] );
                    coordinates.Add( circles[ circles.Count / 4 ] );
                    coordinates.Add( circles[ circles.Count / 2 ] );
                    coordinates.Add( circles[ circles.Count * 3 / 4 ] );
                }
                else if ( f.Geometry.Type == GeometryType.Arc )
                {
                    // Only the first and last coordinates of the five-segment line are used, which
                    // are the arc's two ends.
                    ReadOnlyCollection<Coordinate> arcs = ( f.Geometry as Arc ).ToLineString( 5 ).Coordinates;

                    coordinates.Add( arcs[ 0 ] );
                    coordinates.Add( arcs[ arcs.Count - 1 ] );
                }
            }

            return coordinates;
        }

        /// <summary>
        /// Closes each tracked DXF layer and removes it from the map; used before LoadDxf rebuilds
        /// them.
        /// </summary>
        private void RemoveDxf()
        {
            foreach ( VectorLayer layer in dxfLayers )
            {
                RemoveLayer( layer );
            }
        }

        private void RemoveLayer( VectorLayer layer )
        {
            layer.Close();
            map.RemoveLayer( layer );
        }

        #endregion

        /// <summary>
        /// Attaches the layout listener and the toolbar click handlers; DestroyEvents removes the
        /// click handlers.
        /// </summary>
        protected override void InitViews()
        {
            mapView.ViewTreeObserver.AddOnGlobalLayoutListener( this );

            layers.Click += layers_Click;
            extends.Click += extends_Click;
            myLocation.Click += myLocation_Click;
            snapTo.Click += SnapTo_Click;
            surveyConfig.Click += MapSurveyConfig_Click;
            measure.Click += MapMeasure_Click;
        }

        private void MapMeasure_Click( object sender, EventArgs e )
        {
            OnMeasure?.Invoke();
        }

        /// <summary>
        /// Called by the owner to flash the measure button while measuring; the flashing drawable
        /// is started as an AnimationDrawable, and turning it off replaces it with the static
        /// measure icon.
        /// </summary>
        public void SetMeasureButtonAnimation( bool animate )
        {
            if ( animate )
            {
                measure.SetBackgroundResource( Resource.Drawable.AnimMeasureButtonFlashing );
                ( measure.Background as AnimationDrawable ).Start();
            }
            else
            {
                measure.SetBackgroundResource( Resource.Drawable.ic_action_measure_off );
            }
        }

        private void MapSurveyConfig_Click( object sender, EventArgs e )
        {
            OnShowSurveyConfig?.Invoke();
        }

        /// <summary>
        /// In the three DXF modes the map zooms to its extents on the first layout only;
        /// hasFirstExtends stops later layout passes from resetting the user's zoom.
        /// </summary>
        public void OnGlobalLayout()
        {
            if ( mapParam.operationType == MapOperationType.SelectDxf
                || mapParam.operationType == MapOperationType.PreviewDxf
                || mapParam.operationType == MapOperationType.ViewDxf )
            {
                if ( false == hasFirstExtends )
                {
                    StartExtends();
                    hasFirstExtends = true;
                }
            }
        }

        private void extends_Click( object sender, EventArgs e )
        {
            StartExtends();
        }

        /// <summary>
        /// Zooms the map to the extents of its layers; errors are logged and the view stays as it
        /// is.
        /// </summary>
        private void StartExtends()
        {
            try
            {
                mapView.StartExtents();
            }
            catch ( Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        /// <summary>
        /// Opens background map management, which needs a job with either a coordinate system or a
        /// grid scale; otherwise the user is asked to set a valid coordinate system first. The
        /// result returns to OnActivityResult.
        /// </summary>
        private void layers_Click( object sender, EventArgs e )
        {
            try
            {
                if ( null == jobPoco || ( null != jobPoco && jobPoco.CoordSys.IsCoordSysExist() == false && jobPoco.CoordSys.IsGridScale() == false ) )
                {
                    BasePopupMethods.AlertOK( context, Resource.String.Alert_msg_set_valid_coordinate_system_first );
                    return;
                }

                // The activity receives this fragment's type as JSON under the same key used for
                // fragment arguments.
                ActivityNavParam param = new ActivityNavParam() { typeActivity = GetType() };
                Intent intent = new Intent( context, ( typeof( BackgroundMapManageActivity ) ) );
                intent.SetFlags( ActivityFlags.SingleTop | ActivityFlags.ClearTop );
                intent.PutExtra( ConstValue.NavToKey, JsonConvert.SerializeObject( param ) );
                StartActivityForResult( intent, AtomRequestCode.map_background_map_management );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        /// <summary>
        /// Centers the map on the current device position; it does nothing while mapView has no
        /// position.
        /// </summary>
        private void myLocation_Click( object sender, EventArgs e )
        {
            try
            {
                if ( null != mapView.Position )
                {
                    mapView.Center = new Coordinate( mapView.Position.Latitude, mapView.Position.Longitude );
                }
            }
            catch ( Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        /// <summary>
        /// Shows or hides the snap tool popup and toggles the snap button. The popup and its
        /// buttons are built on the first click and reused after that.
        /// </summary>
        private void SnapTo_Click( object sender, EventArgs e )
        {
            try
            {
                if ( null == popupWindowSnapTo )
                {
                    View popupview = inflater.Inflate( Resource.Layout.MapSnapToPopup, null );
                    popupWindowSnapTo = new PopupWindow( popupview, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, true );
                    popupWindowSnapTo.Touchable = true;
                    popupWindowSnapTo.SetBackgroundDrawable( new ColorDrawable( Color.Argb( 0, 0, 0, 0 ) ) );
                    popupWindowSnapTo.OutsideTouchable = false;
                    popupWindowSnapTo.Focusable = false;
                    popupWindowSnapTo.AnimationStyle = Resource.Style.PopupWindowAnimation;

                    lineMiddlePoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_middle_point );
                    lineEndPoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_end_point );
                    lineCrossPoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_cross_point );
                    lineIntersectionPoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_intersection_point );
                    lineCenterPoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_center_point );
                    lineNearestPoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_nearest_point );
                    lineRemovePoint = popupview.FindViewById<ImageButton>( Resource.Id.map_line_remove_point );

                    lineMiddlePoint.Click += LineMiddlePoint_Click;
                    lineEndPoint.Click += LineEndPoint_Click;
                    lineCrossPoint.Click += LineCrossPoint_Click;
                    lineIntersectionPoint.Click += LineIntersectionPoint_Click;
                    lineCenterPoint.Click += LineCenterPoint_Click;
                    lineNearestPoint.Click += LineNearestPoint_Click;
                    lineRemovePoint.Click += LineRemovePoint_Click;
                }

                if ( popupWindowSnapTo.IsShowing ) { popupWindowSnapTo.Dismiss(); }
                else
                {
                    int[] location = new int[ 2 ];
                    snapTo.GetLocationInWindow( location );
                    // The popup is placed just right of the snap button and six button heights
                    // above its top edge, in window coordinates.
                    popupWindowSnapTo.ShowAtLocation( view, GravityFlags.NoGravity, location[ 0 ] + snapTo.Width, location[ 1 ] - ( snapTo.Height * 6 ) );
                }

                // SwitchViewState on the snap button does not change SelectMultiple; only the mode
                // buttons do.
                SwitchViewState( snapTo, Resource.Drawable.mapsnaptoDisNor, Resource.Drawable.mapsnaptoPre );

                // When the snap button has just been turned on, every mode is reset, so taps stay
                // single selections until a mode is chosen.
                if ( null != snapTo.Tag && true == ( bool ) snapTo.Tag )
                {
                    /* if snap to is on */
                    SwitchOtherViewsToDefault( null );
                }
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        /// <summary>
        /// Toggles a button's on state, kept as a bool in its Tag with null counting as off, and
        /// shows the matching background. For any button except snapTo it then sets
        /// PanSelectTool.SelectMultiple to IsSnapTo, which decides whether the next tap goes to
        /// MultipleSelect or SingleSelect.
        /// </summary>
        private void SwitchViewState( View view, int defaultState, int activeState )
        {
            if ( null == view.Tag || false == ( bool ) view.Tag )
            {
                view.Tag = true;
                view.SetBackgroundResource( activeState );
            }
            else
            {
                view.Tag = false;
                view.SetBackgroundResource( defaultState );
            }

            if ( view != snapTo ) { ( mapView.CurrentTool as PanSelectTool ).SelectMultiple = IsSnapTo; }
        }

        /// <summary>
        /// Forces a button off and recomputes SelectMultiple; snap tools call it after a successful
        /// save, so each activation stores a single point.
        /// </summary>
        private void SwitchViewStateToDefault( View view, int defaultState )
        {
            view.Tag = false;
            view.SetBackgroundResource( defaultState );

            if ( view != snapTo ) { ( mapView.CurrentTool as PanSelectTool ).SelectMultiple = IsSnapTo; }
        }

        /// <summary>
        /// Switches off every mode button except the given one, which keeps the modes mutually
        /// exclusive; passing null switches all of them off. The remove button has no on state and
        /// is not touched.
        /// </summary>
        private void SwitchOtherViewsToDefault( View view )
        {
            if ( view != lineMiddlePoint ) { SwitchViewStateToDefault( lineMiddlePoint, Resource.Drawable.AddpointlinemiddleNor ); }
            if ( view != lineEndPoint ) { SwitchViewStateToDefault( lineEndPoint, Resource.Drawable.AddpointlineendNor ); }
            if ( view != lineCrossPoint ) { SwitchViewStateToDefault( lineCrossPoint, Resource.Drawable.AddpointlinecrossNor ); }
            if ( view != lineIntersectionPoint ) { SwitchViewStateToDefault( lineIntersectionPoint, Resource.Drawable.AddpointlineinterNor ); }
            if ( view != lineCenterPoint ) { SwitchViewStateToDefault( lineCenterPoint, Resource.Drawable.AddpointlinecenterNor ); }
            if ( view != lineNearestPoint ) { SwitchViewStateToDefault( lineNearestPoint, Resource.Drawable.AddpointlinenearestNor ); }
        }

        /// <summary>
        /// Selecting a mode first turns the others off, then toggles this one, so clicking an
        /// active mode turns it off again. The five handlers below follow the same pattern.
        /// </summary>
        private void LineMiddlePoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineMiddlePoint );
                SwitchViewState( lineMiddlePoint, Resource.Drawable.AddpointlinemiddleNor, Resource.Drawable.AddpointlinemiddlePre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        private void LineEndPoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineEndPoint );
                SwitchViewState( lineEndPoint, Resource.Drawable.AddpointlineendNor, Resource.Drawable.AddpointlineendPre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        private void LineCrossPoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineCrossPoint );
                SwitchViewState( lineCrossPoint, Resource.Drawable.AddpointlinecrossNor, Resource.Drawable.AddpointlinecrossPre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        private void LineIntersectionPoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineIntersectionPoint );
                SwitchViewState( lineIntersectionPoint, Resource.Drawable.AddpointlineinterNor, Resource.Drawable.AddpointlineinterPre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        private void LineCenterPoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineCenterPoint );
                SwitchViewState( lineCenterPoint, Resource.Drawable.AddpointlinecenterNor, Resource.Drawable.AddpointlinecenterPre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        private void LineNearestPoint_Click( object sender, EventArgs e )
        {
            try
            {
                SwitchOtherViewsToDefault( lineNearestPoint );
                SwitchViewState( lineNearestPoint, Resource.Drawable.AddpointlinenearestNor, Resource.Drawable.AddpointlinenearestPre );
            }
            catch ( System.Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        /// <summary>
        /// After confirmation every mode is switched off and all features in the snap data set are
        /// deleted; the data set itself remains for later snaps.
        /// </summary>
        private void LineRemovePoint_Click( object sender, EventArgs e )
        {
            BasePopupMethods.AlertConfirm(
                context,
                Resource.String.QuestionDeletePoint,
                Resource.String.delete,
                () =>
                {
                    SwitchOtherViewsToDefault( null );
                    if ( null != dataSetSnapToLayer ) { PlateauService.dataService.DeleteFeaturesOfDataSet( dataSetSnapToLayer.Id ); }
                    return true;
                },
                null );
        }

        /// <summary>
        /// True while any of the six snap modes is on; this is the value copied into
        /// PanSelectTool.SelectMultiple.
        /// </summary>
        private bool IsSnapTo
        {
            get
            {
                return IsLineMiddlePoint || IsLineEndPoint || IsLineCrossPoint || IsLineIntersectionPoint || IsLineCenterPoint || IsLineNearestPoint;
            }
        }

        /// <summary>
        /// Each mode property is false while the popup has not been built, since its button is then
        /// null.
        /// </summary>
        private bool IsLineMiddlePoint { get { return ( null != lineMiddlePoint && null != lineMiddlePoint.Tag && true == ( bool ) lineMiddlePoint.Tag ); } }
        private bool IsLineEndPoint { get { return ( null != lineEndPoint && null != lineEndPoint.Tag && true == ( bool ) lineEndPoint.Tag ); } }
        private bool IsLineCrossPoint { get { return ( null != lineCrossPoint && null != lineCrossPoint.Tag && true == ( bool ) lineCrossPoint.Tag ); } }
        private bool IsLineIntersectionPoint { get { return ( null != lineIntersectionPoint && null != lineIntersectionPoint.Tag && true == ( bool ) lineIntersectionPoint.Tag ); } }
        private bool IsLineCenterPoint { get { return ( null != lineCenterPoint && null != lineCenterPoint.Tag && true == ( bool ) lineCenterPoint.Tag ); } }
        private bool IsLineNearestPoint { get { return ( null != lineNearestPoint && null != lineNearestPoint.Tag && true == ( bool ) lineNearestPoint.Tag ); } }

        /// <summary>
        /// After the background map manager returns OK, the active job is reloaded and the DXF
        /// layers are rebuilt from its DXF configurations, then the map is redrawn. Other request
        /// codes and results are ignored.
        /// </summary>
        public override void OnActivityResult( int requestCode, Result resultCode, Intent data )
        {
            base.OnActivityResult( requestCode, resultCode, data );
            try
            {
                if ( AtomRequestCode.map_background_map_management == requestCode && ( int ) resultCode == ( int ) Result.Ok )
                {
                    jobPoco = PlateauService.jobService.GetActiveJob();

                    RemoveDxf();
                    LoadDxf();
                    mapView.Invalidate();
                }
            }
            catch ( Exception ex )
            {
                Logger<MapFragment>( this ).Error( ex.ToString() );
            }
        }

        #endregion
        #region Fields, Properties

        /// <summary>
        /// The map control; LoadMapSettings assigns the map to it only after the layers have been
        /// built.
        /// </summary>
        public MapControl mapView;
        private ImageButton layers, extends, myLocation, snapTo, surveyConfig, measure;
        private ImageButton lineMiddlePoint, lineEndPoint, lineCrossPoint, lineIntersectionPoint, lineCenterPoint, lineNearestPoint, lineRemovePoint;

        /// <summary>
        /// Styles by layer kind, all set in InitFields; style holds the five-entry palette for job
        /// data sets.
        /// </summary>
        private StyleSheet[] style;
        private StyleSheet styleDxf;
        private StyleSheet styleRoad;
        private StyleSheet styleRoadPoints;
        private StyleSheet styleSnapTo;

        /// <summary>
        /// Map built in InitFields and filled on the worker thread, plus the active job and its
        /// CRS; isGridCoor is set by AtomMiscMethods.GetCrs together with crs.
        /// </summary>
        private Map map;
        private JobPoco jobPoco;
        private ICrs crs;
        private bool isGridCoor;

        /// <summary>
        /// Navigation parameters deserialized in OnCreateView; most branches in this class depend
        /// on its operationType.
        /// </summary>
        private MapParam mapParam;

        /// <summary>
        /// dxfLayers tracks the DXF layers added to the map so RemoveDxf can remove them;
        /// dxfDataSetIds lists the data sets treated as DXF when loading and saving picks.
        /// </summary>
        private List<VectorLayer> dxfLayers;
        private List<int> dxfDataSetIds;

        /// <summary>
        /// Temporary data sets created by this fragment and deleted in DestroyObjects; each stays
        /// null when its mode never ran.
        /// </summary>
        private IDataSetMetadata dataSetDxfSelectLayer;
        private IDataSetMetadata dataSetRoadLayer;
        private IDataSetMetadata dataSetRoadPointsLayer;
        private IDataSetMetadata dataSetSnapToLayer;
        private ProgressDialogView progress;

        /// <summary>
        /// Set after the first automatic zoom to extents in OnGlobalLayout.
        /// </summary>
        private bool hasFirstExtends = false;

        /// <summary>
        /// Snap tool popup, created on the first click of the snap button and disposed in
        /// DestroyObjects.
        /// </summary>
        private PopupWindow popupWindowSnapTo;

        #endregion
    }
}
