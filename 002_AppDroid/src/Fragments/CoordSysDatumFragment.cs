/*
 * Lets the user pick or define a geodetic datum, its ellipsoid, a transformation method with its
 * parameters, a global datum EPSG id, a geoid model and a shift grid, and writes the result into
 * the public datum, geoid and shiftGrid fields. The base-class hooks depend on each other's data:
 * FindViews creates the views and fixed adapters, InitFields loads the service lists, grid files
 * and method items, InitConfig puts the incoming datum, geoid and shift grid into the controls,
 * and InitViews wires the events. Each Selected…Item setter moves its spinner and stores its
 * backing field only when that selection succeeds. Several setters cascade: the datum type resets
 * the EPSG list and fills ellipsoid and method, the ellipsoid fills the axis fields, and the
 * method shows or hides parameter rows. SetConfig reads the controls back, checks them and builds
 * the new objects, and OnDestroy calls it with alerts off.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using static App.Droid.Methods.BaseCollectionMethods;
using static App.Services.Utils.ValueParseMethods;
using static System.Globalization.CultureInfo;

namespace App.Droid.Fragments
{
    /// <summary>
    /// The incoming datum, geoid and shift grid sit in public fields that SetConfig overwrites with
    /// what the controls hold. isEncryption must be set before FindViews runs, because that is
    /// where the masking is applied.
    /// </summary>
    public class CoordSysDatumFragment : AtomV4BaseFragment
    {
        // base
        private Spinner datumType; // spinner2
        private RowCollapseExpand ellipsoidRow; // textviewEllipsoidHeader
        private TableLayout ellipsoidLayout; // ellipsoidLayout
        private Spinner ellipsoidType; // spinner1
        private DistanceEditText semiMajor; // edittext1
        private EditText flattening; // edittext2
        private RowCollapseExpand datumTransformRow; // textviewDatumTransformHeader
        private TableLayout datumTransformLayout; // datumTransformLayout
        private Spinner methodDatumTransform; // spinner3
        private DistanceEditText transX; // edittextEastTranform
        private DistanceEditText transY; // edittextNorthTransform
        private DistanceEditText transZ; // edittextUpTransform
        private AngleEditText rotationX; // edittextRotationX
        private AngleEditText rotationY; // edittextRotationY
        private AngleEditText rotationZ; // edittextRotationZ
        private RangeEditText scale; // edittext14
        private Spinner latFileName; // spinnerLatFileName
        private Spinner lonFileName; // spinnerLonFileName
        private Spinner heightFileName; // spinnerHeightFileName
        private RowCollapseExpand geoidRow; // textviewGeoidHeader
        private TableLayout geoidLayout; // geoidLayout
        private Spinner geoidType; // spinner4
        private ImageButton uploadGeoid; // button1
        private RowCollapseExpand shiftGridRow; // textviewShiftGridHeader
        private TableLayout shiftGridLayout; // shiftGridLayout
        private Spinner shiftGridType; // spinner5
        private ImageButton uploadShiftGrid; // button2

        private RowCollapseExpand epsgIdRow;
        private TableLayout epsgIdLayout;
        private Spinner globalDatumEpsgId;

        // adapter
        private ArrayAdapter<string> datumTypeAdatper;
        private ArrayAdapter<string> globalDatumEpsgIdAdatper;
        private ArrayAdapter<string> ellipsoidTypeAdatper;
        private ArrayAdapter<string> methodAdapter;
        private ArrayAdapter<string> geoidAdatper;
        private ArrayAdapter<string> shiftGridAdatper;
        private ArrayAdapter<string> latGridsAdapter;
        private ArrayAdapter<string> lonGridsAdapter;
        private ArrayAdapter<string> heightGridsAdapter;

        // object collections
        private List<Datum> datumSupported;
        /// <summary>
        /// This is the full service list, and no leading entry is dropped when EllipsoidTypeItems
        /// is built from it. Every ellipsoid is therefore offered.
        /// </summary>
        private List<Ellipsoid> ellipsoidSupported;
        /// <summary>
        /// InitConfigGeoid rebuilds this list and may insert the incoming geoid at index 1.
        /// SelectedGeoidTypeItem and SetConfig search it by name.
        /// </summary>
        private List<GeoidModel> geoidSupported;
        private List<ShiftGrid> shiftGridSupported;
        /// <summary>
        /// Kept index-aligned with datumGridList, which holds the same filenames in the same order.
        /// InitFields inserts into both at the same index, and DatumGrid_ItemSelected reads this
        /// list at a position taken from that one.
        /// </summary>
        private List<DatumGrid> datumGridSupported;

        // other collections
        private List<String> datumGridList;

        // other fields
        public Datum datum;
        /// <summary>
        /// Input and output: InitConfigGeoid selects it when set, and SetConfig replaces it with
        /// the matching entry of geoidSupported, or null when there is none.
        /// </summary>
        public GeoidModel geoid;
        /// <summary>
        /// Input and output like geoid. SetConfig resets it to null before searching
        /// shiftGridSupported.
        /// </summary>
        public ShiftGrid shiftGrid;
        /// <summary>
        /// When true, FindViews masks the ellipsoid and transformation inputs.
        /// </summary>
        public bool isEncryption;

        /// <summary>
        /// Backing fields for the Selected…Item properties, each holding the last value its spinner
        /// accepted. For geoid and shift grid, a value waiting on a download is not stored until
        /// the download's commit callback runs.
        /// </summary>
        private string selectedDatumTypeItem;
        private string selectedGlobalDatumEpsgIdItem;
        private string selectedEllipsoidTypeItem;
        private string selectedMethodItem;
        private string selectedShiftGridTypeItem;
        private string selectedGeoidTypeItem;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Saves the controls into datum, geoid and shiftGrid with warnings off, so no alert
        /// appears while the fragment is being destroyed. SetConfig returns at once if the views
        /// were never found.
        /// </summary>
        public override void OnDestroy()
        {
            SetConfig(false);
            base.OnDestroy();
        }

        /// <summary>
        /// Detaches the handlers that InitViews attached. Each null check skips a view that was
        /// never found, so this can run even when FindViews did not.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (datumType != null)
            {
                datumType.ItemSelected -= DatumType_ItemSelected;
            }
            if (ellipsoidType != null)
            {
                ellipsoidType.ItemSelected -= ellipsoidType_ItemSelected;
            }
            if (methodDatumTransform != null)
            {
                methodDatumTransform.ItemSelected -= transMethod_ItemSelected;
            }
            if (geoidType != null)
            {
                geoidType.ItemSelected -= geoidType_ItemSelected;
            }
            if (shiftGridType != null)
            {
                shiftGridType.ItemSelected -= ShiftGridType_ItemSelected;
            }
            if (latFileName != null)
            {
                latFileName.ItemSelected -= DatumGrid_ItemSelected;
            }
            if (lonFileName != null)
            {
                lonFileName.ItemSelected -= DatumGrid_ItemSelected;
            }
            if (heightFileName != null)
            {
                heightFileName.ItemSelected -= DatumGrid_ItemSelected;
            }
            if (uploadGeoid != null)
            {
                uploadGeoid.Click -= UploadGeoid_Click;
            }
            if (uploadShiftGrid != null)
            {
                uploadShiftGrid.Click -= UploadShiftGrid_Click;
            }
        }

        /// <summary>
        /// Releases the adapters that FindViews built for the datum type, EPSG, ellipsoid and
        /// method spinners.
        /// </summary>
        protected override void DestroyObjects()
        {
            datumTypeAdatper.DisposeAdapter();
            globalDatumEpsgIdAdatper.DisposeAdapter();
            ellipsoidTypeAdatper.DisposeAdapter();
            methodAdapter.DisposeAdapter();
        }

        /// <summary>
        /// Passes false so the inflated layout is not attached to container here.
        /// </summary>
        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.fragment_coordsys_datum, container, false);
        }

        /// <summary>
        /// Looks up every control and gives the fixed spinners adapters built from the public item
        /// lists. The three grid-file spinners get their adapters later, in InitFields, because
        /// their list depends on the incoming datum.
        /// </summary>
        protected override void FindViews()
        {
            datumType = view.FindViewById<Spinner>(Resource.Id.spinner2);
            datumTypeAdatper = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, DatumTypeItems);
            datumTypeAdatper.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            datumType.Adapter = datumTypeAdatper;
            ellipsoidRow = view.FindViewById<RowCollapseExpand>(Resource.Id.textviewEllipsoidHeader);
            ellipsoidRow.Text = Resources.GetString(Resource.String.ellipsoid);
            ellipsoidLayout = view.FindViewById<TableLayout>(Resource.Id.ellipsoidLayout);
            ellipsoidType = view.FindViewById<Spinner>(Resource.Id.spinner1);
            ellipsoidTypeAdatper = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, EllipsoidTypeItems);
            ellipsoidTypeAdatper.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            ellipsoidType.Adapter = ellipsoidTypeAdatper;
            semiMajor = view.FindViewById<DistanceEditText>(Resource.Id.edittext1);
            flattening = view.FindViewById<EditText>(Resource.Id.edittext2);
            // The axis fields start read-only. SetEllipsoid unlocks them only when no named
            // ellipsoid is selected.
            semiMajor.Enabled = false;
            flattening.Enabled = false;
            datumTransformRow = view.FindViewById<RowCollapseExpand>(Resource.Id.textviewDatumTransformHeader);
            datumTransformRow.Text = Resources.GetString(Resource.String.datum_transformations);
            datumTransformLayout = view.FindViewById<TableLayout>(Resource.Id.datumTransformLayout);
            methodDatumTransform = view.FindViewById<Spinner>(Resource.Id.spinner3);
            methodAdapter = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, MethodItems);
            methodAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            methodDatumTransform.Adapter = methodAdapter;
            transX = view.FindViewById<DistanceEditText>(Resource.Id.edittextEastTranform);
            transY = view.FindViewById<DistanceEditText>(Resource.Id.edittextNorthTransform);
            transZ = view.FindViewById<DistanceEditText>(Resource.Id.edittextUpTransform);
            rotationX = view.FindViewById<AngleEditText>(Resource.Id.edittextRotationX);
            rotationY = view.FindViewById<AngleEditText>(Resource.Id.edittextRotationY);
            rotationZ = view.FindViewById<AngleEditText>(Resource.Id.edittextRotationZ);
            scale = view.FindViewById<RangeEditText>(Resource.Id.edittext14);
            latFileName = view.FindViewById<Spinner>(Resource.Id.spinnerLatFileName);
            lonFileName = view.FindViewById<Spinner>(Resource.Id.spinnerLonFileName);
            heightFileName = view.FindViewById<Spinner>(Resource.Id.spinnerHeightFileName);
            geoidRow = view.FindViewById<RowCollapseExpand>(Resource.Id.textviewGeoidHeader);
            geoidRow.Text = Resources.GetString(Resource.String.geoid);
            geoidLayout = view.FindViewById<TableLayout>(Resource.Id.geoidLayout);
            geoidType = view.FindViewById<Spinner>(Resource.Id.spinner4);
            geoidAdatper = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, GeoidTypeItems);
            geoidAdatper.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            geoidType.Adapter = geoidAdatper;
            uploadGeoid = view.FindViewById<ImageButton>(Resource.Id.button1);
            shiftGridRow = view.FindViewById<RowCollapseExpand>(Resource.Id.textviewShiftGridHeader);
            shiftGridRow.Text = Resources.GetString(Resource.String.shift_grid);
            shiftGridLayout = view.FindViewById<TableLayout>(Resource.Id.shiftGridLayout);
            shiftGridType = view.FindViewById<Spinner>(Resource.Id.spinner5);
            shiftGridAdatper = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, ShiftGridTypeItems);
            shiftGridAdatper.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            shiftGridType.Adapter = shiftGridAdatper;
            uploadShiftGrid = view.FindViewById<ImageButton>(Resource.Id.button2);
            epsgIdRow = view.FindViewById<RowCollapseExpand>(Resource.Id.textviewEpsgIdHeader);
            epsgIdRow.Text = Resources.GetString(Resource.String.ep_IDs);
            epsgIdLayout = view.FindViewById<TableLayout>(Resource.Id.epsgIdLayout);
            globalDatumEpsgId = view.FindViewById<Spinner>(Resource.Id.spinner6);
            globalDatumEpsgIdAdatper = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, GlobalDatumEpsgIdItems);
            globalDatumEpsgIdAdatper.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            globalDatumEpsgId.Adapter = globalDatumEpsgIdAdatper;
            // With isEncryption set, the password variation is OR-ed into each numeric field's
            // input type, so ellipsoid and transformation values are masked on screen. The flag
            // must already be set when this runs.
            if (isEncryption)
            {
                semiMajor.InputType |= InputTypes.TextVariationPassword;
                flattening.InputType |= InputTypes.TextVariationPassword;
                transX.InputType |= InputTypes.TextVariationPassword;
                transY.InputType |= InputTypes.TextVariationPassword;
                transZ.InputType |= InputTypes.TextVariationPassword;
                rotationX.InputType |= InputTypes.TextVariationPassword;
                rotationY.InputType |= InputTypes.TextVariationPassword;
                rotationZ.InputType |= InputTypes.TextVariationPassword;
                scale.InputType |= InputTypes.TextVariationPassword;
            }
        }

        /// <summary>
        /// Loads the service's datum, ellipsoid and grid lists and makes sure the incoming NTV2
        /// datum's grid files can be selected. It then fills the method list and builds the three
        /// grid adapters. It uses methodAdapter and the grid spinners, so FindViews must have run
        /// first.
        /// </summary>
        protected override void InitFields()
        {
            datumSupported = PlateauService.coordSysService.SupportedDatums.ToList();
            ellipsoidSupported = PlateauService.coordSysService.SupportedEllipsoids.ToList();
            datumGridSupported = PlateauService.coordSysService.SupportedDatumGrids.ToList();

            // datumGridList mirrors datumGridSupported by filename, so one spinner position
            // indexes both lists.
            datumGridList = datumGridSupported.Select(x => x.Filename).ToList();
            if (datum != null)
            {
                // Runs only for an NTV2 datum when the service lists more than one grid. Each
                // missing filename is inserted at index 1 in both lists, so index 0 stays first
                // and the lists stay aligned. With lat L, lon N and height H all missing from [g0,
                // g1], the result is [g0, H, N, L, g1].
                if (datum.Type == DatumTransformationTypes.NTV2 && datumGridSupported.Count > 1)
                {
                    if (!datumGridList.Contains(datum.LatFilename))
                    {
                        datumGridList.Insert(1, datum.LatFilename);
                        datumGridSupported.Insert(1, new DatumGrid(datum.LatFilename, datum.LatFilename, false));
                    }
                    if (!datumGridList.Contains(datum.LonFilename))
                    {
                        datumGridList.Insert(1, datum.LonFilename);
                        datumGridSupported.Insert(1, new DatumGrid(datum.LonFilename, datum.LonFilename, false));
                    }
                    if (!datumGridList.Contains(datum.HeightFileName))
                    {
                        datumGridList.Insert(1, datum.HeightFileName);
                        datumGridSupported.Insert(1, new DatumGrid(datum.HeightFileName, datum.HeightFileName, false));
                    }
                }
            }

            // The method list is cleared and refilled in a fixed order: seven_par, three_par,
            // datum_grid, no_par. In this file the seven_par item drives the translation-only
            // path, and three_par drives the path with translations, rotations and scale.
            // SetDatumTransformationMethod, SelectedMethodItem and SetConfig all follow that
            // mapping.
            MethodItems.CollectionViewClear(methodAdapter);
            MethodItems.CollectionViewAdd(methodAdapter, Resources.GetString(Resource.String.seven_par));
            MethodItems.CollectionViewAdd(methodAdapter, Resources.GetString(Resource.String.three_par));
            MethodItems.CollectionViewAdd(methodAdapter, Resources.GetString(Resource.String.datum_grid));
            MethodItems.CollectionViewAdd(methodAdapter, Resources.GetString(Resource.String.no_par));
            // Selecting the default here also sets the parameter-row visibility before any datum
            // is loaded.
            SelectedMethodItem = Resources.GetString(Resource.String.seven_par);

            // Each grid spinner gets its own adapter over the same datumGridList, so all three
            // offer the same filenames at the same positions.
            latGridsAdapter = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, datumGridList);
            latGridsAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            latFileName.Adapter = latGridsAdapter;
            lonGridsAdapter = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, datumGridList);
            lonGridsAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            lonFileName.Adapter = lonGridsAdapter;
            heightGridsAdapter = new ArrayAdapter<string>(context, Resource.Layout.support_simple_spinner_item_ext, datumGridList);
            heightGridsAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item_ext);
            heightFileName.Adapter = heightGridsAdapter;
        }

        /// <summary>
        /// Loads the incoming state into the controls in this order. An exception is logged and
        /// skips the remaining steps, so a failure in the datum step leaves geoid and shift grid
        /// unselected.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                InitConfigDatum();
                InitConfigGeoid();
                InitConfigShiftGrid();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fills the datum and ellipsoid choices once, then selects what matches the incoming
        /// datum. That datum may be absent, user-defined with a blank name, or a named entry from
        /// the service list.
        /// </summary>
        private void InitConfigDatum()
        {
            // datum type            
            List<string> datumTypes = datumSupported.Select(x => x.Name).ToList();
            // The first service datum is left out of the choices. Index 0 of DatumTypeItems is the
            // empty entry, which stands for a user-defined datum.
            if (datumTypes.Count > 0)
            {
                datumTypes.RemoveAt(0);
            }
            // The Count == 1 check adds names only while the list holds just its initial empty
            // entry, so running this again does not duplicate them.
            if (DatumTypeItems.Count == 1)
            {
                DatumTypeItems.CollectionViewAddRange(datumTypeAdatper, datumTypes);
            }
            // The ItemSelected handlers act only when the selected position differs from the
            // integer held in the spinner's Tag.
            datumType.Tag = 1;

            // ellipsoid type
            List<string> ellipsoidTypes = ellipsoidSupported.Select(x => x.Name).ToList();
            // Ellipsoids are listed by display name (GetEllipsoidShowName) and mapped back with
            // GetEllipsoidRealName whenever one is looked up.
            if (EllipsoidTypeItems.Count == 1)
            {
                EllipsoidTypeItems.CollectionViewAddRange(ellipsoidTypeAdatper, ellipsoidTypes.Select(t => t.GetEllipsoidShowName(Resources)).ToList());
            }
            ellipsoidType.Tag = 1;

            // With no incoming datum, the empty entries are selected, so a custom datum with a
            // custom ellipsoid is the starting point.
            if (datum == null)
            {
                if (DatumTypeItems.Count > 0)
                {
                    SelectedDatumTypeItem = DatumTypeItems[0];
                }
                if (EllipsoidTypeItems.Count > 0)
                {
                    SelectedEllipsoidTypeItem = EllipsoidTypeItems[0];
                }
                SelectedMethodItem = Resources.GetString(Resource.String.seven_par);
            }
            else
            {
                // A blank name marks a user-defined datum. Its type is selected first because that
                // setter rebuilds the EPSG list and resets its selection, so the datum's own EPSG
                // id can only be set afterwards.
                if (string.IsNullOrWhiteSpace(datum.Name))
                {
                    SelectedDatumTypeItem = string.Empty;

                    SelectedGlobalDatumEpsgIdItem = datum.GlobalDatumEPSG.ToString(InvariantCulture);

                    // ellipsoid
                    if (string.IsNullOrWhiteSpace(datum.Ellipsoid.Name))
                    {
                        // Selecting the empty ellipsoid runs SetEllipsoid, which clears and
                        // unlocks the axis fields, so the datum's values must be written after it.
                        // The inverse flattening is shown with the device separator: 298.257223563
                        // becomes 298,257223563 when decimalSeparator is a comma.
                        SelectedEllipsoidTypeItem = string.Empty;
                        semiMajor.DistanceText = datum.Ellipsoid.SemiMajorA.ToString(InvariantCulture);
                        flattening.Text = datum.Ellipsoid.InverseFlat.ToString(InvariantCulture).Replace('.', decimalSeparator);
                    }
                    else
                    {
                        // A named ellipsoid fills and locks the axis fields through the setter.
                        SelectedEllipsoidTypeItem = datum.Ellipsoid.Name.GetEllipsoidShowName(Resources);
                    }

                    // datum transformation
                    SetDatumTransformationMethod();
                }
                else
                {
                    // For a named datum, the setter's SetDatum takes the service datum into datum
                    // and fills EPSG, ellipsoid and method from it.
                    SelectedDatumTypeItem = datum.Name;
                }
            }
        }

        /// <summary>
        /// Selects the method item for datum.Type, fills the parameter fields, and allows editing
        /// only for a custom datum. MOLODENSKY maps to seven_par with translations, NONE to no_par,
        /// NTV2 to datum_grid with the three filenames, and any other type to three_par with
        /// translations, rotations and scale.
        /// </summary>
        private void SetDatumTransformationMethod()
        {
            if (datum.Type == DatumTransformationTypes.MOLODENSKY)
            {
                SelectedMethodItem = Resources.GetString(Resource.String.seven_par);
                // SetConfig saves entered values after passing them through Reverse3Paras and
                // marks them with direction To. Values with that direction are passed through it
                // again before display, and other directions are shown as stored.
                if (datum.Direction == DatumTransformationDirections.To)
                {
                    var datumParam = new Param3();
                    PlateauService.calculateService.Reverse3Paras(new Param3(datum.TranslationX, datum.TranslationY, datum.TranslationZ), out datumParam);

                    transX.DistanceText = datumParam.DX.ToString(InvariantCulture);
                    transY.DistanceText = datumParam.DY.ToString(InvariantCulture);
                    transZ.DistanceText = datumParam.DZ.ToString(InvariantCulture);
                }
                else
                {
                    transX.DistanceText = datum.TranslationX.ToString(InvariantCulture);
                    transY.DistanceText = datum.TranslationY.ToString(InvariantCulture);
                    transZ.DistanceText = datum.TranslationZ.ToString(InvariantCulture);
                }
            }
            else if (datum.Type == DatumTransformationTypes.NONE) //(0 param)
            {
                SelectedMethodItem = Resources.GetString(Resource.String.no_par);
            }
            else if (datum.Type == DatumTransformationTypes.NTV2)
            {
                SelectedMethodItem = Resources.GetString(Resource.String.datum_grid);
                // The filenames are found in datumGridList, which InitFields extended with this
                // datum's files when they were missing.
                latFileName.SetSpinnerSelection(datumGridList.GetConstIndex(datum.LatFilename));
                lonFileName.SetSpinnerSelection(datumGridList.GetConstIndex(datum.LonFilename));
                heightFileName.SetSpinnerSelection(datumGridList.GetConstIndex(datum.HeightFileName));
            }
            else
            {
                SelectedMethodItem = Resources.GetString(Resource.String.three_par);
                // Same handling as the MOLODENSKY branch, with all seven values going through
                // Reverse7Paras when the direction is To.
                if (datum.Direction == DatumTransformationDirections.To)
                {
                    var datumParam = new Param7();
                    PlateauService.calculateService.Reverse7Paras(new Param7(datum.TranslationX, datum.TranslationY, datum.TranslationZ,
                        datum.Scale, datum.RotationX, datum.RotationY, datum.RotationZ), out datumParam);

                    transX.DistanceText = datumParam.DX.ToString(InvariantCulture);
                    transY.DistanceText = datumParam.DY.ToString(InvariantCulture);
                    transZ.DistanceText = datumParam.DZ.ToString(InvariantCulture);
                    // Rotations are held as radians and shown in degrees. SetConfig converts
                    // entered degrees back with (Radian)new Degree(...).
                    rotationX.AngleText = Radian.ToDegree(datumParam.EX.Value).ToString(InvariantCulture);
                    rotationY.AngleText = Radian.ToDegree(datumParam.EY.Value).ToString(InvariantCulture);
                    rotationZ.AngleText = Radian.ToDegree(datumParam.EZ.Value).ToString(InvariantCulture);
                    scale.RangeText = datumParam.DK.ToString(InvariantCulture);
                }
                else
                {
                    transX.DistanceText = datum.TranslationX.ToString(InvariantCulture);
                    transY.DistanceText = datum.TranslationY.ToString(InvariantCulture);
                    transZ.DistanceText = datum.TranslationZ.ToString(InvariantCulture);
                    rotationX.AngleText = Radian.ToDegree(datum.RotationX.Value).ToString(InvariantCulture);
                    rotationY.AngleText = Radian.ToDegree(datum.RotationY.Value).ToString(InvariantCulture);
                    rotationZ.AngleText = Radian.ToDegree(datum.RotationZ.Value).ToString(InvariantCulture);
                    scale.RangeText = datum.Scale.ToString(InvariantCulture);
                }
            }

            // Only a datum with a blank name can be edited. A named datum locks the EPSG id, the
            // method, the parameters and the grid files.
            SetDatumTransformationMethodValuesEnable(string.IsNullOrWhiteSpace(datum.Name));
        }

        /// <summary>
        /// Toggles the EPSG, method, parameter and grid-file controls together. The ellipsoid
        /// spinner is handled separately, in SetEllipsoid and EnableEllipsoidAndTransformMethod.
        /// </summary>
        private void SetDatumTransformationMethodValuesEnable(bool enable)
        {
            globalDatumEpsgId.Enabled = enable;

            methodDatumTransform.Enabled = enable;
            transX.Enabled = enable;
            transY.Enabled = enable;
            transZ.Enabled = enable;
            rotationX.Enabled = enable;
            rotationY.Enabled = enable;
            rotationZ.Enabled = enable;
            scale.Enabled = enable;
            latFileName.Enabled = enable;
            lonFileName.Enabled = enable;
            heightFileName.Enabled = enable;
        }

        /// <summary>
        /// Rebuilds the geoid choices from the service and selects the current geoid. It runs on
        /// load and again after a file is loaded through the upload button.
        /// </summary>
        private void InitConfigGeoid()
        {
            GeoidTypeItems.CollectionViewClear(geoidAdatper);
            // Index 0 is an empty entry. SetConfig maps an empty selection to the service entry
            // named CrsTypeConst.none.
            GeoidTypeItems.CollectionViewAdd(geoidAdatper, string.Empty);

            geoidSupported = PlateauService.coordSysService.SupportedGeoids.ToList();
            // A geoid that is set, is not none, and has a filename the service does not list is
            // inserted at index 1, so a previously chosen file stays selectable.
            if (geoid != null && geoid.Name != CrsTypeConst.none && !geoidSupported.Exists(x => x.Filename.Equals(geoid.Filename)))
            {
                geoidSupported.Insert(1, geoid);
            }
            List<string> geoids = geoidSupported.Select(x => x.Name).ToList();
            // The first service entry is left out of the names, as with datums.
            if (geoids.Count > 0)
            {
                geoids.RemoveAt(0);
            }
            // The list was just reset to its empty entry, so this check holds here and the names
            // are added.
            if (GeoidTypeItems.Count == 1)
            {
                GeoidTypeItems.CollectionViewAddRange(geoidAdatper, geoids);
            }
            // The empty entry is selected first, so a missing or none geoid leaves the spinner
            // there. A named geoid then replaces it, which can start a download through the
            // setter.
            if (GeoidTypeItems.Count > 0)
            {
                SelectedGeoidTypeItem = GeoidTypeItems[0];
            }
            if (geoid != null && geoid.Name != CrsTypeConst.none)
            {
                SelectedGeoidTypeItem = geoid.Name;
            }
        }

        /// <summary>
        /// Same rebuild as InitConfigGeoid, over shift grids. A shift grid that is set, is not
        /// none, and is unknown to the service is kept at index 1.
        /// </summary>
        private void InitConfigShiftGrid()
        {
            ShiftGridTypeItems.CollectionViewClear(shiftGridAdatper);
            ShiftGridTypeItems.CollectionViewAdd(shiftGridAdatper, string.Empty);

            shiftGridSupported = PlateauService.coordSysService.SupportedShiftGrids.ToList();
            if (shiftGrid != null && shiftGrid.Name != CrsTypeConst.none && !shiftGridSupported.Exists(x => x.Filename.Equals(shiftGrid.Filename)))
            {
                shiftGridSupported.Insert(1, shiftGrid);
            }
            List<string> shiftGrids = shiftGridSupported.Select(x => x.Name).ToList();
            if (shiftGrids.Count > 0)
            {
                shiftGrids.RemoveAt(0);
            }
            if (ShiftGridTypeItems.Count == 1)
            {
                ShiftGridTypeItems.CollectionViewAddRange(shiftGridAdatper, shiftGrids);
            }
            if (ShiftGridTypeItems.Count > 0)
            {
                SelectedShiftGridTypeItem = ShiftGridTypeItems[0];
            }
            if (shiftGrid != null && shiftGrid.Name != CrsTypeConst.none)
            {
                SelectedShiftGridTypeItem = shiftGrid.Name;
            }
        }

        /// <summary>
        /// Attaches the spinner, header and upload handlers, and turns on CollapseVisibility for
        /// each of the five header rows.
        /// </summary>
        protected override void InitViews()
        {
            datumType.ItemSelected += DatumType_ItemSelected;
            globalDatumEpsgId.ItemSelected += GlobalDatumEpsgId_ItemSelected;
            ellipsoidRow.OnCollapseExpand += ellipsoidRow_OnCollapseExpand;
            datumTransformRow.OnCollapseExpand += datumRow_OnCollapseExpand;
            geoidRow.OnCollapseExpand += geoidRow_OnCollapseExpand;
            shiftGridRow.OnCollapseExpand += ShiftGridRow_OnCollapseExpand;
            epsgIdRow.OnCollapseExpand += EpsgIdRow_OnCollapseExpand;
            ellipsoidType.ItemSelected += ellipsoidType_ItemSelected;
            methodDatumTransform.ItemSelected += transMethod_ItemSelected;
            geoidType.ItemSelected += geoidType_ItemSelected;
            shiftGridType.ItemSelected += ShiftGridType_ItemSelected;
            latFileName.ItemSelected += DatumGrid_ItemSelected;
            lonFileName.ItemSelected += DatumGrid_ItemSelected;
            heightFileName.ItemSelected += DatumGrid_ItemSelected;
            uploadGeoid.Click += UploadGeoid_Click;
            uploadShiftGrid.Click += UploadShiftGrid_Click;

            ellipsoidRow.CollapseVisibility = true;
            datumTransformRow.CollapseVisibility = true;
            geoidRow.CollapseVisibility = true;
            shiftGridRow.CollapseVisibility = true;
            epsgIdRow.CollapseVisibility = true;
        }

        /// <summary>
        /// Choosing the empty entry makes the datum custom. The setter rebuilds the EPSG list and,
        /// when no service datum has that name, unlocks the controls; datum is then cleared so
        /// SetEllipsoid keeps the ellipsoid spinner editable.
        /// </summary>
        private void DatumType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedDatumTypeItem = DatumTypeItems[e.Position];

                if (string.IsNullOrWhiteSpace(SelectedDatumTypeItem))
                {
                    datum = null;
                }
            }
        }

        /// <summary>
        /// Goes through the setter, which accepts only ids present in GlobalDatumEpsgIdItems.
        /// </summary>
        private void GlobalDatumEpsgId_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedGlobalDatumEpsgIdItem = GlobalDatumEpsgIdItems[e.Position];
            }
        }

        /// <summary>
        /// True collapses the section by setting it to Gone, and false shows it. The other header
        /// handlers below follow the same rule.
        /// </summary>
        private void ShiftGridRow_OnCollapseExpand(bool obj)
        {
            shiftGridLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void EpsgIdRow_OnCollapseExpand(bool obj)
        {
            epsgIdLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Goes through the setter, which may download a predefined grid file before storing the
        /// choice.
        /// </summary>
        private void ShiftGridType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedShiftGridTypeItem = ShiftGridTypeItems[e.Position];
            }
        }

        /// <summary>
        /// Checks the chosen grid file. A predefined file that is not on the device is downloaded,
        /// while blank entries and the literal None are skipped. The position indexes both
        /// datumGridList and datumGridSupported, which InitFields keeps aligned.
        /// </summary>
        private void DatumGrid_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                string fileName = datumGridList[e.Position];
                if (!string.IsNullOrWhiteSpace(fileName) && !fileName.Equals("None"))
                {
                    if (!PlateauService.coordSysService.GeofileExists(fileName) && datumGridSupported[e.Position].IsPredefined)
                    {
                        // Nothing is passed in the second slot, where the geoid and shift grid
                        // setters store their selection. The third callback puts this spinner back
                        // on position 0.
                        Activity.DownloadGeoFiles(new List<string>() { fileName }, null, () =>
                        {
                            (sender as Spinner).SetSpinnerSelection(0);
                        });
                    }
                }
            }
        }

        private void geoidRow_OnCollapseExpand(bool obj)
        {
            geoidLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void ellipsoidRow_OnCollapseExpand(bool obj)
        {
            ellipsoidLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void datumRow_OnCollapseExpand(bool obj)
        {
            datumTransformLayout.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Goes through SelectedEllipsoidTypeItem, which fills and locks, or clears and unlocks,
        /// the axis fields.
        /// </summary>
        private void ellipsoidType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedEllipsoidTypeItem = EllipsoidTypeItems[e.Position];
            }
        }

        /// <summary>
        /// The setter also switches which parameter rows are visible.
        /// </summary>
        private void transMethod_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedMethodItem = MethodItems[e.Position];
            }
        }

        /// <summary>
        /// Goes through the setter, which may download a predefined geoid file before storing the
        /// choice.
        /// </summary>
        private void geoidType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedGeoidTypeItem = GeoidTypeItems[e.Position];
            }
        }

        /// <summary>
        /// The geoid list is rebuilt from the service first, so that the loaded item x can be found
        /// in GeoidTypeItems when it is selected.
        /// </summary>
        private void UploadGeoid_Click(object sender, EventArgs e)
        {
            context.LoadGeoFiles((x =>
            {
                InitConfigGeoid();
                SelectedGeoidTypeItem = x;
            }));
        }

        /// <summary>
        /// As with geoids, the list is rebuilt before selecting x so that the new item can be
        /// found.
        /// </summary>
        private void UploadShiftGrid_Click(object sender, EventArgs e)
        {
            context.LoadGeoFiles((x =>
            {
                InitConfigShiftGrid();
                SelectedShiftGridTypeItem = x;
            }));
        }

        /// <summary>
        /// Index 0 is an empty entry standing for a custom datum. Service names follow once
        /// InitConfigDatum has run.
        /// </summary>
        public List<string> DatumTypeItems { get; set; } = new List<string>() { string.Empty };

        /// <summary>
        /// Rebuilt by the SelectedDatumTypeItem setter each time a datum type is accepted, always
        /// with an empty entry first.
        /// </summary>
        public List<string> GlobalDatumEpsgIdItems { get; set; } = new List<string>();

        /// <summary>
        /// Starts with an empty entry for a custom ellipsoid, followed by display names.
        /// </summary>
        public List<string> EllipsoidTypeItems { get; set; } = new List<string>() { string.Empty };

        /// <summary>
        /// Filled by InitFields with the four method labels. The setter and SetConfig compare
        /// against the same resource strings.
        /// </summary>
        public List<string> MethodItems { get; set; } = new List<string>();

        /// <summary>
        /// An empty entry at index 0, then shift grid names, rebuilt by InitConfigShiftGrid.
        /// </summary>
        public List<string> ShiftGridTypeItems { get; set; } = new List<string>();

        /// <summary>
        /// An empty entry at index 0, then geoid names, rebuilt by InitConfigGeoid.
        /// </summary>
        public List<string> GeoidTypeItems { get; set; } = new List<string>();

        /// <summary>
        /// Moves the spinner and, on success, stores the value, rebuilds the EPSG choices and
        /// applies the datum. A custom datum (empty value) is offered GlobalDatumEPSGIDList and a
        /// named one DatabaseGlobalDatumEPSGIDList. In both cases the empty entry comes first and
        /// is selected before SetDatum may pick the datum's own id.
        /// </summary>
        public string SelectedDatumTypeItem
        {
            get
            {
                return selectedDatumTypeItem;
            }
            set
            {
                if (datumType.SetSpinnerSelection(DatumTypeItems.GetConstIndex(value)))
                {
                    selectedDatumTypeItem = value;

                    GlobalDatumEpsgIdItems.CollectionViewClear(globalDatumEpsgIdAdatper);
                    GlobalDatumEpsgIdItems.CollectionViewAdd(globalDatumEpsgIdAdatper, string.Empty);
                    if (value == string.Empty)
                    {
                        GlobalDatumEpsgIdItems.CollectionViewAddRange(globalDatumEpsgIdAdatper, PlateauService.coordSysService.GlobalDatumEPSGIDList.Select(x => x.ToString(InvariantCulture)).ToList());
                    }
                    else
                    {
                        GlobalDatumEpsgIdItems.CollectionViewAddRange(globalDatumEpsgIdAdatper, PlateauService.coordSysService.DatabaseGlobalDatumEPSGIDList.Select(x => x.ToString(InvariantCulture)).ToList());
                    }
                    SelectedGlobalDatumEpsgIdItem = GlobalDatumEpsgIdItems[0];

                    SetDatum();
                }
            }
        }

        /// <summary>
        /// Looks the selected name up in datumSupported. A match replaces datum and drives the
        /// EPSG, ellipsoid and method controls. No match, as for a custom datum, unlocks the
        /// controls for editing.
        /// </summary>
        private void SetDatum()
        {
            Datum datumType = GetDatumType(SelectedDatumTypeItem);
            if (datumType != null)
            {
                datum = datumType;
                SelectedGlobalDatumEpsgIdItem = datum.GlobalDatumEPSG.ToString(InvariantCulture);
                SelectedEllipsoidTypeItem = datum.Ellipsoid.Name.GetEllipsoidShowName(Resources);
                SetDatumTransformationMethod();
            }
            else
            {
                EnableEllipsoidAndTransformMethod();
            }
        }

        /// <summary>
        /// Unlocks everything a custom datum needs, including the ellipsoid spinner that
        /// SetDatumTransformationMethodValuesEnable leaves alone.
        /// </summary>
        private void EnableEllipsoidAndTransformMethod()
        {
            globalDatumEpsgId.Enabled = true;

            ellipsoidType.Enabled = true;
            methodDatumTransform.Enabled = true;
            transX.Enabled = true;
            transY.Enabled = true;
            transZ.Enabled = true;
            rotationX.Enabled = true;
            rotationY.Enabled = true;
            rotationZ.Enabled = true;
            scale.Enabled = true;
            latFileName.Enabled = true;
            lonFileName.Enabled = true;
            heightFileName.Enabled = true;
        }

        /// <summary>
        /// Linear search by exact name that returns null when nothing matches. It searches the
        /// whole service list, including the first entry, which is not offered in the spinner.
        /// </summary>
        private Datum GetDatumType(string datumType)
        {
            for (int i = 0; i < datumSupported.Count; i++)
            {
                Datum datum = datumSupported[i];
                if (datum.Name == datumType)
                {
                    return datum;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores only values found in GlobalDatumEpsgIdItems. SetConfig parses the value into the
        /// datum's global EPSG id, with a blank value meaning 0.
        /// </summary>
        public string SelectedGlobalDatumEpsgIdItem
        {
            get
            {
                return selectedGlobalDatumEpsgIdItem;
            }
            set
            {
                if (globalDatumEpsgId.SetSpinnerSelection(GlobalDatumEpsgIdItems.GetConstIndex(value)))
                {
                    selectedGlobalDatumEpsgIdItem = value;
                }
            }
        }

        /// <summary>
        /// On success, SetEllipsoid refreshes the axis fields and the ellipsoid spinner's enabled
        /// state.
        /// </summary>
        public string SelectedEllipsoidTypeItem
        {
            get
            {
                return selectedEllipsoidTypeItem;
            }
            set
            {
                if (ellipsoidType.SetSpinnerSelection(EllipsoidTypeItems.GetConstIndex(value)))
                {
                    selectedEllipsoidTypeItem = value;
                    SetEllipsoid();
                }
            }
        }

        /// <summary>
        /// Maps the display name back with GetEllipsoidRealName and looks it up. No match, such as
        /// the empty entry, clears and unlocks the semi-major axis and inverse flattening for
        /// manual input, and a match fills and locks them. The ellipsoid spinner stays editable
        /// only while datum is null or has a blank name.
        /// </summary>
        private void SetEllipsoid()
        {
            var ellipsoidType = GetEllipsoidType(SelectedEllipsoidTypeItem.GetEllipsoidRealName(Resources));
            if (ellipsoidType == null)
            {
                semiMajor.DistanceText = string.Empty;
                flattening.Text = string.Empty;
                semiMajor.Enabled = true;
                flattening.Enabled = true;
            }
            else
            {
                semiMajor.DistanceText = ellipsoidType.SemiMajorA.ToString(InvariantCulture);
                flattening.Text = ellipsoidType.InverseFlat.ToString(InvariantCulture).Replace('.', decimalSeparator);

                semiMajor.Enabled = false;
                flattening.Enabled = false;
            }
            this.ellipsoidType.Enabled = datum == null || (datum != null && string.IsNullOrWhiteSpace(datum.Name));
        }

        /// <summary>
        /// Exact match on the real ellipsoid name, or null when there is none.
        /// </summary>
        private Ellipsoid GetEllipsoidType(string ellipsoidType)
        {
            for (int i = 0; i < ellipsoidSupported.Count; i++)
            {
                Ellipsoid ellipsoid = ellipsoidSupported[i];
                if (ellipsoid.Name == ellipsoidType)
                {
                    return ellipsoid;
                }
            }
            return null;
        }

        /// <summary>
        /// On success, shows the parent row of each parameter the method uses and hides the rest.
        /// three_par shows translations, rotations and scale, seven_par shows translations only,
        /// datum_grid shows the three filenames, and no_par or any other value hides every row.
        /// </summary>
        public string SelectedMethodItem
        {
            get
            {
                return selectedMethodItem;
            }
            set
            {
                if (methodDatumTransform.SetSpinnerSelection(MethodItems.GetConstIndex(value)))
                {
                    selectedMethodItem = value;
                    if (selectedMethodItem == Resources.GetString(Resource.String.three_par))
                    {
                        ((View)transX.Parent).Visibility = ViewStates.Visible;
                        ((View)transY.Parent).Visibility = ViewStates.Visible;
                        ((View)transZ.Parent).Visibility = ViewStates.Visible;
                        ((View)rotationX.Parent).Visibility = ViewStates.Visible;
                        ((View)rotationY.Parent).Visibility = ViewStates.Visible;
                        ((View)rotationZ.Parent).Visibility = ViewStates.Visible;
                        ((View)scale.Parent).Visibility = ViewStates.Visible;
                        ((View)latFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)lonFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)heightFileName.Parent).Visibility = ViewStates.Gone;
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.seven_par))
                    {
                        ((View)transX.Parent).Visibility = ViewStates.Visible;
                        ((View)transY.Parent).Visibility = ViewStates.Visible;
                        ((View)transZ.Parent).Visibility = ViewStates.Visible;
                        ((View)rotationX.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationY.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationZ.Parent).Visibility = ViewStates.Gone;
                        ((View)scale.Parent).Visibility = ViewStates.Gone;
                        ((View)latFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)lonFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)heightFileName.Parent).Visibility = ViewStates.Gone;
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.datum_grid))
                    {
                        ((View)transX.Parent).Visibility = ViewStates.Gone;
                        ((View)transY.Parent).Visibility = ViewStates.Gone;
                        ((View)transZ.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationX.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationY.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationZ.Parent).Visibility = ViewStates.Gone;
                        ((View)scale.Parent).Visibility = ViewStates.Gone;
                        ((View)latFileName.Parent).Visibility = ViewStates.Visible;
                        ((View)lonFileName.Parent).Visibility = ViewStates.Visible;
                        ((View)heightFileName.Parent).Visibility = ViewStates.Visible;
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.no_par))
                    {
                        ((View)transX.Parent).Visibility = ViewStates.Gone;
                        ((View)transY.Parent).Visibility = ViewStates.Gone;
                        ((View)transZ.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationX.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationY.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationZ.Parent).Visibility = ViewStates.Gone;
                        ((View)scale.Parent).Visibility = ViewStates.Gone;
                        ((View)latFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)lonFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)heightFileName.Parent).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        ((View)transX.Parent).Visibility = ViewStates.Gone;
                        ((View)transY.Parent).Visibility = ViewStates.Gone;
                        ((View)transZ.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationX.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationY.Parent).Visibility = ViewStates.Gone;
                        ((View)rotationZ.Parent).Visibility = ViewStates.Gone;
                        ((View)scale.Parent).Visibility = ViewStates.Gone;
                        ((View)latFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)lonFileName.Parent).Visibility = ViewStates.Gone;
                        ((View)heightFileName.Parent).Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// A named shift grid that is predefined and whose file is missing is downloaded first. The
        /// first callback stores the value if its spinner selection succeeds, and the second puts
        /// the spinner back on the old value, which the backing field still holds. A blank value,
        /// an unknown name, a non-predefined item or a file already present goes straight to the
        /// spinner.
        /// </summary>
        public string SelectedShiftGridTypeItem
        {
            get
            {
                return selectedShiftGridTypeItem;
            }
            set
            {
                ShiftGrid shiftGridItem = null;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Find returns null for an unknown name, which then takes the direct path
                    // below.
                    shiftGridItem = shiftGridSupported.Find(x => x.Name.Equals(value));
                }
                if (shiftGridItem != null && !PlateauService.coordSysService.GeofileExists(shiftGridItem.Filename) && shiftGridItem.IsPredefined)
                {
                    Activity.DownloadGeoFiles(new List<string>() { shiftGridItem.Filename }, () =>
                    {
                        if (shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(value)))
                        {
                            selectedShiftGridTypeItem = value;
                        }
                    },
                    () =>
                    {
                        shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(selectedShiftGridTypeItem));
                    });
                }
                else
                {
                    if (shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(value)))
                    {
                        selectedShiftGridTypeItem = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same download-then-store flow as SelectedShiftGridTypeItem, over geoidSupported and
        /// GeoidTypeItems.
        /// </summary>
        public string SelectedGeoidTypeItem
        {
            get
            {
                return selectedGeoidTypeItem;
            }
            set
            {
                GeoidModel geoidItem = null;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    geoidItem = geoidSupported.Find(x => x.Name.Equals(value));
                }
                if (geoidItem != null && !PlateauService.coordSysService.GeofileExists(geoidItem.Filename) && geoidItem.IsPredefined)
                {
                    Activity.DownloadGeoFiles(new List<string>() { geoidItem.Filename }, () =>
                    {
                        if (geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(value)))
                        {
                            selectedGeoidTypeItem = value;
                        }
                    },
                    () =>
                    {
                        geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(selectedGeoidTypeItem));
                    });
                }
                else
                {
                    if (geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(value)))
                    {
                        selectedGeoidTypeItem = value;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the controls into datum, geoid and shiftGrid and reports success. With warning
        /// set, each failed check shows its alert before returning false. Any exception is logged
        /// and also yields false.
        /// </summary>
        public override bool SetConfig(bool warning)
        {
            try
            {
                // Returns true when the views are absent, as when OnDestroy runs before FindViews.
                if (semiMajor == null || flattening == null)
                {
                    return true;
                }
                // The ellipsoid fields are checked for named datums too, since they are filled for
                // every datum shown.
                if (semiMajor.DistanceText.IsNullWhiteSpaceOrNaN() || flattening.Text.IsNullWhiteSpaceOrNaN())
                {
                    if (warning)
                        context.AlertOK(Resource.String.ellipsoidError);
                    return false;
                }
                // A blank datum type means a custom datum built from the fields. Otherwise the
                // named datum is taken from the service list.
                if (string.IsNullOrWhiteSpace(SelectedDatumTypeItem))
                {
                    double a = ValueParseMethods.DoubleParse(semiMajor.DistanceText);
                    // The device decimal separator is turned back into '.' before parsing, undoing
                    // the display conversion: 298,257223563 becomes 298.257223563 when the
                    // separator is a comma.
                    double inverseFlat = ValueParseMethods.DoubleParse(flattening.Text.Replace(decimalSeparator, '.'));
                    Ellipsoid userEllipsoid;
                    if (string.IsNullOrWhiteSpace(SelectedEllipsoidTypeItem))
                    {
                        // With no named ellipsoid, the entered values build one with an empty name
                        // and 0 as its last argument.
                        userEllipsoid = new Ellipsoid(SelectedEllipsoidTypeItem, a, inverseFlat, 0);
                    }
                    else
                    {
                        // Finds the named ellipsoid by real name. If none matches, the index ends
                        // at Count, the indexer throws, and the catch returns false.
                        var ellipsoidIndex = 0;
                        for (ellipsoidIndex = 0; ellipsoidIndex < ellipsoidSupported.Count; ellipsoidIndex++)
                        {
                            if (ellipsoidSupported[ellipsoidIndex].Name == SelectedEllipsoidTypeItem.GetEllipsoidRealName(Resources))
                            {
                                break;
                            }
                        }
                        userEllipsoid = ellipsoidSupported[ellipsoidIndex];
                    }

                    // The three_par item needs all seven values. Rotations are entered in degrees
                    // and converted to Radian, and the argument order (translations, scale,
                    // rotations) matches the load side. The result goes through Reverse7Paras and
                    // is saved with direction To, and loading passes To-direction values through
                    // it again.
                    if (selectedMethodItem == Resources.GetString(Resource.String.three_par))
                    {
                        if (transX.DistanceText.IsNullWhiteSpaceOrNaN() || transY.DistanceText.IsNullWhiteSpaceOrNaN() || transZ.DistanceText.IsNullWhiteSpaceOrNaN() ||
                            rotationX.AngleText.IsNullWhiteSpaceOrNaN() || rotationY.AngleText.IsNullWhiteSpaceOrNaN() || rotationZ.AngleText.IsNullWhiteSpaceOrNaN() || scale.RangeText.IsNullWhiteSpaceOrNaN())
                        {
                            if (warning)
                                context.AlertOK(Resource.String.three_parError);
                            return false;
                        }
                        var datumParam = new Param7();
                        PlateauService.calculateService.Reverse7Paras(new Param7(ValueParseMethods.DoubleParse(transX.DistanceText), ValueParseMethods.DoubleParse(transY.DistanceText), ValueParseMethods.DoubleParse(transZ.DistanceText),
                            ValueParseMethods.DoubleParse(scale.RangeText), (Radian)new Degree(ValueParseMethods.DoubleParse(rotationX.AngleText)), (Radian)new Degree(ValueParseMethods.DoubleParse(rotationY.AngleText)), (Radian)new Degree(ValueParseMethods.DoubleParse(rotationZ.AngleText))), out datumParam);
                        datum = new Datum(string.Empty, userEllipsoid, DatumTransformationDirections.To, datumParam.DX, datumParam.DY, datumParam.DZ, datumParam.EX, datumParam.EY, datumParam.EZ, datumParam.DK);
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.seven_par))
                    {
                        // The seven_par item needs only the three translations, which are reversed
                        // with Reverse3Paras and saved with direction To.
                        if (transX.DistanceText.IsNullWhiteSpaceOrNaN() || transY.DistanceText.IsNullWhiteSpaceOrNaN() || transZ.DistanceText.IsNullWhiteSpaceOrNaN())
                        {
                            if (warning)
                                context.AlertOK(Resource.String.seven_parError);
                            return false;
                        }
                        var datumParam = new Param3();
                        PlateauService.calculateService.Reverse3Paras(new Param3(ValueParseMethods.DoubleParse(transX.DistanceText), ValueParseMethods.DoubleParse(transY.DistanceText), ValueParseMethods.DoubleParse(transZ.DistanceText)), out datumParam);
                        datum = new Datum(string.Empty, userEllipsoid, DatumTransformationDirections.To, datumParam.DX, datumParam.DY, datumParam.DZ);
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.datum_grid))
                    {
                        // Filenames come from the spinner positions in datumGridList. Latitude and
                        // longitude grids are required, but the height grid may be blank.
                        string latFilename = datumGridList[latFileName.SelectedItemPosition];
                        string lonFilename = datumGridList[lonFileName.SelectedItemPosition];
                        string heightFilename = datumGridList[heightFileName.SelectedItemPosition];
                        if (string.IsNullOrWhiteSpace(latFilename) || string.IsNullOrWhiteSpace(lonFilename))
                        {
                            if (warning)
                                context.AlertOK(Resource.String.datum_gridError);
                            return false;
                        }
                        datum = new Datum(string.Empty, userEllipsoid, latFilename, lonFilename, heightFilename);
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.no_par))
                    {
                        // no_par stores the service's WGS84 datum, so the chosen ellipsoid is not
                        // used on this path.
                        datum = PlateauService.coordSysService.Wgs84Datum;
                    }
                    else
                    {
                        // A method label that matches none of the four falls back to Datum.None.
                        datum = Datum.None;
                    }
                }
                else
                {
                    // The selected name came from datumSupported, so a match is expected. If none
                    // is found, the indexer throws into the catch.
                    int datumIndex = 0;
                    for (datumIndex = 0; datumIndex < datumSupported.Count; datumIndex++)
                    {
                        if (datumSupported[datumIndex].Name == SelectedDatumTypeItem)
                        {
                            break;
                        }
                    }
                    datum = datumSupported[datumIndex];
                }

                // An empty selection matches the entry named CrsTypeConst.none, and any other
                // selection needs an exact name match. The first match wins, and no match leaves
                // geoid null.
                int geoidIndex = 0;
                for (geoidIndex = 0; geoidIndex < geoidSupported.Count; geoidIndex++)
                {
                    if ((string.IsNullOrWhiteSpace(SelectedGeoidTypeItem) && geoidSupported[geoidIndex].Name == CrsTypeConst.none) || geoidSupported[geoidIndex].Name == SelectedGeoidTypeItem)
                    {
                        break;
                    }
                }
                if (geoidIndex >= geoidSupported.Count)
                {
                    geoid = null;
                }
                else
                {
                    geoid = geoidSupported[geoidIndex];
                }

                // Same matching for the shift grid, but without a break, so the last match wins.
                // geoidIndex is reused as the counter, and shiftGrid stays null if nothing
                // matches.
                shiftGrid = null;
                for (geoidIndex = 0; geoidIndex < shiftGridSupported.Count; geoidIndex++)
                {
                    if (string.IsNullOrWhiteSpace(SelectedShiftGridTypeItem) && shiftGridSupported[geoidIndex].Name == CrsTypeConst.none)
                    {
                        shiftGrid = shiftGridSupported[geoidIndex];
                    }
                    else if (shiftGridSupported[geoidIndex].Name == SelectedShiftGridTypeItem)
                    {
                        shiftGrid = shiftGridSupported[geoidIndex];
                    }
                }

                // Only the global datum EPSG id, the last argument, comes from the controls. The
                // six other ids are passed as 0, and a blank selection also gives 0.
                datum.SetEPSGs(0, 0, 0, 0, 0, 0, string.IsNullOrWhiteSpace(SelectedGlobalDatumEpsgIdItem) ? 0 : IntParse(SelectedGlobalDatumEpsgIdItem));
                return datum != null;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }
    }
}
