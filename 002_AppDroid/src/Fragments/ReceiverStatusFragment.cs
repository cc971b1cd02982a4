/*
 * Shows a live receiver status page: rover position with precision, PDOP, solution type and
 * correction age, an optional RTX position block, reference (base) station details with the
 * horizontal baseline to the rover, and per-constellation counts of tracked and used satellites.
 * InitConfig attaches handlers to the position, instrument and receiver services, and
 * DestroyEvents detaches the same four. Those events and the two timers arrive off the UI thread,
 * so each handler first checks isDisposed and then moves its work onto the UI thread. The timers
 * act as staleness watchdogs. Event handlers reset a counter to zero, each one-second tick
 * increments it, and when it reaches its threshold the matching fields are blanked once.
 */
using System;
using Android.OS;
using Android.Views;
using Brimeto.Ems.Cross;

using App.Droid.Methods;
using App.Services.Poco;
using Android.Graphics;
using App.Droid.Utils;
using App.Services.Utils;
using System.Timers;
using App.Droid.CustomViews;
using Android.Widget;
using System.Collections.Generic;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ems.Misc;
using Brimeto.Ems.Lsi;
using System.Globalization;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Builds its UI through the overridden hooks of AtomV4BaseFragment. The inherited members used
    /// below (viewList, view, inflater, context, isDisposed) are not declared in this class.
    /// </summary>
    public class ReceiverStatusFragment : AtomV4BaseFragment
    {
        /// <summary>
        /// Rover position block. positionService_BLHPositionChanged writes these fields, and
        /// SetPostionColor recolours all eight of them (through correctionAge) together.
        /// </summary>
        private AngleTextView latitude;
        private AngleTextView longitude;
        private DistanceTextView height;
        private DistanceTextView hPrecision;
        private DistanceTextView vPrecision;
        private DecimalTextView pdop;
        private TextView solutionType;
        private TextView correctionAge;

        /// <summary>
        /// Container for the RTX fields below. It is made visible only when the incoming position's
        /// reference frame is raw RTX and is hidden otherwise.
        /// </summary>
        private TableLayout rtxLayout;
        private AngleTextView latitudeRTX;
        private AngleTextView longitudeRTX;
        private DistanceTextView heightRTX;
        private TextView referenceFrame;
        private TextView referenceSystemEpoch;
        private TextView referenceSystemTectonicPlate;
        private TextView rtxPositionType;

        /// <summary>
        /// Base station block. UpdateBaseInformation and UpdateBaseLine fill it, and ClearBaseInfo
        /// blanks all six fields.
        /// </summary>
        private AngleTextView baseLatitude;
        private AngleTextView baselongitude;
        private DistanceTextView baseHeight;
        private DistanceTextView baseAntennaHeight;
        private DistanceTextView baseLine;
        private TextView baseIndex;

        /// <summary>
        /// Tracked counts. satelliteTracked shows a labelled grand total, and the others show bare
        /// per-constellation numbers.
        /// </summary>
        private TextView satelliteTracked;
        private TextView gpsTracked;
        private TextView glonassTracked;
        private TextView beidouTracked;
        private TextView galileoTracked;
        private TextView sbasTracked;
        private TextView qzssTracked;
        private TextView irnssTracked;

        /// <summary>
        /// Used-in-solution counts, laid out the same way as the tracked group.
        /// </summary>
        private TextView satelliteUsed;
        private TextView gpsUsed;
        private TextView glonassUsed;
        private TextView beidouUsed;
        private TextView galileoUsed;
        private TextView sbasUsed;
        private TextView qzssUsed;
        private TextView irnssUsed;

        /// <summary>
        /// Seconds since the last position. It starts one above ClearThreshold so the timer's
        /// equality test cannot fire before the first position arrives. With a threshold of T, a
        /// position sets it to 0, and after T silent ticks it equals T and the fields clear. Later
        /// ticks keep counting past T, so the clear is not repeated.
        /// </summary>
        private int clearPointCount = AtomConst.ClearThreshold + 1;
        /// <summary>
        /// Same watchdog scheme as clearPointCount, applied to the base station fields and reset by
        /// each reference station event.
        /// </summary>
        private int clearBaseInfoCount = AtomConst.BaseInfoThreshold + 1;
        private JobPoco jobPoco;

        /// <summary>
        /// Last rover position received. UpdateBaseLine needs it to compute the baseline. The
        /// point-clear timer sets it back to null, which makes the next base update show an empty
        /// baseline.
        /// </summary>
        private PointPoco currPosition;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so both Elapsed handlers
        /// marshal view updates through RunOnUiThread.
        /// </summary>
        private System.Timers.Timer clearPointTimer;
        private System.Timers.Timer clearBaseLineTimer;

        /// <summary>
        /// Set in InitConfig only when an active job exists and its coordinate system passes
        /// IsCoordSysExist. Otherwise it stays null.
        /// </summary>
        private Brimeto.Ems.Lsi.ICrs crs;

        /// <summary>
        /// Fragment OnCreate
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Override OnCreateView
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Destroy Events
        /// </summary>
        protected override void DestroyEvents()
        {
            // Null checks cover the case where InitFields never created the timers. The handler is
            // removed before Stop. An Elapsed callback already queued can still run, which is why
            // the handlers check isDisposed.
            if (clearPointTimer != null)
            {
                clearPointTimer.Elapsed -= clearPointTimer_Elapsed;
                clearPointTimer.Stop();
            }

            if (clearBaseLineTimer != null)
            {
                clearBaseLineTimer.Elapsed -= clearBaseLineTimer_Elapsed;
                clearBaseLineTimer.Stop();
            }

            // Removes the four handlers that InitConfig attached. A handler left attached would
            // keep this fragment referenced by the service event and keep posting updates to its
            // views.
            PlateauService.positionService.PositionChanged -= positionService_BLHPositionChanged;
            PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            PlateauService.receiverService.OnSatelliteStatusChanged -= instrumentService_OnSatelliteStatusChanged;
            PlateauService.receiverService.OnReferenceStationStatusChanged -= instrumentService_OnReferenceStationStatusChanged;
        }

        /// <summary>
        /// Destroy Objects
        /// </summary>
        protected override void DestroyObjects()
        {
        }

        /// <summary>
        /// Inflat Fragment
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override View Inflat(ViewGroup container)
        {
            // attachToRoot is false, so the view is returned unattached and the container is only
            // used for layout parameters.
            return inflater.Inflate(Resource.Layout.ReceiverStatusPage, container, false);
        }

        /// <summary>
        /// Find Views
        /// </summary>
        protected override void FindViews()
        {
            latitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.latitude_value);
            longitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.longitude_value);
            height = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.height_value);
            hPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.hPrecision_value);
            vPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.vPrecision_value);
            pdop = BaseViewMethods.FindViewById<DecimalTextView>(viewList, view, Resource.Id.pdop_value);
            solutionType = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.soulutionType_value);
            correctionAge = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.correctionAge_value);

            rtxLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.RTXPositionLayout);
            latitudeRTX = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.latitudeRTX_value);
            longitudeRTX = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.longitudeRTX_value);
            heightRTX = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.heightRTX_value);
            referenceFrame = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.referenceFrame_value);
            referenceSystemEpoch = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.referenceSystemEpoch_value);
            referenceSystemTectonicPlate = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.referenceSystemTectonicPlate_value);
            ((View)referenceSystemTectonicPlate.Parent).Visibility = ViewStates.Gone;
            rtxPositionType = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.rtxPositionType_value);

            baseLatitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.baseLatitude_value);
            baselongitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.baseLongitude_value);
            baseHeight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.baseHeight_value);
            baseAntennaHeight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.baseAntennaHeight_value);
            baseLine = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.baseLine_value);
            baseIndex = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.baseIndex_value);

            satelliteTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.satelliteTracked_value);
            gpsTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.gpsTracked_value);
            glonassTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.glonassTracked_value);
            beidouTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.beidouTracked_value);
            galileoTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.galileoTracked_value);
            sbasTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.sbasTracked_value);
            ((View)sbasTracked.Parent).Visibility = ViewStates.Gone;
            qzssTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.qzssTracked_value);
            irnssTracked = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.irnssTracked_value);

            satelliteUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.satelliteUsed_value);
            gpsUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.gpsUsed_value);
            glonassUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.glonassUsed_value);
            beidouUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.beidouUsed_value);
            galileoUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.galileoUsed_value);
            sbasUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.sbasUsed_value);
            ((View)sbasUsed.Parent).Visibility = ViewStates.Gone;
            qzssUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.qzssUsed_value);
            irnssUsed = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.irnssUsed_value);
        }

        /// <summary>
        /// Init Fields
        /// </summary>
        protected override void InitFields()
        {
            // Both timers repeat every 1000 ms (AutoReset true), so the watchdog counters measure
            // whole seconds without data.
            clearPointTimer = new System.Timers.Timer();
            clearPointTimer.Interval = 1000;
            clearPointTimer.AutoReset = true;
            clearPointTimer.Elapsed += clearPointTimer_Elapsed;
            clearPointTimer.Start();

            clearBaseLineTimer = new System.Timers.Timer();
            clearBaseLineTimer.Interval = 1000;
            clearBaseLineTimer.AutoReset = true;
            clearBaseLineTimer.Elapsed += clearBaseLineTimer_Elapsed;
            clearBaseLineTimer.Start();
        }

        /// <summary>
        /// Init Config
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                // Reads the active job. A null job skips the CRS lookup but not the subscriptions
                // that follow.
                jobPoco = PlateauService.jobService.GetActiveJob();

                // The CRS is resolved only for an existing coordinate system. isMappingSuccess
                // goes in by ref, and its result is not read afterwards.
                if (jobPoco != null && AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
                {
                    bool isMappingSuccess = true;

                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isMappingSuccess);
                }

                AtomMiscMethods.SwitchPositionSource();

                PlateauService.positionService.PositionChanged += positionService_BLHPositionChanged;

                // When the instrument is already ready, fills the status and satellite panels from
                // the services' last known values so the page is not blank until the next event.
                if (PlateauService.instrumentService.IsReady)
                {
                    ShowStatus();
                    ShowSatellite(PlateauService.receiverService.LastSatelliteStatus, PlateauService.receiverService.SatelliteTrackList);
                }

                // These three subscriptions come after the initial fill. An exception in any
                // earlier step jumps to the catch and leaves them unattached.
                PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
                PlateauService.receiverService.OnSatelliteStatusChanged += instrumentService_OnSatelliteStatusChanged;
                PlateauService.receiverService.OnReferenceStationStatusChanged += instrumentService_OnReferenceStationStatusChanged;
            }
            catch (Exception ex)
            {
                // Errors are only logged. Whatever was done before the failing step stays in
                // place.
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// positionService_BLHPositionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void positionService_BLHPositionChanged(object sender, PointPoco e)
        {
            try
            {
                // Raised by the position service. After disposal it does nothing so that no
                // detached views are touched.
                if (isDisposed)
                {
                    return;
                }

                // Unlike the other handlers, this one also requires IsAdded, so positions arriving
                // while the fragment is not attached are dropped rather than queued.
                if (Activity != null && IsAdded)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Keeps the position for baseline calculation and restarts the point
                            // watchdog. This happens before any view is written, so an exception
                            // later in the block still counts as fresh data.
                            currPosition = e;
                            clearPointCount = 0;

                            latitude.AngleText = e.LatitudeOriginal.ToString(CultureInfo.InvariantCulture);
                            longitude.AngleText = e.LongitudeOriginal.ToString(CultureInfo.InvariantCulture);
                            // Heights are shown minus the position service's height correction.
                            // For example, HeightOriginal 105.30 with a correction of 1.80 gives
                            // 103.5.
                            height.DistanceText = (e.HeightOriginal - PlateauService.positionService.GetHeightCorrection()).ToString(CultureInfo.InvariantCulture);

                            // The RTX block is filled only for a raw RTX reference frame.
                            // Otherwise its container is hidden, and its old texts remain until
                            // the point timer clears them.
                            if (MiscMethods.IsRawRtx(e.ReferenceSystemReferenceFrame))
                            {
                                rtxLayout.Visibility = ViewStates.Visible;
                                latitudeRTX.AngleText = e.LatitudeRTX.ToString(CultureInfo.InvariantCulture);
                                longitudeRTX.AngleText = e.LongitudeRTX.ToString(CultureInfo.InvariantCulture);
                                heightRTX.DistanceText = (e.HeightRTX - PlateauService.positionService.GetHeightCorrection()).ToString(CultureInfo.InvariantCulture);

                                // Compares the frame name with the Unknown enum name, ignoring
                                // case. A match displays the shorter Unk name, and any other frame
                                // is shown as received.
                                if (e.ReferenceSystemReferenceFrame.ToUpperInvariant() == ReferenceFrameRtx.Unknown.ToString().ToUpperInvariant())
                                {
                                    referenceFrame.Text = ReferenceFrameRtx.Unk.ToString();
                                }
                                else
                                {
                                    referenceFrame.Text = e.ReferenceSystemReferenceFrame;
                                }

                                // No culture is passed, so the three-decimal epoch uses the
                                // current culture's decimal separator, unlike the invariant
                                // formatting elsewhere.
                                referenceSystemEpoch.Text = e.ReferenceSystemEpoch.ToString("0.000");
                                referenceSystemTectonicPlate.Text = e.ReferenceSystemTectonicPlate;
                                rtxPositionType.Text = e.RtxPositionType;
                            }
                            else
                            {
                                rtxLayout.Visibility = ViewStates.Gone;
                            }

                            // Math.Abs(x) < double.Epsilon holds only for exactly 0 or -0, so only
                            // NaN or an exact zero blanks the field. A value such as 0.004 is
                            // still shown.
                            if (double.IsNaN(e.HPrecision) || Math.Abs(e.HPrecision) < double.Epsilon)
                            {
                                hPrecision.DistanceText = string.Empty;
                            }
                            else
                            {
                                hPrecision.DistanceText = e.HPrecision.ToString(CultureInfo.InvariantCulture);
                            }

                            if (double.IsNaN(e.VPrecision) || Math.Abs(e.VPrecision) < double.Epsilon)
                            {
                                vPrecision.DistanceText = string.Empty;
                            }
                            else
                            {
                                vPrecision.DistanceText = e.VPrecision.ToString(CultureInfo.InvariantCulture);
                            }

                            if (double.IsNaN(e.PDOP) || Math.Abs(e.PDOP) < double.Epsilon)
                            {
                                pdop.DecimalText = string.Empty;
                            }
                            else
                            {
                                // PDOP is shown with one decimal. For example, 1.2345 becomes
                                // "1.2", and NaN or 0 leaves it blank.
                                pdop.DecimalText = e.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                            }

                            // When ready, the solution text comes from the position's SolutionType
                            // together with the current reference station, and the block turns
                            // black. Otherwise it shows the disconnected text and turns red.
                            if (PlateauService.instrumentService.IsReady)
                            {
                                var solutionText = AtomTypeParseMethods.GetSolutionType(context.Resources, e.SolutionType, PlateauService.receiverService.ReferenceStation);
                                solutionType.Text = solutionText;
                                SetPostionColor(Color.Black);
                            }
                            else
                            {
                                solutionType.Text = Resources.GetString(Resource.String.TextDisconnected);
                                SetPostionColor(Color.Red);
                            }

                            // A NaN age shows only the unit string. Otherwise the int cast
                            // truncates toward zero, so 3.9 seconds displays as "3" followed by
                            // the unit.
                            if (double.IsNaN(e.CorrectionAge))
                            {
                                correctionAge.Text = Resources.GetString(Resource.String.UnitSecond);
                            }
                            else
                            {
                                correctionAge.Text = (int)e.CorrectionAge + Resources.GetString(Resource.String.UnitSecond);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// SetPostionColor
        /// </summary>
        /// <param name="color"></param>
        private void SetPostionColor(Color color)
        {
            // Colours the eight rover position views, including solution type and correction age.
            // The RTX and base views are not recoloured.
            longitude.SetTextColor(color);
            latitude.SetTextColor(color);
            height.SetTextColor(color);
            hPrecision.SetTextColor(color);
            vPrecision.SetTextColor(color);
            pdop.SetTextColor(color);
            solutionType.SetTextColor(color);
            correctionAge.SetTextColor(color);
        }

        /// <summary>
        /// instrumentService_OnInstrumentStatusChanged
        /// </summary>
        /// <param name="obj"></param>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            // The status payload is ignored. ShowStatus reads the current state from the services
            // again on the UI thread.
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ShowStatus();
                    });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// instrumentService_OnSatelliteStatusChanged
        /// </summary>
        /// <param name="obj"></param>
        private void instrumentService_OnSatelliteStatusChanged(List<SatelliteDetails> obj)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        // The satellite list comes from the event, but the track list is read from
                        // the receiver service when the UI thread runs the lambda.
                        ShowSatellite(obj, PlateauService.receiverService.SatelliteTrackList);
                    });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// instrumentService_OnReferenceStationStatusChanged
        /// </summary>
        /// <param name="obj"></param>
        private void instrumentService_OnReferenceStationStatusChanged(ReferenceStation obj)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Restarts the base watchdog before updating, so a failure in either
                            // update still counts as fresh base data.
                            clearBaseInfoCount = 0;
                            // Base details are written first, then the baseline is computed from
                            // the same station and the stored rover position.
                            UpdateBaseInformation(obj);
                            UpdateBaseLine(obj);
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// UpdateBaseInformation
        /// </summary>
        /// <param name="station"></param>
        private void UpdateBaseInformation(ReferenceStation station)
        {
            // A null station leaves the previously shown base values unchanged.
            if (station != null)
            {
                baseLatitude.AngleText = station.Latitude.ToString(CultureInfo.InvariantCulture);
                baselongitude.AngleText = station.Longtitude.ToString(CultureInfo.InvariantCulture);
                baseHeight.DistanceText = station.Height.ToString(CultureInfo.InvariantCulture);
                baseAntennaHeight.DistanceText = station.AntennaHeight.ToString(CultureInfo.InvariantCulture);
                baseIndex.Text = station.ID.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// UpdateBaseLine
        /// </summary>
        /// <param name="station"></param>
        private void UpdateBaseLine(ReferenceStation station)
        {
            // A baseline needs a rover position. Both points are converted from global
            // latitude/longitude/height to grid coordinates with the coordinate service's
            // DefaultCrs.
            if (currPosition != null)
            {
                // Input order is latitude, longitude, height. The grid result is read as [0]
                // North, [1] East and [2] Elevation when the points are built below.
                var basePoint = PlateauService.coordSysService.Transform(PlateauService.coordSysService.DefaultCrs,
                                                                                    new[] { station.Latitude, station.Longtitude, station.Height },
                                                                                    CoordinateTypes.ReferenceGlobalLLH,
                                                                                    CoordinateTypes.ctGrid);
                var roverPoint = PlateauService.coordSysService.Transform(PlateauService.coordSysService.DefaultCrs,
                                                                                    new[] { currPosition.Latitude, currPosition.Longitude, currPosition.Height },
                                                                                    CoordinateTypes.ReferenceGlobalLLH,
                                                                                    CoordinateTypes.ctGrid);

                // All five outputs must be supplied as out arguments. Only the horizontal distance
                // is displayed, and the deltas and slope distance are discarded.
                double deltaEast = 0.0, deltaNorth = 0.0, deltaUp = 0.0, horizDistance = 0.0, slopeDistance = 0.0;

                PlateauService.cogoService.CalcDistanceAndAzimuth(new PointPoco()
                {
                    North = basePoint[0],
                    East = basePoint[1],
                    Elevation = basePoint[2],
                }, new PointPoco()
                {
                    North = roverPoint[0],
                    East = roverPoint[1],
                    Elevation = roverPoint[2],
                }, out deltaEast, out deltaNorth, out deltaUp, out horizDistance, out slopeDistance);

                baseLine.DistanceText = horizDistance.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // With no rover position (none yet, or cleared by the point timer), the baseline
                // is blank.
                baseLine.DistanceText = string.Empty;
            }
        }

        /// <summary>
        /// ShowStatus
        /// </summary>
        private void ShowStatus()
        {
            try
            {
                // When ready, the solution type is taken from the position service's current
                // value. When not ready, the disconnected text is shown and the base fields are
                // cleared at once rather than waiting for the base timer.
                if (PlateauService.instrumentService.IsReady)
                {
                    solutionType.Text = AtomTypeParseMethods.GetSolutionType(context.Resources, PlateauService.positionService.SolutionType,
                        PlateauService.receiverService.ReferenceStation);
                }
                else
                {
                    solutionType.Text = Resources.GetString(Resource.String.TextDisconnected);
                    ClearBaseInfo();
                }

            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// ClearBaseInfo
        /// </summary>
        private void ClearBaseInfo()
        {
            // Blanks every base view, including the baseline. It is used both on disconnect and
            // when the base watchdog expires.
            baseLatitude.AngleText = "";
            baselongitude.AngleText = "";
            baseHeight.DistanceText = "";
            baseAntennaHeight.DistanceText = "";
            baseLine.DistanceText = "";
            baseIndex.Text = string.Empty;
        }

        /// <summary>
        /// ShowSatellite
        /// </summary>
        /// <param name="satellites"></param>
        private void ShowSatellite(List<SatelliteDetails> satellites, List<SatelliteTrack> trackList)
        {
            try
            {
                // Each satellite is counted twice, independently. It counts as tracked only if
                // IsTracked approves its constellation, and as used only if its Used flag is set.
                // A used satellite therefore still counts as used even when its constellation is
                // not tracked.
                int sum_total_track = 0;
                int total_gps_track = 0;
                int total_glonass_track = 0;
                int total_beidou_track = 0;
                int total_galileo_track = 0;
                int total_sbas_track = 0;
                int total_qzss_track = 0;
                int total_irnss_track = 0;

                int sum_total = 0;
                int total_gps = 0;
                int total_glonass = 0;
                int total_beidou = 0;
                int total_galileo = 0;
                int total_sbas = 0;
                int total_qzss = 0;
                int total_irnss = 0;

                // A null satellites list throws in the foreach. The catch below then logs it and
                // all counts keep their previous text.
                foreach (SatelliteDetails satellite in satellites)
                {
                    // The type is upper-cased so that it matches the enum names regardless of the
                    // receiver's casing, and IsTracked receives the upper-cased form too.
                    if (IsTracked(trackList, satellite.Type.ToUpperInvariant()))
                    {
                        // SBAS and OMNISTAR are left out of the grand total. For example, 10 GPS,
                        // 3 SBAS and 1 OMNISTAR, all tracked, give a total of 10, gpsTracked 10
                        // and sbasTracked 3, and OMNISTAR appears in no counter.
                        if (satellite.Type.ToUpperInvariant() != SatelliteType.SBAS.ToString() &&
                            (satellite.Type.ToUpperInvariant() != SatelliteType.OMNISTAR.ToString()))//for OM-7651 should not accumulate in total tracked, like receiver status screen only show total number 39.
                        {
                            sum_total_track++;
                        }

                        // A type matching none of these names (and not SBAS or OMNISTAR) still
                        // adds to the grand total but to no per-constellation count.
                        if (satellite.Type.ToUpperInvariant() == SatelliteType.GPS.ToString())
                        {
                            total_gps_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.GLONASS.ToString())
                        {
                            total_glonass_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.BEIDOU.ToString())
                        {
                            total_beidou_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.GALILEO.ToString())
                        {
                            total_galileo_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.SBAS.ToString())
                        {
                            total_sbas_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.QZSS.ToString())
                        {
                            total_qzss_track++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.IRNSS.ToString())
                        {
                            total_irnss_track++;
                        }
                    }

                    if (satellite.Used)
                    {
                        // The same exclusion applies to the used total, so SBAS and OMNISTAR never
                        // raise the satelliteUsed figure.
                        if (satellite.Type.ToUpperInvariant() != SatelliteType.SBAS.ToString() &&
                            satellite.Type.ToUpperInvariant() != SatelliteType.OMNISTAR.ToString())//for OM-7651
                        {
                            sum_total++;
                        }

                        if (satellite.Type.ToUpperInvariant() == SatelliteType.GPS.ToString())
                        {
                            total_gps++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.GLONASS.ToString())
                        {
                            total_glonass++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.BEIDOU.ToString())
                        {
                            total_beidou++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.GALILEO.ToString())
                        {
                            total_galileo++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.SBAS.ToString())
                        {
                            total_sbas++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.QZSS.ToString())
                        {
                            total_qzss++;
                        }
                        else if (satellite.Type.ToUpperInvariant() == SatelliteType.IRNSS.ToString())
                        {
                            total_irnss++;
                        }
                    }
                }

                // The grand total is prefixed with the localized label and a colon, giving the
                // label text followed by ":12". The per-constellation fields show bare numbers.
                satelliteTracked.Text = Resources.GetString(Resource.String.ReceiverStatusTracked) + ":" + sum_total_track.ToString(CultureInfo.InvariantCulture);
                gpsTracked.Text = total_gps_track.ToString(CultureInfo.InvariantCulture);
                glonassTracked.Text = total_glonass_track.ToString(CultureInfo.InvariantCulture);
                beidouTracked.Text = total_beidou_track.ToString(CultureInfo.InvariantCulture);
                galileoTracked.Text = total_galileo_track.ToString(CultureInfo.InvariantCulture);
                sbasTracked.Text = total_sbas_track.ToString(CultureInfo.InvariantCulture);
                qzssTracked.Text = total_qzss_track.ToString(CultureInfo.InvariantCulture);
                irnssTracked.Text = total_irnss_track.ToString(CultureInfo.InvariantCulture);

                satelliteUsed.Text = Resources.GetString(Resource.String.ReceiverStatusUsed) + ":" + sum_total.ToString(CultureInfo.InvariantCulture);
                gpsUsed.Text = total_gps.ToString(CultureInfo.InvariantCulture);
                glonassUsed.Text = total_glonass.ToString(CultureInfo.InvariantCulture);
                beidouUsed.Text = total_beidou.ToString(CultureInfo.InvariantCulture);
                galileoUsed.Text = total_galileo.ToString(CultureInfo.InvariantCulture);
                sbasUsed.Text = total_sbas.ToString(CultureInfo.InvariantCulture);
                qzssUsed.Text = total_qzss.ToString(CultureInfo.InvariantCulture);
                irnssUsed.Text = total_irnss.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Any failure during counting or display is logged with the exception. Fields
                // written before the failure keep their new values, and the rest keep their old
                // ones.
                this.Logger().ErrorException("ShowSatellite: ", ex);
            }
        }

        /// <summary>
        /// Determines whether the specified track list is tracked.
        /// </summary>
        /// <param name="trackList">The track list.</param>
        /// <param name="satelliteType">Type of the satellite.</param>
        /// <returns></returns>
        private bool IsTracked(List<SatelliteTrack> trackList, string satelliteType)
        {
            // GPS counts as tracked without consulting the list unless the current instrument
            // series is ER. For ER and every other constellation, the track list decides.
            if (satelliteType == SatelliteType.GPS.ToString() && PlateauService.instrumentService.CurrentInstrumentSerie != InstrumentSeries.ER)
            {
                return true;
            }

            // Maps the upper-cased constellation name to the mask parameter type used in
            // SatelliteTrack entries.
            var maskParameterType = AtomMiscMethods.GetSatelliteMaskParameterType(satelliteType);

            // The constellation is tracked if any entry of that type has IsTrack set. An empty
            // list, or no matching entry, returns false.
            foreach (SatelliteTrack track in trackList)
            {
                if (track.Type == maskParameterType && track.IsTrack)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inits the views.
        /// </summary>
        protected override void InitViews()
        {
        }

        /// <summary>
        /// clearPointTimer_Elapsed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearPointTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs once per second on a timer thread. Disposal is checked first so that no work is
            // queued for a destroyed page.
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Equality rather than >= makes the clear happen once per data gap. It
                            // blanks position, solution and RTX texts, while precision, PDOP,
                            // colours and rtxLayout visibility are left as they were.
                            if (clearPointCount == AtomConst.ClearThreshold)
                            {
                                latitude.AngleText = string.Empty;
                                longitude.AngleText = string.Empty;
                                height.DistanceText = string.Empty;
                                solutionType.Text = string.Empty;
                                correctionAge.Text = Resources.GetString(Resource.String.UnitSecond);
                                // Dropping the stored position means the next reference station
                                // update shows an empty baseline until a new position arrives.
                                currPosition = null;

                                latitudeRTX.AngleText = string.Empty;
                                longitudeRTX.AngleText = string.Empty;
                                heightRTX.DistanceText = string.Empty;
                                referenceFrame.Text = string.Empty;
                                referenceSystemEpoch.Text = string.Empty;
                                referenceSystemTectonicPlate.Text = string.Empty;
                                rtxPositionType.Text = string.Empty;
                                this.Logger().Info("No position reported from Plateau exceed " + AtomConst.ClearThreshold + " seconds");
                            }
                            // Counts every tick, including after the clear. A new position resets
                            // it to 0 and starts the countdown again.
                            clearPointCount++;
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// clearBaseLineTimer_Elapsed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearBaseLineTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Same one-shot test as the point timer. Base data that goes silent
                            // for BaseInfoThreshold ticks is blanked once, and the counter keeps
                            // running until the next station event resets it.
                            if (clearBaseInfoCount == AtomConst.BaseInfoThreshold)
                            {
                                ClearBaseInfo();
                            }
                            clearBaseInfoCount++;
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
    }
}
