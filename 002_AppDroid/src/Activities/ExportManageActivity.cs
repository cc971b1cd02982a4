/*
 * Shows the export categories as a list and opens the matching export screen when one is tapped.
 * InitFields loads the categories from the base class, InitConfig binds them to the list through
 * an adapter, and InitViews hooks the item click. The click handler identifies the tapped entry by
 * its string resource id. Before starting the target activity it checks what that screen needs,
 * such as an active job, the encrypted state or a supported coordinate system. The options menu
 * creates an instrument panel for the current instrument type, and DestroyObjects disposes it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Locked, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class ExportManageActivity : ExportManageBaseActivity
    {
        private ListView list;
        private ListViewTextImageAdapter listAdapter;
        /// <summary>
        /// Categories in display order; the same list feeds the adapter, so a row's e.Position
        /// indexes straight into it.
        /// </summary>
        private List<TextImage> addListInfo;
        /// <summary>
        /// Created in OnCreateOptionsMenu and disposed in DestroyObjects; it stays null if the menu
        /// was never created.
        /// </summary>
        private InstrumentPanelBase instrumentPanel;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var positionInstrumentType = PlateauService.utilService.GetInstrumentType();
            // Close and decimalSeparator come from the base activity and are passed through
            // unchanged to the panel.
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(positionInstrumentType, MenuInflater, menu, this, Close, decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportManage);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.export_man), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (list != null)
            {
                // The null check lets teardown run even when FindViews never assigned the list.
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
            list = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.export_manage_list);
        }

        protected override void InitFields()
        {
            addListInfo = GetExportCategories();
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
                // A failure here is only logged, leaving the list without an adapter.
                Logger<ExportManageActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            list.ItemClick += list_ItemClick;
        }

        private void list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The branches are tested in order and only the first match runs; an id that matches
            // none leaves the tap with no effect.
            if (IsSurveyDataRelatedItem(addListInfo[e.Position].textId))
            {
                var job = PlateauService.jobService.GetActiveJob();
                if (job == null)
                {
                    this.AlertOK(Resource.String.no_active_job);
                    return;
                }

                Intent intent = new Intent(this, typeof(ExportSurveyDataActivity));
                // ClearTop with SingleTop reuses an existing instance of the target screen and
                // removes the activities above it, instead of stacking a second copy.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                // The survey-data screen gets extras built from the tapped id and the job's
                // coordinate system; when IntentPutExtra returns false, nothing is started.
                if (!IntentPutExtra(intent, addListInfo[e.Position].textId, job.CoordSys))
                {
                    return;
                }

                StartActivity(intent);
            }
            else if (IsCrsItem(addListInfo[e.Position].textId))
            {
                // When IsEncrypted returns true, the tap stops here and no screen opens.
                if (IsEncrypted())
                {
                    return;
                }
                Intent intent = new Intent(this, typeof(ExportCoordinateSystemActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.jxl_export)
            {
                if (IsEncrypted())
                {
                    return;
                }
                // ExportJxlActivity reads the active job's fields, so it is not started when there
                // is no active job.
                if (PlateauService.jobService.GetActiveJob() == null)
                {
                    this.AlertOK(Resource.String.no_active_job);
                    return;
                }
                Intent intent = new Intent(this, typeof(ExportJxlActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.rxl_export)
            {
                // The RXL, static-report and point-code screens open without checking for an
                // active job.
                Intent intent = new Intent(this, typeof(ExportRxlActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (IsStaticReportItem(addListInfo[e.Position].textId))
            {
                var intent = new Intent(this, typeof(ExportStaticReportActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.cross_section)
            {
                if (PlateauService.jobService.GetActiveJob() == null)
                {
                    this.AlertOK(Resource.String.no_active_job);
                    return;
                }
                var intent = new Intent(this, typeof(ExportCrossSectionActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.point_code)
            {
                Intent intent = new Intent(this, typeof(ExportPointCodeActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            else if (addListInfo[e.Position].textId == Resource.String.export_tender2020)
            {
                var job = PlateauService.jobService.GetActiveJob();
                if (job == null)
                {
                    this.AlertOK(Resource.String.no_active_job);
                    return;
                }

                // Only systems that pass the existing or grid-scale check are accepted. By name,
                // these are the same two conditions that give ExportFileActivity.GetJobSridExport
                // a non-zero id; any other system gets the unsupported alert.
                if (!AppBaseMethods.IsCoordSysExist(job.CoordSys) && !AppBaseMethods.IsGridScale(job.CoordSys))
                {
                    this.AlertOK(Resource.String.unsupport_tender2020);
                    return;
                }
                Intent intent = new Intent(this, typeof(ExportFileActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
        }
    }
}
