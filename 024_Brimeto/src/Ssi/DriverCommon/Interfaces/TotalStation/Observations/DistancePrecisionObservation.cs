using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple slope distance precision observation that has been observed at a total station.
    /// </summary>
    public class DistancePrecisionObservation : IDistancePrecisionObservation
    {
        #region Fields

        /// <summary>
        ///   Slope distance precision
        /// </summary>
        private double slopeDistancePrecision;
        #endregion

        /// <summary>
        /// Initializes an instance of <see cref="DistancePrecisionObservation"/>.
        /// </summary>
        /// <param name="slopeDistancePrecision">
        /// Slope distance precision measured at the time of the measurement.
        /// </param>
        public DistancePrecisionObservation(double slopeDistancePrecision)
        {
            // Stored unchecked; the private setter keeps the value fixed after construction.
            this.SlopeDistancePrecision = slopeDistancePrecision;
        }
        #region Public Properties

        /// <summary>
        ///   Gets the slope distance precision.
        /// </summary>
        public double SlopeDistancePrecision
        {
            get
            {
                return this.slopeDistancePrecision;
            }

            private set
            {
                this.slopeDistancePrecision = value;
            }
        }

        #endregion
    }
}
