/*
 * Runs a cross-section survey screen built from two fragments: an operation fragment placed in the
 * operation layout, and a position-report fragment added only when the navigation parameter marks
 * the survey as GNSS. The activity relays between the two. Events raised by the operation fragment
 * freeze the position report, unfreeze it, or ask whether it is reporting, and the activity
 * forwards each one to the position fragment. Both fragments get the activity's intent extras as
 * their arguments. Leaving through Home or Back saves the job first, and releasing volume-down
 * takes a measurement.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Adapter;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V4.View;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "SurveyCrossSectionActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection))]
    public class SurveyCrossSectionActivity : AtomBaseActivity
    {
        FrameLayout cameraBubbleLevelingLayout;
        FrameLayout positionLayout;
        PositionReportFragment positionReportFragment;
        FrameLayout operationLaout;
        SurveyCrossSectionOperationFragment surveyCrossSectionFragment;
        CrossSectionSurveyParam param;
        #region Events
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.SurveyCrossSectionLayout);
        }

        protected override void Initialize()
        {
            // The survey parameter is read from the JSON extra first because its isGnss flag
            // decides below whether a position fragment is created at all.
            param = JsonConvert.DeserializeObject<CrossSectionSurveyParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                // Each action pairs an action-bar view id with its handler: the preview button
                // opens the point list and the map button opens the map.
                actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Id.action_preview, Preview),
                    new CustomViewAction(Resource.Id.action_map, ShowMap)
                };
                this.actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ActionBarPreviewMap, actions);
            }

            // For non-GNSS surveys positionReportFragment stays null, so ShowMap leaves the map
            // centre unset.
            if (param.isGnss)
            {
                InitPositionReport();
            }

            InitSurveyOperation();
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.title_Cross_section_survey), PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Detaches exactly the handlers attached in InitPositionReport and InitSurveyOperation.
        /// The null checks cover a fragment that was never created, either because the survey is
        /// not GNSS or because its layout was not found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (positionReportFragment != null)
                positionReportFragment.OnClose -= PositionReportFragment_OnClose;
            if (surveyCrossSectionFragment != null)
            {
                surveyCrossSectionFragment.OnUnFreezePosition -= SurveyCrossSectionFragment_OnUnFreezePosition;
                surveyCrossSectionFragment.OnDoAfterSavePointForPosition -= SurveyCrossSectionFragment_OnDoAfterSavePointForPosition;
                surveyCrossSectionFragment.OnIsPosReporting -= SurveyCrossSectionFragment_OnIsPosReporting;
            }
        }

        protected override void DestroyObjects() { }

        #region CrossSectionPosition
        /// <summary>
        /// Init Position
        /// </summary>
        void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.position_layout);
            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;
                // The fragment receives the same extras as the activity, including the JSON
                // navigation parameter.
                positionReportFragment.Arguments = Intent.Extras;
                // A freshly constructed fragment is not yet added, so this transaction runs on
                // every call. Replace swaps out any fragment already in the position layout.
                if (!positionReportFragment.IsAdded)
                {
                    var trasaction = FragmentManager.BeginTransaction();
                    trasaction.Replace(Resource.Id.position_layout, positionReportFragment);
                    trasaction.Commit();
                }
            }
        }

        /// <summary>
        /// Dismissing the position report closes the whole survey activity, not just the fragment.
        /// </summary>
        private void PositionReportFragment_OnClose()
        {
            Close();
        }
        #endregion

        #region CrossSectionSurvey
        /// <summary>
        /// Init Cross Section Survey
        /// </summary>
        void InitSurveyOperation()
        {
            operationLaout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.operation_layout);
            if (operationLaout != null)
            {
                surveyCrossSectionFragment = new SurveyCrossSectionOperationFragment();
                surveyCrossSectionFragment.OnUnFreezePosition += SurveyCrossSectionFragment_OnUnFreezePosition;
                surveyCrossSectionFragment.OnDoAfterSavePointForPosition += SurveyCrossSectionFragment_OnDoAfterSavePointForPosition;
                surveyCrossSectionFragment.OnIsPosReporting += SurveyCrossSectionFragment_OnIsPosReporting;
                // Shares the activity's extras with the fragment, as the position fragment does.
                surveyCrossSectionFragment.Arguments = Intent.Extras;
                if (!surveyCrossSectionFragment.IsAdded)
                {
                    var trasaction = FragmentManager.BeginTransaction();
                    trasaction.Replace(Resource.Id.operation_layout, surveyCrossSectionFragment);
                    trasaction.Commit();
                }
            }
        }

        /// <summary>
        /// Resumes live position updates after a frozen save. The colour reflects the instrument:
        /// black when the instrument service is ready, red when it is not.
        /// </summary>
        void SurveyCrossSectionFragment_OnUnFreezePosition()
        {
            positionReportFragment.IsFreezeReport = false;
            if (PlateauService.instrumentService.IsReady)
            {
                positionReportFragment.SetPostionColor(Color.Black);
            }
            else
            {
                positionReportFragment.SetPostionColor(Color.Red);
            }
        }

        /// <summary>
        /// Shows the point just saved. When freeze is true, the report stops updating and turns
        /// blue until OnUnFreezePosition clears the freeze.
        /// </summary>
        void SurveyCrossSectionFragment_OnDoAfterSavePointForPosition(PointPoco position, bool freeze)
        {
            positionReportFragment.ShowPositionInfoAfterSave(position);
            if (freeze)
            {
                positionReportFragment.IsFreezeReport = true;
                positionReportFragment.SetPostionColor(Color.Blue);
            }
        }

        /// <summary>
        /// Lets the operation fragment ask whether the position fragment is currently reporting.
        /// </summary>
        bool SurveyCrossSectionFragment_OnIsPosReporting()
        {
            return positionReportFragment.IsPosReporting;
        }
        #endregion

        protected override void FindViews()
        {
            // The camera bubble-leveling panel exists in the layout but is always hidden on this
            // screen.
            cameraBubbleLevelingLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.camera_bubble_leveling_layout);
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
        }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews() { }
        #endregion

        #region ActionBar
        void Preview(object sender, EventArgs e)
        {
            // Restricts the point list to the active job and records this activity's type. The
            // list is started under the survey_preview_point_list request code.
            var param = new ViewPointsParam()
            {
                typeActivity = GetType(),
                viewPointsType = ViewPointsType.ViewOnlyActiveJob
            };
            AtomNavMethods.StartDataPointsActivity(this, param, AtomRequestCode.survey_preview_point_list);
        }

        /// <summary>
        /// Opens the map centred on the last reported position when the job is a satellite job.
        /// Errors are only logged.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                var param = new MapParam();
                if (positionReportFragment != null)
                {
                    // LastPoint becomes the map centre only when a position fragment exists;
                    // otherwise centerPoint keeps its default.
                    param.centerPoint = positionReportFragment.LastPoint;
                }
                param.operationType = MapOperationType.ViewAll;
                Intent intent = new Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                // ClearTop with SingleTop reuses a MapActivity already in the task and closes the
                // activities above it, so repeated taps do not stack map screens.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion
        #region options menu
        /// <summary>
        /// Saves the job through the operation fragment before navigation. It always returns true,
        /// so callers always go on to base handling.
        /// </summary>
        bool Exit()
        {
            surveyCrossSectionFragment.SaveJob();
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int itemId = item.ItemId;
                // Home saves the job and then lets the base class navigate, and the event is
                // reported as handled either way. Any exception, including one from SaveJob, is
                // logged and reported as unhandled.
                if (itemId == Android.Resource.Id.Home)
                {
                    if (Exit())
                    {
                        base.OnOptionsItemSelected(item);
                    }
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }
        #endregion
        #region KeyEvent

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // Back is handled on key release: the job is saved before the base class processes
                // the key, and the key counts as consumed.
                if (keyCode == Keycode.Back)
                {
                    if (Exit())
                    {
                        base.OnKeyUp(keyCode, e);
                    }
                    return true;
                }
                // Releasing volume-down takes a measurement in the operation fragment instead of
                // adjusting the volume.
                if (keyCode == Keycode.VolumeDown)
                {
                    surveyCrossSectionFragment.Measure();
                    return true;
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Volume-down presses are consumed here so the system volume does not change. The
            // measurement itself waits for the key-up in OnKeyUp.
            if (keyCode == Keycode.VolumeDown)
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        #endregion
    }
}
