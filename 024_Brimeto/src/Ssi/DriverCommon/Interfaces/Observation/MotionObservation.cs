namespace Brimeto.Ssi.DriverCommon.Interfaces.Observation
{
    using Brimeto.Ssi.Interfaces.TotalStation.Observations;

    /// <summary>
    /// Basic Default Implementation of <see cref="IMotionObservation" /> interface, for use by driver layers
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.Observations.IMotionObservation" />
    public class MotionObservation : IMotionObservation
    {
        /// <summary>
        /// All fields are readonly, so an observation cannot change after it is built.
        /// </summary>
        private readonly double _orientation;
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _confidence;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionObservation" /> class.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        /// <param name="confidence">The confidence.</param>
        public MotionObservation(double orientation, double x, double y, double z, double confidence)
        {
            this._orientation = orientation;
            this._x = x;
            this._y = y;
            this._z = z;
            this._confidence = confidence;
        }

        #region IMotionObservation Implementation
        /// <summary>
        /// Gets the orientation signed into the surface following plane with
        /// the 0 degrees plane rotated toward the battery pack with a
        /// range of [-180,+180]
        /// </summary>
        /// <value>The orientation.</value>
        public double Orientation => this._orientation;

        /// <summary>
        /// Gets East distance of prism center west axis relative to reference sphere origin
        /// </summary>
        /// <value>The x.</value>
        public double X => _x;

        /// <summary>
        /// Gets North distance of prism center north axis relative to reference sphere origin
        /// </summary>
        /// <value>The y.</value>
        public double Y => _y;

        /// <summary>
        /// Gets Up distance of prism center up axis relative to reference sphere origin
        /// </summary>
        /// <value>The z.</value>
        public double Z => _z;

        /// <summary>
        /// Gets the Confidence value in the displacement value as a percent,
        /// the higher, the better the result, the more accurate the displacement values shall be
        /// </summary>
        /// <value>The confidence.</value>
        public double Confidence => _confidence;
        #endregion
    }
}
