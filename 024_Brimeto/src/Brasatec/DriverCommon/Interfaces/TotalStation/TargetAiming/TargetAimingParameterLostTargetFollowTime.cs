namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.TargetAiming
{
    using System;
    using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;

    /// <summary>
    /// A target aiming parameter that represents the time how long to follow a lost target
    /// </summary>
    public class TargetAimingParameterLostTargetFollowTime : ITargetAimingParameterLostTargetFollowTime
    {
        private double lostTargetFollowTime;
        private double lostTargetFollowTimeMinimum;
        private double lostTargetFollowTimeMaximum;

        /// <summary>
        /// Initializes a new instance of the TargetAimingParameterLostTargetFollowTime class.
        /// </summary>
        /// <param name="lostTargetFollowTimeMinimum">The minimum lost target follow time which can be set</param>
        /// <param name="lostTargetFollowTimeMaximum">The maximum lost target follow time which can be set</param>
        public TargetAimingParameterLostTargetFollowTime(double lostTargetFollowTimeMinimum, double lostTargetFollowTimeMaximum)
        {
            // The bounds are set before the follow time because the LostTargetFollowTime setter
            // checks against them. In the other order it would compare against zero bounds.
            this.LostTargetFollowTimeMinimum = lostTargetFollowTimeMinimum;
            this.LostTargetFollowTimeMaximum = lostTargetFollowTimeMaximum;
            // The follow time starts at the minimum and goes through the range check. If the
            // minimum is above the maximum, this line throws. For example, bounds 0 and 60 give a
            // starting time of 0 s.
            this.LostTargetFollowTime = lostTargetFollowTimeMinimum;
        }

        /// <summary>
        /// Initializes a new instance of the TargetAimingParameterLostTargetFollowTime class.
        /// </summary>
        /// <param name="lostTargetFollowTime">the lost target follow time</param>
        public TargetAimingParameterLostTargetFollowTime(double lostTargetFollowTime)
        {
            this.LostTargetFollowTimeMinimum = lostTargetFollowTime;
            this.LostTargetFollowTimeMaximum = lostTargetFollowTime;
            this.LostTargetFollowTime = lostTargetFollowTime;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public TargetAimingParameterType Type
        {
            get
            {
                return TargetAimingParameterType.TargetAimingParameterTypeLostTargetFollowTime;
            }
        }

        /// <summary>
        /// Gets or sets the the lost target follow time in seconds
        /// </summary>
        public double LostTargetFollowTime
        {
            get
            {
                return this.lostTargetFollowTime;
            }

            set
            {
                // Values equal to either bound are accepted. For a range of 0 to 60 s, both 0 and
                // 60 pass, while 60.5 throws.
                if (value < this.LostTargetFollowTimeMinimum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} s) must not be smaller than LostTargetFollowTimeMinimum minimum ({1} s).", value, this.LostTargetFollowTimeMinimum));
                }

                if (value > this.LostTargetFollowTimeMaximum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0} s) must not be bigger than LostTargetFollowTimeMaximum maximum ({1} s).", value, this.LostTargetFollowTimeMaximum));
                }

                this.lostTargetFollowTime = value;
            }
        }

        /// <summary>
        /// Gets the minimum lost target following time
        /// </summary>
        public double LostTargetFollowTimeMinimum
        {
            get
            {
                return this.lostTargetFollowTimeMinimum;
            }

            // The bounds have private setters, so they are fixed once the constructor has run.
            // Only the follow time can change after that.
            private set
            {
                this.lostTargetFollowTimeMinimum = value;
            }
        }

        /// <summary>
        /// Gets the maximum lost target following time
        /// </summary>
        public double LostTargetFollowTimeMaximum
        {
            get
            {
                return this.lostTargetFollowTimeMaximum;
            }

            private set
            {
                this.lostTargetFollowTimeMaximum = value;
            }
        }
    }
}
