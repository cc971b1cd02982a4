/*
 * A point-picking fragment that offers several ways to get a point: pick it from a list, pick it
 * on the map, define it by hand, measure it with the current instrument, or find the job point
 * nearest to a position. In horizontal mode the buttons sit inline in the layout; otherwise a
 * single drop-down button opens a popup that holds the same buttons. Most actions start another
 * activity with a request code. OnActivityResult then reads the JSON it returns and passes the
 * point (or its index) to the host through events. The host must set the configuration properties
 * before the view is built, because the buttons' visibility and handlers are fixed when they are
 * found or when the popup is first built.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;

using Brimeto.Ems.Bsi.Sensors;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Fragments
{
    internal class GetElementFragment : AtomBaseFragment
    {
        /// <summary>
        /// Action events push results to the host. The Func events (OnGetEditPoint,
        /// OnBeforeMeasureBase, OnGetNearestPointParameters) pull data from the host instead; with
        /// several handlers attached, C# returns only the last handler's value.
        /// </summary>
        public event Action<PointPoco> OnLoadPoint;
        public event Action<PointPoco> OnLoadStakeoutPoint;
        public event Action<int> OnLoadPointIndex;
        public event Func<PointPoco> OnGetEditPoint;
        public event Func<Tuple<double, double, bool, JobPoco>> OnBeforeMeasureBase;
        public event Action<PointPoco, double> OnLoadMeasuredBaseSite;
        public event Func<Tuple<PointPoco, ProgressDialogView>> OnGetNearestPointParameters;
        public event Action<int> OnLoadNearestPoint;

        /// <summary>
        /// The same fields point either to buttons in the horizontal layout or, in vertical mode,
        /// to buttons inside the popup content once DownList_Click has built it.
        /// </summary>
        private ImageButton selectFromList;
        private ImageButton selectFromMap;
        private ImageButton define;
        private ImageButton measure;
        private ImageButton nearMe;
        private ImageButton downList;

        /// <summary>
        /// These two fragments are created only when ElementType is Point and MeasureVisibility is
        /// true (see InitConfig); otherwise they stay null.
        /// </summary>
        private AntennaFragment antennaFragment;
        private TargetFragment targetFragment;
        /// <summary>
        /// Read in InitConfig and passed to ConfirmBeforeSurvey when a non-instant measure starts.
        /// </summary>
        private PositionInstrumentType instrumentType;

        private PopupWindow popupWindow;

        /// <summary>
        /// These flags are read only when the buttons are found (horizontal) or when the popup is
        /// first created (vertical), so changing them afterwards does not change the buttons
        /// already shown.
        /// </summary>
        public bool NearMeVisiblity { get; set; } = false;
        public bool MeasureInstant { get; set; } = false;
        public bool IsDefineEdit { get; set; } = false;
        public bool IsMeasureBase { get; set; } = false;

        public bool SelectFromListVisibility { get; set; } = true;
        public bool SelectFromMapVisibility { get; set; } = true;
        public bool DefineVisibility { get; set; } = true;
        public bool MeasureVisibility { get; set; } = true;

        /// <summary>
        /// Chooses both the layout file and whether the buttons are inline or inside the popup, so
        /// it must be set before the view is inflated.
        /// </summary>
        public bool IsHorizontal { get; set; } = true;

        public JobPoco JobPoco { get; set; }
        public AtomElementType ElementType { get; set; }
        /// <summary>
        /// Passed through to the optical and GNSS survey activities that start when the target or
        /// antenna fragment closes.
        /// </summary>
        public SurveyPurpose SurveyPurpose { get; set; } = SurveyPurpose.Select;
        public MapOperationType MapOperationType { get; set; } = MapOperationType.SelectGeometry;
        public ViewPointsType ViewPointsType { get; set; } = ViewPointsType.ViewAndSelect;
        public DxfConfiguration DxfConfiguration { get; set; }

        /// <summary>
        /// Each unsubscription is guarded by a null check, because in vertical mode the buttons
        /// other than downList exist only after the popup is built.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (antennaFragment != null)
            {
                antennaFragment.OnClose -= AntennaFragment_OnClose;
            }
            if (targetFragment != null)
            {
                targetFragment.OnClose -= TargetFragment_OnClose;
            }
            if (selectFromList != null)
            {
                selectFromList.Click -= SelectFromList_Click;
            }
            if (define != null)
            {
                define.Click -= Define_Click;
            }
            if (measure != null)
            {
                // Uses the same condition as the subscriptions in InitViews and DownList_Click, so
                // the handler is removed only where it was added.
                if (ElementType == AtomElementType.Point && MeasureVisibility)
                {
                    measure.Click -= measure_Click;
                }
            }
            if (nearMe != null)
            {
                nearMe.Click -= NearMe_Click;
            }
            if (downList != null)
            {
                downList.Click -= DownList_Click;
            }
        }

        protected override void DestroyObjects()
        {
            if (popupWindow != null)
            {
                popupWindow.Dispose();
            }
        }

        protected override View Inflat(ViewGroup container)
        {
            // IsHorizontal selects between the inline-button layout and the drop-down layout.
            return inflater.Inflate(IsHorizontal ? Resource.Layout.fragment_get_element_h : Resource.Layout.fragment_get_element, container, false);
        }

        protected override void FindViews()
        {
            // The horizontal layout contains all five action buttons. The vertical layout contains
            // only downList; the other buttons stay null until the popup is created.
            if (IsHorizontal)
            {
                selectFromList = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.SelectFromList);
                selectFromMap = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.SelectFromMap);
                define = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.Define);
                measure = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.Measure);
                nearMe = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.NearMe);

                selectFromList.Visibility = SelectFromListVisibility ? ViewStates.Visible : ViewStates.Gone;
                selectFromMap.Visibility = SelectFromMapVisibility ? ViewStates.Visible : ViewStates.Gone;
                define.Visibility = DefineVisibility ? ViewStates.Visible : ViewStates.Gone;
                measure.Visibility = MeasureVisibility ? ViewStates.Visible : ViewStates.Gone;
                nearMe.Visibility = NearMeVisiblity ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                downList = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.DownList);
            }
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // The instrument type and the antenna/target fragments are needed only to measure
                // a point, so they are prepared only when that button can be used.
                if (ElementType == AtomElementType.Point && MeasureVisibility)
                {
                    instrumentType = PlateauService.utilService.GetInstrumentType();
                    // The two close handlers are handed over here, so closing either fragment
                    // leads to TargetFragment_OnClose or AntennaFragment_OnClose, which start the
                    // matching survey activity.
                    AtomMiscMethods.InitFragmentBeforeSurvey(context, instrumentType, out antennaFragment, out targetFragment, TargetFragment_OnClose, AntennaFragment_OnClose);
                }
            }
            catch (Exception e)
            {
                Logger(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            if (IsHorizontal)
            {
                selectFromList.Click += SelectFromList_Click;
                selectFromMap.Click += SelectFromMap_Click;
                define.Click += Define_Click;
                define.LongClick += Define_LongClick;
                // The measure click is wired only under the same condition that prepared the
                // survey fragments in InitConfig.
                if (ElementType == AtomElementType.Point && MeasureVisibility)
                {
                    measure.Click += measure_Click;
                }
                nearMe.Click += NearMe_Click;
            }
            else
            {
                downList.Click += DownList_Click;
            }
        }

        private void SelectFromList_Click(object sender, EventArgs e)
        {
            try
            {
                // Only point elements are handled; for any other ElementType the click does
                // nothing except close the popup.
                if (ElementType == AtomElementType.Point)
                {
                    // The result comes back in OnActivityResult under get_point_select_from_list.
                    // In ViewFromStakeout mode that result is an index rather than a point.
                    AtomNavMethods.StartDataPointsActivity(this, new ViewPointsParam
                    {
                        typeActivity = GetType(),
                        viewPointsType = ViewPointsType,
                        dxfConfiguration = DxfConfiguration
                    }, AtomRequestCode.get_point_select_from_list);

                    // Closes the vertical drop-down menu once an action has been chosen.
                    if (popupWindow != null && popupWindow.IsShowing)
                    {
                        popupWindow.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void SelectFromMap_Click(object sender, EventArgs e)
        {
            try
            {
                // The map parameters travel as JSON under NavToKey. The intent is built for every
                // element type but started only for points.
                Intent intent = new Intent(context, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new MapParam
                {
                    typeActivity = GetType(),
                    operationType = MapOperationType,
                    dxfConfiguration = DxfConfiguration
                }));
                if (ElementType == AtomElementType.Point)
                {
                    StartActivityForResult(intent, AtomRequestCode.get_point_select_from_map);
                }

                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void Define_Click(object sender, EventArgs e)
        {
            try
            {
                if (ElementType == AtomElementType.Point)
                {
                    // In edit mode the host supplies the point to edit. Only points whose
                    // SourceType is Conventional can be edited; any other source shows an alert
                    // and returns before the popup is dismissed.
                    if (IsDefineEdit)
                    {
                        var point = OnGetEditPoint?.Invoke();

                        if (point.SourceType != FeatureSourceType.Conventional)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.ex_Not_available_point);
                            return;
                        }

                        AtomNavMethods.StartDefinePointActivity(this, new DefineParam
                        {
                            typeActivity = GetType(),
                            type = OperationType.Edit,
                            point = point
                        }, AtomRequestCode.get_point_define);
                    }
                    else
                    {
                        // Without edit mode a blank definition is started, which creates a new
                        // point.
                        AtomNavMethods.StartDefinePointActivity(this, new DefineParam
                        {
                            typeActivity = GetType()
                        }, AtomRequestCode.get_point_define);
                    }
                }

                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// A long press always starts a new definition, even when IsDefineEdit is true, so it skips
        /// the edit path and its source check.
        /// </summary>
        private void Define_LongClick(object sender, View.LongClickEventArgs e)
        {
            try
            {
                if (ElementType == AtomElementType.Point)
                {
                    AtomNavMethods.StartDefinePointActivity(this, new DefineParam
                    {
                        typeActivity = GetType()
                    }, AtomRequestCode.get_point_define);
                }

                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void measure_Click(object sender, EventArgs e)
        {
            try
            {
                // Instant mode computes the point from the receiver's current position and returns
                // it through an event, with no survey screen or activity result.
                if (MeasureInstant)
                {
                    if (IsMeasureBase)
                    {
                        // The host returns a tuple. Item1 is used as the first GetPoint argument
                        // and is also passed back with the result. Item3 sets the flag argument
                        // and decides whether the coordinate system is looked up by the system and
                        // zone names of the job in Item4; when Item3 is false, null is passed
                        // instead. A null tuple skips the measurement.
                        var baseSite = OnBeforeMeasureBase?.Invoke();

                        if (baseSite != null)
                        {
                            var pointPoco = PlateauService.surveyService.GetPoint(baseSite.Item1, baseSite.Item2, PlateauService.receiverService.ReferenceStation, baseSite.Item3, baseSite.Item3
                                ? PlateauService.coordSysService.GetCoordSys(baseSite.Item4.CoordSys.SystemName, baseSite.Item4.CoordSys.ZoneName)
                                : null, baseSite.Item4?.SinglePointOffset, AtomPositionMethods.TransPositionPoco);

                            OnLoadMeasuredBaseSite?.Invoke(pointPoco, baseSite.Item1);
                        }
                    }
                    else
                    {
                        // GetCrs sets isSiteOffset through ref as it resolves the job's coordinate
                        // system. The flag is then passed to GetPoint together with that system.
                        bool isSiteOffset = false;

                        var jobCrs = AtomMiscMethods.GetCrs(JobPoco, ref isSiteOffset);

                        // The antenna for the current instrument series supplies both the height
                        // and the height offset; the offset is passed negated.
                        var antenna = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);

                        var pointPoco = PlateauService.surveyService.GetPoint(antenna.antenna.AntennaHeight,
                            -PlateauService.antennaService.GetAntennaHeightOffset(antenna),
                            PlateauService.receiverService.ReferenceStation, isSiteOffset, jobCrs, JobPoco.SinglePointOffset, AtomPositionMethods.TransPositionPoco);

                        OnLoadPoint?.Invoke(pointPoco);
                    }
                }
                else
                {
                    // Outside instant mode the antenna or target fragment is shown. Its close
                    // handler starts the survey activity, and that activity's point comes back in
                    // OnActivityResult under get_point_measure.
                    AtomMiscMethods.ConfirmBeforeSurvey(Activity, instrumentType, antennaFragment, targetFragment, AtomRequestCode.get_point_measure);
                }
                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// The id from the closing target fragment is used as the request code of the optical
        /// topo-point survey.
        /// </summary>
        private void TargetFragment_OnClose(int id)
        {
            AtomNavMethods.StartSurveyOpticalActivity(JobPoco, this, new SurveyOpticalParam
            {
                surveyType = SurveyOpticalType.TopoPoint,
                purpose = SurveyPurpose,
                typeActivity = GetType()
            }, id);
        }

        /// <summary>
        /// The id from the closing antenna fragment is used as the request code of the GNSS point
        /// survey.
        /// </summary>
        private void AntennaFragment_OnClose(int id)
        {
            AtomNavMethods.StartSurveyGnssActivity(this, new SurveyGnssParam
            {
                surveyType = SurveyGnssType.Point,
                purpose = SurveyPurpose,
                typeActivity = GetType()
            }, id);
        }

        private void NearMe_Click(object sender, EventArgs e)
        {
            try
            {
                // The host supplies the reference position (Item1) and the progress dialog (Item2)
                // that is shown while the job's points load.
                var parameters = OnGetNearestPointParameters?.Invoke();
                var currentPoint = parameters.Item1;
                var progress = parameters.Item2;

                try
                {
                    // GetAllSourceTypeExcept is called with no arguments to build the source
                    // filter for the listing below.
                    var source = AtomTypeParseMethods.GetAllSourceTypeExcept();

                    // The job's points are loaded asynchronously in the default coordinate system,
                    // with every feature flag and solution type, ordered by the user's sort
                    // preference.
                    PlateauService.dataService.ListPointsOfJobAsync(JobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs,
                        Brimeto.Ems.Definition.FeatureFlag.All, source, 0, 100000000, SolutionType.All).ContinueWith(x =>
                {
                    // The continuation runs on the UI synchronization context captured here, so
                    // the event and the Dismiss calls run on the UI thread. When a nearest point
                    // is found, the dialog is not dismissed here and is left open for the
                    // OnLoadNearestPoint handler. It is dismissed here only when the list is empty
                    // or null, or when the task faulted or was cancelled.
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null && x.Result.Count > 0)
                        {
                            var index = AtomPositionMethods.GetNearestPoint(x.Result, currentPoint);
                            OnLoadNearestPoint?.Invoke(index);
                        }
                        else
                        {
                            progress.Dismiss();
                        }
                    }
                    else
                    {
                        progress.Dismiss();
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                    // The continuation is posted to the UI context rather than run inline, so Show
                    // happens before any Dismiss in the continuation can run.
                    progress.Show();
                }
                catch (Exception exp)
                {
                    // If starting the load throws, the dialog is closed if it is showing and the
                    // error is logged; the outer block still closes the popup.
                    if (progress.IsShowing)
                    {
                        progress.Dismiss();
                    }
                    Logger(this).Error(exp.ToString());
                }
                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void DownList_Click(object sender, EventArgs e)
        {
            try
            {
                // The popup is built once and then reused, so the button lookup and the handler
                // wiring below run only on the first click. Later clicks only show it again.
                if (popupWindow == null)
                {
                    View conentView = inflater.Inflate(Resource.Layout.fragment_get_element_popup, null);
                    // The last argument makes the popup focusable. A background drawable is set
                    // along with OutsideTouchable, which older Android versions need before a tap
                    // outside dismisses the popup.
                    popupWindow = new PopupWindow(conentView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, true);
                    popupWindow.Touchable = true;
                    popupWindow.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.White));
                    popupWindow.OutsideTouchable = true;
                    popupWindow.AnimationStyle = Resource.Style.pop_anim_style;

                    // Buttons are looked up in the popup content, not in the fragment view, and
                    // replace the null fields left by FindViews in vertical mode.
                    selectFromList = conentView.FindViewById<ImageButton>(Resource.Id.SelectFromList);
                    selectFromMap = conentView.FindViewById<ImageButton>(Resource.Id.SelectFromMap);
                    define = conentView.FindViewById<ImageButton>(Resource.Id.Define);
                    measure = conentView.FindViewById<ImageButton>(Resource.Id.Measure);
                    nearMe = conentView.FindViewById<ImageButton>(Resource.Id.NearMe);

                    selectFromList.Visibility = SelectFromListVisibility ? ViewStates.Visible : ViewStates.Gone;
                    selectFromMap.Visibility = SelectFromMapVisibility ? ViewStates.Visible : ViewStates.Gone;
                    define.Visibility = DefineVisibility ? ViewStates.Visible : ViewStates.Gone;
                    measure.Visibility = MeasureVisibility ? ViewStates.Visible : ViewStates.Gone;
                    nearMe.Visibility = NearMeVisiblity ? ViewStates.Visible : ViewStates.Gone;

                    selectFromList.Click += SelectFromList_Click;
                    selectFromMap.Click += SelectFromMap_Click;
                    define.Click += Define_Click;
                    define.LongClick += Define_LongClick;
                    if (ElementType == AtomElementType.Point && MeasureVisibility)
                    {
                        measure.Click += measure_Click;
                    }
                    nearMe.Click += NearMe_Click;
                }
                // The popup is shown only when it is not already showing, so repeated taps do not
                // stack it.
                if (!popupWindow.IsShowing)
                {
                    // The popup is placed just below the drop-down button in window coordinates.
                    // For example, a button at (40, 300) with height 60 gives a popup at (40,
                    // 360).
                    int[] location = new int[2];
                    downList.GetLocationInWindow(location);
                    popupWindow.ShowAtLocation(view, GravityFlags.NoGravity, location[0], location[1] + downList.Height);
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Handles the results of the four request codes started by this fragment. Only Result.Ok
        /// is processed, and each returns its payload as JSON under NavBackKey. A list pick in
        /// ViewFromStakeout mode returns an int index, a map pick in that mode returns a stakeout
        /// point, and every other case, including define and measure, returns a PointPoco sent
        /// through OnLoadPoint.
        /// </summary>
        public override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // The popup is closed on every result, including cancelled ones and results for
                // other request codes.
                if (popupWindow != null && popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }

                if (requestCode == AtomRequestCode.get_point_select_from_list || requestCode == AtomRequestCode.get_point_select_from_map ||
                    requestCode == AtomRequestCode.get_point_define || requestCode == AtomRequestCode.get_point_measure)
                {
                    if (resultCode == Result.Ok)
                    {
                        // In stakeout viewing the list returns the index of the chosen point,
                        // which the host resolves.
                        if (requestCode == AtomRequestCode.get_point_select_from_list && ViewPointsType == ViewPointsType.ViewFromStakeout)
                        {
                            var index = JsonConvert.DeserializeObject<int>(data.GetStringExtra(ConstValue.NavBackKey));

                            OnLoadPointIndex?.Invoke(index);
                        }
                        else
                        {
                            var point = JsonConvert.DeserializeObject<PointPoco>(data.GetStringExtra(ConstValue.NavBackKey));

                            // Map picks in stakeout mode go to a separate event, so the host can
                            // tell stakeout targets from ordinary points.
                            if (requestCode == AtomRequestCode.get_point_select_from_map && ViewPointsType == ViewPointsType.ViewFromStakeout)
                            {
                                OnLoadStakeoutPoint?.Invoke(point);
                            }
                            else
                            {
                                OnLoadPoint?.Invoke(point);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }
    }
}
