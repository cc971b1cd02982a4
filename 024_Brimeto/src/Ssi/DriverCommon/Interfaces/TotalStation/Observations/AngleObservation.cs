using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// A simple angle observed object that has values observed at a total station.
    /// </summary>
    public class AngleObservation : IAngleObservation
    {
        #region Fields

        /// <summary>
        ///   Spherical angles observation.
        /// </summary>
        private Brimeto.Ssi.SphericalAngles angle;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="AngleObservation"/>.
        /// </summary>
        /// <param name="horizontalAngle">The observed horizontal angle of a measurement.</param>
        /// <param name="verticalAngle">The observed vertical angle of a measurement.</param>
        public AngleObservation(double horizontalAngle, double verticalAngle)
        {
            // Both angles are packed into one SphericalAngles value; no normalisation or range
            // check is done here.
            Angles = new Brimeto.Ssi.SphericalAngles(horizontalAngle, verticalAngle);
        }

        /// <summary>
        /// Initializes an instance of <see cref="AngleObservation"/>.
        /// </summary>
        /// <param name="sphericalAngles">The observed spherical angles of a measurement.</param>
        public AngleObservation(Brimeto.Ssi.SphericalAngles sphericalAngles)
        {
            // Stored as passed; the other constructor builds the same property from two separate
            // angles.
            Angles = sphericalAngles;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets spherical angles of the measurement.
        /// </summary>
        public Brimeto.Ssi.SphericalAngles Angles
        {
            get
            {
                return this.angle;
            }

            // Private so the observation cannot be changed after construction.
            private set
            {
                this.angle = value;
            }
        }
        #endregion
    }
}
