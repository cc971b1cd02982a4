/*
 * Lists the stored jobs in a list view and, when one is tapped, offers a popup of data categories
 * for that job; each choice opens a view-only screen for it. InitConfig fills jobPocos and the
 * display rows in jobInfo in the same order, so a tapped position indexes both lists. The tapped
 * job is held in jobPoco between the tap and the popup action that reads it. Every screen except
 * points receives its parameters as a JSON string in the intent under NavToKey. The traverse entry
 * is offered only when the instrument type is SpectraPrecisionTotalStation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "ManageDataActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ManageDataActivity : AtomBaseActivity
    {
        // View
        protected ListView jobs;

        // Adapters
        protected ListViewAdapter jobsAdapter;

        // Objects
        protected List<NamePoco> jobPocos;
        /// <summary>
        /// Job chosen by the most recent item click; the Start methods run later from the popup and
        /// read it, so it must be set before any of them can be called.
        /// </summary>
        private NamePoco jobPoco;

        // Others
        protected List<List<string>> jobInfo;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_manage_data);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (this.ActionBar != null)
            {
                // The active job, which may be null, is passed along with the localized title.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.AC_TITLE_MANAGE_DATA), PlateauService.jobService.ActiveJob == null ? null : PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (jobs != null)
            {
                // Removes the handler added in InitViews; the null check covers teardown before
                // FindViews has found the list.
                jobs.ItemClick -= jobs_ItemClick;
            }
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            jobs = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.cus_view_job_list_view);
        }

        protected override void InitFields()
        {
            jobPocos = new List<NamePoco>();
            jobInfo = new List<List<string>>();
        }

        protected override void InitConfig()
        {
            try
            {
                // When the service returns null, no rows are added and the adapter is still built
                // over the empty jobInfo.
                jobPocos = PlateauService.jobService.List();
                if (jobPocos != null)
                {
                    foreach (NamePoco pico in jobPocos)
                    {
                        // Each row holds two strings: the job name and its update time converted
                        // to local time, formatted with the invariant culture so it does not
                        // follow the device locale.
                        List<string> item = new List<string>()
                        {
                            pico.Name,
                            pico.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture)
                        };

                        // Appending in the same order as jobPocos keeps row index and job index
                        // equal, which jobs_ItemClick relies on.
                        jobInfo.Add(item);
                    }
                }

                jobsAdapter = GetListViewAdapter();
                jobs.Adapter = jobsAdapter;
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so the screen can stay up with fewer rows
                // or without an adapter.
                Log.Logger<ManageDataActivity>(this).Error(e.ToString());
            }
        }

        private ListViewAdapter GetListViewAdapter()
        {
            // The adapter is built over the jobInfo list that InitConfig has just filled.
            return new ListViewAdapter(this, Resource.Layout.list_2row_2col, jobInfo);
        }

        protected override void InitViews()
        {
            jobs.ItemClick += jobs_ItemClick;
        }

        void jobs_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The clicked row position is used directly as an index into jobPocos.
            jobPoco = jobPocos[e.Position];

            List<string> actionTitles;
            List<Action> actions;
            // Titles and actions are kept in the same order so each title sits at the same index
            // as the action it starts; only this branch adds traverses, just before point codes.
            if (PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.SpectraPrecisionTotalStation)
            {
                actionTitles = new List<string>() { Resources.GetString(Resource.String.CF_DATAPOINTS), Resources.GetString(Resource.String.CF_DATALINES), Resources.GetString(Resource.String.CF_DATAARCS),
                Resources.GetString(Resource.String.CF_DATATRANSITIONS), Resources.GetString(Resource.String.CF_DATAALIGNMENTS), Resources.GetString(Resource.String.CF_DATATRAVERSES), Resources.GetString(Resource.String.CF_DATAPOINTCODES) };
                actions = new List<Action>() { StartDataPoints, StartDataLines, StartDataArcs, StartDataTransitions, StartDataAlignments, StartDataTraverses, StartDataPointCodes };
            }
            else
            {
                actionTitles = new List<string>() { Resources.GetString(Resource.String.CF_DATAPOINTS), Resources.GetString(Resource.String.CF_DATALINES), Resources.GetString(Resource.String.CF_DATAARCS),
                Resources.GetString(Resource.String.CF_DATATRANSITIONS), Resources.GetString(Resource.String.CF_DATAALIGNMENTS), Resources.GetString(Resource.String.CF_DATAPOINTCODES) };
                actions = new List<Action>() { StartDataPoints, StartDataLines, StartDataArcs, StartDataTransitions, StartDataAlignments, StartDataPointCodes };
            }

            BasePopupMethods.AlertSelect(this, actionTitles, actions);
        }

        private void StartDataPoints()
        {
            // Points go through the shared navigation helper with ViewOnlySelectedJob instead of
            // an intent built here.
            AtomNavMethods.StartDataPointsActivity(this, new ViewPointsParam()
            {
                viewPointsType = ViewPointsType.ViewOnlySelectedJob,
                jobPoco = jobPoco
            });
        }

        private void StartDataPointCodes()
        {
            // Point codes reuse ViewLinesParam with ViewOnly as their parameter object.
            Intent intent = new Intent(this, typeof(DataPointCodesActivity));
            // ClearTop with SingleTop reuses an existing instance of the target screen in the task
            // and clears the activities above it, instead of stacking a new copy.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The target screen has to deserialize this string back into the same parameter type.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewLinesParam()
            {
                viewLinesType = ViewLinesType.ViewOnly,
                jobPoco = jobPoco
            }));
            StartActivity(intent);
        }

        private void StartDataLines()
        {
            Intent intent = new Intent(this, typeof(DataLinesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewLinesParam()
            {
                viewLinesType = ViewLinesType.ViewOnly,
                jobPoco = jobPoco
            }));
            StartActivity(intent);
        }

        private void StartDataArcs()
        {
            Intent intent = new Intent(this, typeof(DataArcsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewArcsParam()
            {
                viewArcsType = ViewArcsType.ViewOnly,
                jobPoco = jobPoco
            }));
            StartActivity(intent);
        }

        private void StartDataTransitions()
        {
            Intent intent = new Intent(this, typeof(DataTransitionsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewTransitionsParam()
            {
                viewTransitionsType = ViewTransitionsType.ViewOnly,
                jobPoco = jobPoco
            }));
            StartActivity(intent);
        }

        private void StartDataAlignments()
        {
            Intent intent = new Intent(this, typeof(DataAlignmentsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewAlignmentsParam()
            {
                jobPoco = jobPoco,
                viewAlignmentsType = ViewAlignmentsType.ViewOnly
            }));
            StartActivity(intent);
        }

        private void StartDataTraverses()
        {
            Intent intent = new Intent(this, typeof(DataTraversesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewTraversesParam()
            {
                jobPoco = jobPoco,
                viewTraversesType = ViewTraversesType.ViewOnly
            }));
            StartActivity(intent);
        }
    }
}
