/*
 * Shared base for the collimation error types, holding a horizontal and a vertical angle that
 * subclasses supply through the protected constructor.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors
{
    public abstract class CollimationErrorBase : ICollimationError
    {
        /// <summary>
        /// Being protected, this constructor can only be called by subclasses.
        /// </summary>
        protected CollimationErrorBase(double horizontalAngle, double verticalAngle)
        {
            VerticalAngle = verticalAngle;

            HorizontalAngle = horizontalAngle;
        }

        public double HorizontalAngle { get; private set; }

        public double VerticalAngle { get; private set; }
    }
}
