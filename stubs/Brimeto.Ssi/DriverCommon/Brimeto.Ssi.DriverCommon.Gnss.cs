// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Gnss: the sensor
// interfaces a portable GNSS driver offers over its sensor implementation (positions, satellites).
// Written from the callers in this repository (the Android internal GPS driver).
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Portable.Gnss;

namespace Brimeto.Ssi.DriverCommon.Gnss
{
    /// <summary>The positioning interface: the implementation's positioning feature, when it has one.</summary>
    public class SensorGnssInformationImplementation : ISsiPositioning
    {
        private readonly ISsiPositioning positioning;

        public SensorGnssInformationImplementation(ISensor sensor, IGnssSensorImplementation implementation)
        {
            if (implementation.HasSsiPositioning)
                positioning = implementation.CreatePositioning(sensor);
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.Positioning; }
        }

        private ISsiPositioning Positioning
        {
            get { return positioning ?? throw new OperationNotSupportedException("The sensor offers no positions."); }
        }

        public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations
        {
            add { Positioning.NewPositioningObservations += value; }
            remove { Positioning.NewPositioningObservations -= value; }
        }

        public IEnumerable<PositioningParameterType> ListSupportedPositioningParameterTypes()
        {
            return Positioning.ListSupportedPositioningParameterTypes();
        }

        public void StartPositioning(PositioningSettings settings)
        {
            Positioning.StartPositioning(settings);
        }

        public void StopPositioning()
        {
            Positioning.StopPositioning();
        }

        public IAsyncResult BeginStopPositioning(AsyncCallback callback, object state)
        {
            return Positioning.BeginStopPositioning(callback, state);
        }

        public void EndStopPositioning(IAsyncResult asyncResult)
        {
            Positioning.EndStopPositioning(asyncResult);
        }
    }

    /// <summary>
    /// The satellites interface: the implementation's satellites feature, when it has one. Starting
    /// starts the feature, then the implementation's satellite source; stopping goes the other way.
    /// </summary>
    public class SensorGnssCorrectionsImplementation : ISsiSatellites
    {
        private readonly IGnssSensorImplementation implementation;
        private readonly ISsiSatellites satellites;

        public SensorGnssCorrectionsImplementation(ISensor sensor, IGnssSensorImplementation implementation)
        {
            this.implementation = implementation;
            if (implementation.HasSsiSatellites)
                satellites = implementation.CreateSatellites(sensor);
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.Satellites; }
        }

        private ISsiSatellites Satellites
        {
            get { return satellites ?? throw new OperationNotSupportedException("The sensor offers no satellites."); }
        }

        public event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate
        {
            add { Satellites.SatellitesUpdate += value; }
            remove { Satellites.SatellitesUpdate -= value; }
        }

        public List<SatelliteType> ListSupportedSatelliteTypes()
        {
            return Satellites.ListSupportedSatelliteTypes();
        }

        public void StartSatelliteStreaming()
        {
            Satellites.StartSatelliteStreaming();
            implementation.StartSatelliteStreaming();
        }

        public void StopSatelliteStreaming()
        {
            implementation.StopSatelliteStreaming();
            Satellites.StopSatelliteStreaming();
        }

        public void SetSatelliteEnabled(ISatellite satellite, bool enabled)
        {
            Satellites.SetSatelliteEnabled(satellite, enabled);
        }

        public SatelliteMask GetSatelliteMask()
        {
            return Satellites.GetSatelliteMask();
        }

        public IAsyncResult BeginGetSatelliteMask(AsyncCallback callback, object state)
        {
            return Satellites.BeginGetSatelliteMask(callback, state);
        }

        public SatelliteMask EndGetSatelliteMask(IAsyncResult asyncResult)
        {
            return Satellites.EndGetSatelliteMask(asyncResult);
        }

        public IAsyncResult BeginSetSatelliteMask(SatelliteMask mask, AsyncCallback callback, object state)
        {
            return Satellites.BeginSetSatelliteMask(mask, callback, state);
        }

        public void EndSetSatelliteMask(IAsyncResult asyncResult)
        {
            Satellites.EndSetSatelliteMask(asyncResult);
        }
    }
}
