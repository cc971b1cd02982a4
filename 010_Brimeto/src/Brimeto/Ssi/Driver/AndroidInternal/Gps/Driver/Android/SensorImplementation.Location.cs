using System;
using Android.Locations;
using Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Features;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Portable.Gnss;
using GnssBridge;
using Coordinates = Brimeto.Ssi.Interfaces.Gnss.Coordinates;
using Location = Android.Locations.Location;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android
{
  /// <summary>
  /// The location part: each fix of the GPS provider becomes one position update, and the sensor's
  /// positioning and satellites features are made over this implementation.
  /// </summary>
  public sealed partial class SensorImplementation : IGnssSensorImplementation
  {
    public void OnLocationChanged(Location location)
    {
      var handler = NewPositioningObservations;
      if (handler == null || location == null)
        return;

      // Android gives degrees and a UTC time in milliseconds; the number of satellites used comes
      // with the fix's extras when the provider reports it.
      var observations = new ObservationContainer();
      observations.Add(new CoordinateObservation(new Coordinates(ToRad(location.Longitude), ToRad(location.Latitude), location.Altitude)));
      observations.Add(new GpsTimeObservation(DateTimeOffset.FromUnixTimeMilliseconds(location.Time).UtcDateTime, 0));
      if (location.Extras != null && location.Extras.ContainsKey("satellites"))
        observations.Add(new SatellitesObservation(location.Extras.GetInt("satellites")));
      handler(this, new PositioningObservationEventArgs(observations));
    }

    public ISsiPositioning CreatePositioning(ISensor sensor)
    {
      return new AndroidPositioning((Sensor)sensor);
    }

    public ISsiSatellites CreateSatellites(ISensor sensor)
    {
      return new SsiSatellites((Sensor)sensor);
    }
  }
}
