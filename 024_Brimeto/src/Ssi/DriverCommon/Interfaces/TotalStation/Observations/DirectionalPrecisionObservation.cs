using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple directional precision observed object that has values observed at a total station.
    /// </summary>
    public class DirectionalPrecisionObservation : IDirectionalPrecisionObservation
    {
        #region Fields

        /// <summary>
        ///   Directional precision
        /// </summary>
        private double directionalPrecision;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="DirectionalPrecisionObservation"/>.
        /// </summary>
        /// <param name="directionalPrecision">
        /// Standard deviation of an EDM directional measurement.
        /// </param>
        public DirectionalPrecisionObservation(double directionalPrecision)
        {
            // Stored unchecked, unlike MeasurementParameterDirectionalPrecision, which enforces
            // limits on its standard deviation.
            this.DirectionalPrecision = directionalPrecision;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets standard deviation of an EDM directional measurement.
        /// </summary>
        public double DirectionalPrecision
        {
            get
            {
                return this.directionalPrecision;
            }

            // Private so the observation is immutable.
            private set
            {
                this.directionalPrecision = value;
            }
        }

        #endregion
    }
}
