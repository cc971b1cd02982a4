/*
 * Groups minimum and maximum vertical-angle position limits under the F1 and F2 labels; as a
 * struct it is copied on assignment.
 */
namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    /// <summary>
    /// The instrument limits.
    /// </summary>
    internal struct InstrumentLimits
    {
        public double PositionLimitVerticalAngleF1Min;
        public double PositionLimitVerticalAngleF1Max;
        public double PositionLimitVerticalAngleF2Min;
        public double PositionLimitVerticalAngleF2Max;
    };
}
