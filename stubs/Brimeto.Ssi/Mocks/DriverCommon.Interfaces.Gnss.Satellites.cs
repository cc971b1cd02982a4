// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites:
// the satellites feature base, a tracked satellite, the satellite count observation and the satellite
// mask parameters. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites
{
    /// <summary>A satellite the receiver sees; angles in radians.</summary>
    public class Satellite : ISatellite
    {
        public int Number { get; set; }

        public SatelliteType SatelliteType { get; set; }

        /// <summary>The letter the constellation is shown with, such as G for GPS.</summary>
        public char SatelliteTypeChar { get; set; }

        public double Elevation { get; set; }

        public double Azimuth { get; set; }

        public double SNR1 { get; set; }

        public double SNR2 { get; set; }

        public double SNR2C { get; set; }

        public double SNR5 { get; set; }

        public bool Used { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>The satellites of one update.</summary>
    public class SatelliteContainer : ISatelliteContainer
    {
        private readonly List<ISatellite> satellites = new List<ISatellite>();

        public void Add(ISatellite satellite)
        {
            satellites.Add(satellite);
        }

        public IEnumerable<ISatellite> Satellites
        {
            get { return satellites; }
        }
    }

    public class SatellitesObservation : Observation, ISatellitesObservation
    {
        public SatellitesObservation(int numberOfSatellites) : base(ObservationType.Satellites)
        {
            NumberOfSatellites = numberOfSatellites;
        }

        public int NumberOfSatellites { get; private set; }
    }

    /// <summary>The elevation below which satellites are not used, in degrees, within the given range.</summary>
    public class SatelliteMaskParameterMinElevation : ISatelliteMaskParameterMinElevation
    {
        public SatelliteMaskParameterMinElevation(double minElevationMinimum, double minElevationMaximum)
        {
            MinElevationMinimum = minElevationMinimum;
            MinElevationMaximum = minElevationMaximum;
        }

        public SatelliteMaskParameterType Type
        {
            get { return SatelliteMaskParameterType.MinimumElevation; }
        }

        public double MinElevation { get; set; }

        public double MinElevationMinimum { get; private set; }

        public double MinElevationMaximum { get; private set; }
    }

    public class SatelliteMaskParameterTrackGPS : ISatelliteMaskParameterTrackGPS
    {
        public SatelliteMaskParameterType Type { get { return SatelliteMaskParameterType.TrackGPS; } }

        public bool TrackGPS { get; set; }
    }

    public class SatelliteMaskParameterTrackGlonass : ISatelliteMaskParameterTrackGlonass
    {
        public SatelliteMaskParameterType Type { get { return SatelliteMaskParameterType.TrackGlonass; } }

        public bool TrackGlonass { get; set; }
    }

    public class SatelliteMaskParameterTrackGalileo : ISatelliteMaskParameterTrackGalileo
    {
        public SatelliteMaskParameterType Type { get { return SatelliteMaskParameterType.TrackGalileo; } }

        public bool TrackGalileo { get; set; }
    }

    public class SatelliteMaskParameterTrackBeiDou : ISatelliteMaskParameterTrackBeiDou
    {
        public SatelliteMaskParameterType Type { get { return SatelliteMaskParameterType.TrackBeiDou; } }

        public bool TrackBeiDou { get; set; }
    }

    public class SatelliteMaskParameterTrackQZSS : ISatelliteMaskParameterTrackQZSS
    {
        public SatelliteMaskParameterType Type { get { return SatelliteMaskParameterType.TrackQZSS; } }

        public bool TrackQZSS { get; set; }
    }

    public abstract class SsiSatellitesBase : ISsiSatellites
    {
        public event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate;

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.Satellites; }
        }

        public StreamingState CurrentStreamingState { get; protected set; }

        public bool IsSupported(SatelliteMaskParameterType satelliteMaskParameterType)
        {
            return ListSupportedSatelliteMaskParameterTypes().Contains(satelliteMaskParameterType);
        }

        public abstract IEnumerable<SatelliteMaskParameterType> ListSupportedSatelliteMaskParameterTypes();

        public abstract ISatelliteMaskParameter CreateSatelliteMaskParameter(SatelliteMaskParameterType satelliteMaskParameterType);

        public abstract IEnumerable<SatelliteType> ListSupportedSatelliteTypes();

        List<SatelliteType> ISsiSatellites.ListSupportedSatelliteTypes()
        {
            return ListSupportedSatelliteTypes().ToList();
        }

        /// <summary>Marks the stream running; drivers whose source needs starting override this.</summary>
        public virtual void StartSatelliteStreaming()
        {
            CurrentStreamingState = StreamingState.Running;
        }

        public virtual void StopSatelliteStreaming()
        {
            CurrentStreamingState = StreamingState.Stopped;
        }

        public abstract void SetSatelliteEnabled(ISatellite satellite, bool enabled);

        public abstract void ResetSatelliteTracking();

        public abstract SatelliteMask GetSatelliteMask();

        public abstract void SetSatelliteMask(SatelliteMask satelliteMask);

        public IAsyncResult BeginGetSatelliteMask(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetSatelliteMask, callback, state);
        }

        public SatelliteMask EndGetSatelliteMask(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<SatelliteMask>(asyncResult);
        }

        public IAsyncResult BeginSetSatelliteMask(SatelliteMask mask, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(SetSatelliteMask, mask, callback, state);
        }

        public void EndSetSatelliteMask(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        protected void OnSatellitesUpdate(ISatelliteContainer container)
        {
            SatellitesUpdate?.Invoke(this, new SatelliteUpdateEventArgs(container));
        }
    }
}
