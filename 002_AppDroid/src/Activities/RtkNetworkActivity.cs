/*
 * Lets the user set up the network link that carries RTK correction data for a receiver acting as
 * base or rover. The caller passes an RtkRtxParam as JSON in the launching intent. The screen
 * fills four spinners from it and from the connected receiver's GNSS capability: link type,
 * protocol (NTRIP or TCP), mount point and broadcast format. Each Selected* property setter moves
 * its spinner, stores the value and shows or hides the matching input rows; choosing a protocol
 * also rebuilds the broadcast format list. Refresh asks the receiver for the caster's mount
 * points. OK checks the inputs, builds a new RtkRtxPoco and returns it as JSON in the activity
 * result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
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
using System.Threading.Tasks;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Core;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only, and the listed configuration changes are handled without recreating the
    /// activity, so the filled spinners and typed fields are kept when any of them happens.
    /// </summary>
    [Activity(Label = "NetworkSingleBaseActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
                                                                                               ConfigChanges.Orientation |
                                                                                               ConfigChanges.ScreenSize |
                                                                                               ConfigChanges.KeyboardHidden |
                                                                                               ConfigChanges.Locale |
                                                                                               ConfigChanges.LayoutDirection)]
    public class RtkNetworkActivity : AtomBaseActivity
    {
        // collection support
        private List<string> linkTypeItems = new List<string>();
        /// <summary>
        /// Protocols offered to the user. InitFields fills this list: NTRIP then TCP for a rover,
        /// TCP alone for a base.
        /// </summary>
        private List<RtkNetworkProtocolType> protocalTypeItems = new List<RtkNetworkProtocolType>();
        /// <summary>
        /// Mount point names shown in the mount point spinner. They come from a saved poco or from
        /// a refresh.
        /// </summary>
        private List<string> mountPointItems = new List<string>();
        /// <summary>
        /// Correction data formats for the current protocol and role. SelectedProtocolTypeItem
        /// rebuilds this list whenever the protocol changes.
        /// </summary>
        private List<string> broadcastFormatItems = new List<string>();
       
        // View
        private Spinner linkType;
        /// <summary>
        /// Row group for APN, PIN and GPRS credentials. It is visible only while the internal
        /// internet link type is selected.
        /// </summary>
        private TableLayout internalInternetLayout;
        private EditText apn;
        private EditText pin;
        private EditText gprsUser;
        private EditText gprsPassword;

        private Spinner protocolType;
        /// <summary>
        /// Row group for the caster address, port and optional credentials.
        /// </summary>
        private TableLayout ipPortUserPasswordLayout;
        private EditText ip;
        /// <summary>
        /// Port entry, read through RangeText and forced to numeric input in FindViews.
        /// </summary>
        private RangeEditText port;
        private EditText user;
        private EditText password;

        /// <summary>
        /// Mount point rows. They are shown only for the NTRIP protocol.
        /// </summary>
        private TableLayout mountPointLayout;
        private Spinner mountPoint;
        private Spinner broadcastFormat;
        private ImageButton refresh;
        private Button ok;

        private ArrayAdapter<string> linkTypeAdapter;
        private ArrayAdapter<RtkNetworkProtocolType> protocolTypeAdapter;
        private ArrayAdapter<string> mountPointAdapter;
        private ArrayAdapter<string> broadcastFormatAdapter;

        /// <summary>
        /// Busy dialog shown while mount points are being fetched. Cancelling it stops RTK on the
        /// receiver.
        /// </summary>
        private ProgressDialogView progress;

        // Local
        private RtkRtxPoco poco;
        /// <summary>
        /// Backing fields for the Selected* properties. Each is written only after its spinner
        /// accepted the new position.
        /// </summary>
        string selectedLinkTypeItem;
        RtkNetworkProtocolType selectedProtocolTypeItem;
        string selectedMountPointItem;
        string selectedBroadcastFormatItem;
        /// <summary>
        /// Navigation parameter. It gives the base or rover role, the saved settings and the
        /// activity type used for the result intent.
        /// </summary>
        private RtkRtxParam param;

        /// <summary>
        /// Receiver capability read in InitConfig. If it stays null, choosing a protocol does not
        /// fill the broadcast formats.
        /// </summary>
        GnssInstrumentCapability gnssCapability;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_rtk_network);
        }

        protected override void Initialize()
        {    
            // The launching intent must carry an RtkRtxParam as JSON under NavToKey. param and
            // poco are assigned before base.Initialize, so they are already set if that call
            // reaches FindViews, InitFields or InitConfig, all of which read param.
            param = JsonConvert.DeserializeObject<RtkRtxParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            poco = param.rtkRtxPoco;

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (this.ActionBar != null)
            {
                // The title is the localized network heading, with the active job passed as the
                // second argument to SetTitle.
                this.ActionBar.SetTitle(this.Resources.GetString(Resource.String.BaseNetwork),
                                        PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (linkType != null)
            {
                // Unhooks the link type handler. It is guarded because the spinner is only
                // assigned in FindViews.
                linkType.ItemSelected -= linkType_ItemSelected;
            }
        }

        protected override void DestroyObjects()
        {
            linkTypeAdapter.DisposeAdapter();
            protocolTypeAdapter.DisposeAdapter();
            mountPointAdapter.DisposeAdapter();
            broadcastFormatAdapter.DisposeAdapter();

            if (progress != null)
            {
                // Dismisses the busy dialog if it exists, so the activity does not end while the
                // dialog is still showing.
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            linkType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.linkType);
            // Each spinner gets an ArrayAdapter over its backing list. Later changes go through
            // CollectionViewClear and CollectionViewAdd on the same list and adapter, so the
            // adapter must be created here before any of those calls.
            linkTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.rows_spinner, LinkTypeItems);
            linkTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown);
            linkType.Adapter = linkTypeAdapter;

            protocolType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.protocolType);
            protocolTypeAdapter = new ArrayAdapter<RtkNetworkProtocolType>(this, Resource.Layout.rows_spinner, ProtocolTypeItems);
            protocolTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown);
            protocolType.Adapter = protocolTypeAdapter;

            internalInternetLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.internalInternetLayout);
            apn = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.apn);
            pin = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.pin);
            // Only the APN is checked as required in ok_Click. PIN, GPRS user and GPRS password
            // get the optional hint.
            pin.Hint = this.Resources.GetString(Resource.String.ophional);
            gprsUser = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.gprsUser);
            gprsUser.Hint = this.Resources.GetString(Resource.String.ophional);
            gprsPassword = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.gprsPassword);
            gprsPassword.Hint = this.Resources.GetString(Resource.String.ophional);

            ipPortUserPasswordLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.ipPortUserPasswordLayout);
            ip = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.ip);
            port = BaseViewMethods.FindViewById<RangeEditText>(viewList, this, Resource.Id.editTextPort);
            // ClassNumber keeps the keyboard to digits. refresh_Click and ok_Click still parse the
            // text with IntParse.
            port.InputType = InputTypes.ClassNumber;
            user = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.user);
            user.Hint = this.Resources.GetString(Resource.String.ophional);
            password = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.password);
            password.Hint = this.Resources.GetString(Resource.String.ophional);

            mountPointLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.mountPointLayout);
            mountPoint = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.mountPoint);
            mountPointAdapter = new ArrayAdapter<string>(this, Resource.Layout.rows_spinner, MountPointItems);
            mountPointAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown);
            mountPoint.Adapter = mountPointAdapter;

            broadcastFormat = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.broadcastFormat);
            broadcastFormatAdapter = new ArrayAdapter<string>(this, Resource.Layout.rows_spinner, BroadcastFormatItems);
            broadcastFormatAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown);
            broadcastFormat.Adapter = broadcastFormatAdapter;

            // For a rover on the MiniR or R8 series, the whole row holding the broadcast format
            // spinner is hidden, not just the spinner. The list is still filled and its first
            // entry still goes into the result.
            if (param.baseRover == BaseRover.Rover)
            {
                if (PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.MiniR ||
                    PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.R8)
                {
                    ((View)broadcastFormat.Parent).Visibility = ViewStates.Gone;
                }
            }

            refresh = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.btRefreshNetwork);
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.singleBaseOk);
        }

        protected override void InitFields()
        {
            // Cancelling the dialog calls StopRTK. This ends a mount point search that the user no
            // longer wants to wait for.
            progress = new ProgressDialogView(this, Resource.String.searching, true, true,
                (o, e) =>
                {
                    PlateauService.receiverService.StopRTK();
                });

            // The protocol list is rebuilt on each call. NTRIP is offered only to a rover, so a
            // base can only use TCP.
            ProtocolTypeItems.CollectionViewClear(protocolTypeAdapter);

            if (param.baseRover == BaseRover.Rover)
                ProtocolTypeItems.CollectionViewAdd(protocolTypeAdapter, RtkNetworkProtocolType.NTRIP);

            ProtocolTypeItems.CollectionViewAdd(protocolTypeAdapter, RtkNetworkProtocolType.TCP);

        }

        protected override void InitConfig()
        {
            try
            {
                // Link types are rebuilt from the receiver's capability. A link type string is
                // kept only if the receiver reports a suitable correction source for it. For a
                // rover that is any of CmrNtrip, RtcmNtrip or RtxNtrip; for a base it is
                // DirectIPBase.
                LinkTypeItems.CollectionViewClear(linkTypeAdapter);

                gnssCapability = PlateauService.receiverService.GetGnssInstrumentCapability();
                if (gnssCapability != null)
                {
                    foreach (var item in gnssCapability.SupportedLinkTypes)
                    {
                        if (param.baseRover == BaseRover.Rover)
                        {
                            List<string> theTypes = PlateauService.receiverService.GetSupportedCorrectionDataSourceType(item);
                            // The supported sources come back as strings, so each enum value is
                            // compared through ToString.
                            if (theTypes.Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.CmrNtrip.ToString()) ||
                                theTypes.Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.RtcmNtrip.ToString()) ||
                                theTypes.Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.RtxNtrip.ToString()))
                            {
                                // Each capability entry is parsed into LinkParameterType by name
                                // and then turned into its localized display text. From here on
                                // the link type is identified by that text, and
                                // GetLinkParameterType turns it back on the way out.
                                LinkTypeItems.CollectionViewAdd(linkTypeAdapter,
                                    AtomTypeParseMethods.GetLinkTypeString(Resources, (Brimeto.Ems.Definition.LinkParameterType)Enum.Parse(typeof(Brimeto.Ems.Definition.LinkParameterType), item)));
                            }
                        }
                        else if (param.baseRover == BaseRover.Base)
                        {
                            if (PlateauService.receiverService.GetSupportedCorrectionDataSourceType(item).Contains(Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.DirectIPBase.ToString()))
                            {
                                LinkTypeItems.CollectionViewAdd(linkTypeAdapter,
                                    AtomTypeParseMethods.GetLinkTypeString(Resources, (Brimeto.Ems.Definition.LinkParameterType)Enum.Parse(typeof(Brimeto.Ems.Definition.LinkParameterType), item)));
                            }
                        }
                    }
                }

                // The first link type is chosen by default. LoadRtkNetworkPoco, called next,
                // replaces it and the other defaults when there are saved settings.
                if (LinkTypeItems.Count > 0)
                {
                    SelectedLinkTypeItem = LinkTypeItems[0];
                }

                LoadRtkNetworkPoco();
            }
            catch (Exception ex)
            {
                // Any failure while reading capabilities is logged, and the screen stays with
                // whatever lists were filled so far.
                Logger.Log(this).Error(ex.ToString());
            }
        }

        private void LoadRtkNetworkPoco()
        {
            // Saved settings are restored only when both the poco and its RtkNetwork part exist.
            // Otherwise the defaults from InitConfig stay.
            if (poco != null && poco.RtkNetwork != null)
            {
                // The link type is set first, because the APN block below compares against the
                // selection it leaves.
                SelectedLinkTypeItem = AtomTypeParseMethods.GetLinkTypeString(Resources, param.rtkRtxPoco.LinkParameterType);
                ip.Text = poco.RtkNetwork.Ip;
                // Invariant culture, so the port is written without locale digit grouping.
                port.RangeText = poco.RtkNetwork.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
                user.Text = poco.RtkNetwork.UserName;
                password.Text = poco.RtkNetwork.Password;

                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.internalInternet))
                {
                    apn.Text = poco.RtkNetwork.Apn;
                    pin.Text = poco.RtkNetwork.Pin;
                    gprsUser.Text = poco.RtkNetwork.GprsUser;
                    gprsPassword.Text = poco.RtkNetwork.GprsPassword;
                }

                // Only RtcmNtrip maps back to NTRIP; every other stored source, such as Tcp or
                // DirectIPBase, shows TCP. Setting the protocol also refills the broadcast formats
                // and selects the first one. The saved format is applied after that so it wins.
                SelectedProtocolTypeItem = param.rtkRtxPoco.CorrectionDataSourceType == Brimeto.Ems.Definition.CorrectionDataSourceType.RtcmNtrip ? RtkNetworkProtocolType.NTRIP : RtkNetworkProtocolType.TCP;

                if (SelectedProtocolTypeItem == RtkNetworkProtocolType.NTRIP)
                {
                    MountPointItems.CollectionViewClear(mountPointAdapter);
                    // For NTRIP the saved mount point list is put back in full, and then the saved
                    // choice is selected within it.
                    MountPointItems.CollectionViewAddRange(mountPointAdapter, poco.RtkNetwork.MountPoint);
                    SelectedMountPointItem = poco.RtkNetwork.SelectedMountPoint;
                }

                // A null saved format leaves the first entry that the protocol setter chose.
                if (poco.RtkNetwork.BroadcastFormat != null)
                {
                    SelectedBroadcastFormatItem = poco.RtkNetwork.BroadcastFormat;
                }
            }
        }

        protected override void InitViews()
        {
            // Handlers are attached after the lists and saved values are in place.
            linkType.ItemSelected += linkType_ItemSelected;
            protocolType.ItemSelected += protocolType_ItemSelected;
            mountPoint.ItemSelected += mountPoint_ItemSelected;
            broadcastFormat.ItemSelected += broadcastFormat_ItemSelected;

            refresh.Click += refresh_Click;
            ok.Click += ok_Click;
        }

        // events
        void linkType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The selection is stored only when the spinner's Tag differs from the chosen
                // position. Positions that already match the Tag do not run the property setter
                // again.
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    // The position indexes the backing list, which the adapter shows in the same
                    // order.
                    SelectedLinkTypeItem = LinkTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        void protocolType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    // Going through the property, not the field, also toggles the mount point rows
                    // and rebuilds the broadcast formats.
                    SelectedProtocolTypeItem = ProtocolTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        void mountPoint_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    SelectedMountPointItem = MountPointItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        void broadcastFormat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    SelectedBroadcastFormatItem = BroadcastFormatItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        void refresh_Click(object sender, EventArgs e)
        {
            try
            {
                // The instrument internet link must pass ValidateNetwork before any other check.
                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.instrumentInternet))
                {
                    if (!AtomValidateMethods.ValidateNetwork(this))
                    {
                        return;
                    }
                }

                // Address and port must both be present before the caster can be queried.
                if (string.IsNullOrWhiteSpace(ip.Text) || string.IsNullOrWhiteSpace(port.RangeText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msgNTRIP_Ip_Port);
                    return;
                }

                // The port must be in 1..65535. For example, "8080" passes, while "0" or "65536"
                // (greater than ushort.MaxValue) shows the port message.
                var portValue = ValueParseMethods.IntParse(port.RangeText.Trim());

                if (portValue <= 0 || portValue > ushort.MaxValue)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msgPortShould);
                    return;
                }

                // No query is sent until the instrument service reports ready.
                if (!PlateauService.instrumentService.IsReady)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msgBeforeConnectTheInstrument);
                    return;
                }

                // Mount points are requested using the link type, the current broadcast format,
                // the address and port, and the GPRS settings. The APN and GPRS fields are sent
                // even when they are hidden.
                PlateauService.receiverService.GetRTKNetMountPoints(
                    AtomTypeParseMethods.GetLinkParameterType(Resources, SelectedLinkTypeItem),
                    SelectedBroadcastFormatItem,
                    ip.Text.Trim(),
                    ValueParseMethods.IntParse(port.RangeText.Trim()), apn.Text, pin.Text, gprsUser.Text,
                    gprsPassword.Text).ContinueWith(t =>
                {
                    // The continuation runs on the UI synchronization context, so it can touch the
                    // dialog and adapters. The dialog is dismissed whatever the outcome.
                    progress.Dismiss();

                    // Only a successful task updates the list. A faulted or cancelled request
                    // leaves the previous mount points as they were.
                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        List<string> mountPointStrings = null;
                        if (t.Result != null)
                        {
                            mountPointStrings = t.Result.ToList();
                        }

                        try
                        {
                            // The old mount points are replaced by the new ones, and the first one
                            // is selected if any came back.
                            MountPointItems.CollectionViewClear(mountPointAdapter);
                            MountPointItems.CollectionViewAddRange(mountPointAdapter, mountPointStrings);
                            if (MountPointItems.Count > 0)
                            {
                                SelectedMountPointItem = MountPointItems[0];
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(this).ErrorException("refreshMountPoint_Click", ex);
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is shown after the request starts. The continuation dismisses it
                // later.
                progress.Show();
            }
            catch (Exception ex)
            {
                // If setting up the request throws, a dialog that is already showing is closed
                // before the error is logged.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }

                Logger.Log(this).Error(ex.ToString());
            }
        }

        void ok_Click(object sender, EventArgs e)
        {
            try
            {
                // The same message covers three cases: a missing address or port, no link type
                // available, an NTRIP setup with no mount points, and an internal internet link
                // without an APN.
                if (string.IsNullOrWhiteSpace(ip.Text) || string.IsNullOrWhiteSpace(port.RangeText) || linkType.Adapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.NetworkTypeAndIPPort);
                    return;
                }

                if (SelectedProtocolTypeItem == RtkNetworkProtocolType.NTRIP && mountPoint.Adapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.NetworkTypeAndIPPort);
                    return;
                }

                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.internalInternet) && string.IsNullOrWhiteSpace(apn.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.NetworkTypeAndIPPort);
                    return;
                }

                // A fresh poco is built from the screen, so any value the form does not show is
                // not carried over from the one passed in.
                poco = new RtkRtxPoco();
                poco.LinkParameterType = AtomTypeParseMethods.GetLinkParameterType(Resources, SelectedLinkTypeItem);

                // NTRIP always becomes RtcmNtrip. TCP becomes Tcp for a rover and DirectIPBase for
                // a base.
                poco.CorrectionDataSourceType = ((SelectedProtocolTypeItem == RtkNetworkProtocolType.NTRIP) ? Brimeto.Ems.Definition.CorrectionDataSourceType.RtcmNtrip :
                    ((param.baseRover == BaseRover.Rover) ? Brimeto.Ems.Definition.CorrectionDataSourceType.Tcp : Brimeto.Ems.Definition.CorrectionDataSourceType.DirectIPBase));

                poco.RtkNetwork = new RtkNetworkPoco();
                poco.RtkNetwork.Ip = ip.Text.Trim();
                poco.RtkNetwork.Port = ValueParseMethods.IntParse(port.RangeText.Trim());
                poco.RtkNetwork.UserName = user.Text.Trim();
                poco.RtkNetwork.Password = password.Text.Trim();
                poco.RtkNetwork.BroadcastFormat = SelectedBroadcastFormatItem;

                // APN, PIN and GPRS credentials are stored only for the internal internet link and
                // are left unset otherwise.
                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.internalInternet))
                {
                    poco.RtkNetwork.Apn = apn.Text.Trim();
                    poco.RtkNetwork.Pin = pin.Text.Trim();
                    poco.RtkNetwork.GprsUser = gprsUser.Text.Trim();
                    poco.RtkNetwork.GprsPassword = gprsPassword.Text.Trim();
                }
                // For NTRIP the whole mount point list is stored along with the choice, so
                // LoadRtkNetworkPoco can rebuild the spinner next time.
                if (SelectedProtocolTypeItem == RtkNetworkProtocolType.NTRIP)
                {
                    poco.RtkNetwork.MountPoint = MountPointItems;
                    poco.RtkNetwork.SelectedMountPoint = SelectedMountPointItem;
                }

                // The result goes back as JSON under NavBackKey. The caller reads it after
                // SetResult(Ok), and then the screen closes.
                Intent data = new Intent(this, param.typeActivity);
                data.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                SetResult(Result.Ok, data);
                Close();
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        public List<string> LinkTypeItems
        {
            get { return linkTypeItems; }
            set
            {
                linkTypeItems = value;
            }
        }

        /// <summary>
        /// The link type is identified by its localized display text.
        /// </summary>
        public string SelectedLinkTypeItem
        {
            get { return selectedLinkTypeItem; }

            set
            {
                // The value is stored only if the spinner accepts the index that GetConstIndex
                // finds for it. A value the spinner rejects leaves both the spinner and the field
                // as they were.
                if (linkType.SetSpinnerSelection(LinkTypeItems.GetConstIndex(value)))
                {
                    selectedLinkTypeItem = value;

                    // Internal internet shows the APN and GPRS rows and instrument internet hides
                    // them. Any other text leaves their visibility unchanged.
                    if (selectedLinkTypeItem == Resources.GetString(Resource.String.internalInternet))
                    {
                        internalInternetLayout.Visibility = ViewStates.Visible;
                    }
                    else if (selectedLinkTypeItem == Resources.GetString(Resource.String.instrumentInternet))
                    {
                        internalInternetLayout.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        public List<RtkNetworkProtocolType> ProtocolTypeItems
        {
            get { return protocalTypeItems; }
            set
            {
                protocalTypeItems = value;
            }
        }

        public RtkNetworkProtocolType SelectedProtocolTypeItem
        {
            get { return selectedProtocolTypeItem; }

            // Besides moving the spinner, this setter drives the dependent views. It shows the
            // mount point rows for NTRIP and hides them for TCP, and it reloads the broadcast
            // formats that suit the protocol and role.
            set
            {
                if (protocolType.SetSpinnerSelection(ProtocolTypeItems.GetConstIndex(value)))
                {
                    selectedProtocolTypeItem = value;

                    // Without capability data the protocol is still recorded, but the rows and
                    // format list are left as they are.
                    if (gnssCapability == null)
                    { return; }

                    if (selectedProtocolTypeItem == RtkNetworkProtocolType.NTRIP)
                    {
                        mountPointLayout.Visibility = ViewStates.Visible;
                        BroadcastFormatItems.CollectionViewClear(broadcastFormatAdapter);
                        BroadcastFormatItems.CollectionViewAddRange(broadcastFormatAdapter, gnssCapability.SupportedNtripRoverDataFormats.ToList());
                    }
                    else if (selectedProtocolTypeItem == RtkNetworkProtocolType.TCP)
                    {
                        mountPointLayout.Visibility = ViewStates.Gone;
                        BroadcastFormatItems.CollectionViewClear(broadcastFormatAdapter);

                        if (param.baseRover == BaseRover.Rover)
                        {
                            BroadcastFormatItems.CollectionViewAddRange(broadcastFormatAdapter, gnssCapability.SupportedDirectIPRoverDataFormats.ToList());
                        }
                        else if (param.baseRover == BaseRover.Base)
                        {
                            // A MiniR base leaves out RTCM21, RTCM22 and RTCM23 from the DirectIP
                            // base formats. Other series get the full list.
                            BroadcastFormatItems.CollectionViewAddRange(broadcastFormatAdapter,
                                PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.MiniR ?
                                gnssCapability.SupportedDirectIPBaseDataFormats
                                .Where(t => t != CorrectionDataFormatString.RTCM21
                                && t != CorrectionDataFormatString.RTCM22
                                && t != CorrectionDataFormatString.RTCM23).ToList() :
                                gnssCapability.SupportedDirectIPBaseDataFormats.ToList());
                        }
                    }

                    // After each rebuild the first format is selected. An empty list leaves the
                    // previous selection field unchanged.
                    if (BroadcastFormatItems.Count > 0)
                    {
                        SelectedBroadcastFormatItem = BroadcastFormatItems[0];
                    }
                }
            }
        }

        public List<string> MountPointItems
        {
            get { return mountPointItems; }
            set
            {
                mountPointItems = value;
            }
        }

        public string SelectedMountPointItem
        {
            get { return selectedMountPointItem; }

            set
            {
                // The mount point is stored only if the spinner accepts its index, so a saved name
                // missing from the list is not recorded.
                if (mountPoint.SetSpinnerSelection(MountPointItems.GetConstIndex(value)))
                {
                    selectedMountPointItem = value;
                }
            }
        }

        public List<string> BroadcastFormatItems
        {
            get { return broadcastFormatItems; }
            set
            {
                broadcastFormatItems = value;
            }
        }

        public string SelectedBroadcastFormatItem
        {
            get { return selectedBroadcastFormatItem; }

            set
            {
                // The same rule as the other setters: the field changes only when the spinner
                // accepts the position of the value.
                if (broadcastFormat.SetSpinnerSelection(BroadcastFormatItems.GetConstIndex(value)))
                {
                    selectedBroadcastFormatItem = value;
                }
            }
        }
    }
}
