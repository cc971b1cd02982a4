/*
 * Builds a settings screen where the user edits display units, decimal counts, positioning
 * tolerances and a few miscellaneous flags, and saves them as one system-setting object. The base
 * activity drives a fixed set of hooks. FindViews creates the spinners and adapters and hides rows
 * that do not apply to the current instrument. InitFields fills the choice lists, and InitConfig
 * loads the stored settings into the Selected* properties, which move each spinner. InitViews
 * attaches the handlers, which keep the Selected* values in step with the spinners. Accept turns
 * the selections back into unit types and numbers, saves them, publishes them to the shared static
 * settings and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Runtime;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

namespace App.Droid.Activities
{
    /// <summary>
    /// The screen is locked to portrait, and because orientation, screen size, keyboard, locale and
    /// layout-direction changes are declared here, Android keeps the running activity on those
    /// changes instead of recreating it, so the loaded settings and unsaved edits stay in place.
    /// </summary>
    [Activity(Label = "SettingActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation 
                               | Android.Content.PM.ConfigChanges.ScreenSize 
                               | Android.Content.PM.ConfigChanges.KeyboardHidden
                               | Android.Content.PM.ConfigChanges.Locale
                               | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class SettingActivity : AtomBaseActivity
    {
        /// <summary>
        /// Unit section: a collapsible title row, the table it shows or hides, and one spinner per
        /// measured quantity.
        /// </summary>
        private RowCollapseExpand unitRow;
        private TableLayout unitTable;
        private Spinner unitDistance;
        private Spinner unitArea;
        private Spinner unitAngle;
        private Spinner unitTemperature;
        private Spinner unitPressure;

        /// <summary>
        /// Decimal-count section: same layout as the unit section, with one spinner per quantity
        /// choosing how many decimals to show.
        /// </summary>
        private RowCollapseExpand decimalRow;
        private TableLayout decimalTable;
        private Spinner decimalDistance;
        private Spinner decimalArea;
        private Spinner decimalAngle;
        private Spinner decimalTemperature;
        private Spinner decimalPressure;

        /// <summary>
        /// Tolerance section: numeric editors whose values are parsed into the Precision part of
        /// the settings in Accept.
        /// </summary>
        private RowCollapseExpand toleranceRow;
        private TableLayout toleranceTable;
        private DistanceEditText toleranceHP;
        private DistanceEditText toleranceVP;
        private RangeEditText tolerancePdop;
        private AngleEditText toleranceHorizontalAngle;
        private AngleEditText toleranceVerticalAngle;
        private DistanceEditText toleranceSlopDistance;

        /// <summary>
        /// Miscellaneous section: the two check-box rows toggle their box when the row itself is
        /// clicked, and the data-order spinner chooses ascending or descending.
        /// </summary>
        private RowCollapseExpand miscRow;
        private TableLayout miscTable;
        private TableRow filterInstrumentNameRow;
        private CheckBox filterInstrumentNameCheck;
        private TableRow cameraRow;
        private CheckBox cameraCheck;
        private TableRow dataOrderRow;
        private Spinner dataOrder;

        /// <summary>
        /// Chooses between the enum names EN and NE; the chosen string is parsed back into
        /// GridCoordinateDisplayOrder on Accept.
        /// </summary>
        private Spinner gridCoordinateDisplayOrder;

        /// <summary>
        /// One adapter per choice spinner, each built in FindViews over the matching item list.
        /// </summary>
        private ArrayAdapter<string> unitDistanceAdapter;
        private ArrayAdapter<string> unitAreaAdapter;
        private ArrayAdapter<string> unitAngleAdapter;
        private ArrayAdapter<string> unitTemperatureAdapter;
        private ArrayAdapter<string> unitPressureAdapter;
        /// <summary>
        /// Shared by the distance, area, temperature and pressure decimal spinners, which all offer
        /// 0 to 4 decimals.
        /// </summary>
        private ArrayAdapter<int> decimalAdapter;
        /// <summary>
        /// Separate from decimalAdapter because angles allow 0 to 10 decimals.
        /// </summary>
        private ArrayAdapter<int> decimalAngleAdapter;
        private ArrayAdapter<string> dataOrderAdapter;
        private ArrayAdapter<string> gridCoordinateDisplayOrderAdapter;

        /// <summary>
        /// Settings object that InitConfig loads and Accept writes back; when null, Accept refuses
        /// to save.
        /// </summary>
        private SystemSettingPoco settingPoco;
        /// <summary>
        /// Read once in Initialize and used in FindViews to decide which rows are visible.
        /// </summary>
        PositionInstrumentType instrumentType;

        private List<string> distanceItems = new List<string>();
        private List<string> areaItems = new List<string>();
        private List<string> angleItems = new List<string>();
        private List<string> temperatureItems = new List<string>();
        private List<string> pressureItems = new List<string>();
        /// <summary>
        /// Start values for the decimal counts; they hold only until InitConfig copies stored
        /// counts through the Selected* setters.
        /// </summary>
        private int selectedDecimalDistance = 3;
        private int selectedDecimalArea = 3;
        private int selectedDecimalAngle = 6;
        private int selectedDecimalTemperature = 2;
        private int selectedDecimalPressure = 2;
        private List<string> dataOrderItems = new List<string>();

        /// <summary>
        /// Last accepted selection of each spinner, as the displayed string; the setters below
        /// change these only after the spinner has moved.
        /// </summary>
        private string selectedDistanceItem;
        private string selectedAreaItem;
        private string selectedAngleItem;
        private string selectedTemperatureItem;
        private string selectedPressureItem;
        private string selectedDataOrderItem;
        private string selectedGridCoordinateDisplayOrder;
        /// <summary>
        /// Holds the two enum names EN and NE once InitFields has run; the grid-order spinner's
        /// adapter is built over this list.
        /// </summary>
        public List<string> GridCoordinateDisplayOrderItems { get; set; } = new List<string>();

        #region 共通メソッド

        /// <summary>
        /// Inflates the Setting layout; every FindViewById call in FindViews depends on ids from
        /// this layout.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Setting);
        }

        /// <summary>
        /// Adds the Accept action to the custom action bar when there is one, then reads the
        /// instrument type before handing off to the base initialization.
        /// </summary>
        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                // The action bar's accept button calls the Accept method below, which is the only
                // place the settings are saved.
                this.actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Id.Accept, Accept),
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.CustomActionbar, this.actions);
            }

            // Set before base.Initialize so the value is ready for FindViews, which hides rows
            // according to it.
            instrumentType = PlateauService.utilService.GetInstrumentType();

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // Sets the title on each resume, so it reflects whichever job is active when the
                // screen comes back.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.Setting), PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Detaches every handler that InitViews attached; each view is null-checked so teardown
        /// still works when FindViews did not run or stopped partway.
        /// </summary>
        protected override void DestroyEvents()
        {
            // Collapse handlers first, then the spinner and row-click handlers; each field is
            // checked on its own.
            if (unitRow != null)
            {
                this.unitRow.OnCollapseExpand -= this.UnitRow_OnCollapseExpand;
            }

            if (decimalRow != null)
            {
                this.decimalRow.OnCollapseExpand -= this.DecimalRow_OnCollapseExpand;
            }

            if (toleranceRow != null)
            {
                this.toleranceRow.OnCollapseExpand -= this.ToleranceRow_OnCollapseExpand;
            }

            if (unitDistance != null)
            {
                this.unitDistance.ItemSelected -= this.unitDistance_ItemSelected;
            }

            if (miscRow != null)
            {
                this.miscRow.OnCollapseExpand -= this.MiscRow_OnCollapseExpand;
            }

            if (unitArea != null)
            {
                this.unitArea.ItemSelected -= this.unitArea_ItemSelected;
            }

            if (unitAngle != null)
            {
                this.unitAngle.ItemSelected -= this.unitAngle_ItemSelected;
            }

            if (unitTemperature != null)
            {
                this.unitTemperature.ItemSelected -= this.UnitTemperature_ItemSelected;
            }

            if (unitPressure != null)
            {
                this.unitPressure.ItemSelected -= this.UnitPressure_ItemSelected;
            }

            if (decimalDistance != null)
            {
                this.decimalDistance.ItemSelected -= this.decimalDistance_ItemSelected;
            }

            if (decimalArea != null)
            {
                this.decimalArea.ItemSelected -= this.decimalArea_ItemSelected;
            }

            if (decimalAngle != null)
            {
                this.decimalAngle.ItemSelected -= this.decimalAngle_ItemSelected;
            }

            if (decimalTemperature != null)
            {
                this.decimalTemperature.ItemSelected -= this.decimalTemperature_ItemSelected;
            }

            if (decimalPressure != null)
            {
                this.decimalPressure.ItemSelected -= this.decimalPressure_ItemSelected;
            }

            if (filterInstrumentNameRow != null)
            {
                this.filterInstrumentNameRow.Click -= this.FilterInstrumentNameRow_Click;
            }

            if (cameraRow != null)
            {
                this.cameraRow.Click -= this.CameraRow_Click;
            }

            if (dataOrder != null)
            {
                this.dataOrder.ItemSelected -= this.DataOrder_ItemSelected;
            }

            if (gridCoordinateDisplayOrder != null)
            {
                gridCoordinateDisplayOrder.ItemSelected -= GridCoordinateDisplayOrder_ItemSelected;
            }

        }

        /// <summary>
        /// Disposes the five unit adapters and the shared decimal adapter; those fields are used
        /// without a null check, so FindViews has to have created them.
        /// </summary>
        protected override void DestroyObjects()
        {
            unitDistanceAdapter.DisposeAdapter();
            unitAreaAdapter.DisposeAdapter();
            unitAngleAdapter.DisposeAdapter();
            unitTemperatureAdapter.DisposeAdapter();
            unitPressureAdapter.DisposeAdapter();
            decimalAdapter.DisposeAdapter();
        }

        /// <summary>
        /// Looks up every view, sets the section titles, attaches adapters to the spinners, and
        /// hides rows that do not apply to the current instrument series or position type.
        /// InitFields and InitConfig use the adapters and spinners made here, so this has to run
        /// before them.
        /// </summary>
        protected override void FindViews()
        {
            unitRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.Setting_Unit_Title);
            unitRow.Text = this.Resources.GetString(Resource.String.Unit);

            unitTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.Setting_Unit_Table);

            unitDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Unit_Distance_Value);
            // The adapter is built over DistanceItems while it is still empty; InitFields fills it
            // through helpers that are passed this adapter.
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            unitDistance.Adapter = unitDistanceAdapter;

            unitArea = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Unit_Area_Value);
            unitAreaAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, AreaItems);
            unitAreaAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            unitArea.Adapter = unitAreaAdapter;

            unitAngle = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Unit_Angle_Value);
            unitAngleAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, AngleItems);
            unitAngleAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            unitAngle.Adapter = unitAngleAdapter;

            unitTemperature = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Unit_Temperature_Value);
            unitTemperatureAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, TemperatureItems);
            unitTemperatureAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            unitTemperature.Adapter = unitTemperatureAdapter;

            unitPressure = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Unit_Pressure_Value);
            unitPressureAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, PressureItems);
            unitPressureAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            unitPressure.Adapter = unitPressureAdapter;


            decimalRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.Setting_Decimal_Title);
            decimalRow.Text = this.Resources.GetString(Resource.String.Decimal);

            decimalTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.Setting_Decimal_Table);

            decimalDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Decimal_Distance_Value);
            decimalArea = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Decimal_Area_Value);
            decimalAngle = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Decimal_Angle_Value);
            decimalTemperature = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Decimal_Temperature_Value);
            decimalPressure = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Decimal_Pressure_Value);

            // One adapter instance drives four spinners; their handlers all index DecimalItems,
            // whose order matches this adapter's 0 to 4 values.
            decimalAdapter = new ArrayAdapter<int>(this, Resource.Layout.TextView_Simple, DecimalItems);
            decimalAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            decimalDistance.Adapter = decimalAdapter;
            decimalArea.Adapter = decimalAdapter;
            decimalTemperature.Adapter = decimalAdapter;
            decimalPressure.Adapter = decimalAdapter;

            // Angles get their own 0 to 10 list, and decimalAngle_ItemSelected indexes
            // DecimalAngleItems to match.
            decimalAngleAdapter = new ArrayAdapter<int>(this, Resource.Layout.TextView_Simple, DecimalAngleItems);
            decimalAngleAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            decimalAngle.Adapter = decimalAngleAdapter;


            toleranceRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.Setting_Tolerance_Title);
            toleranceRow.Text = this.Resources.GetString(Resource.String.Tolerance);

            toleranceTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.Setting_Tolerance_Table);

            // Tolerance editors are typed: DistanceEditText for horizontal and vertical precision,
            // RangeEditText for PDOP, AngleEditText for the angle fields.
            toleranceHP = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.Setting_Tolerance_HP_Value);
            toleranceVP = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.Setting_Tolerance_VP_Value);
            // Accept reads RangeText from this editor and rejects the save when it is blank or not
            // a number.
            tolerancePdop = BaseViewMethods.FindViewById<RangeEditText>(viewList, this, Resource.Id.Setting_Tolerance_PDOP_Value);
            toleranceHorizontalAngle = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.Setting_Tolerance_HorizontalAngle_Value);
            toleranceVerticalAngle = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.Setting_Tolerance_VerticalAngle_Value);
            toleranceSlopDistance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.Setting_Tolerance_SlopDistance_Value);

            // Non support item
            ((View)toleranceHorizontalAngle.Parent).Visibility = ViewStates.Gone;
            ((View)toleranceVerticalAngle.Parent).Visibility = ViewStates.Gone;
            ((View)toleranceSlopDistance.Parent).Visibility = ViewStates.Gone;


            miscRow = BaseViewMethods.FindViewById<RowCollapseExpand>(viewList, this, Resource.Id.Setting_Misc_Title);
            miscRow.Text = this.Resources.GetString(Resource.String.Miscellaneous);

            miscTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.Setting_Misc_Table);
            filterInstrumentNameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Setting_Misc_FilterInstrumentName_Row);
            filterInstrumentNameCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.Setting_Misc_FilterInstrumentName_Value);
            // Checked by default; InitConfig replaces it with the stored flag when a Miscellaneous
            // section exists.
            filterInstrumentNameCheck.Checked = true;
            // For the SP, ST and Sync42 series the instrument-name filter row is hidden, but the
            // check box keeps its value and Accept still saves it.
            if (PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.SPInstrument
                || PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.STSeries
                || PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.Sync42Instrument)
            {
                filterInstrumentNameRow.Visibility = ViewStates.Gone;
            }

            cameraRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Setting_Misc_Camera_Row);
            cameraCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.Setting_Misc_Camera_Value);
            // Same pattern as the filter box: checked by default, overwritten from settings and
            // saved on Accept even when the row is hidden.
            cameraCheck.Checked = true;
            // The camera row is shown only when the position instrument type is Camera.
            cameraRow.Visibility = (instrumentType == PositionInstrumentType.Camera) ? ViewStates.Visible : ViewStates.Gone;

            dataOrderRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Setting_Misc_DataOrder_Row);
            dataOrder = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Setting_Misc_DataOrder_Value);

            // The data-order spinner lists localized Ascending and Descending strings; Accept
            // compares the selection with the descending string to get the stored flag.
            dataOrderAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, DataOrderItems);
            dataOrderAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            dataOrder.Adapter = dataOrderAdapter;

            // Same spinner and adapter setup as the others, over GridCoordinateDisplayOrderItems.
            gridCoordinateDisplayOrder = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.Setting_Misc_GridCoordinateDisplayOrder_Value);
            gridCoordinateDisplayOrderAdapter = new ArrayAdapter<string>(this, Resource.Layout.TextView_Simple, GridCoordinateDisplayOrderItems);
            gridCoordinateDisplayOrderAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop_Simple);
            gridCoordinateDisplayOrder.Adapter = gridCoordinateDisplayOrderAdapter;

            // For a GNSS instrument the horizontal, vertical and PDOP rows and the tolerance title
            // row are hidden; for any other type the temperature and pressure rows are hidden in
            // both the unit and decimal tables. In both cases the hidden controls keep their
            // values and Accept still saves them.
            if (instrumentType == PositionInstrumentType.Gnss)
            {
                ((View)toleranceHP.Parent).Visibility = ViewStates.Gone;
                ((View)toleranceVP.Parent).Visibility = ViewStates.Gone;
                ((View)tolerancePdop.Parent).Visibility = ViewStates.Gone;

                ((View)toleranceRow).Visibility = ViewStates.Gone;
            }
            else
            {
                ((View)unitTemperature.Parent).Visibility = ViewStates.Gone;
                ((View)unitPressure.Parent).Visibility = ViewStates.Gone;

                ((View)decimalTemperature.Parent).Visibility = ViewStates.Gone;
                ((View)decimalPressure.Parent).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Fills every choice list in a fixed order, and each handler maps a spinner position back
        /// to a list entry by that order. Each list is cleared first, so running this again does
        /// not add duplicates.
        /// </summary>
        protected override void InitFields()
        {
            // Temporary non-null object; InitConfig replaces it with what the settings service
            // returns, which may be null.
            settingPoco = new SystemSettingPoco();
            // Distance choices by position: 0 meter, 1 international feet, 2 US feet. Picking
            // position 2 later stores the FeetUS string in SelectedDistanceItem.
            DistanceItems.CollectionViewClear(unitDistanceAdapter);
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.Meter));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.FeetInternational));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.FeetUS));

            AreaItems.CollectionViewClear(unitAreaAdapter);
            AreaItems.CollectionViewAdd(unitAreaAdapter, Resources.GetString(Resource.String.SquareMeter));
            AreaItems.CollectionViewAdd(unitAreaAdapter, Resources.GetString(Resource.String.SquareFeet));
            AreaItems.CollectionViewAdd(unitAreaAdapter, Resources.GetString(Resource.String.SquareFeetUS));
            AreaItems.CollectionViewAdd(unitAreaAdapter, Resources.GetString(Resource.String.Hectare));

            AngleItems.CollectionViewClear(unitAngleAdapter);
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.DegreesDecimal));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.DegreesMinutesSeconds));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.Gon));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.Mils));

            TemperatureItems.CollectionViewClear(unitTemperatureAdapter);
            TemperatureItems.CollectionViewAdd(unitTemperatureAdapter, Resources.GetString(Resource.String.Celsius));
            TemperatureItems.CollectionViewAdd(unitTemperatureAdapter, Resources.GetString(Resource.String.Fahrenheit));

            PressureItems.CollectionViewClear(unitPressureAdapter);
            PressureItems.CollectionViewAdd(unitPressureAdapter, Resources.GetString(Resource.String.Auto));
            PressureItems.CollectionViewAdd(unitPressureAdapter, Resources.GetString(Resource.String.Millibars));
            PressureItems.CollectionViewAdd(unitPressureAdapter, Resources.GetString(Resource.String.MillimeterHg));
            PressureItems.CollectionViewAdd(unitPressureAdapter, Resources.GetString(Resource.String.InchesOfHg));

            // Only two entries, so a stored DataOrderDesending flag maps to one of them in
            // InitConfig and back to a bool in Accept.
            DataOrderItems.CollectionViewClear(dataOrderAdapter);
            DataOrderItems.CollectionViewAdd(dataOrderAdapter, Resources.GetString(Resource.String.Ascending));
            DataOrderItems.CollectionViewAdd(dataOrderAdapter, Resources.GetString(Resource.String.Descending));

            // Entries are the enum names themselves rather than localized text, which lets Accept
            // convert the selection back with Enum.Parse.
            GridCoordinateDisplayOrderItems.CollectionViewClear(gridCoordinateDisplayOrderAdapter);
            GridCoordinateDisplayOrderItems.CollectionViewAdd(gridCoordinateDisplayOrderAdapter, GridCoordinateDisplayOrder.EN.ToString());
            GridCoordinateDisplayOrderItems.CollectionViewAdd(gridCoordinateDisplayOrderAdapter, GridCoordinateDisplayOrder.NE.ToString());
        }

        /// <summary>
        /// Loads the stored settings and pushes each section into the controls. The Selected*
        /// setters move the spinners, so the items must already be filled. Each missing section
        /// keeps the control defaults. A null result shows a not-exist alert, and any exception
        /// shows a read-failure alert and is logged.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                // Replaces the placeholder from InitFields; if this returns null, Accept later
                // finds settingPoco null and shows the update-not-exist alert.
                settingPoco = PlateauService.systemSettingService.Open();
                if (settingPoco != null)
                {
                    if (settingPoco.Unit != null)
                    {
                        // Stored unit enums are turned into the same localized strings InitFields
                        // added, so the setters can find their index; for example a stored length
                        // of meters becomes the Meter string at position 0.
                        this.SelectedDistanceItem = this.Resources.GetLengthString(settingPoco.Unit.Length);
                        this.SelectedAreaItem = this.Resources.GetAreaString(settingPoco.Unit.Area);
                        this.SelectedAngleItem = this.Resources.GetAngleString(settingPoco.Unit.Angle);
                        this.SelectedTemperatureItem = this.Resources.GetTemperatureString(settingPoco.Unit.Temperature);
                        this.SelectedPressureItem = this.Resources.GetPressureString(settingPoco.Unit.Pressure);
                    }

                    // Stored counts go through the setters, which only keep a value the spinner
                    // accepts, so the field keeps its default when the spinner rejects the index.
                    if (settingPoco.DecimalCount != null)
                    {
                        this.SelectedDecimalDistance = settingPoco.DecimalCount.Distance;
                        this.SelectedDecimalArea = settingPoco.DecimalCount.Area;
                        this.SelectedDecimalAngle = settingPoco.DecimalCount.Angle;
                        this.SelectedDecimalTemperature = settingPoco.DecimalCount.Temperature;
                        this.SelectedDecimalPressure = settingPoco.DecimalCount.Pressure;
                    }

                    // HP and VP are written with the invariant culture, so a value of 0.05 shows
                    // as "0.05" whatever the device locale; Accept parses them back with
                    // ValueParseMethods.DoubleParse.
                    if (settingPoco.Precision != null)
                    {
                        toleranceHP.DistanceText = settingPoco.Precision.HPrecision.ToString(CultureInfo.InvariantCulture);
                        toleranceVP.DistanceText = settingPoco.Precision.VPrecision.ToString(CultureInfo.InvariantCulture);
                        // PDOP is shown with one decimal place, for example 3 becomes "3.0".
                        tolerancePdop.RangeText = settingPoco.Precision.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                    }

                    if (settingPoco.Miscellaneous != null)
                    {
                        // The check box shows the stored flag even on instruments where its row is
                        // hidden.
                        filterInstrumentNameCheck.Checked = settingPoco.Miscellaneous.FilterInstrumentName;
                        // The bool flag selects the localized descending or ascending string,
                        // which the setter then finds in DataOrderItems.
                        this.SelectedDataOrderItem =
                            settingPoco.Miscellaneous.DataOrderDesending
                                ? this.Resources.GetDataOrderString(DataOrder.TimeDescending)
                                : this.Resources.GetDataOrderString(DataOrder.TimeAscending);
                        cameraCheck.Checked = settingPoco.Miscellaneous.UseCamera;

                        // The enum's name (EN or NE) matches the entries added in InitFields, so
                        // the spinner can find it.
                        SelectedGridCoordinateDisplayOrder = settingPoco.Miscellaneous.GridCoordinateDisplayOrder.ToString();
                    }
                }
                else
                {
                    // No stored settings: the controls keep their defaults, and saving is refused
                    // later because settingPoco is null.
                    this.AlertOK(Resource.String.SystemSetting_NotExist);
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or applying settings leaves the controls partly
                // filled; the user sees a read-failure alert and the exception is logged.
                this.AlertOK(Resource.String.Setting_Failure_Read);
                this.Logger<SettingActivity>().Error(e.ToString());
            }
        }

        /// <summary>
        /// Attaches the collapse, selection and row-click handlers; DestroyEvents removes the same
        /// set, so a handler added here also needs removing there.
        /// </summary>
        protected override void InitViews()
        {
            this.unitRow.OnCollapseExpand += this.UnitRow_OnCollapseExpand;
            this.decimalRow.OnCollapseExpand += this.DecimalRow_OnCollapseExpand;
            this.toleranceRow.OnCollapseExpand += this.ToleranceRow_OnCollapseExpand;
            this.miscRow.OnCollapseExpand += this.MiscRow_OnCollapseExpand;

            // Shows the collapse control on each section title; each title raises
            // OnCollapseExpand, which the handlers below use to hide or show the matching table.
            this.unitRow.CollapseVisibility = true;
            this.decimalRow.CollapseVisibility = true;
            this.toleranceRow.CollapseVisibility = true;
            this.miscRow.CollapseVisibility = true;

            // Handlers are attached after InitConfig has set the spinners, so the selections made
            // while loading go through the setters, not these handlers.
            this.unitDistance.ItemSelected += this.unitDistance_ItemSelected;
            this.unitArea.ItemSelected += this.unitArea_ItemSelected;
            this.unitAngle.ItemSelected += this.unitAngle_ItemSelected;
            this.unitTemperature.ItemSelected += this.UnitTemperature_ItemSelected;
            this.unitPressure.ItemSelected += this.UnitPressure_ItemSelected;

            this.decimalDistance.ItemSelected += this.decimalDistance_ItemSelected;
            this.decimalArea.ItemSelected += this.decimalArea_ItemSelected;
            this.decimalAngle.ItemSelected += this.decimalAngle_ItemSelected;
            this.decimalTemperature.ItemSelected += this.decimalTemperature_ItemSelected;
            this.decimalPressure.ItemSelected += this.decimalPressure_ItemSelected;

            this.filterInstrumentNameRow.Click += this.FilterInstrumentNameRow_Click;

            this.dataOrder.ItemSelected += this.DataOrder_ItemSelected;

            this.cameraRow.Click += this.CameraRow_Click;

            gridCoordinateDisplayOrder.ItemSelected += GridCoordinateDisplayOrder_ItemSelected;
        }

        /// <summary>
        /// A true argument hides the unit table and false shows it; the three collapse handlers
        /// below do the same for their own tables.
        /// </summary>
        private void UnitRow_OnCollapseExpand(bool obj)
        {
            this.unitTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void DecimalRow_OnCollapseExpand(bool obj)
        {
            this.decimalTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void ToleranceRow_OnCollapseExpand(bool obj)
        {
            this.toleranceTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void MiscRow_OnCollapseExpand(bool obj)
        {
            miscTable.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Handles a new distance unit pick: it updates the selection and switches both tolerance
        /// distance editors to the matching length type. Errors are logged, not shown.
        /// </summary>
        private void unitDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The selection changes only when the position differs from the integer in the
                // spinner's Tag; the same check appears in every selection handler below.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    // Position indexes the list filled in InitFields, so the list order must match
                    // the adapter order.
                    this.SelectedDistanceItem = this.DistanceItems[e.Position];
                    // Choosing international feet (position 1) gives the matching length type, and
                    // the HP and VP editors switch to it so their values read in the new unit.
                    var type = this.Resources.GetLengthType(this.SelectedDistanceItem);
                    this.toleranceHP.Unit = type;
                    this.toleranceVP.Unit = type;
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Area, angle, temperature and pressure handlers work the same way: map the position to
        /// its string in the item list and pass it through the setter, logging any exception.
        /// </summary>
        private void unitArea_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedAreaItem = this.AreaItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void unitAngle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedAngleItem = this.AngleItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void UnitTemperature_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedTemperatureItem = this.TemperatureItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void UnitPressure_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedPressureItem = this.PressureItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// The decimal handlers read DecimalItems, where value equals position (position 3 means 3
        /// decimals), so the stored count is the index itself.
        /// </summary>
        private void decimalDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDecimalDistance = this.DecimalItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void decimalArea_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDecimalArea = this.DecimalItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Uses DecimalAngleItems, the 0 to 10 list, matching decimalAngleAdapter; indexing
        /// DecimalItems here would fail above position 4.
        /// </summary>
        private void decimalAngle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDecimalAngle = this.DecimalAngleItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void decimalTemperature_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDecimalTemperature = this.DecimalItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        private void decimalPressure_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDecimalPressure = this.DecimalItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// A click anywhere on the row flips the check box, so the whole row acts as the toggle.
        /// </summary>
        private void FilterInstrumentNameRow_Click(object sender, EventArgs e)
        {
            try
            {
                this.filterInstrumentNameCheck.Checked = !this.filterInstrumentNameCheck.Checked;
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Same row-click toggle for the camera check box.
        /// </summary>
        private void CameraRow_Click(object sender, EventArgs e)
        {
            try
            {
                this.cameraCheck.Checked = !this.cameraCheck.Checked;
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Stores the localized string, and Accept turns it into DataOrderDesending by comparing it
        /// with the descending string.
        /// </summary>
        private void DataOrder_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedDataOrderItem = this.DataOrderItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Stores the enum name (EN or NE) as a string; Accept converts it back with Enum.Parse.
        /// </summary>
        private void GridCoordinateDisplayOrder_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    // Position 0 gives "EN" and position 1 gives "NE", following the order added
                    // in InitFields.
                    this.SelectedGridCoordinateDisplayOrder = this.GridCoordinateDisplayOrderItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Exposes the list the distance adapter was built over; InitFields fills it and the
        /// distance handler indexes it by spinner position.
        /// </summary>
        public List<string> DistanceItems
        {
            get { return this.distanceItems; }
            set { this.distanceItems = value; }
        }

        /// <summary>
        /// Getter returns the last accepted string. The setter asks the spinner to select the
        /// string's index and stores the value only when that reports success, so the field and the
        /// spinner stay in step.
        /// </summary>
        public string SelectedDistanceItem
        {
            get { return this.selectedDistanceItem; }
            set
            {
                // GetConstIndex gives the position of the string in DistanceItems; the five
                // Selected* string setters below follow the same pattern for their own spinner and
                // list.
                if (this.unitDistance.SetSpinnerSelection(DistanceItems.GetConstIndex(value)))
                {
                    this.selectedDistanceItem = value;
                }
            }
        }

        /// <summary>
        /// Read-only views of the lists the other adapters were built over; each is filled in
        /// InitFields and indexed by its handler.
        /// </summary>
        public List<string> AreaItems => this.areaItems;
        

        public string SelectedAreaItem
        {
            get { return this.selectedAreaItem; }
            set
            {
                if (this.unitArea.SetSpinnerSelection(AreaItems.GetConstIndex(value)))
                {
                    this.selectedAreaItem = value;
                }
            }
        }

        public List<string> AngleItems => this.angleItems;

        public string SelectedAngleItem
        {
            get { return this.selectedAngleItem; }
            set
            {
                if (this.unitAngle.SetSpinnerSelection(AngleItems.GetConstIndex(value)))
                {
                    this.selectedAngleItem = value;
                }
            }
        }

        public List<string> TemperatureItems => this.temperatureItems;

        public string SelectedTemperatureItem
        {
            get { return this.selectedTemperatureItem; }
            set
            {
                if (this.unitTemperature.SetSpinnerSelection(TemperatureItems.GetConstIndex(value)))
                {
                    this.selectedTemperatureItem = value;
                }
            }
        }

        public List<string> PressureItems => this.pressureItems;

        public string SelectedPressureItem
        {
            get { return this.selectedPressureItem; }
            set
            {
                if (this.unitPressure.SetSpinnerSelection(PressureItems.GetConstIndex(value)))
                {
                    this.selectedPressureItem = value;
                }
            }
        }

        /// <summary>
        /// Builds a new list 0, 1, 2, 3, 4 on every read, so two reads return different list
        /// objects with the same contents.
        /// </summary>
        public List<int> DecimalItems
        {
            get
            {
                var items = new List<int>();
                // Upper bound 5 gives five entries, so the largest non-angle decimal count is 4.
                for (int i = 0; i < 5; i++)
                {
                    items.Add(i);
                }

                return items;
            }
        }

        /// <summary>
        /// Like DecimalItems but 0 through 10, giving eleven entries for angle decimals.
        /// </summary>
        public List<int> DecimalAngleItems
        {
            get
            {
                var items = new List<int>();
                // Upper bound 11 makes 10 the largest angle decimal count.
                for (int i = 0; i < 11; i++)
                {
                    items.Add(i);
                }
                return items;
            }
        }

        /// <summary>
        /// Looks up the count's index in a fresh DecimalItems list and stores the count only when
        /// the spinner accepts that index; for example 3 maps to index 3. The area, temperature and
        /// pressure setters below do the same.
        /// </summary>
        public int SelectedDecimalDistance
        {
            get { return this.selectedDecimalDistance; }
            set
            {
                if (this.decimalDistance.SetSpinnerSelection(DecimalItems.GetConstIndex(value)))
                {
                    this.selectedDecimalDistance = value;
                }
            }
        }

        public int SelectedDecimalArea
        {
            get { return this.selectedDecimalArea; }
            set
            {
                if (this.decimalArea.SetSpinnerSelection(DecimalItems.GetConstIndex(value)))
                {
                    this.selectedDecimalArea = value;
                }
            }
        }

        /// <summary>
        /// The angle setter looks up its index in DecimalAngleItems, so values up to 10 are
        /// accepted here.
        /// </summary>
        public int SelectedDecimalAngle
        {
            get { return this.selectedDecimalAngle; }
            set
            {
                if (this.decimalAngle.SetSpinnerSelection(DecimalAngleItems.GetConstIndex(value)))
                {
                    this.selectedDecimalAngle = value;
                }
            }
        }

        public int SelectedDecimalTemperature
        {
            get { return this.selectedDecimalTemperature; }
            set
            {
                if (this.decimalTemperature.SetSpinnerSelection(DecimalItems.GetConstIndex(value)))
                {
                    this.selectedDecimalTemperature = value;
                }
            }
        }

        public int SelectedDecimalPressure
        {
            get { return this.selectedDecimalPressure; }
            set
            {
                if (this.decimalPressure.SetSpinnerSelection(DecimalItems.GetConstIndex(value)))
                {
                    this.selectedDecimalPressure = value;
                }
            }
        }

        /// <summary>
        /// Holds the localized Ascending and Descending strings in that order.
        /// </summary>
        public List<string> DataOrderItems => this.dataOrderItems;

        public string SelectedDataOrderItem
        {
            get { return this.selectedDataOrderItem; }
            set
            {
                if (this.dataOrder.SetSpinnerSelection(DataOrderItems.GetConstIndex(value)))
                {
                    this.selectedDataOrderItem = value;
                }
            }
        }

        /// <summary>
        /// Stores EN or NE as a string only when the spinner accepts its index; Accept parses this
        /// string into GridCoordinateDisplayOrder.
        /// </summary>
        public string SelectedGridCoordinateDisplayOrder
        {
            get => this.selectedGridCoordinateDisplayOrder;
            set
            {
                if (this.gridCoordinateDisplayOrder.SetSpinnerSelection(GridCoordinateDisplayOrderItems.GetConstIndex(value)))
                {
                    this.selectedGridCoordinateDisplayOrder = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Checks the tolerance fields, fills every section of settingPoco from the controls,
        /// creating any missing section, and saves it. On success it publishes the settings to the
        /// shared static holders, notifies listeners and closes. Validation or save failures show
        /// an alert and keep the screen open; any exception shows an alert and is logged.
        /// </summary>
        private void Accept(object sender, EventArgs e)
        {
            try
            {
                // settingPoco is null only when InitConfig got nothing from the service, and then
                // nothing is saved.
                if (settingPoco != null)
                {

                    // All three tolerance texts must be present and numeric; if any fails the save
                    // stops before settingPoco changes, so nothing is half-written.
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.toleranceHP.DistanceText)
                         || BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.toleranceVP.DistanceText)
                         || BaseValidateMethods.IsNullWhiteSpaceOrNaN(this.tolerancePdop.RangeText))
                    {
                        this.AlertOK(Resource.String.Setting_Failure_Update_DataNotExist);
                        return;
                    }

                    // Sections missing from the stored settings are created here, so the save
                    // always writes all four sections.
                    if (settingPoco.Unit == null)
                    {
                        settingPoco.Unit = new Unit();
                    }

                    // Turns each displayed unit string back into its unit type, the reverse of the
                    // Get*String calls in InitConfig.
                    settingPoco.Unit.Length = this.Resources.GetLengthType(this.SelectedDistanceItem);
                    settingPoco.Unit.Angle = this.Resources.GetAngleType(this.SelectedAngleItem);
                    settingPoco.Unit.Area = this.Resources.GetAreaType(this.SelectedAreaItem);
                    settingPoco.Unit.Temperature = this.Resources.GetTemperatureType(this.SelectedTemperatureItem);
                    settingPoco.Unit.Pressure = this.Resources.GetPressureType(this.SelectedPressureItem);

                    if (settingPoco.DecimalCount == null)
                    {
                        settingPoco.DecimalCount = new DecimalCount();
                    }

                    // Decimal counts are the stored Selected* integers, which equal spinner
                    // positions.
                    settingPoco.DecimalCount.Distance = this.SelectedDecimalDistance;
                    settingPoco.DecimalCount.Angle = this.SelectedDecimalAngle;
                    settingPoco.DecimalCount.Area = this.SelectedDecimalArea;
                    settingPoco.DecimalCount.Temperature = this.SelectedDecimalTemperature;
                    settingPoco.DecimalCount.Pressure = this.SelectedDecimalPressure;

                    // Same create-if-missing step for the Precision section.
                    if (settingPoco.Precision == null)
                    {
                        settingPoco.Precision = new Services.Poco.Precision();
                    }

                    // Parses the texts checked above; for example "0.05" gives 0.05 and "3.0"
                    // gives 3.
                    settingPoco.Precision.HPrecision = ValueParseMethods.DoubleParse(toleranceHP.DistanceText);
                    settingPoco.Precision.VPrecision = ValueParseMethods.DoubleParse(toleranceVP.DistanceText);
                    settingPoco.Precision.PDOP = ValueParseMethods.DoubleParse(this.tolerancePdop.RangeText);
                    if (settingPoco.Miscellaneous == null)
                    {
                        settingPoco.Miscellaneous = new Services.Poco.Miscellaneous();
                    }

                    settingPoco.Miscellaneous.FilterInstrumentName = this.filterInstrumentNameCheck.Checked;
                    // True only when the selection equals the localized descending string; any
                    // other value, including null, is saved as ascending.
                    settingPoco.Miscellaneous.DataOrderDesending =
                        (this.SelectedDataOrderItem ==
                         this.Resources.GetDataOrderString(DataOrder.TimeDescending));

                    settingPoco.Miscellaneous.UseCamera = this.cameraCheck.Checked;

                    // Parses the stored name back into the enum; a null or unknown name throws,
                    // which lands in the catch below and shows the update-information alert.
                    settingPoco.Miscellaneous.GridCoordinateDisplayOrder =
                       (GridCoordinateDisplayOrder) Enum.Parse(
                           typeof(GridCoordinateDisplayOrder),
                           SelectedGridCoordinateDisplayOrder);

                    // The shared settings are changed only after the service reports success, so a
                    // failed save leaves them as they were.
                    if (PlateauService.systemSettingService.Save(settingPoco).Status.IsSuccess())
                    {
                        // Publishes the saved object and its unit and decimal parts to the static
                        // holders that other screens read from.
                        Setting.systemSetting = settingPoco;
                        UnitDecimal.Unit = Setting.systemSetting.Unit;
                        UnitDecimal.DecimalCount = Setting.systemSetting.DecimalCount;

                        // 単位が変わったことを、各画面に通知
                        PlateauService.antennaService.NotifyAntennaHeightUnitChanged(PlateauService.instrumentService.CurrentInstrumentSerie);
                        // Closes only after a successful save and notification; any failure path
                        // leaves the screen open for another try.
                        Close();
                    }
                    else
                    {
                        // Save did not succeed: the user is alerted and the shared settings keep
                        // their old values.
                        this.AlertOK(Resource.String.Setting_Failure_Update);
                    }
                }
                else
                {
                    // Reached when loading gave no settings object; nothing is saved.
                    this.AlertOK(Resource.String.Setting_Failure_Update_NotExist);
                }
            }
            catch (Exception exception)
            {
                // Any exception while building or saving the settings, including a failed
                // Enum.Parse, gives this alert and is logged, and the screen stays open.
                this.AlertOK(Resource.String.Setting_Failure_Update_Information);
                this.Logger<SettingActivity>().Error(exception.ToString());
            }
        }
    }
}
