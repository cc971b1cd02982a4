/*
 * Shows a list of import categories and opens the matching import screen when a row is tapped.
 * Rows come from GetImportCategories and are bound through an adapter in InitConfig. The click
 * handler is attached in InitViews and detached in DestroyEvents. Point and DXF imports need an
 * active job and alert without one; the coordinate system, JXL, RXL and point code imports open
 * regardless. The options menu creates an instrument panel for the current instrument type, which
 * is disposed with the activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Utils;
using App.Droid.Methods;
using Brimeto.Ems.Cross;
using System;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
          ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize)]
    public class ImportManageActivity : ImportManageBaseActivity
    {
        ListView list;

        ListViewTextImageAdapter listAdapter;
        /// <summary>
        /// Row order matches list positions, so a click position indexes straight into this list to
        /// find the row's textId.
        /// </summary>
        System.Collections.Generic.List<TextImage> addListInfo;

        /// <summary>
        /// Created only in OnCreateOptionsMenu, so it can still be null when DestroyObjects runs;
        /// Close is passed in as the panel's callback.
        /// </summary>
        InstrumentPanelBase instrumentPanel;
        //------------------------------------------
        // Configuration & View & Event
        //------------------------------------------

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            PositionInstrumentType instrumentType = PlateauService.utilService.GetInstrumentType();
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(instrumentType, this.MenuInflater, menu, this, Close, decimalSeparator);

            return base.OnCreateOptionsMenu(menu);
        }
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Manage_Import);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, this.Resources.GetString(Resource.String.stringImport), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (list != null)
            {
                list.ItemClick -= list_ItemClick;
            }
        }

        protected override void DestroyObjects()
        {
            if (instrumentPanel != null)
            {
                instrumentPanel.Dispose();
            }
        }

        protected override void FindViews()
        {
            list = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.manageImportlist);
        }

        protected override void InitFields()
        {
            addListInfo = GetImportCategories();
        }

        protected override void InitConfig()
        {
            try
            {
                listAdapter = new ListViewTextImageAdapter(this, addListInfo);
                list.Adapter = listAdapter;
            }
            catch (Exception ex)
            {
                Log.Logger<ImportManageActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            list.ItemClick += list_ItemClick;
        }

        void list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Point and coordinate system rows are matched through IsPoint and IsScs, the others
            // by exact resource id. A row matching none of these does nothing.
            if (IsPoint(addListInfo[e.Position].textId))
            {
                if (PlateauService.jobService.GetActiveJob() == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.stringContainsNoActivedJob);
                    return;
                }
                else
                {
                    Intent newIntent = new Intent(this, typeof(ImportPointActivity));
                    // SingleTop with ClearTop reuses an existing instance of the target activity
                    // and removes any activities stacked above it, instead of creating a
                    // duplicate.
                    newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    StartActivity(newIntent);
                }
            }
            else if (addListInfo[e.Position].textId == Resource.String.stringImportDXF)
            {
                if (PlateauService.jobService.GetActiveJob() == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.stringContainsNoActivedJob);
                    return;
                }
                else
                {
                    Intent newIntent = new Intent(this, typeof(ImportDxfActivity));
                    newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    // The DXF screen receives its parameters as JSON under NavToKey: no result is
                    // expected, and it is given this activity's type as the caller.
                    ImportDxfParam referId = new ImportDxfParam();
                    referId.isNeedResult = false;
                    referId.typeActivity = this.GetType();
                    newIntent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(referId));
                    StartActivity(newIntent);
                }
            }
            else if (IsScs(addListInfo[e.Position].textId))
            {
                Intent newIntent = new Intent(this, typeof(ImportCoordinateSystemActivity));
                newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(newIntent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.stringImportJXLData)
            {
                Intent newIntent = new Intent(this, typeof(ImportJxlActivity));
                newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(newIntent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.stringImportRXLData)
            {
                Intent newIntent = new Intent(this, typeof(ImportRxlActivity));
                newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(newIntent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.stringImportPointCode)
            {
                Intent newIntent = new Intent(this, typeof(ImportPointCodeActivity));
                newIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(newIntent);
            }
        }
    }
}
