/*
 * Holds a spatial scan interval in meters whose bounds are fixed once by protected constructors,
 * so only subclasses create instances. The IntervalInMeter setter enforces the inclusive bounds,
 * and equality compares only the interval with any other spatial resolution.
 */
using System;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model spatial scan resolution
    /// </summary>
    public class ResolutionSpatial : IResolutionSpatial
    {
        /// <summary>
        /// minimal resolution storage
        /// </summary>
        readonly double _resolutionMin;

        /// <summary>
        /// maximal resolution storage
        /// </summary>
        readonly double _resolutionMax;

        /// <summary>
        /// resolution storage
        /// </summary>
        private double _resolution;

        /// <inheritdoc/>
        protected ResolutionSpatial(double resolutionMin, double resolutionMax)
        {
            // The bounds are readonly and are assigned only here. With the parameterless
            // constructor both stay 0, so 0 is the only interval the setter accepts.
            this._resolutionMin = resolutionMin;
            this._resolutionMax = resolutionMax;
        }

        /// <inheritdoc/>
        protected ResolutionSpatial()
        {
        }

        /// <inheritdoc/>
        public ResolutionType ResolutionType
        {
            // This property is not virtual, unlike in the speed and angular types, so a subclass
            // cannot report a different type through it.
            get { return ResolutionType.SpatialResolution; }
        }

        /// <inheritdoc/>
        virtual public double IntervalInMeter {
            // The interval starts at 0 even when the minimum is above 0, because no constructor
            // assigns it through the setter.
            get { return _resolution; }
            set
            {
                // Both bounds are inclusive: with a range of 0.01 to 0.1, the value 0.1 is stored
                // and 0.1000001 throws.
                if (value < ResolutionMin)
                    throw new ArgumentOutOfRangeException("value", "Lower than minimal value.");
                if (value > ResolutionMax)
                    throw new ArgumentOutOfRangeException("value", "Greater than maximal value.");
                _resolution = value;
            }
        }

        /// <inheritdoc/>
        virtual public double ResolutionMin
        {
            get { return _resolutionMin; }
        }

        /// <inheritdoc/>
        virtual public double ResolutionMax
        {
            get { return _resolutionMax; }
        }

        /// <inheritdoc/>
        public bool Equals(IScanResolution other)
        {
            if (other is null)
                return false;
            if (!(other is IResolutionSpatial))
                return false;
            // The double.Epsilon tolerance means only identical intervals match.
            return Math.Abs(IntervalInMeter - (other as IResolutionSpatial).IntervalInMeter) < double.Epsilon;
        }

    }
}
