// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Portable.Gnss: what a
// portable GNSS driver's own sensor implementation offers (a position source and a satellite source),
// and how it hands the SDK its positioning and satellites features. Written from the callers in this
// repository (the Android internal GPS driver).
using System;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace Brimeto.Ssi.Interfaces.Portable.Gnss
{
    /// <summary>A source of position updates.</summary>
    public interface IPositioningSource
    {
        bool HasSsiPositioning { get; }

        event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;

        void StartPositioning();

        void StopPositioning();
    }

    /// <summary>A source of satellite updates.</summary>
    public interface ISatellitesSource
    {
        bool HasSsiSatellites { get; }

        event EventHandler<SatelliteUpdateEventArgs> NewSatelliteValues;

        void StartSatelliteStreaming();

        void StopSatelliteStreaming();
    }

    /// <summary>
    /// A driver's sensor implementation: its sources and the features over them, which the SDK's
    /// sensor interfaces offer to the application.
    /// </summary>
    public interface IGnssSensorImplementation : IPositioningSource, ISatellitesSource
    {
        ISsiPositioning CreatePositioning(ISensor sensor);

        ISsiSatellites CreateSatellites(ISensor sensor);
    }
}
