/*
 * Three Android activities for a surveying app, each built on a base activity whose lifecycle
 * hooks (SetContentView, FindViews, InitViews, DestroyEvents and others) are overridden here.
 * TargetActivity hosts one TargetFragment and finishes when that fragment raises OnClose.
 * ToolsActivity shows four tiles that open the import, export, define and cogo screens; define and
 * cogo first check the active job in the shared PlateauService. TotalStationActivity pages between
 * an instrument connection tab and a properties tab. Navigation passes its parameters as JSON
 * strings under ConstValue.NavToKey, with ClearTop and SingleTop flags set on each intent built
 * here except the point screen's.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    [Activity(Label = "TargetActivity", Icon = "@drawable/ic_action_atom",
                      ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection,
                      ScreenOrientation = ScreenOrientation.Portrait)]
    public class TargetActivity : AtomFragmentBaseActivity
    {
        /// <summary>
        /// Assigned only by GetFragment, which replaces it on each call.
        /// </summary>
        TargetFragment targetFragment;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Resource.Id.targetFragment has to exist in the layout chosen by the SetContentView
            // override below, since that is the container id handed to the base loader along with
            // the saved bundle and launching Intent.
            LoadFragment(bundle, Resource.Id.targetFragment, Intent, false);
        }

        /// <summary>
        /// Each call builds a new fragment and subscribes to its OnClose, so a close from whichever
        /// fragment is current finishes this activity.
        /// </summary>
        protected override Fragment GetFragment()
        {
            targetFragment = new TargetFragment();
            targetFragment.OnClose += TargetFragment_OnClose;
            return targetFragment;
        }

        /// <summary>
        /// The id argument is ignored; any close request from the fragment ends the activity.
        /// </summary>
        private void TargetFragment_OnClose(int id)
        {
            Close();
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.target);
        }

        /// <summary>
        /// The title is reset on every resume, so it reflects the job that is active at that
        /// moment. The null check covers themes that supply no action bar.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar,
                                              Resources.GetString(Resource.String.fieldbookTitle),
                                              PlateauService.jobService.ActiveJob);
        }

        /// <summary>
        /// These hooks are empty because the fragment owns all visible content here.
        /// </summary>
        protected override void DestroyEvents() { }

        protected override void DestroyObjects() { }

        protected override void FindViews() { }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews() { }
    }

    [Activity(Label = "ToolsActivity", Icon = "@drawable/ic_action_atom",
                      ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection,
                      ScreenOrientation = ScreenOrientation.Portrait)]
    public class ToolsActivity : AtomBaseActivity
    {
        /// <summary>
        /// The four tiles stay null until FindViews assigns them.
        /// </summary>
        RelativeLayout import, export, define, cogo;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_tool);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar,
                                              Resources.GetString(Resource.String.tools),
                                              PlateauService.jobService.ActiveJob);
        }

        /// <summary>
        /// The null checks let teardown run even if FindViews never assigned a tile. Removing a
        /// handler that was never added has no effect on a C# event.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (import != null)
                import.Click -= import_Click;
            if (export != null)
                export.Click -= export_Click;
            if (define != null)
                define.Click -= define_Click;
            if (cogo != null)
                cogo.Click -= cogo_Click;
        }

        protected override void DestroyObjects() { }

        protected override void FindViews()
        {
            import = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.importLayout);
            export = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.exportLayout);
            define = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.defineLayout);
            cogo = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogoLayout);
        }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        /// <summary>
        /// These four subscriptions are the ones DestroyEvents removes; both methods need to be
        /// updated together.
        /// </summary>
        protected override void InitViews()
        {
            import.Click += import_Click;
            export.Click += export_Click;
            define.Click += define_Click;
            cogo.Click += cogo_Click;
        }

        private void cogo_Click(object sender, EventArgs e)
        {
            var job = PlateauService.jobService.GetActiveJob();
            // Cogo is blocked when there is no active job, or when the job has neither a
            // coordinate system nor a grid scale. A job with only a grid scale passes, as does one
            // with only a coordinate system.
            if (job == null || (job != null && !AtomValidateMethods.IsCoordSysExist(job.CoordSys) && !AtomValidateMethods.IsGridScale(job.CoordSys))) {
                BasePopupMethods.AlertOK(this, Resource.String.jobWithNoCoordinateSystem);
            } else {
                Intent it = new Intent(this, typeof(CogoManageActivity));
                // With ClearTop and SingleTop, an existing CogoManageActivity on the back stack is
                // brought forward, and the activities above it are cleared, instead of a second
                // copy being stacked.
                it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(it);
            }
        }

        private void define_Click(object sender, EventArgs e)
        {
            // Every define option needs an open job, so this is checked once before the menu is
            // built.
            if (PlateauService.jobService.GetActiveJob() == null) {
                BasePopupMethods.AlertOK(this, Resource.String.noFileOpenned);
                return;
            }

            // Labels and actions are parallel lists matched by index. For example, entry 2 is the
            // arc label and runs the third action, which opens DefineLineActivity with
            // LineType.Arc. Reordering one list without the other sends taps to the wrong screen.
            var strings = new List<string> {
                Resources.GetString(Resource.String.point),
                Resources.GetString(Resource.String.line),
                Resources.GetString(Resource.String.arc),
                Resources.GetString(Resource.String.spiral),
                Resources.GetString(Resource.String.horizontalAlignment)
            };

            var actions = new List<Action> {
                () => AtomNavMethods.StartDefinePointActivity(this, new DefineParam(), -1),
                () => {
                    Intent it = new Intent(this, typeof(DefineLineActivity));
                    it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    // The line type travels as serialized DefineLinesParam, so DefineLineActivity
                    // has to deserialize that same type from NavToKey.
                    it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DefineLinesParam { lineType = LineType.StraightLine }));
                    StartActivity(it);
                },
                () => {
                    Intent it = new Intent(this, typeof(DefineLineActivity));
                    it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DefineLinesParam { lineType = LineType.Arc }));
                    StartActivity(it);
                },
                () => {
                    Intent it = new Intent(this, typeof(DefineLineActivity));
                    it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    // The spiral label maps to LineType.Transition.
                    it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DefineLinesParam { lineType = LineType.Transition }));
                    StartActivity(it);
                },
                () => {
                    // A second picker follows the same index pairing. It has two labels, better
                    // and plus, matched to the two onClicks added below.
                    var horizontalAlignment = new List<string> {
                        Resources.GetString(Resource.String.better),
                        Resources.GetString(Resource.String.plus)
                    };

                    var onClicks = new List<Action>();
                    onClicks.Add(() => {
                        Intent it = new Intent(this, typeof(AlignmentHorizontalActivity));
                        it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                        // Both choices open AlignmentHorizontalActivity as OperationType.New. They
                        // differ only in the AlignmentHorizontalDefineMethod sequence.
                        it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam {
                            method = Services.Roads.AlignmentHorizontalDefineMethod.ARC_ARC_SPI_SPI_LINE_LINE,
                            type = OperationType.New
                        }));
                        StartActivity(it);
                    });
                    onClicks.Add(() => {
                        Intent it = new Intent(this, typeof(AlignmentHorizontalActivity));
                        it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                        it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam {
                            method = Services.Roads.AlignmentHorizontalDefineMethod.LINE_LINE_ARC_ARC_SPI_SPI,
                            type = OperationType.New
                        }));
                        StartActivity(it);
                    });

                    BasePopupMethods.AlertSelect(this, horizontalAlignment, onClicks);
                }
            };

            // Traverse is added only for a Brimeto total station, and always last, so its label
            // and action are appended together to keep both lists aligned.
            if (PlateauService.utilService.GetInstrumentType() == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.BrimetoTotalStation) {
                strings.Add(Resources.GetString(Resource.String.traverse));
                actions.Add(() => {
                    // Readiness is checked when traverse is tapped, not when the menu is built.
                    // The entry therefore appears for a total station even while it is
                    // disconnected, and only shows this alert.
                    if (!PlateauService.instrumentService.IsReady) {
                        BasePopupMethods.AlertOK(this, Resource.String.pleaseConnectTotalStation);
                        return;
                    }

                    Intent it = new Intent(this, typeof(TraverseNewActivity));
                    // fromDefine is set so the traverse screen is told it was opened from this
                    // menu.
                    it.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = true }));
                    it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    StartActivity(it);
                });
            }
            // The list holds five entries, or six when the instrument type is a total station.
            BasePopupMethods.AlertSelect(this, strings, actions);
        }

        private void export_Click(object sender, EventArgs e)
        {
            // Export, like import below, opens without any active-job check, unlike define and
            // cogo.
            Intent it = new Intent(this, typeof(ExportManageActivity));
            it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(it);
        }

        private void import_Click(object sender, EventArgs e)
        {
            Intent it = new Intent(this, typeof(ImportManageActivity));
            it.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(it);
        }
    }

    [Activity(Label = "ReceiverActivity", Icon = "@drawable/ic_action_atom",
                      ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection,
                      ScreenOrientation = ScreenOrientation.Portrait)]
    public class TotalStationActivity : AtomBaseActivity
    {
        SlideViewPager viewPager;
        InstrumentConnectFragment connectFragment;
        InstrumentPropertyFragment propertyFragment;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_total_station_settings);
        }

        /// <summary>
        /// Unlike the other two activities, the title is set here and not in OnResume, so it shows
        /// the job that was active when this screen was initialized. The pager is built before
        /// base.Initialize runs.
        /// </summary>
        protected override void Initialize()
        {
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar,
                                              Resources.GetString(Resource.String.totalStationTitle),
                                              PlateauService.jobService.ActiveJob);
            InitSlideViewPager();
            base.Initialize();
        }

        protected override void DestroyEvents() { }

        protected override void DestroyObjects() { }

        private void InitSlideViewPager()
        {
            // The viewPager id is expected in activity_total_station_settings, the layout set
            // above.
            viewPager = BaseViewMethods.FindViewById<SlideViewPager>(viewList, this, Resource.Id.viewPager);
            connectFragment = new InstrumentConnectFragment();
            propertyFragment = new InstrumentPropertyFragment();

            var titles = new List<string>();
            var fragments = new List<Android.Support.V4.App.Fragment>();
            // Both fragments are constructed just above, so both tabs are added: connect first,
            // then properties. Titles and fragments must stay index-aligned for the pager.
            if (connectFragment != null) {
                titles.Add(Resources.GetString(Resource.String.connect));
                fragments.Add(connectFragment);
            }
            if (propertyFragment != null) {
                titles.Add(Resources.GetString(Resource.String.properties));
                fragments.Add(propertyFragment);
            }


            // The pager gets the support fragment manager, the screen width in pixels and the
            // shared title color.
            viewPager.Initialize(titles, SupportFragmentManager, fragments, Resources.DisplayMetrics.WidthPixels, BaseMethods.GetViewPagerTitleColor());
        }

        /// <summary>
        /// connectFragment is assigned only in InitSlideViewPager, so this must not be called
        /// before Initialize has run.
        /// </summary>
        public void SetNewDevice(List<DevicePoco> pocos)
        {
            connectFragment.SetNewDevice(pocos);
        }

        /// <summary>
        /// No request codes are handled here; results pass straight to the base class.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void FindViews() { }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews() { }
    }
}
