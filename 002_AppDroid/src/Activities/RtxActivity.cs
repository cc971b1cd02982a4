/*
 * Screen for choosing how RTX corrections reach the receiver. It reads an RtkRtxParam from the
 * launching intent. It lists only the receiver link types that can carry RTX or StarfireItu
 * corrections, and restores any earlier choice held in the incoming poco. On OK it checks the
 * inputs, builds a new RtkRtxPoco and hands it back to the caller as JSON through SetResult. The
 * SelectedLinkTypeItem setter drives most of the screen: it moves the spinner, shows or hides the
 * stream row and the internet fields, and reloads the stream list. InitConfig and the setters use
 * the views and adapters created in FindViews, so FindViews must already have run.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace App.Droid.Activities
{
    /// <summary>
    /// Listing these configuration changes tells Android not to recreate the activity on rotation,
    /// keyboard, screen size, locale or layout direction changes, so entered values and selections
    /// survive them.
    /// </summary>
    [Activity(Label = "RtxActivity", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/ic_action_atom", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class RtxActivity : AtomBaseActivity
    {
        #region MEMBER

        private Spinner linkType;
        private TableRow streamLayout;
        private Spinner stream;
        private TableLayout internalInternetLayout;
        /// <summary>
        /// These fields are shown only for the external internet link type. Ok_Click requires only
        /// apn; the other three are marked optional through their hints.
        /// </summary>
        private EditText apn, pin, gprsUser, gprsPassword;
        private Button ok;

        private ArrayAdapter<string> linkTypeAdapter, streamAdapter;

        /// <summary>
        /// Backing list for linkTypeAdapter. The BaseCollectionMethods helpers take both the list
        /// and its adapter, so they change together.
        /// </summary>
        private List<string> linkTypeItems = new List<string>();
        private List<string> streamItems = new List<string>();

        private RtkRtxPoco poco;
        /// <summary>
        /// Besides the incoming poco, param supplies typeActivity, which the result intent in
        /// Ok_Click targets.
        /// </summary>
        private RtkRtxParam param;

        private ProgressDialogView progressCancel;

        /// <summary>
        /// Backing fields are updated only when the matching spinner selection succeeds, so they
        /// stay in step with what the spinners show.
        /// </summary>
        private string selectedLinkTypeItem, selectedStreamItem;

        #endregion

        #region VIEW

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.layout_rtx);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.actionbar_RTX), PlateauService.jobService.ActiveJob);
            }
        }

        #endregion

        #region METHOD

        protected override void Initialize()
        {
            // The NavToKey extra must hold the JSON of an RtkRtxParam. If it deserializes to null,
            // the next line throws before base.Initialize is reached.
            param = JsonConvert.DeserializeObject<RtkRtxParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            poco = param.rtkRtxPoco;

            base.Initialize();
        }

        #region FindViews

        /// <summary>
        /// Each handler is removed only if its view was found, so teardown still works when setup
        /// stopped early.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (linkType != null)
            {
                linkType.ItemSelected -= LinkType_ItemSelected;
            }

            if (stream != null)
            {
                stream.ItemSelected -= Stream_ItemSelected;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(linkTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(streamAdapter);

            if (progressCancel != null)
            {
                progressCancel.Dismiss();
            }
        }

        protected override void FindViews()
        {
            linkType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.rtx_type_value);
            // The adapter is built over LinkTypeItems, which InitConfig fills later.
            linkTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.layout_spinner_item, LinkTypeItems);
            linkTypeAdapter.SetDropDownViewResource(Resource.Layout.layout_spinner_dropdown_item);
            linkType.Adapter = linkTypeAdapter;

            streamLayout = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.rtx_stream_layout);
            stream = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.rtx_stream_value);
            // StreamItems starts empty and is filled by the SelectedLinkTypeItem setter once a
            // streaming link type is chosen.
            streamAdapter = new ArrayAdapter<string>(this, Resource.Layout.layout_spinner_item, StreamItems);
            streamAdapter.SetDropDownViewResource(Resource.Layout.layout_spinner_dropdown_item);
            stream.Adapter = streamAdapter;

            internalInternetLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.rtx_internal_internet_layout);
            apn = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.rtx_internal_internet_apn);
            pin = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.rtx_internal_internet_pin);
            pin.Hint = Resources.GetString(Resource.String.optional);
            gprsUser = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.rtx_internal_internet_gprs_user);
            gprsUser.Hint = Resources.GetString(Resource.String.optional);
            gprsPassword = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.rtx_internal_internet_gprs_password);
            gprsPassword.Hint = Resources.GetString(Resource.String.optional);

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_ok);
        }

        protected override void InitFields()
        {
            progressCancel = new ProgressDialogView(this, Resource.String.Info_check_receiver, true, false);
        }

        protected override void InitConfig()
        {
            // The list is cleared before it is refilled, so running InitConfig again does not
            // duplicate entries.
            BaseCollectionMethods.CollectionViewClear(LinkTypeItems, linkTypeAdapter);

            var receiver = PlateauService.receiverService.GetGnssInstrumentCapability();
            if (receiver != null)
            {
                // This local linkType is a link type name string and hides the spinner field of
                // the same name inside the loop.
                foreach (var linkType in receiver.SupportedLinkTypes)
                {
                    var sourceTypes = PlateauService.receiverService.GetSupportedCorrectionDataSourceType(linkType);
                    // A link type is skipped unless its supported correction source names include
                    // RTX or StarfireItu. For example, a link type whose sources list only RTK is
                    // not offered.
                    if (!sourceTypes.Contains(CorrectionDataSourceType.RTX.ToString()) && !sourceTypes.Contains(CorrectionDataSourceType.StarfireItu.ToString()))
                    {
                        continue;
                    }

                    // Enum.Parse requires the string to name a LinkParameterType member, otherwise
                    // it throws ArgumentException. InitConfig has no catch, so that exception is
                    // not handled here. The enum value is then turned into the localized display
                    // string that the spinner shows.
                    BaseCollectionMethods.CollectionViewAdd(LinkTypeItems, linkTypeAdapter, AtomTypeParseMethods.GetLinkTypeString(Resources, (Brimeto.Ems.Definition.LinkParameterType)Enum.Parse(typeof(Brimeto.Ems.Definition.LinkParameterType), linkType)));
                }
            }

            // The list is empty when the receiver reports no capability or no link type qualifies.
            // The user is then told the feature is unsupported, and no selection or restore
            // happens.
            if (LinkTypeItems.Count == 0)
            {
                BasePopupMethods.AlertOK(this, Resource.String.dialog_message_unsupported_feature);
            }
            else
            {
                if (LinkTypeItems.Count > 0)
                {
                    // Defaulting to the first entry runs the setter, which lays out the dependent
                    // views before LoadRtxPoco may override the choice.
                    SelectedLinkTypeItem = LinkTypeItems[0];
                }

                LoadRtxPoco();
            }
        }

        /// <summary>
        /// Restores a previous configuration only when the incoming poco carries RtxPoco data. The
        /// setters ignore a value they cannot select, so a stored link type or stream no longer
        /// offered leaves the defaults in place.
        /// </summary>
        private void LoadRtxPoco()
        {
            try
            {
                if (poco != null && poco.RtxPoco != null)
                {
                    SelectedLinkTypeItem= AtomTypeParseMethods.GetLinkTypeString(Resources, poco.LinkParameterType);

                    if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet) || SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_shortrange_network))
                    {
                        // The stream is restored after the link type. Setting the link type
                        // reloads the stream list and picks a default stream, so restoring the
                        // stream first would be overwritten.
                        SelectedStreamItem = poco.RtxPoco.Stream;

                        if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet))
                        {
                            apn.Text = poco.RtxPoco.Apn;
                            pin.Text = poco.RtxPoco.Pin;
                            gprsUser.Text = poco.RtxPoco.User;
                            gprsPassword.Text = poco.RtxPoco.Password;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure while restoring is logged, and whatever had already been applied
                // stays on screen.
                this.Logger().Error(exception.ToString());
            }
        }

        #endregion

        protected override void InitViews()
        {
            // Handlers are attached only after InitConfig's initial selections are made.
            linkType.ItemSelected += LinkType_ItemSelected;
            stream.ItemSelected += Stream_ItemSelected;
            ok.Click += Ok_Click;
        }

        #endregion

        #region EVENT

        private void LinkType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                var spinner = sender as Spinner;

                // The position is copied into the property only when it differs from the value in
                // the spinner's Tag. The property setter then syncs the spinner and, for the link
                // type, rebuilds the dependent views.
                if ((int)spinner.Tag != e.Position || spinner.Tag == null)
                {
                    SelectedLinkTypeItem = LinkTypeItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger().Error(exception.ToString());
            }
        }

        private void Stream_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                var spinner = sender as Spinner;

                // Same pattern as the link type handler, but only the stream value is stored and
                // no views change.
                if ((int)spinner.Tag != e.Position || spinner.Tag == null)
                {
                    SelectedStreamItem = StreamItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                this.Logger().Error(exception.ToString());
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in this order: a link type exists, then a stream exists for
                // streaming link types, then an APN for external internet. Each failure shows the
                // same message and stops without returning a result.
                if (linkType.Adapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.error_rtk_rtx_type_empty);
                    return;
                }

                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet) || SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_shortrange_network))
                {
                    if (stream.Adapter.Count == 0)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.error_rtk_rtx_type_empty);
                        return;
                    }

                    if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet))
                    {
                        if (string.IsNullOrWhiteSpace(apn.Text))
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.error_rtk_rtx_type_empty);
                            return;
                        }
                    }
                }

                // A fresh poco replaces the incoming one, so values from the earlier configuration
                // that this screen does not edit are not carried back.
                poco = new RtkRtxPoco();
                poco.LinkParameterType = AtomTypeParseMethods.GetLinkParameterType(Resources, SelectedLinkTypeItem);

                poco.RtxPoco = new RtxPoco();
                // Reference frame, epoch and tectonic plate are always written with these fixed
                // values, whatever the incoming poco held.
                poco.RtxPoco.ReferenceFrame = ReferenceFrame.ITRF2014.ToString();
                poco.RtxPoco.ReferenceFrameEpoch = ReferenceFrameEpoch.Now.ToString();
                poco.RtxPoco.TectonicPlate = TectonicPlate.NoPlateModel.ToString();

                if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet) || SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_shortrange_network))
                {
                    // External internet and short range network use StarfireItu with a chosen
                    // stream. All other link types, such as the gate type, fall to RTX with no
                    // stream or credentials.
                    poco.CorrectionDataSourceType = Brimeto.Ems.Definition.CorrectionDataSourceType.StarfireItu;

                    poco.RtxPoco.Stream = SelectedStreamItem;

                    if (SelectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet))
                    {
                        // Credentials are trimmed before storing, so a PIN typed as " 1234 " is
                        // sent back as "1234".
                        poco.RtxPoco.Apn = apn.Text.Trim();
                        poco.RtxPoco.Pin = pin.Text.Trim();
                        poco.RtxPoco.User = gprsUser.Text.Trim();
                        poco.RtxPoco.Password = gprsPassword.Text.Trim();
                    }
                }
                else
                {
                    poco.CorrectionDataSourceType = Brimeto.Ems.Definition.CorrectionDataSourceType.RTX;
                }

                // The result JSON goes under NavBackKey, and Close is called only after SetResult,
                // so the caller gets the result once this activity finishes.
                var intent = new Intent(this, param.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                SetResult(Result.Ok, intent);

                Close();
            }
            catch (Exception exception)
            {
                this.Logger().Error(exception.ToString());
            }
        }

        #endregion

        #region PROPERTIE

        public List<string> LinkTypeItems
        {
            get
            {
                return linkTypeItems;
            }

            set
            {
                linkTypeItems = value;
            }
        }

        public string SelectedLinkTypeItem
        {
            get
            {
                return selectedLinkTypeItem;
            }

            set
            {
                // The value is stored, and the layouts changed, only when SetSpinnerSelection
                // returns true. Otherwise selectedLinkTypeItem keeps its previous value.
                if (BaseViewMethods.SetSpinnerSelection(linkType, BaseCollectionMethods.GetConstIndex(LinkTypeItems, value)))
                {
                    selectedLinkTypeItem = value;

                    // The gate link type needs neither a stream nor internet credentials, so both
                    // sections are hidden.
                    if (selectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_gate))
                    {
                        internalInternetLayout.Visibility = ViewStates.Gone;
                        streamLayout.Visibility = ViewStates.Gone;
                    }
                    else if(selectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet) || selectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_shortrange_network))
                    {
                        // Short range network shows the stream row but hides the APN, PIN and GPRS
                        // fields; external internet shows both.
                        if (selectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_external_internet))
                        {
                            internalInternetLayout.Visibility = ViewStates.Visible;
                        }
                        else if (selectedLinkTypeItem == Resources.GetString(Resource.String.type_rtx_shortrange_network))
                        {
                            internalInternetLayout.Visibility = ViewStates.Gone;
                        }

                        streamLayout.Visibility = ViewStates.Visible;
                        // Streams are read from the receiver again on every streaming link type
                        // selection, and the old list is cleared first.
                        var streamCollection = PlateauService.receiverService.ListSupportedRTXDataStreams();
                        BaseCollectionMethods.CollectionViewClear(StreamItems, streamAdapter);
                        BaseCollectionMethods.CollectionViewAddRange(StreamItems, streamAdapter, streamCollection.ToList());

                        // France is the preferred default stream. For example, a receiver listing
                        // two streams, the second being France, starts on France; without France,
                        // the first listed stream is chosen. An empty list leaves the stream
                        // unset.
                        if (StreamItems.Contains(RTXDataStream.France.ToString()))
                        {
                            SelectedStreamItem = RTXDataStream.France.ToString();
                        }
                        else
                        {
                            if (StreamItems.Count > 0)
                            {
                                SelectedStreamItem = StreamItems[0];
                            }
                        }
                    }
                }
            }
        }

        public List<string> StreamItems
        {
            get
            {
                return streamItems;
            }

            set
            {
                streamItems = value;
            }
        }

        public string SelectedStreamItem
        {
            get
            {
                return selectedStreamItem;
            }

            set
            {
                // Like the link type setter, the value is stored only when the stream spinner
                // accepts its index in StreamItems.
                if (BaseViewMethods.SetSpinnerSelection(stream, BaseCollectionMethods.GetConstIndex(StreamItems, value)))
                {
                    selectedStreamItem = value;
                }
            }
        }

        #endregion
    }
}
