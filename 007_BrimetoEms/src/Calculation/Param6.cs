/*
 * Immutable value holding six coefficients A0 to A5, named like those
 * ElevationFittingCurvedSurfaceCalculator fits for the surface A0 + A1·X + A2·Y + A3·X² + A4·X·Y +
 * A5·Y².
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    [Code(Developers.Joshua)]
    public struct Param6
    {
        public Param6(double a0, double a1, double a2, double a3, double a4, double a5)
            : this()
        {
            this.A0 = a0;
            this.A1 = a1;
            this.A2 = a2;
            this.A3 = a3;
            this.A4 = a4;
            this.A5 = a5;
        }
        public double A0 { get; private set; }
        public double A1 { get; private set; }
        public double A2 { get; private set; }
        public double A3 { get; private set; }
        public double A4 { get; private set; }
        public double A5 { get; private set; }
    }
}
