/*
 * Forwards satellite updates from the Android sensor into the common satellites feature. The
 * constructor subscribes to the sensor's satellite events, and each update reaches the base class
 * only while streaming is Running. Satellite masks are not offered: no mask parameter types are
 * listed, the current mask is always empty, and creating or setting a mask throws. GPS is the only
 * satellite type reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Locations;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using StreamingState = Brimeto.Ssi.Interfaces.StreamingState;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Features
{
    public class SsiSatellites : SsiSatellitesBase
    {
        private readonly Sensor _sensor;

        public SsiSatellites(Sensor sensor)
        {
            _sensor = sensor;
            // Because the subscription happens here, updates arrive from construction onward; the
            // streaming-state check in the handler decides whether each one is passed on.
            _sensor.Satellite.NewSatelliteValues += OnAndroidSatelliteReceived;
        }

        public override IEnumerable<SatelliteMaskParameterType> ListSupportedSatelliteMaskParameterTypes()
        {
            yield break;
        }

        public override ISatelliteMaskParameter CreateSatelliteMaskParameter(SatelliteMaskParameterType satelliteMaskParameterType)
        {
            throw new NotImplementedException("Satellite mask not supported.");
        }

        public override SatelliteMask GetSatelliteMask()
        {
            // A new empty mask is returned on each call, which matches the empty list of supported
            // mask parameter types.
            return new SatelliteMask(Enumerable.Empty<ISatelliteMaskParameter>());
        }

        public override void SetSatelliteMask(SatelliteMask satelliteMask)
        {
            throw new NotImplementedException("Satellite mask not supported.");
        }

        public override void SetSatelliteEnabled(ISatellite satellite, bool enabled)
        {
            throw new NotImplementedException("Enable/Disable of Satellites is not supported.");
        }

        public override IEnumerable<SatelliteType> ListSupportedSatelliteTypes()
        {
            yield return SatelliteType.Gps;
        }

        public override void ResetSatelliteTracking()
        {
            throw new OperationNotSupportedException("ResetSatelliteTracking is not supported");
        }

        private void OnAndroidSatelliteReceived(object sender, SatelliteUpdateEventArgs e)
        {
            // Updates that arrive in Starting, Stopping or Stopped are dropped, not queued.
            if (CurrentStreamingState == StreamingState.Running)
                OnSatellitesUpdate(e.SatelliteContainer);
        }
    }
}
