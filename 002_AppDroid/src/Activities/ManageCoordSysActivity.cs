/*
 * Shows the user's customized coordinate systems and the standard coordinate systems with their
 * zones, and opens CoordSysActivity to view, edit, copy or create them. Customized entries live in
 * two parallel lists, one of CoordSysPoco objects and one of display rows, which must stay aligned
 * by index because click positions index both. Picking a standard system in the spinner goes
 * through the SelectedCoordSysItem setter, which refills the zone list. Edits return through
 * OnActivityResult, which appends or updates rows and rewrites saved jobs that referenced the old
 * system. When opened for export, the standard section and the "new" action are not shown, and
 * clicking a customized entry hands it back to the caller instead.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait-only activity that handles the listed configuration changes itself, so rotation,
    /// locale or keyboard changes do not recreate it and do not reset the in-memory lists.
    /// </summary>
    [Activity(Label = "ManageCoordSysActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = (ConfigChanges.Locale | ConfigChanges.LayoutDirection | ConfigChanges.KeyboardHidden
    | ConfigChanges.ScreenSize | ConfigChanges.Orientation))]
    public class ManageCoordSysActivity : ManageCoordinateSystemBaseActivity
    {
        /// <summary>
        /// Tapping this row toggles encryptionCheck through the base EncryptionHandler.
        /// </summary>
        private LinearLayout encryptionLayout;
        private CheckBox encryptionCheck;

        /// <summary>
        /// Collapsible header rows; their OnCollapseExpand events show or hide the list views below
        /// them.
        /// </summary>
        private RowCollapseExpand customCoorRow;
        private RowCollapseExpand standardCoorRow;
        private ListView customCoor;
        private ListView standardProjection;
        private Spinner standardGeographic;
        private LinearLayout standardGeographicRow;
        private LinearLayout customCrsLayout;
        private LinearLayout standardCrsLayout;

        /// <summary>
        /// Adapter for the customized list, created in InitConfig after the rows are loaded;
        /// AddItem, DeleteCoordSys and OnActivityResult call NotifyDataSetChanged on it, so it must
        /// exist before they run.
        /// </summary>
        private ListViewAdapter customCoorAdapter;
        private ListViewAdapter standardProjectionAdapter;
        private ArrayAdapter<string> standardGeographicAdapter;

        /// <summary>
        /// Parallel to coorCustomInfo: entry i here is the system shown in row i there, and every
        /// add, remove or update changes both at the same index.
        /// </summary>
        private List<CoordSysPoco> coorCustomSysPoco;
        /// <summary>
        /// Each row holds two strings, the name and the update time in invariant-culture format, as
        /// read by the listview_item_2 layout adapter.
        /// </summary>
        private List<List<string>> coorCustomInfo;

        /// <summary>
        /// Navigation parameter from the caller; its from field selects the export, manage or
        /// selection behaviour, and its typeActivity is the target of the result intent.
        /// </summary>
        private ManageCrsListParam crsListParam;
        private ProgressDialogView progress;
        /// <summary>
        /// Kept so DestroyObjects can dispose it.
        /// </summary>
        private InstrumentPanelBase instrumentPanel;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            PositionInstrumentType instrument = PlateauService.utilService.GetInstrumentType();
            // The instrument panel depends on the instrument type reported by the utility service
            // and receives Close and the decimal separator.
            this.instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(instrument, this.MenuInflater, menu, this, this.Close, this.decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ManageCoordSysLayout);
        }
        protected override void Initialize()
        {
            // The caller's parameters arrive as JSON under NavToKey; this must be read before
            // FindViews, InitConfig and the item handlers, which all read crsListParam.from.
            this.crsListParam = JsonConvert.DeserializeObject<ManageCrsListParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (this.ActionBar != null)
            {
                this.actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Id.newCoordSys, this.NewCoordSys)
                };
                // In export mode the custom action-bar view is not installed, so NewCoordSys
                // cannot be reached from the bar.
                if (this.crsListParam.from != CrsListOpenFrom.Export)
                {
                    this.actionViewList =
                        BaseActionBarMethods.setActionBarCustomView(this, this.ActionBar, Resource.Layout.ActionBarNewCoordSysLayout, this.actions);
                }
            }
            base.Initialize();
        }
        protected override void OnResume()
        {
            base.OnResume();
            if (this.ActionBar != null)
            {
                // The title is reset on every resume so it reflects the currently active job.
                AtomActionBarMethods.SetTitle(this.ActionBar, Resources.GetString(Resource.String.GNNSGeoids400_margin_title_coordinatesystem), PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Unsubscribes exactly the handlers InitViews attaches; the null checks let this run even
        /// if a view was never assigned.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (this.encryptionLayout != null)
            {
                this.encryptionLayout.Click -= this.EncryptionLayout_Click;
            }
            if (this.customCoorRow != null)
            {
                this.customCoorRow.OnCollapseExpand -= CustomCoorRow_OnCollapseExpand;
            }
            if (this.standardCoorRow != null)
            {
                this.standardCoorRow.OnCollapseExpand -= this.StandardCoorRow_OnCollapseExpand;
            }
            if (this.customCoor != null)
            {
                this.customCoor.ItemClick -= this.customCoor_ItemClick;
                this.customCoor.ItemLongClick -= this.customCoor_ItemLongClick;
            }
            if (this.standardProjection != null)
            {
                this.standardProjection.ItemClick -= this.standardProjection_ItemClick;
                this.standardProjection.ItemLongClick -= this.standardProjection_ItemLongClick;
            }
            if (this.standardGeographic != null)
            {
                this.standardGeographic.ItemSelected -= this.standardGeographic_ItemSelected;
            }
        }

        protected override void DestroyObjects()
        {
            // Of the three adapters, only the spinner's is passed to DisposeAdapter; the progress
            // dialog is dismissed so it is not left attached to a finishing activity.
            BaseDisposeMethods.DisposeAdapter(this.standardGeographicAdapter);
            if (this.progress != null)
            {
                this.progress.Dismiss();
            }
            if (this.instrumentPanel != null)
            {
                this.instrumentPanel.Dispose();
            }
        }

        protected override void FindViews()
        {
            this.encryptionLayout = BaseViewMethods.FindViewById<LinearLayout>(this.viewList, this, Resource.Id.encryptionTextLayout);
            // The base class decides whether the encryption row is shown.
            SetEncryptionVisibility(this.encryptionLayout);
            this.encryptionCheck = BaseViewMethods.FindViewById<CheckBox>(this.viewList, this, Resource.Id.encryptionCheck);

            this.customCoorRow = BaseViewMethods.FindViewById<RowCollapseExpand>(this.viewList, this, Resource.Id.customCoorRow);
            this.customCoorRow.Text = Resources.GetString(Resource.String.GNNSGeoids400_margin_customizedcoordinatsystem);
            this.standardCoorRow = BaseViewMethods.FindViewById<RowCollapseExpand>(this.viewList, this, Resource.Id.standardCoorRow);
            this.standardCoorRow.Text = Resources.GetString(Resource.String.GNNSGeoids400_margin_coordinatsystem);
            this.customCoor = BaseViewMethods.FindViewById<ListView>(this.viewList, this, Resource.Id.customCoor);

            this.standardProjection = BaseViewMethods.FindViewById<ListView>(this.viewList, this, Resource.Id.standardProjection);
            // The adapter is bound to the StandardProjectItems list object itself; the
            // SelectedCoordSysItem setter clears and refills that same list, so replacing it
            // through the property setter would detach it from the adapter.
            this.standardProjectionAdapter = new ListViewAdapter(this, Resource.Layout.ListviewItemLayout, this.StandardProjectItems);
            this.standardProjection.Adapter = this.standardProjectionAdapter;

            this.standardGeographic = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.standardGeographic);
            // The spinner adapter shares the CoordSysItems list object, which InitConfig fills in
            // place with CollectionViewAddRange.
            this.standardGeographicAdapter = new ArrayAdapter<string>(this, Resource.Layout.json_item, this.CoordSysItems);
            this.standardGeographicAdapter.SetDropDownViewResource(Resource.Layout.spinner_layout);
            this.standardGeographic.Adapter = this.standardGeographicAdapter;

            this.standardGeographicRow = BaseViewMethods.FindViewById<LinearLayout>(this.viewList, this, Resource.Id.standardGeographicRow);

            this.customCrsLayout = BaseViewMethods.FindViewById<LinearLayout>(this.viewList, this, Resource.Id.customCoort);
            this.standardCrsLayout = BaseViewMethods.FindViewById<LinearLayout>(this.viewList, this, Resource.Id.standardCoort);
            // Export mode only offers customized systems, so the whole standard section is hidden.
            if (this.crsListParam.from == CrsListOpenFrom.Export)
            {
                this.standardCrsLayout.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
            this.coorCustomSysPoco = new List<CoordSysPoco>();
            this.coorCustomInfo = new List<List<string>>();
            // The progress dialog is created here and never shown in this class; InitConfig and
            // DestroyObjects only dismiss it.
            this.progress = new ProgressDialogView(this, Resource.String.GNNSGeoids400_message_pleasewait, true, false, null, false, false);
        }

        protected override void InitConfig()
        {
            try
            {
                // The checkbox is ticked when the service holds a non-blank password.
                this.encryptionCheck.Checked = !string.IsNullOrWhiteSpace(PlateauService.coordSysService.GetPassword());
                IReadOnlyList<ICrs> coordSysList = PlateauService.coordSysService.GetAllCustomizedSystem();
                // Loading only when the row list is empty keeps a repeated InitConfig from adding
                // duplicate rows; both lists are appended together so their indexes match.
                if (this.coorCustomInfo.Count == 0)
                {
                    foreach (var item in coordSysList)
                    {
                        // Entries with this exact name or containing either marker are left out of
                        // the list, so they cannot be edited, deleted or selected here.
                        if (item.Name == "No datum no projection" || item.Name.Contains("Broadcast RTCM_") || item.Name.Contains("DefaultCrs_"))
                        {
                            continue;
                        }
                        // The stored UTC update time is converted to local time before formatting;
                        // for example 10:00 UTC shows as 12:00 on a device at UTC+2.
                        this.coorCustomInfo.Add(new List<string>() { item.Name, item.UpdatedUtc.ToLocalTime().ToString(CultureInfo.InvariantCulture) });
                        // Each customized entry is built with the service's CustomizedSystem as
                        // its system and the entry's name, with no service and false for the last
                        // argument.
                        this.coorCustomSysPoco.Add(new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, item.Name, null, false));
                    }
                }
                this.customCoorAdapter = new ListViewAdapter(this, Resource.Layout.listview_item_2, this.coorCustomInfo);
                this.customCoor.Adapter = this.customCoorAdapter;

                // Standard systems are loaded only outside export mode, matching the hidden
                // section in FindViews.
                if (this.crsListParam.from != CrsListOpenFrom.Export)
                {
                    List<string> standardCoorSystem = PlateauService.coordSysService.ListCoordSys(false);
                    if (this.CoordSysItems.Count == 0)
                    {
                        // Fills the spinner's list only once, so returning to InitConfig keeps the
                        // current entries.
                        this.CoordSysItems.CollectionViewAddRange(this.standardGeographicAdapter, standardCoorSystem);
                    }
                    if (this.CoordSysItems.Count > 0)
                    {
                        // Selecting the first system runs the property setter, which moves the
                        // spinner and loads that system's zones; with an empty list no zones are
                        // loaded.
                        this.SelectedCoordSysItem = this.CoordSysItems[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure whatever was loaded so far stays in the lists; the error is only
                // logged.
                if (this.progress != null)
                {
                    this.progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            this.encryptionLayout.Click += this.EncryptionLayout_Click;
            this.customCoorRow.OnCollapseExpand += this.CustomCoorRow_OnCollapseExpand;
            this.standardCoorRow.OnCollapseExpand += this.StandardCoorRow_OnCollapseExpand;
            // Both header rows start with their collapse control visible.
            this.customCoorRow.CollapseVisibility = true;
            this.standardCoorRow.CollapseVisibility = true;
            this.customCoor.ItemClick += this.customCoor_ItemClick;
            this.customCoor.ItemLongClick += this.customCoor_ItemLongClick;
            this.standardProjection.ItemClick += this.standardProjection_ItemClick;
            this.standardProjection.ItemLongClick += this.standardProjection_ItemLongClick;
            this.standardGeographic.ItemSelected += this.standardGeographic_ItemSelected;
        }

        private void EncryptionLayout_Click(object sender, EventArgs e)
        {
            this.EncryptionHandler(this.encryptionCheck);
        }

        private void customCoor_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Only in manage mode does a tap open the editor; in every other mode the tapped
                // system is returned to the caller.
                if (this.crsListParam.from == CrsListOpenFrom.ManageCoorSys)
                {
                    // Edit mode for the tapped system; the editor's answer arrives in
                    // OnActivityResult under the shared edit/new-from-existing request code.
                    CoordSysParam param = new CoordSysParam() { type = OperationType.Edit, coordSysPoco = this.coorCustomSysPoco[e.Position], typeActivity = GetType() };
                    Intent intent = new Intent(this, typeof(CoordSysActivity))
                           .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop)
                           .PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                    this.StartActivityForResult(intent, AtomRequestCode.manage_coordinate_system_view_edit_new_from_exist);
                }
                else
                {
                    // e.Position indexes coorCustomSysPoco directly, which relies on it staying
                    // aligned with the adapter's rows.
                    this.SetResult(this.coorCustomSysPoco[e.Position]);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the chosen system back as JSON under NavBackKey, addressed to the caller type
        /// given in crsListParam, then closes this screen.
        /// </summary>
        private void SetResult(NamePoco obj)
        {
            Intent intent = new Intent(this, this.crsListParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(obj));
            this.SetResult(Result.Ok, intent);
            this.Close();
        }

        private void customCoor_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // Export mode offers only viewing, started without a result because nothing can
                // change.
                if (this.crsListParam.from == CrsListOpenFrom.Export)
                {
                    this.AlertSelect(new List<string>() { this.Resources.GetString(Resource.String.GNSS_menu_view) }, new List<Action>()
                    {
                        ()=>
                        {
                            Intent intent = new Intent(this, typeof(CoordSysActivity))
                                .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                            CoordSysParam param = new CoordSysParam() { type = OperationType.View, coordSysPoco = this.coorCustomSysPoco[e.Position], typeActivity = this.GetType() };
                            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                            this.StartActivity(intent);
                        }
                    }, this.Resources.GetString(Resource.String.GNSS_plateau_popup_choose));
                }
                else
                {
                    // Outside export mode two options are offered, and their actions are matched
                    // to labels by list order: first label, first action.
                    this.AlertSelect(new List<string>()
                    {
                        this.Resources.GetString(Resource.String.GNSS_menu_edit),
                        this.Resources.GetString(Resource.String.GNSS_menu_delete)
                    },
                    new List<Action>()
                    {
                        ()=>
                        {
                            Intent intent = new Intent(this, typeof(CoordSysActivity))
                                .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                            // The option labelled "edit" opens the editor in NewFromExist mode,
                            // and its result comes back to OnActivityResult.
                            CoordSysParam param = new CoordSysParam() { type = OperationType.NewFromExist, coordSysPoco = this.coorCustomSysPoco[e.Position], typeActivity = this.GetType() };
                            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                            this.StartActivityForResult(intent, AtomRequestCode.manage_coordinate_system_view_edit_new_from_exist);
                        },
                        ()=>
                        {
                            // The lambda captures e.Position, so the index is read when the user
                            // picks delete, not when the dialog opened.
                            this.DeleteItem(this.coorCustomSysPoco[e.Position], e.Position);
                        },
                    }, this.Resources.GetString(Resource.String.GNSS_plateau_popup_choose));
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Tapping a zone of the selected standard system opens it read-only, without expecting a
        /// result.
        /// </summary>
        private void standardProjection_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                CoordSysParam param = new CoordSysParam()
                {
                    type = OperationType.View,
                    coordSysPoco = new CoordSysPoco(this.SelectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, this.StandardProjectItems[e.Position][0]), null, false),
                    typeActivity = this.GetType()
                };

                Intent intent = new Intent(this, typeof(CoordSysActivity))
                    .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// A long press on a standard zone offers one action that copies the zone into a new
        /// customized system.
        /// </summary>
        private void standardProjection_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                this.AlertSelect(new List<string>() { this.Resources.GetString(Resource.String.GNSS_menu_edit) }, new List<Action>()
                {
                    ()=>
                    {
                        try
                        {
                            Intent intent = new Intent(this, typeof(CoordSysActivity))
                                  .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                            CoordSysParam param = new CoordSysParam()
                            {
                                type = OperationType.NewFromExist,
                                coordSysPoco = new CoordSysPoco(this.SelectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, this.StandardProjectItems[e.Position][0]), PlateauService.coordSysService, false),
                                typeActivity = this.GetType()
                            };
                            // A CRS without a datum cannot be copied as is, so the user first
                            // picks one from the supported datums and its name is put into param
                            // before it is serialized.
                            if (PlateauService.coordSysService.GetCrsInfoById(param.coordSysPoco.Id).Datum == null)
                            {
                                List<Datum> datums = PlateauService.coordSysService.SupportedDatums.ToList();
                                // Labels are built from datums in list order, so the tapped
                                // position indexes the same datums list; each label is the datum
                                // name followed by its short type string.
                                this.AlertList(datums.Select(x => x.Name + x.Type.GetDatumTypeShortString()).ToList(), (ss, ee) =>
                                {
                                    try
                                    {
                                        param.datum = datums[ee.Position].Name;
                                        // Serializing after param.datum is set is what carries the
                                        // chosen datum to the editor.
                                        intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                                        this.StartActivityForResult(intent, AtomRequestCode.manage_coordinate_system_view_edit_new_from_exist);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.Logger().ErrorException("Select datums failed ", ex);
                                    }
                                }, this.GetString(Resource.String.GNSSGeoids400_message_pleaseselectdatums));
                            }
                            else
                            {
                                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                                this.StartActivityForResult(intent, AtomRequestCode.manage_coordinate_system_view_edit_new_from_exist);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Logger().ErrorException("Select datums failed ", ex);
                        }
                    }
                }, this.Resources.GetString(Resource.String.GNSS_plateau_popup_choose));
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void standardGeographic_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The spinner's Tag is read as an int and compared with the new position, so only
                // a position different from the one stored there changes the selected system.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedCoordSysItem = this.CoordSysItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void DeleteItem(CoordSysPoco coorPoco, int position)
        {
            // A system referenced by any saved job is refused with a message instead of being
            // deleted.
            if (this.IsCoordSysUsedByJob(coorPoco))
            {
                this.AlertOK(Resource.String.GNSS_message_cannot_delete_coordinate_system);
            }
            else
            {
                this.DeleteCoordSys(position);
            }
        }

        private void DeleteCoordSys(int position)
        {
            // The service deletes by zone name; the two lists and the adapter change only on
            // success, keeping rows and objects aligned.
            if (PlateauService.coordSysService.DeleteCoordSysByName(this.coorCustomSysPoco[position].ZoneName).IsSuccess())
            {
                this.coorCustomSysPoco.RemoveAt(position);
                this.coorCustomInfo.RemoveAt(position);
                this.customCoorAdapter.NotifyDataSetChanged();
            }
            else
            {
                this.AlertOK(Resource.String.GNSSGeoids400_message_deletefailed);
            }
        }

        /// <summary>
        /// Loads every saved job and compares its coordinate system, by both system and zone name,
        /// with the given one; it stops at the first match and returns false when the job list is
        /// null or empty.
        /// </summary>
        private bool IsCoordSysUsedByJob(CoordSysPoco coorPoco)
        {
            bool isExist = false;
            List<NamePoco> jobInfo = PlateauService.jobService.List();
            if (jobInfo != null)
            {
                foreach (var item in jobInfo)
                {
                    CoordSysPoco jobItemPoco = PlateauService.jobService.GetJobInfo(item).CoordSys;
                    // Jobs whose coordinate system fails IsCoordSysExist never count as users,
                    // whatever their names.
                    if (jobItemPoco.IsCoordSysExist() && jobItemPoco.SystemName == coorPoco.SystemName && jobItemPoco.ZoneName == coorPoco.ZoneName)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            return isExist;
        }

        /// <summary>
        /// New systems are appended at the end of both lists; the row uses ZoneName and UpdateTime
        /// as given, without a local-time conversion.
        /// </summary>
        private void AddItem(CoordSysPoco namePoco)
        {
            this.coorCustomSysPoco.Add(namePoco);
            this.coorCustomInfo.Add(new List<string>() { namePoco.ZoneName, namePoco.UpdateTime.ToString(CultureInfo.InvariantCulture) });
            this.customCoorAdapter.NotifyDataSetChanged();
        }

        private void CustomCoorRow_OnCollapseExpand(bool obj)
        {
            // true from the row means collapsed, which hides the list; false shows it.
            this.customCoor.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        private void StandardCoorRow_OnCollapseExpand(bool obj)
        {
            // Collapsing the standard row hides both the spinner row and the zone list.
            this.standardGeographicRow.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
            this.standardProjection.Visibility = obj ? ViewStates.Gone : ViewStates.Visible;
        }

        #region ////////// Properties //////////

        /// <summary>
        /// Spinner source; the spinner adapter holds this same list object, so replacing it through
        /// the setter would leave the spinner showing the old list.
        /// </summary>
        private List<string> coordSysItems = new List<string>();
        public List<string> CoordSysItems
        {
            get { return coordSysItems; }
            set { coordSysItems = value; }
        }

        private string selectedCoordSysItem;
        public string SelectedCoordSysItem
        {
            get
            {
                return this.selectedCoordSysItem;
            }
            set
            {
                try
                {
                    // The value is committed only when SetSpinnerSelection succeeds for the index
                    // GetConstIndex finds; otherwise the previous selection and zone list stay as
                    // they were.
                    if (this.standardGeographic.SetSpinnerSelection(this.CoordSysItems.GetConstIndex(value)))
                    {
                        this.selectedCoordSysItem = value;
                        // The zone list is rebuilt in place: cleared, then one single-column row
                        // per zone name, each passed through GetZoneShowName.
                        this.StandardProjectItems.CollectionViewClear(this.standardProjectionAdapter);
                        this.StandardProjectItems.CollectionViewAddRange(this.standardProjectionAdapter, PlateauService.coordSysService.GetZoneNamesOfSystem(this.SelectedCoordSysItem)
                                .Select(x => new List<string>() { AtomTypeParseMethods.GetZoneShowName(this.Resources, x) }).ToList());
                    }
                }
                catch (Exception ex)
                {
                    this.Logger().Error(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Single-column rows for the zone list; column 0 is the display name read back by the
        /// standard-list handlers.
        /// </summary>
        private List<List<string>> standardProjectItems = new List<List<string>>();
        public List<List<string>> StandardProjectItems
        {
            get { return standardProjectItems; }
            set { standardProjectItems = value; }
        }

        /// <summary>
        /// Pairs a list of NamePoco objects with their display rows in one object.
        /// </summary>
        private class PocoAndText
        {
            public List<NamePoco> poco { get; set; }
            public List<List<string>> text { get; set; }
        }

        #endregion

        /// <summary>
        /// Handles both editor request codes; anything other than Result.Ok is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.manage_coordinate_system_view_edit_new_from_exist)
                {
                    if (resultCode == Result.Ok)
                    {
                        CoordSysPoco backPoco = JsonConvert.DeserializeObject<CoordSysPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        // When the editor does not send CoordSysManageType the result counts as a
                        // new system and is appended; only an explicit false updates an existing
                        // row.
                        if (data.GetBooleanExtra(AtomConst.CoordSysManageType, true))
                        {
                            this.AddItem(backPoco);
                        }
                        else
                        {
                            // Finds the first row whose zone name equals the returned one; if none
                            // matches, nothing changes.
                            for (int currentIndex = 0; currentIndex < this.coorCustomSysPoco.Count; currentIndex++)
                            {
                                if (this.coorCustomSysPoco[currentIndex].ZoneName != backPoco.ZoneName)
                                {
                                    continue;
                                }
                                // Jobs are updated before the row's fields are overwritten,
                                // because UpdateCoordinateInJob matches jobs on the current system
                                // and zone names; swapping these steps would match on the new
                                // values.
                                this.UpdateCoordinateInJob(this.coorCustomSysPoco[currentIndex], backPoco);
                                this.coorCustomSysPoco[currentIndex].Id = backPoco.Id;
                                this.coorCustomSysPoco[currentIndex].SystemName = backPoco.SystemName;
                                this.coorCustomSysPoco[currentIndex].ZoneName = backPoco.ZoneName;
                                this.coorCustomSysPoco[currentIndex].UpdateTime = backPoco.UpdateTime;
                                this.coorCustomInfo[currentIndex][0] = backPoco.ZoneName;
                                // Only the displayed time is refreshed in local time; for example
                                // a returned 08:30 UTC shows as 09:30 at UTC+1.
                                this.coorCustomInfo[currentIndex][1] = backPoco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture);
                                this.customCoorAdapter.NotifyDataSetChanged();
                                break;
                            }
                        }
                    }
                }
                else if (requestCode == AtomRequestCode.manage_coordinate_system_new && resultCode == Result.Ok)
                {
                    CoordSysPoco backPoco = JsonConvert.DeserializeObject<CoordSysPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                    this.AddItem(backPoco);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every job whose existing coordinate system matches both old names gets the new Id, names
        /// and update time, and each one is saved right away; unlike IsCoordSysUsedByJob, this does
        /// not stop at the first match.
        /// </summary>
        private void UpdateCoordinateInJob(CoordSysPoco currCoorPoco, CoordSysPoco newCoorpoco)
        {
            List<NamePoco> jobInfo = PlateauService.jobService.List();
            if (jobInfo != null)
            {
                foreach (var item in jobInfo)
                {
                    JobPoco jobPoco = PlateauService.jobService.GetJobInfo(item);
                    if (jobPoco.CoordSys.IsCoordSysExist() && jobPoco.CoordSys.SystemName == currCoorPoco.SystemName && jobPoco.CoordSys.ZoneName == currCoorPoco.ZoneName)
                    {
                        jobPoco.CoordSys.Id = newCoorpoco.Id;
                        jobPoco.CoordSys.SystemName = newCoorpoco.SystemName;
                        jobPoco.CoordSys.ZoneName = newCoorpoco.ZoneName;
                        jobPoco.CoordSys.UpdateTime = newCoorpoco.UpdateTime;
                        PlateauService.jobService.Save(jobPoco);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the editor in New mode with a plain ActivityNavParam; its result returns under
        /// manage_coordinate_system_new.
        /// </summary>
        private void NewCoordSys(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(CoordSysActivity))
                   .SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey,
               JsonConvert.SerializeObject(new ActivityNavParam() { type = OperationType.New, typeActivity = this.GetType() }));
            this.StartActivityForResult(intent, AtomRequestCode.manage_coordinate_system_new);
        }
    }
}
