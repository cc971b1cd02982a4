/*
 * Edits an ordered list of vertical alignment elements for a road: grade, symmetric parabola and
 * top elements, each with a station, an elevation and, for parabolas, a curve radius. The host
 * hands over a list through SetElements and reads it back through GetElements, and all adds, edits
 * and deletes change that same list in place. The base-class hooks inflate the layout, find views,
 * fill the type spinner, apply the view mode and wire handlers, while DestroyEvents unhooks them.
 * Three host events hide the map, set the title and report whether the screen is read-only. A
 * single form serves both adding and editing, toggled by editMode and editIndex.
 */
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Utils;
using App.Services.Roads;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems;
using Brimeto.Ems.Cross;

namespace App.Droid.Fragments
{
    class AlignmentVerticalFragment : AtomBaseFragment
    {
        #region Delegates and Events

        public event Action<bool> OnShowMap;
        public event Func<bool> OnIsViewMode;
        public event Action<String> OnShowTitle;

        #endregion

        #region Fields

        RowCollapseExpand parameterRow;
        TableLayout verticalLayout;
        Spinner type;
        StationEditText station;
        DistanceEditText elevation;
        DistanceEditText curveRadius;
        LinearLayout operationLayout;
        Button cancel, add;
        ListView elements;
        /// <summary>
        /// Index of the element being edited, or -1 when the form is in add mode; it is always set
        /// together with editMode.
        /// </summary>
        int editIndex = -1;
        List<String> typeItems = new List<String>();
        ArrayAdapter<String> typeAdapter;
        ListViewRoadDefineVerticalAdapter elementsAdapter;
        /// <summary>
        /// The host's own list reference, not a copy, so every change here is visible to the host
        /// without calling GetElements.
        /// </summary>
        List<AlignmentVertical> list;

        bool editMode;
        /// <summary>
        /// Holds the spinner text last accepted by the SelectedType setter; Add_Click maps it to an
        /// element type.
        /// </summary>
        String selectedType;

        #region UI Properties

        public List<String> TypeItems
        {
            get { return typeItems; }
            set { typeItems = value; }
        }

