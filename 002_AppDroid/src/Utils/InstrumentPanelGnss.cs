/*
 * Binds four action-view items of an options menu (battery, satellite count, antenna height and
 * receiver connection) to the shared PlateauService services. The constructor runs InitPanel,
 * which builds each item in turn. Building an item means finding the item's action view, filling
 * it from the service's last known values, and subscribing to one service event and to the view's
 * Click. Service event handlers return early once the disposed flag is set, and post their view
 * updates through RunOnUiThread. A click closes the current device-bar activity, if the host is
 * one, and then opens the matching activity. Dispose sets the disposed flag, removes every
 * subscription through ClearEvent and then disposes the views.
 */
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using Android.Content.Res;
using Android.Content;
using Android.App;
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ems.Definition;
using System.Linq;
using System.Globalization;
using App.Services.Poco;
using App.Droid.Activities;
using Brimeto.Ems.Units;
using Brimeto.Ems.Bsi.Sensors;
using App.Services.Utils;
using System.Collections.Generic;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Utils
{
    public class InstrumentPanelGnss : InstrumentPanelBase
    {
        /// <summary>
        /// Host activity: supplies resources, toasts, the UI thread and the logger context, and is
        /// the starting point for every Intent launched from this panel.
        /// </summary>
        private Activity activity;
        private ScreenLayout screenLayout;
        private IMenu menu;
        /// <summary>
        /// Invoked only by CloseDeviceBarActivity, and only when the host is one of the four
        /// device-bar activities; it is called without a null check.
        /// </summary>
        private System.Action closeAction;

        LinearLayout layoutBattery;

        LinearLayout layoutSatellite;
        TextView satelliteText;
        ImageView satellite;

        LinearLayout layoutReceiver;
        ImageView receiverConnect;
        ImageView receiverDisconnect;

        LinearLayout layoutAntenna;
        TextView correctionText;
        ImageView antennaIcon;

        /// <summary>
        /// Replaces the '.' that invariant formatting produces in the antenna height, e.g. ','
        /// turns "1.80" into "1,80".
        /// </summary>
        private char decimalSeparator;

        public InstrumentPanelGnss(Activity activity,
                                   ScreenLayout screenLayout,
                                   IMenu menu,
                                   System.Action closeAction,
                                   char decimalSeparator)
        {
            this.activity = activity;
            this.screenLayout = screenLayout;
            this.menu = menu;
            this.closeAction = closeAction;
            this.decimalSeparator = decimalSeparator;

            // Runs last because each Create method reads menu, activity and screenLayout, which
            // must already be assigned.
            InitPanel();
        }

        /// <summary>
        /// Undoes every subscription made by the Create methods, so the long-lived services stop
        /// calling back into this panel and its views.
        /// </summary>
        public override void ClearEvent()
        {
            Logger<Activity>(activity).Info("Start to clear instrument panel event");

            // The three subscriptions made in CreateBattery, CreateSatellite and CreateReceiver
            // are all removed under this one receiverService check.
            if (PlateauService.receiverService != null)
            {
                PlateauService.instrumentService.OnPowerStatusChanged -= instrumentService_OnPowerStatusChanged;
                PlateauService.receiverService.OnSatelliteStatusChanged -= instrumentService_OnSatelliteStatusChanged;
                PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            }

            if(PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }

            // Each layout can still be null here because InitPanel swallows exceptions: if
            // CreateBattery throws, the satellite, antenna and receiver layouts are never
            // assigned.
            if (layoutBattery != null)
                layoutBattery.Click -= layoutBattery_Click;

            if (layoutSatellite != null)
                layoutSatellite.Click -= layoutSatellite_Click;

            if (layoutReceiver != null)
                layoutReceiver.Click -= layoutReceiver_Click;

            if (layoutAntenna != null)
                layoutAntenna.Click -= layoutAntenna_Click;

            Logger<Activity>(activity).Info("End to clear instrument panel event");
        }

        public override void Dispose()
        {
            try
            {
                Logger<Activity>(activity).Info("Start to dispose instrument panel");

                // Set before anything is torn down, so a service callback that arrives during or
                // after disposal returns at its isDisposed check instead of touching disposed
                // views.
                this.isDisposed = true;
                // Subscriptions go before the views are disposed, so no handler is left attached
                // to a released view.
                ClearEvent();
                //battery
                BaseDisposeMethods.DisposeView(layoutBattery);
                DisposeBattery();
                //satellite
                BaseDisposeMethods.DisposeView(layoutSatellite);
                BaseDisposeMethods.DisposeView(satelliteText);
                BaseDisposeMethods.DisposeView(satellite);
                //receiver
                BaseDisposeMethods.DisposeView(layoutReceiver);
                BaseDisposeMethods.DisposeView(receiverConnect);
                BaseDisposeMethods.DisposeView(receiverDisconnect);
                //antenna
                BaseDisposeMethods.DisposeView(layoutAntenna);
                BaseDisposeMethods.DisposeView(correctionText);
                BaseDisposeMethods.DisposeView(antennaIcon);

                Logger<Activity>(activity).Info("End to dispose instrument panel");
            }
            catch (Exception e)
            {
                // An exception ends the try block, so any views after the failing step stay
                // undisposed; the error is only logged.
                Logger<Activity>(activity).Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the items in the order battery, satellite, antenna, receiver. An exception in one
        /// of them skips all that follow, leaving their fields null.
        /// </summary>
        private void InitPanel()
        {
            try
            {
                CreateBattery();
                CreateSatellite();
                CreateAntenna();
                CreateReceiver();
            }
            catch (Exception e)
            {
                Logger<Activity>(activity).Error(e.ToString());
            }
        }

        #region battery

        public void CreateBattery()
        {
            // The menu must contain menu_battery with a LinearLayout action view; otherwise the
            // cast gives null and the later Click subscription throws into InitPanel's catch.
            layoutBattery = menu.FindItem(Resource.Id.menu_battery).ActionView as LinearLayout;

            // The battery image is set up before SetPowerStatus below shows the current level from
            // LastPowerStatus.
            CreateBatteryImage(layoutBattery, screenLayout, activity);

            //get battery percentage
            SetPowerStatus(activity, PlateauService.instrumentService.LastPowerStatus);

            /************ Event ******/
            // Battery
            PlateauService.instrumentService.OnPowerStatusChanged += instrumentService_OnPowerStatusChanged;
            // Subscribed last, after the initial state has been drawn.
            layoutBattery.Click += layoutBattery_Click;
        }

        private void LayoutBattery_LongClick(object sender, View.LongClickEventArgs e)
        {
            activity.AlertConfirm(activity.Resources.GetString(Resource.String.warning), activity.Resources.GetString(Resource.String.enable_or_disable_rtk), () =>
            {
                //enable
                PlateauService.receiverService.TestBroadcastRtcm(1);

                return true;
            }, () =>
            {
                //disable
                PlateauService.receiverService.TestBroadcastRtcm(2);

                return true;
            }, "2", (o, ee) =>
            {
                //test
                PlateauService.receiverService.TestBroadcastRtcm(3);
            }, 
            cancelable:true,
            okStr: "1",
            cancelStr: "3");
        }

        /// <summary>
        /// Once the panel is disposed, power changes are ignored; otherwise the shared
        /// SetPowerStatus redraws the battery with the new status.
        /// </summary>
        private void instrumentService_OnPowerStatusChanged(PowerStatus powerStatus)
        {
            if (this.isDisposed)
            {
                return;
            }

            SetPowerStatus(activity, powerStatus);
        }

        private void layoutBattery_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaves a device-bar screen through closeAction before navigating, so a
                // device-bar activity is not left underneath the one about to open.
                this.CloseDeviceBarActivity(activity, closeAction);

                // Exact type comparison: if the host already is BatteryActivity, nothing is
                // launched and only closeAction may have run.
                if (activity.GetType() != typeof(BatteryActivity))
                {
                    Intent intent = new Intent(activity, typeof(BatteryActivity));
                    // ClearTop with SingleTop reuses an existing BatteryActivity in the task:
                    // activities above it are finished and that instance receives the intent
                    // instead of a new one being created.
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        #endregion

        #region satellite

        public void CreateSatellite()
        {
            layoutSatellite = menu.FindItem(Resource.Id.menu_satellite).ActionView as LinearLayout;

            //satellite
            satelliteText = layoutSatellite.FindViewById<TextView>(Resource.Id.lblSatelliteCount);
            satellite = layoutSatellite.FindViewById<ImageView>(Resource.Id.imgSatelliteCount);

            // The initial count includes every satellite flagged Used, of any type. Later updates
            // drop UNKNOWN and SBAS types, so with 10 used satellites, 2 of them SBAS, the label
            // first reads 10 and then 8 after the first event.
            satelliteText.Text = GetSatelliteText(activity, PlateauService.receiverService.LastSatelliteStatus.Where(x => x.Used)
                                                                                               .ToList()
                                                                                               .Count
                                                                                               .ToString(CultureInfo.InvariantCulture));

            // Subscribed after the initial text is set, so the first event simply overwrites it.
            PlateauService.receiverService.OnSatelliteStatusChanged += instrumentService_OnSatelliteStatusChanged;
            layoutSatellite.Click += layoutSatellite_Click;
        }

        private void layoutSatellite_Click(object sender, EventArgs e)
        {
            try
            {
                this.CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(Satellite_Activity))
                {
                    Intent intent = new Intent(activity, typeof(Satellite_Activity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Counts only satellites that are Used and whose upper-cased Type is neither the UNKNOWN
        /// nor the SBAS enum name, then updates the label on the UI thread.
        /// </summary>
        private void instrumentService_OnSatelliteStatusChanged(List<SatelliteDetails> obj)
        {
            try
            {
                if (this.isDisposed)
                {
                    return;
                }

                if (activity != null && !isDisposed)
                {
                    // The view change is posted to the UI thread. The lambda has its own try/catch
                    // because exceptions thrown there do not reach the outer one.
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Guards the case where CreateSatellite failed before assigning the
                            // label.
                            if (satelliteText != null)
                            {
                                // Type is upper-cased before the comparison, so "sbas" and "Sbas"
                                // are excluded just like "SBAS".
                                satelliteText.Text = GetSatelliteText(activity, obj.Where(x => x.Type.ToUpperInvariant() != SatelliteType.UNKNOWN.ToString() && x.Type.ToUpperInvariant() != SatelliteType.SBAS.ToString() && x.Used)
                                                                                                  .ToList()
                                                                                                  .Count
                                                                                                  .ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger<Activity>(activity).Error(exception.ToString());
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Appends the count in parentheses to the localized satellite label, e.g. count "12" gives
        /// the label followed by "(12)".
        /// </summary>
        public string GetSatelliteText(Activity activity, string count)
        {
            return activity.Resources.GetString(Resource.String.satellite) + "(" + count + ")";
        }

        #endregion

        #region receiver

        /// <summary>
        /// Exactly one of the two receiver icons is visible at a time: the connected icon for READY
        /// or RECORDING, the disconnected icon for every other status.
        /// </summary>
        public void CreateReceiver()
        {
            layoutReceiver = menu.FindItem(Resource.Id.menu_receiver).ActionView as LinearLayout;

            receiverConnect = layoutReceiver.FindViewById<ImageView>(Resource.Id.imgReceiverConnected);
            receiverDisconnect = layoutReceiver.FindViewById<ImageView>(Resource.Id.imgReceiverDisconnected);

            //Check Receiver connect status
            if (PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.INSTRUMENT_READY || PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.INSTRUMENT_RECORDING)
            {
                receiverConnect.Visibility = ViewStates.Visible;
                receiverDisconnect.Visibility = ViewStates.Gone;
            }
            else
            {
                receiverConnect.Visibility = ViewStates.Gone;
                receiverDisconnect.Visibility = ViewStates.Visible;
            }

            // Unlike the other items, the Click handler is attached here before the service event.
            layoutReceiver.Click += layoutReceiver_Click;
            PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
        }

        private void layoutReceiver_Click(object sender, EventArgs e)
        {
            try
            {
                this.CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(ReceiverActivity))
                {
                    Intent intent = new Intent(activity, typeof(ReceiverActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Maps each instrument status to icon visibility and, only when the host is the top
        /// activity, to side effects on the shared services and to toasts.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            try
            {
                if (this.isDisposed)
                {
                    return;
                }

                if (activity != null && !isDisposed)
                {
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Computed once per event, so only the foreground host switches the
                            // position source, clears the reference station or shows a toast; a
                            // host that is not on top updates its icons only.
                            var isTop = activity.IsTopActivity(activity.LocalClassName);

                            // READY shows the connected icon and, on top, clears the reference
                            // station and makes the instrument the position source before the
                            // toast.
                            if (obj == InstrumentStatus.INSTRUMENT_READY)
                            {
                                receiverConnect.Visibility = ViewStates.Visible;
                                receiverDisconnect.Visibility = ViewStates.Gone;

                                if (isTop)
                                {
                                    SetReferenceStationNull();
                                    PlateauService.positionService.UseInstrumentAsPositionSource();

                                    activity.ToastShow(Resource.String.reciver_connected);
                                }
                            }
                            else if (obj == InstrumentStatus.INSTRUMENT_RECORDING)
                            {
                                // RECORDING leaves the icons as they are, which CreateReceiver
                                // already treats as connected, and only reasserts the instrument
                                // as position source.
                                if (isTop)
                                {
                                    PlateauService.positionService.UseInstrumentAsPositionSource();
                                }
                            }
                            else
                            {
                                // Every other status, including UNKNOWN, shows the disconnected
                                // icon.
                                receiverConnect.Visibility = ViewStates.Gone;
                                receiverDisconnect.Visibility = ViewStates.Visible;

                                // Only an explicit DISCONNECTED clears the reference station. It
                                // falls back to the handheld and shows a toast only if the
                                // instrument was the current source, so a source chosen elsewhere
                                // is kept.
                                if (obj == InstrumentStatus.INSTRUMENT_DISCONNECTED && isTop)
                                {
                                    SetReferenceStationNull();
                                    if (PlateauService.positionService.Source == PositionProviderType.Instrument)
                                    {
                                        PlateauService.positionService.UseHandheldAsPositionSource();
                                        activity.ToastShow(Resource.String.reciver_disconnected);
                                    }
                                }
                            }

                            // Sits outside the if/else chain, so UNKNOWN first passes the else
                            // branch (icons set to disconnected) and then also shows this toast.
                            if (obj == InstrumentStatus.INSTRUMENT_UNKNOWN && isTop)
                            {
                                activity.ToastShow(Resource.String.setting_unknow_device);
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger<Activity>(activity).Error(exception.ToString());
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        private void SetReferenceStationNull()
        {
            // Cleared both when a receiver becomes ready and when it disconnects, so a station
            // from an earlier session is not carried over.
            PlateauService.receiverService.ReferenceStation = null;
        }

        #endregion

        #region antenna 

        /// <summary>
        /// Shows the antenna height of the current instrument series and keeps it current through
        /// OnAntennaSettingsChanged.
        /// </summary>
        public void CreateAntenna()
        {
            layoutAntenna = menu.FindItem(Resource.Id.menu_correction).ActionView as LinearLayout;

            correctionText = layoutAntenna.FindViewById<TextView>(Resource.Id.lblAntenna);
            antennaIcon = layoutAntenna.FindViewById<ImageView>(Resource.Id.imgAntenna);
            
            // The height is turned into an invariant string here and parsed back in
            // GetCorrectionText. The value is treated as meters, because GetCorrectionText
            // converts from meters for the foot units.
            correctionText.Text = GetCorrectionText(activity, PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie)
                                                                                           .antenna
                                                                                           .AntennaHeight
                                                                                           .ToString(CultureInfo.InvariantCulture));
            // Subscribed after the initial text is set, so later settings changes replace it.
            PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
            layoutAntenna.Click += layoutAntenna_Click;
        }

        private void layoutAntenna_Click(object sender, EventArgs e)
        {
            try
            {
                this.CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(AntennaActivity))
                {
                    Intent intent = new Intent(activity, typeof(AntennaActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Reformats the label from the changed antenna's height on the UI thread, using the unit
        /// setting in force at that moment.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna x)
        {
            try
            {
                if (this.isDisposed)
                {
                    return;
                }

                if (activity != null && !isDisposed)
                {
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            correctionText.Text = GetCorrectionText(activity, x.AntennaHeight.ToString(CultureInfo.InvariantCulture));
                        }
                        catch (Exception exception)
                        {
                            Logger<Activity>(activity).Error(exception.ToString());
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                Logger<Activity>(activity).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Builds "&lt;antenna label&gt;(&lt;height&gt;&lt;unit suffix&gt;)" with two decimals and
        /// the configured separator. For example, height "1.8" with meters and separator ',' gives
        /// the label followed by "(1,80" plus the meter suffix and ")".
        /// </summary>
        public string GetCorrectionText(Activity activity, string height)
        {
            // Fallback used when the length unit is none of the three handled types: the plain
            // label with no value or parentheses.
            string display = activity.Resources.GetString(Resource.String.antenna);

            // The unit is read from the global setting on each call, so a unit change only shows
            // up the next time this method runs, at creation or on an antenna event.
            if (UnitDecimal.Unit.Length == DistanceType.Meter)
            {
                // The string is parsed back to a double and formatted with "F2", which rounds to
                // two decimals; the invariant culture guarantees a '.' for the Replace to swap.
                display = activity.Resources.GetString(Resource.String.antenna) + "(" + ValueParseMethods.DoubleParse(height)
                                                                                                         .ToString("F2", CultureInfo.InvariantCulture)
                                                                                                         .Replace('.', decimalSeparator) + activity.Resources.GetString(Resource.String._meter) + ")";
            }
            else if (UnitDecimal.Unit.Length == DistanceType.FootInt)
            {
                // International feet: the height is converted from meters before rounding, and the
                // foot-int suffix is appended.
                display = activity.Resources.GetString(Resource.String.antenna) + "(" + UnitMethods.MeterToFeet(ValueParseMethods.DoubleParse(height))
                                                                                                                             .ToString("F2", CultureInfo.InvariantCulture)
                                                                                                                             .Replace('.', decimalSeparator) + activity.Resources.GetString(Resource.String._footInt) + ")";
            }
            else if (UnitDecimal.Unit.Length == DistanceType.FootUSSurvey)
            {
                // US survey feet use their own conversion and suffix; otherwise this branch
                // matches the international-foot branch.
                display = activity.Resources.GetString(Resource.String.antenna) + "(" + UnitMethods.MeterToFeetUS(ValueParseMethods.DoubleParse(height))
                                                                                                                             .ToString("F2", CultureInfo.InvariantCulture)
                                                                                                                             .Replace('.', decimalSeparator) + activity.Resources.GetString(Resource.String._footUSSurvey) + ")";
            }

            return display;
        }

        #endregion

        //close device bar activity
        public void CloseDeviceBarActivity(Context context, System.Action closeAction)
        {
            // Runs closeAction only when the context's exact runtime type is one of these four
            // activities; subclasses and every other host do nothing.
            if (context.GetType() == typeof(BatteryActivity) ||
                context.GetType() == typeof(Satellite_Activity) ||
                context.GetType() == typeof(ReceiverActivity) ||
                context.GetType() == typeof(AntennaActivity))
            {
                closeAction();
            }
        }
    }
}
