/*
 * Abstract base for the main screen. It installs a custom action bar view whose first view is an
 * image for the current positioning instrument type; tapping it opens a picker with the other two
 * types, and the choice goes to the virtual SwitchHandler. It also supplies the main grid entries,
 * stores a default instrument series when none is set, asks the user for a driver series and then
 * calls the virtual InitTpsdkLicense, and unhooks the switch click during teardown.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Java.Lang;
using System;
using System.Collections.Generic;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "MainActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class MainBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// First view returned for the custom action bar, kept so its image can be set; it stays
        /// null if no views come back.
        /// </summary>
        private ImageView switchView;

        /// <summary>
        /// Inflates CustomActionBarView with one action, action_changePostion bound to Switch, then
        /// sets the first returned view's image by instrument type: GS shows TSC5, TS shows GPS,
        /// TS_COMBINED shows Optical, and any other type keeps the layout's image.
        /// </summary>
        protected void SetActionBarViews(ActionBar actionBar)
        {
            var actionList = new List<CustomViewAction>();
            actionList.Add(new CustomViewAction(Resource.Id.action_changePostion, new EventHandler(Switch)));
            var views = BaseActionBarMethods.setActionBarCustomView(this, actionBar, Resource.Layout.CustomActionBarView, actionList);
            if (null != views && views.Count > 0)
            {
                switchView = views[0] as ImageView;
                var instrument = PlateauService.utilService.GetInstrumentType();
                if (instrument == PositionInstrumentType.GS)
                {
                    switchView.SetImageResource(Resource.Drawable.TSC5);
                }
                else if (instrument == PositionInstrumentType.TS)
                {
                    switchView.SetImageResource(Resource.Drawable.GPS);
                }
                else if (instrument == PositionInstrumentType.TS_COMBINED)
                {
                    switchView.SetImageResource(Resource.Drawable.Optical);
                }
            }
        }

        /// <summary>
        /// Event-handler shape needed for the click binding; DestroyObjectsHandler removes it
        /// through this same method group.
        /// </summary>
        private void Switch(object sender, EventArgs e)
        {
            this.Switch();
        }

        /// <summary>
        /// Builds the picker entries for the two instrument types other than the current one, each
        /// tuple holding a drawable id, a string id and the target type; for example when the
        /// current type is TS the entries are GS and then TS_COMBINED. Any exception is logged
        /// here, so it does not propagate out of the click event.
        /// </summary>
        private void Switch()
        {
            try
            {
                var positionIcons = new List<Tuple<int, int, PositionInstrumentType>>();
                var switchPositionHanlders = new List<Action<PositionInstrumentType>>();

                var instrument = PlateauService.utilService.GetInstrumentType();

                if (instrument == PositionInstrumentType.GS)
                {
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Checkbox, Resource.String.sendToVisualMapping_gps, PositionInstrumentType.TS));
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Autodetection, Resource.String.sendToVisualMapping_opticalGps, PositionInstrumentType.TS_COMBINED));
                }
                else if (instrument == PositionInstrumentType.TS)
                {
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Asisted, Resource.String.sendToVisualMapping_tsc5, PositionInstrumentType.GS));
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Autodetection, Resource.String.sendToVisualMapping_opticalGps, PositionInstrumentType.TS_COMBINED));
                }
                else if (instrument == PositionInstrumentType.TS_COMBINED)
                {
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Asisted, Resource.String.sendToVisualMapping_tsc5, PositionInstrumentType.GS));
                    positionIcons.Add(new Tuple<int, int, PositionInstrumentType>(Resource.Drawable.Checkbox, Resource.String.sendToVisualMapping_gps, PositionInstrumentType.TS));
                }

                // Two handlers, one for each entry added above; both are SwitchHandler, so the
                // entries differ only in the PositionInstrumentType each tuple carries.
                switchPositionHanlders.Add(new Action<PositionInstrumentType>(SwitchHandler));
                switchPositionHanlders.Add(new Action<PositionInstrumentType>(SwitchHandler));
                AppBaseMethods.AlertSelectInstrument(this, positionIcons, switchPositionHanlders, string.Empty, null);
            }
            catch (System.Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Hook for subclasses; the base returns null.
        /// </summary>
        protected virtual View GetSwitchParentView()
        {
            return null;
        }

        /// <summary>
        /// Receives the instrument type chosen in the switch picker; the base does nothing, so a
        /// subclass has to apply the change.
        /// </summary>
        protected virtual void SwitchHandler(Brimeto.Ems.Bsi.Sensors.PositionInstrumentType instrumentType)
        {
        }

        protected virtual void ShowAbout()
        {
        }

        /// <summary>
        /// Looks the view up by id again instead of using switchView, detaches Switch and disposes
        /// the view; if no view with that id is found, nothing happens.
        /// </summary>
        protected void DestroyObjectsHandler()
        {
            var switchImageView = this.FindViewById(Resource.Id.action_changePostion);
            if (null != switchImageView)
            {
                switchImageView.Click -= Switch;
                switchImageView.Dispose();
            }
        }

        /// <summary>The series SetInstrumentSeriesDriver starts a driver for, the ones the user picks from.</summary>
        protected static readonly InstrumentSeries[] DriverSeries = { InstrumentSeries.SP, InstrumentSeries.R4s, InstrumentSeries.R8s, InstrumentSeries.SPS,
            InstrumentSeries.R2, InstrumentSeries.R10, InstrumentSeries.R12, InstrumentSeries.TotalStationNikon, InstrumentSeries.TotalStationBrimetoByNikon };

        /// <summary>
        /// Asks for the series; the choice is stored and the licence and driver set-up goes on with it.
        /// </summary>
        protected void UserSelectInstrumentSeries()
        {
            // Copies DriverSeries so both ConvertAll calls work from the same order: label i is
            // series[i].ToString(), and action i stores series[i] and then calls InitTpsdkLicense,
            // so the series is stored before the licence step runs.
            var series = new List<InstrumentSeries>(DriverSeries);
            this.AlertSelect(series.ConvertAll(s => s.ToString()), series.ConvertAll<Action>(s => () =>
            {
                PlateauService.instrumentService.SetInstrumentSerie(s);
                InitTpsdkLicense();
            }));
        }

        /// <summary>
        /// Returns six grid entries in display order (survey, stakeout, traverse, data management,
        /// compute, and the entry titled by loadAdjustment_title), each pairing a drawable id with
        /// a string id. The list is new on every call, so a caller can change an item, as
        /// ChangeOpticalSurveyIcon does, without affecting later calls.
        /// </summary>
        protected List<GridItem> GetGridItem()
        {
            var gridItemList = new List<GridItem>();
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.SurveyMap, TextId = Resource.String.main_grid_survey });
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.StakeMap, TextId = Resource.String.main_grid_stakeout });
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.Traverse, TextId = Resource.String.main_grid_traverse });
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.DataMap, TextId = Resource.String.main_grid_dataManagement });
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.compute_icon, TextId = Resource.String.main_grid_compute });
            gridItemList.Add(new GridItem() { ImageId = Resource.Drawable.seismic, TextId = Resource.String.loadAdjustment_title });
            return gridItemList;
        }

        protected void ActionHandler(List<Action> actions)
        {

        }

        /// <summary>
        /// Reads the stored series; when it is None, it stores Series_600_m and returns that, so
        /// after this call the stored value is no longer None.
        /// </summary>
        protected InstrumentSeries GetInstrumentSerie()
        {
            var series = PlateauService.instrumentService.GetInstrumentSerie();
            if (series == InstrumentSeries.None)
            {
                PlateauService.instrumentService.SetInstrumentSerie(InstrumentSeries.Series_600_m);
                series = InstrumentSeries.Series_600_m;
            }
            return series;
        }

        /// <summary>
        /// Called after the user picks a series in UserSelectInstrumentSeries; empty in the base.
        /// </summary>
        protected virtual void InitTpsdkLicense()
        {
        }

        /// <summary>
        /// Changes the given item's image to STSC5 only for TS_COMBINED and leaves it unchanged for
        /// other types; the item is changed in place, so a list holding it sees the new image.
        /// </summary>
        protected void ChangeOpticalSurveyIcon(PositionInstrumentType instrumentType, GridItem gridItem)
        {
            if (instrumentType == PositionInstrumentType.TS_COMBINED)
            {
                gridItem.ImageId = Resource.Drawable.STSC5;
            }
        }

    }
}
