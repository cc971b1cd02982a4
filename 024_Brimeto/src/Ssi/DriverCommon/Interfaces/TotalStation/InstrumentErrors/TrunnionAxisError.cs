/*
 * Holds one trunnion axis error angle, which, unlike the collimation angles, stays writable
 * through a public setter.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors
{
    public class TrunnionAxisError : ITrunnionAxisError
    {
        public TrunnionAxisError(double angle)
        {
            Angle = angle;
        }

        public double Angle { get; set; }
    }
}
