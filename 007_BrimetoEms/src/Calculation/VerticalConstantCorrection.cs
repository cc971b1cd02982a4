/*
 * Immutable values carrying the results of the two vertical fits. One holds a constant correction.
 * The other holds an inclined plane with origin, slopes SN and SE, and constant C. Both keep the
 * residuals and RMS next to the parameters.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Calculation
{
    using Coord = Point3D;
    [Code(Developers.Joshua)]
    public struct VerticalConstantCorrection
    {
        public VerticalConstantCorrection(double c, double[] rezidual, double rms)
            : this()
        {
            this.C = c;
            // Copies the residual array so the stored value can't be changed through the caller's
            // reference; null is kept as null.
            this.Rezidual = rezidual == null ? null : (double[])rezidual.Clone();
            this.RMS = rms;
        }
        public double C { get; private set; }
        public double[] Rezidual { get; private set; }
        public double RMS { get; private set; }
    }

    [Code(Developers.Joshua)]
    public struct VerticalInclinedCorrection
    {
        public VerticalInclinedCorrection(double origin_n, double origin_e, double sn, double se, double c, double[] rezidual, double rms)
            : this()
        {
            this.OriginN = origin_n;
            this.OriginE = origin_e;
            this.SN = sn;
            this.SE = se;
            this.C = c;
            // Uses the same copy-on-construct rule as VerticalConstantCorrection, so the plane's
            // residuals are independent of the caller's array.
            this.Rezidual = rezidual == null ? null : (double[])rezidual.Clone();
            this.RMS = rms;
        }
        public double OriginN { get; private set; }
        public double OriginE { get; private set; }
        public double SN { get; private set; }
        public double SE { get; private set; }
        public double C { get; private set; }
        public double[] Rezidual { get; private set; }
        public double RMS { get; private set; }

    }
}
