namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using System;
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents angles for magnetic search
    /// </summary>
    public class SearchParameterRelativeAngles : ISearchParameterRelativeAngles
    {
        private double horizontalAngle;
        private double verticalAngle;
        private double verticalAngleMinimum;
        private double verticalAngleMaximum;
        private double horizontalAngleMinimum;
        private double horizontalAngleMaximum;

        /// <summary>
        /// Initializes a new instance of the SearchParameterRelativeAngles class.
        /// </summary>
        /// <param name="verticalAngleMinimum">The minimum vertical angle which can be set in rad.</param>
        /// <param name="verticalAngleMaximum">The maximum vertical angle which can be set in rad.</param>
        /// <param name="horizontalAngleMinimum">The minimum horizontal angle which can be set in rad.</param>
        /// <param name="horizontalAngleMaximum">The maximum horizontal angle which can be set in rad.</param>
        public SearchParameterRelativeAngles(double verticalAngleMinimum, double verticalAngleMaximum, double horizontalAngleMinimum, double horizontalAngleMaximum)
        {
            this.VerticalAngleMinimum = verticalAngleMinimum;
            this.VerticalAngleMaximum = verticalAngleMaximum;
            this.HorizontalAngleMinimum = horizontalAngleMinimum;
            this.HorizontalAngleMaximum = horizontalAngleMaximum;
            // The starting angles are written to the fields directly, so the range checks are
            // skipped. Inverted bounds therefore do not throw during construction. For example,
            // vertical bounds 0.1 to 0.3 rad and horizontal bounds -1 to 1 rad start at 0.1 and -1
            // rad.
            this.verticalAngle = this.VerticalAngleMinimum;
            this.horizontalAngle = this.HorizontalAngleMinimum;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                return SearchParameterType.RelativeAngles;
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
                // The horizontal bounds are inclusive and are checked separately from the vertical
                // ones. A failed check throws and leaves the old angle in place.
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
        /// Gets or sets the vertical angle in rad.
        /// </summary>
        public virtual double VerticalAngle
        {
            get
            {
                return this.verticalAngle;
            }

            set
            {
                // The vertical bounds are inclusive. With a range of 0.1 to 0.3 rad, 0.3 is
                // accepted and 0.31 throws. A failed check keeps the previous angle.
                if (value < this.VerticalAngleMinimum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} rad) must not be smaller than vertical angle minimum ({1} rad).", value, this.VerticalAngleMinimum));
                }

                if (value > this.VerticalAngleMaximum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} rad) must not be bigger than vertical angle maximum ({1} rad).", value, this.VerticalAngleMaximum));
                }

                this.verticalAngle = value;
            }
        }

        /// <summary>
        /// Gets the minimum vertical angle which can be set in rad.
        /// </summary>
        public double VerticalAngleMinimum
        {
            get
            {
                return this.verticalAngleMinimum;
            }

            // All four bounds have private setters, so each instance's ranges are fixed after
            // construction.
            private set
            {
                this.verticalAngleMinimum = value;
            }
        }

        /// <summary>
        /// Gets the maximum vertical angle which can be set in rad.
        /// </summary>
        public double VerticalAngleMaximum
        {
            get
            {
                return this.verticalAngleMaximum;
            }

            private set
            {
                this.verticalAngleMaximum = value;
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
