using System;
using Android.App;
using Android.Views;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Methods
{
    /// <summary>
    /// Action bar of the app's screens: the title with the active job, the subtitle and the
    /// instrument panel.
    /// </summary>
    public static class AtomActionBarMethods
    {
        /// <summary>
        /// The screen title, followed by the active job's name when a job is open ("Survey(A1)").
        /// </summary>
        public static void SetTitle(this ActionBar actionBar, string title, NamePoco activeJob)
        {
            BaseMethods.SetTitle(actionBar, title, activeJob?.Name);
        }

        public static void SetSubTitle(ActionBar actionBar, string subtitle)
        {
            BaseMethods.SetSubtitle(actionBar, subtitle);
        }

        /// <summary>
        /// Adds the instrument panel of the instrument type to the menu: the optical panel for a
        /// total station (alone or combined with GNSS), else the GNSS panel.
        /// </summary>
        public static InstrumentPanelBase GetInstrumentPanel(PositionInstrumentType instrumentType, MenuInflater inflater, IMenu menu,
            Activity activity, Action closeAction, char decimalSeparator)
        {
            var screenLayout = activity.Resources.Configuration.ScreenLayout;
            if (instrumentType == PositionInstrumentType.TS || instrumentType == PositionInstrumentType.TS_COMBINED)
            {
                inflater.Inflate(Resource.Menu.action_status_optical, menu);
                return new InstrumentPanelOptical(activity, screenLayout, menu, closeAction, decimalSeparator);
            }

            inflater.Inflate(Resource.Menu.action_status_gnss, menu);
            return new InstrumentPanelGnss(activity, screenLayout, menu, closeAction, decimalSeparator);
        }
    }
}
