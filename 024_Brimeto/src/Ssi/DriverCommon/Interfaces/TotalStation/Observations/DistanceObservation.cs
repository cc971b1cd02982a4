using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple slope distance observation that has been observed at a total station.
    /// </summary>
    public class DistanceObservation : IDistanceObservation
    {
        #region Fields

        /// <summary>
        ///   Slope distance
        /// </summary>
        private double slopeDistance;
        #endregion

        /// <summary>
        /// Initializes an instance of <see cref="DistanceObservation"/>.
        /// </summary>
        /// <param name="slopeDistance">
        /// Slope distance measured at the time of the measurement.
        /// </param>
        public DistanceObservation(double slopeDistance)
        {
            // Any double is accepted, including zero or negative values; the object is immutable
            // afterwards.
            this.SlopeDistance = slopeDistance;
        }
        #region Public Properties

        /// <summary>
        ///   Gets the slope distance.
        /// </summary>
        public double SlopeDistance
        {
            get
            {
                return this.slopeDistance;
            }

            private set
            {
                this.slopeDistance = value;
            }
        }

        #endregion
    }
}
