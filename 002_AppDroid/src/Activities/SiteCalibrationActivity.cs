/*
 * Lets the user pair a left point, entered as grid, geodetic or earth-centred coordinates, with a
 * right point, and stores the pair on the active job. Selections cascade through property setters.
 * The calculation type refills the sub-type list, the sub-type refills both point-type lists, and
 * each point type shows one of three coordinate tables. Two fragments deliver points, which
 * LoadPoint writes into the views and into pointLeft and pointRight. Add checks the fields and
 * then appends a pair to the job's list or replaces one; Apply and Cancel set or clear a single
 * stored pair and its displayed north, east and elevation offsets.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Activity = Android.App.Activity;
using ActivityFlags = Android.Content.ActivityFlags;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using Math = System.Math;
using Result = Android.App.Result;

#endregion

namespace App.Droid.Activities
{
    /// <summary>
    /// The ConfigurationChanges flags make Android pass locale, keyboard, orientation, screen size
    /// and layout direction changes to this activity instead of recreating it, so fields such as
    /// the loaded points and the chosen types survive those changes; the screen is also fixed to
    /// portrait.
    /// </summary>
    [Activity(Label = "CalculationActivity", Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
            ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation |
            ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class SiteCalibrationActivity : AtomBaseActivity
    {
        #region Local Variable

        //Calc Type
        private TableLayout calcTypeLayout;
        /// <summary>
        /// Calculation type spinner; assigning SelectedCalcTypeItem moves it and, through the
        /// setter chain, refills the sub-type list and both point type lists.
        /// </summary>
        private Spinner calcType;
        private Spinner calcSubType;
        /// <summary>
        /// Left point type spinner; its selected item decides which of the three left tables is
        /// visible and which three fields GetPointPair checks for emptiness.
        /// </summary>
        private Spinner calcPointTypeLeft;
        private TextView calcPointNameLeft;
        private DistanceTextView northLeft;
        private DistanceTextView eastLeft;
        private DistanceTextView elevationLeft;
        private DistanceTextView xLeft;
        private DistanceTextView yLeft;
        private DistanceTextView zLeft;
        private AngleTextView longLeft;
        private AngleTextView latLeft;
        private DistanceTextView heightLeft;
        private TableLayout neeTableLeft;
        private TableLayout xyzTableLeft;
        private TableLayout llhTableLeft;
        /// <summary>
        /// Right counterpart of calcPointTypeLeft; its setter also redirects the focus order from
        /// the right name field to the first field of the visible table.
        /// </summary>
        private Spinner calcPointTypeRight;
        private TextView calcPointNameRight;
        private DistanceTextView northRight;
        private DistanceTextView eastRight;
        private DistanceTextView elevationRight;
        private DistanceTextView xRight;
        private DistanceTextView yRight;
        private DistanceTextView zRight;
        private AngleTextView longRight;
        private AngleTextView latRight;
        private DistanceTextView heightRight;
        private TableLayout neeTableRight;
        private TableLayout xyzTableRight;
        private TableLayout llhTableRight;
        /// <summary>
        /// Table with the north, east and elevation offsets of the single point adjustment; it is
        /// shown only while that calculation type is selected.
        /// </summary>
        private TableLayout singlePointResult;
        private DistanceTextView singlePointNorth;
        private DistanceTextView singlePointEast;
        private DistanceTextView singlePointElevation;
        private Button add;
        private Button apply;
        private Button cancel;
        private ArrayAdapter<string> calcTypeAdapter;
        private ArrayAdapter<string> calcSubTypeAdapter;
        private ArrayAdapter<string> calcPointTypeAdapterLeft;
        private ArrayAdapter<string> calcPointTypeAdapterRight;
        /// <summary>
        /// Active job; it is fetched again from the job service before each add, apply, cancel and
        /// single point restore, and its PointPairList stores each pair with the right point as
        /// Item1 and the left point as Item2.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Points that the next Add or Apply will store; LoadPoint replaces them when a fragment
        /// delivers a point, and a successful add resets them to new empty points.
        /// </summary>
        private PointPoco pointLeft;
        private PointPoco pointRight;
        /// <summary>
        /// Left and right points of the pair under edit, read from PointPairList at
        /// siteCalibrationParam.index; they are set only in edit mode and are handed to the
        /// fragments by the OnGetEditPoint handlers.
        /// </summary>
        private PointPoco modifyLeft;
        private PointPoco modifyRight;
        private ICrs crs;
        private ActionReceiver closeReceiver;
        /// <summary>
        /// Navigation parameter read from the launching intent: type chooses add or edit behaviour,
        /// index locates the pair to edit and typeActivity is the activity class named in the
        /// result intent.
        /// </summary>
        private SiteCalibrationParam siteCalibrationParam;
        private FrameLayout leftPointContainer;
        /// <summary>
        /// Fragment that delivers the left point; it stays null if the layout has no matching
        /// container.
        /// </summary>
        private GetElementFragment leftPointFragment;
        private FrameLayout rightPointContainer;
        private GetElementFragment rightPointFragment;

        #endregion

        #region Plateau Overridden Methods

        /// <summary>
        ///     Set view
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.SiteCalibrationPage);
        }

        /// <summary>
        ///     Init in base activity
        /// </summary>
        protected override void Initialize()
        {
            //get data from secondary page
            siteCalibrationParam =
                JsonConvert.DeserializeObject<SiteCalibrationParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            // siteCalibrationParam has to be assigned before this check because it decides whether
            // the preview action is installed, and FindViews and InitConfig read it again later.
            // In edit mode no custom action view is set here, so actionViewList may stay unset;
            // CalcTypeChanged checks it before use.
            if (ActionBar != null)
            {
                actions = new List<CustomViewAction>
                {
                    new CustomViewAction(Resource.Drawable.ic_menu_preview, Preview)
                };
                if (siteCalibrationParam.type != OperationType.Edit)
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar,
                        Resource.Layout.CustomViewLayoutText, actions);
            }

            // The close receiver is registered after the base initialisation, and DestroyEvents
            // unregisters it.
            base.Initialize();
            InitReceiver();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The title is rebuilt on every resume from the site calibration string and the job
            // service's active job.
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.siteCalibration),
                    PlateauService.jobService.ActiveJob);
        }

        /// <summary>
        ///     Remove all events are registered in this page
        /// </summary>
        protected override void DestroyEvents()
        {
            // Each removal is guarded because a fragment exists only when its container was found,
            // and a view field is set only once FindViews has reached it.
            if (leftPointFragment != null)
            {
                leftPointFragment.OnLoadPoint -= LeftPointFragment_OnLoadPoint;
                leftPointFragment.OnGetEditPoint -= LeftPointFragment_OnGetEditPoint;
            }

            if (rightPointFragment != null)
            {
                rightPointFragment.OnLoadPoint -= RightPointFragment_OnLoadPoint;
                rightPointFragment.OnGetEditPoint -= RightPointFragment_OnGetEditPoint;
            }

            if (calcType != null)
                calcType.ItemSelected -= calcType_ItemSelected;
            if (calcSubType != null)
                calcSubType.ItemSelected -= CalcSubType_ItemSelected;
            if (calcPointTypeLeft != null)
                calcPointTypeLeft.ItemSelected -= calcPointTypeLeft_ItemSelected;
            if (calcPointTypeRight != null)
                calcPointTypeRight.ItemSelected -= calcPointTypeRight_ItemSelected;
            if (add != null)
                add.Click -= add_Click;
            if (apply != null)
                apply.Click -= apply_Click;
            if (cancel != null)
                cancel.Click -= cancel_Click;

            // Pairs with RegisterReceiver in InitReceiver; after this call the close broadcast no
            // longer reaches CloseHandler.
            if (closeReceiver != null)
                UnregisterReceiver(closeReceiver);
        }

        /// <summary>
        ///     Remove unused objects
        /// </summary>
        protected override void DestroyObjects()
        {
            // Releases the four spinner adapters created in FindViews.
            BaseDisposeMethods.DisposeAdapter(calcTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(calcSubTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(calcPointTypeAdapterLeft);
            BaseDisposeMethods.DisposeAdapter(calcPointTypeAdapterRight);
        }

        /// <summary>
        /// Looks up every view, gives each spinner an adapter built from its item list property,
        /// and reorders the north and east rows of the three grid tables. The lists are empty at
        /// this point; InitFields and the selection setters fill them later through
        /// CollectionViewAdd, which is given both the list and its adapter.
        /// </summary>
        protected override void FindViews()
        {
            //Site calibration
            calcTypeLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.calcTypeLayout);
            calcType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.calcType);
            // The adapter is built from CalcTypeItems. Later code changes this list only through
            // CollectionViewClear and CollectionViewAdd, which take the adapter as well, so code
            // that alters the list must go through the same helpers.
            calcTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemText, CalcTypeItems);
            calcTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownText);
            calcType.Adapter = calcTypeAdapter;
            calcSubType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.calcSubType);
            calcSubTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemText, CalcSubTypeItems);
            calcSubTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownText);
            calcSubType.Adapter = calcSubTypeAdapter;

            calcPointTypeLeft = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.calcPointTypeLeft);
            calcPointTypeAdapterLeft =
                new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemText, PointTypeItemsLeft);
            calcPointTypeAdapterLeft.SetDropDownViewResource(Resource.Layout.SpinnerDropdownText);
            calcPointTypeLeft.Adapter = calcPointTypeAdapterLeft;
            calcPointNameLeft = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.calcPointNameLeft);
            northLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northLeft);
            eastLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastLeft);
            elevationLeft =
                BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationLeft);
            xLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.xLeft);
            yLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList,this, Resource.Id.yLeft);
            zLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.zLeft);
            longLeft = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.longLeft);
            latLeft = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.latLeft);
            heightLeft = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.heightLeft);
            neeTableLeft = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.neeTableLeft);
            xyzTableLeft = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.xyzTableLeft);
            llhTableLeft = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.llhTableLeft);

            //swap ordering of North & East
            AtomViewMethods.SwapNorthEast((ViewGroup) northLeft.Parent.Parent, (View) northLeft.Parent,
                (View) eastLeft.Parent);

            calcPointTypeRight = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.calcPointTypeRight);
            calcPointTypeAdapterRight =
                new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemText, PointTypeItemsRight);
            calcPointTypeAdapterRight.SetDropDownViewResource(Resource.Layout.SpinnerDropdownText);
            calcPointTypeRight.Adapter = calcPointTypeAdapterRight;
            calcPointNameRight =
                BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.calcPointNameRight);
            northRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northRight);
            eastRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastRight);
            elevationRight =
                BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationRight);
            xRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.xRight);
            yRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList,this, Resource.Id.yRight);
            zRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.zRight);
            longRight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.longRight);
            latRight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.latRight);
            heightRight =
                BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.heightRight);
            neeTableRight = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.neeTableRight);
            xyzTableRight = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.xyzTableRight);
            llhTableRight = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.llhTableRight);

            //swap ordering of North & East
            AtomViewMethods.SwapNorthEast((ViewGroup) northRight.Parent.Parent, (View) northRight.Parent,
                (View) eastRight.Parent);

            //Single Point Result
            singlePointResult =
                BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.singlePointResult);
            singlePointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.singlePointNorth);
            singlePointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.singlePointEast);
            singlePointElevation =
                BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.singlePointElevation);

            //swap ordering of North & East
            AtomViewMethods.SwapNorthEast((ViewGroup) singlePointNorth.Parent.Parent, (View) singlePointNorth.Parent,
                (View) singlePointEast.Parent);

            add = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.add);
            apply = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.apply);
            cancel = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.cancel);

            // In edit mode the calculation type row is hidden, so the point types stay as
            // InitConfig chooses them. The add button takes the modify text because add_Click then
            // overwrites the existing pair instead of appending a new one.
            if (siteCalibrationParam.type == OperationType.Edit)
            {
                calcTypeLayout.Visibility = ViewStates.Gone;
                add.Text = Resources.GetString(Resource.String.modify);
            }
        }

        /// <summary>
        /// Fills the calculation type list with its four entries in the order shown. It also gives
        /// pointLeft and pointRight empty points, so that GetPointPair and IsPointClose have
        /// objects to work on before any point is loaded.
        /// </summary>
        protected override void InitFields()
        {
            //site calibration
            BaseCollectionMethods.CollectionViewClear(CalcTypeItems, calcTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(CalcTypeItems, calcTypeAdapter,
                Resources.GetString(Resource.String.surveyToGrid));
            BaseCollectionMethods.CollectionViewAdd(CalcTypeItems, calcTypeAdapter,
                Resources.GetString(Resource.String.locateMachine));
            BaseCollectionMethods.CollectionViewAdd(CalcTypeItems, calcTypeAdapter,
                Resources.GetString(Resource.String.calibrateOffline));
            BaseCollectionMethods.CollectionViewAdd(CalcTypeItems, calcTypeAdapter,
                Resources.GetString(Resource.String.singlePointAdjust));

            pointLeft = new PointPoco();
            pointRight = new PointPoco();
        }

        /// <summary>
        /// Loads the job and the coordinate reference system and sets up both point fragments. In
        /// edit mode it then prepares the form for the pair being edited. Any exception is caught
        /// and logged, so the page can open with the fragments or the edit values missing.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                // The job is read first because both fragments receive it during their set-up, and
                // edit mode takes the pair at siteCalibrationParam.index from its PointPairList.
                jobPoco = PlateauService.jobService.GetActiveJob();
                var isValid = true;
                crs = AtomMiscMethods.GetCrs(jobPoco, ref isValid);
                InitGetElementFragmentStartPoint();
                InitGetElementFragmentEndPoint();
                if (siteCalibrationParam.type == OperationType.Edit)
                {
                    leftPointFragment.IsDefineEdit = true;
                    rightPointFragment.IsDefineEdit = true;
                    // Item2 is the left point and Item1 the right one, the same order in which
                    // GetPointPair builds pairs, right first.
                    modifyLeft = jobPoco.PointPairList[siteCalibrationParam.index].Item2;
                    modifyRight = jobPoco.PointPairList[siteCalibrationParam.index].Item1;
                    add.Visibility = ViewStates.Visible;
                    ((ViewGroup) apply.Parent).Visibility = ViewStates.Gone;
                    singlePointResult.Visibility = ViewStates.Gone;

                    // Edit mode fills the point type lists itself, because the calculation type
                    // row is hidden and no sub-type setter runs. The left side offers only the
                    // grid item; the right side offers the geodetic and the earth-centred items.
                    BaseCollectionMethods.CollectionViewClear(PointTypeItemsLeft, calcPointTypeAdapterLeft);
                    BaseCollectionMethods.CollectionViewClear(PointTypeItemsRight, calcPointTypeAdapterRight);

                    BaseCollectionMethods.CollectionViewAdd(PointTypeItemsLeft, calcPointTypeAdapterLeft,
                        Resources.GetString(Resource.String.CartesianGrid));
                    BaseCollectionMethods.CollectionViewAdd(PointTypeItemsRight, calcPointTypeAdapterRight,
                        Resources.GetString(Resource.String.WGS84DegMinSec));
                    BaseCollectionMethods.CollectionViewAdd(PointTypeItemsRight, calcPointTypeAdapterRight,
                        Resources.GetString(Resource.String.ECef));
                    // Each stored CoordinateType chooses the spinner item: NEE maps to the grid
                    // item, LLH to the degrees-minutes-seconds item and XYZ to the earth-centred
                    // item. A type outside these three leaves the selection as it was.
                    if (modifyLeft.CoordinateType == CoordinateType.NEE)
                        SelectedPointTypeItemLeft = Resources.GetString(Resource.String.CartesianGrid);
                    else if (modifyLeft.CoordinateType == CoordinateType.LLH)
                        SelectedPointTypeItemLeft = Resources.GetString(Resource.String.WGS84DegMinSec);
                    else if (modifyLeft.CoordinateType == CoordinateType.XYZ)
                        SelectedPointTypeItemLeft = Resources.GetString(Resource.String.ECef);

                    if (modifyRight.CoordinateType == CoordinateType.NEE)
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.CartesianGrid);
                    else if (modifyRight.CoordinateType == CoordinateType.LLH)
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.WGS84DegMinSec);
                    else if (modifyRight.CoordinateType == CoordinateType.XYZ)
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.ECef);

                    // The point types are selected before LoadPoint runs because LoadPoint sets
                    // each point's CoordinateType from the item selected at that moment. In the
                    // reverse order the points would take the previous selection.
                    LoadPoint(jobPoco.PointPairList[siteCalibrationParam.index].Item2, true);
                    LoadPoint(jobPoco.PointPairList[siteCalibrationParam.index].Item1, false);
                }
            }
            catch (Exception e)
            {
                Log.Logger<SiteCalibrationActivity>(this).Error(e.ToString());
            }
        }

        /// <summary>
        ///     Init fragment of Start point
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            // If the layout has no start point container, no fragment is created and
            // leftPointFragment stays null, which the guards in DestroyEvents allow for.
            leftPointContainer =
                BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.getElementStartPoint);
            if (leftPointContainer != null)
            {
                // The fragment gets the active job and is limited to points. Its OnLoadPoint event
                // passes each chosen point to LoadPoint as the left point, and OnGetEditPoint
                // returns modifyLeft. Only this side hides the measure control.
                leftPointFragment = new GetElementFragment();
                leftPointFragment.JobPoco = jobPoco;
                leftPointFragment.ElementType = AtomElementType.Point;
                leftPointFragment.OnLoadPoint += LeftPointFragment_OnLoadPoint;
                leftPointFragment.MeasureVisibility = false;
                leftPointFragment.OnGetEditPoint += LeftPointFragment_OnGetEditPoint;
                if (!leftPointFragment.IsAdded)
                {
                    // Replace puts the fragment into the container in place of any fragment
                    // already there, and Commit schedules that change.
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.getElementStartPoint, leftPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        ///     Init fragment of End point
        /// </summary>
        private void InitGetElementFragmentEndPoint()
        {
            rightPointContainer =
                BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.getElementFromPoint);
            if (rightPointContainer != null)
            {
                // The right fragment is set up like the left one, but it hides selection from the
                // map instead of measuring and delivers its points as the right point.
                rightPointFragment = new GetElementFragment();
                rightPointFragment.JobPoco = jobPoco;
                rightPointFragment.ElementType = AtomElementType.Point;
                rightPointFragment.OnLoadPoint += RightPointFragment_OnLoadPoint;
                rightPointFragment.OnGetEditPoint += RightPointFragment_OnGetEditPoint;
                rightPointFragment.SelectFromMapVisibility = false;
                if (!rightPointFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.getElementFromPoint, rightPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        ///     Init views
        /// </summary>
        protected override void InitViews()
        {
            //site calibration
            calcType.ItemSelected += calcType_ItemSelected;
            // Every handler attached here is detached again in DestroyEvents, so a handler added
            // here also needs a removal there.
            calcSubType.ItemSelected += CalcSubType_ItemSelected;
            calcPointTypeLeft.ItemSelected += calcPointTypeLeft_ItemSelected;
            calcPointTypeRight.ItemSelected += calcPointTypeRight_ItemSelected;
            add.Click += add_Click;
            apply.Click += apply_Click;
            cancel.Click += cancel_Click;
        }

        #endregion

        #region Site Calibration Methods

        private void CalcSubType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Assigning the property runs its setter, which rebuilds both point type lists.
                // The comparison with the spinner's Tag skips that when the reported position
                // equals the one stored in Tag. Any exception, such as a position outside the
                // list, is only logged.
                if ((int) (sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                    SelectedCalcSubTypeItem = CalcSubTypeItems[e.Position];
            }
            catch (Exception exception)
            {
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        ///     Select site calibration item.
        /// </summary>
        private void calcType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The string at the selected position is passed on instead of the index, because
                // each setter compares it with resource strings to choose its branch.
                if ((int) (sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                    SelectedCalcTypeItem = CalcTypeItems[e.Position];
            }
            catch (Exception exception)
            {
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        ///     Select left point type.
        /// </summary>
        private void calcPointTypeLeft_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Selecting a left type only switches which left table is visible. Values already
                // typed into the hidden tables stay in their views.
                if ((int) (sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                    SelectedPointTypeItemLeft = PointTypeItemsLeft[e.Position];
            }
            catch (Exception exception)
            {
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        ///     Select right point type.
        /// </summary>
        private void calcPointTypeRight_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same as the left handler; the right setter also changes the focus order.
                if ((int) (sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                    SelectedPointTypeItemRight = PointTypeItemsRight[e.Position];
            }
            catch (Exception exception)
            {
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        private void add_Click(object sender, EventArgs e)
        {
            try
            {
                // The job is fetched again so that the list changed and saved here is the
                // service's current active job, not the instance loaded in InitConfig.
                jobPoco = PlateauService.jobService.GetActiveJob();
                var pointPairPoco = GetPointPair();
                // A null pair means GetPointPair has already shown the alert for the check that
                // failed, so nothing is saved.
                if (pointPairPoco == null)
                    return;

                if (siteCalibrationParam.type == OperationType.Edit)
                {
                    // In edit mode the pair at the original index is overwritten in place and
                    // keeps its position in the list. The activity then reports Ok to its caller
                    // and closes.
                    jobPoco.PointPairList[siteCalibrationParam.index] = pointPairPoco;
                    PlateauService.jobService.Save(jobPoco);

                    // return to previous page
                    Intent intent = new Intent(this, siteCalibrationParam.typeActivity);
                    // The result intent names the activity type passed in
                    // siteCalibrationParam.typeActivity.
                    SetResult(Result.Ok, intent);
                    Close();
                }
                else
                {
                    // A new pair is appended at the end of the list. After saving, the fields are
                    // cleared and pointLeft and pointRight get new objects, so the next pair
                    // starts empty instead of carrying over the points just stored.
                    jobPoco.PointPairList.Add(pointPairPoco);
                    PlateauService.jobService.Save(jobPoco);
                    BasePopupMethods.ToastShow(this, Resource.String.successfully);
                    ClearPoint();
                    pointLeft = new PointPoco();
                    pointRight = new PointPoco();
                    BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                }
            }
            catch (Exception exception)
            {
                // Any exception during add or save is shown as an alert and logged; the fields
                // stay as they were.
                BasePopupMethods.AlertOK(this, Resource.String.site_calibration_add_error);
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Runs three checks in order and returns null after showing an alert at the first one that
        /// fails. The checks are: equal non-blank point names; an empty or NaN field in the visible
        /// table of either side; and, unless isSinglePoint is true, closeness to a pair already in
        /// the job. The tuple holds pointRight as Item1 and pointLeft as Item2.
        /// </summary>
        private Tuple<PointPoco, PointPoco> GetPointPair(bool isSinglePoint = false)
        {
            // Same point name check
            if (calcPointNameLeft.Text == calcPointNameRight.Text && !string.IsNullOrWhiteSpace(calcPointNameLeft.Text) &&
                !string.IsNullOrWhiteSpace(calcPointNameRight.Text))
            {
                // Names are compared exactly, so "P1" and "p1" pass. If either name is blank the
                // check is skipped.
                BasePopupMethods.AlertOK(this, Resource.String.pointNameExist);
                return null;
            }

            // Empty coordinate cell check
            if (SelectedPointTypeItemLeft == Resources.GetString(Resource.String.WGS84DegMinSec))
            {
                // Only the table that matches the selected point type is checked; the hidden
                // tables may hold anything. If the selected item matches none of the three
                // strings, this side is not checked at all.
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(longLeft.AngleText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(latLeft.AngleText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(heightLeft.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }
            else if (SelectedPointTypeItemLeft == Resources.GetString(Resource.String.CartesianGrid))
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(northLeft.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(eastLeft.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(elevationLeft.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }
            else if (SelectedPointTypeItemLeft == Resources.GetString(Resource.String.ECef))
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(xLeft.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(yLeft.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(zLeft.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }

            if (SelectedPointTypeItemRight == Resources.GetString(Resource.String.WGS84DegMinSec))
            {
                // The right side gets the same checks, based on its own selected type.
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(longRight.AngleText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(latRight.AngleText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(heightRight.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }
            else if (SelectedPointTypeItemRight == Resources.GetString(Resource.String.CartesianGrid))
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(northRight.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(eastRight.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(elevationRight.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }
            else if (SelectedPointTypeItemRight == Resources.GetString(Resource.String.ECef))
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(xRight.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(yRight.DistanceText) ||
                    BaseValidateMethods.IsNullWhiteSpaceOrNaN(zRight.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_empty_coordinate_cell);
                    return null;
                }
            }

            //point paring distance check
            var index = 0;
            // In add mode any close pair blocks the new one. In edit mode a match at the index
            // being edited is allowed, so a pair does not clash with its own stored version; a
            // match at any other index still blocks it. Only the first match counts: when editing
            // index 2, a close pair at index 0 is found first and blocks the save even if index 2
            // also matches.
            if (!isSinglePoint && IsPointPairClose(pointLeft, pointRight, out index))
                if (siteCalibrationParam.type != OperationType.Edit ||
                    (siteCalibrationParam.type == OperationType.Edit && index != siteCalibrationParam.index))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.site_calibration_same_point_pair);
                    return null;
                }

            return new Tuple<PointPoco, PointPoco>(pointRight, pointLeft);
        }

        /// <summary>
        ///     Check below condition:
        ///     if Distance of nePointRef -> startponit < 0.1 => stop
        /// </summary>
        private bool IsPointPairClose(PointPoco ptLeft, PointPoco ptRight, out int index)
        {
            // Scans the pairs from the start and stops at the first one whose left point (Item2)
            // is near ptLeft or whose right point (Item1) is near ptRight; a match on one side is
            // enough. index receives that position, or 0 when nothing matches, so callers must
            // check the result before using index.
            for (var i = 0; i < jobPoco.PointPairList.Count; i++)
            {
                if (IsPointClose(jobPoco.PointPairList[i].Item2, ptLeft))
                {
                    index = i;
                    return true;
                }

                if (IsPointClose(jobPoco.PointPairList[i].Item1, ptRight))
                {
                    index = i;
                    return true;
                }
            }

            index = 0;
            return false;
        }

        private bool IsPointClose(PointPoco ptRef, PointPoco pt)
        {
            // Both points are turned into three-value arrays, and then only the first two values
            // are compared, each within 0.1 in the units stored on the points. For example, north
            // 100.00 and east 200.00 against 100.05 and 199.93 give differences of 0.05 and 0.07,
            // so the points count as close whatever their third values are.
            double[] xyzRef = new double[3], xyz = new double[3];
            TransformToXYZorNEE(ptRef, xyzRef);
            TransformToXYZorNEE(pt, xyz);
            return Math.Abs(xyzRef[0] - xyz[0]) < 0.1 && Math.Abs(xyzRef[1] - xyz[1]) < 0.1;
        }

        private void TransformToXYZorNEE(PointPoco pt, double[] xyz)
        {
            // Fills xyz in place according to the point's type. LLH goes through the coordinate
            // service's Transform with its default CRS, from global latitude, longitude and height
            // to Cartesian. XYZ copies X, Y and Z, and NEE copies north, east and elevation, in
            // that order. Slots are compared one by one even when the two points have different
            // types. For any other type the array keeps the zeros it had on creation.
            if (pt.CoordinateType == CoordinateType.LLH)
            {
                var xyzPt = PlateauService.coordSysService.Transform(
                    PlateauService.coordSysService.DefaultCrs,
                    new[] {pt.Latitude, pt.Longitude, pt.Height},
                    CoordinateTypes.ReferenceGlobalLLH,
                    CoordinateTypes.Cartesian);
                xyz[0] = xyzPt[0];
                xyz[1] = xyzPt[1];
                xyz[2] = xyzPt[2];
            }
            else if (pt.CoordinateType == CoordinateType.XYZ)
            {
                xyz[0] = pt.X;
                xyz[1] = pt.Y;
                xyz[2] = pt.Z;
            }
            else if (pt.CoordinateType == CoordinateType.NEE)
            {
                xyz[0] = pt.North;
                xyz[1] = pt.East;
                xyz[2] = pt.Elevation;
            }
        }

        /// <summary>
        ///     Clear point controlls.
        /// </summary>
        private void ClearPoint()
        {
            // Empties the name and all nine coordinate fields on both sides, hidden tables
            // included. Only the views change; pointLeft and pointRight are left to the caller.
            calcPointNameLeft.Text = string.Empty;
            longLeft.AngleText = string.Empty;
            latLeft.AngleText = string.Empty;
            heightLeft.DistanceText = string.Empty;
            xLeft.DistanceText = string.Empty;
            yLeft.DistanceText = string.Empty;
            zLeft.DistanceText = string.Empty;
            northLeft.DistanceText = string.Empty;
            eastLeft.DistanceText = string.Empty;
            elevationLeft.DistanceText = string.Empty;

            calcPointNameRight.Text = string.Empty;
            longRight.AngleText = string.Empty;
            latRight.AngleText = string.Empty;
            heightRight.DistanceText = string.Empty;
            xRight.DistanceText = string.Empty;
            yRight.DistanceText = string.Empty;
            zRight.DistanceText = string.Empty;
            northRight.DistanceText = string.Empty;
            eastRight.DistanceText = string.Empty;
            elevationRight.DistanceText = string.Empty;
        }

        private void apply_Click(object sender, EventArgs e)
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                // isSinglePoint is true, so the closeness check against PointPairList is skipped.
                // The single pair is stored separately from that list.
                var pointPairPoco = GetPointPair(true);
                if (pointPairPoco == null)
                    return;

                // The new pair replaces any earlier single pair. The displayed offsets are right
                // minus left on each axis: for example, right north 105.20 and left north 100.00
                // give a north offset of 5.2.
                jobPoco.SinglePointPair = pointPairPoco;
                PlateauService.jobService.Save(jobPoco);
                SetSinglePointValue(jobPoco.SinglePointPair.Item1.North - jobPoco.SinglePointPair.Item2.North,
                    jobPoco.SinglePointPair.Item1.East - jobPoco.SinglePointPair.Item2.East,
                    jobPoco.SinglePointPair.Item1.Elevation - jobPoco.SinglePointPair.Item2.Elevation);
                BasePopupMethods.ToastShow(this, Resource.String.site_calibration_apply);
                // Apply is hidden and Cancel shown, marking that a single pair is now stored;
                // cancel_Click reverses this.
                apply.Visibility = ViewStates.Gone;
                cancel.Visibility = ViewStates.Visible;
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
            }
            catch (Exception exception)
            {
                BasePopupMethods.AlertOK(this, Resource.String.site_calibration_apply_error);
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                // Removes the stored single pair and saves the job, then shows zero offsets and
                // empties the fields. Apply becomes visible again so that a new pair can be
                // applied.
                jobPoco.SinglePointPair = null;
                PlateauService.jobService.Save(jobPoco);
                SetSinglePointValue(0, 0, 0);
                ClearPoint();
                BasePopupMethods.ToastShow(this, Resource.String.site_calibration_cancel);
                apply.Visibility = ViewStates.Visible;
                cancel.Visibility = ViewStates.Gone;
            }
            catch (Exception exception)
            {
                BasePopupMethods.AlertOK(this, Resource.String.site_calibration_clear_error);
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        ///     Apply offset to single point
        /// </summary>
        private void SetSinglePointValue(double northOffset, double eastOffset, double elevationOffset)
        {
            // InvariantCulture always writes a dot as the decimal separator, whatever the device
            // locale, so an offset of 5.2 appears as "5.2" and not "5,2".
            singlePointNorth.DistanceText = northOffset.ToString(CultureInfo.InvariantCulture);
            singlePointEast.DistanceText = eastOffset.ToString(CultureInfo.InvariantCulture);
            singlePointElevation.DistanceText = elevationOffset.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Setter and getter of Calc Type Items.
        /// </summary>
        public List<string> CalcTypeItems
        {
            get { return calcTypeItems; }
            set { calcTypeItems = value; }
        }

        private List<string> calcTypeItems = new List<string>();

        private string selectedCalcTypeItem = string.Empty;

        /// <summary>
        ///     Setter and getter of Selected Calc Type Item.
        /// </summary>
        public string SelectedCalcTypeItem
        {
            get { return selectedCalcTypeItem; }
            set
            {
                // GetConstIndex turns the string into its position in CalcTypeItems, and
                // SetSpinnerSelection moves the spinner there. The value is stored and the form
                // rebuilt only when that call returns true; otherwise nothing below runs and the
                // previous value stays.
                if (BaseViewMethods.SetSpinnerSelection(calcType,
                    BaseCollectionMethods.GetConstIndex(CalcTypeItems, value)))
                {
                    selectedCalcTypeItem = value;
                    // The preview action and the sub-type row are shown first for every type; the
                    // single point branch below hides them again.
                    CalcTypeChanged(true);
                    ((View) calcSubType.Parent).Visibility = ViewStates.Visible;
                    // Each branch refills the sub-type list before assigning
                    // SelectedCalcSubTypeItem, because that setter looks the item up in the list
                    // and only then rebuilds both point type lists. For example, locateMachine
                    // lists the backsight and instrument sub-types and preselects the instrument
                    // one.
                    if (selectedCalcTypeItem == Resources.GetString(Resource.String.surveyToGrid))
                    {
                        BaseCollectionMethods.CollectionViewClear(CalcSubTypeItems, calcSubTypeAdapter);
                        BaseCollectionMethods.CollectionViewAdd(CalcSubTypeItems, calcSubTypeAdapter,
                            Resources.GetString(Resource.String.SubtypeCalibrateHz));
                        SelectedCalcSubTypeItem = Resources.GetString(Resource.String.SubtypeCalibrateHz);
                    }
                    else if (selectedCalcTypeItem == Resources.GetString(Resource.String.locateMachine))
                    {
                        BaseCollectionMethods.CollectionViewClear(CalcSubTypeItems, calcSubTypeAdapter);
                        BaseCollectionMethods.CollectionViewAdd(CalcSubTypeItems, calcSubTypeAdapter,
                            Resources.GetString(Resource.String.SubtypeBackshightPoint));
                        BaseCollectionMethods.CollectionViewAdd(CalcSubTypeItems, calcSubTypeAdapter,
                            Resources.GetString(Resource.String.SubtypeInstrumentPoint));
                        SelectedCalcSubTypeItem = Resources.GetString(Resource.String.SubtypeInstrumentPoint);
                    }
                    else if (selectedCalcTypeItem == Resources.GetString(Resource.String.calibrateOffline))
                    {
                        BaseCollectionMethods.CollectionViewClear(CalcSubTypeItems, calcSubTypeAdapter);
                        BaseCollectionMethods.CollectionViewAdd(CalcSubTypeItems, calcSubTypeAdapter,
                            Resources.GetString(Resource.String.SubtypeOrientation));
                        BaseCollectionMethods.CollectionViewAdd(CalcSubTypeItems, calcSubTypeAdapter,
                            Resources.GetString(Resource.String.SubtypeBothPoint));
                        SelectedCalcSubTypeItem = Resources.GetString(Resource.String.SubtypeOrientation);
                    }
                    else if (selectedCalcTypeItem == Resources.GetString(Resource.String.singlePointAdjust))
                    {
                        ((View) calcSubType.Parent).Visibility = ViewStates.Gone;
                        // Single point adjustment has no sub-type, so its row and the preview
                        // action are hidden, while the apply row and the offset table are shown.
                        // Both sides offer only the grid type, so GetPointPair checks their north,
                        // east and elevation fields.
                        CalcTypeChanged(false);
                        add.Visibility = ViewStates.Gone;
                        ((ViewGroup) apply.Parent).Visibility = ViewStates.Visible;
                        singlePointResult.Visibility = ViewStates.Visible;
                        BaseCollectionMethods.CollectionViewClear(PointTypeItemsLeft, calcPointTypeAdapterLeft);
                        BaseCollectionMethods.CollectionViewAdd(PointTypeItemsLeft, calcPointTypeAdapterLeft,
                            Resources.GetString(Resource.String.CartesianGrid));
                        SelectedPointTypeItemLeft =
                            Resources.GetString(Resource.String.CartesianGrid);
                        BaseCollectionMethods.CollectionViewClear(PointTypeItemsRight, calcPointTypeAdapterRight);
                        BaseCollectionMethods.CollectionViewAdd(PointTypeItemsRight, calcPointTypeAdapterRight,
                            Resources.GetString(Resource.String.CartesianGrid));
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.CartesianGrid);
                        // If the job holds a SinglePointPair, the grid fields are filled from
                        // Item2 (left) and Item1 (right), the offsets are recomputed and Cancel is
                        // shown. Without one, Apply is shown and the offsets read zero.
                        jobPoco = PlateauService.jobService.GetActiveJob();
                        if (jobPoco.SinglePointPair != null)
                        {
                            apply.Visibility = ViewStates.Gone;
                            cancel.Visibility = ViewStates.Visible;
                            calcPointNameLeft.Text = jobPoco.SinglePointPair.Item2.Name;
                            northLeft.DistanceText =
                                jobPoco.SinglePointPair.Item2.North.ToString(CultureInfo.InvariantCulture);
                            eastLeft.DistanceText =
                                jobPoco.SinglePointPair.Item2.East.ToString(CultureInfo.InvariantCulture);
                            elevationLeft.DistanceText =
                                jobPoco.SinglePointPair.Item2.Elevation.ToString(CultureInfo.InvariantCulture);

                            calcPointNameRight.Text = jobPoco.SinglePointPair.Item1.Name;
                            northRight.DistanceText =
                                jobPoco.SinglePointPair.Item1.North.ToString(CultureInfo.InvariantCulture);
                            eastRight.DistanceText =
                                jobPoco.SinglePointPair.Item1.East.ToString(CultureInfo.InvariantCulture);
                            elevationRight.DistanceText =
                                jobPoco.SinglePointPair.Item1.Elevation.ToString(CultureInfo.InvariantCulture);
                            SetSinglePointValue(
                                jobPoco.SinglePointPair.Item1.North - jobPoco.SinglePointPair.Item2.North,
                                jobPoco.SinglePointPair.Item1.East - jobPoco.SinglePointPair.Item2.East,
                                jobPoco.SinglePointPair.Item1.Elevation - jobPoco.SinglePointPair.Item2.Elevation);
                        }
                        else
                        {
                            apply.Visibility = ViewStates.Visible;
                            cancel.Visibility = ViewStates.Gone;
                            SetSinglePointValue(0, 0, 0);
                        }
                    }
                }
            }
        }

        private void CalcTypeChanged(bool visibility)
        {
            // Shows or hides the first custom action view, which is the preview action installed
            // in Initialize. In edit mode Initialize does not set actionViewList, so these checks
            // leave the action bar alone.
            if (actionViewList != null && actionViewList.Count > 0)
            {
                if (visibility)
                    actionViewList[0].Visibility = ViewStates.Visible;
                else
                    actionViewList[0].Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        ///     Setter and getter of Calc Sub Type Items.
        /// </summary>
        public List<string> CalcSubTypeItems
        {
            get { return calcSubTypeItems; }
            set { calcSubTypeItems = value; }
        }

        private List<string> calcSubTypeItems = new List<string>();

        private string selectedCalcSubTypeItem = string.Empty;

        /// <summary>
        ///     Setter and getter of Selected Calc Sub Type Item.
        /// </summary>
        public string SelectedCalcSubTypeItem
        {
            get { return selectedCalcSubTypeItem; }
            set
            {
                // Once the sub-type is selected, the add button is shown and the single point
                // widgets are hidden. Both point type lists are cleared. The right list is
                // refilled with the geodetic and then the earth-centred item, while the left
                // list's items depend on the sub-type.
                if (BaseViewMethods.SetSpinnerSelection(calcSubType,
                    BaseCollectionMethods.GetConstIndex(CalcSubTypeItems, value)))
                {
                    selectedCalcSubTypeItem = value;
                    add.Visibility = ViewStates.Visible;
                    ((ViewGroup) apply.Parent).Visibility = ViewStates.Gone;
                    singlePointResult.Visibility = ViewStates.Gone;

                    BaseCollectionMethods.CollectionViewClear(PointTypeItemsLeft, calcPointTypeAdapterLeft);
                    BaseCollectionMethods.CollectionViewClear(PointTypeItemsRight, calcPointTypeAdapterRight);

                    BaseCollectionMethods.CollectionViewAdd(PointTypeItemsRight, calcPointTypeAdapterRight,
                        Resources.GetString(Resource.String.WGS84DegMinSec));
                    BaseCollectionMethods.CollectionViewAdd(PointTypeItemsRight, calcPointTypeAdapterRight,
                        Resources.GetString(Resource.String.ECef));

                    // For the reference point sub-type both sides start on the earth-centred type,
                    // and the left side can also switch to geodetic.
                    if (selectedCalcSubTypeItem == Resources.GetString(Resource.String.ReferencePoint))
                    {
                        BaseCollectionMethods.CollectionViewAdd(PointTypeItemsLeft, calcPointTypeAdapterLeft,
                            Resources.GetString(Resource.String.ECef));
                        BaseCollectionMethods.CollectionViewAdd(PointTypeItemsLeft, calcPointTypeAdapterLeft,
                            Resources.GetString(Resource.String.WGS84DegMinSec));
                        SelectedPointTypeItemLeft = Resources.GetString(Resource.String.ECef);
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.ECef);
                    }
                    else if (selectedCalcSubTypeItem ==
                             Resources.GetString(Resource.String.SubtypeCalibrateHz) ||
                             selectedCalcSubTypeItem ==
                             Resources.GetString(Resource.String.SubtypeBackshightPoint) ||
                             selectedCalcSubTypeItem ==
                             Resources.GetString(Resource.String.SubtypeInstrumentPoint) ||
                             selectedCalcSubTypeItem ==
                             Resources.GetString(Resource.String.SubtypeOrientation) ||
                             selectedCalcSubTypeItem ==
                             Resources.GetString(Resource.String.SubtypeBothPoint))
                    {
                        // Every other listed sub-type gives the left side only the grid type and
                        // starts the right side on geodetic. A sub-type string not listed here
                        // leaves the left list empty and neither selection is made.
                        BaseCollectionMethods.CollectionViewAdd(PointTypeItemsLeft, calcPointTypeAdapterLeft,
                            Resources.GetString(Resource.String.CartesianGrid));
                        SelectedPointTypeItemLeft = Resources.GetString(Resource.String.CartesianGrid);
                        SelectedPointTypeItemRight = Resources.GetString(Resource.String.WGS84DegMinSec);
                    }
                }
            }
        }

        /// <summary>
        /// Setter and getter of point type items
        /// </summary>
        public List<string> PointTypeItemsLeft
        {
            get { return pointTypeItemsLeft; }
            set { pointTypeItemsLeft = value; }
        }

        private List<string> pointTypeItemsLeft = new List<string>();

        private string selectedPointTypeItemLeft;

        /// <summary>
        /// Setter and getter of selected point type item
        /// </summary>
        public string SelectedPointTypeItemLeft
        {
            get { return selectedPointTypeItemLeft; }
            set
            {
                // For a known item, exactly one of the three left tables is shown. An item that
                // matches none of the three resource strings is still stored, but the tables stay
                // as they were.
                if (BaseViewMethods.SetSpinnerSelection(calcPointTypeLeft,
                    BaseCollectionMethods.GetConstIndex(PointTypeItemsLeft, value)))
                {
                    selectedPointTypeItemLeft = value;
                    if (selectedPointTypeItemLeft == Resources.GetString(Resource.String.WGS84DegMinSec))
                    {
                        llhTableLeft.Visibility = ViewStates.Visible;
                        neeTableLeft.Visibility = ViewStates.Gone;
                        xyzTableLeft.Visibility = ViewStates.Gone;
                    }
                    else if (selectedPointTypeItemLeft == Resources.GetString(Resource.String.CartesianGrid))
                    {
                        llhTableLeft.Visibility = ViewStates.Gone;
                        neeTableLeft.Visibility = ViewStates.Visible;
                        xyzTableLeft.Visibility = ViewStates.Gone;
                    }
                    else if (selectedPointTypeItemLeft == Resources.GetString(Resource.String.ECef))
                    {
                        llhTableLeft.Visibility = ViewStates.Gone;
                        neeTableLeft.Visibility = ViewStates.Gone;
                        xyzTableLeft.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        /// <summary>
        ///     Setter and getter of point type items.
        /// </summary>
        public List<string> PointTypeItemsRight
        {
            get { return pointTypeItemsRight; }
            set { pointTypeItemsRight = value; }
        }

        private List<string> pointTypeItemsRight = new List<string>();

        private string selectedPointTypeItemRight;

        /// <summary>
        ///     Setter and getter of selected point type item.
        /// </summary>
        public string SelectedPointTypeItemRight
        {
            get { return selectedPointTypeItemRight; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(calcPointTypeRight,
                    BaseCollectionMethods.GetConstIndex(PointTypeItemsRight, value)))
                {
                    selectedPointTypeItemRight = value;
                    if (selectedPointTypeItemRight == Resources.GetString(Resource.String.WGS84DegMinSec))
                    {
                        llhTableRight.Visibility = ViewStates.Visible;
                        neeTableRight.Visibility = ViewStates.Gone;
                        xyzTableRight.Visibility = ViewStates.Gone;
                        // Besides switching tables, NextFocusForwardId moves focus from the right
                        // name field to the first field of the visible table: latitude for
                        // geodetic, north for grid and x for earth-centred.
                        calcPointNameRight.NextFocusForwardId = Resource.Id.latRight;
                    }
                    else if (selectedPointTypeItemRight == Resources.GetString(Resource.String.CartesianGrid))
                    {
                        llhTableRight.Visibility = ViewStates.Gone;
                        neeTableRight.Visibility = ViewStates.Visible;
                        xyzTableRight.Visibility = ViewStates.Gone;
                        calcPointNameRight.NextFocusForwardId = Resource.Id.northRight;
                    }
                    else if (selectedPointTypeItemRight == Resources.GetString(Resource.String.ECef))
                    {
                        llhTableRight.Visibility = ViewStates.Gone;
                        neeTableRight.Visibility = ViewStates.Gone;
                        xyzTableRight.Visibility = ViewStates.Visible;
                        calcPointNameRight.NextFocusForwardId = Resource.Id.xRight;
                    }
                }
            }
        }

        /// <summary>
        ///     Load point into controls
        /// </summary>
        /// <param name="pointLoad">point poco content</param>
        /// <param name="isLeft"> whether is left point</param>
        private void LoadPoint(PointPoco pointLoad, bool isLeft)
        {
            // Writes all nine coordinates of the point into the views of the chosen side,
            // whichever table is visible, so switching the point type afterwards still shows this
            // point's values. Numbers are written with InvariantCulture.
            try
            {
                if (isLeft)
                {
                    calcPointNameLeft.Text = pointLoad.Name;
                    northLeft.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    eastLeft.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    elevationLeft.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);

                    longLeft.AngleText = pointLoad.Longitude.ToString(CultureInfo.InvariantCulture);
                    latLeft.AngleText = pointLoad.Latitude.ToString(CultureInfo.InvariantCulture);
                    heightLeft.DistanceText = pointLoad.Height.ToString(CultureInfo.InvariantCulture);

                    xLeft.DistanceText = pointLoad.X.ToString(CultureInfo.InvariantCulture);
                    yLeft.DistanceText = pointLoad.Y.ToString(CultureInfo.InvariantCulture);
                    zLeft.DistanceText = pointLoad.Z.ToString(CultureInfo.InvariantCulture);

                    // The point becomes the left side's pending point. Its CoordinateType is then
                    // set by GetCoordinateTypeByString from the spinner item selected at this
                    // moment, not kept from its source, and IsPointClose and later saves rely on
                    // that type.
                    pointLeft = pointLoad;
                    pointLeft.CoordinateType =
                        AtomTypeParseMethods.GetCoordinateTypeByString(Resources, SelectedPointTypeItemLeft, Resource.String.WGS84DegMinSec, Resource.String.ECef);
                }
                else
                {
                    calcPointNameRight.Text = pointLoad.Name;
                    northRight.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    eastRight.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    elevationRight.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);

                    latRight.AngleText = pointLoad.Latitude.ToString(CultureInfo.InvariantCulture);
                    longRight.AngleText = pointLoad.Longitude.ToString(CultureInfo.InvariantCulture);
                    heightRight.DistanceText = pointLoad.Height.ToString(CultureInfo.InvariantCulture);

                    xRight.DistanceText = pointLoad.X.ToString(CultureInfo.InvariantCulture);
                    yRight.DistanceText = pointLoad.Y.ToString(CultureInfo.InvariantCulture);
                    zRight.DistanceText = pointLoad.Z.ToString(CultureInfo.InvariantCulture);

                    // Same as the left side; this point becomes Item1 of the pair that is stored
                    // later.
                    pointRight = pointLoad;
                    pointRight.CoordinateType =
                        AtomTypeParseMethods.GetCoordinateTypeByString(Resources, SelectedPointTypeItemRight, Resource.String.WGS84DegMinSec, Resource.String.ECef);
                }
            }
            catch (Exception exception)
            {
                // A failure is only logged, and assignments made before it stay in place, so the
                // views may show a partly loaded point.
                Log.Logger<SiteCalibrationActivity>(this).Error(exception.ToString());
            }
        }

        private void Preview(object sender, EventArgs e)
        {
            // The calculation string and this activity's type are passed as JSON under NavToKey.
            // SingleTop together with ClearTop makes Android reuse an existing pair list activity
            // in the task and close any activities above it, instead of stacking a new instance.
            var calcPointPairParam = new CalcPointPairParam();
            calcPointPairParam.calcType = Resources.GetString(Resource.String.plane_trans_inclined_plane);
            calcPointPairParam.typeActivity = GetType();
            var intent = new Intent(this, typeof(SiteCalibrationPointPairActivity));
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(calcPointPairParam));
            StartActivity(intent);
        }

        #endregion

        #region Utils Methods

        /// <summary>
        /// Init receiver
        /// </summary>
        private void InitReceiver()
        {
            // The receiver calls CloseHandler for broadcasts with the CloseSiteCalibration action,
            // and the page then closes through HideAndClose.
            closeReceiver = new ActionReceiver(CloseHandler);
            IntentFilter intentFilter = new IntentFilter(AtomBroadcastCode.CloseSiteCalibration);
            RegisterReceiver(closeReceiver, intentFilter);
        }

        /// <summary>
        /// Close handler
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        private void CloseHandler(Context context, Intent intent)
        {
            HideAndClose();
        }

        /// <summary>
        /// Load data from fragment
        /// </summary>
        /// <param name="obj">point poco</param>
        private void LeftPointFragment_OnLoadPoint(PointPoco obj)
        {
            // A point picked in the left fragment goes straight to LoadPoint and replaces
            // pointLeft.
            LoadPoint(obj, true);
        }

        /// <summary>
        /// Load edit point to fragment
        /// </summary>
        /// <returns></returns>
        private PointPoco LeftPointFragment_OnGetEditPoint()
        {
            // Returns null unless InitConfig ran in edit mode, because modifyLeft is assigned
            // nowhere else.
            return modifyLeft;
        }
        
        /// <summary>
        /// Load data from fragment
        /// </summary>
        /// <param name="obj">point poco</param>
        private void RightPointFragment_OnLoadPoint(PointPoco obj)
        {
            // A point picked in the right fragment replaces pointRight through LoadPoint.
            LoadPoint(obj, false);
        }

        /// <summary>
        /// Load edit point to fragment
        /// </summary>
        /// <returns></returns>
        private PointPoco RightPointFragment_OnGetEditPoint()
        {
            // Like the left handler, this returns null outside edit mode.
            return modifyRight;
        }
        #endregion
    }
}