        public String SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                // The field and the curve-radius visibility change only when the spinner accepted
                // the index. Grade and top hide the radius row, and symmetric parabola shows it.
                if (type.SetSpinnerSelection(TypeItems.GetConstIndex(value)))
                {
                    selectedType = value;
                    if (selectedType == GetString(Resource.String.vertical_type_drade) || selectedType == GetString(Resource.String.vertical_type_top))
                        curveRadius.Parent.Visibility = ViewStates.Gone;
                    else if (selectedType == GetString(Resource.String.vertical_type_parabola_symetric))
                        curveRadius.Parent.Visibility = ViewStates.Visible;
                }
            }
        }

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Must be called before FindViews, because the list adapter is built over whatever
        /// reference this field holds at that moment.
        /// </summary>
        public void SetElements(List<AlignmentVertical> list)
        {
            this.list = list;
        }

        public List<AlignmentVertical> GetElements()
        {
            return list;
        }

        #endregion

        #region Init Method Implementations

        protected override void DestroyEvents()
        {
            // Each view is null-checked because teardown can run for views that were never found.
            if (parameterRow != null)
                parameterRow.OnCollapseExpand -= parameterRow_OnCollapseExpand;
            if (type != null)
                type.ItemSelected -= Type_ItemSelected;
            if (cancel != null)
                cancel.Click -= Cancel_Click;
            if (add != null)
                add.Click -= Add_Click;
            if (elements != null)
            {
                elements.ItemClick -= Elements_ItemClick;
                elements.ItemLongClick -= Elements_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            // UI Objects
            typeAdapter.DisposeAdapter();
        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.frag_alignment_vertical, container, false);
        }

        protected override void FindViews()
        {
            parameterRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, view, Resource.Id.verticalCollapseClick);
            parameterRow.Text = Resources.GetString(Resource.String.vertical_title);
            verticalLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.verticalLayout);
            type = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.vertical_type);
            typeAdapter = new ArrayAdapter<String>(context, Resource.Layout.spinner_adapter_bg, TypeItems);
            typeAdapter.SetDropDownViewResource(Resource.Layout.spinner_adapter);
            type.Adapter = typeAdapter;
            station = BaseViewMethods.FindViewById<StationEditText>(viewList, view, Resource.Id.vertical_chainage);
            elevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.vertical_elevation);
            curveRadius = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.vertical_curve_radius);
            operationLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.vertical_operationLayout);
            cancel = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.vertical_cancel);
            cancel.Visibility = ViewStates.Gone;
            add = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.vertical_add);
            elements = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.vertical_list);
            // The adapter shares the list reference, so later NotifyDataSetChanged calls redraw
            // straight from the mutated list.
            elementsAdapter = new ListViewRoadDefineVerticalAdapter(context, list);
            elements.Adapter = elementsAdapter;

        }

        protected override void InitFields()
        {
            editMode = false;
            editIndex = -1;
            // Rebuilds the spinner items through the adapter in a fixed order: grade, symmetric
            // parabola, top. Index 0 is therefore grade, and that becomes the default selection.
            TypeItems.CollectionViewClear(typeAdapter);
            TypeItems.CollectionViewAdd(typeAdapter, GetString(Resource.String.vertical_type_drade));
            TypeItems.CollectionViewAdd(typeAdapter, GetString(Resource.String.vertical_type_parabola_symetric));
            TypeItems.CollectionViewAdd(typeAdapter, GetString(Resource.String.vertical_type_top));
            SelectedType = TypeItems[0];
        }

        protected override void InitConfig()
        {
            OnShowMap?.Invoke(false);
            OnShowTitle?.Invoke(Resources.GetString(Resource.String.roads_title_alignment_vertical));
            // The input table is hidden only when a list exists and the host reports view mode; in
            // every other case it is shown.
            if (list != null && OnIsViewMode?.Invoke() == true)
                verticalLayout.Visibility = ViewStates.Gone;
            else
                verticalLayout.Visibility = ViewStates.Visible;
            if (list != null && list.Count > 0)
                elementsAdapter.NotifyDataSetChanged();
        }

        protected override void InitViews()
        {
            parameterRow.OnCollapseExpand += parameterRow_OnCollapseExpand;
            parameterRow.CollapseVisibility = true;
            type.ItemSelected += Type_ItemSelected;
            elements.ItemClick += Elements_ItemClick;
            elements.ItemLongClick += Elements_ItemLongClick;
            cancel.Click += Cancel_Click;
            add.Click += Add_Click;
            // In view mode the header row, input table and buttons are all hidden, leaving only
            // the element list visible.
            if (OnIsViewMode?.Invoke() == true)
            {
                parameterRow.Visibility = ViewStates.Gone;
                verticalLayout.Visibility = ViewStates.Gone;
                operationLayout.Visibility = ViewStates.Gone;
            }
        }

        #endregion

        #region Private functions

        private void parameterRow_OnCollapseExpand(bool obj)
        {
            // A true argument means collapsed, which hides both the inputs and the operation
            // buttons.
            verticalLayout.Visibility = (obj) ? ViewStates.Gone : ViewStates.Visible;
            operationLayout.Visibility = (obj) ? ViewStates.Gone : ViewStates.Visible;
        }

        private void Type_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // SelectedType is reassigned only when the selected position differs from the
                // value stored in the spinner's Tag. Any exception raised here is logged and
                // swallowed.
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    SelectedType = TypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger<AlignmentVerticalFragment>().Error(ex.ToString());
            }
        }

        private void Elements_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Taps and long taps do the same thing and are both ignored in view mode.
            if (OnIsViewMode?.Invoke() != true)
                ElementHandler(e.Position);
        }

        private void Elements_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (OnIsViewMode?.Invoke() != true)
                ElementHandler(e.Position);
        }

        private void ElementHandler(int index)
        {
            // A second element cannot be opened while one is already being edited.
            if (editMode) return;

            List<String> items = new List<string>();
            List<Action> action = new List<Action>();

            items.Add(GetString(Resource.String.buttonTextEdit));
            action.Add(() =>
            {
                EditAction(index);
            });

            // Delete is offered for any element after the first, and for the first only when it is
            // the sole element. For example, with [grade, parabola], tapping index 0 offers just
            // Edit, so the leading grade cannot be removed while others follow it.
            if (index > 0 || list.Count == 1)
            {
                items.Add(GetString(Resource.String.buttonTextDelete));
                action.Add(() =>
                {
                    list.RemoveAt(index);
                    elementsAdapter.NotifyDataSetChanged();
                });
            }

            context.AlertSelect(items, action, Resources.GetString(Resource.String.roads_title_select_action));
        }

        private void EditAction(int index)
        {
            editMode = true;
            editIndex = index;
            add.SetText(Resource.String.buttonTextSave);
            cancel.Visibility = ViewStates.Visible;
            // Finds the spinner text whose mapped element type equals the stored type. If none
            // matches, the spinner keeps its current selection.
            String elementType = TypeItems.FirstOrDefault(x => context.Resources.GetAlignmentVerticalElementType(x) == list[index].type);
            if (elementType != null)
                SelectedType = elementType;
            // The type stays locked during editing, although Add_Click still writes the spinner's
            // type back to the element.
            type.Enabled = false;
            station.Station = list[editIndex].station;
            elevation.DistanceText = list[editIndex].elevation.ToString(CultureInfo.InvariantCulture);
            curveRadius.DistanceText = list[editIndex].curveRadius.ToString(CultureInfo.InvariantCulture);
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Restores add mode without changing the element. The field values that were loaded
            // for editing stay in the inputs.
            add.SetText(Resource.String.roads_text_add);
            cancel.Visibility = ViewStates.Gone;
            editMode = false;
            editIndex = -1;
            type.Enabled = true;
        }

        private void Add_Click(object sender, EventArgs e)
        {
            try
            {
                context.HideKeyboard(Activity.CurrentFocus);

                // Elevation is required for every element type; the popup helper reports and
                // blocks empty or non-numeric text.
                if (context.IsNullWhiteSpaceOrNaNPopup(elevation.DistanceText, Resource.String.text_elevation))
                    return;

                double _station = station.Station;
                double _elevation = elevation.DistanceText.DoubleParse();
                double _curveRadius = curveRadius.DistanceText.DoubleParse();

                AlignmentVerticalElementType _type = context.Resources.GetAlignmentVerticalElementType(SelectedType);

                // An empty list accepts only a grade element as its first entry.
                if (list.Count == 0 && _type != AlignmentVerticalElementType.GradeElem)
                {
                    context.AlertOK(Resource.String.roads_text_first_vert_must_by_grade);
                    return;
                }

                // A curve radius is required only for symmetric parabolas. Grade and top elements
                // are saved with whatever the hidden radius field parses to.
                if (_type == AlignmentVerticalElementType.SymParabolaElem && context.IsNullWhiteSpaceOrNaNPopup(curveRadius.DistanceText, Resource.String.text_curve_rad))
                    return;

                if (editMode)
                {
                    // The edited station must stay strictly between its neighbours. For example,
                    // with stations 0, 100 and 200 and index 1 being edited, 50 passes while 0 or
                    // 200 are rejected. The first element is checked only against the next one,
                    // and the last only against the previous one.
                    if ((editIndex == 0 && list.Count > 1 && _station >= list[editIndex + 1].station) ||
                (editIndex > 0 && _station <= list[editIndex - 1].station) ||
                (editIndex < list.Count - 1 && _station >= list[editIndex + 1].station) ||
                (editIndex == list.Count - 1 && list.Count > 1 && _station <= list[editIndex - 1].station))
                    {
                        context.AlertOK(Resource.String.roads_text_invalid_chainage);
                        return;
                    }

                    // The existing object is updated in place, so the adapter and host see the
                    // change without any re-insert.
                    list[editIndex].type = _type;
                    list[editIndex].station = _station;
                    list[editIndex].elevation = _elevation;
                    list[editIndex].curveRadius = _curveRadius;

                    add.SetText(Resource.String.roads_text_add);
                    cancel.Visibility = ViewStates.Gone;
                    editMode = false;
                    editIndex = -1;
                    type.Enabled = true;
                }
                else
                {
                    // Grade and top may each appear only once in the list, while symmetric
                    // parabolas may repeat.
                    if (list.Count > 0 && list.Select(x => x.type).Contains(_type))
                    {
                        if (_type == AlignmentVerticalElementType.GradeElem)
                        {
                            context.AlertOK(Resource.String.roads_text_grade_multiple_not_allowed);
                            return;
                        }
                        else if (_type == AlignmentVerticalElementType.TopElem)
                        {
                            context.AlertOK(Resource.String.roads_text_top_multiple_not_allowed);
                            return;
                        }
                    }
                    // New elements must strictly increase in station over the last entry. For
                    // example, if the last station is 150, then 150 is rejected and 150.5 is
                    // accepted. This keeps the list ordered without sorting.
                    if (list.Count > 0 && _station <= list.LastOrDefault().station)
                    {
                        context.AlertOK(Resource.String.roads_text_invalid_chainage);
                        return;
                    }

                    AlignmentVertical vertical = new AlignmentVertical();
                    vertical.type = _type;
                    vertical.station = _station;
                    vertical.elevation = _elevation;
                    // A NaN radius leaves curveRadius at the object's default rather than storing
                    // NaN.
                    if (!double.IsNaN(_curveRadius))
                        vertical.curveRadius = _curveRadius;

                    list.Add(vertical);

                    context.ToastShow(Resource.String.roads_text_added_element, ToastLength.Short);
                }
                // The form is cleared after both a successful add and a successful save, but not
                // after a failed validation, which returns early with the inputs intact.
                elementsAdapter.NotifyDataSetChanged();
                station.Station = 0;
                elevation.DistanceText = "";
                curveRadius.DistanceText = "";
            }
            catch (Exception ex)
            {
                this.Logger<AlignmentVerticalFragment>().Error(ex.ToString());
            }
        }

        #endregion
    }
}
