using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple slope distance accuracy observation that has been observed at a total station.
    /// </summary>
    public class DistanceAccuracyObservation : IDistanceAccuracyObservation
    {
        #region Fields

        /// <summary>
        ///   Slope distance accuracy
        /// </summary>
        private double slopeDistanceAccuracy;
        #endregion

        /// <summary>
        /// Initializes an instance of <see cref="DistanceAccuracyObservation"/>.
        /// </summary>
        /// <param name="slopeDistanceAccuracy">
        /// Slope distance accuracy measured at the time of the measurement.
        /// </param>
        public DistanceAccuracyObservation(double slopeDistanceAccuracy)
        {
            // Stored as given with no range check; the object is immutable afterwards.
            this.SlopeDistanceAccuracy = slopeDistanceAccuracy;
        }

        /// <summary>
        ///   Gets the slope distance accuracy.
        /// </summary>
        public double SlopeDistanceAccuracy
        {
            get
            {
                return this.slopeDistanceAccuracy;
            }

            private set
            {
                this.slopeDistanceAccuracy = value;
            }
        }
    }
}
