/*
 * Connects to the Android location service on the main looper thread, then lets callers turn
 * position updates and satellite streaming on and off separately. The positioning and satellites
 * flags share one location-update registration: it is requested while either flag is set and
 * removed only after both are cleared. Satellite-status callbacks rebuild the full satellite list,
 * mapping each PRN to a constellation and number, and raise it through NewSatelliteValues. Connect
 * must succeed before any start or stop call, because it sets the context and fetches the location
 * manager that the other methods use.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Locations;
using Android.OS;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites;
using PositioningObservationEventArgs = Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningObservationEventArgs;
using SatelliteUpdateEventArgs = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteUpdateEventArgs;
using Coordinates = Brimeto.Ssi.Interfaces.Gnss.Coordinates;
using Location = Android.Locations.Location;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android
{
  public sealed partial class SensorImplementation : Java.Lang.Object, ILocationListener, GpsStatus.IListener
  {
    private const string GpsProviderName = LocationManager.GpsProvider;

    private Context context;
    private LocationManager locationManager;

    /// <summary>
    /// The posted request and removal actions read this when they run on the main thread, not when
    /// they are posted, so one registration serves both consumers until both flags are false.
    /// </summary>
    private bool IsUpdatingPositions => positioning || satellites;

    private bool positioning;
    private bool satellites;

    #region Device Sensors

    public void Connect(Context context)
    {
      if (context == null)
        throw new ArgumentNullException(nameof(context));
      
      this.context = context;

      // On a timeout or a disabled GPS provider this throws, but the context assigned above stays
      // set.
      VerifyLocationServiceAvailability();
    }

    public void Disconnect()
    {
      // A Disconnect without a prior Connect, or a second Disconnect, returns here without doing
      // anything.
      if (this.context == null)
        return;
      
      // Both stop calls post work through a handler built from the context's main looper, so the
      // context is cleared only after them.
      StopSatelliteStreaming();
      StopPositioning();

      this.context = null;
    }

    private void VerifyLocationServiceAvailability()
    {
      // Waits for the posted lookup to finish, because the location manager is fetched on the main
      // looper thread. A slim event holds no handle, so a lookup that runs after the wait has timed
      // out and disposed it may still set it.
      using (var signal = new ManualResetEventSlim(false))
      {
        ExecuteOnHandlerThread(() => {
                                 locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
                                 signal.Set();
                               });

        // Waits at most 5000 ms for the posted lookup before giving up.
        if (!signal.Wait(5000)) {
          throw new OperationTimeoutException("Failed to retrieve the location service!");
        }

        if (!locationManager.IsProviderEnabled(GpsProviderName)) {
          throw new OperationNotSupportedException("The operation requires the GPS provider to be enabled!");
        }
      }
    }

    #endregion

    #region Positioning

    private static double ToRad(double degree)
    {
      // Converts degrees to radians; for example, 90 gives 90 * 2π / 360 = π/2 ≈ 1.5708.
      return degree * 2 * Math.PI / 360.0;
    }

    private void RequestLocationUpdates()
    {
      ExecuteOnHandlerThread(() => {
                               // A Start quickly followed by a Stop can leave this queued request
                               // skipped, because the flag is already false when it runs.
                               if (IsUpdatingPositions)
                                 locationManager.RequestLocationUpdates(GpsProviderName, 0, 0, this);
                             });
    }

    private void RemoveLocationUpdates()
    {
      ExecuteOnHandlerThread(() => {
                               if (!IsUpdatingPositions)
                                 locationManager.RemoveUpdates(this);
                             });
    }

    private void ExecuteOnHandlerThread(Action action)
    {
      // Post only queues the action, so callers return before it has run unless they wait, as the
      // availability check does.
      using (var handler = new Handler(context.MainLooper))
      {
        handler.Post(action);
      }
    }

    /// <summary>
    /// This is a constant true, and satellite support mirrors it.
    /// </summary>
    public bool HasSsiPositioning => true;

    public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;

    public void StartPositioning()
    {
      positioning = true;
      
      RequestLocationUpdates();
    }

    public void StopPositioning()
    {
      positioning = false;

      RemoveLocationUpdates();
    }

    private void ProcessPositions(Coordinates coordinates, DateTime gpsTime, int numOfSatellites)
    {
    }
    
    #endregion

    #region Satellites

    public bool HasSsiSatellites => HasSsiPositioning;
    public event EventHandler<SatelliteUpdateEventArgs> NewSatelliteValues;

    public void StartSatelliteStreaming()
    {
      satellites = true;
      // Satellite streaming also holds the shared location-update registration, alongside its own
      // status listener.
      RequestLocationUpdates();
      ExecuteOnHandlerThread(RegisterForSatelliteUpdates);
    }

    public void StopSatelliteStreaming()
    {
      satellites = false;
      RemoveLocationUpdates();
      ExecuteOnHandlerThread(DeregisterFromSatelliteUpdates);
    }

    private void RegisterForSatelliteUpdates()
    {
      locationManager.AddGpsStatusListener(this);
    }

    private void DeregisterFromSatelliteUpdates()
    {
      locationManager.RemoveGpsStatusListener(this);
    }

    private void ProcessSatellites(GpsEvent gpsEvent)
    {
      // Copying the event to a local keeps a subscriber that leaves between the null check and the
      // call from causing a null dereference.
      var handler = NewSatelliteValues;
      if (handler != null)
      {
        var container = new SatelliteContainer();
        // Reads the whole current satellite list on every status event rather than applying
        // changes.
        foreach (var info in locationManager.GetGpsStatus(null).Satellites.ToEnumerable())
        {
          var satellite = CreateSatellite(info);
          // Satellites whose PRN falls outside the known ranges are dropped.
          if (satellite != null)
            container.Add(satellite);
        }
        handler(this, new SatelliteUpdateEventArgs(container));
      }
    }

    private static Satellite CreateSatellite(GpsSatellite satellite)
    {
      if (!GetSatelliteDetails(satellite.Prn, out var type, out var typeChar, out var number))
        return null;

      return new Satellite {
                             Azimuth = ToRad(satellite.Azimuth),
                             Elevation = ToRad(satellite.Elevation),
                             Enabled = true,
                             Number = number,
                             SatelliteType = type,
                             SatelliteTypeChar = typeChar,
                             SNR1 = satellite.Snr,
                             Used = satellite.UsedInFix(),
                           };
    }

    /// <summary>
    /// Maps a PRN to a constellation, letter and number. For example, PRN 40 gives SBAS number 127,
    /// PRN 70 gives GLONASS 6 and PRN 210 gives Beidou 10, while GPS (1–32) and QZSS (193–200) keep
    /// the PRN. Any other value returns false with number -1.
    /// </summary>
    private static bool GetSatelliteDetails(int prn, out Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType type, out char typeChar, out int number)
    {
      if (prn >= 33 && prn <= 64)
      {
        type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.SBAS;
        typeChar = 'S';
        number = prn + 87;
        return true;
      }

      if (prn >= 1 && prn <= 32)
      {
        type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GPS;
        typeChar = 'G';
        number = prn;
        return true;
      }

      if (prn >= 65 && prn <= 96)
      {
        type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GLONASS;
        typeChar = 'R';
        number = prn - 64;
        return true;
      }

      if (prn >= 193 && prn <= 200)
      {
        type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.QZSS;
        typeChar = 'Q';
        number = prn;
        return true;
      }

      if (prn >= 201 && prn <= 235)
      {
        type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.Beidou;
        typeChar = 'B';
        number = prn - 200;
        return true;
      }

      type = Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GPS;
      typeChar = default(char);
      number = -1;
      return false;
    }

    #endregion
    
    #region ILocationListener

    /// <summary>
    /// Provider state changes after Connect are not tracked; only the check at connect time
    /// applies.
    /// </summary>
    public void OnProviderDisabled(string provider)
    {
    }

    public void OnProviderEnabled(string provider)
    {
    }

    public void OnStatusChanged(string provider, Availability status, Bundle extras)
    {
    }
    
    #endregion
    #region IListener

    public void OnGpsStatusChanged(GpsEvent gpsEvent)
    {
      // Every other GPS status event is ignored.
      if (gpsEvent == GpsEvent.SatelliteStatus)
        ProcessSatellites(gpsEvent);
    }

    #endregion
  }
}
