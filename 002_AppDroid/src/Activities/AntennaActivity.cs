/*
 * Shows the antenna fragment in the antennatype_layout container and closes when the fragment
 * raises OnClose. The handler added in GetFragment is removed again in DestroyEvents.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    /// <summary>
    /// The antenna settings opened from the GNSS instrument panel: the antenna fragment alone,
    /// as TargetActivity holds the target fragment; closing the fragment closes the screen.
    /// </summary>
    [Activity(Label = "AntennaActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class AntennaActivity : AtomFragmentBaseActivity
    {
        AntennaFragment antennaFragment;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LoadFragment(bundle, Resource.Id.antennatype_layout, Intent, false);
        }

        protected override Fragment GetFragment()
        {
            antennaFragment = new AntennaFragment();
            // OnClose is the only link between fragment and screen, and the id it passes is not
            // used.
            antennaFragment.OnClose += AntennaFragment_OnClose;
            return antennaFragment;
        }

        private void AntennaFragment_OnClose(int id)
        {
            Close();
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.antenna);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.antenna), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents()
        {
            // The field stays null if GetFragment never ran, hence the check.
            if (antennaFragment != null)
                antennaFragment.OnClose -= AntennaFragment_OnClose;
        }

        protected override void DestroyObjects() { }

        /// <summary>
        /// The screen finds and wires no views of its own; the fragment supplies the content.
        /// </summary>
        protected override void FindViews() { }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews() { }
    }
}
