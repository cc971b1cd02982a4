/*
 * Holds an angular scan resolution as a pair of spherical angles with a minimum and a maximum, and
 * the IntervalInRadian setter rejects values outside that range as ordered by
 * SphericalAngles.CompareTo. The two-argument constructor has to store both bounds before it
 * assigns the current value, because the setter checks against ResolutionMin and ResolutionMax.
 * Equality looks only at the current horizontal and vertical angles of another angular resolution.
 */
using System;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model angular scan resolution
    /// </summary>
    public class ResolutionAngular : IResolutionAngular
    {
        /// <summary>
        /// minimal resolution storage
        /// </summary>
        protected SphericalAngles _resolutionMin;

        /// <summary>
        /// maximal resolution storage
        /// </summary>
        protected SphericalAngles _resolutionMax;

        /// <summary>
        /// resolution storage
        /// </summary>
        protected SphericalAngles _resolution;

        /// <inheritdoc/>
        public ResolutionAngular(SphericalAngles resolutionMin, SphericalAngles resolutionMax)
        {
            _resolutionMin = resolutionMin;
            this._resolutionMax = resolutionMax;
            // The current value starts at the maximum and is assigned through the checking setter.
            // If resolutionMax orders below resolutionMin, the constructor throws
            // ArgumentOutOfRangeException.
            IntervalInRadian = resolutionMax;
        }

        /// <inheritdoc/>
        public ResolutionAngular()
        {
        }

        /// <inheritdoc/>
        virtual public ResolutionType ResolutionType
        {
            get { return ResolutionType.AngularResolution; }
        }

        /// <inheritdoc/>
        virtual public SphericalAngles IntervalInRadian
        {
            get { return _resolution; }
            set
            {
                // Both bounds are inclusive: a value whose CompareTo result against a bound is 0
                // is accepted.
                if (value.CompareTo(ResolutionMin) < 0)
                    throw new ArgumentOutOfRangeException("value", "Angular resolution lower than minimal value.");
                if (value.CompareTo(ResolutionMax) > 0)
                    throw new ArgumentOutOfRangeException("value", "Angular resolution greater than maximal value.");
                _resolution = value;
            }
        }

        /// <inheritdoc/>
        virtual public SphericalAngles ResolutionMin
        {
            get { return _resolutionMin; }
        }

        /// <inheritdoc/>
        virtual public SphericalAngles ResolutionMax
        {
            get { return _resolutionMax; }
        }

        /// <inheritdoc/>
        public bool Equals(IScanResolution other)
        {
            if (other is null)
                return false;
            // Any IResolutionAngular passes this test, including the preset subclass, because
            // ResolutionType is not compared here.
            if (!(other is IResolutionAngular otherAngularResolution))
                return false;

            var intervalInRadian = IntervalInRadian;
            // The tolerance is double.Epsilon, the smallest positive double, so only identical
            // angles match. For example, 0.001 and 0.0010000001 compare unequal. The bounds are
            // not compared.
            return Math.Abs(intervalInRadian.HorizontalAngle - otherAngularResolution.IntervalInRadian.HorizontalAngle) < double.Epsilon && Math.Abs(intervalInRadian.VerticalAngle - otherAngularResolution.IntervalInRadian.VerticalAngle) < double.Epsilon;
        }
    }
}
