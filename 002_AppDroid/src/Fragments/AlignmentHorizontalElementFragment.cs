/*
 * Lets the user build and edit an ordered list of horizontal alignment elements (line, arc or
 * spiral), held in a list the host passes in through SetElements. The first element is anchored by
 * a start point picked in an embedded GetElementFragment, plus a start station and an azimuth.
 * UpdateElements then sets each later element's start station to the previous element's end
 * station. Add checks the form and either appends a new element or overwrites the one being
 * edited; an insert is an append followed by MoveAction. Tapping a row opens a popup of edit,
 * delete, insert and move actions, and editMode, editIndex, insertIndex and the add button's text
 * track which of these the form is doing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Fragment for the horizontal element editor. Its lifecycle hooks (Inflat, FindViews,
    /// InitFields, InitConfig, InitViews, DestroyEvents, DestroyObjects) override AtomBaseFragment.
    /// </summary>
    class AlignmentHorizontalElementFragment : AtomBaseFragment
    {
        #region View
        /// <summary>
        /// Collapsible header for the start settings; its OnCollapseExpand event shows or hides
        /// startSettingsTable.
        /// </summary>
        RowCollapseExpand startSettingsRow;
        TableLayout startSettingsTable;
        TextView startPoint;
        DistanceTextView startPointNorth;
        DistanceTextView startPointEast;
        StationEditText startStation;
        AngleEditText startAzimuth;

        /// <summary>
        /// Collapsible header for the element form; collapsing it hides elementTable and the row
        /// that holds the add button.
        /// </summary>
        RowCollapseExpand ElementSettingsRow;
        TableLayout elementTable;
        TableRow lengthRow;
        DistanceEditText length;
        Spinner elementType;
        TableRow startRadiusRow;
        TextView startRadiusText;
        DistanceEditText startRadius;
        /// <summary>
        /// When checked, the start radius field holds Constants.infinity and is disabled; see
        /// StartRadiusMax_CheckedChange.
        /// </summary>
        CheckBox startRadiusMax;
        TableRow endRadiusRow;
        DistanceEditText endRadius;
        CheckBox endRadiusMax;
        TableRow directionRow;
        Spinner direction;

        /// <summary>
        /// Shown only while an edit or insert is pending; it is hidden again by Cancel_Click, by a
        /// completed insert and by a saved edit.
        /// </summary>
        Button cancel;
        Button add;

        ListView elementList;
        ArrayAdapter<string> directionAdapter;
        ArrayAdapter<string> elementTypeAdapter;
        /// <summary>
        /// Wraps the same list object as elements, so changes to elements appear after
        /// NotifyDataSetChanged without giving the adapter a new list.
        /// </summary>
        ListViewAlignmentElementsAdapter elementListAdapter;
        #endregion

        #region Object
        /// <summary>
        /// Target position for a pending insert, set by InsertAction and read by Add_Click once the
        /// new element has been appended.
        /// </summary>
        int insertIndex;
        /// <summary>
        /// Owned by the host and edited in place. It must be set before FindViews, which hands it
        /// to the list adapter, and before InitConfig, which reads its Count.
        /// </summary>
        List<AlignmentHorizontalElement> elements;
        public void SetElements(List<AlignmentHorizontalElement> elements) { this.elements = elements; }
        public List<AlignmentHorizontalElement> GetElements() { return elements; }
        /// <summary>
        /// True between EditAction and a successful save or a cancel; while it is true, Add
        /// overwrites elements[editIndex] instead of appending.
        /// </summary>
        bool editMode;
        /// <summary>
        /// -1 means no element is being edited.
        /// </summary>
        int editIndex = -1;
        /// <summary>
        /// Last point chosen as the alignment start. Add refuses to run while it is null, and
        /// UpdateElements copies its North and East into the first element.
        /// </summary>
        PointPoco startPointPoco;
        #endregion

        #region Event
        /// <summary>
        /// Raised with true from InitConfig.
        /// </summary>
        public event Action<bool> OnShowMap;
        /// <summary>
        /// Asked whether the screen is read-only. Callers read .Value from the invoked result, so a
        /// handler must be attached before InitViews or a row click runs.
        /// </summary>
        public event Func<bool> OnIsViewMode;
        public event Action<string> OnShowTitle;
        #endregion

        FrameLayout startPointContainer;
        private GetElementFragment startPointFragment;

        /// <summary>
        /// Unhooks every handler that InitViews and InitGetElementFragmentStartPoint attached. Each
        /// reference is null-checked because views or the child fragment may never have been
        /// created.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (startPointFragment != null)
            {
                startPointFragment.OnLoadPoint -= StartPointFragment_OnLoadPoint;
            }
            if (cancel != null)
            {
                cancel.Click -= Cancel_Click;
            }
            if (add != null)
            {
                add.Click -= Add_Click;
            }
            if (direction != null)
            {
                direction.ItemSelected -= Direction_ItemSelected;
            }
            if (elementType != null)
            {
                elementType.ItemSelected -= ElementType_ItemSelected;
            }
            if (startSettingsRow != null)
            {
                startSettingsRow.OnCollapseExpand -= StartSettingsRow_OnCollapseExpand;
            }
            if(ElementSettingsRow != null)
            {
                ElementSettingsRow.OnCollapseExpand -= ElementSettingsRow_OnCollapseExpand;
            }
            if (startRadiusMax != null)
            {
                startRadiusMax.CheckedChange -= StartRadiusMax_CheckedChange;
            }
            if (endRadiusMax != null)
            {
                endRadiusMax.CheckedChange -= EndRadiusMax_CheckedChange;
            }
            if(elementList != null)
            {
                elementList.ItemClick -= ElementList_ItemClick;
                elementList.ItemLongClick -= ElementList_ItemLongClick;
            }
        }

        /// <summary>
        /// Disposes the two spinner adapters created in FindViews.
        /// </summary>
        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(directionAdapter);
            BaseDisposeMethods.DisposeAdapter(elementTypeAdapter);
        }

        protected override View Inflat(ViewGroup container) => inflater.Inflate(Resource.Layout.fragment_alignment_horizontal_element, container, false);

        /// <summary>
        /// Looks up each view through BaseViewMethods and builds the spinner adapters over
        /// ElementTypeItems and DirectionItems. Those lists are still empty here; InitFields fills
        /// them through the same adapters.
        /// </summary>
        protected override void FindViews()
        {
            startSettingsRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, view, Resource.Id.startSettingsRow);
            startSettingsRow.Text = Resources.GetString(Resource.String.atom_new_alignment_start_settings);
            startSettingsTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.startSettingsTable);
            startPoint = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.startPoint);
            startPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.startPointNorth);
            startPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.startPointEast);
            startAzimuth = BaseViewMethods.FindViewById<AngleEditText>(viewList, view, Resource.Id.startAzimuth);
            startStation = BaseViewMethods.FindViewById<StationEditText>(viewList, view, Resource.Id.startStation);
            // Hands the shared parent of the north and east rows, plus each row, to SwapNorthEast,
            // which decides how the two coordinate rows are placed.
            AtomViewMethods.SwapNorthEast(startPointNorth.Parent.Parent as ViewGroup, startPointNorth.Parent as View, startPointEast.Parent as View);

            ElementSettingsRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, view, Resource.Id.elementSettingsRow);
            ElementSettingsRow.Text = Resources.GetString(Resource.String.atom_road_element_info);
            elementTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.elementTable);
            length = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.length);
            elementType = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.elementType);
            elementTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.SpinnerItemCenter, ElementTypeItems);
            elementTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerItemCenter_dropdown);
            elementType.Adapter = elementTypeAdapter;
            startRadiusText = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.startRadiusText);
            startRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.startRadius);
            startRadiusMax = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.startRadiusMax);
            endRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.endRadius);
            endRadiusMax = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.endRadiusMax);
            direction = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.direction);
            directionAdapter = new ArrayAdapter<string>(context, Resource.Layout.SpinnerItemCenter, DirectionItems);
            directionAdapter.SetDropDownViewResource(Resource.Layout.SpinnerItemCenter_dropdown);
            direction.Adapter = directionAdapter;

            lengthRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.lengthRow);
            directionRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.directionRow);
            startRadiusRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.startRadiusRow);
            endRadiusRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.endRadiusRow);

            cancel = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.cancel);
            // The cancel button starts hidden because nothing is being edited or inserted yet.
            cancel.Visibility = Android.Views.ViewStates.Gone;
            add = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.add);
            elementList = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.elementList);
            elementListAdapter = new ListViewAlignmentElementsAdapter(context, elements);
            elementList.Adapter = elementListAdapter;
        }

        /// <summary>
        /// Resets the edit state and refills both spinner lists from localized strings. It relies
        /// on the adapters from FindViews already existing.
        /// </summary>
        protected override void InitFields()
        {
            editMode = false;
            editIndex = -1;
            BaseCollectionMethods.CollectionViewClear<string>(ElementTypeItems, elementTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(ElementTypeItems, elementTypeAdapter, GetString(Resource.String.atom_alignment_element_type_line));
            BaseCollectionMethods.CollectionViewAdd<string>(ElementTypeItems, elementTypeAdapter, GetString(Resource.String.atom_alignment_element_type_arc));
            BaseCollectionMethods.CollectionViewAdd<string>(ElementTypeItems, elementTypeAdapter, GetString(Resource.String.atom_alignment_element_type_spiral));
            // Selecting the first item (line) through the property also runs UpdateItemTypeView,
            // so the form's rows match the type from the start.
            SelectedElementType = ElementTypeItems[0];
            BaseCollectionMethods.CollectionViewClear<string>(DirectionItems, directionAdapter);
            // Direction labels come from AtomTypeParseMethods, so GetLineDirection in Add can turn
            // the selected label back into a LineDirection.
            BaseCollectionMethods.CollectionViewAdd<string>(DirectionItems, directionAdapter, AtomTypeParseMethods.GetLineDirectionString(context.Resources, LineDirection.Left));
            BaseCollectionMethods.CollectionViewAdd<string>(DirectionItems, directionAdapter, AtomTypeParseMethods.GetLineDirectionString(context.Resources, LineDirection.Right));
            SelectedDirectionItem = DirectionItems[0];
        }

        /// <summary>
        /// Embeds the point picker. When the host already supplied elements, it fills the start
        /// settings from the first element and locks them.
        /// </summary>
        protected override void InitConfig()
        {
            OnShowMap?.Invoke(true);
            OnShowTitle?.Invoke(Resources.GetString(Resource.String.functionmenu_alignment));
            InitGetElementFragmentStartPoint();
            if (elements.Count > 0)
            {
                startPointPoco = elements[0].startPoint;
                startPoint.Text = elements[0].startPoint.Name;
                startPointNorth.DistanceText = elements[0].startPoint.North.ToString(System.Globalization.CultureInfo.InvariantCulture);
                startPointEast.DistanceText = elements[0].startPoint.East.ToString(System.Globalization.CultureInfo.InvariantCulture);
                startStation.Station = elements[0].startStation;
                startAzimuth.AngleText = elements[0].azimuth.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Refreshes the list, since the adapter was built before these elements were
                // shown.
                elementListAdapter.NotifyDataSetChanged();
            }
            // The start settings can be edited only while the list is empty. UpdateElements
            // applies the same rule after every change.
            BaseViewMethods.SetViewGroupEditable(startSettingsTable, !(elements.Count > 0));
        }

        /// <summary>
        /// Creates a GetElementFragment that picks a Point from the active job and places it in
        /// startPointContainer. Nothing happens if the container is missing from the layout.
        /// </summary>
        void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, view, Resource.Id.startPointContainer);
            if(startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = PlateauService.jobService.GetActiveJob();
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;
                // The picked point comes back through this event and becomes the alignment start.
                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;
                if (!startPointFragment.IsAdded)
                {                    
                    // Replace swaps out any fragment already in the container, then Commit queues
                    // the transaction.
                    var ft = this.FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.startPointContainer, startPointFragment);
                    ft.Commit();
                }                    
            }            
        }

        private void StartSettingsRow_OnCollapseExpand(bool obj)
        {
            SetStartSettingsVisibility(obj);
        }

        private void ElementSettingsRow_OnCollapseExpand(bool obj)
        {
            SetElementSettingsVisibility(obj);
        }

        /// <summary>
        /// A true argument (collapsed) hides the table; false shows it.
        /// </summary>
        void SetStartSettingsVisibility(bool obj)
        {
            startSettingsTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// The add button's parent row collapses together with the element form, so nothing can be
        /// added while the form is hidden.
        /// </summary>
        void SetElementSettingsVisibility(bool obj)
        {
            elementTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
            (add.Parent as View).Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Attaches every handler that DestroyEvents later removes, and sets the starting collapse
        /// state of both headers.
        /// </summary>
        protected override void InitViews()
        {
            startSettingsRow.OnCollapseExpand += StartSettingsRow_OnCollapseExpand;
            startSettingsRow.CollapseVisibility = true;
            ElementSettingsRow.OnCollapseExpand += ElementSettingsRow_OnCollapseExpand;
            ElementSettingsRow.CollapseVisibility = false;
            elementType.ItemSelected += ElementType_ItemSelected;
            direction.ItemSelected += Direction_ItemSelected;
            startRadiusMax.CheckedChange += StartRadiusMax_CheckedChange;
            endRadiusMax.CheckedChange += EndRadiusMax_CheckedChange;
            cancel.Click += Cancel_Click;
            add.Click += Add_Click;
            elementList.ItemClick += ElementList_ItemClick;
            elementList.ItemLongClick += ElementList_ItemLongClick;
            // In view mode the element form and its add row are hidden. Row clicks are also
            // ignored there, through the same OnIsViewMode check.
            if((OnIsViewMode?.Invoke()).Value)
            {
                (add.Parent as View).Visibility = ViewStates.Gone;
                ElementSettingsRow.Visibility = ViewStates.Gone;
                elementTable.Visibility = ViewStates.Gone;
            }
        }

        private void ElementList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (!(OnIsViewMode?.Invoke()).Value)
            {
                ElementHandler(e.Position);
            }
        }

        private void ElementList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if(!(OnIsViewMode?.Invoke()).Value)
            {
                ElementHandler(e.Position);
            }
        }

        /// <summary>
        /// Builds matching lists of labels and actions for a popup about the row at index. Edit,
        /// delete and insert are always offered; move up is left out for the first row and move
        /// down for the last. Example: with 3 elements, tapping index 0 offers Edit, Delete, Insert
        /// and Move down. Nothing opens while an edit is pending, which keeps editIndex pointing at
        /// the same element.
        /// </summary>
        void ElementHandler(int index)
        {
            if (editMode)
            {
                return;
            }
            List<string> textList = new List<string>();
            List<Action> actionList = new List<Action>();
            textList.Add(GetString(Resource.String.general_edit));
            textList.Add(GetString(Resource.String.general_delete));
            textList.Add(GetString(Resource.String.general_insert));
            actionList.Add(() => { EditAction(index); });
            actionList.Add(() =>
            {
                DeleteAction(index);
                elementListAdapter.NotifyDataSetChanged();
            });
            actionList.Add(() => { InsertAction(index); });
            // Each label must be added together with its action, because AlertSelect pairs
            // textList and actionList by position.
            if (index != 0)
            {
                textList.Add(GetString(Resource.String.general_move_up));
                actionList.Add(() =>
                        {
                            MoveAction(index, -1);
                            elementListAdapter.NotifyDataSetChanged();
                        });
            }
            if (index != (elements.Count - 1))
            {
                textList.Add(GetString(Resource.String.general_move_down));
                actionList.Add(() =>
                {
                    MoveAction(index, +1);
                    elementListAdapter.NotifyDataSetChanged();
                });
            }
            BasePopupMethods.AlertSelect(context, textList, actionList, Resources.GetString(Resource.String.atom_alignment_element));
        }

        /// <summary>
        /// Loads the element at index into the form and switches the add button to save.
        /// SelectedElementType is set before the values because UpdateItemTypeView changes the
        /// radius checkboxes, and their handlers overwrite the radius text; setting the values
        /// afterwards keeps them.
        /// </summary>
        private void EditAction(int index)
        {
            editMode = true;
            editIndex = index;
            add.SetText(Resource.String.general_save);
            cancel.Visibility = ViewStates.Visible;
            startSettingsRow.CollapseVisibility = false;
            ElementSettingsRow.CollapseVisibility = true;
            if (elements[editIndex].type == AlignmentHorizontalElementType.AlignmentHorzElementLine)
            {
                SelectedElementType = GetString(Resource.String.atom_alignment_element_type_line);
                length.DistanceText = elements[editIndex].length.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (elements[editIndex].type == AlignmentHorizontalElementType.AlignmentHorzElementArc)
            {
                SelectedElementType = GetString(Resource.String.atom_alignment_element_type_arc);
                length.DistanceText = elements[editIndex].length.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // A line keeps its direction fixed (Add stores LineDirection.Line for it), so only
                // arcs and spirals load a direction back into the spinner.
                SelectedDirectionItem = AtomTypeParseMethods.GetLineDirectionString(Resources, elements[editIndex].direction);
                startRadius.DistanceText = elements[editIndex].startRadius.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (elements[editIndex].type == AlignmentHorizontalElementType.AlignmentHorzElementSpiral)
            {
                SelectedElementType = GetString(Resource.String.atom_alignment_element_type_spiral);
                length.DistanceText = elements[editIndex].length.ToString(System.Globalization.CultureInfo.InvariantCulture);
                SelectedDirectionItem = AtomTypeParseMethods.GetLineDirectionString(Resources, elements[editIndex].direction);
                // For spirals, a stored radius equal to Constants.infinity or to zero, within
                // Double.Epsilon, is shown as a checked max box instead of a number.
                if (Math.Abs(elements[editIndex].startRadius - Constants.infinity) < Double.Epsilon || Math.Abs(elements[editIndex].startRadius) < Double.Epsilon)
                {
                    startRadiusMax.Checked = true;
                }
                else
                {
                    startRadiusMax.Checked = false;
                    startRadius.DistanceText = elements[editIndex].startRadius.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Math.Abs(elements[editIndex].endRadius - Constants.infinity) < Double.Epsilon || Math.Abs(elements[editIndex].endRadius) < Double.Epsilon)
                {
                    endRadiusMax.Checked = true;
                }
                else
                {
                    endRadiusMax.Checked = false;
                    endRadius.DistanceText = elements[editIndex].endRadius.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Removing an element shifts the later ones up, and UpdateElements then recomputes their
        /// stations from the new neighbours.
        /// </summary>
        private void DeleteAction(int index)
        {
            elements.RemoveAt(index);
            UpdateElements();
        }

        /// <summary>
        /// Only arms insert mode. The add button's text becomes the insert label, which Add_Click
        /// checks, and the element is built later by Add.
        /// </summary>
        private void InsertAction(int index)
        {
            add.SetText(Resource.String.general_insert);
            cancel.Visibility = ViewStates.Visible;
            insertIndex = index;
            startSettingsRow.CollapseVisibility = false;
            ElementSettingsRow.CollapseVisibility = true;
        }

        /// <summary>
        /// Moves elements[index] by offset places. It first inserts the same reference at the
        /// position from GetInsertIndex, then removes the old entry at the position from
        /// GetRemoveIndex, so those two helpers must account for the shift the insert causes. It
        /// returns false after showing the error popup, and true after the stations are recomputed.
        /// </summary>
        bool MoveAction(int index, int offset)
        {
            // A zero offset is treated as an error and shows a popup.
            if (index < 0 || offset == 0)
            {
                BasePopupMethods.AlertOK(context, Resource.String.atom_move_up_down_error);
                return false;
            }
            elements.Insert(AtomMiscMethods.GetInsertIndex(elements.Count, index, offset), elements[index]);
            elements.RemoveAt(AtomMiscMethods.GetRemoveIndex(index, offset));
            UpdateElements();
            return true;
        }

        void Move()
        {

        }

        #region Collection
        /// <summary>
        /// Labels for the type spinner, filled by InitFields. Selections are compared against these
        /// localized strings.
        /// </summary>
        List<string> elementTypeItems = new List<string>();
        public List<String> ElementTypeItems
        {
            get
            {
                return elementTypeItems;
            }
            set
            {
                elementTypeItems = value;
            }
        }
        string selectedElementType;
        /// <summary>
        /// Setting this moves the spinner to the value's index. The value is stored and the rows
        /// are refreshed only when SetSpinnerSelection returns true; otherwise neither changes.
        /// </summary>
        public string SelectedElementType
        {
            get
            {
                return selectedElementType;
            }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(elementType, BaseCollectionMethods.GetConstIndex(ElementTypeItems, value)))
                {
                    selectedElementType = value;
                    UpdateItemTypeView();
                }
            }
        }

        /// <summary>
        /// Shows the rows that belong to the selected type. Changing a checkbox's Checked state
        /// fires its handler, which fills or clears the radius text. A line therefore gets both
        /// radii set to Constants.infinity, an arc gets an editable start radius, and a spiral gets
        /// two editable radii.
        /// </summary>
        void UpdateItemTypeView()
        {
            if (SelectedElementType.Equals(GetString(Resource.String.atom_alignment_element_type_line)))
            {
                lengthRow.Visibility = ViewStates.Visible;
                directionRow.Visibility = ViewStates.Gone;
                startRadiusRow.Visibility = ViewStates.Gone;
                endRadiusRow.Visibility = ViewStates.Gone;
                startRadiusMax.Checked = true;
                endRadiusMax.Checked = true;
            }
            else if (SelectedElementType.Equals(GetString(Resource.String.atom_alignment_element_type_arc)))
            {
                lengthRow.Visibility = ViewStates.Visible;
                directionRow.Visibility = ViewStates.Visible;
                startRadiusRow.Visibility = ViewStates.Visible;
                // An arc has no max option, because its single radius must be a finite, non-zero
                // number (see Add).
                startRadiusMax.Visibility = ViewStates.Gone;
                startRadiusMax.Checked = false;
                endRadiusRow.Visibility = ViewStates.Gone;
                startRadiusText.SetText(Resource.String.atom_alignment_startRadius);
            }
            else
            {
                lengthRow.Visibility = ViewStates.Visible;
                directionRow.Visibility = ViewStates.Visible;
                startRadiusRow.Visibility = ViewStates.Visible;
                startRadiusMax.Visibility = ViewStates.Visible;
                startRadiusMax.Checked = false;
                endRadiusRow.Visibility = ViewStates.Visible;
                endRadiusMax.Checked = false;
                startRadiusText.SetText(Resource.String.atom_alignment_spiralStartRadius);
            }
        }

        /// <summary>
        /// Direction labels for left and right, filled by InitFields.
        /// </summary>
        List<string> directionItems = new List<string>();
        public List<String> DirectionItems
        {
            get
            {
                return directionItems;
            }
            set
            {
                directionItems = value;
            }
        }
        string selectedDirectionItem;
        /// <summary>
        /// Like SelectedElementType, the value is stored only when SetSpinnerSelection returns
        /// true. No rows depend on the direction.
        /// </summary>
        public string SelectedDirectionItem
        {
            get
            {
                return selectedDirectionItem;
            }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(direction, BaseCollectionMethods.GetConstIndex(DirectionItems, value)))
                {
                    selectedDirectionItem = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows the picked point's name and coordinates and keeps the point object. Existing
        /// elements take the new values only when UpdateElements next runs.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj)
        {
            startPoint.Text = obj.Name;
            startPointNorth.DistanceText = obj.North.ToString(System.Globalization.CultureInfo.InvariantCulture);
            startPointEast.DistanceText = obj.East.ToString(System.Globalization.CultureInfo.InvariantCulture);
            startPointPoco = obj;
        }

        #region Event
        /// <summary>
        /// Copies the spinner's chosen item into SelectedElementType when the view's Tag differs
        /// from the chosen position. Any exception is logged and not rethrown.
        /// </summary>
        private void ElementType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as ViewGroup).Tag != e.Position || (sender as ViewGroup).Tag == null)
                {
                    SelectedElementType = ElementTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as ElementType_ItemSelected, applied to the direction spinner.
        /// </summary>
        private void Direction_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as ViewGroup).Tag != e.Position || (sender as ViewGroup).Tag == null)
                {
                    SelectedDirectionItem = directionItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// A checked max box puts Constants.infinity into the start radius field and locks the
        /// field. Unchecking empties the field and unlocks it for typing.
        /// </summary>
        private void StartRadiusMax_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    startRadius.DistanceText = Constants.infinity.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    startRadius.DistanceText = string.Empty;
                }
                startRadius.Enabled = !e.IsChecked;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors StartRadiusMax_CheckedChange for the end radius.
        /// </summary>
        private void EndRadiusMax_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    endRadius.DistanceText = Constants.infinity.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    endRadius.DistanceText = string.Empty;
                }
                endRadius.Enabled = !e.IsChecked;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Leaves edit mode and restores the add label. The form fields and insertIndex keep
        /// whatever they held.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            add.SetText(Resource.String.general_add);
            cancel.Visibility = ViewStates.Gone;
            editMode = false;
            editIndex = -1;
        }

        /// <summary>
        /// The button's text chooses the action. The insert label means append and then move to
        /// insertIndex; any other label calls Add, which itself chooses between appending and
        /// saving an edit by looking at editMode.
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            if (add.Text == Resources.GetString(Resource.String.general_insert))
            {
                if (!Add(true))
                {
                    return;
                }
                // An insert first appends the new element at the end and then moves it up to
                // insertIndex. Example: with 5 elements after the append and insertIndex 1, the
                // offset is -(5-1-1) = -3, which moves it from index 4 to index 1. When
                // insertIndex already points at or past the last slot, no move is needed and the
                // element stays at the end.
                int insertOffset = -(elements.Count - 1 - insertIndex);
                // A failed move returns early and leaves the button in insert mode, so the user
                // can try again.
                if (insertOffset < 0 && !MoveAction(elements.Count - 1, insertOffset))
                {
                    return;
                }
                add.SetText(Resource.String.general_add);
                cancel.Visibility = ViewStates.Gone;
            }
            else
            {
                Add(true);
            }
        }

        /// <summary>
        /// Checks the form, then either overwrites elements[editIndex] or appends a new element,
        /// recomputes stations and resets the form to an empty line. It returns false after showing
        /// a popup for the first failed check: missing start point, azimuth or station; a length
        /// that is NaN or not greater than zero; or a missing radius for the selected type.
        /// </summary>
        bool Add(bool showSuccess = true)
        {
            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
            // The start values are checked on every add, even though only the first element uses
            // them, because UpdateElements reads them all again.
            if (startPointPoco == null || Double.IsNaN(ValueParseMethods.DoubleParse(startAzimuth.AngleText)) || Double.IsNaN(startStation.Station))
            {
                BasePopupMethods.AlertOK(context, Resource.String.atom_check_start_value);
                return false;
            }
            double length1 = ValueParseMethods.DoubleParse(length.DistanceText);
            if ((ServiceMethod.IsDistanceLessThanOrEqual(length1, 0.0)) || Double.IsNaN(length1))
            {
                BasePopupMethods.AlertOK(context, Resource.String.atom_lengthMustBeGreaterThanZero);
                return false;
            }
            if (SelectedElementType.Equals(GetString(Resource.String.atom_alignment_element_type_arc)))
            {
                // An arc needs a start radius that is present, is a number and is not zero within
                // Double.Epsilon.
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, startRadius.DistanceText, Resource.String.atom_alignment_startRadius))
                {
                    return false;
                }
                else if(Math.Abs(ValueParseMethods.DoubleParse(startRadius.DistanceText)) < Double.Epsilon)
                {
                    BasePopupMethods.AlertOK(context, Resources.GetString(Resource.String.atom_input_parse_error)
                        .Replace(ConstValue.StringReplaceX, Resources.GetString(Resource.String.atom_alignment_startRadius)).Replace(ConstValue.StringReplaceY, $"0"));
                    return false;
                }
            }

            // A spiral needs text in both radius fields. A checked max box meets this, because it
            // fills the field with Constants.infinity.
            if (SelectedElementType.Equals(GetString(Resource.String.atom_alignment_element_type_spiral)))
            {
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, startRadius.DistanceText, Resource.String.atom_alignment_spiralStartRadius))
                {
                    return false;
                }
                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, endRadius.DistanceText, Resource.String.atom_alignment_spiralEndRadius))
                {
                    return false;
                }
            }
            // A radius left blank falls back to Constants.infinity. This covers lines and the
            // hidden end radius of an arc.
            double startRadius1 = BaseValidateMethods.IsNullWhiteSpaceOrNaN(startRadius.DistanceText) ? Constants.infinity : ValueParseMethods.DoubleParse(startRadius.DistanceText);
            double endRadius1 = BaseValidateMethods.IsNullWhiteSpaceOrNaN(endRadius.DistanceText) ? Constants.infinity : ValueParseMethods.DoubleParse(endRadius.DistanceText);
            LineDirection direction1 = SelectedElementType.Equals(GetString(Resource.String.atom_alignment_element_type_line)) ? LineDirection.Line : AtomTypeParseMethods.GetLineDirection(context.Resources, SelectedDirectionItem);

            if (editMode)
            {
                elements[editIndex].type = AtomTypeParseMethods.GetAlignmentHorizontalElementType(context.Resources, SelectedElementType);
                elements[editIndex].length = length1;
                elements[editIndex].direction = direction1;
                elements[editIndex].startRadius = startRadius1;
                // An arc has a constant radius, so its end radius is stored equal to its start
                // radius.
                if (elements[editIndex].type == AlignmentHorizontalElementType.AlignmentHorzElementArc)
                {
                    elements[editIndex].endRadius = startRadius1;
                }
                else
                {
                    elements[editIndex].endRadius = endRadius1;
                }
                add.SetText(Resource.String.general_add);
                cancel.Visibility = ViewStates.Gone;
                editMode = false;
                editIndex = -1;
            }
            else
            {
                AlignmentHorizontalElement item = new AlignmentHorizontalElement();
                item.type = AtomTypeParseMethods.GetAlignmentHorizontalElementType(context.Resources, SelectedElementType);
                item.length = length1;
                item.direction = direction1;
                item.startRadius = startRadius1;
                if (item.type == AlignmentHorizontalElementType.AlignmentHorzElementArc)
                {
                    item.endRadius = startRadius1;
                }
                else
                {
                    item.endRadius = endRadius1;
                }
                elements.Add(item);
                BasePopupMethods.ToastShow(context, Resource.String.general_success, ToastLength.Short);
            }

            // UpdateElements runs before the fields are cleared, while the start settings still
            // hold the values it copies into the first element.
            UpdateElements();
            length.DistanceText = "";
            startRadius.DistanceText = "";
            endRadius.DistanceText = "";
            // Resetting to a line checks both max boxes again, which refills the radius fields
            // with Constants.infinity after they were cleared above.
            SelectedElementType = GetString(Resource.String.atom_alignment_element_type_line);
            startSettingsRow.CollapseVisibility = false;
            ElementSettingsRow.CollapseVisibility = true;
            return true;
        }

        /// <summary>
        /// Recomputes the station chain. The first element takes the start point, azimuth and start
        /// station from the form, and each later element starts where the previous one ends.
        /// Example: start station 100 with lengths 50 and 30 gives 100 to 150, then 150 to 180.
        /// startPointPoco must be set whenever the list is not empty.
        /// </summary>
        void UpdateElements()
        {
            BaseViewMethods.SetViewGroupEditable(startSettingsTable, !(elements.Count > 0));
            for (int i = 0; i < elements.Count; ++i)
            {
                if (i == 0)
                {
                    elements[i].startPoint.Name = startPoint.Text;
                    elements[i].startPoint.North = startPointPoco.North;
                    elements[i].startPoint.East = startPointPoco.East;
                    elements[i].azimuth = ValueParseMethods.DoubleParse(startAzimuth.AngleText);
                    elements[i].startStation = startStation.Station;
                }
                else
                {
                    elements[i].startStation = elements[i - 1].endStation;
                }
                elements[i].endStation = elements[i].startStation + elements[i].length;
            }
            // Refreshes the list last, so it shows the recomputed stations.
            elementListAdapter.NotifyDataSetChanged();
        }
        #endregion
    }
}
