/*
 * Shows the contact screen through ContactUsBaseActivity and adds an instrument panel to the
 * options menu. OnCreateOptionsMenu creates the panel and keeps a reference to it, and
 * DestroyObjects disposes of it later. OnResume sets the title from the active job; most of the
 * other lifecycle hooks are empty or defer to the base class.
 */
using Android.App;
using Android.Content.PM;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using static App.Droid.Utils.InstrumentPanelBase;

namespace App.Droid.Activities {
    [Activity(Label = "ImportManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
                                                                                        Android.Content.PM.ConfigChanges.Orientation |
                                                                                        Android.Content.PM.ConfigChanges.KeyboardHidden |
                                                                                        Android.Content.PM.ConfigChanges.ScreenSize |
                                                                                        Android.Content.PM.ConfigChanges.Locale |
                                                                                        Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class ContactUsActivity : ContactUsBaseActivity {
        /// <summary>
        /// Holds the panel built for the options menu so it can be disposed of in DestroyObjects.
        /// </summary>
        private Utils.InstrumentPanelBase instrumentPanel;

        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu) {
            PositionInstrumentType type = PlateauService.utilService.GetInstrumentType();
            // The panel depends on the instrument type reported by the util service when the menu
            // is built. Close is passed in as a callback, along with decimalSeparator.
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(type, MenuInflater, menu, this, Close, decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnResume() {
            base.OnResume();
            if (this.ActionBar != null)
                AtomActionBarMethods.SetTitle(this.ActionBar,
                    this.Resources.GetString(Resource.String.contact_us), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents() {

        }

        protected override void DestroyObjects() {
            // The field stays null if the options menu was never created, so disposal is skipped
            // in that case.
            if (instrumentPanel != null) instrumentPanel.Dispose();
        }

        protected override void FindViews() {

            // Only the base class looks up views and sets up fields; this subclass adds nothing
            // here.
            base.FindViews();
        }

        protected override void InitFields() {

            base.InitFields();
        }

        protected override void InitConfig() {

        }

        protected override void InitViews() {

        }

    }
}
