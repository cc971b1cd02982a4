/*
 * Lets the user define a survey point by name, code, control flag and one of three coordinate
 * forms (north/east/elevation, latitude/longitude/height, or X/Y/Z), either creating new points in
 * the active job or editing one passed in. Initialize reads the navigation parameter, FindViews
 * binds controls and creates the spinner adapter, InitConfig loads the job and its coordinate
 * system, fills the spinner and prefills the form for edits, and InitViews attaches the handlers.
 * InitConfig needs FindViews to have run first, because it adds items through that adapter and
 * moves that spinner. SelectedCoorTypeItem is the shared state that decides which input table is
 * shown, which fields add_Click validates and which fields SetPointCoordinate reads. New points
 * collect in definedPoints for the review screen, which can send back points to drop from that
 * list.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only; listing the locale, keyboard, orientation, screen size and layout direction
    /// changes tells Android to keep this instance across them instead of recreating it, so typed
    /// input and definedPoints are kept.
    /// </summary>
    [Activity(Label = "DefineActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class DefinePointActivity : AtomBaseActivity
    {
        #region Layout
        private Spinner coorType;

        private EditText pointName;

        private EditText pointCode;

        private CheckBox ctrlPoint;

        /// <summary>
        /// North, east and elevation fields; there is one field group per coordinate form, and only
        /// the group whose table is visible is validated or read.
        /// </summary>
        private DistanceEditText north;

        private DistanceEditText east;

        private DistanceEditText elevation;

        private DistanceEditText x;

        private DistanceEditText y;

        private DistanceEditText z;

        private AngleEditText longitude;

        private AngleEditText latitude;

        private DistanceEditText height;

        /// <summary>
        /// Row references are looked up, but of the three only ctrlPointRow gets a handler.
        /// </summary>
        private TableRow pointNameRow;

        private TableRow pointCodeRow;

        private TableRow ctrlPointRow;

        /// <summary>
        /// The three tables, one per coordinate form; the SelectedCoorTypeItem setter shows one of
        /// them and hides the other two.
        /// </summary>
        private TableLayout nehTable;

        private TableLayout xyzTable;

        private TableLayout blhTable;

        private Button add;

        /// <summary>
        /// Wraps the same list object as CoorTypeItems, so items added later through
        /// CollectionViewAdd appear in the spinner.
        /// </summary>
        private ArrayAdapter<string> coorTypeAdapter;
        #endregion

        #region Fields

        /// <summary>
        /// Once InitConfig fills it, this holds the northeast, latitude/longitude and XYZ labels in
        /// that order, and index 0 is the default selection.
        /// </summary>
        private List<string> coorTypeItems = new List<string>();

        /// <summary>
        /// Job that is active when InitConfig runs; it supplies the coordinate system, the data set
        /// list for new points and the review parameters.
        /// </summary>
        private JobPoco activeJob;

        /// <summary>
        /// Points saved in create mode during this session, sent to the review screen and trimmed
        /// by DeletePoints; edited points are never added.
        /// </summary>
        private List<PointPoco> definedPoints;

        /// <summary>
        /// Navigation parameter: type chooses create or edit, point is the point being edited, and
        /// a non-null typeActivity means the saved point is returned to the caller and the activity
        /// then closes.
        /// </summary>
        private DefineParam defineParam;

        /// <summary>
        /// Source coordinate system for transforming and saving; it stays null unless the job has a
        /// grid system or a no-datum, no-projection system.
        /// </summary>
        private ICrs crs;
        /// <summary>
        /// True only when a job exists and IsCoordSysExist accepts its coordinate system.
        /// </summary>
        private bool isGridCoor;
        #endregion

        #region LifeCycle
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.define_point);
        }

        /// <summary>
        /// The parameter is deserialized before base.Initialize, so it is already set for
        /// everything the base then runs.
        /// </summary>
        protected override void Initialize()
        {
            defineParam = JsonConvert.DeserializeObject<DefineParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                // The review button opens the list of points defined in this session.
                actions = new List<CustomViewAction> { new CustomViewAction(Resource.Id.atom_review, Review), };
                // The custom action bar, and with it the review button, is set up only when no
                // caller is waiting for a result; the condition reduces to defineParam being null
                // or its typeActivity being null.
                if (defineParam == null || defineParam != null && defineParam.typeActivity == null)
                {
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.action_bar_base, actions);
                }
            }

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                // The title is refreshed on every resume, so it shows the job that is active at
                // that moment.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.atom_mdefine_point), PlateauService.jobService.ActiveJob);
            }
         }

        /// <summary>
        /// Unsubscribes the handlers that InitViews attached; the null checks cover the case where
        /// the views were never found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (coorType != null)
            {
                coorType.ItemSelected -= coorType_ItemSelected;
            }
            if (add != null)
            {
                add.Click -= add_Click;

            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(coorTypeAdapter);
        }
        #endregion

        #region Views
        protected override void FindViews()
        {
            pointName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.define_point_pointname);
            // Focus starts on the name field, the first thing needed for a new point.
            pointName.RequestFocus();

            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.define_point_pointcode);

            ctrlPoint = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.define_point_ctrl);

            coorType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.define_point_coortype);
            coorTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.coordsysname_item, CoorTypeItems);
            coorTypeAdapter.SetDropDownViewResource(Resource.Layout.modelmanagement_spinner_item);
            coorType.Adapter = coorTypeAdapter;

            north = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_north);
            east = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_east);
            elevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_elevation);

            x = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_x);
            y = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_y);
            z = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_z);

            longitude = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.define_point_longitude);
            latitude = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.define_point_latitude);
            height = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.define_point_height);
            // Reorders the north and east rows through the helper; each field's parent is its row
            // and its grandparent is the table holding both rows.
            AtomViewMethods.SwapNorthEast(north.Parent.Parent as ViewGroup, north.Parent as View, east.Parent as View);

            pointNameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.define_point_pointnamerow);
            pointCodeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.define_point_pointcoderow);

            ctrlPointRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.define_point_ctrlrow);

            nehTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.define_point_nehtable);
            xyzTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.define_point_xyztable);
            blhTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.define_point_blhtable);

            add = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.define_point_add);

            //Edit
            if (defineParam != null && defineParam.type == OperationType.Edit)
            {
                // In edit mode the button saves instead of adding, and the name is locked;
                // add_Click also skips the name check for edits.
                add.Text = Resources.GetString(Resource.String.atom_save);
                pointName.Enabled = false;
            }
        }
        #endregion

        #region Data
        protected override void InitFields()
        {
            // Each start begins with an empty session list.
            definedPoints = new List<PointPoco>();
        }

        protected override void InitConfig()
        {
            try
            {
                //Get active job.
                activeJob = PlateauService.jobService.GetActiveJob();

                // The spinner is filled only while the list is empty, so a second run adds no
                // duplicates; crs and isGridCoor are set only in that same branch.
                if (CoorTypeItems.Count == 0)
                {
                    isGridCoor = activeJob != null && AtomValidateMethods.IsCoordSysExist(activeJob.CoordSys);
                    if(activeJob != null)
                    {
                        // A coordinate system is looked up by system and zone name for grid
                        // systems and for no-datum, no-projection systems; in every other case crs
                        // stays null.
                        if (isGridCoor ||
                            AtomValidateMethods.IsNoDatumNoProjection(activeJob.CoordSys))
                        {
                            crs = PlateauService.coordSysService.GetCoordSys(activeJob.CoordSys.SystemName, activeJob.CoordSys.ZoneName);
                        }
                    }
                    // The order of these three adds sets the spinner indices; index 0, northeast,
                    // becomes the default selection just below.
                    BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.atom_northeast));
                    BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.atom_latitudelongigutde));
                    BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.atom_xyz));
                }
                // Northeast is selected first; for an edit the block below can replace it with the
                // point's own coordinate type.
                SelectedCoorTypeItem = CoorTypeItems[0];

                //Edit : Set controls
                if (defineParam.type == OperationType.Edit && defineParam != null)
                {
                    pointName.Text = defineParam.point.Name;
                    pointCode.Text = defineParam.point.Code;
                    // Bit test on Flags: the box is checked when the Controlled bit is set,
                    // whatever other bits are also set.
                    ctrlPoint.Checked = ((int)defineParam.point.Flags & (int)FeatureFlag.Controlled) == (int)FeatureFlag.Controlled;
                    if (defineParam.point.CoordinateType == CoordinateType.LatLong)
                    {
                        SelectedCoorTypeItem = Resources.GetString(Resource.String.atom_latitudelongigutde);

                        // Values are written with the invariant culture, so the decimal separator
                        // is '.' whatever the device locale.
                        latitude.AngleText = defineParam.point.Latitude.ToString(CultureInfo.InvariantCulture);
                        longitude.AngleText = defineParam.point.Longitude.ToString(CultureInfo.InvariantCulture);
                        height.DistanceText = defineParam.point.Height.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (defineParam.point.CoordinateType == CoordinateType.NorthEast)
                    {
                        SelectedCoorTypeItem = Resources.GetString(Resource.String.atom_northeast);

                        north.DistanceText = defineParam.point.North.ToString(CultureInfo.InvariantCulture);
                        east.DistanceText = defineParam.point.East.ToString(CultureInfo.InvariantCulture);
                        elevation.DistanceText = defineParam.point.Elevation.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (defineParam.point.CoordinateType == CoordinateType.XYZ)
                    {
                        SelectedCoorTypeItem = Resources.GetString(Resource.String.atom_xyz);

                        x.DistanceText = defineParam.point.X.ToString(CultureInfo.InvariantCulture);
                        y.DistanceText = defineParam.point.Y.ToString(CultureInfo.InvariantCulture);
                        z.DistanceText = defineParam.point.Z.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is only logged; the form stays in whatever state it reached.
                Log.Logger<DefinePointActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            coorType.ItemSelected += coorType_ItemSelected;
            // Tapping anywhere on the control row toggles the checkbox through ctrlPointRow_Click.
            ctrlPointRow.Click += ctrlPointRow_Click;
            add.Click += add_Click;
        }
        #endregion

        #region Events
        void coorType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The selection is updated only when the position differs from the spinner's Tag
                // or the Tag is unset; the update goes through the SelectedCoorTypeItem setter,
                // which also switches the visible table.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedCoorTypeItem = CoorTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<DefinePointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears all nine coordinate fields across the three forms, whichever is visible, while
        /// name, code and the control flag keep their values for the next point.
        /// </summary>
        private void ClearPointInfo()
        {
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;
            x.DistanceText = string.Empty;
            y.DistanceText = string.Empty;
            z.DistanceText = string.Empty;
            longitude.AngleText = string.Empty;
            latitude.AngleText = string.Empty;
            height.DistanceText = string.Empty;
        }

        void ctrlPointRow_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips the checkbox so that the whole row acts as its touch target.
                ctrlPoint.Checked = !ctrlPoint.Checked;
            }
            catch (Exception ex)
            {
                Log.Logger<DefinePointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Validates the input, then either updates the edited point in storage or saves a new one;
        /// every failed step shows an alert or popup and returns without saving.
        /// </summary>
        private void add_Click(object sender, EventArgs e)
        {
            try
            {
                // The keyboard is hidden first so that popups and toasts are not covered.
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                // The point-count limit and the required name apply only to new points, since an
                // edited point already exists and its name is locked.
                if (defineParam.type != OperationType.Edit)
                {
                    if (AtomTrialMethods.IsPointNumberExceed(this, activeJob))
                    {
                        return;
                    }

                    if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, pointName.Text, Resource.String.atom_mplease_enter_a_name_manually))
                    {
                        return;
                    }
                }

                // Only the three fields of the selected coordinate form must be filled and parse
                // as numbers; fields in the hidden tables are ignored.
                if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_latitudelongigutde))
                {
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(longitude.AngleText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(latitude.AngleText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(height.DistanceText))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_mpoint_fill_in_full);
                        return;
                    }
                }
                else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_northeast))
                {
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(north.DistanceText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(east.DistanceText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(elevation.DistanceText))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_mpoint_fill_in_full);
                        return;
                    }
                }
                else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_xyz))
                {
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(x.DistanceText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(y.DistanceText) ||
                        BaseValidateMethods.IsNullWhiteSpaceOrNaN(z.DistanceText))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_mpoint_fill_in_full);
                        return;
                    }
                }

                // The edit path changes the passed point in place, has the data service fill the
                // other coordinate forms from the entered one, copies the point onto the stored
                // feature found by Id, and persists it.
                if (defineParam.type == OperationType.Edit)
                {
                    //Set poco properties.
                    defineParam.point.Code = pointCode.Text;
                    // Flags is replaced as a whole, so any bit other than Controlled is cleared; a
                    // point with Controlled plus another bit ends up with Controlled alone.
                    defineParam.point.Flags = ctrlPoint.Checked ? FeatureFlag.Controlled : FeatureFlag.Normal;
                    // The coordinate type is mapped back from the spinner label using the
                    // latitude/longitude and XYZ string resources.
                    defineParam.point.CoordinateType = AtomTypeParseMethods.GetCoordinateTypeByString(Resources, SelectedCoorTypeItem, Resource.String.atom_latitudelongigutde, Resource.String.atom_xyz);
                    SetPointCoordinate(defineParam.point);

                    //Calculate ll & xyz
                    PlateauService.dataService.TransformPointCoordinate(defineParam.point, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor);

                    //Save
                    IGeoFeature geo = PlateauService.dataService.GetGeoFeature(defineParam.point.Id);
                    // Copying the edited values onto the stored feature can fail separately from
                    // the update that follows; each failure gets the same alert.
                    if (!PlateauService.dataService.SetGeoFeature(geo, defineParam.point))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_mfailed_to_save);
                        return;
                    }

                    if (!PlateauService.dataService.UpdateGeoFeature(geo).IsSuccess())
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_mfailed_to_save);
                        return;
                    }

                    // The edited point goes back to the caller and the activity closes.
                    SetResult(defineParam.point);
                }
                else
                {
                    //Get point.
                    PointPoco point = getCurrentPoint();

                    //Save
                    NamePoco status = PlateauService.dataService.SavePoint(point, crs, PlateauService.coordSysService.DefaultCrs,
                        isGridCoor, 0d, true);

                    //Validate result.
                    if (status.Status.IsSuccess())
                    {
                        // Recorded for the review screen only after a successful save.
                        definedPoints.Add(point);
                        // When a caller is waiting, the new point is returned and the activity
                        // closes; otherwise the form is readied for the next point.
                        if (defineParam != null && defineParam.typeActivity != null)
                        {
                            SetResult(point);
                        }
                        else
                        {
                            // The next name is derived from the current one so that several points
                            // can be entered in a row.
                            pointName.Text = BaseTextMethods.NextNameWithNumber(pointName.Text);
                            BasePopupMethods.ToastShow(this, Resource.String.atom_point_defined, ToastLength.Short);

                            // Only coordinates are cleared, so code and control flag carry over to
                            // the next point.
                            ClearPointInfo();
                        }
                    }
                    else
                    {
                        // The returned status is shown, falling back to the generic failed-to-save
                        // message.
                        BaseValidateMethods.ShowSaveFailResult(this, status, Resource.String.atom_mfailed_to_save);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the flow shows the generic save failure and is logged.
                BasePopupMethods.AlertOK(this, Resource.String.atom_mfailed_to_save);
                Log.Logger<DefinePointActivity>(this).Error(ex.ToString());
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The coorType Items
        /// </summary>
        public List<string> CoorTypeItems
        {
            get { return coorTypeItems; }
            set { coorTypeItems = value; }
        }

        /// <summary>
        /// Selected coorType item.
        /// </summary>
        public string SelectedCoorTypeItem
        {
            get { return selectedCoorTypeItem; }
            set
            {
                // The value is applied only when the spinner accepts the index that GetConstIndex
                // finds for it; otherwise both the stored selection and the visible table stay as
                // they were.
                if (BaseViewMethods.SetSpinnerSelection(coorType, BaseCollectionMethods.GetConstIndex(CoorTypeItems, value)))
                {
                    selectedCoorTypeItem = value;

                    // Exactly one table is made visible for each of the three known labels.
                    if (selectedCoorTypeItem == Resources.GetString(Resource.String.atom_latitudelongigutde))
                    {
                        blhTable.Visibility = ViewStates.Visible;
                        nehTable.Visibility = ViewStates.Gone;
                        xyzTable.Visibility = ViewStates.Gone;
                    }
                    else if (selectedCoorTypeItem == Resources.GetString(Resource.String.atom_northeast))
                    {
                        blhTable.Visibility = ViewStates.Gone;
                        nehTable.Visibility = ViewStates.Visible;
                        xyzTable.Visibility = ViewStates.Gone;
                    }
                    else if (selectedCoorTypeItem == Resources.GetString(Resource.String.atom_xyz))
                    {
                        blhTable.Visibility = ViewStates.Gone;
                        nehTable.Visibility = ViewStates.Gone;
                        xyzTable.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Selected coorType value.
        /// </summary>
        private string selectedCoorTypeItem;

        /// <summary>
        /// Builds a new manual point from the form: the data set is chosen by source type from the
        /// job's data set list, and the coordinates come from the selected form; on an exception it
        /// logs and returns null.
        /// </summary>
        private PointPoco getCurrentPoint()
        {
            try
            {
                PointPoco point = new PointPoco();
                point.Name = pointName.Text;
                point.Code = pointCode.Text;
                point.SourceType = FeatureSourceType.Manual;
                point.Flags = ctrlPoint.Checked ? FeatureFlag.Controlled : FeatureFlag.Normal;
                point.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(point.SourceType, activeJob.DataSetList);
                point.CoordinateType = AtomTypeParseMethods.GetCoordinateTypeByString(Resources, SelectedCoorTypeItem, Resource.String.atom_latitudelongigutde, Resource.String.atom_xyz);
                // A single UTC reading is used, so the update time and both time stamps are equal;
                // reading the clock three times could give three different values.
                point.UpdateTime = System.DateTime.UtcNow;
                point.TimeStampStart = point.UpdateTime;
                point.TimeStampEnd = point.UpdateTime;
                point.PointCreationType = PointCreationType.Defined;
                SetPointCoordinate(point);
                return point;
            }
            catch (Exception e)
            {
                Log.Logger<DefinePointActivity>(this).Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Writes only the three coordinates of the selected form into the point and leaves the
        /// others untouched; add_Click has already checked that those three fields are filled and
        /// are numbers.
        /// </summary>
        private void SetPointCoordinate(PointPoco point)
        {
            if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_latitudelongigutde))
            {
                point.Latitude = ValueParseMethods.DoubleParse(latitude.AngleText);
                point.Longitude = ValueParseMethods.DoubleParse(longitude.AngleText);
                point.Height = ValueParseMethods.DoubleParse(height.DistanceText);
            }
            else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_northeast))
            {
                point.North = ValueParseMethods.DoubleParse(north.DistanceText);
                point.East = ValueParseMethods.DoubleParse(east.DistanceText);
                point.Elevation = ValueParseMethods.DoubleParse(elevation.DistanceText);
            }
            else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.atom_xyz))
            {
                point.X = ValueParseMethods.DoubleParse(x.DistanceText);
                point.Y = ValueParseMethods.DoubleParse(y.DistanceText);
                point.Z = ValueParseMethods.DoubleParse(z.DistanceText);
            }
        }
        #endregion

        #region Activity Result
        /// <summary>
        /// Opens the review screen with the session's points, the job coordinate system and this
        /// activity's type, and waits for its result under the define_points_review request code.
        /// </summary>
        public void Review(object sender, EventArgs e)
        {
            try
            {
                ViewDefinePointsParam param = new ViewDefinePointsParam();
                param.points = definedPoints;
                param.localCoor = activeJob.CoordSys;
                param.typeActivity = GetType();

                Intent intent = new Intent(this, typeof(DefinePointReviewActivity));
                // ClearTop with SingleTop reuses a review activity already on the stack and
                // removes the activities above it, instead of stacking a new copy.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                StartActivityForResult(intent, AtomRequestCode.define_points_review);
            }
            catch (Exception ex)
            {
                Log.Logger<DefinePointActivity>(this).Error(ex.ToString());
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // Only an OK result from the review screen is handled; it carries, under
                // NavBackKey, the points to remove from the session list.
                if (requestCode == AtomRequestCode.define_points_review)
                {
                    if (resultCode == Result.Ok)
                    {
                        List<PointPoco> pocos = JsonConvert.DeserializeObject<List<PointPoco>>(data.GetStringExtra(ConstValue.NavBackKey));
                        DeletePoints(pocos);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Logger<DefinePointActivity>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// For each returned point, removes the first session entry whose Name and Id both match; a
        /// point with no match is ignored. If the list holds two entries with the same name and Id
        /// and one copy comes back, only the first entry is removed.
        /// </summary>
        private void DeletePoints(List<PointPoco> pocos)
        {
            foreach (PointPoco p in pocos)
            {
                for (int i = 0; i < definedPoints.Count; i++)
                {
                    if (p.Name == definedPoints[i].Name && p.Id == definedPoints[i].Id)
                    {
                        definedPoints.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the point back as JSON under NavBackKey with an OK result, in an intent aimed at
        /// the caller's activity type, then closes this activity.
        /// </summary>
        private void SetResult(PointPoco point)
        {
            Intent intent = new Intent(this, defineParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(point));
            SetResult(Result.Ok, intent);
            Close();
        }
        #endregion
    }
}
