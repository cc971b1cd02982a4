using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple angle precision object that has values observed at a total station.
    /// </summary>
    public class AnglePrecisionObservation : IAnglePrecisionObservation
    {
        #region Fields

        /// <summary>
        ///   Horizontal angle precision
        /// </summary>
        private double haPrecision;

        /// <summary>
        ///   Vertical angle precision
        /// </summary>
        private double vaPrecision;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="AnglePrecisionObservation"/>.
        /// </summary>
        /// <param name="haPrecision">
        /// Angle precision in horizontal direction at the time of the measurement.
        /// </param>
        /// <param name="vaPrecision">
        /// Angle precision in vertical direction at the time of the measurement.
        /// </param>
        public AnglePrecisionObservation(double haPrecision, double vaPrecision)
        {
            // Values are stored unchecked; the instance is immutable after construction.
            this.HorizontalAnglePrecision = haPrecision;
            this.VerticalAnglePrecision = vaPrecision;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets angle precision in horizontal direction at the time of the measurement.
        /// </summary>
        public double HorizontalAnglePrecision
        {
            get
            {
                return this.haPrecision;
            }

            // Private so the value is fixed once the object is built.
            private set
            {
                this.haPrecision = value;
            }
        }

        /// <summary>
        ///   Gets angle precision in vertical direction at the time of the measurement.
        /// </summary>
        public double VerticalAnglePrecision
        {
            get
            {
                return this.vaPrecision;
            }

            private set
            {
                this.vaPrecision = value;
            }
        }
        #endregion
    }
}
