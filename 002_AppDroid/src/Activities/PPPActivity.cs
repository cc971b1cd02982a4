/*
 * Lets the user pick a correction link type for instrument PPP and returns it as a serialized
 * RtkRtxPoco to the activity type named in the incoming parameters. The RtkRtxParam arrives as
 * JSON under NavToKey, and its poco, when present, preselects the spinner. InitConfig adds a
 * single link-type entry only when the receiver service returns a GNSS instrument capability, and
 * shows an alert otherwise. Every selection goes through the SelectedLinkTypeItem property, which
 * keeps the spinner and the stored string in step. Ok_Click builds a new poco from that string and
 * sends it back under NavBackKey with Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Core.Poco;
using Brimeto.Ssi.Interfaces.Gnss;
using Android.Content;
using Microsoft.AppCenter.Crashes;
using Brimeto.Ssi.Core.Exceptions;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    [Activity(Label = "PPPActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class PPPActivity : AtomBaseActivity
    {
        private Spinner linkType;
        private Button ok;

        private ArrayAdapter<string> linkTypeAdapter;
        /// <summary>
        /// Backing list of the spinner adapter; InitConfig clears and refills it through
        /// BaseCollectionMethods together with the adapter.
        /// </summary>
        public List<String> LinkTypeItems { get; set; } = new List<String>();

        /// <summary>
        /// Link settings passed in by the caller; Ok_Click replaces it with a new instance before
        /// returning it.
        /// </summary>
        private RtkRtxPoco poco;

        private RtkRtxParam param;

        private ProgressDialogView progressCancel;

        /// <summary>
        /// Display string of the chosen link type; it is only written through the
        /// SelectedLinkTypeItem setter.
        /// </summary>
        private string selectedLinkTypeItem;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.PPP_Settings);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.txt_ppp), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void Initialize()
        {
            // The parameters are read and poco is extracted before the base initialization runs,
            // so later setup steps such as LoadPPPPoco find them set.
            param = JsonConvert.DeserializeObject<RtkRtxParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            poco = param.rtkRtxPoco;
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (linkType != null)
            {
                linkType.ItemSelected -= LinkType_ItemSelected;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(linkTypeAdapter);
            if (progressCancel != null)
            {
                progressCancel.Dismiss();
            }
        }

        protected override void FindViews()
        {
            linkType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.ppp_LinkType);
            linkTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.View_ListViewItem_Spinner, LinkTypeItems);
            linkTypeAdapter.SetDropDownViewResource(Resource.Layout.View_ListViewDropDownItem_Spinner);
            linkType.Adapter = linkTypeAdapter;

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ppp_Ok);
        }

        protected override void InitFields()
        {
            progressCancel = new ProgressDialogView(this, Resource.String.msg_Cancel, true, false, null);
        }

        protected override void InitConfig()
        {
            // Starting from an empty list means that running the configuration again does not
            // duplicate the entry.
            BaseCollectionMethods.CollectionViewClear(LinkTypeItems, linkTypeAdapter);

            // Only the C link type is offered, and only when a capability object comes back; with
            // null the list stays empty and the user is told the receiver is in use.
            if (PlateauService.receiverService.GetGnssInstrumentCapability() != null)
            {
                BaseCollectionMethods.CollectionViewAdd(LinkTypeItems, linkTypeAdapter, AtomTypeParseMethods.GetLinkTypeString(Resources, LinkParameterType.C));
            }

            if (LinkTypeItems.Count == 0)
            {
                BasePopupMethods.AlertOK(this, Resource.String.msg_ReceiverUsing);
                return;
            }

            if (LinkTypeItems.Count > 0)
            {
                // The first entry becomes the default, and LoadPPPPoco can then replace it with
                // the stored value.
                SelectedLinkTypeItem = LinkTypeItems[0];
            }

            LoadPPPPoco();
        }

        private void LoadPPPPoco()
        {
            try
            {
                if (poco != null)
                {
                    // Converts the stored link type back to its display string; if that string is
                    // not in the list, the setter keeps the default selection.
                    SelectedLinkTypeItem = AtomTypeParseMethods.GetLinkTypeString(Resources, poco.LinkParameterType);
                }
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }
        protected override void InitViews()
        {
            linkType.ItemSelected += LinkType_ItemSelected;
            ok.Click += Ok_Click;
        }

        private void LinkType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // A selection whose position equals the spinner's Tag is ignored; a null Tag lets
                // every selection through.
                if ((sender as Spinner).Tag == null || int.Parse((sender as Spinner).Tag.ToString()) != e.Position)
                {
                    // this item is entered by user change
                    SelectedLinkTypeItem = LinkTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty adapter means InitConfig found no capability, so there is no link type
                // to return.
                if (linkType.Adapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Msg_NetworkEmpty);
                    return;
                }

                // A new poco is built instead of editing the incoming one; its source type is
                // always GnssInstrumentPpp, and its link type is parsed back from the selected
                // display string.
                poco = new RtkRtxPoco() { LinkParameterType = AtomTypeParseMethods.GetLinkParameterType(Resources, SelectedLinkTypeItem), CorrectionDataSourceType = CorrectionDataSourceType.GnssInstrumentPpp };

                // The result intent targets the activity type supplied in the incoming parameters.
                Intent intent = new Intent(this, param.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                SetResult(Result.Ok, intent);
                Close();
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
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
                // The value is looked up in LinkTypeItems and the spinner is moved to that index;
                // the field changes only when that call reports success, so an unknown string
                // leaves the previous selection in place.
                if (BaseViewMethods.SetSpinnerSelection(linkType, BaseCollectionMethods.GetConstIndex(LinkTypeItems, value)))
                {
                    selectedLinkTypeItem = value;
                }
            }
        }
    }
}
