namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using System;
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents a search area defined through absolute angles and a vertical angle for magnetic search
    /// </summary>
    public class SearchParameterAbsoluteAngles : ISearchParameterAbsoluteAngles
    {
        private double horizontalStartAngle;
        private double horizontalStopAngle;
        private double verticalAngle;

        /// <summary>
        /// Initializes a new instance of the SearchParameterAbsoluteAngles class.
        /// </summary>
        /// <param name="horizontalStartAngle">The horizontal start angle in rad.</param>
        /// <param name="horizontalStopAngle">The horizontal end angle in rad.</param>
        /// <param name="verticalAngle">The vertical angle in rad.</param>
        public SearchParameterAbsoluteAngles(double horizontalStartAngle, double horizontalStopAngle, double verticalAngle)
        {
            // No range checks are done here or in the setters. Any start, stop and vertical angle
            // is stored as given, including a start angle larger than the stop angle.
            this.verticalAngle = verticalAngle;
            this.horizontalStopAngle = horizontalStopAngle;
            this.horizontalStartAngle = horizontalStartAngle;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                // The type reports Area, not a name that matches the class, so consumers that
                // switch on Type must treat Area as this class.
                return SearchParameterType.Area;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal angle in rad.
        /// </summary>
        public virtual double HorizontalStartAngle
        {
            get
            {
                return this.horizontalStartAngle;
            }

            // The setter accepts any double unchecked, unlike the bounded angle parameters.
            set
            {
                this.horizontalStartAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal angle in rad.
        /// </summary>
        public virtual double HorizontalStopAngle
        {
            get
            {
                return this.horizontalStopAngle;
            }

            set
            {
                this.horizontalStopAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical angle angle in rad.
        /// </summary>
        public virtual double VerticalAngle
        {
            get
            {
                return this.verticalAngle;
            }

            set
            {
                this.verticalAngle = value;
            }
        }
    }
}
