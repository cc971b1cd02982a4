/*
 * Lets the user build and edit an ordered list of horizontal alignment intersection points (start,
 * PI and end points) in a list the host hands in through SetElements and reads back through
 * GetElements. A point is picked through an embedded GetElementFragment, its type comes from the
 * spinner, and station, radius, LS1 and LS2 come from edit fields. Add_Click either appends an
 * entry, overwrites the entry being edited, or appends and then moves the new entry into an insert
 * slot. Which of these happens depends on editMode, editIndex, insertIndex and the add button's
 * text. InitFields needs the type adapter that FindViews creates. The list adapter is built from
 * points in FindViews, so SetElements must come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems.Cross;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Host-facing editor screen; its three events let the host show the map, report whether the
    /// screen is read-only and set the title.
    /// </summary>
    public class AlignmentHorizontalIntersectionFragment : AtomBaseFragment
    {
        public event Action<bool> OnShowMap;
        /// <summary>
        /// InitViews and both list click handlers call .Value on this event's result, so a handler
        /// must be attached before they run.
        /// </summary>
        public event Func<bool> OnIsViewMode;
        public event Action<string> OnShowTitle;

        private RowCollapseExpand parameterRow;
        private TableLayout parameterTable;
        private Spinner type;
        private TextView name;
        private TextView nameInner;
        private TableRow stationRow;
        private StationEditText station;
        private ImageButton stationCalc;
        private DistanceEditText radius;
        private DistanceEditText ls1;
        private DistanceEditText ls2;
        private Button cancel;
        private Button add;
        private ListView pointList;

        private ArrayAdapter<string> typeAdapter;
        private ListViewAlignmentIntersectionPointsAdapter pointListAdapter;
        /// <summary>
        /// This is the caller's own list, not a copy. Every add, edit, delete and move changes it
        /// in place, and GetElements returns the same reference.
        /// </summary>
        private List<AlignmentIntersectionPoint> points;
        /// <summary>
        /// Target row chosen by InsertAction. Add_Click uses it only while the add button shows the
        /// insert text.
        /// </summary>
        private int insertIndex;

        /// <summary>
        /// Is -1 whenever no row is being edited. EditAction sets it, and Add and Cancel_Click
        /// reset it.
        /// </summary>
        private int editIndex = -1;
        /// <summary>
        /// Point last loaded by the start-point picker, or by EditAction from the edited row. Add
        /// stores it on new and edited entries, and the station calculation measures from it.
        /// </summary>
        private PointPoco pointPoco;
        /// <summary>
        /// Point picked inside the station-calculation dialog. It is the second end of the distance
        /// subtracted there.
        /// </summary>
        private PointPoco pointPocoCalc;
        private bool editMode = false;

        private FrameLayout startPointContainer;
        private GetElementFragment startPointFragment;
        private GetElementFragment piPointFragment;

        /// <summary>
        /// Backing list of the spinner adapter. InitFields fills it through helpers that also
        /// update typeAdapter.
        /// </summary>
        public List<string> TypeItems { get => typeItems; set => typeItems = value; }
        private List<string> typeItems = new List<string>();

        /// <summary>
        /// Writing a type string moves the spinner to it and then toggles the input rows for that
        /// type. If the spinner cannot be set, the stored value and the rows stay unchanged.
        /// </summary>
        public string SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                // GetConstIndex turns the string into its position in TypeItems, and the result
                // tells whether the spinner selection was applied.
                bool result = BaseViewMethods.SetSpinnerSelection(type, TypeItems.GetConstIndex(value));
                if (result)
                {
                    selectedType = value;

                    // 共用UI
                    if (selectedType == GetString(Resource.String.Alignment_Horizontal_StartPoint) ||
                        selectedType == GetString(Resource.String.Alignment_Horizontal_EndPoint))
                    {
                        ((Android.Views.View)radius.Parent).Visibility = Android.Views.ViewStates.Gone;
                        ((Android.Views.View)ls1.Parent).Visibility = Android.Views.ViewStates.Gone;
                        ((Android.Views.View)ls2.Parent).Visibility = Android.Views.ViewStates.Gone;
                    }
                    else if (selectedType == GetString(Resource.String.Alignment_Horizontal_PIPoint))
                    {
                        ((Android.Views.View)radius.Parent).Visibility = Android.Views.ViewStates.Visible;
                        ((Android.Views.View)ls1.Parent).Visibility = Android.Views.ViewStates.Visible;
                        ((Android.Views.View)ls2.Parent).Visibility = Android.Views.ViewStates.Visible;
                    }

                    // Only a start point takes a station, so the station row and its calculator
                    // button are shown for that type alone.
                    if (selectedType == GetString(Resource.String.Alignment_Horizontal_StartPoint))
                    {
                        stationRow.Visibility = Android.Views.ViewStates.Visible;
                    }
                    else
                    {
                        stationRow.Visibility = Android.Views.ViewStates.Gone;
                    }
                }
            }
        }

        private string selectedType;

        /// <summary>
        /// Stores the reference only. Later edits in this fragment change the caller's list
        /// directly.
        /// </summary>
        public void SetElements(List<AlignmentIntersectionPoint> points)
        {
            this.points = points;
        }

        public List<AlignmentIntersectionPoint> GetElements()
        {
            return points;
        }

        /// <summary>
        /// Detaches every handler attached in InitViews and in InitGetElementFragmentStartPoint.
        /// The null checks cover views or fragments that were never created.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (startPointFragment != null)
            {
                this.startPointFragment.OnLoadPoint -= StartPointFragment_OnLoadPoint;
            }

            if (this.parameterRow != null)
            {
                this.parameterRow.OnCollapseExpand -= this.parameterRow_OnCollapseExpand;
            }

            if (this.type != null)
            {
                this.type.ItemSelected -= this.Type_ItemSelected;
            }

            if (this.stationCalc != null)
            {
                this.stationCalc.Click -= this.StationCalc_Click;
            }

            if (this.cancel != null)
            {
                this.cancel.Click -= this.Cancel_Click;
            }

            if (this.add != null)
            {
                this.add.Click -= this.Add_Click;
            }

            if (this.pointList != null)
            {
                this.pointList.ItemClick -= this.pointList_ItemClick;
                this.pointList.ItemLongClick -= this.pointList_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            this.typeAdapter.DisposeAdapter();
        }

        /// <summary>
        /// Creates the fragment's layout without attaching it, because the base class receives the
        /// returned view.
        /// </summary>
        protected override Android.Views.View Inflat(Android.Views.ViewGroup container)
        {
            return this.inflater.Inflate(Resource.Layout.fragment_atom_alignment_horizontal_intersection, container, false);
        }

        /// <summary>
        /// Looks up every view and wires both adapters. The type adapter is bound to TypeItems
        /// while that list may still be empty, because InitFields fills it afterwards.
        /// </summary>
        protected override void FindViews()
        {
            // 查看/編輯
            this.parameterRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, view, Resource.Id.parameterRow);
            this.parameterRow.Text = this.Resources.GetString(Resource.String.Alignment_Horizontal_Parameter);

            this.parameterTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.parameterTable);

            // Type
            this.type = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.spinnerType);

            // 類型Adapter
            typeAdapter = new ArrayAdapter<string>(context, Resource.Layout.spinner_list, TypeItems);
            // The closed spinner and its drop-down list use separate row layouts.
            typeAdapter.SetDropDownViewResource(Resource.Layout.spinner_list_dropdown);

            // 設定類型Adapter
            type.Adapter = typeAdapter;

            // Name
            this.name = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.etName);

            // Station
            this.stationRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.stationRow);
            this.station = BaseViewMethods.FindViewById<StationEditText>(viewList, view, Resource.Id.etStation);

            this.stationCalc = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.btnStationCalc);

            // Radius
            this.radius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.etRadius);

            // LS1
            this.ls1 = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.etLS1);

            // LS2
            this.ls2 = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.etLS2);

            // 取消
            this.cancel = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnCancel); // 取消
            // Cancel stays hidden until EditAction or InsertAction starts a pending change.
            this.cancel.Visibility = Android.Views.ViewStates.Gone;

            // 新增
            this.add = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnAdd);

            // 點位清單
            this.pointList = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.pointList);

            // 點位清單Adapter
            this.pointListAdapter = new ListViewAlignmentIntersectionPointsAdapter(context, this.points);

            // 設定點位清單Adapter
            this.pointList.Adapter = this.pointListAdapter;
        }

        /// <summary>
        /// Resets edit state and rebuilds the type list in the order start, PI, end, so index 0 is
        /// always the start point. Selecting it hides the curve rows and shows the station row.
        /// </summary>
        protected override void InitFields()
        {
            this.editMode = false;
            this.editIndex = -1;

            this.TypeItems.CollectionViewClear(this.typeAdapter);
            this.TypeItems.CollectionViewAdd(this.typeAdapter, this.GetString(Resource.String.Alignment_Horizontal_StartPoint));
            this.TypeItems.CollectionViewAdd(this.typeAdapter, this.GetString(Resource.String.Alignment_Horizontal_PIPoint));
            this.TypeItems.CollectionViewAdd(this.typeAdapter, this.GetString(Resource.String.Alignment_Horizontal_EndPoint));
            // Goes through the SelectedType setter, so the spinner and row visibility are set
            // together with the stored value.
            this.SelectedType = TypeItems[0];
        }

        /// <summary>
        /// Asks the host to show the map and the title, mounts the start-point picker, and redraws
        /// the list only when points were passed in.
        /// </summary>
        protected override void InitConfig()
        {
            OnShowMap?.Invoke(true);
            OnShowTitle?.Invoke(this.Resources.GetString(Resource.String.Alignment_Horizontal_Title));

            InitGetElementFragmentStartPoint();

            if (points.Count > 0)
            {
                pointListAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Builds a point picker for the active job and swaps it into startPointContainer. Its
        /// OnLoadPoint fills name and pointPoco. If the layout has no such container, no picker is
        /// created and DestroyEvents skips it.
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, view, Resource.Id.startPointContainer);

            if (startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = PlateauService.jobService.GetActiveJob();
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;

                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;

                if (!startPointFragment.IsAdded)
                {
                    var fragmentTransaction = base.FragmentManager.BeginTransaction();
                    fragmentTransaction.Replace(Resource.Id.startPointContainer, startPointFragment);
                    fragmentTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Attaches the UI handlers. In view mode it then hides the add and cancel row, the
        /// parameter header and the parameter table, so only the list is shown.
        /// </summary>
        protected override void InitViews()
        {
            // 查看/編輯
            this.parameterRow.OnCollapseExpand += this.parameterRow_OnCollapseExpand;
            // Starts with the parameter section collapsed.
            this.parameterRow.CollapseVisibility = true;

            // Type
            this.type.ItemSelected += this.Type_ItemSelected;

            this.stationCalc.Click += this.StationCalc_Click;

            // 點位清單
            this.pointList.ItemClick += this.pointList_ItemClick;
            this.pointList.ItemLongClick += this.pointList_ItemLongClick;


            // 取消
            this.cancel.Click += this.Cancel_Click;

            // 新增
            this.add.Click += this.Add_Click;

            bool? isViewMode = OnIsViewMode?.Invoke();

            if (isViewMode.Value)
            {
                ((Android.Views.View)this.add.Parent).Visibility = Android.Views.ViewStates.Gone;
                this.parameterRow.Visibility = Android.Views.ViewStates.Gone;
                this.parameterTable.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        /// <summary>
        /// Copies the chosen spinner entry into SelectedType when the position differs from the
        /// spinner's Tag. Any exception is logged and not rethrown.
        /// </summary>
        private void Type_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || ((sender as Spinner).Tag) == null)
                {
                    this.SelectedType = this.TypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Derives the start point's station from a second point whose station is known. It is
        /// blocked until a start point name is present. The dialog's OK handler returns false when
        /// no inner point is chosen, and true after writing the station.
        /// </summary>
        private void StationCalc_Click(object sender, EventArgs e)
        {
            if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(context, name.Text, Resource.String.Global_PointName))
            {
                return;
            }

            // The dialog layout is inflated separately from this fragment's view, and its views
            // are looked up on that layout.
            var inflater = (Android.Views.LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            var layout = inflater.Inflate(Resource.Layout.fragment_alignment_horizontal_station_calc, null);

            this.nameInner = layout.FindViewById<TextView>(Resource.Id.etNameInner);
            StationEditText stationInner = layout.FindViewById<StationEditText>(Resource.Id.etStationInner);

            var alertDialogFragment = new AlertDialogFragment()
            {
                Title = this.Resources.GetString(Resource.String.Alignment_Horizontal_StationCalc),
                CustomView = layout,
                ActionOk = () =>
                {
                    context.HideKeyboard(layout.WindowToken);

                    if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(context, this.nameInner.Text, Resource.String.Global_PointName))
                    {
                        return false;
                    }
                    else
                    {
                        // Start station is the entered station of the known point minus the
                        // horizontal distance between the two points. For example, 1250 minus 250
                        // gives 1000.
                        this.station.Station = stationInner.Station - PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(this.pointPoco, this.pointPocoCalc);
                        return true;
                    }
                },
                ActionCancel = (sc, ec) =>
                {
                    context.HideKeyboard(layout.WindowToken);
                    layout.DisposeView();

                    return;
                },
            };

            // A second picker is hosted inside the dialog in mainContent. Its callback fills
            // nameInner and pointPocoCalc, which the OK action then uses.
            this.piPointFragment = new GetElementFragment();
            piPointFragment.JobPoco = PlateauService.jobService.GetActiveJob();
            piPointFragment.ElementType = AtomElementType.Point;
            piPointFragment.OnLoadPoint += PiPointFragment_OnLoadPoint;
            piPointFragment.IsHorizontal = false;

            alertDialogFragment.Fragment = piPointFragment;
            alertDialogFragment.FragmentContainerId = Resource.Id.mainContent;

            alertDialogFragment.Show(this.FragmentManager, string.Empty);
        }

        /// <summary>
        /// A long press does the same as a tap: it opens the row action menu unless the screen is
        /// read-only.
        /// </summary>
        private void pointList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            bool? isViewMode = OnIsViewMode?.Invoke();

            if (!isViewMode.Value)
            {
                this.PointHandler(e.Position);
            }
        }

        private void pointList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            bool? isViewMode = OnIsViewMode?.Invoke();

            if (!isViewMode.Value)
            {
                this.PointHandler(e.Position);
            }
        }

        /// <summary>
        /// Builds parallel label and action lists, so the label at each position runs the action at
        /// the same position. It does nothing while an edit is pending. Row 0 (the start) can only
        /// be edited, or deleted when it is the only row. For five rows ending with an end point,
        /// Move Up is offered on rows 2 and 3 and Move Down on rows 1 and 2.
        /// </summary>
        private void PointHandler(int index)
        {
            if (this.editMode)
            {
                return;
            }

            var items = new List<string>();
            var actions = new List<Action>();

            items.Add(this.GetString(Resource.String.Global_Edit));
            actions.Add(() =>
            {
                this.EditAction(index);
            });

            // Delete is offered on any row but the first, and on the first only when it is the
            // sole entry.
            if (index > 0 || points.Count == 1)
            {
                items.Add(this.GetString(Resource.String.Global_Delete));
                actions.Add(() =>
                {
                    // Removes the row immediately, with no confirmation, and redraws the list.
                    points.RemoveAt(index);
                    this.pointListAdapter.NotifyDataSetChanged();
                });
            }

            // Insert is offered from row 1 on, so a new point can never be placed before the start
            // point.
            if (index > 0)
            {
                items.Add(this.GetString(Resource.String.Alignment_Global_Insert));
                actions.Add(() =>
                {
                    this.InsertAction(index);
                });
            }

            // Row 1 cannot move above the start and the last row cannot move up, hence the bounds
            // 1 < index < Count - 1.
            if (index > 1 && index < this.points.Count - 1)
            {
                items.Add(this.GetString(Resource.String.Alignment_Global_MoveUp));
                actions.Add(() =>
                {
                    this.MoveAction(index, -1);
                    this.pointListAdapter.NotifyDataSetChanged();
                });
            }

            // When the list ends with an end point, the row just above it may not move down, so
            // the end point stays last. Otherwise only the last row is excluded.
            if (index > 0 &&
                (this.points.Last().type == AlignmentHorizontalIntersectionPointType.EndPoint ? index < this.points.Count - 2 : index < this.points.Count - 1))
            {
                items.Add(this.GetString(Resource.String.Alignment_Global_MoveDown));
                actions.Add(() =>
                {
                    this.MoveAction(index, 1);
                    this.pointListAdapter.NotifyDataSetChanged();
                });
            }

            context.AlertSelect(items, actions, this.Resources.GetString(Resource.String.Alignment_Horizontal_Edit_Title));
        }

        /// <summary>
        /// Switches the form into edit mode for one row. It locks the type spinner, loads the row's
        /// type, point, name, station and curve values, and relabels Add as Edit. pointPoco takes
        /// the row's own point, so saving without a new pick keeps that point.
        /// </summary>
        private void EditAction(int index)
        {
            editMode = true;
            editIndex = index;
            this.add.SetText(Resource.String.Edit);
            this.cancel.Visibility = Android.Views.ViewStates.Visible;
            this.type.Enabled = false;

            parameterRow.CollapseVisibility = true;

            SelectedType = context.Resources.GetAlignmentHorizontalIntersectionPointTypeString(points[editIndex].type);
            pointPoco = points[editIndex].point;
            this.name.Text = points[editIndex].point.Name;

            this.station.Station = points[editIndex].station;

            // Invariant culture keeps the decimal point a dot, matching how the values are parsed
            // back in Add.
            this.radius.DistanceText = points[editIndex].curveRadius.ToString(CultureInfo.InvariantCulture);
            this.ls1.DistanceText = points[editIndex].LS1.ToString(CultureInfo.InvariantCulture);
            this.ls2.DistanceText = points[editIndex].LS2.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Does not set editMode. The insert state is held only by the add button's text and
        /// insertIndex, which Add_Click checks.
        /// </summary>
        private void InsertAction(int index)
        {
            this.add.SetText(Resource.String.Alignment_Global_Insert);
            insertIndex = index;
            this.cancel.Visibility = Android.Views.ViewStates.Visible;

            parameterRow.CollapseVisibility = true;
        }

        /// <summary>
        /// Moves one entry by offset rows, up for negative and down for positive. A negative index
        /// or zero offset only shows an alert and returns false.
        /// </summary>
        private bool MoveAction(int index, int offset)
        {
            if (index < 0 || offset == 0)
            {
                BasePopupMethods.AlertOK(context, Resource.String.Alignment_Horizontal_MoveAction);
                return false;
            }

            // The entry is inserted before the old copy is removed. When the new slot lies above
            // the original, the original shifts down one row, so the remove index is derived from
            // the offset.
            points.Insert(points.Count.GetInsertIndex(index, offset), points[index]);
            points.RemoveAt(index.GetRemoveIndex(offset));
            return true;
        }

        /// <summary>
        /// Ends a pending edit or insert by restoring the Add label, hiding Cancel and unlocking
        /// the spinner. The form fields keep what was typed.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.add.SetText(Resource.String.Add);
            this.cancel.Visibility = Android.Views.ViewStates.Gone;

            editMode = false;
            editIndex = -1;
            this.type.Enabled = true;
        }

        /// <summary>
        /// Branches on the button label. Insert text means append and then move, and anything else,
        /// including Edit, goes straight to Add.
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            if (this.add.Text == Resources.GetString(Resource.String.Alignment_Global_Insert))
            {
                bool result = this.Add();

                if (!result)
                {
                    return;
                }

                // The new entry sits last, so it is moved up by the distance to the insert slot.
                // For four rows inserting at 2: after Add there are five rows, offset is -(4 - 2)
                // = -2, and the entry lands at row 2.
                result = this.MoveAction(points.Count - 1, -(points.Count - 1 - insertIndex));

                if (!result)
                {
                    return;
                }

                this.add.SetText(Resource.String.Add);
                this.cancel.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                this.Add();
            }
        }

        /// <summary>
        /// Validates the form and then either overwrites the edited row or appends a new entry. The
        /// name must be set, the first entry must be a start point, and a PI needs numeric radius,
        /// LS1 and LS2 with a non-zero radius. Returns false at the first failure, so callers can
        /// stop.
        /// </summary>
        private bool Add()
        {
            context.HideKeyboard(this.Activity.CurrentFocus);

            if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(context, this.name.Text, Resource.String.Global_PointName))
            {
                return false;
            }

            AlignmentHorizontalIntersectionPointType type = context.Resources.GetAlignmentHorizontalIntersectionPointType(SelectedType);

            // An empty list only accepts a start point, so row 0 is always the start point.
            if (points.Count == 0 && type != AlignmentHorizontalIntersectionPointType.StartPoint)
            {
                // 第一個非起始點
                BasePopupMethods.AlertOK(context, Resource.String.Alignment_Horizontal_TypeFirst);
                return false;
            }

            if (type == AlignmentHorizontalIntersectionPointType.PIPoint)
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, this.radius.DistanceText, Resource.String.Global_Radius))
                {
                    return false;
                }

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, this.ls1.DistanceText, Resource.String.Alignment_Horizontal_LS1Length))
                {
                    return false;
                }

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, this.ls2.DistanceText, Resource.String.Alignment_Horizontal_LS2Length))
                {
                    return false;
                }

                // Only a radius of zero, or one below double.Epsilon in size, is rejected. A
                // negative radius such as -50 passes, because its absolute value is taken.
                if (Math.Abs(ValueParseMethods.DoubleParse(this.radius.DistanceText)) < double.Epsilon)
                {
                    BasePopupMethods.AlertOK(context, this.Resources.GetString(Resource.String.Global_ValueNotEqual)
                        .Replace(ConstValue.StringReplaceX, this.Resources.GetString(Resource.String.Global_Radius))
                        .Replace(ConstValue.StringReplaceY, "0"));
                    return false;
                }
            }

            // Edit branch: replaces the row's type and point, and then copies only the fields that
            // parse to a number, so a NaN leaves the stored value as it was.
            if (editMode)
            {
                points[editIndex].type = type;
                points[editIndex].point = pointPoco;

                // 起始站
                if (!double.IsNaN(this.station.Station))
                {
                    points[editIndex].station = this.station.Station;
                }

                // 共用參數
                if (SelectedType == GetString(Resource.String.Alignment_Horizontal_PIPoint))
                {
                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.radius.DistanceText)))
                    {
                        points[editIndex].curveRadius = ValueParseMethods.DoubleParse(this.radius.DistanceText);
                    }

                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.ls1.DistanceText)))
                    {
                        points[editIndex].LS1 = ValueParseMethods.DoubleParse(this.ls1.DistanceText);
                    }
                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.ls2.DistanceText)))
                    {
                        points[editIndex].LS2 = ValueParseMethods.DoubleParse(this.ls2.DistanceText);
                    }
                }


                this.add.SetText(Resource.String.Add);
                this.cancel.Visibility = Android.Views.ViewStates.Gone;

                editMode = false;
                editIndex = -1;

                this.type.Enabled = true;
            }
            else
            {
                if (points.Count > 0)
                {
                    // Only the start and end types are unique on append. Any number of PI points
                    // may be added.
                    if (points.Select(x => x.type).Contains(type))
                    {
                        if (type == AlignmentHorizontalIntersectionPointType.StartPoint)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.Alignment_Horizontal_StartPointExist);
                            return false;
                        }
                        else if (type == AlignmentHorizontalIntersectionPointType.EndPoint)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.Alignment_Horizontal_EndPointExist);
                            return false;
                        }
                    }
                }

                // Append branch: builds a new entry from the form, with the station and curve
                // values taken only when they are numbers.
                AlignmentIntersectionPoint intersectionPoint = new AlignmentIntersectionPoint();
                intersectionPoint.type = type;
                intersectionPoint.point = pointPoco;

                // 起始站
                if (!double.IsNaN(this.station.Station))
                {
                    intersectionPoint.station = this.station.Station;
                }

                // 共用參數
                if (SelectedType == GetString(Resource.String.Alignment_Horizontal_PIPoint))
                {
                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.radius.DistanceText)))
                    {
                        intersectionPoint.curveRadius = ValueParseMethods.DoubleParse(this.radius.DistanceText);
                    }

                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.ls1.DistanceText)))
                    {
                        intersectionPoint.LS1 = ValueParseMethods.DoubleParse(this.ls1.DistanceText);
                    }
                    if (!double.IsNaN(ValueParseMethods.DoubleParse(this.ls2.DistanceText)))
                    {
                        intersectionPoint.LS2 = ValueParseMethods.DoubleParse(this.ls2.DistanceText);
                    }
                }

                points.Add(intersectionPoint);

                context.ToastShow(Resource.String.Atom_AddSuccess, Android.Widget.ToastLength.Short);
            }

            // After either branch the list is redrawn and the station and curve fields are
            // cleared. The name and pointPoco stay, so the next Add reuses the same point unless a
            // new one is picked.
            this.pointListAdapter.NotifyDataSetChanged();

            station.Station = 0;
            this.radius.DistanceText = "";
            this.ls1.DistanceText = "";
            this.ls2.DistanceText = "";

            return true;
        }

        /// <summary>
        /// obj is true when the header collapses. The parameter table and the add button row are
        /// then hidden together, and shown together when it expands.
        /// </summary>
        private void parameterRow_OnCollapseExpand(bool obj)
        {
            this.parameterTable.Visibility = obj ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            ((Android.Views.View)this.add.Parent).Visibility = obj ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
        }

        /// <summary>
        /// Callback from the start-point picker. It sets the point that Add stores and that the
        /// station calculation measures from.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj)
        {
            this.name.Text = obj.Name;
            this.pointPoco = obj;
        }

        /// <summary>
        /// nameInner is assigned in StationCalc_Click before this picker exists, so the dialog's
        /// own name field is filled.
        /// </summary>
        private void PiPointFragment_OnLoadPoint(PointPoco obj)
        {
            this.nameInner.Text = obj.Name;
            this.pointPocoCalc = obj;
        }
    }
}
