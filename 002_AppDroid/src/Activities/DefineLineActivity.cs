/*
 * Defines and saves one geometric element of the kind named in the incoming navigation parameter:
 * a straight line between two points, an arc, or a transition. That parameter arrives as JSON in
 * the intent. It decides which table rows are visible, which existing elements are loaded for the
 * duplicate-name check, and which Define method the Add button runs. Four point-picker fragments
 * deliver points through their OnLoadPoint callbacks. Spinner choices reach private fields through
 * property setters, which also rearrange the arc and transition rows. Each Define method validates
 * inputs one by one, stops at the first popup, computes any derived geometry with the cogo service
 * and saves through the data service. It then either returns the saved element to the calling
 * activity or suggests the next name and shows a toast.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using App.Droid.Methods;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. Because locale, keyboard, orientation, screen-size and layout-direction
    /// changes are declared as handled by the activity, Android does not recreate it for them, so
    /// the loaded lists and picked points survive those changes.
    /// </summary>
    [Activity(Label = "DefinePointsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class DefineLineActivity : AtomBaseActivity
    {
        #region Field - View

        /// <summary>
        /// Name of the new element. It is required, checked against the names loaded for the
        /// current line type, and advanced with NextNameWithNumber after a save that stays on this
        /// screen.
        /// </summary>
        private EditText name;
        /// <summary>
        /// Each spinner and input below has a TableRow partner. InitViewVisibility and the
        /// SelectedArcTypeItem setter show or hide the row, not the control inside it.
        /// </summary>
        private TableRow arcTypeRow;
        private Spinner arcType;
        private TableRow transitionTypeRow;
        private Spinner transitionType;
        private TableRow directionRow;
        private Spinner direction;
        private TableRow centerAtChordRow;
        private Spinner centerAtChord;
        private TableRow startPointRow;
        /// <summary>
        /// The start, end, center and arc point TextViews only display picked point names.
        /// Validation compares these texts, so two different points with the same name are treated
        /// as the same point.
        /// </summary>
        private TextView startPoint;
        private TableRow endPointRow;
        private TextView endPoint;
        private TableRow centerPointRow;
        private TextView centerPoint;
        private TableRow arcPointRow;
        private TextView arcPoint;
        private TableRow arcRadiusRow;
        /// <summary>
        /// Read only by DefineArc. Its text is parsed and passed to CalcGeometryArcPoco for every
        /// arc type, but only the radius-based branch validates it first.
        /// </summary>
        private DistanceEditText arcRadius;
        private TableRow azimuthRow;
        private AngleEditText azimuth;
        private TableRow lengthRow;
        private DistanceEditText length;
        private TableRow startRadiusRow;
        private DistanceEditText startRadius;
        /// <summary>
        /// When checked, startRadius holds the text of Constants.infinity and is disabled. Choosing
        /// the clothoid transition type checks this box automatically.
        /// </summary>
        private CheckBox startRadiusMax;
        private TableRow endRadiusRow;
        private DistanceEditText endRadius;
        private CheckBox endRadiusMax;
        /// <summary>
        /// Spacing used by all three line types. It must parse, be nonzero, and not exceed the
        /// length or span of the element being defined.
        /// </summary>
        private DistanceEditText interval;
        /// <summary>
        /// Station copied onto the saved element; InitConfig resets it to 0.
        /// </summary>
        private StationEditText startStation;
        private Button add;

        #endregion

        #region Field - Adatper

        /// <summary>
        /// Created in FindViews over the item lists and filled in InitFields through
        /// CollectionViewAdd, so a spinner shows no choices until both steps have run.
        /// </summary>
        private ArrayAdapter<string> arcTypeAdapter;
        private ArrayAdapter<string> transitionTypeAdapter;
        private ArrayAdapter<string> directionAdapter;
        private ArrayAdapter<string> centerAtChordAdapter;

        #endregion

        #region Field - ValueType and Class

        /// <summary>
        /// Navigation parameter read in Initialize. Its lineType drives the whole screen. A
        /// non-null typeActivity makes a successful save hand the element back to that activity
        /// instead of staying here.
        /// </summary>
        private DefineLinesParam defineParam;
        /// <summary>
        /// Active job fetched in InitConfig. It is given to every point fragment and used for trial
        /// limits, dataset lookup and the coordinate-system test in TransformPoint.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Points delivered by the fragments, null until picked. The Define methods only check for
        /// them through the matching TextView being non-empty.
        /// </summary>
        private PointPoco startPosition;
        private PointPoco endPosition;
        private PointPoco centerPosition;
        private PointPoco arcPosition;
        /// <summary>
        /// Shown while existing elements load; dismissed by the load continuation, and again in
        /// DestroyObjects.
        /// </summary>
        private ProgressDialogView progress;
        /// <summary>
        /// Existing elements of the job, used only to reject a duplicate name. Only the list for
        /// the current lineType is loaded; the other two stay the empty lists created in
        /// InitFields.
        /// </summary>
        private List<LinePoco> lines;
        private List<ArcPoco> arcs;
        private List<TransitionPoco> transitions;
        /// <summary>
        /// Set by GetCrs through its ref parameter at the same time as crs. Both are passed to
        /// SaveArc and SaveTransition.
        /// </summary>
        private bool isGridCoor;
        private Brimeto.Ems.Lsi.ICrs crs;

        #endregion

        #region Field - Fragment

        /// <summary>
        /// Each container hosts a GetElementFragment created in InitConfig. If the container is
        /// missing from the layout, its fragment stays null, which DestroyEvents allows for.
        /// </summary>
        private FrameLayout startPointContainer;
        private GetElementFragment startPointFragment;
        private FrameLayout endPointContainer;
        private GetElementFragment endPointFragment;
        private FrameLayout centerPointContainer;
        private GetElementFragment centerPointFragment;
        private FrameLayout arcPointContainer;
        private GetElementFragment arcPointFragment;

        #endregion

        #region Field - Getter and Setter

        /// <summary>
        /// Backing lists of localized spinner labels. The selected fields hold the chosen label
        /// text, and the Define methods turn labels back into enum values through
        /// AtomTypeParseMethods.
        /// </summary>
        private List<string> arcTypeItems = new List<string>();
        private string selectedArcTypeItem;
        private List<string> transitionTypeItems = new List<string>();
        private string selectedTransitionTypeItem;
        private List<string> directionItems = new List<string>();
        private string selectedDirectionItem;
        private List<string> centerAtChordItems = new List<string>();
        private string selectedCenterAtChordItem;

        #endregion

        protected override void SetContentView()
        {
            // One layout carries the rows for all three line types. InitViewVisibility later hides
            // the rows that do not apply.
            SetContentView(Resource.Layout.activity_define_points);
        }

        protected override void Initialize()
        {
            // Deserialized before base.Initialize so that defineParam is already set for any later
            // step that reads lineType, such as InitViewVisibility.
            defineParam = JsonConvert.DeserializeObject<DefineLinesParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            //Action Bar
            if (ActionBar != null)
            {
                // The title stays empty when lineType matches none of the three kinds.
                var subPageName = string.Empty;

                if (defineParam.lineType == LineType.Straight)
                {
                    subPageName = Resources.GetString(Resource.String.define_line_title);
                }
                else if (defineParam.lineType == LineType.Arc)
                {
                    subPageName = Resources.GetString(Resource.String.define_lines_type_arc_label);
                }
                else if (defineParam.lineType == LineType.Transition)
                {
                    subPageName = Resources.GetString(Resource.String.define_lines_type_transition_label);
                }

                // The title combines the line-type label with the active job.
                AtomActionBarMethods.SetTitle(ActionBar, subPageName, PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Removes every handler attached in InitConfig and InitViews. Each null check covers a
        /// fragment or view that was never created.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (startPointFragment != null)
                startPointFragment.OnLoadPoint -= StartPointFragment_OnLoadPoint;
            if (endPointFragment != null)
                endPointFragment.OnLoadPoint -= EndPointFragment_OnLoadPoint;
            if (centerPointFragment != null)
                centerPointFragment.OnLoadPoint -= CenterPointFragment_OnLoadPoint;

            if (arcPointFragment != null)
                arcPointFragment.OnLoadPoint -= ArcPointFragment_OnLoadPoint;

            if (arcType != null)
                arcType.ItemSelected -= ArcType_ItemSelected;

            if (transitionType != null)
                transitionType.ItemSelected -= TransitionType_ItemSelected;

            if (direction != null)
                direction.ItemSelected -= Direction_ItemSelected;

            if (centerAtChord != null)
                centerAtChord.ItemSelected -= CenterAtChord_ItemSelected;

            if (startRadiusMax != null)
                startRadiusMax.CheckedChange -= StartRadiusMax_CheckedChange;

            if (endRadiusMax != null)
                endRadiusMax.CheckedChange -= EndRadiusMax_CheckedChange;
            if (add != null)
                add.Click -= defineLineAdd_Click;

        }

        protected override void DestroyObjects()
        {
            // Dismisses the loading dialog in case the activity goes away while the load is still
            // running.
            if (progress != null) progress.Dismiss();
        }

        #region Initialize

        protected override void FindViews()
        {
            // Every lookup goes through viewList. The spinner adapters are created here over the
            // item lists, which InitFields fills afterwards.
            name = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.name);

            arcTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.arcTypeRow);
            arcType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.arcType);
            // The adapter is built over ArcTypeItems, which is the list that CollectionViewAdd
            // later adds labels to.
            arcTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.row_of_spinner_item, ArcTypeItems);
            arcTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_list_item);
            arcType.Adapter = arcTypeAdapter;

            transitionTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.transitionTypeRow);
            transitionType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.transitionType);
            transitionTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.row_of_spinner_item, TransitionTypeItems);
            transitionTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_list_item);
            transitionType.Adapter = transitionTypeAdapter;

            directionRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.directionRow);
            direction = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.direction);
            directionAdapter = new ArrayAdapter<string>(this, Resource.Layout.row_of_spinner_item, DirectionItems);
            directionAdapter.SetDropDownViewResource(Resource.Layout.spinner_list_item);
            direction.Adapter = directionAdapter;

            centerAtChordRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.centerAtChordRow);
            centerAtChord = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.centerAtChord);
            centerAtChordAdapter = new ArrayAdapter<string>(this, Resource.Layout.row_of_spinner_item, CenterAtChordItems);
            centerAtChordAdapter.SetDropDownViewResource(Resource.Layout.spinner_list_item);
            centerAtChord.Adapter = centerAtChordAdapter;

            startPointRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.startPointRow);
            startPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.startPoint);
            endPointRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.endPointRow);
            endPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.endPoint);
            centerPointRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.centerPointRow);
            centerPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.centerPoint);
            arcPointRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.arcPointRow);
            arcPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.arcPoint);

            arcRadiusRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.arcRadiusRow);
            arcRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.arcRadius);
            azimuthRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.azimuthRow);
            azimuth = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.azimuth);
            lengthRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.lengthRow);
            length = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.length);
            startRadiusRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.startRadiusRow);
            startRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.startRadius);
            startRadiusMax = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.startRadiusMax);
            endRadiusRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.endRadiusRow);
            endRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.endRadius);
            endRadiusMax = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.endRadiusMax);

            interval = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.interval);
            startStation = BaseViewMethods.FindViewById<StationEditText>(viewList, this, Resource.Id.startStation);
            add = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.defineLineAdd);

            // Visibility is set here because the rows have just been found and defineParam is
            // already known.
            InitViewVisibility();
        }

        /// <summary>
        /// Straight keeps only the start and end point rows among the optional ones. Arc shows its
        /// rows and hides the transition rows; the arc-type setter refines this once a type is
        /// chosen. Transition shows direction, type, azimuth, length and radius rows and hides the
        /// end point. Any other lineType leaves the layout's own visibility.
        /// </summary>
        private void InitViewVisibility()
        {
            if (defineParam.lineType == LineType.Straight)
            {
                arcTypeRow.Visibility = directionRow.Visibility = centerAtChordRow.Visibility = centerPointRow.Visibility = arcPointRow.Visibility
                    = arcRadiusRow.Visibility = transitionTypeRow.Visibility = azimuthRow.Visibility = lengthRow.Visibility
                    = startRadiusRow.Visibility = endRadiusRow.Visibility = ViewStates.Gone;
                endPointRow.Visibility = ViewStates.Visible;
            }
            else if (defineParam.lineType == LineType.Arc)
            {
                arcTypeRow.Visibility = directionRow.Visibility = centerAtChordRow.Visibility = centerPointRow.Visibility = arcPointRow.Visibility
                    = arcRadiusRow.Visibility = ViewStates.Visible;
                transitionTypeRow.Visibility = azimuthRow.Visibility = lengthRow.Visibility = startRadiusRow.Visibility
                    = endRadiusRow.Visibility = ViewStates.Gone;
                endPointRow.Visibility = ViewStates.Visible;
            }
            else if (defineParam.lineType == LineType.Transition)
            {
                arcTypeRow.Visibility = centerAtChordRow.Visibility = centerPointRow.Visibility = arcPointRow.Visibility
                    = arcRadiusRow.Visibility = ViewStates.Gone;
                directionRow.Visibility = transitionTypeRow.Visibility = azimuthRow.Visibility = lengthRow.Visibility
                    = startRadiusRow.Visibility = endRadiusRow.Visibility = ViewStates.Visible;
                // A transition's end point is computed from start, azimuth and length, so the user
                // picks no end point.
                endPointRow.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
            // The dialog is created here and shown in InitConfig while the existing elements load.
            progress = new ProgressDialogView(this, Resource.String.progress_message_search, true);

            // Start as empty lists so the duplicate-name checks run even if loading fails or
            // returns nothing.
            lines = new List<LinePoco>();
            arcs = new List<ArcPoco>();
            transitions = new List<TransitionPoco>();

            // Insertion order sets spinner positions: straight, center, chord. The setters compare
            // label text rather than positions.
            ArcTypeItems.CollectionViewAdd(arcTypeAdapter, Resources.GetString(Resource.String.define_lines_arctype_straight_label));
            ArcTypeItems.CollectionViewAdd(arcTypeAdapter, Resources.GetString(Resource.String.define_lines_arctype_center_label));
            ArcTypeItems.CollectionViewAdd(arcTypeAdapter, Resources.GetString(Resource.String.define_lines_arctype_chord_label));

            TransitionTypeItems.CollectionViewAdd(transitionTypeAdapter, Resources.GetString(Resource.String.define_lines_transitiontype_custom_label));
            TransitionTypeItems.CollectionViewAdd(transitionTypeAdapter, Resources.GetString(Resource.String.define_lines_transitiontype_clothoid_label));

            // Clockwise is at position 0 and anticlockwise at position 1. GetLineDirection later
            // turns the stored label into a LineDirection.
            DirectionItems.CollectionViewAdd(directionAdapter, Resources.GetString(Resource.String.define_lines_direction_clockwise_label));
            DirectionItems.CollectionViewAdd(directionAdapter, Resources.GetString(Resource.String.define_lines_direction_anticlockwise_label));

            CenterAtChordItems.CollectionViewAdd(centerAtChordAdapter, Resources.GetString(Resource.String.define_lines_centeratchord_right_label));
            CenterAtChordItems.CollectionViewAdd(centerAtChordAdapter, Resources.GetString(Resource.String.define_lines_centeratchord_left_label));
        }

        protected override void InitConfig()
        {
            try
            {
                // Every session starts at station 0 until the user edits it.
                startStation.Station = 0;

                // The job must be fetched before the fragments are created, because each fragment
                // receives jobPoco.
                jobPoco = PlateauService.jobService.GetActiveJob();

                // isGridCoor is filled through ref together with the returned crs.
                crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);

                #region get element fragment

                // All four pickers are created whatever the line type; hidden rows just keep
                // theirs out of view.
                InitGetElementFragmentStartPoint();
                InitGetElementFragmentEndPoint();
                InitGetElementFragmentCenterPoint();
                InitGetElementFragmentArcPoint();

                #endregion

                // Only the list for the current line type is loaded, since only that list feeds
                // the duplicate-name check.
                if (defineParam.lineType == LineType.Straight)
                {
                    // The continuation runs on the UI synchronization context, so Dismiss and the
                    // list assignment happen on the main thread. A faulted or canceled task, a
                    // null result or an empty result leaves the empty list from InitFields.
                    PlateauService.dataService.ListLinesOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FeatureFlag.ALL, FeatureSourceType.ALL)
                   .ContinueWith(x =>
                       {
                           progress.Dismiss();

                           if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                           {
                               lines = x.Result;
                            }
                       }, TaskScheduler.FromCurrentSynchronizationContext());

                    // The continuation is posted to the UI context, so it cannot run before this
                    // Show, even if the load has already finished.
                    progress.Show();
                }
                else if (defineParam.lineType == LineType.Arc)
                {
                    PlateauService.dataService.ListArcsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FeatureFlag.ALL, FeatureSourceType.ALL)
                   .ContinueWith(x =>
                       {
                           progress.Dismiss();

                           if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                           {
                               arcs = x.Result;
                            }
                       }, TaskScheduler.FromCurrentSynchronizationContext());

                    progress.Show();
                }
                else if (defineParam.lineType == LineType.Transition)
                {
                    PlateauService.dataService.ListTransitionsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FeatureFlag.ALL, FeatureSourceType.ALL)
                   .ContinueWith(x =>
                       {
                           progress.Dismiss();

                           if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                           {
                               transitions = x.Result;
                            }
                       }, TaskScheduler.FromCurrentSynchronizationContext());

                    progress.Show();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged. The remaining setup steps in the try block are then
                // skipped.
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// When the container exists, creates a point-only picker bound to the job, subscribes the
        /// start-point handler, and places the picker with a fragment transaction.
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.startPointContainer);
            if (startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = jobPoco;
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;
                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;
                if (!startPointFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    // Replace removes any fragment already in the container, so calling this again
                    // swaps in a new picker instead of stacking a second one.
                    transaction.Replace(Resource.Id.startPointContainer, startPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Same steps as the start picker, wired to the end-point handler and container.
        /// </summary>
        private void InitGetElementFragmentEndPoint()
        {
            endPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.endPointContainer);
            if (endPointContainer != null)
            {
                endPointFragment = new GetElementFragment();
                endPointFragment.JobPoco = jobPoco;
                endPointFragment.ElementType = AtomElementType.Point;
                endPointFragment.IsHorizontal = false;
                endPointFragment.OnLoadPoint += EndPointFragment_OnLoadPoint;
                if (!endPointFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.endPointContainer, endPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Same steps as the start picker, wired to the center-point handler and container.
        /// </summary>
        private void InitGetElementFragmentCenterPoint()
        {
            centerPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.centerPointContainer);
            if (centerPointContainer != null)
            {
                centerPointFragment = new GetElementFragment();
                centerPointFragment.JobPoco = jobPoco;
                centerPointFragment.ElementType = AtomElementType.Point;
                centerPointFragment.IsHorizontal = false;
                centerPointFragment.OnLoadPoint += CenterPointFragment_OnLoadPoint;
                if (!centerPointFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.centerPointContainer, centerPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Same steps as the start picker, wired to the arc-point handler and container.
        /// </summary>
        private void InitGetElementFragmentArcPoint()
        {
            arcPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.arcPointContainer);
            if (arcPointContainer != null)
            {
                arcPointFragment = new GetElementFragment();
                arcPointFragment.JobPoco = jobPoco;
                arcPointFragment.ElementType = AtomElementType.Point;
                arcPointFragment.IsHorizontal = false;
                arcPointFragment.OnLoadPoint += ArcPointFragment_OnLoadPoint;

                if (!arcPointFragment.IsAdded)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.arcPointContainer, arcPointFragment);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Hooks up the spinners, the two max-radius check boxes and the Add button. DestroyEvents
        /// removes these same handlers.
        /// </summary>
        protected override void InitViews()
        {
            arcType.ItemSelected += ArcType_ItemSelected;
            transitionType.ItemSelected += TransitionType_ItemSelected;
            direction.ItemSelected += Direction_ItemSelected;
            centerAtChord.ItemSelected += CenterAtChord_ItemSelected;
            startRadiusMax.CheckedChange += StartRadiusMax_CheckedChange;
            endRadiusMax.CheckedChange += EndRadiusMax_CheckedChange;

            add.Click += defineLineAdd_Click;
        }

        /// <summary>
        /// Compares the spinner's Tag with the chosen position. When they differ, it passes the
        /// label through SelectedArcTypeItem, whose setter also updates row visibility. Any
        /// exception is logged.
        /// </summary>
        private void ArcType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The property is used rather than the field so that the row layout follows the
                // choice.
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                    SelectedArcTypeItem = ArcTypeItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the arc type. The setter here also toggles the start-radius max box.
        /// </summary>
        private void TransitionType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                    SelectedTransitionTypeItem = TransitionTypeItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern. The direction setter only stores the label.
        /// </summary>
        private void Direction_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                    SelectedDirectionItem = DirectionItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern. The chord-side setter only stores the label.
        /// </summary>
        private void CenterAtChord_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                    SelectedCenterAtChordItem = CenterAtChordItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Checking fills startRadius with infinity and locks it. Unchecking empties and unlocks
        /// it, so a radius must then be typed.
        /// </summary>
        private void StartRadiusMax_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    // Invariant culture keeps the number's text the same whatever the device
                    // locale is.
                    startRadius.DistanceText = Constants.infinity.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    startRadius.DistanceText = string.Empty;
                }
                // Disabled while checked so the infinity text cannot be edited.
                startRadius.Enabled = !e.IsChecked;
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Mirror of StartRadiusMax_CheckedChange for the end radius.
        /// </summary>
        private void EndRadiusMax_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    endRadius.DistanceText = Constants.infinity.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    endRadius.DistanceText = string.Empty;
                }
                endRadius.Enabled = !e.IsChecked;
            }
            catch (Exception ex)
            {
                Log.Logger<DefineLineActivity>(this).Error(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Validate input and define the element of the selected line type.
        /// </summary>
        private void defineLineAdd_Click(object sender, EventArgs e)
        {
            // Hides the keyboard first so that any popup below is not covered.
            this.HideKeyboard(CurrentFocus);

            // The name check is shared by all three types and happens before the type-specific
            // validation.
            if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, name.Text, Resource.String.define_line_name_label))
                return;

            if (defineParam.lineType == LineType.Straight)
            {
                DefineStraightLine();
            }
            else if (defineParam.lineType == LineType.Arc)
            {
                DefineArc();
            }
            else if (defineParam.lineType == LineType.Transition)
            {
                DefineTransition();
            }
        }

        /// <summary>
        /// Validate input for define straight line, call db service methods, handle coorSys/position and showing result.
        /// </summary>
        private void DefineStraightLine()
        {
            // The trial limit on the number of lines is checked before any input.
            if (AtomTrialMethods.IsLineNumberExceed(this, jobPoco)) return;

            // Rejects a name already used by a line loaded in InitConfig.
            if (BaseValidateMethods.IsInputExist(this, name.Text, lines.Select(t => t.Name).ToList()))
                return;

            // Empty text means the picker has not delivered a point yet.
            if (string.IsNullOrWhiteSpace(startPoint.Text) || string.IsNullOrWhiteSpace(endPoint.Text))
            {
                BasePopupMethods.AlertOK(this, Resource.String.collect_msg_geometry_empty);
                return;
            }

            // Start and end are compared by name, not by coordinates.
            if (startPoint.Text.Equals(endPoint.Text))
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_line_samest_point);
                return;
            }

            // The interval must be present and a number before it is parsed.
            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, interval.DistanceText, Resource.String.define_arc_interval_label))
                return;

            var intv = ValueParseMethods.DoubleParse(interval.DistanceText);
            // Rejects an interval equal to zero; the test uses the absolute value.
            if (Math.Abs(intv) < double.Epsilon)
            {
                // Fills the template with the interval label for X and "0" for Y.
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_arc_interval_label)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            // The interval cannot exceed the horizontal distance between the points. For example,
            // points 10 apart with interval 25 give an alert; with interval 5 the method goes on
            // to save.
            if (PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(startPosition, endPosition) < intv)
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_line_interval_error);
                return;
            }

            LinePoco line = new LinePoco();
            line.Name = name.Text;
            // The new line goes into the job's dataset for creator-sourced features.
            line.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(FeatureSourceType.Creator, jobPoco.DataSetList);
            line.StartPosition = startPosition;
            line.EndPosition = endPosition;
            line.Interval = intv;
            line.StartStation = startStation.Station;
            var result = PlateauService.dataService.SaveLine(line, true);
            if (!result.Status.IsSuccess())
            {
                BaseValidateMethods.ShowSaveFailResult(this, result, Resource.String.define_line_title);
                return;
            }

            // When opened for a result, the saved line is returned to the caller and this screen
            // closes.
            if (defineParam != null && defineParam.typeActivity != null)
            {
                SetResult(line);
                return;
            }

            // Stays open for another definition and suggests the next numbered name.
            name.Text = BaseTextMethods.NextNameWithNumber(name.Text);

            BasePopupMethods.ToastShow(this, Resource.String.define_line_success, ToastLength.Short);
        }

        /// <summary>
        /// Validate input for define arc, call db service methods, handle coorSys/position and showing result.
        /// </summary>
        private void DefineArc()
        {
            // The trial limit on arcs is checked before any input.
            if (AtomTrialMethods.IsArcNumberExceed(this, jobPoco)) return;

            // Rejects a name already used by an arc loaded in InitConfig.
            if (BaseValidateMethods.IsInputExist(this, name.Text, arcs.Select(t => t.Name).ToList()))
                return;

            // Every arc type needs both a start point and an end point.
            if (string.IsNullOrWhiteSpace(startPoint.Text) || string.IsNullOrWhiteSpace(endPoint.Text))
            {
                BasePopupMethods.AlertOK(this, Resource.String.collect_msg_geometry_empty);
                return;
            }

            // Both values are parsed from the stored labels now. For a chord-defined arc the
            // direction is overwritten below.
            var lineDirection = AtomTypeParseMethods.GetLineDirection(Resources, selectedDirectionItem);
            var arcCenterLiesAtChord = AtomTypeParseMethods.GetArcCenterLiesAtChord(Resources, selectedCenterAtChordItem);

            // The arc type decides which extra input is required: a center point, a radius or an
            // arc point.
            ArcType arcType = AtomTypeParseMethods.GetArcType(Resources, selectedArcTypeItem);
            if (arcType == ArcType.ByCenterPoint)
            {
                if (string.IsNullOrWhiteSpace(centerPoint.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.collect_msg_geometry_empty);
                    return;
                }
                // All three named points must be different from each other.
                if (startPoint.Text.Equals(endPoint.Text) || startPoint.Text.Equals(centerPoint.Text) || endPoint.Text.Equals(centerPoint.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.define_arc_center_error);
                    return;
                }
            }
            else if (arcType == ArcType.ByRadius)
            {
                if (startPoint.Text.Equals(endPoint.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.define_arc_center_error);
                    return;
                }
                // Radius is checked only for this type, because only this type reads it.
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, arcRadius.DistanceText, Resource.String.define_arc_radius_label))
                    return;

                if (Math.Abs(ValueParseMethods.DoubleParse(arcRadius.DistanceText)) < double.Epsilon)
                {
                    BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_arc_radius_label)).Replace(ConstValue.StringReplaceY, "0"));
                    return;
                }
            }
            else if (arcType == ArcType.ByChord)
            {
                if (string.IsNullOrWhiteSpace(arcPoint.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.collect_msg_geometry_empty);
                    return;
                }
                if (startPoint.Text.Equals(endPoint.Text) || startPoint.Text.Equals(arcPoint.Text) || endPoint.Text.Equals(arcPoint.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.define_arc_center_error);
                    return;
                }
                // Direction comes from the three points, not from the direction spinner, which is
                // hidden for this type. If start, end and arc point run clockwise, the direction
                // is Right; otherwise it is Left.
                lineDirection = PlateauService.cogoService.IsClockwise(startPosition, endPosition, arcPosition) ? LineDirection.Right : LineDirection.Left;
            }

            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, interval.DistanceText, Resource.String.define_arc_interval_label))
                return;

            var intv = ValueParseMethods.DoubleParse(interval.DistanceText);
            if (Math.Abs(intv) < double.Epsilon)
            {
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_arc_interval_label)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            // The radius text is parsed for every arc type. The points for the other types may
            // still be null when passed here.
            var geometryArc = PlateauService.cogoService.CalcGeometryArcPoco(arcType, lineDirection, arcCenterLiesAtChord, startPosition, endPosition, centerPosition, arcPosition, ValueParseMethods.DoubleParse(arcRadius.DistanceText));

            // A null result means no arc could be built from the inputs. The alert reuses the arc
            // title string.
            if (geometryArc == null)
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_arc_title);
                return;
            }

            // Stores both the picked points and the computed start angle, end angle, center and
            // radius.
            ArcPoco arc = new ArcPoco();
            arc.Name = name.Text;
            arc.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(FeatureSourceType.Creator, jobPoco.DataSetList);
            arc.StartAngle = geometryArc.StartAngle;
            arc.EndAngle = geometryArc.EndAngle;
            arc.Center = geometryArc.Center;
            arc.Radius = geometryArc.Radius;
            arc.StartPoint = startPosition;
            arc.EndPoint = endPosition;
            arc.CenterPoint = centerPosition;
            arc.ArcPoint = arcPosition;
            arc.ArcType = arcType;
            arc.Direction = lineDirection;
            arc.ArcCenterLiesAtChord = arcCenterLiesAtChord;
            arc.Interval = intv;
            arc.StartStation = startStation.Station;

            // Length is computed from the assembled arc, so it must follow the geometry
            // assignments. For example, a half circle of radius 10 is about 31.4 long, so interval
            // 40 is rejected and interval 5 passes.
            arc.Length = PlateauService.cogoService.CalcArcLength(arc);
            if (arc.Length < intv)
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_arc_interval_error);
                return;
            }

            // Saved with the job's crs, the default crs and the grid flag found in InitConfig.
            var result = PlateauService.dataService.SaveArc(arc, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, true);
            if (!result.Status.IsSuccess())
            {
                BaseValidateMethods.ShowSaveFailResult(this, result, Resource.String.define_arc_title);
                return;
            }

            // Same return-to-caller branch as for straight lines.
            if (defineParam != null && defineParam.typeActivity != null)
            {
                SetResult(arc);
                return;
            }

            name.Text = BaseTextMethods.NextNameWithNumber(name.Text);

            BasePopupMethods.ToastShow(this, Resource.String.define_arc_success, ToastLength.Short);
        }

        /// <summary>
        /// Validate input for define transition, call db service methods, handle coorSys/position and showing result.
        /// </summary>
        private void DefineTransition()
        {
            // The trial limit on transitions is checked before any input.
            if (AtomTrialMethods.IsTransitionNumberExceed(this, jobPoco)) return;

            // Rejects a name already used by a transition loaded in InitConfig.
            if (BaseValidateMethods.IsInputExist(this, name.Text, transitions.Select(t => t.Name).ToList()))
                return;

            // Only the start point is picked; the end is computed from the other inputs.
            if (string.IsNullOrWhiteSpace(startPoint.Text))
            {
                BasePopupMethods.AlertOK(this, Resource.String.collect_msg_geometry_empty);
                return;
            }

            // Azimuth, length, both radii and interval must each be present and numeric. All
            // except azimuth must also be nonzero.
            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, azimuth.AngleText, Resource.String.define_transition_start_azimuth))
                return;

            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, length.DistanceText, Resource.String.define_transition_length))
                return;

            if (Math.Abs(ValueParseMethods.DoubleParse(length.DistanceText)) < double.Epsilon)
            {
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_transition_length)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            // These checks apply to whatever text the field holds, including the text written by
            // the max check box.
            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, startRadius.DistanceText, Resource.String.define_transition_start_radius))
                return;

            if (Math.Abs(ValueParseMethods.DoubleParse(startRadius.DistanceText)) < double.Epsilon)
            {
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_transition_start_radius)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, endRadius.DistanceText, Resource.String.define_transition_end_radius))
                return;

            if (Math.Abs(ValueParseMethods.DoubleParse(endRadius.DistanceText)) < double.Epsilon)
            {
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_transition_end_radius)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, interval.DistanceText, Resource.String.define_arc_interval_label))
                return;

            var _interval = ValueParseMethods.DoubleParse(interval.DistanceText);
            if (Math.Abs(_interval) < double.Epsilon)
            {
                BasePopupMethods.AlertOK(this, this.Resources.GetString(Resource.String.define_validation_greater_than).Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.define_arc_interval_label)).Replace(ConstValue.StringReplaceY, "0"));
                return;
            }

            // The curve cannot be shorter than the interval. For example, length 5 with interval
            // 10 is rejected, while length 50 with interval 10 passes.
            if (ValueParseMethods.DoubleParse(length.DistanceText) < _interval)
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_transition_interval_error);
                return;
            }

            // The start point is stored both as StartPointGeometry and as StartPoint.
            var transition = new TransitionPoco();
            transition.Name = name.Text;
            transition.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(FeatureSourceType.Creator, jobPoco.DataSetList);
            transition.TransitionType = AtomTypeParseMethods.GetTransitionType(Resources, selectedTransitionTypeItem);
            transition.Direction = AtomTypeParseMethods.GetLineDirection(Resources, selectedDirectionItem);
            transition.StartPointGeometry = startPosition;
            transition.Azimuth = ValueParseMethods.DoubleParse(azimuth.AngleText);
            transition.Length = ValueParseMethods.DoubleParse(length.DistanceText);
            transition.StartRadius = ValueParseMethods.DoubleParse(startRadius.DistanceText);
            transition.EndRadius = ValueParseMethods.DoubleParse(endRadius.DistanceText);
            transition.StartPoint = startPosition;
            transition.Interval = _interval;
            transition.StartStation = startStation.Station;

            // Evaluates the transition at a station equal to its own length, which gives the end
            // coordinate.
            var TransitionGeometry = PlateauService.cogoService.CalcTransitionCoordinateByStation(transition, transition.Length);
            // Rejects a missing end, or an end whose straight-line distance from the start is at
            // least the curve length. For example, with length 100 an end 100 or more away gives
            // the alert.
            if (TransitionGeometry == null || PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(startPosition, TransitionGeometry) >= transition.Length)
            {
                BasePopupMethods.AlertOK(this, Resource.String.define_transition_query_error);
                return;
            }
            // The end point is set only after the computed end has passed the check above.
            transition.EndPointGeometry = TransitionGeometry;

            var result = PlateauService.dataService.SaveTransition(transition, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, true);
            if (!result.Status.IsSuccess())
            {
                BaseValidateMethods.ShowSaveFailResult(this, result, Resource.String.define_transition_title);
                return;
            }

            if (defineParam != null && defineParam.typeActivity != null)
            {
                SetResult(transition);
                return;
            }

            name.Text = BaseTextMethods.NextNameWithNumber(name.Text);

            BasePopupMethods.ToastShow(this, Resource.String.define_transition_success, ToastLength.Short);
        }

        #region Method

        /// <summary>
        /// Builds a result intent aimed at defineParam.typeActivity, carrying the saved element as
        /// JSON, then reports Ok and closes.
        /// </summary>
        private void SetResult(NamePoco line)
        {
            var resultIntent = new Intent(this, defineParam.typeActivity);
            resultIntent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(line));
            SetResult(Result.Ok, resultIntent);
            Close();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Plain accessor for the arc-type list that CollectionViewAdd fills in InitFields.
        /// </summary>
        public List<string> ArcTypeItems
        {
            get { return arcTypeItems; }
            set { arcTypeItems = value; }
        }

        /// <summary>
        /// The setter first moves the spinner to the label's index. Only if SetSpinnerSelection
        /// returns true does it store the label and show the rows that arc type needs.
        /// </summary>
        public string SelectedArcTypeItem
        {
            get { return selectedArcTypeItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(arcType, ArcTypeItems.GetConstIndex(value)))
                {
                    selectedArcTypeItem = value;

                    // Center-point type: direction and center-point rows are shown; chord side,
                    // arc point and radius are hidden.
                    if (selectedArcTypeItem == Resources.GetString(Resource.String.define_lines_arctype_straight_label))//StratingPoint、EndPoint、CenterPoint
                    {
                        directionRow.Visibility = ViewStates.Visible;
                        centerAtChordRow.Visibility = ViewStates.Gone;

                        centerPointRow.Visibility = ViewStates.Visible;
                        arcPointRow.Visibility = ViewStates.Gone;

                        arcRadiusRow.Visibility = ViewStates.Gone;
                    }
                    else if (selectedArcTypeItem == Resources.GetString(Resource.String.define_lines_arctype_center_label))//StratingPoint、EndPoint、Radius
                    {
                        directionRow.Visibility = ViewStates.Visible;
                        centerAtChordRow.Visibility = ViewStates.Visible;

                        centerPointRow.Visibility = ViewStates.Gone;
                        arcPointRow.Visibility = ViewStates.Gone;

                        arcRadiusRow.Visibility = ViewStates.Visible;
                    }
                    else if (selectedArcTypeItem == Resources.GetString(Resource.String.define_lines_arctype_chord_label))//StratingPoint、EndPoint、ArcPoint
                    {
                        directionRow.Visibility = ViewStates.Gone;
                        centerAtChordRow.Visibility = ViewStates.Gone;

                        centerPointRow.Visibility = ViewStates.Gone;
                        arcPointRow.Visibility = ViewStates.Visible;

                        arcRadiusRow.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        public List<string> TransitionTypeItems
        {
            get { return transitionTypeItems; }
            set { transitionTypeItems = value; }
        }

        /// <summary>
        /// After a successful selection, clothoid checks startRadiusMax and makes the start-radius
        /// row read-only. Any other type unchecks it and makes the row editable.
        /// </summary>
        public string SelectedTransitionTypeItem
        {
            get { return selectedTransitionTypeItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(transitionType, TransitionTypeItems.GetConstIndex(value)))
                {
                    selectedTransitionTypeItem = value;

                    if (selectedTransitionTypeItem == Resources.GetString(Resource.String.define_lines_transitiontype_clothoid_label))//StratingPoint
                    {
                        // Setting Checked raises CheckedChange when the state changes, which
                        // writes infinity into startRadius and disables it.
                        startRadiusMax.Checked = true;
                        startRadiusRow.SetViewGroupEditable(false);
                    }
                    else
                    {
                        // If the box was checked, unchecking it also clears the start radius
                        // through the same handler.
                        startRadiusMax.Checked = false;
                        startRadiusRow.SetViewGroupEditable(true);
                    }
                }
            }
        }

        public List<string> DirectionItems
        {
            get { return directionItems; }
            set { directionItems = value; }
        }

        /// <summary>
        /// Stores the label only if the spinner accepted the index.
        /// </summary>
        public string SelectedDirectionItem
        {
            get { return selectedDirectionItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(direction, DirectionItems.GetConstIndex(value)))
                {
                    selectedDirectionItem = value;
                }
            }
        }

        public List<string> CenterAtChordItems
        {
            get { return centerAtChordItems; }
            set { centerAtChordItems = value; }
        }

        /// <summary>
        /// Stores the label only if the spinner accepted the index.
        /// </summary>
        public string SelectedCenterAtChordItem
        {
            get { return selectedCenterAtChordItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(centerAtChord, CenterAtChordItems.GetConstIndex(value)))
                {
                    selectedCenterAtChordItem = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Stores the picked point, transforms it in place when needed, and shows its name. The
        /// other three handlers do the same for their own point.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj)
        {
            startPosition = obj;

            TransformPoint(startPosition);

            startPoint.Text = startPosition.Name;
        }

        private void EndPointFragment_OnLoadPoint(PointPoco obj)
        {
            endPosition = obj;

            TransformPoint(endPosition);

            endPoint.Text = endPosition.Name;
        }

        private void CenterPointFragment_OnLoadPoint(PointPoco obj)
        {
            centerPosition = obj;

            TransformPoint(centerPosition);

            centerPoint.Text = centerPosition.Name;
        }

        private void ArcPointFragment_OnLoadPoint(PointPoco obj)
        {
            arcPosition = obj;

            TransformPoint(arcPosition);

            arcPoint.Text = arcPosition.Name;
        }

        /// <summary>
        /// Only a local-coordinate point in a job without its own coordinate system is changed. For
        /// such a point, north, east and elevation are taken as grid values in the default crs and
        /// converted to global latitude, longitude and height. Any other point is left as it is.
        /// </summary>
        private void TransformPoint(PointPoco point)
        {
            if (point.CoordinateType == CoordinateType.Local && !AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
            {
                var resultLonLatH = PlateauService.coordSysService.Transform(
                PlateauService.coordSysService.DefaultCrs, new[] { point.North, point.East, point.Elevation },
                    Brimeto.Ems.Lsi.CoordinateTypes.cstGrid, Brimeto.Ems.Lsi.CoordinateTypes.ReferenceGlobalLLH);
                // The array returned by Transform holds latitude at index 0, longitude at 1 and
                // height at 2, matching how these assignments read it.
                point.Latitude = resultLonLatH[0];
                point.Longitude = resultLonLatH[1];
                point.Height = resultLonLatH[2];
            }
        }
    }
}
