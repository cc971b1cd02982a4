/*
 * An Android screen that exports one stored road to an .rxl file in a folder the user can pick.
 * The road spinner is backed by RoadItems through an ArrayAdapter, and InitConfig fills that list
 * from the road service. Picking a road stores it through the SelectedRoadItem property, which
 * also moves the spinner. The export button builds the file name, rejects a name that is already
 * listed and opens the selected road. It then writes the road asynchronously behind a progress
 * dialog. A continuation on the UI context reports the result, makes the file visible and relists
 * the folder.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportRxlActivity"
        , Icon = "@drawable/ic_action_atom"
        , ScreenOrientation = ScreenOrientation.Portrait
        , ConfigurationChanges = ConfigChanges.Orientation
        | ConfigChanges.KeyboardHidden
        | ConfigChanges.ScreenSize
        | ConfigChanges.Locale
        | ConfigChanges.LayoutDirection)]
    public class ExportRxlActivity : AtomBaseActivity
    {
        private Spinner road;
        private EditText fileName;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;

        /// <summary>
        /// Backing list for the spinner adapter; LoadRoad clears and refills it through helpers
        /// that also receive the adapter, so the spinner shows the new items.
        /// </summary>
        private List<NamePoco> roadItems = new List<NamePoco>();
        private ArrayAdapter<NamePoco> roadAdapter;

        private ProgressDialogView progress;

        /// <summary>
        /// Set only through the SelectedRoadItem property; stays null until a road is picked, and
        /// startExport_Click refuses to export while it is null.
        /// </summary>
        private NamePoco selectedRoadItem;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportRxl);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null) ActionBar.SetTitle(Resources.GetString(Resource.String.ActionBarTitleRxl), PlateauService.jobService.ActiveJob);
            fileList.ListFiles(FileExt.rxl);
        }

        protected override void DestroyEvents()
        {
            if (road != null) road.ItemSelected -= road_ItemSelected;
            if (startExport != null) startExport.Click -= startExport_Click;
            if (exportExpand != null) exportExpand.Click -= ExportExpand_Click;
        }

        protected override void DestroyObjects()
        {
            if (progress != null) progress.Dismiss();
        }

        protected override void FindViews()
        {
            road = BaseViewMethods.FindViewById<Spinner>(viewList,this,Resource.Id.Road);
            // The adapter is built over the RoadItems list as it is at this point, so later
            // changes have to go to that same list.
            roadAdapter = new ArrayAdapter<NamePoco>(this, Resource.Layout.SpinnerText, RoadItems);
            roadAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDrop);
            road.Adapter = roadAdapter;
            fileName = BaseViewMethods.FindViewById<EditText>(viewList,this,Resource.Id.Name);
            fileName.SetHint(Resource.String.Filename);
            startExport = BaseViewMethods.FindViewById<Button>(viewList,this,Resource.Id.StartExport);
            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList,this,Resource.Id.ExportExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList,this,Resource.Id.FileList);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.ProgressWait);
        }

        protected override void InitConfig()
        {
            try
            {
                LoadRoad();
                fileList.ImportExportType = ImportExport.Export;
                fileList.ListFiles(FileExt.rxl);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Roads are cast to NamePoco so the spinner can show them; the false passed to ListRoad is
        /// forwarded unchanged.
        /// </summary>
        private void LoadRoad()
        {
            BaseCollectionMethods.CollectionViewClear(RoadItems, roadAdapter);
            BaseCollectionMethods.CollectionViewAddRange(RoadItems, roadAdapter, PlateauService.roadService.ListRoad(false).Select(x => (NamePoco)x).ToList());
        }

        protected override void InitViews()
        {
            road.ItemSelected += road_ItemSelected;
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        #region Events
        /// <summary>
        /// A position equal to the spinner's Tag is ignored; any other position, or a missing Tag,
        /// selects the road at that index.
        /// </summary>
        private void road_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((sender as Spinner).Tag == null || (int)(sender as Spinner).Tag != e.Position)
                {
                    SelectedRoadItem = RoadItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// The road must be chosen first; the file name is optional.
        /// </summary>
        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                if (SelectedRoadItem == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.EmptyRoadItem);
                    return;
                }

                var exportName = SelectedRoadItem.Name;
                // A typed name, trimmed, replaces the road's name; for road "N7" and an empty box
                // the file is "N7.rxl", and for "  main " it is "main.rxl".
                if (!string.IsNullOrWhiteSpace(fileName.Text)) exportName = fileName.Text.Trim();
                exportName = exportName + ".rxl";
                var fileNames = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();
                // The comparison is case-insensitive, so "N7.RXL" counts as a clash with an
                // existing "n7.rxl".
                if (BaseValidateMethods.IsInputExist(this, exportName.ToLowerInvariant(), fileNames)) return;
                var fileIe = Path.Combine(fileList.GetPath(), exportName);
                // OpenRoad runs synchronously on the UI thread before the asynchronous write
                // starts, and an exception it throws reaches the catch block below.
                PlateauService.roadService.ExportRxlRoadAsync(fileIe, PlateauService.roadService.OpenRoad(SelectedRoadItem))
                    .ContinueWith(x =>
                    {
                        if (progress.IsShowing) progress.Dismiss();
                        // A faulted, cancelled or unsuccessful result all lead to the same failure
                        // alert, and Result is read only after the task ran to completion.
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                        {
                            if (x.Result.IsSuccess())
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.ExportedRoad);
                                AtomMiscMethods.FourceFileVisble(this, fileIe);
                            }
                            else BasePopupMethods.AlertOK(this, Resource.String.ExportRoadFailure);
                        }
                        else BasePopupMethods.AlertOK(this, Resource.String.ExportRoadFailure);

                        fileList.ListFiles(FileExt.rxl);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                // Shown after the continuation is attached; the continuation or the catch block
                // dismisses it.
                progress.Show();
            }
            catch (Exception ex)
            {
                if (progress != null) progress.Dismiss();
                this.Logger().Error(ex.ToString());
                
                BasePopupMethods.AlertOK(this, Resource.String.ExportRoadFailure);
            }
        }

        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // The callback gets the chosen location, sets it as the list's path and relists the
            // .rxl files there.
            AtomViewMethods.GetImportExportFileSystemInfo(this,(ImageView)sender,(t)=>
            {
                fileList.SetPath(t);
                fileList.ListFiles(FileExt.rxl);
            },ImportExport.Export);
        }
        #endregion

        #region Properties
        public List<NamePoco> RoadItems { get { return roadItems; } set { roadItems = value; } }

        /// <summary>
        /// The setter stores the value only when SetSpinnerSelection, given the item's index in
        /// RoadItems, reports success; otherwise the previous selection stays.
        /// </summary>
        public NamePoco SelectedRoadItem
        {
            get { return selectedRoadItem; }
            set
            {
                if (road.SetSpinnerSelection(RoadItems.GetIndex(value)))
                {
                    selectedRoadItem = value;
                }
            }
        }
        #endregion
    }

}
