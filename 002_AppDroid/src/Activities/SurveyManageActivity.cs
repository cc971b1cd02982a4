/*
 * Shows the survey and stakeout menu and sends each menu choice to the matching survey or stakeout
 * screen. It reads the instrument type once at setup, then hides either the GNSS group or the
 * optical group of tiles. Each tile handler checks its preconditions, then calls
 * AtomMiscMethods.ConfirmBeforeSurvey with an integer id. The antenna and target fragments hand an
 * id back through their OnClose handlers, and those handlers turn it into an Intent for the next
 * activity. For optical instruments it also listens to handheld position updates to recheck the
 * license on a fixed schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ssi.Core.Portable.Enum;
using App.Services.Poco;
using Newtonsoft.Json;
using App.Droid.Fragments;
using App.Droid.Utils;
using App.Droid.Methods;

namespace App.Droid.Activities
{
    /// <summary>
    /// Orientation is locked to portrait. The listed configuration changes are handled by the
    /// running instance instead of recreating the activity, so the fields loaded in InitConfig
    /// survive a rotation or keyboard change.
    /// </summary>
    [Activity(Label = "SurveyManageActivity", Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class SurveyManageActivity : AtomBaseActivity
    {
        #region  Widget

        /// <summary>
        /// Container for all GNSS tiles. It is hidden in InitConfig when the instrument is optical.
        /// </summary>
        private LinearLayout layoutGnss;

        private RelativeLayout surveyPoint;

        private RelativeLayout surveyCtrlPoint;

        private RelativeLayout surveyOffset;

        private RelativeLayout surveyContinuous;

        private RelativeLayout surveyStopAndGo;

        private RelativeLayout surveyStatic;

        private RelativeLayout stakeoutPoint;

        private RelativeLayout stakeoutLine;

        private RelativeLayout stakeoutAlignment;

        /// <summary>
        /// Container for all optical tiles. It is hidden in InitConfig for any instrument type
        /// other than Optical.
        /// </summary>
        private LinearLayout layoutOptical;

        private RelativeLayout stationSetup;

        private RelativeLayout topoPointSurvey;

        private RelativeLayout surveyOffsetOptical;

        private RelativeLayout measureRounds;

        private RelativeLayout traverseSurvey;

        private RelativeLayout stakeoutPointOptical;
        private RelativeLayout stakeoutLineOptical;
        private RelativeLayout stakeoutAlignmentOptical;

        #endregion

        #region  Field

        /// <summary>
        /// Created by AtomMiscMethods.InitFragmentBeforeSurvey, with AntennaFragment_OnClose
        /// attached as its close handler. Every GNSS flow passes it to ConfirmBeforeSurvey.
        /// </summary>
        private AntennaFragment antennaFragment;
        /// <summary>
        /// Created together with antennaFragment, with TargetFragment_OnClose attached. Every
        /// confirm call passes both fragments, whatever the instrument type.
        /// </summary>
        private TargetFragment targetFragment;
        /// <summary>
        /// Set once in InitConfig. It decides which tile group is visible and is forwarded to every
        /// ConfirmBeforeSurvey call.
        /// </summary>
        private PositionInstrumentType instrumentType;
        /// <summary>
        /// The active job. It is reloaded in both InitConfig and OnResume, and a null value blocks
        /// GNSS survey and stakeout starts with an alert.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Last date on which the optical license check passed. It starts from the stored value and
        /// moves forward only when a check succeeds.
        /// </summary>
        private DateTime licenseDate;
        /// <summary>
        /// Counts PositionChanged events since subscribing. The license is checked only when the
        /// count is 0, 60 or 120, and the handler unsubscribes once the count passes 120.
        /// </summary>
        private int expiredLoop;

        #endregion
        
        #region  Base

        protected override void SetContentView()
        {
            // Binds the survey-manage layout. Every id looked up in FindViews must exist in it, or
            // the matching field is left unusable.
            base.SetContentView(Brimeto.Ems.App.SPSM.Droid.Resource.Layout.activity_survey_manage);
        }

        protected override void OnResume()
        {
            // After the base resume, the title is refreshed with the active job. The job field is
            // also reloaded so that a job chosen on another screen is used by the next tile click.
            base.OnResume();
            if (this.ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_survey_manage), PlateauService.jobService.ActiveJob);
            }
            // Click handlers read this field, not the service, so without this reload they would
            // keep acting on the job that was active when setup ran.
            this.jobPoco = PlateauService.jobService.GetActiveJob();
        }

        protected override void DestroyEvents()
        {
            // Detaches the license listener. The listener may already have removed itself after
            // 120 events or after an expired result.
            PlateauService.positionService.PositionChanged -= PositionService_PositionChanged;
            // Each detach is guarded by a null check, so teardown does not throw when a fragment
            // or view was never assigned.
            if (this.antennaFragment != null)
            {
                this.antennaFragment.OnClose -= AntennaFragment_OnClose;
            }
            if (this.targetFragment != null)
            {
                this.targetFragment.OnClose -= TargetFragment_OnClose;
            }
            if (this.surveyPoint != null)
            {
                this.surveyPoint.Click -= surveyPoint_Click;
            }
            if (this.surveyCtrlPoint != null)
            {
                this.surveyCtrlPoint.Click -= surveyCtrlPoint_Click;
            }
            if (this.surveyOffset != null)
            {
                this.surveyOffset.Click -= surveyOffset_Click;
            }
            if (this.surveyContinuous != null)
            {
                this.surveyContinuous.Click -= SurveyContinuous_Click;
            }
            if (this.surveyStopAndGo != null)
            {
                this.surveyStopAndGo.Click -= surveyStopAndGo_Click;
            }
            if (this.surveyStatic != null)
            {
                this.surveyStatic.Click -= surveyStatic_Click;
            }
            if (this.stakeoutPoint != null)
            {
                this.stakeoutPoint.Click -= stakeoutPoint_Click;
            }
            if (this.stakeoutLine != null)
            {
                this.stakeoutLine.Click -= stakeoutLine_Click;
            }
            if (this.stationSetup != null)
            {
                this.stationSetup.Click -= StationSetup_Click;
            }
            if (this.topoPointSurvey != null)
            {
                this.topoPointSurvey.Click -= TopoPointSurvey_Click;
            }
            if (this.surveyOffsetOptical != null)
            {
                this.surveyOffsetOptical.Click -= surveyOffsetOptical_Click;
            }
            if (this.traverseSurvey != null)
            {
                this.traverseSurvey.Click -= TraverseSurvey_Click;
            }
            if (this.stakeoutPointOptical != null)
            {
                this.stakeoutPointOptical.Click -= StakeoutPointOptical_Click;
            }
        }

        protected override void DestroyObjects()
        {

        }

        protected override void FindViews()
        {
            // Every tile is looked up through BaseViewMethods with the shared viewList. InitViews
            // later subscribes to all of these fields without null checks, so each id must
            // resolve.
            this.layoutGnss = BaseViewMethods.FindViewById<LinearLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.layout_gnss);
            this.surveyPoint = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_point);
            this.surveyCtrlPoint = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_control_point);
            this.surveyOffset = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_offset);
            this.surveyContinuous = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_continuous);
            this.surveyStopAndGo = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_stop_and_go);
            this.surveyStatic = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_static);
            this.stakeoutPoint = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_point);
            this.stakeoutLine = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_line);
            this.stakeoutAlignment = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_alignment);
            this.layoutOptical = BaseViewMethods.FindViewById<LinearLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.layout_optical);
            this.stationSetup = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stake_out_station_setup);
            this.topoPointSurvey = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_topo_point_survey);
            this.surveyOffsetOptical = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_survey_offset_optical);
            this.measureRounds = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cvw_Measure_rounds);
            this.traverseSurvey = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_traverse_survey);
            this.stakeoutPointOptical = BaseViewMethods.FindViewById<RelativeLayout>(viewList,this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_point_optimal);
            this.stakeoutLineOptical=BaseViewMethods.FindViewById<RelativeLayout>(viewList, (Activity)this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_line_Optimal);
            this.stakeoutAlignmentOptical=BaseViewMethods.FindViewById<RelativeLayout>(viewList, (Activity)this, Brimeto.Ems.App.SPSM.Droid.Resource.Id.cvw_survey_manage_stakeout_alignment_Optimal);

        }

        protected override void InitFields()
        {

        }

        protected override void InitConfig()
        {
            try
            {
                // The job is loaded here as well, so the field is set even before the first resume
                // refresh.
                this.jobPoco = PlateauService.jobService.GetActiveJob();
                this.instrumentType = PlateauService.utilService.GetInstrumentType();
                // Builds both confirmation fragments and wires their close callbacks to this
                // activity. The callbacks are how a confirmed choice comes back as an id.
                AtomMiscMethods.InitFragmentBeforeSurvey(this, this.instrumentType, out antennaFragment, out targetFragment, TargetFragment_OnClose, AntennaFragment_OnClose);
                // Optical mode hides the GNSS group, restores the stored license date, switches
                // position input to the handheld, and starts listening for positions to drive the
                // periodic license check.
                if (this.instrumentType == PositionInstrumentType.Optical)
                {
                    this.layoutGnss.Visibility = Android.Views.ViewStates.Gone;
                    this.licenseDate = PlateauService.utilService.GetOpticalLicenseDate();
                    PlateauService.positionService.UseHandheldAsPositionSource();
                    PlateauService.positionService.PositionChanged += PositionService_PositionChanged;
                }
                else
                    this.layoutOptical.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Setup may then stop partway, leaving fields
                // such as instrumentType or licenseDate at their defaults.
                ILogger Logger = this.Logger<SurveyManageActivity>();
                Logger.Error(ex.ToString());
            }
        }

        private void PositionService_PositionChanged(object sender, App.Services.Poco.PointPoco e)
        {
            // Checks run only on the 1st, 61st and 121st position event. Events in between just
            // increment the counter.
            if (expiredLoop==0 || expiredLoop == 60|| expiredLoop == 120)
            {
                // TimeSpan.Days is the whole-day part of the difference. For example, a stored
                // date of day 1 at 10:00 and an update at day 2 at 11:00 gives 1, so the check
                // runs. An update at day 2 at 09:00 gives 0 and is skipped, and so is any update
                // earlier than the stored date.
                if ((e.UpdateTime - this.licenseDate).Days > 0)
                {
                    // Expiry is judged from the position timestamp together with the installed
                    // package version name.
                    if (AtomLicenseMethod.IsLicenseExpired(e.UpdateTime, this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName))
                    {
                        // Stops listening at once, so later positions cannot raise the dialog a
                        // second time.
                        PlateauService.positionService.PositionChanged -= PositionService_PositionChanged;
                        // Both dialog callbacks close this activity. The first also opens
                        // LicenseActivity, with ClearTop and SingleTop, before closing.
                        BasePopupMethods.AlertConfirm(this, Resource.String.string_err_license_inconsistency, Resource.String.string_license_contact_valid, () =>
                        {
                            Intent intent = new Intent(this, typeof(LicenseActivity));
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                            this.StartActivity(intent);
                            this.Close();
                            return true;
                        }, null, 0, (obj, es) =>
                        {
                            this.Close();

                        }, true, Resource.String.string_go_buy_extend, 0);
                        // Right after showing the dialog, this activity is started again with
                        // ClearTop and SingleTop.
                        Intent intent_realod = new Intent(this, typeof(SurveyManageActivity));
                        intent_realod.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                        this.StartActivity(intent_realod);
                    }
                    else
                    {
                        // A passing check moves the reference date up to this position's time and
                        // saves it. The next check then fires only after another whole day has
                        // passed.
                        this.licenseDate = e.UpdateTime;
                        PlateauService.utilService.SetOpticalLicenseDate(this.licenseDate);
                    }
                }
            }
            // The counter grows on every event, whether or not a check ran. When it reaches 121
            // the listener detaches itself, so no further checks happen until it is subscribed
            // again.
            expiredLoop += 1;
            if (expiredLoop > 120)
            {
                PlateauService.positionService.PositionChanged -= PositionService_PositionChanged;
            }
        }

        protected override void InitViews()
        {
            // All seventeen tiles get their handlers here, including those in the hidden group.
            // The visibility set in InitConfig is what keeps the wrong group out of reach.
            this.surveyPoint.Click += surveyPoint_Click;
            this.surveyCtrlPoint.Click += surveyCtrlPoint_Click;
            this.surveyOffset.Click += surveyOffset_Click;
            this.surveyContinuous.Click += SurveyContinuous_Click;
            this.surveyStopAndGo.Click += surveyStopAndGo_Click;
            this.surveyStatic.Click += surveyStatic_Click;
            this.stakeoutPoint.Click += stakeoutPoint_Click;
            this.stakeoutLine.Click += stakeoutLine_Click;
            this.stakeoutAlignment.Click += this.StakeoutAlignment_Click;
            this.stationSetup.Click += StationSetup_Click;
            this.topoPointSurvey.Click += TopoPointSurvey_Click;
            this.surveyOffsetOptical.Click += surveyOffsetOptical_Click;
            this.measureRounds.Click += this.MeasureRounds_Click;
            this.traverseSurvey.Click += TraverseSurvey_Click;
            this.stakeoutPointOptical.Click += StakeoutPointOptical_Click;
            this.stakeoutLineOptical.Click += this.StakeoutLineOptical_Click;
            this.stakeoutAlignmentOptical.Click += this.StakeoutAlignmentOptical_Click;

        }

        #endregion

        #region  Events

        private void surveyPoint_Click(object sender, System.EventArgs e)
        {
            this.StartSurvey(SurveyGnssType.Point);
           
        }
        

        private void surveyOffset_Click(object sender, System.EventArgs e)
        {
            this.StartSurvey(SurveyGnssType.Offset);
        }

        private void surveyCtrlPoint_Click(object sender, System.EventArgs e)
        {
            // A control point is allowed only when the current position source is
            // RtkInternetNtrip. Any other source shows the instrument-detail prompt instead.
            if (PlateauService.positionService.Source != PositionProviderType.RtkInternetNtrip)
            {
                BasePopupMethods.AlertOK(this, Resource.String.string_input_instrument_detail_first);
            }
            else
            {
                this.StartSurvey(SurveyGnssType.CtrlPoint);
            }
        }

        private void SurveyContinuous_Click(object sender, System.EventArgs e)
        {
            this.StartSurvey(SurveyGnssType.Continuous);
        }

        /// <summary>
        /// Shared entry point for the point, offset, control point and continuous GNSS surveys. A
        /// missing job always blocks the start.
        /// </summary>
        private void StartSurvey(SurveyGnssType surveyType)
        {
            if (this.jobPoco == null)
            {
                BasePopupMethods.AlertOK(this, Resource.String.string_no_job);
                return;
            }
            // Only the Offset survey also needs a coordinate system on the job. The other types go
            // straight to the confirmation step.
            if (surveyType== SurveyGnssType.Offset)
            {
                if(!AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.string_need_setting_coordsys);
                    return;
                }
            }
            // The enum value is passed as an int. AntennaFragment_OnClose matches it against
            // SurveyGnssType to choose the next screen.
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)surveyType);
        }

        private void surveyStopAndGo_Click(object sender, System.EventArgs e)
        {
            // Stop-and-go needs a ready instrument before the receiver's capabilities are asked
            // for.
            if(!PlateauService.instrumentService.IsReady)
            {
                BasePopupMethods.AlertOK(this, Resource.String.string_input_instrument_detail_first);
                return;
            }

            // If no capability object comes back, the click silently does nothing: neither the
            // survey nor the unsupported alert is shown.
            var instrumentcapability = PlateauService.receiverService.GetGnssInstrumentCapability();
            if (instrumentcapability != null)
            {
                foreach (var itemLogSessionType in instrumentcapability.SupportSurveyLogSessionType)
                {
                    // This is a substring test, so any session type containing "FastStatic"
                    // qualifies, including the "OnController" variant. The first match starts the
                    // survey and returns.
                    if (itemLogSessionType.Contains("FastStatic") || itemLogSessionType.Contains("FastStaticOnController"))
                    {
                        AtomMiscMethods.ConfirmBeforeSurvey(this, instrumentType, this.antennaFragment, this.targetFragment,(int)SurveyGnssType.FastStatic);
                        return;
                    }
                }
                // Reached when no listed session type matches, including when the list is empty.
                BasePopupMethods.AlertOK(this, Resource.String.string_not_support_sop);

            }

        }

        private void surveyStatic_Click(object sender, System.EventArgs e)
        {
            // The static survey follows the same gate as stop-and-go, but looks for "StaticSingle"
            // and starts SurveyGnssType.StaticSingle.
            if (!PlateauService.instrumentService.IsReady)
            {
                BasePopupMethods.AlertOK(this, Resource.String.string_input_instrument_detail_first);
                return;
            }

            var instrumentcapability = PlateauService.receiverService.GetGnssInstrumentCapability();

            if (instrumentcapability != null)
            {
                foreach (var itemLogSessionType in instrumentcapability.SupportSurveyLogSessionType)
                {
                    if (itemLogSessionType.Contains("StaticSingle") || itemLogSessionType.Contains("StaticSingleOnController"))
                    {
                        AtomMiscMethods.ConfirmBeforeSurvey(this, instrumentType, this.antennaFragment, this.targetFragment,(int)SurveyGnssType.StaticSingle);
                        return;
                    }
                }
                // Shown when the receiver reports capabilities but none of them contain
                // "StaticSingle".
                BasePopupMethods.AlertOK(this, Resource.String.string_not_support_static);
            }

        }

        private void stakeoutPoint_Click(object sender, System.EventArgs e)
        {
            this.StartStakeout((int)StakeoutGnssType.Point);
        }

        private void stakeoutLine_Click(object sender, System.EventArgs e)
        {
            // The labels and actions are added in the same order, so the nth label goes with the
            // nth action. Any new option must be added to both lists at the same position.
            List<string> itemStrings = new List<string>();
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_straight_line));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_arc));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_transition));
            // Each action sends a StakeoutGnssType value through StartStakeout.
            // AntennaFragment_OnClose later maps that value to a LineType.
            List<Action> MethdoList = new List<Action>();
            MethdoList.Add(new System.Action(() =>
            {
                this.StartStakeout((int)StakeoutGnssType.StraintLine);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                this.StartStakeout((int)StakeoutGnssType.Arc);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                this.StartStakeout((int)StakeoutGnssType.Transition);
            }));

            BasePopupMethods.AlertSelect(this, itemStrings, MethdoList, "", null);
        }

        private void StakeoutAlignment_Click(object sender, EventArgs e)
        {
            this.StartStakeout((int)StakeoutGnssType.Alignment);
        }

        /// <summary>
        /// Gate for all GNSS stakeouts. Unlike StartSurvey, a coordinate system is required for
        /// every stakeout type, and a missing job shows the same coordinate-system alert.
        /// </summary>
        private void StartStakeout(int closeId)
        {
            // Because of short-circuit evaluation, jobPoco.CoordSys is read only when the job is
            // not null.
            if (this.jobPoco == null || (this.jobPoco != null && !AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys)))
            {
                BasePopupMethods.AlertOK(this, Brimeto.Ems.App.SPSM.Droid.Resource.String.string_need_setting_coordsys);
                return;
            }
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, closeId);
        }

        private void AntennaFragment_OnClose(int id)  
        {
            // Any id defined in SurveyGnssType is treated as a survey. Every other id falls
            // through to the stakeout branch, so a StakeoutGnssType value that matched a
            // SurveyGnssType number would be routed as a survey.
            if (Enum.GetValues(typeof(SurveyGnssType)).Cast<int>().Contains(id))
            {
                if (id == (int)SurveyGnssType.StaticSingle)
                {
                    // jump to static constant survey
                    Intent intent = new Intent(this, typeof(App.Droid.Activities.StaticActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    this.StartActivity(intent);
                }
                else if (id == (int)SurveyGnssType.FastStatic)
                {
                    Intent intent = new Intent(this, typeof(App.Droid.Activities.StopAndGoActivity));
                    // StopAndGoActivity gets an empty ActivityNavParam, serialized as JSON under
                    // ConstValue.NavToKey.
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam()));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    this.StartActivity(intent);

                }
                else
                {
                    // The remaining survey types all open the generic GNSS survey screen, with the
                    // type and this activity's type passed along.
                    AtomNavMethods.StartSurveyGnssActivity(this, new SurveyGnssParam() { surveyType = (SurveyGnssType)id, typeActivity = this.GetType() });
                }

            }
            else
            {


                // Point and Alignment are matched explicitly. Any other non-survey id opens
                // StakeoutLineActivity.
                Intent intent;
                if (id == (int)StakeoutGnssType.Point)
                {
                    intent = new Intent(this, typeof(StakeoutPointActivity));
                }
                else if (id == (int)StakeoutGnssType.Alignment)
                {
                    intent = new Intent(this, typeof(StakeoutAlignmentActivity));
                    // Alignment stakeout is opened with isRoad set to false.
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentStakeoutParam() { isRoad = false }));
                }
                else
                {
                    intent = new Intent(this, typeof(StakeoutLineActivity));
                    // Defaults to StraightLine, so a line stakeout id that matches none of the
                    // three cases still opens a straight-line stakeout.
                    LineType linetype = LineType.StraightLine;
                    if (id == (int)StakeoutGnssType.StraintLine)
                    {
                        linetype = LineType.StraightLine;
                    }
                    else if (id == (int)StakeoutGnssType.Arc)
                    {
                        linetype = LineType.Arc;
                    }
                    else if (id == (int)StakeoutGnssType.Transition)
                    {
                        linetype = LineType.Transition;
                    }
                    // The line type and this activity's type reach the line screen as JSON under
                    // ConstValue.NavToKey.
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new LineStakeoutParam() { typeActivity = this.GetType(), lineType = linetype }));
                }
                // Every stakeout route uses ClearTop and SingleTop. If the target activity is
                // already on the back stack, the activities above it are cleared.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
        }

        private void StationSetup_Click(object sender, EventArgs e)
        {
            // The validation call presumably shows its own message, since this handler just
            // returns when the check fails.
            if (!AtomValidateMethods.IsInstrumentAndJobAvailable(this, this.jobPoco))
            {
                return;
            }
            List<string> itemStrings = new List<string>();
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_new_station_setup));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_add_setup_point));
            List<Action> MethdoList = new List<Action>();
            MethdoList.Add(new System.Action(() =>
            {
                // The ids 1 and 2 are literal values that TargetFragment_OnClose reads as new
                // setup (1) and add setup point (2).
                AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, 1);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, 2);
            }));
            BasePopupMethods.AlertSelect(this,  itemStrings, MethdoList, "", null);
        }

        private void TopoPointSurvey_Click(object sender, EventArgs e)
        {
            // Every optical survey and stakeout handler uses this one gate and returns quietly
            // when it fails.
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            // The SurveyOpticalType value comes back through TargetFragment_OnClose, which hands
            // TopoPoint, Offset and MeasureRounds to StartSurveyOptical.
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)SurveyOpticalType.TopoPoint);
        }

        private void surveyOffsetOptical_Click(object sender, System.EventArgs e)
        {
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)SurveyOpticalType.Offset);
        }

        private void MeasureRounds_Click(object sender, EventArgs e)
        {
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)SurveyOpticalType.MeasureRounds);
        }

        /// <summary>
        /// Called only from TargetFragment_OnClose, after the target confirmation. It opens the
        /// optical survey screen for the current job and type.
        /// </summary>
        private void StartSurveyOptical(SurveyOpticalType surveyType)
        {
            AtomNavMethods.StartSurveyOpticalActivity(this.jobPoco, this, new SurveyOpticalParam() { surveyType = surveyType, typeActivity = this.GetType() });
        }

        private void StakeoutPointOptical_Click(object sender, System.EventArgs e)
        {
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)StakeoutOpticalType.Point);
        }

        private void StakeoutLineOptical_Click(object sender, System.EventArgs e)
        {
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            // This uses the same parallel label and action lists as the GNSS line menu, but the
            // ids are StakeoutOpticalType values, and each choice goes through the confirmation
            // step before any screen opens.
            List<string> itemStrings = new List<string>();
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_straight_line));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_arc));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.item_transition));
            List<Action> MethdoList = new List<Action>();
            MethdoList.Add(new System.Action(() =>
            {
                AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)StakeoutOpticalType.StraintLine);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)StakeoutOpticalType.Arc);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)StakeoutOpticalType.Transition);
            }));
            BasePopupMethods.AlertSelect(this, itemStrings, MethdoList, "", null);
        }

        private void StakeoutAlignmentOptical_Click(object sender, EventArgs e)
        {
            if (!AtomValidateMethods.CanDoOpticalSurvey(this, this.jobPoco))
            {
                return;
            }
            AtomMiscMethods.ConfirmBeforeSurvey(this, this.instrumentType, this.antennaFragment, this.targetFragment, (int)StakeoutOpticalType.Alignment);
        }


        private void TraverseSurvey_Click(object sender, EventArgs e)
        {
            // Traverse uses the same instrument-and-job check as station setup. The three choices
            // then go straight to their screens, with no confirmation fragment.
            if (!AtomValidateMethods.IsInstrumentAndJobAvailable(this, this.jobPoco))
            {
                return;
            }
            List<string> itemStrings = new List<string>();
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_define_new_traverse));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_view_select_existing_traverse));
            itemStrings.Add(this.Resources.GetString(Brimeto.Ems.App.SPSM.Droid.Resource.String.string_view_add_points_existing_traverse));
            List<Action> MethdoList = new List<Action>();
            MethdoList.Add(new System.Action(() =>
            {
                Intent intent = new Intent(this, typeof(TraverseNewActivity));
                // Defining a new traverse from this menu passes fromDefine set to false.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new TraverseNewParam() { fromDefine = false }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }));
            MethdoList.Add(new System.Action(() =>
            {
                Intent intent = new Intent(this, typeof(DataTraversesActivity));
                // The job object itself is serialized into the navigation parameter, so the
                // traverse list screen receives a copy of the job as it was at click time.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ViewTraversesParam { jobPoco = this.jobPoco, viewTraversesType = ViewTraversesType.ViewAndSelect }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }));

            MethdoList.Add(new System.Action(() =>
            {
                // jobPoco is read when the option is chosen, not when the menu was built. Without
                // a last traverse the user is asked to find or create one first.
                if (this.jobPoco.LastTraverse == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.string_traverse_find_or_create);
                    return;
                }
                Intent intent = new Intent(this, typeof(TraversePointsActivity));
                // The last traverse is passed as the generic poco, together with this activity's
                // type.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam() { poco = this.jobPoco.LastTraverse, typeActivity = this.GetType() }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }));

            BasePopupMethods.AlertSelect(this,  itemStrings, MethdoList, "", null);
        }
        #endregion


        private void TargetFragment_OnClose(int id)
        {
            // Station setup ids are checked first. Any StakeoutOpticalType or SurveyOpticalType
            // value equal to 1 or 2 would therefore open station setup instead.
            if (id == 1 || id == 2)
            {
                Intent intent = new Intent(this, typeof(App.Droid.Activities.StationSetupActivity));
                // The new-or-existing choice is carried as isNew, which is true only for id 1.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new StationSetupParam() { isNew = (id == 1), typeActivity = this.GetType() }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
            else if (id == (int)SurveyOpticalType.TopoPoint || id == (int)SurveyOpticalType.Offset || id == (int)SurveyOpticalType.MeasureRounds)
            {
                StartSurveyOptical((SurveyOpticalType)id);
            }
            else if (id == (int)StakeoutOpticalType.Point)
            {
                // Optical point stakeout gets only this activity's type in its navigation
                // parameter.
                Intent intent = new Intent(this, typeof(StakeoutPointOpticalActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam() {  typeActivity = this.GetType() }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);

            }
            else if (id == (int)StakeoutOpticalType.StraintLine || id == (int)StakeoutOpticalType.Arc || id == (int)StakeoutOpticalType.Transition)
            {
                Intent intent = new Intent(this, typeof(StakeoutLineOpticalActivity));
                // Same mapping as the GNSS line branch, but from StakeoutOpticalType values,
                // opening the optical line screen. An unmatched id keeps StraightLine.
                LineType linetype = LineType.StraightLine;
                if (id == (int)StakeoutOpticalType.StraintLine)
                {
                    linetype = LineType.StraightLine;
                }
                else if (id == (int)StakeoutOpticalType.Arc)
                {
                    linetype = LineType.Arc;
                }
                else if (id == (int)StakeoutOpticalType.Transition)
                {
                    linetype = LineType.Transition;
                }
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new LineStakeoutParam() { typeActivity = this.GetType(), lineType = linetype }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);

            }
            else if (id == (int)StakeoutOpticalType.Alignment)
            {
                // Optical alignment stakeout also passes isRoad set to false. Any id matching no
                // branch here is ignored and no screen opens.
                Intent intent = new Intent(this, typeof(StakeoutAlignmentOpticalActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentStakeoutParam() { isRoad = false }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
        }
    }
}
