/*
 * Shows one point of the active job at a time, lets the user page through the job's points, and
 * allows some fields to be edited. Points come from the data service in pages of up to 200 and are
 * kept in the Points cache. currIndex is the position in the job's whole list, while cursor
 * indexes the cache; previous and next either move within the cache or fetch another page. In edit
 * mode, tapping a field opens a dialog that changes only the on-screen text, and coordinate edits
 * are converted between grid and geodetic forms. update_Click writes the text back to the cached
 * point and saves it, and Close hands the saved ids back to the calling activity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Misc;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using Log = Android.Util.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// 查看详细数据点界面
    /// </summary>
    [Activity(Label = "SurveyPointPagerActivity", Icon = "@drawable/ic_action_atom",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.Locale | ConfigChanges.LayoutDirection,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class DataPointDetailActivity : AtomBaseActivity
    {
        #region 公用字段和方法
        /// <summary>
        /// Cache of the fetched points, in the job's order. New pages are inserted at the front
        /// when paging backwards and appended at the end when paging forwards. Only the pages
        /// actually visited are held, so an index here is a cache index (cursor), not a position in
        /// the job.
        /// </summary>
        public List<PointPoco> Points { get; set; } = new List<PointPoco>();

        /// <summary>
        /// Inflates the detail layout. FindViews looks up all its controls by id, so the ids used
        /// there must exist in this layout.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_data_point_detail);
        }

        /// <summary>
        /// Sets up the action bar title and its single edit action, then reads the navigation
        /// parameter that says which job, filter and starting index to show.
        /// </summary>
        protected override void Initialize()
        {
            // 设置标题
            if (ActionBar != null)
            {
                // The title combines the data-points label with the currently active job.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.DataFunctionPoints),
                    PlateauService.jobService.ActiveJob);
                // The action list has one entry, the edit icon bound to Edit. Edit and
                // QuitEditMode address actionViewList[0] directly, so this list's order matters if
                // more actions are added.
                actions = new List<CustomViewAction>
                {
                    new CustomViewAction(Resource.Drawable.ic_actionbar_edit, Edit) // 编辑
                };
                // actionViewList holds the views created for the custom action bar. Edit hides the
                // first one while editing and QuitEditMode shows it again.
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.atom_actionbar_label_room_back, actions);
            }

            // 接收传递参数
            pointParam = JsonConvert.DeserializeObject<PointParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            // pointParam is deserialized ahead of base.Initialize. InitFields and InitConfig both
            // read pointParam, so it must be set before they run.
            base.Initialize();
        }

        /// <summary>
        /// Detaches the paging handlers that InitViews attached to previous and next. The handlers
        /// on the update, cancel and field rows are not removed here.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (previous != null)
            {
                previous.Click -= previous_Click;
            }
            if (next != null)
            {
                next.Click -= next_Click;
            }
        }

        /// <summary>
        /// Dismisses the loading dialog so it is not left attached to a finishing activity.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        /// <summary>
        /// Returns to the caller with the ids of every point saved in this session. A caller can
        /// then refresh just those entries.
        /// </summary>
        public override void Close()
        {
            // The intent targets pointParam.typeActivity and is only used as a carrier for the
            // result extras passed to SetResult.
            var intent = new Intent(this, pointParam.typeActivity);
            // updateIdList is serialized as JSON under NavBackKey. If the same point was saved
            // twice, its id appears twice.
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(updateIdList));
            SetResult(Result.Ok, intent);
            base.Close();
        }
        #endregion

        #region 控件初始化
        #region 定义变量
        /// <summary>
        /// Table sections of the layout. Only layoutGnss and layoutOptical have their visibility
        /// switched, in FindViews, according to the instrument type.
        /// </summary>
        private TableLayout layoutName; // 名称

        private TableLayout layoutPhoto; // 照片

        private TableLayout layoutGeneral; // 常规
        
        private TableLayout layoutGnss; // GNSS

        private TableLayout layoutOptical; // 全站仪

        private TableLayout layoutStakeout; // 随机放样
        
        /// <summary>
        /// Display controls for one point. The Distance, Angle and Decimal variants are set through
        /// DistanceText, AngleText and DecimalText rather than Text.
        /// </summary>
        private TextView pointName;
        private TextView pointCode;
        private TextView pointType;
        private TextView ctrlPoint;
        private TextView datasetId;
        private DistanceTextView north;
        private DistanceTextView east;
        private DistanceTextView elevation;
        private AngleTextView latitude;
        private AngleTextView longitude;
        private DistanceTextView height;
        private AngleTextView latitudeRTX;
        private AngleTextView longitudeRTX;
        private DistanceTextView heightRTX;
        private TextView referenceFrame;
        private TextView referenceSystemEpoch;
        private TextView referenceSystemTectonicPlate;
        private TextView rtxPositionType;
        private DistanceTextView hPrecision;
        private DistanceTextView vPrecision;
        private DecimalTextView pdop;
        private TextView solutionType;
        private DistanceTextView antennaHeight;

        private TextView photoFileName;
        private ImageButton photoButton;

        private DistanceTextView offsetNorth;
        private DistanceTextView offsetEast;
        private DistanceTextView offsetUp;

        private AngleTextView ha;
        private AngleTextView va;
        private DistanceTextView sd;
        private AngleTextView haPrecision;
        private AngleTextView vaPrecision;
        private DistanceTextView sdPrecision;
        private TextView stationName;
        private DistanceTextView northStation;
        private DistanceTextView eastStation;
        private DistanceTextView elevationStation;
        private TextView dateTime;
        /// <summary>
        /// update and cancel are visible only in edit mode. Every field click handler checks
        /// update's visibility to decide whether editing is active.
        /// </summary>
        private Button update;
        private Button cancel;
        private Button previous;
        private Button next;

        /// <summary>
        /// Navigation parameter carrying the job, filter flag, source type, solution type, starting
        /// index and caller activity type.
        /// </summary>
        private PointParam pointParam; // 传递参数
        /// <summary>
        /// Position of the shown point within the job's whole filtered list. It changes by exactly
        /// one per successful previous or next step.
        /// </summary>
        private int currIndex; // 当前显示点位置索引
        /// <summary>
        /// Job index of the first point fetched. It is used once, to map currIndex to cache index 0
        /// after the first load.
        /// </summary>
        private int initIndex; // 初始点位置索引
        /// <summary>
        /// Count of points currently held in Points, not the job's total. It grows by each fetched
        /// page's size.
        /// </summary>
        private int totalCount; // 数据点总数
        /// <summary>
        /// Index into Points of the shown point. It starts at 0, and the previous and next handlers
        /// adjust it before checking whether a fetch is needed.
        /// </summary>
        private int cursor; // 缓存索引
        private ProgressDialogView progress; // 加载进度条
        /// <summary>
        /// Coordinate system of the job, used by UpdateNEE and UpdateLLH for conversions.
        /// </summary>
        private ICrs crs; // 坐标系统
        /// <summary>
        /// Name, code and pole height text as last shown by ShowPointInfo. cancel_Click restores
        /// these to undo dialog edits.
        /// </summary>
        private string originPointName = null; // 原始名称
        private string originPointCode = null; // 原始编码
        /// <summary>
        /// Holds the formatted text of the pole height field, so it can be put back into
        /// antennaHeight.DistanceText unchanged.
        /// </summary>
        private string originAntennaHeight = null; // 原始测杆高
        /// <summary>
        /// Set through ref by GetCrs in InitConfig. When true, grid and geodetic coordinates are
        /// both shown and edited, and each form is recomputed from the other.
        /// </summary>
        private bool isGridCoor; // 是否依赖平面
        /// <summary>
        /// Read once in FindViews. It selects the total station (optical) branch or the GNSS branch
        /// everywhere else.
        /// </summary>
        private PositionInstrumentType instrumentType;
        #endregion

        #region 初始化
        /// <summary>
        /// Looks up all controls, hides rows that are never shown, reorders north and east rows,
        /// and picks the GNSS or optical section.
        /// </summary>
        protected override void FindViews()
        {
            layoutName = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutName);
            layoutPhoto = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutPhoto);
            layoutGeneral = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutGeneral);
            layoutGnss = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutGnss);
            layoutOptical = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutOptical);
            layoutStakeout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutStakeout);

            pointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointName);
            photoFileName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.photoFileName);
            photoButton = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.photoButton);
            pointCode = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointCode);
            pointType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointType);
            ctrlPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.ctrlPoint);
            // The dataset id row is hidden right after lookup. Its text is still filled in by
            // ShowPointInfo.
            datasetId = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.datasetId);
            ((View)datasetId.Parent).Visibility = ViewStates.Gone;
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.north);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.east);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevation);
            // The photo button is hidden until Edit shows it. Removing the handler before adding
            // it ensures only one subscription exists if FindViews runs more than once.
            photoButton.Visibility = ViewStates.Gone;
            photoButton.Click -= PhotoButton_Click;
            photoButton.Click += PhotoButton_Click;
            // SwapNorthEast receives the table and the north and east rows. It is applied to the
            // point, station and offset pairs alike, so all three keep the same row order.
            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);
            latitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.latitude);
            longitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.longitude);
            height = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.height);
            latitudeRTX = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.latitudeRTX);
            longitudeRTX = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.longitudeRTX);
            heightRTX = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.heightRTX);
            referenceFrame = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.referenceFrame);
            referenceSystemEpoch = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.referenceSystemEpoch);
            // The tectonic plate row is hidden here and again in both RTX branches of
            // ShowPointInfo, so it is never shown.
            referenceSystemTectonicPlate = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.referenceSystemTectonicPlate);
            ((View)referenceSystemTectonicPlate.Parent).Visibility = ViewStates.Gone;
            rtxPositionType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.rtxPositionType);
            hPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.hPrecision);
            vPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.vPrecision);
            pdop = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.pdop);
            solutionType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.solutionType);
            antennaHeight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.antennaHeight);

            ha = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.ha);
            va = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.va);
            sd = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.sd);
            // The three optical precision rows are hidden once here. ShowPointInfo still writes
            // their values.
            haPrecision = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.haPrecision);
            ((View)haPrecision.Parent).Visibility = ViewStates.Gone;
            vaPrecision = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.vaPrecision);
            ((View)vaPrecision.Parent).Visibility = ViewStates.Gone;
            sdPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.sdPrecision);
            ((View)sdPrecision.Parent).Visibility = ViewStates.Gone;
            stationName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stationName);
            northStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northStation);
            eastStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastStation);
            elevationStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationStation);
            AtomViewMethods.SwapNorthEast((ViewGroup)northStation.Parent.Parent, (View)northStation.Parent,
                (View)eastStation.Parent);
            offsetNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.offsetNorth);
            offsetEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.offsetEast);
            offsetUp = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.offsetUp);
            AtomViewMethods.SwapNorthEast((ViewGroup)offsetNorth.Parent.Parent, (View)offsetNorth.Parent,
                (View)offsetEast.Parent);
            dateTime = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.dateTime);

            update = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.update);
            cancel = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.cancel);
            // Edit mode starts off, so the update and cancel buttons begin hidden. QuitEditMode
            // returns them to this state.
            update.Visibility = ViewStates.Gone;
            cancel.Visibility = ViewStates.Gone;
            previous = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.previous);
            next = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.next);
            // Total station jobs show the optical section; any other instrument type shows the
            // GNSS section.
            instrumentType = PlateauService.utilService.GetInstrumentType();
            if (instrumentType == PositionInstrumentType.TotalStatation)
            {
                layoutGnss.Visibility = ViewStates.Gone;
                layoutOptical.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutGnss.Visibility = ViewStates.Visible;
                layoutOptical.Visibility = ViewStates.Gone;
            }
            // The photo preview is looked up last. Its field is public and declared next to
            // ShowPointInfo, which decodes the image into it.
            ptPhotoImage = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.ptPhotoImage);
        }

        /// <summary>
        /// Both indices start at the requested point. The first page is fetched from initIndex, so
        /// cache index = currIndex − initIndex while only that page is held.
        /// </summary>
        protected override void InitFields()
        {
            // 设置参数
            initIndex = pointParam.index;
            currIndex = pointParam.index;
            // The loading dialog is created once and reused for every fetch in this activity.
            progress = new ProgressDialogView(this, Resource.String.Loading, true);
        }

        /// <summary>
        /// Resolves the coordinate system, then asynchronously fetches up to 200 points starting at
        /// the requested index and shows the first of them.
        /// </summary>
        protected override void InitConfig()
        {
            // Only exceptions thrown while starting the fetch reach the catch below. Errors inside
            // the task are not rethrown, and in that case the continuation leaves the screen
            // empty.
            try
            {
                // 初始化
                crs = AtomMiscMethods.GetCrs(pointParam.jobPoco, ref isGridCoor);
                // 第一个
                PlateauService.dataService.ListPointsOfJobAsync(pointParam.jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, pointParam.flag, pointParam.sourceType, currIndex, 200, pointParam.solutionType).ContinueWith(x =>
                {
                    // The continuation runs on the UI thread via
                    // FromCurrentSynchronizationContext, which lets it touch views and dismiss the
                    // dialog directly.
                    progress.Dismiss();
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null && x.Result.Count > 0)
                        {
                            // totalCount tracks cached points. After this first load it equals the
                            // page size, for example 200, or fewer near the end of the job.
                            totalCount += x.Result.Count;
                            Points.AddRange(x.Result);
                            // currIndex equals initIndex here, so this always shows Points[0].
                            // cursor stays 0, matching it.
                            ShowPointInfo(Points[currIndex - initIndex]);
                        }
                        // Index 0 is the first point of the job, so there is nothing before it to
                        // page back to.
                        if (currIndex - 1 < 0)
                        {
                            previous.Enabled = false;
                        }
                        // A single-point page means nothing follows the starting point. With a
                        // larger page, next stays enabled and later checks are left to next_Click.
                        if (totalCount == 1)
                        {
                            next.Enabled = false; // 数据点全部显示完
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // Show runs after the continuation is scheduled. The fetch is asynchronous, so the
                // dialog normally appears before the continuation dismisses it.
                progress.Show();
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Preview of the point's photo, filled and cleared at the end of ShowPointInfo.
        /// </summary>
        public ImageView ptPhotoImage;

        /// <summary>
        /// 显示数据信息
        /// </summary>
        /// <param name="point">数据点</param>
        private void ShowPointInfo(PointPoco point)
        {
            // A point without a name is skipped entirely. The previous point's values stay on
            // screen and the origin fields are not refreshed.
            if (string.IsNullOrWhiteSpace(point.Name))
            {
                return;
            }
            pointName.Text = point.Name;
            // The origin values are captured every time a point is shown. cancel_Click therefore
            // restores to the last displayed state, not to the state when edit mode began.
            originPointName = point.Name;
            pointCode.Text = point.Code;
            originPointCode = point.Code;
            pointType.Text = AtomTypeParseMethods.GetPointType(point, Resources);
            ctrlPoint.Text = AtomValidateMethods.IsCtrlPoint(point, Resources);
            datasetId.Text = point.DataSetId.ToString(CultureInfo.InvariantCulture);
            // Angle-only points have no coordinates, so all six coordinate fields are blanked
            // whatever the coordinate type.
            if (AtomValidateMethods.IsAngleOnlyPoint(point, Resources)) // 单观测角点
            {
                north.DistanceText = string.Empty;
                east.DistanceText = string.Empty;
                elevation.DistanceText = string.Empty;
                latitude.AngleText = string.Empty;
                longitude.AngleText = string.Empty;
                height.DistanceText = string.Empty;
            }
            else
            {
                // The stored coordinate type decides which form is always shown. The other form is
                // shown only when isGridCoor says the job has a grid. A point of any other
                // coordinate type leaves these fields as they were.
                if (point.CoordinateType == CoordinateType.Grid)
                {
                    north.DistanceText = point.North.ToString(CultureInfo.InvariantCulture);
                    east.DistanceText = point.East.ToString(CultureInfo.InvariantCulture);
                    elevation.DistanceText = point.Elevation.ToString(CultureInfo.InvariantCulture);
                    // With a grid system, latitude, longitude and height are shown alongside grid
                    // values. Without one they are blanked, since no conversion exists.
                    if (isGridCoor)
                    {
                        latitude.AngleText = point.Latitude.ToString(CultureInfo.InvariantCulture);
                        longitude.AngleText = point.Longitude.ToString(CultureInfo.InvariantCulture);
                        height.DistanceText = point.Height.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        latitude.AngleText = string.Empty;
                        longitude.AngleText = string.Empty;
                        height.DistanceText = string.Empty;
                    }
                }
                else if (point.CoordinateType == CoordinateType.Geodetic ||
                         point.CoordinateType == CoordinateType.LatLongEllipsoid)
                {
                    latitude.AngleText = point.Latitude.ToString(CultureInfo.InvariantCulture);
                    longitude.AngleText = point.Longitude.ToString(CultureInfo.InvariantCulture);
                    height.DistanceText = point.Height.ToString(CultureInfo.InvariantCulture);
                    if (isGridCoor)
                    {
                        north.DistanceText = point.North.ToString(CultureInfo.InvariantCulture);
                        east.DistanceText = point.East.ToString(CultureInfo.InvariantCulture);
                        elevation.DistanceText = point.Elevation.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        north.DistanceText = string.Empty;
                        east.DistanceText = string.Empty;
                        elevation.DistanceText = string.Empty;
                    }
                }
            }
            // The optical branch shows angles, distances and station data. The GNSS branch shows
            // RTX, precision, solution and pole height data.
            if (instrumentType == PositionInstrumentType.TotalStatation) // 全站仪
            {
                // Without a job coordinate system, the latitude, longitude and height rows are
                // hidden. Nothing in this method shows them again for later points.
                if (!AtomValidateMethods.IsCoordSysExist(pointParam.jobPoco.CoordSys))
                {
                    ((View)latitude.Parent).Visibility = ViewStates.Gone;
                    ((View)longitude.Parent).Visibility = ViewStates.Gone;
                    ((View)height.Parent).Visibility = ViewStates.Gone;
                }
                
                // Optical values are written without NaN checks, so whatever the point stores,
                // including NaN, is formatted as-is.
                ha.AngleText = point.HA.ToString(CultureInfo.InvariantCulture);
                va.AngleText = point.VA.ToString(CultureInfo.InvariantCulture);
                sd.DistanceText = point.SD.ToString(CultureInfo.InvariantCulture);
                haPrecision.AngleText = point.HAPrecision.ToString(CultureInfo.InvariantCulture);
                vaPrecision.AngleText = point.VAPrecision.ToString(CultureInfo.InvariantCulture);
                sdPrecision.DistanceText = point.SDPrecision.ToString(CultureInfo.InvariantCulture);
                stationName.Text = point.StationName;
                northStation.DistanceText = point.StationNorth.ToString(CultureInfo.InvariantCulture);
                eastStation.DistanceText = point.StationEast.ToString(CultureInfo.InvariantCulture);
                elevationStation.DistanceText = point.StationElevation.ToString(CultureInfo.InvariantCulture);
            }
            else // GNSS
            {
                // 判断是否支持RTX
                if (point.ReferenceSystemReferenceFrame.IsRawRtx())
                {
                    ((View)latitudeRTX.Parent).Visibility = ViewStates.Visible;
                    ((View)longitudeRTX.Parent).Visibility = ViewStates.Visible;
                    ((View)heightRTX.Parent).Visibility = ViewStates.Visible;
                    ((View)referenceFrame.Parent).Visibility = ViewStates.Visible;
                    ((View)referenceSystemEpoch.Parent).Visibility = ViewStates.Visible;
                    ((View)referenceSystemTectonicPlate.Parent).Visibility = ViewStates.Gone;
                    ((View)rtxPositionType.Parent).Visibility = ViewStates.Visible;

                    // RTX coordinates and reference-system rows are shown only when the reference
                    // frame text is recognised by IsRawRtx; otherwise all those rows are hidden.
                    latitudeRTX.AngleText = point.LatitudeRTX.ToString(CultureInfo.InvariantCulture);
                    longitudeRTX.AngleText = point.LongitudeRTX.ToString(CultureInfo.InvariantCulture);
                    heightRTX.DistanceText = point.HeightRTX.ToString(CultureInfo.InvariantCulture);
                    // The comparison is case-insensitive. An ITRF2014 frame is shown under the
                    // ITRF2014Ext name, and any other frame text is shown unchanged.
                    if (point.ReferenceSystemReferenceFrame.ToUpperInvariant() ==
                       ReferenceFrameRtx.ITRF2014.ToString().ToUpperInvariant())
                    {
                        referenceFrame.Text = ReferenceFrameRtx.ITRF2014Ext.ToString();
                    }
                    else
                    {
                        referenceFrame.Text = point.ReferenceSystemReferenceFrame;
                    }
                    // The epoch is formatted with three decimals, for example 2020.5 becomes
                    // "2020.500", using the current culture.
                    referenceSystemEpoch.Text = point.ReferenceSystemEpoch.ToString("0.000");
                    referenceSystemTectonicPlate.Text = point.ReferenceSystemTectonicPlate;
                    rtxPositionType.Text = point.RtxPositionType;
                }
                else
                {
                    ((View)latitudeRTX.Parent).Visibility = ViewStates.Gone;
                    ((View)longitudeRTX.Parent).Visibility = ViewStates.Gone;
                    ((View)heightRTX.Parent).Visibility = ViewStates.Gone;
                    ((View)referenceFrame.Parent).Visibility = ViewStates.Gone;
                    ((View)referenceSystemEpoch.Parent).Visibility = ViewStates.Gone;
                    ((View)referenceSystemTectonicPlate.Parent).Visibility = ViewStates.Gone;
                    ((View)rtxPositionType.Parent).Visibility = ViewStates.Gone;
                }
                // NaN or an exact zero means there is no precision value, so the field is left
                // blank rather than showing 0.
                if (double.IsNaN(point.HPrecision) || Math.Abs(point.HPrecision) < double.Epsilon)
                {
                    hPrecision.DistanceText = string.Empty;
                }
                else
                {
                    hPrecision.DistanceText = point.HPrecision.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.VPrecision) || Math.Abs(point.VPrecision) < double.Epsilon)
                {
                    vPrecision.DistanceText = string.Empty;
                }
                else
                {
                    vPrecision.DistanceText = point.VPrecision.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.PDOP) || Math.Abs(point.PDOP) < double.Epsilon)
                {
                    pdop.DecimalText = string.Empty;
                }
                else
                {
                    // PDOP is shown with one decimal, for example 1.86 becomes "1.9". The same
                    // NaN-or-zero rule blanks it.
                    pdop.DecimalText = point.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                }
                solutionType.Text = AtomTypeParseMethods.GetSolutionType(Resources, point.SolutionType);
                // Only NaN blanks the pole height. Zero is a valid height and is shown.
                if (double.IsNaN(point.AntennaHeight))
                {
                    antennaHeight.DistanceText = string.Empty;
                }
                else
                {
                    antennaHeight.DistanceText = point.AntennaHeight.ToString(CultureInfo.InvariantCulture);
                }
                // This takes the text after the control has applied it, so cancel_Click can
                // restore it exactly.
                originAntennaHeight = antennaHeight.DistanceText;

                // The photo file name is shown only in the GNSS branch. The preview below is
                // loaded for both instrument types.
                photoFileName.Text = point.Photo;
            }
            // Stakeout points are recognised by comparing the displayed type text with the
            // localized stakeout string. A change to that resource or to GetPointType's output
            // changes this test.
            if (pointType.Text == Resources.GetString(Resource.String.Stakeout)) // 随机放样
            {
                ((View)offsetNorth.Parent).Visibility = ViewStates.Visible;
                ((View)offsetEast.Parent).Visibility = ViewStates.Visible;
                ((View)offsetUp.Parent).Visibility = ViewStates.Visible;
                // Each offset is blanked when NaN. The three rows are shown only for stakeout
                // points and hidden otherwise.
                if (double.IsNaN(point.OffsetNorth))
                {
                    offsetNorth.DistanceText = string.Empty;
                }
                else
                {
                    offsetNorth.DistanceText = point.OffsetNorth.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.OffsetEast))
                {
                    offsetEast.DistanceText = string.Empty;
                }
                else
                {
                    offsetEast.DistanceText = point.OffsetEast.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.OffsetUp))
                {
                    offsetUp.DistanceText = string.Empty;
                }
                else
                {
                    offsetUp.DistanceText = point.OffsetUp.ToString(CultureInfo.InvariantCulture);

                }
            }
            else
            {
                ((View)offsetNorth.Parent).Visibility = ViewStates.Gone;
                ((View)offsetEast.Parent).Visibility = ViewStates.Gone;
                ((View)offsetUp.Parent).Visibility = ViewStates.Gone;
            }
            // A zero-tick timestamp means none was recorded, and the field is left blank.
            if (point.TimeStampStart.Ticks > 0)
            {
                // The stored time is converted to local time and printed in the invariant
                // culture's date format.
                dateTime.Text = point.TimeStampStart.ToLocalTime().ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                dateTime.Text = string.Empty;
            }
            #region
            // The previous point's image is cleared first. If this point has no photo file, or
            // decoding fails, the preview stays empty.
            ptPhotoImage.SetImageDrawable(null);
            // Photos are looked up by the point's Photo value inside the pictures directory under
            // external storage.
            DirectoryInfo photoDir = new DirectoryInfo(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, PlateauService.utilService.PicturesDirPath));
            if (photoDir != null && photoDir.Exists)
            {
                string photoPath = (photoDir + "/" + point.Photo);
                if (System.IO.File.Exists(photoPath))
                {
                    try
                    {
                        // The target size is a quarter of the screen. For example, a 1080×1920
                        // screen gives reqWidth 270 and reqHeight 480.
                        int reqHeight = (Resources.DisplayMetrics.HeightPixels) / 4;
                        int reqWidth = (Resources.DisplayMetrics.WidthPixels) / 4;
                        // The first decode only reads the image dimensions into OutWidth and
                        // OutHeight, so no full bitmap is allocated yet.
                        var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                        using (BitmapFactory.DecodeFile(photoPath, options)) { }

                        float outHeight = options.OutHeight;
                        float outWidth = options.OutWidth;
                        // The sample size starts at 2, so even an image smaller than the target is
                        // decoded at half size.
                        int scaleFactor = 2;
                        // The factor keeps doubling while both halved dimensions divided by it
                        // still reach the target. For example, with a 4000×3000 photo and a
                        // 270×480 target, halfWidth is 2000 and halfHeight is 1500. At factor 2,
                        // 750 ≥ 480 and 1000 ≥ 270, so the factor becomes 4. At 4, 375 < 480, so
                        // the loop stops and InSampleSize is 4, giving 1000×750.
                        if (outHeight > reqHeight || outWidth > reqWidth)
                        {
                            int halfHeight = (int)(outHeight / 2);
                            int halfWidth = (int)(outWidth / 2);
                            while ((halfHeight / scaleFactor >= reqHeight
                                && (halfWidth / scaleFactor >= reqWidth)))
                            {
                                scaleFactor *= 2;
                            }
                        }
                        // InJustDecodeBounds is switched off so the second decode produces pixels
                        // at the chosen sample size.
                        options.InSampleSize = scaleFactor;
                        options.InJustDecodeBounds = false;

                        // The file is decoded from a stream using the same options. Any failure in
                        // sizing or decoding is logged and leaves the preview empty.
                        using (var fileStream = new FileStream(photoPath, FileMode.Open))
                        {
                            using (var OutBitMap = BitmapFactory.DecodeStream(fileStream, null, options))
                            {
                                if (OutBitMap != null)
                                {
                                    try
                                    {
                                        ptPhotoImage.SetImageBitmap(OutBitMap);
                                    }
                                    catch
                                    {
                                        // A failure to set the bitmap is swallowed, and a
                                        // collection is requested before moving on.
                                        GC.Collect();
                                    }
                                }
                            }
                            fileStream.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger().Error(ex.ToString());
                    }
                }
            }
            #endregion
        }

        private void PhotoButton_Click(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Attaches the paging, update and cancel handlers, plus click handlers on the rows of each
        /// editable field. Those handlers do nothing unless edit mode is on.
        /// </summary>
        protected override void InitViews()
        {
            // 上一个
            previous.Click += previous_Click;
            // 下一个
            next.Click += next_Click;
            update.Click += update_Click;
            cancel.Click += cancel_Click;
            ((View)pointName.Parent).Click += pointName_Click;
            ((View)pointCode.Parent).Click += pointCode_Click;
            ((View)antennaHeight.Parent).Click += antennaHeight_Click;
            ((View)longitude.Parent).Click += longitude_Click;
            ((View)latitude.Parent).Click += latitude_Click;
            ((View)height.Parent).Click += height_Click;
            ((View)north.Parent).Click += north_Click;
            ((View)east.Parent).Click += east_Click;
            ((View)elevation.Parent).Click += elevation_Click;
        }
        #endregion

        #region 事件
        /// <summary>
        /// Steps back one point. Within the cache this only moves cursor; at the front of the cache
        /// it fetches the preceding page and inserts it before the cached points.
        /// </summary>
        private void previous_Click(object sender, EventArgs e)
        {
            try
            {
                // cursor is decremented first. A value of −1 means the shown point was the first
                // cached one, so the preceding points must be fetched.
                cursor--;
                if (cursor < 0)
                {
                    // Near the start of the job, fewer than 200 points precede currIndex, so all
                    // of them are fetched from index 0.
                    if (currIndex - 200 < 0)
                    {
                        // Fetching count currIndex from index 0 returns exactly the points before
                        // the shown one. For example, with currIndex 50, indices 0–49 are fetched.
                        PlateauService.dataService.ListPointsOfJobAsync(pointParam.jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, pointParam.flag, pointParam.sourceType, 0, currIndex, pointParam.solutionType).ContinueWith(x =>
                        {
                            progress.Dismiss();
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result != null && x.Result.Count > 0)
                                {
                                    totalCount += x.Result.Count;
                                    Points.InsertRange(0, x.Result);
                                    // After insertion, the point at job index currIndex − 1 sits
                                    // at cache index currIndex − 1. For example, currIndex 50
                                    // gives cursor 49, and currIndex then becomes 49.
                                    cursor = currIndex - 1;
                                    ShowPointInfo(Points[cursor]);
                                    currIndex--;
                                    next.Enabled = true;
                                    if (currIndex <= 0)
                                    {
                                        previous.Enabled = false;
                                    }
                                }
                                else
                                {
                                    // When nothing comes back, cursor is restored to the shown
                                    // point and backwards paging is disabled.
                                    cursor++;
                                    previous.Enabled = false;
                                }
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                        progress.Show();
                    }
                    else
                    {
                        // Otherwise the 200 points ending just before the shown one are fetched.
                        // For example, with currIndex 500, indices 300–499 are fetched.
                        PlateauService.dataService.ListPointsOfJobAsync(pointParam.jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, pointParam.flag, pointParam.sourceType, currIndex - 200, 200, pointParam.solutionType).ContinueWith(x =>
                        {
                            progress.Dismiss();
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result != null && x.Result.Count > 0)
                                {
                                    totalCount += x.Result.Count;
                                    Points.InsertRange(0, x.Result);
                                    // The inserted page's last item is the point just before the
                                    // old front of the cache. cursor = Count − 1 selects it; for
                                    // example, 200 items give cursor 199, which is job index 499.
                                    cursor = x.Result.Count - 1;
                                    ShowPointInfo(Points[cursor]);
                                    currIndex--;
                                    next.Enabled = true;
                                    if (currIndex <= 0)
                                    {
                                        previous.Enabled = false;
                                    }
                                }
                                else
                                {
                                    cursor++;
                                    previous.Enabled = false;
                                }
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                        progress.Show();
                    }
                }
                else
                {
                    // The previous point is already cached, so it is shown at once and currIndex
                    // follows cursor down by one.
                    ShowPointInfo(Points[cursor]);
                    currIndex--;
                    next.Enabled = true;
                    if (currIndex <= 0)
                    {
                        previous.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
                // After an exception both paging buttons are re-enabled, so the user can try
                // again.
                previous.Enabled = true;
                next.Enabled = true;
            }
        }

        /// <summary>
        /// Steps forward one point. Within the cache it shows the next cached point; past the end
        /// it fetches the following page and appends it.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            try
            {
                // cursor is incremented first. If it reaches totalCount, the shown point was the
                // last cached one.
                cursor++;
                if (cursor < totalCount)
                {
                    ShowPointInfo(Points[cursor]);
                    currIndex++;
                    previous.Enabled = true;
                    // When the last cached point is shown, a one-point probe checks whether the
                    // job has anything after it, to enable or disable next.
                    if (cursor == totalCount - 1)
                    {
                        JudgeNextNoPoint(currIndex);
                    }
                }
                else
                {
                    // Past the end of the cache, the next batch is fetched from the offset after
                    // currIndex, so its first item is the point following the one shown.
                    PlateauService.dataService.ListPointsOfJobAsync(pointParam.jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, pointParam.flag, pointParam.sourceType, currIndex + 1, 200, pointParam.solutionType).ContinueWith(x =>
                    {
                        progress.Dismiss();
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                        {
                            if (x.Result != null && x.Result.Count > 0)
                            {
                                // Appending keeps cache order. cursor, which equals the old
                                // totalCount, now indexes the first point of the new page.
                                totalCount += x.Result.Count;
                                Points.AddRange(x.Result);
                                ShowPointInfo(Points[cursor]);
                                currIndex++;
                                previous.Enabled = true;
                                if (cursor >= totalCount)
                                {
                                    next.Enabled = false;
                                }
                            }
                            else
                            {
                                // When nothing comes back, cursor is moved back to the shown point
                                // and next is disabled.
                                cursor--;
                                next.Enabled = false;
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    progress.Show();
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                previous.Enabled = true;
                next.Enabled = true;
            }
        }

        /// <summary>
        /// Probes for a point after judgeIndex and sets next's enabled state from the result,
        /// showing the loading dialog during the request.
        /// </summary>
        private void JudgeNextNoPoint(int judgeIndex)
        {
            // The pre-increment makes the probe start at judgeIndex + 1 with a count of 1. For
            // example, judgeIndex 199 probes index 200.
            PlateauService.dataService.ListPointsOfJobAsync(pointParam.jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, pointParam.flag, pointParam.sourceType, ++judgeIndex, 1, pointParam.solutionType).ContinueWith(x =>
            {
                progress.Dismiss();
                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                {
                    if (x.Result != null && x.Result.Count > 0)
                    {
                        // Any returned point means another exists after the shown one. An empty
                        // result means the shown point is the last.
                        next.Enabled = true;
                    }
                    else
                    {
                        next.Enabled = false;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            progress.Show();
        }

        /// <summary>
        /// Restores name, code and pole height, then redisplays the cached point so coordinate
        /// edits are discarded from the screen.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            // If the cached point's name is blank, ShowPointInfo returns early, and these restored
            // values are what remain on screen.
            pointName.Text = originPointName;
            pointCode.Text = originPointCode;
            antennaHeight.DistanceText = originAntennaHeight;
            // The bounds check guards against a cursor left outside the cache.
            if (cursor >= 0 && cursor < Points.Count)
            {
                ShowPointInfo(Points[cursor]);
            }
            QuitEditMode();
        }

        /// <summary>
        /// Validates the name, copies the edited text into the cached point according to its source
        /// and coordinate type, saves it through the geo feature, and leaves edit mode on success.
        /// </summary>
        private void update_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank name shows a popup and aborts, so a point is never saved without a name.
                if (this.IsInputEmptyOrOnlySpacePopup(pointName.Text, Resource.String.PointName))
                {
                    return;
                }
                // The cached point is changed before saving. If saving fails, the cache still
                // holds the edited values, while the stored feature does not.
                Points[cursor].Name = pointName.Text;
                Points[cursor].Code = pointCode.Text;
                if (instrumentType != PositionInstrumentType.TotalStatation &&
                    !string.IsNullOrWhiteSpace(antennaHeight.DistanceText))
                {
                    // Pole height is written only for GNSS jobs, and only when the field is not
                    // blank.
                    Points[cursor].AntennaHeight = antennaHeight.DistanceText.DoubleParse();
                }
                // Survey points take every edited coordinate. Only the Grid and Geodetic types are
                // handled here; LatLongEllipsoid points keep their coordinates.
                if (Points[cursor].SourceType == FeatureSourceType.GpsSurvey)
                {
                    if (Points[cursor].CoordinateType == CoordinateType.Grid)
                    {
                        Points[cursor].North = north.DistanceText.DoubleParse();
                        Points[cursor].East = east.DistanceText.DoubleParse();
                        Points[cursor].Elevation = elevation.DistanceText.DoubleParse();
                        if (isGridCoor)
                        {
                            Points[cursor].Latitude = latitude.AngleText.DoubleParse();
                            Points[cursor].Longitude = longitude.AngleText.DoubleParse();
                            Points[cursor].Height = height.DistanceText.DoubleParse();
                        }
                    }
                    else if (Points[cursor].CoordinateType == CoordinateType.Geodetic)
                    {
                        Points[cursor].Latitude = latitude.AngleText.DoubleParse();
                        Points[cursor].Longitude = longitude.AngleText.DoubleParse();
                        Points[cursor].Height = height.DistanceText.DoubleParse();
                        if (isGridCoor)
                        {
                            Points[cursor].North = north.DistanceText.DoubleParse();
                            Points[cursor].East = east.DistanceText.DoubleParse();
                            Points[cursor].Elevation = elevation.DistanceText.DoubleParse();
                        }
                    }
                }
                else if (Points[cursor].SourceType == FeatureSourceType.GpsStakeout ||
                    Points[cursor].SourceType == FeatureSourceType.GuidedGpsSurvey)
                {
                    // Stakeout and guided points take only the heights that antennaHeight_Click
                    // adjusted. Elevation is taken only when a grid exists.
                    if (isGridCoor) //修改依赖平面
                    {
                        Points[cursor].Elevation = elevation.DistanceText.DoubleParse();
                    }
                    Points[cursor].Height = height.DistanceText.DoubleParse();
                    if (Points[cursor].ReferenceSystemReferenceFrame.IsRawRtx())
                    {
                        Points[cursor].HeightRTX = heightRTX.DistanceText.DoubleParse();
                    }
                }

                // The stored feature is loaded by id, updated from the cached point, and then
                // written. A failure at either step shows the same alert and stays in edit mode.
                var geoFeature = PlateauService.dataService.GetGeoFeature(Points[cursor].Id);
                if (!PlateauService.dataService.SetGeoFeature(geoFeature, Points[cursor]))
                {
                    this.AlertOK(Resource.String.UpdateFailed);
                    return;
                }
                if (!PlateauService.dataService.UpdateGeoFeature(geoFeature).IsSuccess())
                {
                    this.AlertOK(Resource.String.UpdateFailed);
                    return;
                }
                // Only successfully saved ids are recorded for Close to return.
                updateIdList.Add(Points[cursor].Id);
                QuitEditMode();
            }
            catch (Exception ex)
            {
                this.AlertOK(Resource.String.UpdateFailed);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// 退出修改模式
        /// </summary>
        private void QuitEditMode()
        {
            // Undoes everything Edit changed: the back action, buttons and paging visibility, and
            // the red text, which returns to black.
            actionViewList[0].Visibility = ViewStates.Visible;
            update.Visibility = ViewStates.Gone;
            photoButton.Visibility = ViewStates.Gone;
            cancel.Visibility = ViewStates.Gone;
            previous.Visibility = ViewStates.Visible;
            next.Visibility = ViewStates.Visible;
            pointName.SetTextColor(Color.Black);
            pointCode.SetTextColor(Color.Black);
            antennaHeight.SetTextColor(Color.Black);
            north.SetTextColor(Color.Black);
            east.SetTextColor(Color.Black);
            elevation.SetTextColor(Color.Black);
            latitude.SetTextColor(Color.Black);
            longitude.SetTextColor(Color.Black);
            height.SetTextColor(Color.Black);
        }

        /// <summary>
        /// 数据点名称监听修改
        /// </summary>
        private void pointName_Click(object sender, EventArgs e)
        {
            // Field dialogs only open in edit mode, which is recognised by the update button being
            // visible.
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            // A fresh single-line editor is inflated for each dialog. The dismiss callback hides
            // the keyboard and disposes it.
            var editText = (EditText)LayoutInflater.Inflate(Resource.Layout.view_singleline_edit_text, null);
            editText.Text = pointName.Text;
            // Confirming copies the text to the display only. Nothing reaches the point until
            // update_Click.
            this.AlertCustomView(Resource.String.PointName, editText, () =>
            {
                this.HideKeyboard(editText.WindowToken);
                pointName.Text = editText.Text;
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 数据点编码监听修改
        /// </summary>
        private void pointCode_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            var editText = (EditText)LayoutInflater.Inflate(Resource.Layout.view_singleline_edit_text, null);
            editText.Text = pointCode.Text;
            this.AlertCustomView(Resource.String.PointCode, editText, () =>
            {
                this.HideKeyboard(editText.WindowToken);
                pointCode.Text = editText.Text;
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 测杆高监听修改
        /// </summary>
        private void antennaHeight_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            var editText = (DistanceEditText)LayoutInflater.Inflate(Resource.Layout.view_distance_edit_text, null);
            // The dialog starts from the shown pole height text, which may already hold an unsaved
            // edit.
            editText.DistanceText = antennaHeight.DistanceText;
            this.AlertCustomView(Resource.String.AntennaHeight, editText, () =>
            {
                this.HideKeyboard(editText.WindowToken);
                antennaHeight.DistanceText = editText.DistanceText;
                if (!string.IsNullOrWhiteSpace(antennaHeight.DistanceText)) 
                {
                    // The change is measured against the stored pole height, not the previous
                    // on-screen value. Repeated edits therefore never add up: with stored 2.0,
                    // editing to 2.5 and then to 3.0 gives a delta of 1.0.
                    double deltaHeight = antennaHeight.DistanceText.DoubleParse() - Points[cursor].AntennaHeight; // 差值
                    if (Points[cursor].SourceType == FeatureSourceType.GpsStakeout ||
                        Points[cursor].SourceType == FeatureSourceType.GuidedGpsSurvey)
                    {
                        // A taller pole puts the ground lower, so height and elevation drop by the
                        // delta. For example, height 100.0 with a delta of 0.5 shows 99.5. This
                        // applies only to stakeout and guided points.
                        height.DistanceText = (Points[cursor].Height - deltaHeight).ToString(CultureInfo.InvariantCulture);
                        elevation.DistanceText = (Points[cursor].Elevation - deltaHeight).ToString(CultureInfo.InvariantCulture);
                        if (Points[cursor].ReferenceSystemReferenceFrame.IsRawRtx())
                        {
                            heightRTX.DistanceText = (Points[cursor].HeightRTX - deltaHeight).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 经度监听修改
        /// </summary>
        private void longitude_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            // Coordinate dialogs open only for GPS survey points. Other source types keep their
            // coordinates read-only even in edit mode.
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (AngleEditText)LayoutInflater.Inflate(Resource.Layout.view_angle_edit_text, null);
            editText.AngleText = longitude.AngleText;
            this.AlertCustomView(Resource.String.Longitude, editText, () =>
            {
                longitude.AngleText = editText.AngleText;
                // After a geodetic edit, the grid values are recomputed so both forms stay
                // consistent on screen.
                UpdateNEE();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 纬度监听修改
        /// </summary>
        private void latitude_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (AngleEditText)LayoutInflater.Inflate(Resource.Layout.view_angle_edit_text, null);
            editText.AngleText = latitude.AngleText;
            this.AlertCustomView(Resource.String.Latitude, editText, () =>
            {
                latitude.AngleText = editText.AngleText;
                UpdateNEE();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 高度监听修改
        /// </summary>
        private void height_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (DistanceEditText)LayoutInflater.Inflate(Resource.Layout.view_distance_edit_text, null);
            editText.DistanceText = height.DistanceText;
            this.AlertCustomView(Resource.String.ReofHeight, editText, () =>
            {
                height.DistanceText = editText.DistanceText;
                UpdateNEE();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 北坐标监听修改
        /// </summary>
        private void north_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (DistanceEditText)LayoutInflater.Inflate(Resource.Layout.view_distance_edit_text, null);
            editText.DistanceText = north.DistanceText;
            this.AlertCustomView(Resource.String.North, editText, () =>
            {
                north.DistanceText = editText.DistanceText;
                // After a grid edit, latitude, longitude and height are recomputed from north,
                // east and elevation.
                UpdateLLH();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 东坐标监听修改
        /// </summary>
        private void east_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (DistanceEditText)LayoutInflater.Inflate(Resource.Layout.view_distance_edit_text, null);
            editText.DistanceText = east.DistanceText;
            this.AlertCustomView(Resource.String.East, editText, () =>
            {
                east.DistanceText = editText.DistanceText;
                UpdateLLH();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }

        /// <summary>
        /// 高程监听修改
        /// </summary>
        private void elevation_Click(object sender, EventArgs e)
        {
            if (update.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (Points[cursor].SourceType != FeatureSourceType.GpsSurvey)
            {
                return;
            }
            var editText = (DistanceEditText)LayoutInflater.Inflate(Resource.Layout.view_distance_edit_text, null);
            editText.DistanceText = elevation.DistanceText;
            this.AlertCustomView(Resource.String.Elevation, editText, () =>
            {
                elevation.DistanceText = editText.DistanceText;
                UpdateLLH();
                return true;
            }, null, 0, (sc, ec) =>
            {
                this.HideKeyboard(editText.WindowToken);
                editText.DisposeView();
            });
        }
        #endregion

        #region 坐标转换
        /// <summary>
        /// Converts the shown latitude, longitude and height to north, east and elevation through
        /// the job's coordinate system. It does nothing without a grid.
        /// </summary>
        private void UpdateNEE()
        {
            if (isGridCoor)
            {
                // All three fields are parsed from the current display text, so a blank field
                // reaching DoubleParse affects the whole conversion.
                double[] xyz = PlateauService.coordSysService.Transform(crs,
                    new[] { latitude.AngleText.DoubleParse(), longitude.AngleText.DoubleParse(), height.DistanceText.DoubleParse() },
                    CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.WGS84_DEG_NEE);
                // The results are written with current-culture ToString. ShowPointInfo uses the
                // invariant culture.
                north.DistanceText = xyz[0].ToString();
                east.DistanceText = xyz[1].ToString();
                elevation.DistanceText = xyz[2].ToString();
            }
        }

        /// <summary>
        /// Converts the shown grid coordinates back to latitude, longitude and height, the inverse
        /// of UpdateNEE. It also does nothing without a grid.
        /// </summary>
        private void UpdateLLH()
        {
            if (isGridCoor)
            {
                // The array named nee receives the geodetic result: index 0 is latitude, 1 is
                // longitude, 2 is height.
                double[] nee = PlateauService.coordSysService.Transform(crs,
                    new[] { north.DistanceText.DoubleParse(), east.DistanceText.DoubleParse(), elevation.DistanceText.DoubleParse() },
                    CoordinateTypes.WGS84_DEG_NEE, CoordinateTypes.ReferenceGlobalLLH);
                latitude.AngleText = nee[0].ToString();
                longitude.AngleText = nee[1].ToString();
                height.DistanceText = nee[2].ToString();
            }
        }
        #endregion

        #region 添加编辑菜单
        /// <summary>
        /// 菜单处理
        /// </summary>
        private void Edit(object sender, EventArgs e)
        {
            // Enters edit mode. It hides the back action and paging, shows update, cancel and
            // photo, and turns the editable fields red.
            try
            {
                actionViewList[0].Visibility = ViewStates.Gone;//设置返回按钮消失
                update.Visibility = ViewStates.Visible;
                photoButton.Visibility = ViewStates.Visible;
                cancel.Visibility = ViewStates.Visible;
                previous.Visibility = ViewStates.Gone;
                next.Visibility = ViewStates.Gone;
                pointName.SetTextColor(Color.Red);
                pointCode.SetTextColor(Color.Red);
                // Pole height is editable only for GNSS jobs, matching the condition in
                // update_Click.
                if (instrumentType != PositionInstrumentType.TotalStatation)
                {
                    antennaHeight.SetTextColor(Color.Red);
                }
                // The source type is tested as flags, so any type containing the Survey bit gets
                // red coordinate fields. The coordinate dialogs themselves still require exactly
                // GpsSurvey.
                if ((Points[cursor].SourceType & FeatureSourceType.Survey) ==
                     FeatureSourceType.Survey) // 测量或GPS打点
                {
                    if (Points[cursor].CoordinateType == CoordinateType.Grid) // XYZ
                    {
                        north.SetTextColor(Color.Red);
                        east.SetTextColor(Color.Red);
                        elevation.SetTextColor(Color.Red);
                        if (isGridCoor)
                        {
                            latitude.SetTextColor(Color.Red);
                            longitude.SetTextColor(Color.Red);
                            height.SetTextColor(Color.Red);
                        }
                    }
                    else if (Points[cursor].CoordinateType == CoordinateType.Geodetic) // LLH
                    {
                        latitude.SetTextColor(Color.Red);
                        longitude.SetTextColor(Color.Red);
                        height.SetTextColor(Color.Red);
                        if (isGridCoor)
                        {
                            north.SetTextColor(Color.Red);
                            east.SetTextColor(Color.Red);
                            elevation.SetTextColor(Color.Red);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Ids of points saved during this session, in save order. Close serializes it for the
        /// caller.
        /// </summary>
        List<int> updateIdList = new List<int>();
    }
}
