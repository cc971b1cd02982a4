/*
 * Turns Android's GPS location provider into a GNSS position sensor and instrument monitor.
 * OnRegister subscribes to both location fixes and GPS status events, and OnUnregister removes
 * both subscriptions. Each satellite status event recounts the satellites in view and in the fix,
 * and the fix count is copied into every later position reading. Each fix becomes a
 * GnssPositionReading handed to PublishNewData, then reports an Ok status. Status changes raise
 * events only on real transitions and are also mapped onto instrument states.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsl.Sensors;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Cross.Util;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Bsl.Sensors
{
  /// <summary>
  /// Exported as one shared instance under both the position provider and instrument monitor
  /// contracts.
  /// </summary>
  [System.Composition.Shared]
  [Export(typeof(IGnssPositionProvider))]
  [ExportMetadata(nameof(IGnssPositionProvider.Provider), PositionProviderType.Native)]
  [Export(typeof(IGnssInstrumentMonitor))]
  [ExportMetadata(nameof(IPositionMonitor.Monitor), PositionMonitorType.Native)]
  [Code(
    Developers.JonayS,
    "2015-03-13, rewrite this class inherited from OsSensorBase"
    )]
  internal class OsGnssProvider : OsSensorBase<IGnssPositionReading>, global::Android.Locations.ILocationListener, global::Android.Locations.GpsStatus.IListener, IGnssInstrumentMonitor, IGnssPositionProvider
  {
    /// <summary>
    /// Passed to Android as the minimum distance between updates, so 0 asks for every update
    /// regardless of movement; it is read only in OnRegister, so changes apply at the next
    /// registration.
    /// </summary>
    public double PositionChangeThreshold { get; set; }
    private readonly LocationManager locationManager;

    public OsGnssProvider() : base(SensorType.GnssPosition)
    {
      this.PositionChangeThreshold = 0;
      this.satInView = 0;
      this.satInFix = 0;

      // If this is null, OnRegister returns false and OnUnregister does nothing.
      this.locationManager = DroidUtils.LocationManager;
    }

    /// <summary>
    /// This constructor never assigns locationManager, so an instance built through it cannot
    /// register.
    /// </summary>
    public OsGnssProvider(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
    {
    }

    protected override void OnUnregister()
    {
      if (this.locationManager != null)
      {
        OsGnssProvider l = this;

        this.locationManager.RemoveGpsStatusListener(l);
        this.locationManager.RemoveUpdates(l);
      }
    }

    protected override bool OnRegister()
    {
      if (this.locationManager != null)
      {
        OsGnssProvider l = this;

        // Location updates are subscribed before the status listener; both use this same instance
        // as the listener.
        this.locationManager.RequestLocationUpdates(LocationManager.GpsProvider, this.ReportInterval, (float)this.PositionChangeThreshold, l);
        this.locationManager.AddGpsStatusListener(l);

        return true;
      }

      return false;
    }


    /// <summary>
    /// Written only by OnGpsStatusChanged; satInFix stays 0 until the first satellite status event,
    /// so early readings report 0 satellites in use.
    /// </summary>
    private int satInView;
    private int satInFix;

    #region ISensor Implementation
    public PositionProviderType Provider { get { return PositionProviderType.Native; } }
    public PositionProviderStatus Status { get; private set; }

    #endregion

    #region ILocationListener Implementation
    public void OnLocationChanged(Android.Locations.Location location)
    {
      // Both timestamps of the reading come from the same fix time.
      var pos = new GnssPositionReading(TimeExts.FromUnixTime(location.Time), TimeExts.FromUnixTime(location.Time), true)
      {
        Longitude = location.Longitude,
        Latitude = location.Latitude,
        Height = location.Altitude,
        NumOfSatsInUse = this.satInFix
      };

      if (location.HasAccuracy)
      {
        pos.RMS = location.Accuracy;
        // PDOP is derived from the accuracy figure, e.g. an accuracy of 12 gives RMS 12 and PDOP
        // 3.
        pos.PDOP = location.Accuracy / 4;
      }

      if (location.HasBearing)
      {
        pos.Heading = location.Bearing;
      }

      if (location.HasSpeed)
      {
        pos.HVelocity = location.Speed;
      }

      this.PublishNewData(pos);

      // Every fix reports Ok, which recovers from Disable or HardwareFailed on the first fix after
      // them.
      this.OnInternalStatusChanged(PositionProviderStatus.Ok);
    }

    public void OnProviderDisabled(string provider)
    {
      this.OnInternalStatusChanged(PositionProviderStatus.Disable);
    }

    public void OnProviderEnabled(string provider)
    {
      this.OnInternalStatusChanged(PositionProviderStatus.Enable);
    }

    public void OnStatusChanged(string provider, Availability status, Bundle extras)
    {
      // Any availability other than Available, including a temporary outage, is reported as
      // HardwareFailed.
      this.OnInternalStatusChanged(status == Availability.Available ? PositionProviderStatus.Ok : PositionProviderStatus.HardwareFailed);
    }

    #endregion

    private void OnInternalStatusChanged(PositionProviderStatus status)
    {
      // Repeating the current status raises no events, so the Ok sent with each fix only notifies
      // on a transition.
      if (this.Status != status)
      {
        this.Status = status;
        ProtectedEventHandlerHelper.Publish(this.OnPositionStatusChanged, status);

        if (this.OnInstrumentStatusChanged != null)
        {
          InstrumentStatus state;

          // Ok and HardwareFailed both map to Ready, so a switch between them raises the
          // instrument event with Ready each time; any status not listed maps to Off.
          switch (status)
          {
            case PositionProviderStatus.Disable:
              state = InstrumentStatus.Powered;
              break;
            case PositionProviderStatus.Enable:
              state = InstrumentStatus.Initializing;
              break;
            case PositionProviderStatus.Ok:
            case PositionProviderStatus.HardwareFailed:
              state = InstrumentStatus.Ready;
              break;
            default:
              state = InstrumentStatus.Off;
              break;
          }
          this.OnInstrumentStatusChanged(state);
        }
      }
    }

    public void AskUserToOpenGPS()
    {
      // Opens the system location source settings screen so the user can turn GPS on.
      DroidUtils.StartActivity(new Android.Content.Intent("android.settings.LOCATION_SOURCE_SETTINGS"));
    }

    #region IGnssInstrumentMonitor Implement

    public event Action<PowerStatus> OnPowerStatusChanged;
    public event Action<InstrumentStatus> OnInstrumentStatusChanged;
    public event Action<IReadOnlyList<SatelliteDetails>> OnSatellitesUpdate;
    public event Action<ReferenceStation> OnReferenceStationUpdate;
    public event Action<DatumRtcmParameters> OnDatumRtcmParametersUpdate;
    public event Action<DatumRtcmGridResiduals> OnDatumRtcmGridResidualsUpdate;
    public event Action<GnssSurveyState> OnSurveyStateChanged;

    public event Action<StaticLogInfo> OnLogInfoUpdate;
    public event Action<int> OnDownloadFileProgress;

    public event Action<RtxInitializationState> OnRtxInitializationStateChanged;

    public event ProtectedEventHandler<PositionProviderStatus> OnPositionStatusChanged;

    #endregion

    #region IGpsStatusListener Implementation

    public void OnGpsStatusChanged([GeneratedEnum] GpsEvent e)
    {
      // Only satellite status events are handled; every other GPS event is ignored.
      switch (e)
      {
        case GpsEvent.SatelliteStatus:
          if (this.locationManager != null)
          {
            // Counts build up in locals and are written to the fields only once counting is done,
            // so readings never pick up a partial count.
            int satInView = 0;
            int satInFix = 0;

            IEnumerable<GpsSatellite> priSats = this.locationManager.GetGpsStatus(null).Satellites.ToEnumerable<GpsSatellite>();
            // With subscribers, counts are taken while building the details list; without any,
            // they are taken by LINQ alone.
            if (this.OnSatellitesUpdate != null)
            {
              List<SatelliteDetails> lstSats = new List<SatelliteDetails>();
              foreach (var sat in priSats)
              {
                ++satInView;
                // The PRN is cast to a byte before its satellite type and number are looked up.
                var info = NmeaSats.GetSvidFromPRN((byte)(sat.Prn));

                var item = new SatelliteDetails()
                {
                  SNR1 = sat.Snr,
                  Azimuth = sat.Azimuth,
                  Elevation = sat.Elevation,
                  Enable = true,
                  Type = info.Type,
                  Number = (int)info.Number
                };

                // Only satellites used in the fix are marked Used and added to the in-fix count.
                if (sat.UsedInFix())
                {
                  ++satInFix;
                  item.Used = true;
                }

                lstSats.Add(item);
              }

              this.OnSatellitesUpdate(lstSats);
            }
            else
            {
              satInView = priSats.Count();
              satInFix = priSats.Count(x => x.UsedInFix());
            }

            this.satInView = satInView;
            this.satInFix = satInFix;
          }

          break;
      }
    }

    #endregion
  }
}
