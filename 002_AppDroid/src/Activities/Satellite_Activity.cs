/*
 * Shows the GNSS satellites reported by the receiver service and lets the user change what the
 * receiver tracks. Setup fills the per-constellation check rows from the instrument capability and
 * the saved track list, filters the latest satellite status through the tracked-type map, and
 * subscribes to status changes. Each status update runs on the UI thread: it refilters the
 * satellites, hands them to the sky plot and rebuilds the sorted table rows shared by the list and
 * diagram fragments. Constellation checkboxes, per-satellite enable toggles and the elevation mask
 * each send an asynchronous request, show a progress dialog and pause status updates until the
 * request's continuation runs on the UI thread.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System;
using Android.Content;
using Android.Support.V4.App;
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using System.Timers;
using App.Droid.CustomViews;
using App.Services.Utils;
using System.Globalization;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait-only screen. Because rotation, size, density and keyboard changes are listed in
    /// ConfigurationChanges, Android does not recreate the activity for them, so the fragments,
    /// flags and in-flight requests held in fields survive those changes.
    /// </summary>
    [Activity(Label = "Satellite_Activity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.SensorPortrait, ConfigurationChanges = ConfigChanges.FontScale | ConfigChanges.Density | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize)]
    public class Satellite_Activity : AtomBaseActivity
    {
        //Views
        SlideViewPager viewPager;
        /// <summary>
        /// The three pages of the view pager, in the same order as the titles built in FindViews.
        /// </summary>
        SatellitePlotFragment plotFragment;
        SatelliteListFragment listFragment;
        SatelliteDiagramFragment diagramFragment;
        /// <summary>
        /// Each constellation has a row, a checkbox and a label. InitConfig locks the row and grays
        /// the label unless the instrument reports that type as supported.
        /// </summary>
        LinearLayout gpsCheckedRow, glonassCheckedRow, beidouCheckedRow, galileoCheckedRow, qzssCheckedRow, irnssCheckedRow, sbasCheckedRow;
        CheckBox gpsChecked, glonassChecked, beidouChecked, galileoChecked, qzssChecked, irnssChecked, sbasChecked;
        TextView gpsText, glonassText, beidouText, galileoText, qzssText, irnssText, sbasText;
        AngleEditText elevMask;
        Button ok;

        //Var
        double minElevation;
        /// <summary>
        /// Satellites from the last status whose constellation is tracked. GetSatelliteByTrack
        /// clears and refills this same list instance, and the sky plot and the table rows are
        /// built from it.
        /// </summary>
        List<SatelliteDetails> satellites;
        /// <summary>
        /// Supported satellite type names taken from the instrument capability. It stays empty if
        /// the capability is null, and SetSatelliteTrack then sends an empty list.
        /// </summary>
        List<String> satelliteTypeList;
        private object lockObj;
        /// <summary>
        /// When false, incoming satellite statuses are dropped rather than queued. It is cleared
        /// while a request is out and set again in that request's continuation or catch block.
        /// </summary>
        private bool update = true;
        /// <summary>
        /// Table rows built from satellites in the order set by SortSatellite. The list and diagram
        /// fragments receive copies of these entries.
        /// </summary>
        public List<SatelliteTableData> SatelliteDatas { get; set; }
        private ProgressDialogView progress;

        //Sorted SatelliteDatas
        GnssInstrumentCapability gnssCapability;
        /// <summary>
        /// Scratch buckets used by SortSatellite. They are kept in fields and cleared on each sort
        /// instead of being reallocated.
        /// </summary>
        List<SatelliteTableData> gpsList;
        List<SatelliteTableData> glonassList;
        List<SatelliteTableData> beidouList;
        List<SatelliteTableData> galileoList;
        List<SatelliteTableData> qzssList;
        List<SatelliteTableData> irnssList;
        List<SatelliteTableData> sbasList;

        /// <summary>
        /// Tracking flag per satellite mask parameter type name. Missing keys count as not tracked
        /// in GetSatelliteByTrack, and this is the map sent by SetSatelliteTrack.
        /// </summary>
        Dictionary<String, Boolean> SatelliteTracked;

        #region Implement methods

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Satellite);
        }

        protected override void OnResume()
        {
            // The title is set again on every resume, so it follows whichever job is active at
            // that moment.
            base.OnResume();

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.SATELLITE_TITLE), PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Detaches every handler attached in FindViews, InitConfig and InitViews. Without this,
        /// the receiver service would keep calling the status handler after the activity is gone.
        /// Each view is null-checked because setup may have stopped before it was found.
        /// </summary>
        protected override void DestroyEvents()
        {
            PlateauService.receiverService.OnSatelliteStatusChanged -= instrumentService_OnSatelliteStatusChanged;

            if (plotFragment != null)
            {
                plotFragment.OnPlotInit -= plotFragment_OnPlotInit;
            }

            if (listFragment != null)
            {
                listFragment.OnListInit -= AddSatelliteToList;
            }

            if (diagramFragment != null)
            {
                diagramFragment.OnListInit -= AddSatelliteToList;
            }

            if (gpsChecked != null)
            {
                gpsChecked.CheckedChange -= gpsChecked_CheckedChange;
            }

            if (glonassChecked != null)
            {
                glonassChecked.CheckedChange -= glonassChecked_CheckedChange;
            }

            if (beidouChecked != null)
            {
                beidouChecked.CheckedChange -= beidouChecked_CheckedChange;
            }

            if (galileoChecked != null)
            {
                galileoChecked.CheckedChange -= galileoChecked_CheckedChange;
            }

            if (qzssChecked != null)
            {
                qzssChecked.CheckedChange -= qzssChecked_CheckedChange;
            }

            if (irnssChecked != null)
            {
                irnssChecked.CheckedChange -= irnssChecked_CheckedChange;
            }

            if (sbasChecked != null)
            {
                sbasChecked.CheckedChange -= sbasChecked_CheckedChange;
            }

            if (ok != null)
            {
                ok.Click -= ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // A dialog still showing when the activity is torn down is dismissed here.
            if (progress != null)
                progress.Dismiss();
        }

        protected override void FindViews()
        {
            viewPager = BaseViewMethods.FindViewById<SlideViewPager>(viewList, this, Resource.Id.viewpager);

            // The titles must match the order of fragmentList below, which is plot, list, diagram.
            List<String> stringList = new List<String>
            {
                Resources.GetString(Resource.String.PLOT_VIEW),
                Resources.GetString(Resource.String.LIST_VIEW),
                Resources.GetString(Resource.String.DIAGRAM_VIEW)
            };

            //Find Fragment
            plotFragment = new SatellitePlotFragment();
            plotFragment.OnPlotInit += plotFragment_OnPlotInit;
            listFragment = new SatelliteListFragment();
            // Both the list and the diagram fragment rebuild the table rows once they are ready.
            // This covers the case where status data arrives before their views exist.
            listFragment.OnListInit += AddSatelliteToList;
            diagramFragment = new SatelliteDiagramFragment();
            diagramFragment.OnListInit += AddSatelliteToList;

            List<Android.Support.V4.App.Fragment> fragmentList = new List<Android.Support.V4.App.Fragment>
            {
                plotFragment,
                listFragment,
                diagramFragment
            };

            viewPager.Initialize(stringList, SupportFragmentManager, fragmentList, Resources.DisplayMetrics.WidthPixels, BaseMethods.GetViewPagerTitleColor());


            gpsCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.gpsCheckedRow);
            glonassCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.glonassCheckedRow);
            beidouCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.beidouCheckedRow);
            galileoCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.galileoCheckedRow);
            qzssCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.qzssCheckedRow);
            irnssCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.irnssCheckedRow);
            sbasCheckedRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.sbasCheckedRow);

            gpsChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.gpsChecked);
            glonassChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.glonassChecked);
            beidouChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.beidouChecked);
            galileoChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.galileoChecked);
            qzssChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.qzssChecked);
            irnssChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.irnssChecked);
            sbasChecked = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.sbasChecked);

            gpsText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.gpsText);
            glonassText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.glonassText);
            beidouText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.beidouText);
            galileoText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.galileoText);
            qzssText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.qzssText);
            irnssText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.irnssText);
            sbasText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.sbasText);

            elevMask = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.elevMask);
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ok);
        }

        protected override void InitFields()
        {
            satellites = new List<SatelliteDetails>();
            satelliteTypeList = new List<String>();
            SatelliteTracked = new Dictionary<String, Boolean>();
            SatelliteDatas = new List<SatelliteTableData>();
            // The progress dialog is shared by all three kinds of request: constellation track,
            // satellite enable and elevation mask.
            progress = new ProgressDialogView(this, Resource.String.PROGRESSING, true, false, null, false, false, 100, 1, false);
        }

        protected override void InitConfig()
        {
            try
            {
                // The original label colors are read before everything is grayed, so that
                // supported types can get their layout color back afterwards.
                gnssCapability = PlateauService.receiverService.GetGnssInstrumentCapability();
                int gpsTextSatColor = gpsText.CurrentTextColor;
                int glonassTextSatColor = glonassText.CurrentTextColor;
                int beidouTextSatColor = beidouText.CurrentTextColor;
                int galileoTextSatColor = galileoText.CurrentTextColor;
                int qzssTextSatColor = qzssText.CurrentTextColor;
                int irnssTextSatColor = irnssText.CurrentTextColor;
                int sbasTextSatColor = sbasText.CurrentTextColor;

                gpsText.SetTextColor(Color.Gray);
                glonassText.SetTextColor(Color.Gray);
                beidouText.SetTextColor(Color.Gray);
                galileoText.SetTextColor(Color.Gray);
                qzssText.SetTextColor(Color.Gray);
                irnssText.SetTextColor(Color.Gray);
                sbasText.SetTextColor(Color.Gray);

                // Every row starts locked. Only types found in the capability's supported list are
                // unlocked below, so an unknown or missing type stays disabled.
                BaseViewMethods.SetViewGroupEditable(gpsCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(glonassCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(beidouCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(galileoCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(qzssCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(irnssCheckedRow, false);
                BaseViewMethods.SetViewGroupEditable(sbasCheckedRow, false);

                // Without a capability the screen stays fully locked. In that case no track state
                // is loaded, no status is shown and the status event is not subscribed.
                if (gnssCapability == null)
                {
                    return;
                }

                satelliteTypeList = gnssCapability.SupportedSatelliteTypes.ToList();

                foreach (String satelliteType in satelliteTypeList)
                {
                    // Matching is case-insensitive against the SatelliteType enum names. A
                    // supported type that matches none of the seven branches is ignored.
                    if (satelliteType.Equals(SatelliteType.Gps.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        gpsText.SetTextColor(new Color(gpsTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(gpsCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.Glonass.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        glonassText.SetTextColor(new Color(glonassTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(glonassCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.Beidou.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        beidouText.SetTextColor(new Color(beidouTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(beidouCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.Galileo.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        galileoText.SetTextColor(new Color(galileoTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(galileoCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.QZSS.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        qzssText.SetTextColor(new Color(qzssTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(qzssCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.IRNSS.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        irnssText.SetTextColor(new Color(irnssTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(irnssCheckedRow, true);
                    }
                    else if (satelliteType.Equals(SatelliteType.SBAS.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        sbasText.SetTextColor(new Color(sbasTextSatColor));
                        BaseViewMethods.SetViewGroupEditable(sbasCheckedRow, true);
                    }
                }

                // Checkbox states come from the receiver's saved track list. Every entry, matched
                // or not, is also stored in SatelliteTracked under its type string exactly as
                // received.
                foreach (SatelliteTrack track in PlateauService.receiverService.SatelliteTrackList)
                {
                    if (track.Type.Equals(SatelliteMaskParameterType.RovingGps.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        gpsChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingGlonass.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        glonassChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingBeidou.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        beidouChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingGalileo.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        galileoChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingQzss.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        qzssChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingIrnss.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        irnssChecked.Checked = track.IsTrack;
                    }
                    else if (track.Type.Equals(SatelliteMaskParameterType.RovingSbas.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        sbasChecked.Checked = track.IsTrack;
                    }

                    SatelliteTracked[track.Type] = track.IsTrack;
                }

                // For any instrument series other than Gcs900 and R12i, GPS tracking is forced on
                // and its row is locked, so the user cannot turn it off.
                if (PlateauService.instrumentService.CurrentInstrumentSerie != InstrumentSeries.Gcs900 && PlateauService.instrumentService.CurrentInstrumentSerie != InstrumentSeries.R12i)
                {
                    SatelliteTracked[SatelliteMaskParameterType.RovingGps.ToString()] = true;
                    gpsChecked.Checked = true;
                    BaseViewMethods.SetViewGroupEditable(gpsCheckedRow, false);
                }

                // The mask is written with the invariant culture, so the decimal point does not
                // depend on the device locale.
                minElevation = PlateauService.receiverService.MinElevation;
                elevMask.AngleText = minElevation.ToString(CultureInfo.InvariantCulture);

                // Shows the last known status straight away instead of waiting for the first
                // change event. The event is subscribed only after this.
                GetSatelliteByTrack(PlateauService.receiverService.LastSatelliteStatus);

                PlateauService.receiverService.OnSatelliteStatusChanged += instrumentService_OnSatelliteStatusChanged;
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs when the plot fragment's sky plot is ready. It passes the current mask, filtered
        /// satellites and tracking map, because values set before the plot existed could not reach
        /// it.
        /// </summary>
        void plotFragment_OnPlotInit()
        {
            if (plotFragment.skyPlot != null)
            {
                plotFragment.skyPlot.ElevMask = (float)minElevation;
                plotFragment.skyPlot.Satellites = satellites;
                plotFragment.skyPlot.SatelliteTracked = SatelliteTracked;
            }
        }

        /// <summary>
        /// Status events may arrive on a non-UI thread. The work is posted to the UI thread, and
        /// the update flag is read there, so a request in flight makes the whole update be skipped.
        /// </summary>
        void instrumentService_OnSatelliteStatusChanged(List<SatelliteDetails> obj)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                RunOnUiThread(() =>
                {
                    if (update)
                    {
                        GetSatelliteByTrack(obj);

                        // The sky plot may not have been created yet. Its data is then supplied
                        // later by plotFragment_OnPlotInit.
                        if (plotFragment.skyPlot != null)
                        {
                            plotFragment.skyPlot.Satellites = satellites;
                        }

                        AddSatelliteToList();
                    }
                });
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// A satellite is kept only when its type maps to a non-blank mask parameter type and that
        /// type is flagged true in SatelliteTracked. For example, with GLONASS unchecked, every
        /// GLONASS satellite in the input is left out.
        /// </summary>
        private void GetSatelliteByTrack(List<SatelliteDetails> satellitesInput)
        {
            satellites.Clear();

            foreach (SatelliteDetails satellite in satellitesInput)
            {
                string satelliteMaskParameterType = AtomMiscMethods.GetSatelliteMaskParameterType(satellite.Type);

                if (!String.IsNullOrWhiteSpace(satelliteMaskParameterType) && SatelliteTracked.GetValueOrDefault(satelliteMaskParameterType))
                {
                    satellites.Add(satellite);
                }
            }
        }

        /// <summary>
        /// Rebuilds the table rows from satellites and pushes them to the list and diagram
        /// fragments. It is called on each status update and when either fragment reports that it
        /// is ready.
        /// </summary>
        private void AddSatelliteToList()
        {
            try
            {
                // Until the list fragment has its list, nothing is rebuilt. Its OnListInit event
                // calls this method again later.
                if (listFragment.satelliteList == null)
                {
                    return;
                }

                // All three row lists are cleared before the rebuild. If an exception is thrown
                // part-way, they stay partly filled until the next successful call.
                listFragment.SatelliteDatas.Clear();
                diagramFragment.SatelliteDatas.Clear();
                SatelliteDatas.Clear();

                foreach (var satellite in satellites)
                {
                    SatelliteTableData data = new SatelliteTableData();
                    // Enum.Parse is case-sensitive, so satellite.Type must be spelled exactly like
                    // a SatelliteType member. Otherwise it throws, and the outer catch stops the
                    // whole rebuild.
                    data.SatelliteType = (SatelliteType)Enum.Parse(typeof(SatelliteType), satellite.Type);
                    // The name is the constellation abbreviation, looked up by the upper-cased
                    // type, followed by the satellite number. SortSatellite relies on this layout:
                    // the first character identifies the constellation and the rest is the number.
                    data.Name = AtomConst.SatelliteAbbr[satellite.Type.ToUpperInvariant()] + satellite.Number.ToString(CultureInfo.InvariantCulture);
                    // Gcs900 instruments report and toggle the Used flag, while other series use
                    // Enable. The toggle handler below switches on the same condition.
                    if (PlateauService.instrumentService.CurrentInstrumentSerie != InstrumentSeries.Gcs900)
                        data.Enabled = satellite.Enable;
                    else
                        data.Enabled = satellite.Used;
                    // The row acts on the satellite it was built from, not on satellites[index]:
                    // index is the row's position in the sorted SatelliteDatas, which differs from
                    // its position in satellites.
                    data.OnEnableChanged = (index, isEnabled) =>
                    {
                        try
                        {
                            // The row's own satellite is changed first, so the enabled and
                            // disabled lists built next already include the new choice.
                            if (PlateauService.instrumentService.CurrentInstrumentSerie != InstrumentSeries.Gcs900)
                                satellite.Enable = isEnabled;
                            else
                                satellite.Used = isEnabled;
                            // The receiver gets the complete split of all displayed satellites
                            // into enabled and disabled, not just the one that changed.
                            PlateauService.receiverService
                                .SetSatellite(
                                    satellites.Where(x => PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.Gcs900 ? x.Used : x.Enable) // filter
                                        .Select(x => new Satellite(x.Type, x.Number)).ToList(), // select
                                    satellites.Where(x => PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.Gcs900 ? !x.Used : !x.Enable)
                                        .Select(x => new Satellite(x.Type, x.Number)).ToList() // select
                                ).ContinueWith((t) =>
                                {
                                    progress.Dismiss();
                                    update = true;
                                    // A faulted or cancelled task goes to the else branch, so
                                    // t.Result is read only after a successful run.
                                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                                    {
                                        if (t.Result)
                                        {
                                            if (isEnabled)
                                            {
                                                BasePopupMethods.ToastShow(this, Resource.String.ENABLE_SUCCESS, ToastLength.Short);
                                            }
                                            else
                                            {
                                                BasePopupMethods.ToastShow(this, Resource.String.DISABLE_SUCCESS, ToastLength.Short);
                                            }
                                        }
                                        else
                                        {
                                            satellite.Used = !isEnabled;
                                            if (isEnabled)
                                            {
                                                BasePopupMethods.ToastShow(this, Resource.String.ENABLE_FAIL, ToastLength.Short);
                                            }
                                            else
                                            {
                                                BasePopupMethods.ToastShow(this, Resource.String.DISABLE_FAIL, ToastLength.Short);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (isEnabled)
                                        {
                                            BasePopupMethods.ToastShow(this, Resource.String.ENABLE_FAIL, ToastLength.Short);
                                        }
                                        else
                                        {
                                            BasePopupMethods.ToastShow(this, Resource.String.DISABLE_FAIL, ToastLength.Short);
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                            // As in CheckedChangeHandler, updates are paused until the
                            // continuation runs, so satellites is not cleared and refilled while
                            // the request for it is out.
                            progress.Show();
                            update = false;
                        }
                        catch (Exception ex)
                        {
                            if (progress.IsShowing)
                                progress.Dismiss();
                            update = true;
                            Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
                        }
                    };
                    // The Used/Unused label always comes from Used, for every instrument series.
                    data.Used = satellite.Used ? Resources.GetString(Resource.String.USED) : Resources.GetString(Resource.String.UNUSE);
                    data.Azimuth = satellite.Azimuth.ToString(CultureInfo.InvariantCulture);
                    data.Elevation = satellite.Elevation.ToString(CultureInfo.InvariantCulture);
                    // Signal-to-noise values are shown with two decimals in the invariant culture,
                    // for example 42.5 becomes 42.50.
                    data.Snr1 = satellite.SNR1.ToString("F2", CultureInfo.InvariantCulture);
                    data.Snr2 = satellite.SNR2.ToString("F2", CultureInfo.InvariantCulture);
                    data.Snr2c = satellite.SNR2C.ToString("F2", CultureInfo.InvariantCulture);
                    data.Snr5 = satellite.SNR5.ToString("F2", CultureInfo.InvariantCulture);

                    SatelliteDatas.Add(data);
                }

                // Sorting happens before the fragments get their copies, so the list and the
                // diagram both show rows in the same order.
                SortSatellite();

                listFragment.SatelliteDatas.AddRange(SatelliteDatas);
                listFragment.satelliteListAdapter.NotifyDataSetChanged();

                diagramFragment.SatelliteDatas.AddRange(SatelliteDatas);

                // The diagram's adapter may not exist yet, so it is notified only when present.
                // Its data list is filled either way.
                if (diagramFragment.satelliteDiagramAdapter != null)
                {
                    diagramFragment.satelliteDiagramAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Groups rows by constellation in the fixed order GPS, GLONASS, BeiDou, Galileo, QZSS,
        /// IRNSS, SBAS, sorting each group by number. Only the first character of each name is
        /// compared with the abbreviations.
        /// </summary>
        private void SortSatellite()
        {
            if (gpsList == null)
            {
                gpsList = new List<SatelliteTableData>();
            }
            else
            {
                gpsList.Clear();
            }

            if (glonassList == null)
            {
                glonassList = new List<SatelliteTableData>();
            }
            else
            {
                glonassList.Clear();
            }

            if (beidouList == null)
            {
                beidouList = new List<SatelliteTableData>();
            }
            else
            {
                beidouList.Clear();
            }

            if (galileoList == null)
            {
                galileoList = new List<SatelliteTableData>();
            }
            else
            {
                galileoList.Clear();
            }

            if (qzssList == null)
            {
                qzssList = new List<SatelliteTableData>();
            }
            else
            {
                qzssList.Clear();
            }

            if (irnssList == null)
            {
                irnssList = new List<SatelliteTableData>();
            }
            else
            {
                irnssList.Clear();
            }

            if (sbasList == null)
            {
                sbasList = new List<SatelliteTableData>();
            }
            else
            {
                sbasList.Clear();
            }

            // A row whose first character matches no abbreviation lands in no bucket, so it is
            // dropped when SatelliteDatas is rebuilt below.
            foreach (var item in SatelliteDatas)
            {
                if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.Gps.ToString()])
                {
                    gpsList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.Glonass.ToString()])
                {
                    glonassList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.Beidou.ToString()])
                {
                    beidouList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.Galileo.ToString()])
                {
                    galileoList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.QZSS.ToString()])
                {
                    qzssList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.IRNSS.ToString()])
                {
                    irnssList.Add(item);
                }
                else if (item.Name.Substring(0, 1) == AtomConst.SatelliteAbbr[SatelliteType.SBAS.ToString()])
                {
                    sbasList.Add(item);
                }
            }

            // Numbers are compared as integers, not as text. For two rows with the same leading
            // letter and numbers 5 and 12, the comparer returns 5 - 12 = -7, so 5 comes first,
            // whereas a string sort would put 12 first. List.Sort does not keep the order of rows
            // with equal numbers.
            gpsList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            glonassList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            beidouList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            galileoList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            qzssList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            irnssList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });
            sbasList.Sort((x, y) => { return x.Name.Substring(1).IntParse() - y.Name.Substring(1).IntParse(); });

            // The rows are regrouped into the same list instance that the fragments copy from.
            SatelliteDatas.Clear();
            SatelliteDatas.AddRange(gpsList);
            SatelliteDatas.AddRange(glonassList);
            SatelliteDatas.AddRange(beidouList);
            SatelliteDatas.AddRange(galileoList);
            SatelliteDatas.AddRange(qzssList);
            SatelliteDatas.AddRange(irnssList);
            SatelliteDatas.AddRange(sbasList);
        }

        /// <summary>
        /// These handlers fire on every change to Checked, including the ones made in code.
        /// CheckedChangeHandler uses the checkTag on the checkbox's Tag to tell those apart.
        /// </summary>
        protected override void InitViews()
        {
            gpsChecked.CheckedChange += gpsChecked_CheckedChange;
            glonassChecked.CheckedChange += glonassChecked_CheckedChange;
            beidouChecked.CheckedChange += beidouChecked_CheckedChange;
            galileoChecked.CheckedChange += galileoChecked_CheckedChange;
            qzssChecked.CheckedChange += qzssChecked_CheckedChange;
            irnssChecked.CheckedChange += irnssChecked_CheckedChange;
            sbasChecked.CheckedChange += sbasChecked_CheckedChange;
            ok.Click += ok_Click;
        }

        /// <summary>
        /// Builds one entry per SatelliteTracked pair, keeping only pairs whose type maps to a
        /// supported satellite type. The inner break stops after the first match, so each pair is
        /// added at most once.
        /// </summary>
        private async Task<Boolean> SetSatelliteTrack()
        {
            List<SatelliteTrack> sat = new List<SatelliteTrack>();

            foreach (SatelliteTrack item in SatelliteTracked.Select(x => new SatelliteTrack { Type = x.Key, IsTrack = x.Value }).ToList())
            {
                foreach (String satielliteType in satelliteTypeList)
                {
                    if (item.Type == AtomMiscMethods.GetSatelliteMaskParameterType(satielliteType))
                    {
                        sat.Add(item);
                        break;
                    }
                }
            }

            return await PlateauService.receiverService.SetSatelliteTrack(sat);
        }

        /// <summary>
        /// Applies one constellation checkbox change. If the checkbox's Tag holds checkTag, the
        /// change came from a revert made in code: the tag is consumed and no request is sent.
        /// </summary>
        private void CheckedChangeHandler(CheckBox checkBox, String satelliteType, Boolean isChecked)
        {
            try
            {
                if ((String)checkBox.Tag == AtomConst.checkTag)
                {
                    checkBox.Tag = null;
                }
                else
                {
                    // The map is updated before the request, so SetSatelliteTrack sends the new
                    // value. A failure restores the old one.
                    SatelliteTracked[satelliteType] = isChecked;
                    SetSatelliteTrack().ContinueWith((t) =>
                    {
                        progress.Dismiss();
                        update = true;
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            if (t.Result)
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.SET_SATELLITE_SUCCESS);
                            }
                            else
                            {
                                // The tag is set before Checked is changed, so the event that
                                // change raises is swallowed. For example, after GLONASS is
                                // unchecked and the request fails, its flag goes back to true, the
                                // box is rechecked, and the resulting event only clears the tag.
                                checkBox.Tag = AtomConst.checkTag;
                                SatelliteTracked[satelliteType] = !isChecked;
                                checkBox.Checked = !isChecked;

                                BasePopupMethods.AlertOK(this, Resource.String.SET_SATELLITE_FAIL);
                            }
                        }
                        else
                        {
                            checkBox.Tag = AtomConst.checkTag;
                            SatelliteTracked[satelliteType] = !isChecked;
                            checkBox.Checked = !isChecked;

                            BasePopupMethods.AlertOK(this, Resource.String.SET_SATELLITE_FAIL);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                    // The continuation is scheduled on the UI context and cannot run until this
                    // handler returns. The dialog shown here is therefore always shown before that
                    // continuation dismisses it.
                    progress.Show();
                    update = false;
                }
            }
            catch (Exception ex)
            {
                // If starting the request throws, the dialog and the update flag are restored
                // here, because the continuation that would normally do it may never run.
                if (progress.IsShowing)
                    progress.Dismiss();
                update = true;
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Each constellation handler passes its own checkbox and mask parameter type name to
        /// CheckedChangeHandler, which holds the shared logic.
        /// </summary>
        void gpsChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(gpsChecked, SatelliteMaskParameterType.RovingGps.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void glonassChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(glonassChecked, SatelliteMaskParameterType.RovingGlonass.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void beidouChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(beidouChecked, SatelliteMaskParameterType.RovingBeidou.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void galileoChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(galileoChecked, SatelliteMaskParameterType.RovingGalileo.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void qzssChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(qzssChecked, SatelliteMaskParameterType.RovingQzss.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void irnssChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(irnssChecked, SatelliteMaskParameterType.RovingIrnss.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        void sbasChecked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CheckedChangeHandler(sbasChecked, SatelliteMaskParameterType.RovingSbas.ToString(), e.IsChecked);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the typed elevation mask. A blank or non-numeric value stops with an alert before
        /// any request is sent.
        /// </summary>
        void ok_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(elevMask.AngleText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.SATELLITE_INVALID_MIN_ELEVATION_ERROR);
                    return;
                }

                // The typed value is parsed here and used only for the request. The field and the
                // text box are refreshed from the receiver service once the request succeeds.
                PlateauService.receiverService.SetSatelliteMinElevation(elevMask.AngleText.DoubleParse()).ContinueWith((t) =>
                    {
                        progress.Dismiss();
                        update = true;
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            if (t.Result)
                            {
                                // The mask is read back from the service rather than reusing the
                                // typed text, so the field, the text box and the sky plot all show
                                // the value the service holds.
                                minElevation = PlateauService.receiverService.MinElevation;
                                elevMask.AngleText = minElevation.ToString(CultureInfo.InvariantCulture);

                                if (plotFragment.skyPlot != null)
                                {
                                    plotFragment.skyPlot.ElevMask = (float)minElevation;
                                }

                                BasePopupMethods.ToastShow(this, Resource.String.SATELLITE_SET_MIN_ELEVATION_SUCCESS_MESSAGE);
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.SATELLITE_SET_MIN_ELEVATION_FAIL_MESSAGE);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.SATELLITE_SET_MIN_ELEVATION_FAIL_MESSAGE);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                // As with the other requests, the dialog is shown and updates are paused after the
                // continuation is attached. The continuation is what later reverses both.
                progress.Show();
                update = false;
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                    progress.Dismiss();
                update = true;
                Brimeto.Ems.Cross.Log.Logger<Satellite_Activity>(this).Error(ex.ToString());
            }
        }

        #endregion
    }
}
