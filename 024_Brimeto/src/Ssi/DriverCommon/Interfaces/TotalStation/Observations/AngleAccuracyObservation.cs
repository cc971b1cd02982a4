using Brimeto.Ssi.Exceptions;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple angle accuracy observed object that has values observed at a total station.
    /// </summary>
    public class AngleAccuracyObservation : IAngleAccuracyObservation
    {
        #region Fields

        /// <summary>
        ///   Horizontal angle accuracy
        /// </summary>
        private double horizontalAngleAccuracy;

        /// <summary>
        ///   Vertical angle accuracy
        /// </summary>
        private double verticalAngleAccuracy;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="AngleAccuracyObservation"/>.
        /// </summary>
        /// <param name="haAccuracy">
        /// Angle accuracy in horizontal direction at the time of the measurement.
        /// </param>
        /// <param name="vaAccuracy">
        /// Angle accuracy in vertical direction at the time of the measurement.
        /// </param>
        public AngleAccuracyObservation(double haAccuracy, double vaAccuracy)
        {
            // Values are stored as given, with no range check; the instance cannot be changed
            // after construction because the setters are private.
            this.HorizontalAngleAccuracy = haAccuracy;
            this.VerticalAngleAccuracy = vaAccuracy;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets angle accuracy in horizontal direction at the time of the measurement.
        /// </summary>
        public double HorizontalAngleAccuracy
        {
            get
            {
                return this.horizontalAngleAccuracy;
            }

            // Private so the observation stays immutable once built.
            private set
            {
                this.horizontalAngleAccuracy = value;
            }
        }

        /// <summary>
        ///   Gets angle accuracy in vertical direction at the time of the measurement.
        /// </summary>
        public double VerticalAngleAccuracy
        {
            get
            {
                return this.verticalAngleAccuracy;
            }

            private set
            {
                this.verticalAngleAccuracy = value;
            }
        }
        #endregion
    }
}
