/*
 * Each menu row opens another screen with ClearTop and SingleTop and, where one is needed, a JSON
 * parameter under NavToKey. Survey cross sections shares the road stakeout handler, so both rows
 * open the same road stakeout. HasActiveJob gates the stakeout and cross-section rows with an
 * alert, while defining and managing roads open without a job check.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    /// <summary>
    /// The road application menu of the main grid: define a road, manage the roads, stake out a
    /// road, manage the cross sections and survey cross sections (which starts from the road
    /// stakeout, where the road and station are chosen). Everything but defining needs an active
    /// job.
    /// </summary>
    [Activity(Label = "ApplicationActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ApplicationActivity : AtomBaseActivity
    {
        RelativeLayout roadDefine, roadManage, roadStakeout, crossSectionManage, crossSectionSurvey;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.application_activity);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.application), PlateauService.jobService.ActiveJob);
        }

        protected override void FindViews()
        {
            roadDefine = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.application_road_define);
            roadManage = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.application_road_manage);
            roadStakeout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.application_road_stakeout);
            crossSectionManage = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.application_road_cross_section_manage);
            crossSectionSurvey = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.application_road_cross_section_survey);
        }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews()
        {
            roadDefine.Click += roadDefine_Click;
            roadManage.Click += roadManage_Click;
            roadStakeout.Click += roadStakeout_Click;
            crossSectionManage.Click += crossSectionManage_Click;
            // The survey row gets the stakeout handler, the same one DestroyEvents removes from
            // it.
            crossSectionSurvey.Click += roadStakeout_Click;
        }

        protected override void DestroyEvents()
        {
            // Each handler removed here mirrors one added in InitViews; the null checks cover
            // views never found.
            if (roadDefine != null) roadDefine.Click -= roadDefine_Click;
            if (roadManage != null) roadManage.Click -= roadManage_Click;
            if (roadStakeout != null) roadStakeout.Click -= roadStakeout_Click;
            if (crossSectionManage != null) crossSectionManage.Click -= crossSectionManage_Click;
            if (crossSectionSurvey != null) crossSectionSurvey.Click -= roadStakeout_Click;
        }

        protected override void DestroyObjects() { }

        /// <summary>
        /// When there is no active job, alerts that no file is open and returns false, so a caller
        /// can just return.
        /// </summary>
        private bool HasActiveJob()
        {
            if (PlateauService.jobService.GetActiveJob() == null)
            {
                BasePopupMethods.AlertOK(this, Resource.String.noFileOpenned);
                return false;
            }
            return true;
        }

        private void roadDefine_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(RoadActivity));
            // With ClearTop and SingleTop, an instance of the screen already in the task is
            // brought to the front and receives the intent. The screens above it are closed
            // instead of a second copy being stacked.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // typeActivity names this menu as the caller of the new road definition.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam { type = OperationType.New, typeActivity = GetType() }));
            StartActivity(intent);
        }

        private void roadManage_Click(object sender, EventArgs e)
        {
            // The roads list opens view-only, with no job check of its own.
            AtomNavMethods.StartDataRoadsActivity(this, new ViewRoadsParam { viewRoadsType = ViewRoadsType.ViewOnly });
        }

        private void roadStakeout_Click(object sender, EventArgs e)
        {
            if (!HasActiveJob()) return;
            var intent = new Intent(this, typeof(StakeoutAlignmentActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Both rows send this same parameter with isRoad and isGnss set, so the stakeout
            // screen cannot tell a survey request from a stakeout one.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentStakeoutParam { isRoad = true, isGnss = true, typeActivity = GetType() }));
            StartActivity(intent);
        }

        private void crossSectionManage_Click(object sender, EventArgs e)
        {
            if (!HasActiveJob()) return;
            var intent = new Intent(this, typeof(DataCrossSectionsActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The cross sections list opens view-only, and no typeActivity is passed.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewCrossSectionsParam { viewCrossSectionsType = ViewCrossSectionsType.ViewOnly }));
            StartActivity(intent);
        }
    }
}
