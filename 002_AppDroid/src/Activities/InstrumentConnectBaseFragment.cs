/*
 * Abstract fragment base for instrument-connection screens. It overrides AtomV4BaseFragment's four
 * hooks with empty bodies, so a subclass overrides only the ones it needs. It also holds the
 * instrument type for subclasses to use.
 */
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using static Android.Widget.CompoundButton;
using static Android.Views.View;
using Android.Content.PM;
using Android.Widget;
using Android.Locations;
using Android.Provider;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Activities
{
    [Activity(Label = "InstrumentConnectBaseFragment", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public abstract class InstrumentConnectBaseFragment : AtomV4BaseFragment
    {
        /// <summary>
        /// Nothing here assigns this field; its value comes from subclasses, and it holds the
        /// enum's default until they set it.
        /// </summary>
        protected PositionInstrumentType instrumentType;

        /// <summary>
        /// This hook and the three below do nothing at this level.
        /// </summary>
        protected override void DestroyEvents()
        {
        }

        protected override void FindViews()
        {
        }

        protected override void InitFields()
        {
        }

        protected override void InitViews()
        {
        }
    }
}
