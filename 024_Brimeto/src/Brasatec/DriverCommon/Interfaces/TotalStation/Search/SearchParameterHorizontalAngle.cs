namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using System;
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents a horizontal angle for magnetic search
    /// </summary>
    public class SearchParameterHorizontalAngle : ISearchParameterHorizontalAngle
    {
        private double horizontalAngle;
        private double horizontalAngleMinimum;
        private double horizontalAngleMaximum;

        /// <summary>
        /// Initializes a new instance of the SearchParameterHorizontalAngle class.
        /// </summary>
        /// <param name="horizontalAngleMinimum">The minimum horizontal angle which can be set in rad.</param>
        /// <param name="horizontalAngleMaximum">The maximum horizontal angle which can be set in rad.</param>
        public SearchParameterHorizontalAngle(double horizontalAngleMinimum, double horizontalAngleMaximum)
        {
            this.HorizontalAngleMinimum = horizontalAngleMinimum;
            this.HorizontalAngleMaximum = horizontalAngleMaximum;
            // The field is written directly, so the starting angle skips the range check. A
            // minimum above the maximum therefore does not throw here. For example, bounds -0.5
            // and 0.5 rad give a starting angle of -0.5 rad.
            this.horizontalAngle = this.HorizontalAngleMinimum;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                return SearchParameterType.HorizontalAngle;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal angle in rad.
        /// </summary>
        public virtual double HorizontalAngle
        {
            get
            {
                return this.horizontalAngle;
            }

            set
            {
                // Both bounds are inclusive. With a range of -0.5 to 0.5 rad, the value 0.5 is
                // accepted and 0.51 throws. The stored angle is left unchanged when the setter
                // throws.
                if (value < this.HorizontalAngleMinimum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} rad) must not be smaller than horizontal angle minimum ({1} rad).", value, this.HorizontalAngleMinimum));
                }

                if (value > this.HorizontalAngleMaximum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} rad) must not be bigger than horizontal angle maximum ({1} rad).", value, this.HorizontalAngleMaximum));
                }

                this.horizontalAngle = value;
            }
        }

        /// <summary>
        /// Gets the minimum horizontal angle which can be set in rad.
        /// </summary>
        public double HorizontalAngleMinimum
        {
            get
            {
                return this.horizontalAngleMinimum;
            }

            // The bounds can only be set in the constructor, so the valid range of an instance
            // never changes.
            private set
            {
                this.horizontalAngleMinimum = value;
            }
        }

        /// <summary>
        /// Gets the maximum horizontal angle which can be set in rad.
        /// </summary>
        public double HorizontalAngleMaximum
        {
            get
            {
                return this.horizontalAngleMaximum;
            }

            private set
            {
                this.horizontalAngleMaximum = value;
            }
        }
    }
}
