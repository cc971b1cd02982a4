/*
 * Lets the user choose how RTK correction data reaches the receiver by radio and hands the result
 * back to the calling activity. The radio is either internal, with a channel and a broadcast
 * format, or external, with a serial port, baud rate, data bits, parity and stop bits. The
 * starting RtkRtxParam arrives as JSON in the intent: Initialize stores it, FindViews binds each
 * spinner to an ArrayAdapter over one of the item lists, InitFields fills the fixed serial
 * choices, and InitConfig fills the receiver-dependent lists before applying any saved settings.
 * Each Selected* setter moves its spinner through SetSpinnerSelection and keeps the value only
 * when that call succeeds, and the ItemSelected handlers route user picks back through those
 * setters. ok_Click checks that the lists needed for the chosen link type are filled, builds a new
 * RtkRtxPoco and returns it as JSON with Result.Ok.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Bsi.Communication;
using App.Droid.Utils;
using App.Droid.CustomViews;
using App.Droid.Methods;
using Brimeto.Ems.Cross;
using App.Services.Poco;
using Newtonsoft.Json;
using static App.Droid.Methods.AtomTypeParseMethods;
using Resource = App.Droid.Resource;
using static App.Droid.Methods.AtomActionBarMethods;
using static App.Droid.Methods.BasePopupMethods;
using static App.Droid.Methods.BaseViewMethods;
using static App.Services.Utils.ValueParseMethods;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Activities
{
    [Activity(Label = "RtkRadioActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class RtkRadioActivity : RtkRadioBaseActivity
    {
        /// <summary>
        /// Backing lists for the spinners. They are changed only through CollectionViewClear,
        /// CollectionViewAdd and CollectionViewAddRange, which receive both the list and the
        /// adapter built over it in FindViews.
        /// </summary>
        private List<string> linkTypeItems = new List<string>();
        /// <summary>
        /// Radio channels offered for the internal radio. SelectedRadioFrequencyItem matches a
        /// channel against this list by its Frequency, not by reference.
        /// </summary>
        private List<RadioChannel> radioFrequencyItems = new List<RadioChannel>();
        private List<string> internalRadioBroadcastFormatItems = new List<string>();
        private List<string> externalRadioBroadcastFormatItems = new List<string>();
        private List<string> portItems = new List<string>();
        private List<string> rateItems = new List<string>();
        private List<string> rtkRadioExtBitItems = new List<string>();
        private List<string> rtkRadioExtParityItems = new List<string>();
        private List<string> rtkRadioExtStopBitsItems = new List<string>();

        /// <summary>
        /// Views looked up in FindViews. The Selected* setters and the handlers use them without
        /// null checks, so FindViews must run before any Selected* property is set.
        /// </summary>
        private Spinner linkType;
        private ImageButton internalRadioConfig;
        private TableLayout internalRadioLayout;
        private Spinner radioFrequency;
        private ImageButton refreshCurrFrequency;
        private Spinner internalRadioBroadcastFormat;
        private TableLayout externalRadioLayout;
        private Spinner externalRadioBroadcastFormat;
        private Spinner port;
        private Spinner rate;
        private Spinner bits;
        private Spinner parity;
        private Spinner stopbits;
        private Button ok;

        /// <summary>
        /// Each adapter is created in FindViews over the matching list property. DestroyObjects
        /// disposes each one without a null check.
        /// </summary>
        private ArrayAdapter<string> linkTypeAdapter;
        private ArrayAdapter<RadioChannel> radioFrequencyAdapter;
        private ArrayAdapter<string> internalRadioBroadcastFormatAdapter;
        private ArrayAdapter<string> externalRadioBroadcastFormatAdapter;
        private ArrayAdapter<string> portAdapter;
        private ArrayAdapter<string> rateAdapter;
        private ArrayAdapter<string> bitsAdapter;
        private ArrayAdapter<string> parityAdapter;
        private ArrayAdapter<String> stopBitAdapter;

        /// <summary>
        /// poco holds the saved settings taken from param on entry, and ok_Click replaces it with a
        /// new object. param also supplies baseRover, which drives the broadcast format rows and
        /// the correction source type, and typeActivity, the class used for the result intent.
        /// </summary>
        private RtkRtxPoco poco;
        private RtkRtxParam param;
        /// <summary>
        /// Created in OnCreateOptionsMenu and disposed in DestroyObjects when present.
        /// </summary>
        private InstrumentPanelBase instrumentPanel;
        /// <summary>
        /// Receiver capabilities read in InitConfig. It stays null when the receiver service
        /// returns none, and RefreshCurrFrequency_Click later reads its SupportedRadioChannels.
        /// </summary>
        private GnssInstrumentCapability gnssCapability;

        /// <summary>
        /// One dialog shared by the channel search in InitConfig and by RefreshCurrFrequency_Click.
        /// Each completion path of their continuations dismisses it.
        /// </summary>
        private ProgressDialogView progress;

        /// <summary>
        /// These mirror the current spinner selections as display text, or as a RadioChannel. Each
        /// one is assigned only inside its property setter, and only after SetSpinnerSelection
        /// accepts the index.
        /// </summary>
        private string selectedLinkTypeItem;
        private RadioChannel selectedRadioFrequencyItem;
        private string selectedInternalRadioBroadcastFormatItem;
        private string selectedExternalRadioBroadcastFormatItem;
        private string selectedPortItem;
        private string selectedRateItem;
        private string selectedBitItem;
        private string selectedParityItem;
        private string selectedStopBitsItem;

        #region Override Methods

        /// <summary>
        /// Builds the instrument panel for the current instrument type into the options menu,
        /// passing Close as a callback. The panel is kept so that DestroyObjects can dispose it.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            PositionInstrumentType type = PlateauService.utilService.GetInstrumentType();
            instrumentPanel = GetInstrumentPanel(type, MenuInflater, menu, this, Close, decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }

        #endregion

        #region Base Class Impels

        /// <summary>
        /// Inflates the RtkRadioView layout, whose ids FindViews looks up.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.RtkRadioView);
        }

        /// <summary>
        /// Deserializes the RtkRtxParam JSON stored under NavToKey and keeps its saved RtkRtxPoco.
        /// Both are set before base.Initialize runs, because FindViews, InitConfig,
        /// LoadRtkRadioPoco and ok_Click read param or poco.
        /// </summary>
        protected override void Initialize()
        {
            param = JsonConvert.DeserializeObject<RtkRtxParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            poco = param.rtkRtxPoco;
            base.Initialize();
        }

        /// <summary>
        /// Sets the action bar title, including the active job, each time the activity resumes. The
        /// step is skipped when there is no action bar.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (this.ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.txt_rtk_radio_title), PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Detaches the ItemSelected handlers attached in InitViews. Each view is null-checked, so
        /// a view that was never found is skipped.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (linkType != null)
            {
                linkType.ItemSelected -= linkType_ItemSelected;
            }
            if (radioFrequency != null)
            {
                radioFrequency.ItemSelected -= radioFrequency_ItemSelected;
            }
            if (internalRadioBroadcastFormat != null)
            {
                internalRadioBroadcastFormat.ItemSelected -= internalRadioBroadcastFormat_ItemSelected;
            }
            if (externalRadioBroadcastFormat != null)
            {
                externalRadioBroadcastFormat.ItemSelected -= externalRadioBroadcastFormat_ItemSelected;
            }
            if (port != null)
            {
                port.ItemSelected -= port_ItemSelected;
            }
            if (rate != null)
            {
                rate.ItemSelected -= rate_ItemSelected;
            }
            if (bits != null)
            {
                bits.ItemSelected -= bits_ItemSelected;
            }
            if (parity != null)
            {
                parity.ItemSelected -= parity_ItemSelected;
            }
            if (stopbits != null)
            {
                stopbits.ItemSelected -= stopbits_ItemSelected;
            }
        }

        /// <summary>
        /// Dismisses the progress dialog and disposes the nine adapters and the instrument panel.
        /// The adapters are not null-checked, so this expects FindViews to have created all of
        /// them.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
            linkTypeAdapter.DisposeAdapter();
            radioFrequencyAdapter.DisposeAdapter();
            internalRadioBroadcastFormatAdapter.DisposeAdapter();
            externalRadioBroadcastFormatAdapter.DisposeAdapter();
            portAdapter.DisposeAdapter();
            rateAdapter.DisposeAdapter();
            bitsAdapter.DisposeAdapter();
            parityAdapter.DisposeAdapter();
            stopBitAdapter.DisposeAdapter();
            if (instrumentPanel != null)
            {
                instrumentPanel.Dispose();
            }
        }

        /// <summary>
        /// Looks up each view in viewList and binds every spinner to a new ArrayAdapter over its
        /// list property. Each adapter uses one layout for the closed spinner and another for its
        /// drop-down rows. The lists themselves are filled afterwards, in InitFields and
        /// InitConfig.
        /// </summary>
        protected override void FindViews()
        {
            internalRadioLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.internalRadioLayout);
            internalRadioConfig = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.internalRadioConfig);

            linkType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.linkType);
            linkTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, LinkTypeItems);
            linkTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            linkType.Adapter = linkTypeAdapter;

            radioFrequency = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.radioFrequency);
            radioFrequencyAdapter = new ArrayAdapter<RadioChannel>(this, Resource.Layout.SpinnerItemView, RadioFrequencyItems);
            radioFrequencyAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            radioFrequency.Adapter = radioFrequencyAdapter;

            refreshCurrFrequency = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.refreshCurrFrequency);

            internalRadioBroadcastFormat = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.internalRadioBroadcastFormat);
            internalRadioBroadcastFormatAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, InternalRadioBroadcastFormatItems);
            internalRadioBroadcastFormatAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            internalRadioBroadcastFormat.Adapter = internalRadioBroadcastFormatAdapter;
            // Shows or hides the internal broadcast format row, the spinner's parent view,
            // according to param.baseRover. This is why param must already be set.
            SetBroadcastFormatVisibility(param.baseRover, (View)internalRadioBroadcastFormat.Parent);

            externalRadioLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.externalRadioLayout);

            externalRadioBroadcastFormat = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.externalRadioBroadcastFormat);
            externalRadioBroadcastFormatAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, ExternalRadioBroadcastFormatItems);
            externalRadioBroadcastFormatAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            externalRadioBroadcastFormat.Adapter = externalRadioBroadcastFormatAdapter;

            port = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.port);
            portAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, PortItems);
            portAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            port.Adapter = portAdapter;

            rate = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.rate);
            rateAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, RateItems);
            rateAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            rate.Adapter = rateAdapter;

            bits = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.bits);
            bitsAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, BitItems);
            bitsAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            bits.Adapter = bitsAdapter;

            parity = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.parity);
            parityAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemView, ParityItems);
            parityAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            parity.Adapter = parityAdapter;

            stopbits = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.stopbits);
            stopBitAdapter = new ArrayAdapter<String>(this, Resource.Layout.SpinnerItemView, StopBitsItems);
            stopBitAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItemView);
            stopbits.Adapter = stopBitAdapter;

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ok);
        }

        /// <summary>
        /// Creates the progress dialog and fills the serial choices that do not depend on the
        /// receiver. These are fourteen baud rates, five data bit sizes, five parity modes and
        /// three stop bit settings, each read from a string resource. The adapters from FindViews
        /// must already exist.
        /// </summary>
        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.txt_info, true, false, null, false, false, 100, 1, false);

            // Clearing each list first means a repeated call rebuilds the list instead of
            // appending duplicate entries.
            RateItems.CollectionViewClear(rateAdapter);
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_1200));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_2400));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_4800));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_9600));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_19200));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_38400));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_57600));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_115200));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_230400));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_460800));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_500000));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_750000));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_921600));
            RateItems.CollectionViewAdd(rateAdapter, Resources.GetString(Resource.String.txt_const_rate_1000000));

            BitItems.CollectionViewClear(bitsAdapter);
            BitItems.CollectionViewAdd(bitsAdapter, Resources.GetString(Resource.String.txt_const_bits_5));
            BitItems.CollectionViewAdd(bitsAdapter, Resources.GetString(Resource.String.txt_const_bits_6));
            BitItems.CollectionViewAdd(bitsAdapter, Resources.GetString(Resource.String.txt_const_bits_7));
            BitItems.CollectionViewAdd(bitsAdapter, Resources.GetString(Resource.String.txt_const_bits_8));
            BitItems.CollectionViewAdd(bitsAdapter, Resources.GetString(Resource.String.txt_const_bits_9));

            ParityItems.CollectionViewClear(parityAdapter);
            ParityItems.CollectionViewAdd(parityAdapter, Resources.GetString(Resource.String.txt_const_parity_none));
            ParityItems.CollectionViewAdd(parityAdapter, Resources.GetString(Resource.String.txt_const_parity_odd));
            ParityItems.CollectionViewAdd(parityAdapter, Resources.GetString(Resource.String.txt_const_parity_even));
            ParityItems.CollectionViewAdd(parityAdapter, Resources.GetString(Resource.String.txt_const_parity_mark));
            ParityItems.CollectionViewAdd(parityAdapter, Resources.GetString(Resource.String.txt_const_parity_space));

            StopBitsItems.CollectionViewClear(stopBitAdapter);
            StopBitsItems.CollectionViewAdd(stopBitAdapter, Resources.GetString(Resource.String.txt_const_sb_1));
            StopBitsItems.CollectionViewAdd(stopBitAdapter, Resources.GetString(Resource.String.txt_const_sb_1_5));
            StopBitsItems.CollectionViewAdd(stopBitAdapter, Resources.GetString(Resource.String.txt_const_sb_2));

            // Defaults are 38400 baud, 8 data bits, no parity and one stop bit. Rate and bits are
            // given as invariant number text, for example 38400 becomes "38400", so they select an
            // item only if GetConstIndex finds that exact text in the resource-based list.
            // LoadRtkRadioPoco later replaces these defaults for a saved external radio.
            if (RateItems.Count > 0)
            {
                SelectedRateItem = 38400.ToString(CultureInfo.InvariantCulture);
            }
            if (BitItems.Count > 0) {
                SelectedBitItem = 8.ToString(CultureInfo.InvariantCulture);
            }
            if (ParityItems.Count > 0) {
                // Parity and stop bits are turned into text with the same helpers LoadRtkRadioPoco
                // uses, so defaults and saved values are matched against the list in the same way.
                SelectedParityItem = GetParityString(Resources, Parity.None);
            }
            if (StopBitsItems.Count > 0) {
                SelectedStopBitsItem = GetStopBitsString(Resources, StopBits.S1);
            }
        }

        /// <summary>
        /// Fills the lists that depend on the connected receiver, chooses first-item defaults,
        /// fills the port list and then applies saved settings, in that order. Any exception is
        /// logged and ends the method, so the steps after the failing one are not done.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                LinkTypeItems.CollectionViewClear(linkTypeAdapter);

                // Without capability data the link type list stays empty, and ok_Click then
                // refuses with alert_set_configuration.
                gnssCapability = PlateauService.receiverService.GetGnssInstrumentCapability();
                if (gnssCapability != null)
                {
                    // A link type is offered only if its supported correction data sources include
                    // Radio or IntRadio. Enum.Parse turns the capability string into
                    // LinkParameterType; a name that is not an enum member throws and reaches the
                    // outer catch.
                    foreach (string x in gnssCapability.SupportedLinkTypes)
                    {
                        List<string> correctionDataSourceTypeItems = PlateauService.receiverService.GetSupportedCorrectionDataSourceType(x);
                        if ((correctionDataSourceTypeItems.Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.Radio.ToString())) || (correctionDataSourceTypeItems.Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.IntRadio.ToString())))
                        {
                            LinkTypeItems.CollectionViewAdd(linkTypeAdapter, GetLinkTypeString(Resources, (LinkParameterType)Enum.Parse(typeof(LinkParameterType), x)));
                        }
                    }

                    // With no radio-capable link type the user is told the device is unsupported.
                    // The method returns here, so broadcast formats, the port list, defaults and
                    // saved values are all skipped.
                    if (LinkTypeItems.Count == 0)
                    {
                        AlertOK(this, Resource.String.alert_device_not_support);
                        return;
                    }

                    // For the XCN series with an empty channel list, the channels have to be
                    // searched for. If the internal radio is a supported link type the user first
                    // confirms a disconnect; otherwise the empty list is loaded as it is.
                    if (PlateauService.instrumentService.CurrentInstrumentSerie == App.Services.Utils.InstrumentSeries.XCN &&
                        gnssCapability.SupportedRadioChannels.Count == 0)
                    {
                        if (gnssCapability.SupportedLinkTypes.Contains(nameof(LinkParameterType.InternalRadio)))
                        {
                            // The confirm callback disconnects the internal radio correction
                            // source. Only if that task ran to completion with IsSuccess() does it
                            // ask the receiver for radio channels. The list is then refilled from
                            // gnssCapability.SupportedRadioChannels, and the returned list only
                            // decides whether alert_search_frequency is shown. All of this runs
                            // asynchronously, after InitConfig has already applied defaults and
                            // saved values.
                            BasePopupMethods.AlertConfirm(this, Resource.String.alert_disconnect_first_to_search, Resource.String.btn_ok, () =>
                            {
                                PlateauService.receiverService.DisconnectCorrectionSourceAsync(LinkParameterType.InternalRadio).ContinueWith(t =>
                                {
                                    if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                                    {
                                        if (t.Result.IsSuccess())
                                        {
                                            PlateauService.receiverService.GetRadioChannelAsyn(PlateauService.receiverService.GetGnssInstrumentCapability()).ContinueWith(x =>
                                            {
                                                progress.Dismiss();
                                                if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                                                {
                                                    if (x.Result.Count > 0)
                                                    {
                                                        RadioFrequencyItems.CollectionViewClear(radioFrequencyAdapter);
                                                        RadioFrequencyItems.CollectionViewAddRange(radioFrequencyAdapter, gnssCapability.SupportedRadioChannels.ToList());
                                                    }
                                                    else
                                                    {
                                                        AlertOK(this, Resource.String.alert_search_frequency);
                                                    }
                                                }
                                                else
                                                {
                                                    AlertOK(this, Resource.String.alert_search_frequency);
                                                }
                                            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                                        }
                                        else
                                        {
                                            progress.Dismiss();
                                        }
                                    }
                                    else
                                    {
                                        progress.Dismiss();
                                    }
                                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                                // The dialog is shown once the chain is attached, and each branch
                                // of the chain dismisses it: a failed disconnect, a disconnect
                                // that did not succeed, and the channel continuation.
                                progress.Show();
                                return true;
                            });
                        }
                        else
                        {
                            RadioFrequencyItems.CollectionViewClear(radioFrequencyAdapter);
                            RadioFrequencyItems.CollectionViewAddRange(radioFrequencyAdapter, gnssCapability.SupportedRadioChannels.ToList());
                        }
                    }
                    else
                    {
                        RadioFrequencyItems.CollectionViewClear(radioFrequencyAdapter);
                        RadioFrequencyItems.CollectionViewAddRange(radioFrequencyAdapter, gnssCapability.SupportedRadioChannels.ToList());
                    }

                    // Both broadcast format lists are cleared and then refilled by
                    // AddRtkRadioBroadcastFormat. That call receives the base and rover format
                    // lists for each of them together with param.baseRover.
                    InternalRadioBroadcastFormatItems.CollectionViewClear(internalRadioBroadcastFormatAdapter);
                    ExternalRadioBroadcastFormatItems.CollectionViewClear(externalRadioBroadcastFormatAdapter);
                    AddRtkRadioBroadcastFormat(param.baseRover, InternalRadioBroadcastFormatItems, internalRadioBroadcastFormatAdapter, gnssCapability.SupportedRadioBaseDataFormats.ToList(), gnssCapability.SupportedRadioRoverDataFormats.ToList(), ExternalRadioBroadcastFormatItems, externalRadioBroadcastFormatAdapter, gnssCapability.SupportedRadioBaseDataFormats.ToList(), gnssCapability.SupportedRadioRoverDataFormats.ToList());
                }

                // Without saved radio settings the first link type becomes the default. With saved
                // settings LoadRtkRadioPoco sets the link type instead.
                if (poco == null || poco.RtkRadio == null)
                {
                    if (LinkTypeItems.Count > 0)
                    {
                        SelectedLinkTypeItem = LinkTypeItems[0];
                    }
                }

                // Each broadcast format list defaults to its first entry. The saved values applied
                // next override these defaults.
                if (InternalRadioBroadcastFormatItems.Count > 0) {
                    SelectedInternalRadioBroadcastFormatItem = InternalRadioBroadcastFormatItems[0];
                }

                if (ExternalRadioBroadcastFormatItems.Count > 0) {
                    SelectedExternalRadioBroadcastFormatItem = ExternalRadioBroadcastFormatItems[0];
                }

                // The port list must be filled before LoadRtkRadioPoco selects the saved port. The
                // defaults above are set first so that the saved values replace them.
                UpdatePortConfig();
                LoadRtkRadioPoco();
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the external radio port list from the instrument model through GetExtRadioPort.
        /// When the instrument is not ready the list stays empty, and ok_Click then rejects an
        /// external radio.
        /// </summary>
        private void UpdatePortConfig()
        {
            PortItems.CollectionViewClear(portAdapter);

            if (PlateauService.instrumentService.IsReady)
            {
                string model = PlateauService.instrumentService.InstrumentProperties.Model;
                foreach (var item in GetExtRadioPort(model, Resources))
                {
                    PortItems.CollectionViewAdd(portAdapter, item);
                }
            }
        }

        /// <summary>
        /// Applies the saved settings in poco to the spinners. The link type is set first because
        /// its setter resets the channel to the first list item; the saved channel is then selected
        /// by Frequency. Rate and bits are cast to int and written as text, so a saved rate whose
        /// enum value is 9600 selects "9600". A saved channel whose frequency is not in the list
        /// leaves the current selection unchanged.
        /// </summary>
        private void LoadRtkRadioPoco()
        {
            if (poco != null && poco.RtkRadio != null)
            {
                SelectedLinkTypeItem = GetLinkTypeString(Resources, poco.LinkParameterType);

                if (poco.LinkParameterType == LinkParameterType.InternalRadio)
                {
                    SelectedRadioFrequencyItem = poco.RtkRadio.InternalRadio.RadioChannel;
                    SelectedInternalRadioBroadcastFormatItem = poco.RtkRadio.InternalRadio.BroadcastFormat;
                }
                else if (poco.LinkParameterType == LinkParameterType.ExternalRadio)
                {
                    SelectedExternalRadioBroadcastFormatItem = poco.RtkRadio.ExternalRadio.BroadcastFormat;
                    SelectedPortItem = GetPortString(Resources, poco.RtkRadio.ExternalRadio.port);
                    SelectedRateItem = ((int)poco.RtkRadio.ExternalRadio.rate).ToString(CultureInfo.InvariantCulture);
                    SelectedBitItem = ((int)poco.RtkRadio.ExternalRadio.bits).ToString(CultureInfo.InvariantCulture);
                    SelectedParityItem = GetParityString(Resources, poco.RtkRadio.ExternalRadio.parity);
                    SelectedStopBitsItem = GetStopBitsString(Resources, poco.RtkRadio.ExternalRadio.stopbits);
                }
            }
        }

        /// <summary>
        /// Attaches every handler. The Click handlers are attached here too, while DestroyEvents
        /// detaches only the ItemSelected ones.
        /// </summary>
        protected override void InitViews()
        {
            linkType.ItemSelected += linkType_ItemSelected;
            internalRadioConfig.Click += internalRadioConfig_Click;
            radioFrequency.ItemSelected += radioFrequency_ItemSelected;
            refreshCurrFrequency.Click += RefreshCurrFrequency_Click;
            internalRadioBroadcastFormat.ItemSelected += internalRadioBroadcastFormat_ItemSelected;
            externalRadioBroadcastFormat.ItemSelected += externalRadioBroadcastFormat_ItemSelected;
            port.ItemSelected += port_ItemSelected;
            rate.ItemSelected += rate_ItemSelected;
            bits.ItemSelected += bits_ItemSelected;
            parity.ItemSelected += parity_ItemSelected;
            stopbits.ItemSelected += stopbits_ItemSelected;
            ok.Click += ok_Click;
        }

        /// <summary>
        /// Passes the user's pick into SelectedLinkTypeItem, which also switches between the
        /// internal and external layouts. The update is skipped when the picked position equals the
        /// value held in the spinner's Tag, and exceptions are only logged.
        /// </summary>
        private void linkType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedLinkTypeItem = LinkTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// Opens the internal radio configuration screen, passing param.baseRover as JSON. With
        /// SingleTop and ClearTop, an existing instance of that activity in the task is reused and
        /// the activities above it are removed, instead of stacking a new copy.
        /// </summary>
        private void internalRadioConfig_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(InternalRadioConfigActivity));
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param.baseRover));
            StartActivity(intent);
        }

        /// <summary>
        /// Uses the same Tag check as linkType_ItemSelected. The channel at the picked position
        /// then goes through SelectedRadioFrequencyItem, which locates it again by Frequency.
        /// </summary>
        private void radioFrequency_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedRadioFrequencyItem = RadioFrequencyItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the receiver for its current channel and selects it. The result is matched by
        /// RadioChannelId against gnssCapability.SupportedRadioChannels, and the setter then finds
        /// the match in RadioFrequencyItems by Frequency. With no id match the first channel in the
        /// list is chosen. A null result, or a task that did not run to completion, shows
        /// alert_cannot_get_radio_channel.
        /// </summary>
        private void RefreshCurrFrequency_Click(object sender, EventArgs e)
        {
            try
            {
                PlateauService.receiverService.GetCurrentRadioChannelAsync().ContinueWith(x =>
                {
                    // The dialog is dismissed first so that it closes on every path of the
                    // continuation.
                    progress.Dismiss();
                    if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null)
                        {
                            IEnumerable<RadioChannel> query = gnssCapability.SupportedRadioChannels.Where(t => t.RadioChannelId == x.Result.RadioChannelId);
                            if (query.Count() > 0)
                            {
                                SelectedRadioFrequencyItem = query.ElementAt(0);
                            }
                            else
                            {
                                if (RadioFrequencyItems.Count > 0)
                                {
                                    SelectedRadioFrequencyItem = RadioFrequencyItems[0];
                                }
                            }
                        }
                        else
                        {
                            AlertOK(this, Resource.String.alert_cannot_get_radio_channel);
                        }
                    }
                    else
                    {
                        AlertOK(this, Resource.String.alert_cannot_get_radio_channel);
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                // The dialog is shown after the continuation is attached. The continuation runs on
                // the UI synchronization context, so it can update the spinner directly.
                progress.Show();
            }
            catch (Exception ex)
            {
                // If the call throws before a continuation exists, nothing else would close the
                // dialog, so it is dismissed here when it is showing.
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked text becomes the internal broadcast format that
        /// ok_Click stores in InternalRadioPoco.
        /// </summary>
        private void internalRadioBroadcastFormat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedInternalRadioBroadcastFormatItem = InternalRadioBroadcastFormatItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked text becomes the external broadcast format stored in
        /// ExternalRadioPoco.
        /// </summary>
        private void externalRadioBroadcastFormat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedExternalRadioBroadcastFormatItem = ExternalRadioBroadcastFormatItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked port text is converted back by TranslateExtRadioPort
        /// in ok_Click.
        /// </summary>
        private void port_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedPortItem = PortItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked rate text is later parsed with IntParse and cast to
        /// BaudRate in ok_Click.
        /// </summary>
        private void rate_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedRateItem = RateItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked bit text is later parsed and cast through byte to
        /// CharSize in ok_Click.
        /// </summary>
        private void bits_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedBitItem = BitItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked parity text is converted back with GetParityType in
        /// ok_Click.
        /// </summary>
        private void parity_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedParityItem = ParityItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same Tag check. The picked stop bits text is converted back with
        /// GetStopBitsType in ok_Click.
        /// </summary>
        private void stopbits_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedStopBitsItem = StopBitsItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Checks that the lists needed for the chosen link type are filled, then builds a new
        /// RtkRtxPoco and returns it as JSON under NavBackKey with Result.Ok before closing. If
        /// validation fails an alert is shown and the activity stays open; any exception is only
        /// logged.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (((ArrayAdapter)linkType.Adapter).Count == 0)
                {
                    AlertOK(this, Resource.String.alert_set_configuration);
                    return;
                }

                // An internal radio needs at least one broadcast format and one channel, and an
                // external radio needs all five serial lists filled. A link type text that matches
                // neither passes without further checks.
                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_internalradio))
                {
                    if (((ArrayAdapter)internalRadioBroadcastFormat.Adapter).Count == 0 ||
                        ((ArrayAdapter)radioFrequency.Adapter).Count == 0)
                    {
                        AlertOK(this, Resource.String.alert_set_configuration);
                        return;
                    }
                }
                else if (SelectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_externalradio))
                {
                    if (((ArrayAdapter)port.Adapter).Count == 0 ||
                        ((ArrayAdapter)rate.Adapter).Count == 0 ||
                        ((ArrayAdapter)bits.Adapter).Count == 0 ||
                        ((ArrayAdapter)parity.Adapter).Count == 0 ||
                        ((ArrayAdapter)stopbits.Adapter).Count == 0)
                    {
                        AlertOK(this, Resource.String.alert_set_configuration);
                        return;
                    }
                }

                // A new object replaces the incoming poco, so only the part for the chosen link
                // type is filled and the other radio part stays null. A rover gets IntRadio as its
                // correction source; any other baseRover value gets Radio.
                poco = new RtkRtxPoco();
                poco.LinkParameterType = GetLinkParameterType(Resources, SelectedLinkTypeItem);
                poco.CorrectionDataSourceType = param.baseRover == BaseRover.Rover ? CorrectionDataSourceType.IntRadio : CorrectionDataSourceType.Radio;
                poco.RtkRadio = new RTKRadioPoco();

                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_internalradio))
                {
                    poco.RtkRadio.InternalRadio = new InternalRadioPoco();
                    poco.RtkRadio.InternalRadio.RadioChannel = SelectedRadioFrequencyItem;
                    poco.RtkRadio.InternalRadio.BroadcastFormat = SelectedInternalRadioBroadcastFormatItem;
                }
                else if (SelectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_externalradio))
                {
                    poco.RtkRadio.ExternalRadio = new ExternalRadioPoco();
                    poco.RtkRadio.ExternalRadio.BroadcastFormat = SelectedExternalRadioBroadcastFormatItem;
                    poco.RtkRadio.ExternalRadio.port = TranslateExtRadioPort(Resources, SelectedPortItem);
                    // The parsed text becomes the enum through its numeric value. For example,
                    // "38400" gives (BaudRate)38400, and "8" gives (CharSize)8 after the byte
                    // cast.
                    poco.RtkRadio.ExternalRadio.rate = (BaudRate)IntParse(SelectedRateItem);
                    poco.RtkRadio.ExternalRadio.bits = (CharSize)(byte)IntParse(SelectedBitItem);
                    poco.RtkRadio.ExternalRadio.parity = GetParityType(Resources, SelectedParityItem);
                    poco.RtkRadio.ExternalRadio.stopbits = GetStopBitsType(Resources, SelectedStopBitsItem);
                }

                // The result intent is built for param.typeActivity and carries the new settings
                // under NavBackKey.
                Intent intent = new Intent(this, param.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                SetResult(Result.Ok, intent);
                Close();
            }
            catch (Exception ex)
            {
                Log.Logger<RtkRadioActivity>(this).Error(ex.ToString());
            }
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// The list properties just expose their backing fields. The item methods in this class
        /// work on the lists obtained through these getters.
        /// </summary>
        public List<string> LinkTypeItems
        {
            get => linkTypeItems;
            set => linkTypeItems = value;
        }

        /// <summary>
        /// Selects the link type text in its spinner. When the selection is accepted, it shows the
        /// internal layout and config button for an internal radio, or only the external layout for
        /// an external radio; any other text leaves visibility unchanged. It then resets the
        /// channel to the first list item, so a saved channel must be set after this.
        /// </summary>
        public string SelectedLinkTypeItem
        {
            get => selectedLinkTypeItem;
            set
            {
                if (SetSpinnerSelection(linkType, LinkTypeItems.GetConstIndex(value)))
                {
                    selectedLinkTypeItem = value;

                    if (selectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_internalradio))
                    {
                        internalRadioLayout.Visibility = ViewStates.Visible;
                        internalRadioConfig.Visibility = ViewStates.Visible;
                        externalRadioLayout.Visibility = ViewStates.Gone;
                    }
                    else if (selectedLinkTypeItem == Resources.GetString(Resource.String.txt_const_linktype_externalradio))
                    {
                        internalRadioLayout.Visibility = ViewStates.Gone;
                        internalRadioConfig.Visibility = ViewStates.Gone;
                        externalRadioLayout.Visibility = ViewStates.Visible;
                    }

                    if (RadioFrequencyItems.Count > 0) {
                        SelectedRadioFrequencyItem = RadioFrequencyItems[0];
                    }
                }
            }
        }

        public List<RadioChannel> RadioFrequencyItems
        {
            get => radioFrequencyItems;
            set => radioFrequencyItems = value;
        }

        /// <summary>
        /// Finds the first item whose Frequency equals value.Frequency. For example, with channels
        /// at frequencies A, B and C, a value whose Frequency equals B's selects index 1. If
        /// nothing matches, index ends at Count and neither the spinner nor the field changes.
        /// value must not be null because its Frequency is read.
        /// </summary>
        public RadioChannel SelectedRadioFrequencyItem
        {
            get => selectedRadioFrequencyItem;
            set
            {
                int index = 0;
                for (index = 0; index < RadioFrequencyItems.Count; index++)
                {
                    if (value.Frequency.Equals(RadioFrequencyItems[index].Frequency))
                    {
                        break;
                    }
                }

                if (index < RadioFrequencyItems.Count)
                {
                    if (SetSpinnerSelection(radioFrequency, index))
                    {
                        selectedRadioFrequencyItem = value;
                    }
                }
            }
        }
        
        public List<string> InternalRadioBroadcastFormatItems
        {
            get => internalRadioBroadcastFormatItems;
            set => internalRadioBroadcastFormatItems = value;
        }

        /// <summary>
        /// Like the other string setters, the field changes only when SetSpinnerSelection accepts
        /// the index that GetConstIndex returns for value.
        /// </summary>
        public string SelectedInternalRadioBroadcastFormatItem
        {
            get => selectedInternalRadioBroadcastFormatItem;
            set
            {
                if (SetSpinnerSelection(internalRadioBroadcastFormat, InternalRadioBroadcastFormatItems.GetConstIndex(value)))
                {
                    selectedInternalRadioBroadcastFormatItem = value;
                }
            }
        }

        public List<string> ExternalRadioBroadcastFormatItems
        {
            get => externalRadioBroadcastFormatItems;
            set => externalRadioBroadcastFormatItems = value;
        }

        /// <summary>
        /// The field changes only when SetSpinnerSelection accepts the index that GetConstIndex
        /// finds in the external format list.
        /// </summary>
        public string SelectedExternalRadioBroadcastFormatItem
        {
            get => selectedExternalRadioBroadcastFormatItem;
            set
            {
                if (SetSpinnerSelection(externalRadioBroadcastFormat, ExternalRadioBroadcastFormatItems.GetConstIndex(value)))
                {
                    selectedExternalRadioBroadcastFormatItem = value;
                }
            }
        }

        public List<string> PortItems
        {
            get => portItems;
            set => portItems = value;
        }

        /// <summary>
        /// The port list is filled by UpdatePortConfig, so setting a port before that step has no
        /// entry to match.
        /// </summary>
        public string SelectedPortItem
        {
            get => selectedPortItem;
            set
            {
                if (SetSpinnerSelection(port, PortItems.GetConstIndex(value)))
                {
                    selectedPortItem = value;
                }
            }
        }

        public List<string> RateItems
        {
            get => rateItems;
            set => rateItems = value;
        }

        /// <summary>
        /// The value is the rate as plain number text, such as "38400", matched by GetConstIndex
        /// against the resource strings added in InitFields.
        /// </summary>
        public string SelectedRateItem
        {
            get => selectedRateItem;
            set
            {
                if (SetSpinnerSelection(rate, RateItems.GetConstIndex(value)))
                {
                    selectedRateItem = value;
                }
            }
        }

        public List<string> BitItems
        {
            get => rtkRadioExtBitItems;
            set => rtkRadioExtBitItems = value;
        }

        /// <summary>
        /// The value is the data bit count as text, such as "8", which ok_Click later parses and
        /// casts to CharSize.
        /// </summary>
        public string SelectedBitItem
        {
            get => selectedBitItem;
            set
            {
                if (SetSpinnerSelection(bits, BitItems.GetConstIndex(value)))
                {
                    selectedBitItem = value;
                }
            }
        }

        public List<string> ParityItems
        {
            get => rtkRadioExtParityItems;
            set => rtkRadioExtParityItems = value;
        }

        /// <summary>
        /// The value is parity display text produced by GetParityString, matched against the five
        /// resource strings added in InitFields.
        /// </summary>
        public string SelectedParityItem
        {
            get => selectedParityItem;
            set
            {
                if (SetSpinnerSelection(parity, ParityItems.GetConstIndex(value)))
                {
                    selectedParityItem = value;
                }
            }
        }

        public List<string> StopBitsItems
        {
            get => rtkRadioExtStopBitsItems;
            set => rtkRadioExtStopBitsItems = value;
        }

        /// <summary>
        /// The value is stop bits display text produced by GetStopBitsString, matched against the
        /// three resource strings added in InitFields.
        /// </summary>
        public string SelectedStopBitsItem
        {
            get => selectedStopBitsItem;
            set
            {
                if (SetSpinnerSelection(stopbits, StopBitsItems.GetConstIndex(value)))
                {
                    selectedStopBitsItem = value;
                }
            }
        }

        #endregion
    }
}
