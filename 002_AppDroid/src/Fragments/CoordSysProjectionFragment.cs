/*
 * Builds a form for choosing a map projection type and editing that type's parameters, and turns
 * the form back into a Projection. Row 0 of the table holds the type spinner, and every later row
 * holds one parameter, in the order of projection.ParamDescs. Choosing a type asks coordSysService
 * for that type's descriptors and default values, then rebuilds the parameter rows. SetConfig
 * reads each row's second child by position and replaces the projection field. The callbacks share
 * projection, projectionGrids and the table's child order, so code that changes one must keep the
 * others in step.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using App.Droid.Methods;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Java.Lang;
using Android.App;
using App.Droid.Utils;
using System.Globalization;

namespace App.Droid.Fragments
{
    public class CoordSysProjectionFragment : AtomV4BaseFragment
    {
        /// <summary>
        /// Child 0 is the type row and child k (k ≥ 1) matches projection.ParamDescs[k - 1];
        /// SetConfig and SetProjectionUI both depend on this layout.
        /// </summary>
        private TableLayout projectionTable;
        private Spinner projType;
        private ArrayAdapter<string> projTypeAdapter;
        /// <summary>
        /// When set before the views are built, InitConfig shows this projection's type and values
        /// instead of the first type's defaults; SetConfig replaces it with the values read back
        /// from the form.
        /// </summary>
        public Projection projection;

        /// <summary>
        /// Display names shown in the type spinner; FindViews fills the list from the enum only
        /// when it is still empty, so a list supplied through ProjectionTypeItems beforehand is
        /// kept.
        /// </summary>
        private List<string> projectionTypeItems = new List<string>();
        private List<string> projTypeList;

        /// <summary>
        /// Positions in this list equal the positions in every grid spinner, so SetConfig and
        /// ProjItem_ItemSelected look up entries by SelectedItemPosition; SetProjectionUI may
        /// insert extra entries into it.
        /// </summary>
        private List<ProjectionGrid> projectionGrids;

        private Activity parentActivity;

        /// <summary>
        /// When true, every numeric field gets the password variation, so typed values are masked.
        /// </summary>
        public bool isEncryption;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroy()
        {
            // Saves the current form into projection without showing an alert, so the values
            // survive the fragment's destruction.
            SetConfig(false);
            base.OnDestroy();
        }

        protected override void DestroyEvents()
        {
            // projType stays null when FindViews failed before creating it, so the handler can
            // only be removed if the spinner exists.
            if (projType != null)
            {
                projType.ItemSelected -= projType_ItemSelected;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(projTypeAdapter);
        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.fragment_coordsys_projection, container, false);
        }

        [System.Obsolete]
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            parentActivity = activity;
        }
        protected override void FindViews()
        {
            try
            {
                projectionTable = view.FindViewById<TableLayout>(Resource.Id.projectionTable);

                // Maps every ProjectionTypes name to its display name. Remove then drops only the
                // first entry equal to "None", so a type shown under that name is not offered.
                projTypeList = System.Enum.GetNames(typeof(ProjectionTypes)).Select(x => x.GetProjectionShowName(AtomConst.ProjectionTypeList, context.Resources)).ToList();
                projTypeList.Remove("None");
                if (ProjectionTypeItems.Count == 0)
                {
                    ProjectionTypeItems.AddRange(projTypeList);
                }
                TableRow projTypeRow = new TableRow(context);
                projTypeRow.SetBackgroundResource(Resource.Drawable.IconDisableSelector);
                projTypeRow.SetTableRow(context);

                TextView projTypeTv = new TextView(context);
                // The type row uses the fixed ids 1 and 2, and parameter rows use 2i+3 and 2i+4,
                // so no ids collide: i=0 gives 3 and 4, and i=1 gives 5 and 6.
                projTypeTv.Id = 1;
                projTypeTv.SetText(Resource.String.strCoordProjType);
                projTypeTv.SetTextViewMarginLeft(context);

                projType = new Spinner(context);
                projType.Id = 2;
                projType.SetBackgroundResource(Resource.Drawable.Selector);

                projType.SetSpinner(context);
                
                projTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.spinner_atom, ProjectionTypeItems);
                projTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_atom);
                projType.Adapter = projTypeAdapter;

                // projType_ItemSelected compares this Tag with the chosen position and reacts only
                // when they differ.
                projType.Tag = 0;

                projTypeRow.AddView(projTypeTv);
                projTypeRow.AddView(projType);

                projectionTable.AddView(projTypeRow, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

                // Without a preset projection, the first type is chosen through the property
                // setter, which builds its default projection and parameter rows. With a preset,
                // InitConfig selects the matching type and shows the preset values instead.
                if (ProjectionTypeItems.Count > 0 && projection == null)
                {
                    SelectedProjectionTypeItem = ProjectionTypeItems[0];
                }
            }
            catch (System.Exception ex)
            {
                // Errors are only logged, so the table can be left partly built.
                Log.Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // ToList gives a separate list, so later inserts into projectionGrids do not touch
                // the service's collection. This needs projType from FindViews, because the
                // selection below uses it.
                projectionGrids = PlateauService.coordSysService.SupportedProjectionGrids.ToList();
                if (projection != null)
                {
                    // Converts the enum value to its display name, finds that name's position and
                    // selects it. Because the spinner is set directly and not through the setter,
                    // the preset values are kept rather than replaced by defaults.
                    projType.SetSpinnerSelection(ProjectionTypeItems.GetConstIndex(projection.Type.ToString().GetProjectionShowName(AtomConst.ProjectionTypeList, context.Resources)));
                    SetProjectionUI(projection);
                }
            }
            catch (System.Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            InitProjectionType();
        }

        private void InitProjectionType()
        {
            try
            {
                // DestroyEvents removes this handler again.
                projType.ItemSelected += projType_ItemSelected;
            }
            catch (System.Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        private void projType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Only a position different from Tag goes through the setter, which rebuilds the
            // projection with default values.
            if ((int)(sender as Spinner).Tag != e.Position || ((sender as Spinner).Tag == null))
                SelectedProjectionTypeItem = ProjectionTypeItems[e.Position];
        }

        public List<string> ProjectionTypeItems
        {
            get
            {
                return projectionTypeItems;
            }

            set
            {
                projectionTypeItems = value;
            }
        }

        string selectedProjectionTypeItem;
        /// <summary>
        /// The setter changes the field and rebuilds the form only when SetSpinnerSelection reports
        /// success; otherwise the stored name and the rows are left as they were. Each successful
        /// set throws away the previous parameter values.
        /// </summary>
        public string SelectedProjectionTypeItem
        {
            get
            {
                return selectedProjectionTypeItem;
            }
            set
            {
                if (projType.SetSpinnerSelection(ProjectionTypeItems.GetConstIndex(value)))
                {
                    selectedProjectionTypeItem = value;
                    SetProjection();
                }
            }
        }

        private void SetProjection()
        {
            try
            {
                // Turns the display name back into the enum name; Enum.Parse throws for an unknown
                // name, and the catch below only logs it.
                var projectionTypeName = SelectedProjectionTypeItem.GetProjectionRealName(AtomConst.ProjectionTypeList, context.Resources);
                ProjectionTypes projType = (ProjectionTypes)System.Enum.Parse(typeof(ProjectionTypes), projectionTypeName);
                int index;
                // Enum.Parse also accepts numeric strings, so this loop checks that the name
                // exactly matches a declared enum name. If it matches none, the method returns
                // with the projection and rows unchanged.
                for (index = 0; index < System.Enum.GetNames(typeof(ProjectionTypes)).Length; index++)
                {
                    if (System.Enum.GetNames(typeof(ProjectionTypes))[index] == projectionTypeName)
                    {
                        break;
                    }
                }

                if (index >= System.Enum.GetNames(typeof(ProjectionTypes)).Length) return;

                var paramDescs = PlateauService.coordSysService.GetParamDescsByType(projType);
                // The default values come from the service for the same descriptor array and are
                // expected to follow its order, because SetProjectionUI reads ParamValues[i] for
                // descriptor i.
                projection = new Projection(projType, paramDescs, PlateauService.coordSysService.GetDefaultParamValue(paramDescs));

                SetProjectionUI(projection);
            }
            catch (System.Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        private void SetProjectionUI(Projection projection)
        {
            // Removes every row after the type row; with only the type row present, the count is 0
            // and nothing is removed.
            projectionTable.RemoveViews(1, projectionTable.ChildCount - 1);
            for (int i = 0; i < projection.ParamDescs.Count; i++)
            {
                var paramDesc = projection.ParamDescs[i];
                TableRow row = new TableRow(context);
                row.SetBackgroundResource(Resource.Drawable.IconDisableSelector);
                row.SetTableRow(context);

                TextView nameText = new TextView(context);
                // The label gets an odd id and the editor the next even one; for example, i=2
                // gives 7 and 8.
                nameText.Id = (2 * i) + 3;
                // The string resource name is the parameter name in lower case with spaces
                // replaced by underscores, so "False Easting" is looked up as false_easting. If no
                // resource has that name, GetString throws and the caller's catch logs it, leaving
                // the remaining rows unbuilt.
                nameText.Text = Resources.GetString(Resources.GetIdentifier(paramDesc.Name.Replace(" ", "_").ToLowerInvariant(), "string", context.PackageName));
                nameText.SetTextViewMarginLeft(context);
                row.AddView(nameText);

                if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Boolean)
                {
                    CheckBox ckBox = new CheckBox(context);
                    ckBox.Id = (2 * i) + 4;
                    // Assumes the value at index i is a boxed bool; SetConfig reads it back from
                    // the CheckBox's Checked state.
                    ckBox.Checked = (bool)projection.ParamValues[i];
                    ckBox.SetCheckBox();
                    row.AddView(ckBox);
                }
                else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Enum)
                {
                    Spinner spinner = new Spinner(context);
                    spinner.Id = (2 * i) + 4;
                    spinner.SetSpinner(parentActivity);
                    spinner.SetBackgroundResource(Resource.Drawable.Selector);
                    if (paramDesc.Options.Length != 0)
                    {
                        // Each option is used as a key into ProjectionOptionList and shown as the
                        // localized string, so spinner positions stay equal to Options positions,
                        // which SetConfig relies on.
                        var projectionOptionList = paramDesc.Options.ToList().Select(xx => GetString(AtomConst.ProjectionOptionList[(string)xx])).ToList();
                        var adapter = new ArrayAdapter<string>(context, Resource.Layout.spinner_atom, projectionOptionList);
                        adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_atom);
                        spinner.Adapter = adapter;

                        // FindIndex returns -1 when the current value is not among the options.
                        spinner.SetSelection(paramDesc.Options.ToList().FindIndex(x => x.Equals(projection.ParamValues[i])));
                    }
                    row.AddView(spinner);
                }
                else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.ProjectionGrid)
                {
                    Spinner spinner = new Spinner(context);
                    spinner.Id = (2 * i) + 4;
                    spinner.SetSpinner(parentActivity);
                    spinner.SetBackgroundResource(Resource.Drawable.Selector);
                    if (projectionGrids != null && projectionGrids.Count > 0)
                    {
                        // When no entry has the current value as its Filename, an entry built from
                        // that value (and the value with ".pjg" appended) is inserted at position
                        // 1, so whatever sits at position 0 stays first. The insert stays in
                        // projectionGrids for later rebuilds.
                        if (!projectionGrids.Exists(x => x.Filename.Equals(projection.ParamValues[i])))
                        {
                            projectionGrids.Insert(1, new Brimeto.Ems.Lsi.ProjectionGrid(projection.ParamValues[i].ToString(), projection.ParamValues[i] + ".pjg", false));
                        }

                        var adapter = new ArrayAdapter<ProjectionGrid>(context, Resource.Layout.spinner_atom, projectionGrids);
                        adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_atom);
                        spinner.Adapter = adapter;

                        spinner.SetSelection(projectionGrids.FindIndex(x => x.Filename.Equals(projection.ParamValues[i])));
                    }

                    // Each rebuild creates new grid spinners, so every one gets its own handler.
                    spinner.ItemSelected += ProjItem_ItemSelected;
                    row.AddView(spinner);
                }
                else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Double)
                {
                    if (paramDesc.Unit.Type == UnitType.Distance)
                    {
                        // Distance, angle and other doubles each get their own editor type, and
                        // SetConfig must read them back as the same type.
                        var rangeEditText = new Droid.CustomViews.DistanceEditText(context);
                        rangeEditText.IsMaxClosed = true;
                        rangeEditText.IsMinClosed = true;

                        rangeEditText.Id = (2 * i) + 4;
                        // The editor's range comes from the descriptor's MinValue and MaxValue,
                        // which are assumed to hold doubles.
                        rangeEditText.SetRangeEditText(parentActivity, (double)paramDesc.MinValue, (double)paramDesc.MaxValue);
                        if (projection.ParamValues != null && projection.ParamValues.Count > 0)
                        {
                            // InvariantCulture keeps the decimal point as "." in every locale, so
                            // 0.9996 is never written as "0,9996".
                            rangeEditText.DistanceText = ((double)projection.ParamValues[i]).ToString(CultureInfo.InvariantCulture);
                        }

                        if (isEncryption)
                        {
                            // The bitwise OR keeps the existing input type and only adds the
                            // password variation.
                            rangeEditText.InputType = rangeEditText.InputType | Android.Text.InputTypes.NumberVariationPassword;
                        }

                        row.AddView(rangeEditText);
                    }
                    else if (paramDesc.Unit.Type == UnitType.Angle)
                    {
                        var rangeEditText = new Droid.CustomViews.AngleEditText(context);
                        rangeEditText.IsMaxClosed = true;
                        rangeEditText.IsMinClosed = true;

                        rangeEditText.Id = (2 * i) + 4;
                        rangeEditText.SetAngleEditText(parentActivity, (double)paramDesc.MinValue, (double)paramDesc.MaxValue);
                        if (projection.ParamValues != null && projection.ParamValues.Count > 0)
                        {
                            rangeEditText.AngleText = ((double)projection.ParamValues[i]).ToString(CultureInfo.InvariantCulture);
                        }

                        if (isEncryption)
                        {
                            rangeEditText.InputType = rangeEditText.InputType | Android.Text.InputTypes.NumberVariationPassword;
                        }

                        row.AddView(rangeEditText);
                    }
                    else
                    {
                        var rangeEditText = new Droid.CustomViews.RangeEditText(context);
                        rangeEditText.IsMaxClosed = true;
                        rangeEditText.IsMinClosed = true;

                        rangeEditText.Id = (2 * i) + 4;
                        rangeEditText.SetRangeEditText(parentActivity, (double)paramDesc.MinValue, (double)paramDesc.MaxValue);
                        if (projection.ParamValues != null && projection.ParamValues.Count > 0)
                        {
                            rangeEditText.RangeText = ((double)projection.ParamValues[i]).ToString(CultureInfo.InvariantCulture);
                        }

                        if (isEncryption)
                        {
                            rangeEditText.InputType = rangeEditText.InputType | Android.Text.InputTypes.NumberVariationPassword;
                        }

                        row.AddView(rangeEditText);
                    }
                }

                // Rows are appended in descriptor order, so table child i+1 holds descriptor i.
                projectionTable.AddView(row, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }

        private void ProjItem_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Grid spinners get no Tag in this file, so the null test, checked before the cast,
            // lets their selections through.
            if (((sender as Spinner).Tag == null) || (int)(sender as Spinner).Tag != e.Position)
            {
                var item = projectionGrids[e.Position];
                // A download starts only for a predefined grid with a real filename, other than
                // "None", that is not yet present locally. The lambda passed as the third argument
                // moves the spinner back to position 0.
                if (!string.IsNullOrWhiteSpace(item.Filename) && !item.Filename.Equals("None") && !PlateauService.coordSysService.GeofileExists(item.Filename) && item.IsPredefined)
                {
                    ((Activity)Activity).DownloadGeoFiles(new List<string>() { item.Filename}, null, () => { (sender as Spinner).SetSpinnerSelection(0); }, true);
                }
            }
        }

        public override bool SetConfig(bool warning = true)
        {
            try
            {
                // No Projection
                if (projectionTable.ChildCount == 1)
                {
                    if (warning)
                    {
                        context.AlertOK(Resource.String.strNoProjection);
                    }
                    return false;
                }

                // The array has one slot per parameter row; row i is stored at index i - 1, next
                // to its descriptor.
                object[] projectionParams = new object[projectionTable.ChildCount - 1];
                for (int i = 1; i < projectionTable.ChildCount; i++)
                {
                    ProjParamDesc paramDesc = projection.ParamDescs[i - 1];
                    if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Boolean)
                    {
                        projectionParams[i - 1] = (projectionTable.GetChildAt(i) as ViewGroup).GetChildAt(1).JavaCast<CheckBox>().Checked;
                    }
                    else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Enum)
                    {
                        // The selected position indexes Options directly, because the spinner was
                        // filled in Options order.
                        projectionParams[i - 1] = paramDesc.Options[(projectionTable.GetChildAt(i).JavaCast<ViewGroup>().GetChildAt(1).JavaCast<Spinner>()).SelectedItemPosition];
                    }
                    else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.ProjectionGrid)
                    {
                        // Stores the Filename of the chosen grid entry, not its display text.
                        projectionParams[i - 1] = projectionGrids[(projectionTable.GetChildAt(i).JavaCast<ViewGroup>().GetChildAt(1).JavaCast<Spinner>()).SelectedItemPosition].Filename;
                    }
                    else if (paramDesc.ValueType == ProjParamDesc.ValueTypes.Double)
                    {
                        if (paramDesc.Unit.Type == UnitType.Distance)
                        {
                            string text = (projectionTable.GetChildAt(i).JavaCast<ViewGroup>().GetChildAt(1).JavaCast<Droid.CustomViews.DistanceEditText>()).DistanceText;
                            // Empty, whitespace-only or NaN text stops the whole save; the
                            // projection keeps its previous values, because it is only replaced
                            // after every row has been read.
                            if (text.IsNullWhiteSpaceOrNaN())
                            {
                                if (warning)
                                {
                                    context.AlertOK(Resource.String.strNoProjection);
                                }
                                return false;
                            }
                            projectionParams[i - 1] = text.DoubleParse();
                        }
                        else if (paramDesc.Unit.Type == UnitType.Angle)
                        {
                            string text = (projectionTable.GetChildAt(i).JavaCast<ViewGroup>().GetChildAt(1).JavaCast<Droid.CustomViews.AngleEditText>()).AngleText;
                            if (text.IsNullWhiteSpaceOrNaN())
                            {
                                if (warning)
                                {
                                    context.AlertOK(Resource.String.strNoProjection);
                                }
                                return false;
                            }
                            projectionParams[i - 1] = text.DoubleParse();
                        }
                        else
                        {
                            string text = (projectionTable.GetChildAt(i).JavaCast<ViewGroup>().GetChildAt(1).JavaCast<Droid.CustomViews.RangeEditText>()).RangeText;
                            if (text.IsNullWhiteSpaceOrNaN())
                            {
                                if (warning)
                                {
                                    context.AlertOK(Resource.String.strNoProjection);
                                }
                                return false;
                            }
                            projectionParams[i - 1] = text.DoubleParse();
                        }
                    }
                }
                // Keeps the same type and descriptors and replaces only the values, so a failure
                // before this line leaves the projection unchanged.
                projection = new Projection(projection.Type, projection.ParamDescs, projectionParams);
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
                // Any exception, such as a failed cast or a bad index, is logged and reported as
                // false, and the projection is not updated.
                return false;
            }
        }
    }
}
