/*
 * Holds a pair of tilt readings, trunnion and sighting, which are set once by the constructor and
 * stay read-only to callers afterwards.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    public class TiltObservation : ITiltObservation
    {
        public TiltObservation(double trunnion, double sighting)
        {
            Trunnion = trunnion;
            Sighting = sighting;
        }

        public double Trunnion { get; private set; }
        public double Sighting { get; private set; }
    }
}
