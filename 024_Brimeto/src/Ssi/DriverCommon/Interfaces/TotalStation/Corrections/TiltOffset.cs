/*
 * Holds a tilt correction as a trunnion part and a sighting part, both fixed at construction.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Corrections
{
    public class TiltOffset : ITiltOffset
    {
        /// <summary>
        /// Trunnion comes first and sighting second, and nothing catches swapped arguments at a
        /// call site.
        /// </summary>
        public TiltOffset(double trunnion, double sighting)
        {
            Sighting = sighting;

            Trunnion = trunnion;
        }

        public double Trunnion { get; private set; }

        public double Sighting { get; private set; }
    }
}
