/*
 * Lets the user pick the receiver antenna as internal or external, choose its model and the point
 * its height is measured to, and enter offsets and height, then applies the result. The base class
 * calls FindViews, InitFields, InitConfig and InitViews in that order. Adapters therefore exist
 * before InitConfig fills the lists and restores selections, and spinner handlers are attached
 * only afterwards. The Selected setters cascade: a new type rebuilds the model list, and a new
 * model rebuilds the measure-to list. OK stores the antenna, informs the receiver for an external
 * model, sets the height correction and writes a job record. A non-null Dialog switches between
 * dialog buttons and an embedded OK button with a toast.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using Android.Support.V4.Widget;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using ViewPager = Android.Support.V4.View.ViewPager;
using Android.App;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Dialog being null is the test used throughout to tell the embedded form from the dialog
    /// form.
    /// </summary>
    public class AntennaFragment : AtomBaseDialogFragment
    {
        //UI
        TableRow antennaTypeRow;
        Spinner antennaType;
        Spinner antennaModel;
        TableRow measureToRow;
        Spinner measureTo;
        TableRow hOffsetRow;
        /// <summary>
        /// The offset rows start hidden in FindViews and are passed to the model handler on every
        /// model change.
        /// </summary>
        DistanceEditText hOffset;
        TableRow vOffsetRow;
        DistanceEditText vOffset;
        DistanceEditText antennaHeight;
        Button ok;

        // AntennaDialog Only
        TextView title;
        /// <summary>
        /// These are found only when Dialog is not null, so they stay null in the embedded layout;
        /// InitViews and DestroyEvents guard for that.
        /// </summary>
        Button cancel;
        Button next;

        /// <summary>
        /// Each adapter is built in FindViews over the matching Items list, and InitConfig changes
        /// list and adapter together through BaseCollectionMethods.
        /// </summary>
        ArrayAdapter<string> antennaTypeAdapter;
        ArrayAdapter<string> antennaModelAdapter;
        ArrayAdapter<string> measureToAdapter;

        /// <summary>
        /// Models looked up in InitConfig from the instrument's internal and external antenna ids,
        /// or null when the id is out of range or the lookup finds nothing. The model setter passes
        /// both by ref, so each model change may replace them, and OK hands the current ones to
        /// ConfigureAntennaModel.
        /// </summary>
        AntennaModel antennaInfoInternal;
        AntennaModel antennaInfoExternal;
        AntennaPoco antennaPoco;
        /// <summary>
        /// Receiver measurement methods, or an empty list when the service reports null; only OK
        /// uses them.
        /// </summary>
        List<string> measureMethods;
        PositionInstrumentType instrumentType;
        /// <summary>
        /// Read in InitFields and dereferenced by InitConfig whenever the instrument is ready.
        /// </summary>
        InstrumentProperty instrumentProperties;

        //Internal data
        public List<string> AntennaTypeItems { get; set; } = new List<string>();
        public List<string> AntennaModelItems { get; set; } = new List<string>();
        public List<string> MeasureToItems { get; set; } = new List<string>();
        /// <summary>
        /// Backing values of the Selected properties; each changes only when its spinner accepted
        /// the new index.
        /// </summary>
        string selectedAntennaTypeItem;
        string selectedAntennaModelItem;
        string selectedMeasureToItem;
        /// <summary>
        /// Raised with closeId at the end of a successful OK; closeId stays -1 unless a caller
        /// assigns it.
        /// </summary>
        public event Action<int> OnClose;
        public int closeId = -1;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Android accepts window features only before a dialog's content is set, so the
            // request is made here, before base inflates the view.
            if (Dialog != null)
            {
                // request a window without the title
                Dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override void DestroyEvents()
        {
            // Each handler is removed only if its view exists, because Initialize may have stopped
            // FindViews early on a logged exception.
            if (antennaType != null)
            {
                antennaType.ItemSelected -= antennaType_ItemSelected;
            }
            if (antennaModel != null)
            {
                antennaModel.ItemSelected -= AntennaModel_ItemSelected;
            }
            if (measureTo != null)
            {
                measureTo.ItemSelected -= measureTo_ItemSelected;
            }
            if (ok != null)
            {
                ok.Click -= ok_Click;
            }
            if (cancel != null)
            {
                cancel.Click -= Cancel_Click;
            }
            if (next != null)
            {
                next.Click -= Next_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // Runs after DestroyEvents in the base OnDestroyView, once the spinners no longer call
            // into these adapters.
            BaseDisposeMethods.DisposeAdapter(antennaTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(antennaModelAdapter);
            BaseDisposeMethods.DisposeAdapter(measureToAdapter);
        }

        protected override View Inflat(ViewGroup container)
        {
            // The s_s_ layout serves the embedded form and the dialog layout the dialog form; both
            // must carry every id FindViews reads, apart from the dialog-only title and buttons.
            if (Dialog == null)
                return inflater.Inflate(Resource.Layout.s_s_dialog_as519_antenna, container, false);
            else
                return inflater.Inflate(Resource.Layout.dialog_as519_antenna, container, false);
        }

        protected override void FindViews()
        {
            antennaTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.antennatype_layout);
            antennaType = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.antenna_type);
            // Adapters are bound before InitConfig runs, so the selections it makes already find
            // spinners with adapters.
            antennaTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.simple_spinner_item_layout, AntennaTypeItems);
            antennaTypeAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_item);
            antennaType.Adapter = antennaTypeAdapter;

            antennaModel = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.antenna_id);
            antennaModelAdapter = new ArrayAdapter<string>(context, Resource.Layout.simple_spinner_item_layout, AntennaModelItems);
            antennaModelAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_item);
            antennaModel.Adapter = antennaModelAdapter;

            measureToRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.measureto_layout);
            measureTo = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.measure_to);
            measureToAdapter = new ArrayAdapter<string>(context, Resource.Layout.simple_spinner_item_layout, MeasureToItems);
            measureToAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_item);
            measureTo.Adapter = measureToAdapter;

            hOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.offsethtenna_layout);
            hOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.input_h);
            // Both offset rows start hidden; any later change to their visibility happens only in
            // the model handler.
            hOffsetRow.Visibility = ViewStates.Gone;

            vOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.offsetvantenna_layout);
            vOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.input_v);
            vOffsetRow.Visibility = ViewStates.Gone;

            antennaHeight = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.input_ai);
            ok = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.button1);
            
            if (Dialog != null)
            {
                // In dialog form the Next button takes the place of OK, which is hidden.
                ok.Visibility= ViewStates.Gone;
                title = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.dialog_title);
                title.Text = Resources.GetString(Resource.String.antenna_title);
                cancel = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.button2);
                next = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.button3);
            }

            // Android will not save or restore these widgets' state, so every view creation takes
            // its values from InitConfig instead.
            antennaType.SaveEnabled = false;
            antennaModel.SaveEnabled = false;
            measureTo.SaveEnabled = false;
            hOffset.SaveEnabled = false;
            vOffset.SaveEnabled = false;
            antennaHeight.SaveEnabled = false;
        }

        protected override void InitFields()
        {
            // Saved antenna for the current instrument series; when none exists, a blank
            // AntennaPoco with a new Antenna is used so later code can read antennaPoco.antenna
            // directly.
            antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            if (antennaPoco == null)
            {
                antennaPoco = new AntennaPoco();
                antennaPoco.antenna = new Antenna();
            }
            instrumentType = PlateauService.utilService.GetInstrumentType();
            instrumentProperties = PlateauService.instrumentService.InstrumentProperties;
            measureMethods = PlateauService.receiverService.MeasurementMethod ?? new List<string>();
        }

        protected override void InitConfig()
        {
            try
            {
                // When the instrument is not ready, the else branch shows one empty type item and
                // only the saved model name or the undefined item.
                if (PlateauService.instrumentService.IsReady)
                {
                    List<string> antennaTypes = new List<string>();
                    // An internal antenna counts only for an id above 0, while any id of 0 or more
                    // offers an external one; with both ids 0, only external is listed. Result
                    // blocks until the lookup ends, and a missing antenna leaves the model null.
                    if (instrumentProperties.InternalAntennaId > 0)
                    {
                        antennaTypes.Add(Resources.GetString(Resource.String.internal_antenna));
                        antennaInfoInternal = PlateauService.antennaService.FindAntennaInfoById(instrumentProperties.InternalAntennaId).Result?.antenna?.AntennaModel;
                    }
                    if (instrumentProperties.ExternalAntennaId >= 0)
                    {
                        antennaTypes.Add(Resources.GetString(Resource.String.external_antenna));
                        antennaInfoExternal = PlateauService.antennaService.FindAntennaInfoById(instrumentProperties.ExternalAntennaId).Result?.antenna?.AntennaModel;
                    }
                    BaseCollectionMethods.CollectionViewClear(AntennaTypeItems, antennaTypeAdapter);
                    BaseCollectionMethods.CollectionViewAddRange(AntennaTypeItems, antennaTypeAdapter, antennaTypes);

                    // Example: InternalAntennaId 3 with a model found, ExternalAntennaId 0 and a
                    // saved antenna with IsInternal true gives isExternal false, so internal is
                    // chosen; with IsInternal false it becomes true. The type is set first because
                    // its setter rebuilds AntennaModelItems, which the model choice below reads.
                    bool isExternal = instrumentProperties.ExternalAntennaId >= 0 && (antennaInfoInternal == null || !antennaPoco.antenna.IsInternal);
                    AntennaModel antennaModelInfo = isExternal ? antennaInfoExternal : antennaInfoInternal;
                    SelectedAntennaTypeItem = isExternal ? Resources.GetString(Resource.String.external_antenna) : Resources.GetString(Resource.String.internal_antenna);
                    string antennaModelName = antennaModelInfo?.Name;

                    //Auto select antenna model and measuteTo
                    if (isExternal && (!antennaPoco.antenna.HasModel || !AtomAntennaMethods.IsAntennaModelExist(antennaPoco.antenna.AntennaModel, AntennaModelItems)))
                    {
                        // External, with no saved model or a saved model absent from the rebuilt
                        // list: the undefined item is shown and SelectedMeasureToItem is not set
                        // here.
                        SelectedAntennaModelItem = Resources.GetString(Resource.String.antennatype_item_undefined);
                    }
                    else if (!string.IsNullOrWhiteSpace(antennaPoco.antenna.AntennaModel?.Name) && (antennaModelName == antennaPoco.antenna.AntennaModel?.Name || string.IsNullOrWhiteSpace(antennaModelName)))
                    {
                        // The saved model is restored when its name matches the looked-up model or
                        // nothing was looked up, and its MeasureTo is mapped to a shown name
                        // through AntennaModelConst.MeasureToList.
                        SelectedAntennaModelItem = antennaPoco.antenna.AntennaModel.Name;
                        SelectedMeasureToItem = AtomTypeParseMethods.GetShowName(AntennaModelConst.MeasureToList, Resources, antennaPoco.antenna.MeasureTo);
                    }
                    else
                    {
                        // Otherwise the looked-up model name is used, or else the first listed
                        // model, and measure-to takes its first entry. An empty list throws here,
                        // and the catch below logs it, skipping the offset fields.
                        SelectedAntennaModelItem = antennaModelName ?? AntennaModelItems[0];
                        SelectedMeasureToItem = MeasureToItems[0];
                    }
                }
                else
                {
                    BaseCollectionMethods.CollectionViewClear(AntennaTypeItems, antennaTypeAdapter);
                    // A single empty entry keeps the type spinner filled while nothing is known
                    // about the instrument.
                    BaseCollectionMethods.CollectionViewAddRange(AntennaTypeItems, antennaTypeAdapter, new List<string> { string.Empty });
                    SelectedAntennaTypeItem = string.Empty;
                    // The saved name is kept only if SetSpinnerSelection returns true for its
                    // index in AntennaModelItems.
                    SelectedAntennaModelItem = antennaPoco.antenna.HasModel ? antennaPoco.antenna.AntennaModel?.Name : Resources.GetString(Resource.String.antennatype_item_undefined);
                }

                // Written with the invariant culture, so the decimal mark is always a period
                // regardless of device locale.
                hOffset.DistanceText = antennaPoco.antenna.HOffset.ToString(CultureInfo.InvariantCulture);
                vOffset.DistanceText = antennaPoco.antenna.VOffset.ToString(CultureInfo.InvariantCulture);
                antennaHeight.DistanceText = antennaPoco.antenna.AntennaHeight.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            // Attached only after InitConfig has set the initial selections through the setters.
            antennaType.ItemSelected += antennaType_ItemSelected;
            antennaModel.ItemSelected += AntennaModel_ItemSelected;
            measureTo.ItemSelected += measureTo_ItemSelected;
            ok.Click += ok_Click;
            if (Dialog != null)
            {
                cancel.Click += Cancel_Click;
                next.Click += Next_Click;
            }
        }

        #region View Event

        /// <summary>
        /// Dismisses only when OK returns true, so a failed setup leaves the dialog open.
        /// </summary>
        void Next_Click(object sender, EventArgs e)
        {
            if (OK())
                Dismiss();
        }

        void Cancel_Click(object sender, EventArgs e)
        {
            // Closes without storing anything.
            Dismiss();
        }

        void antennaType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The setter is skipped when the spinner's Tag holds the reported position;
                // otherwise it runs and cascades. A bad index or Tag cast is logged, not rethrown.
                if (((Spinner)sender).Tag == null || (int)((Spinner)sender).Tag != e.Position)
                    SelectedAntennaTypeItem = AntennaTypeItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
            }
        }

        void AntennaModel_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same Tag test as for the type spinner; a new model rebuilds the measure-to list.
                if (((Spinner)sender).Tag == null || (int)((Spinner)sender).Tag != e.Position)
                    SelectedAntennaModelItem = AntennaModelItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
            }
        }

        void measureTo_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same Tag test; measure-to changes nothing else.
                if (((Spinner)sender).Tag == null || (int)((Spinner)sender).Tag != e.Position)
                    SelectedMeasureToItem = MeasureToItems[e.Position];
            }
            catch (Exception ex)
            {
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
            }
        }

        void ok_Click(object sender, EventArgs e)
        {
            // The result is ignored because the embedded view stays in place either way.
            OK();
        }
        #endregion

        #region Data Handle
        public string SelectedAntennaTypeItem
        {
            get { return selectedAntennaTypeItem; }

            set
            {
                // GetConstIndex maps the text to its position in AntennaTypeItems; only when the
                // spinner accepts it are the field and the model list updated.
                if (BaseViewMethods.SetSpinnerSelection(antennaType, AntennaTypeItems.GetConstIndex(value)))
                {
                    selectedAntennaTypeItem = value;
                    AtomAntennaMethods.SelectedAntennaTypeHandler(Resources, AntennaModelItems, antennaModelAdapter, selectedAntennaTypeItem, antennaInfoInternal, instrumentType, instrumentProperties, false);
                }
            }
        }

        public string SelectedAntennaModelItem
        {
            get { return selectedAntennaModelItem; }

            set
            {
                // The handler reads selectedAntennaTypeItem, so the type must be set before the
                // model. It may replace both model infos by ref, rebuilds MeasureToItems and
                // receives the measure-to and offset rows.
                if (BaseViewMethods.SetSpinnerSelection(antennaModel, AntennaModelItems.GetConstIndex(value)))
                {
                    selectedAntennaModelItem = value;
                    AtomAntennaMethods.SelectAntennaModelHandler(Resources, selectedAntennaModelItem, selectedAntennaTypeItem,
                        ref antennaInfoInternal, ref antennaInfoExternal, MeasureToItems, measureToAdapter, instrumentType, instrumentProperties,
                        measureToRow, hOffsetRow, vOffsetRow);
                }
            }
        }

        public string SelectedMeasureToItem
        {
            get { return selectedMeasureToItem; }

            set
            {
                // Measure-to has no dependants, so only the backing field changes.
                if (BaseViewMethods.SetSpinnerSelection(measureTo, MeasureToItems.GetConstIndex(value)))
                {
                    selectedMeasureToItem = value;
                }
            }
        }

        /// <summary>
        /// Returns true only after the antenna is stored, sent to the receiver when needed, the
        /// height correction set and OnClose raised; every other path returns false.
        /// </summary>
        public bool OK()
        {
            try
            {
                BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);

                // Normally set in InitFields; this covers a call made when InitFields never ran or
                // failed.
                if (antennaPoco == null)
                {
                    antennaPoco = new AntennaPoco();
                    antennaPoco.antenna = new Antenna();
                }
                // Fills antennaPoco.antenna from the selections and the three text fields; on
                // false, OK returns without the failure alert below.
                if (!AtomAntennaMethods.ConfigureAntennaModel(antennaPoco.antenna, context,
                    SelectedAntennaTypeItem, SelectedAntennaModelItem, SelectedMeasureToItem, MeasureToItems,
                    hOffset.DistanceText, vOffset.DistanceText, antennaHeight.DistanceText,
                    antennaInfoInternal, antennaInfoExternal, measureMethods))
                {
                    return false;
                }

                if (PlateauService.antennaService.SetAntenna(antennaPoco))
                {
                    // The receiver is called only for an external antenna that has a model, using
                    // its TypeCode; if that call returns false, control reaches the failure alert.
                    if (antennaPoco.antenna.IsInternal || !antennaPoco.antenna.HasModel || PlateauService.receiverService.SetAntenna(antennaPoco.antenna.AntennaModel.TypeCode, string.Empty))
                    {
                        // This offset becomes the position height correction and, negated, the
                        // record's ReducedHeight.
                        double heightOffset = PlateauService.antennaService.GetAntennaHeightOffset(antennaPoco);

                        PlateauService.positionService.SetHeightCorrection(heightOffset);
                        SaveAntennaRecord(heightOffset);

                        // Only the embedded form shows a success toast; the dialog form is closed
                        // by Next_Click.
                        if (Dialog == null)
                        {
                            BasePopupMethods.ToastShow(context, Resource.String.message_set_up_antenna_success, ToastLength.Short);
                        }
                        if (OnClose != null)
                        {
                            OnClose(closeId);
                        }
                        return true;
                    }
                }

                BasePopupMethods.AlertOK(context, Resource.String.message_set_up_antenna_failed);
                return false;
            }
            catch (Exception ex)
            {
                // Any exception also shows the alert and is logged, so callers see only false.
                BasePopupMethods.AlertOK(context, Resource.String.message_set_up_antenna_failed);
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds a record for the current setup to the active job unless one with the same name
        /// exists. Without an active job or instrument properties nothing is written, and errors
        /// are only logged, so OK still succeeds.
        /// </summary>
        private void SaveAntennaRecord(double reducedHeight)
        {
            try
            {
                if (PlateauService.jobService.ActiveJob != null && instrumentProperties != null)
                {
                    string antennaId = AtomAntennaMethods.GetAntennaId(antennaPoco.antenna).ToString(CultureInfo.InvariantCulture);
                    // The name joins serial number, antenna id and the negated offset, for example
                    // -0.1 for an offset of 0.1. Applying the same setup again in a job finds the
                    // existing record, so it is not added twice.
                    string antennaRecordName = ServiceMethod.GetAntennaRecordName(instrumentProperties.SerialNumber, antennaId, -reducedHeight);
                    var antennaRecord = PlateauService.dataEnvironmentService.GetAntennaRecord(antennaRecordName, PlateauService.jobService.ActiveJob);
                    if (antennaRecord == null)
                    {
                        // With a model, the offsets come from the service by TypeCode and
                        // MeasureTo; otherwise the antenna's own HOffset and VOffset are used.
                        // Last() throws on an empty MeasureMethodOriginal, which ends in the
                        // catch.
                        PlateauService.dataEnvironmentService.AddAntennaRecord(
                        new AntennaRecord()
                        {
                            ReceiverSerialNumber = instrumentProperties.SerialNumber,
                            AntennaType = antennaPoco.antenna.AntennaModel == null ? string.Empty : antennaPoco.antenna.AntennaModel.Name,
                            AntennaSerialNumber = antennaPoco.antenna.IsInternal ? instrumentProperties.AntennaSerialNumber : string.Empty,
                            AntennaNumber = antennaId,
                            AntennaMeasurementMethod = antennaPoco.antenna.MeasureTo,
                            AntennaMethod = antennaPoco.antenna.MeasureMethodOriginal.Last().ToString(),
                            AntennaTapeAdjustment = 0,
                            AntennaHorizontalOffset = antennaPoco.antenna.HasModel ? PlateauService.antennaService.GetHOffsetWithMethod(antennaPoco.antenna.AntennaModel.TypeCode, antennaPoco.antenna.MeasureTo) : antennaPoco.antenna.HOffset,
                            AntennaVerticalOffset = antennaPoco.antenna.HasModel ? PlateauService.antennaService.GetVOffsetWithMethod(antennaPoco.antenna.AntennaModel.TypeCode, antennaPoco.antenna.MeasureTo) : antennaPoco.antenna.VOffset,
                            MeasureHeight = antennaPoco.antenna.AntennaHeight,
                            MeasurementType = "Raw",
                            ReducedHeight = -reducedHeight,
                            TimeStamp = DateTime.UtcNow
                        },
                        PlateauService.jobService.ActiveJob);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger<AntennaFragment>(this).Error(ex.ToString());
            }
        }
        #endregion Data Handle
    }
}
