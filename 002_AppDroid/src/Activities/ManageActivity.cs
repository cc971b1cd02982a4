/*
 * Shows the Manage menu as a set of tappable rows, and each row opens another screen through an
 * Intent flagged ClearTop and SingleTop. Most rows also serialize a parameter object to JSON and
 * attach it under ConstValue.NavToKey. The base class lifecycle hooks split the work: FindViews
 * looks up the rows and reads the instrument type, InitViews subscribes the click handlers, and
 * DestroyEvents and DestroyObjects undo that work and dispose the action-bar panel. InitViews uses
 * the fields that FindViews fills, so it depends on FindViews having run first. The Data row first
 * captures the active job, then offers a chooser whose entries open view-only data screens for
 * that job.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Listing these ConfigurationChanges means Android does not recreate the activity on rotation,
    /// locale or keyboard changes, so the fields below keep their values across them.
    /// </summary>
    [Activity(Label = "ManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ManageActivity : ManageBaseActivity
    {
        RelativeLayout settings, coordSys, data, device, roverBaseonfig, backgroundMap;

        /// <summary>
        /// Created in OnCreateOptionsMenu and disposed in DestroyObjects; it stays null if the
        /// options menu was never built.
        /// </summary>
        private InstrumentPanelBase instrumentPanel = null;
        /// <summary>
        /// Filled in FindViews; a TSCE value hides the rover/base row, adds Traverses to the data
        /// chooser and selects the action-bar panel.
        /// </summary>
        private PositionInstrumentType instrumentType;
        /// <summary>
        /// Set on each Data tap and read later by the StartData* callbacks, so every chooser entry
        /// uses the job that was active when the chooser opened.
        /// </summary>
        private JobPoco jobPoco = null;

        #region Action Bar Menu
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Builds the instrument panel for the current instrument type, handing it the Close
            // callback and the inherited decimalSeparator.
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(instrumentType, MenuInflater, menu, this, Close, decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }
        #endregion

        #region Initfive functions
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.aty_manage_v2);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                // Both branches yield ActiveJob, so jobName is simply the active job, or null when
                // there is none.
                var jobName = PlateauService.jobService.ActiveJob == null ? null : PlateauService.jobService.ActiveJob;
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.section_manage), jobName);
            }
        }

        protected override void DestroyEvents()
        {
            // The null checks let teardown run even if FindViews never located a row; removing the
            // handlers releases the activity's delegates from the views.
            if (coordSys != null) coordSys.Click -= coordSys_Click;
            if (data != null) data.Click -= data_Click;
            if (device != null) device.Click -= device_Click;
            if (roverBaseonfig != null) roverBaseonfig.Click -= roverBaseConfig_Click;
            if (backgroundMap != null) backgroundMap.Click -= backgroundMap_Click;
        }

        protected override void DestroyObjects()
        {
            // Dispose is only reached when the options menu actually created a panel.
            if (instrumentPanel != null)
                instrumentPanel.Dispose();
        }

        protected override void FindViews()
        {
            settings = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageSettingsRelLt);
            coordSys = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageCoordSysRelLt);
            data = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageDataRelLt);
            device = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageDeviceRelLt);
            roverBaseonfig = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageRoverBaseConfigRelLt);
            backgroundMap = viewList.FindViewById<RelativeLayout>(this, Resource.Id.manageBackgroundMapRelLt);

            instrumentType = PlateauService.utilService.GetInstrumentType();
            // For TSCE the rover/base row is set to Gone. InitViews still subscribes its handler,
            // but a Gone view cannot be tapped.
            if (instrumentType == PositionInstrumentType.TSCE)
            {
                roverBaseonfig.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
            base.InitFields();
        }

        protected override void InitConfig()
        {
        }

        protected override void InitViews()
        {
            // Each of these lines throws NullReferenceException if FindViews left the field null,
            // for example when the layout lacks that id.
            settings.Click += settings_Click;
            coordSys.Click += coordSys_Click;
            data.Click += data_Click;
            device.Click += device_Click;
            roverBaseonfig.Click += roverBaseConfig_Click;
            backgroundMap.Click += backgroundMap_Click;
        }
        #endregion

        private void settings_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(SettingActivity));
            // With ClearTop and SingleTop, an instance of the target already in the task is
            // brought forward: the activities above it are cleared and it receives the intent,
            // instead of a second copy being stacked.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        private void coordSys_Click(object sender, EventArgs e)
        {
            var paramObj = new ManageCrsListParam();
            // Tells the coordinate-system list that it was opened from Manage; the parameter
            // travels as JSON under NavToKey.
            paramObj.from = CrsListOpenFrom.Manage;
            var paramStr = JsonConvert.SerializeObject(paramObj);

            var intent = new Intent(this, typeof(ManageCoordSysActivity));
            intent.PutExtra(ConstValue.NavToKey, paramStr);
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        private void data_Click(object sender, EventArgs e)
        {
            // The job is re-read on every tap. With an active job the chooser appears; without
            // one, ManageDataActivity opens with no parameter.
            jobPoco = PlateauService.jobService.GetActiveJob();
            if (jobPoco != null)
            {
                ShowDataTypeSelectedDialog();
            }
            else
            {
                var intent = new Intent(this, typeof(ManageDataActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
        }

        private void ShowDataTypeSelectedDialog()
        {
            List<string> itemList;
            List<Action> actionList;

            // The label list and the action list are built in the same order, so position i of one
            // must match position i of the other. For example, with TSCE the sixth entry (index 5)
            // is Traverses, while for other instruments index 5 is Job point codes.
            if (PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.TSCE)
            {
                itemList = new List<string>()
                {
                    Resources.GetString(Resource.String.menu_data_view_points), Resources.GetString(Resource.String.menu_data_view_lines),
                    Resources.GetString(Resource.String.menu_data_view_arcs), Resources.GetString(Resource.String.menu_data_view_string_transitions),
                    Resources.GetString(Resource.String.menu_data_view_alignments), Resources.GetString(Resource.String.menu_data_view_traverses),
                    Resources.GetString(Resource.String.menu_data_view_job_point_codes)
                };
                actionList = new List<Action>()
                {
                    StartDataPoints, StartDataLines, StartDataArcs, StartDataTransitions, StartDataAlignments, StartDataTraverses, StartDataPointCodes
                };
            }
            else
            {
                itemList = new List<string>()
                {
                    Resources.GetString(Resource.String.menu_data_view_points), Resources.GetString(Resource.String.menu_data_view_lines),
                    Resources.GetString(Resource.String.menu_data_view_arcs), Resources.GetString(Resource.String.menu_data_view_string_transitions),
                    Resources.GetString(Resource.String.menu_data_view_alignments), Resources.GetString(Resource.String.menu_data_view_job_point_codes)
                };
                actionList = new List<Action>()
                {
                    StartDataPoints, StartDataLines, StartDataArcs, StartDataTransitions, StartDataAlignments, StartDataPointCodes
                };
            }
            
            // The chooser is shown with an empty title string.
            BasePopupMethods.AlertSelect(this, itemList, actionList, "");
        }

        private void StartDataPoints()
        {
            // Opens the points list restricted to the job captured in data_Click.
            AtomNavMethods.StartDataPointsActivity(this, new ViewPointsParam() { viewPointsType = ViewPointsType.ViewOnlySelectedJob, jobPoco = jobPoco });
        }

        private void StartDataPointCodes()
        {
            var intent = new Intent(this, typeof(DataPointCodesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The point codes screen receives a ViewLinesParam in ViewOnly mode that carries the
            // captured job.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewLinesParam() { viewLinesType = ViewLinesType.ViewOnly, jobPoco = jobPoco }));
            StartActivity(intent);
        }

        private void StartDataLines()
        {
            var intent = new Intent(this, typeof(DataLinesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Every StartData* method follows this pattern: a typed param with a ViewOnly mode
            // plus the captured job, serialized to JSON under NavToKey.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewLinesParam() { viewLinesType = ViewLinesType.ViewOnly, jobPoco = jobPoco }));
            StartActivity(intent);
        }

        private void StartDataArcs()
        {
            var intent = new Intent(this, typeof(DataArcsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Arcs get their own ViewArcsParam with the same ViewOnly mode and job.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewArcsParam() { viewArcsType = ViewArcsType.ViewOnly, jobPoco = jobPoco }));
            StartActivity(intent);
        }

        private void StartDataTransitions()
        {
            // hien tai chi co thao tac view nen goi den man hinh view List
            var intent = new Intent(this, typeof(DataTransitionsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Transitions are opened only for viewing, with the captured job.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewTransitionsParam() { viewTransitionsType = ViewTransitionsType.ViewOnly, jobPoco = jobPoco }));
            StartActivity(intent);
        }

        private void StartDataAlignments()
        {
            // hien tai chi co thao tac view nen goi den man hinh view List
            var intent = new Intent(this, typeof(DataAlignmentsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Alignments are passed in ViewOnly mode together with the captured job.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewAlignmentsParam() { jobPoco = jobPoco, viewAlignmentsType = ViewAlignmentsType.ViewOnly }));
            StartActivity(intent);
        }

        private void StartDataTraverses()
        {
            var intent = new Intent(this, typeof(DataTraversesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // This entry is reachable only from the TSCE chooser list.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewTraversesParam() { jobPoco = jobPoco, viewTraversesType = ViewTraversesType.ViewOnly }));
            StartActivity(intent);
        }

        private void device_Click(object sender, EventArgs e)
        {
            // The device screen gets no parameter and opens with the same reuse flags.
            var intent = new Intent(this, typeof(ManageDeviceActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        private void roverBaseConfig_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(ManageRoverBaseConfigActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The target receives this activity's type, a ViewOnly mode and the Rover side of
            // BaseRover.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RoverBaseConfigParam()
            {
                typeActivity = this.GetType(),
                viewRoverConfigurationsType = ViewRoverConfigurationsType.ViewOnly,
                roverBaseType = BaseRover.Rover
            }));
            StartActivity(intent);
        }

        private void backgroundMap_Click(object sender, EventArgs e)
        {
            try
            {
                // This local shadows the jobPoco field, so this handler leaves the field
                // unchanged.
                var jobPoco = PlateauService.jobService.GetActiveJob();
                // Navigation is blocked when there is no active job, or when the job's CoordSys
                // fails both IsCoordSysExist and IsGridScale. A job that passes either check
                // proceeds; for example, one that fails the existence check but passes IsGridScale
                // still opens the map screen.
                if (jobPoco == null || (jobPoco != null && (!AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) && !AtomValidateMethods.IsGridScale(jobPoco.CoordSys))))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.save_back_map_is_not_set_coordinate_system_to_job);
                }
                else
                {
                    // typeActivity records this activity as the caller for
                    // BackgroundMapManageActivity.
                    var paramObj = new ActivityNavParam()
                    {
                        typeActivity = this.GetType()
                    };

                    var intent = new Intent(this, typeof(BackgroundMapManageActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(paramObj));
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks or the navigation is only logged, so the tap
                // silently does nothing for the user.
                this.Logger().Error(ex.ToString());
            }
        }
    }
}
