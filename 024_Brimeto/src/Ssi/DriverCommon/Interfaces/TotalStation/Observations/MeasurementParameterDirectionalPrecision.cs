using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// Directional precision parameter to adjust measurements via the MeasurementBank before measurement process is triggered.
    /// The standard deviation applies for both angle and distance measurements.
    /// The instrument will reject a measured observation when the instruments own standard deviation
    /// is larger than the one defined in this parameter.
    /// See <see cref="MeasurementBank"/> class about parameter usability.
    /// </summary>
    public class MeasurementParameterDirectionalPrecision : IMeasurementParameterDirectionalPrecision
    {
        #region Fields

        /// <summary>
        /// Directional precision (in m) in EDM range. The measurement standard deviation of the instrument
        /// will be rather better than this defined limit. The one sigma standard deviation(correlated to this limit)
        /// will be added up with the instrument's standard deviation to get the total standard deviation.
        /// </summary>
        private double standardDeviation;

        /// <summary>
        /// Lower limit of standard deviation.
        /// </summary>
        private double standardDeviationMinLimit;

        /// <summary>
        /// Upper limit of standard deviation.
        /// </summary>
        private double standardDeviationMaxLimit;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="MeasurementParameterDirectionalPrecision"/>.
        /// </summary>
        /// <param name="standardDeviation">Directional precision (in m) in EDM range, see <see cref="MeasurementParameterDirectionalPrecision.StandardDeviation"/> for details.</param>
        /// <param name="standardDeviationMinLimit">
        /// Lower limit of standard deviation. A standard deviation which is defined to be smaller than this limit
        /// will throw an <see cref="ArgumentOutOfRangeException"/>.
        /// </param>
        /// <param name="standardDeviationMaxLimit">
        /// Upper limit of standard deviation. A standard deviation which is defined to be larger than this limit
        /// will throw an <see cref="ArgumentOutOfRangeException"/>.
        /// </param>
        public MeasurementParameterDirectionalPrecision(double standardDeviation, double standardDeviationMinLimit, double standardDeviationMaxLimit)
        {
            // Limits must be set before the standard deviation, because the StandardDeviation
            // setter checks against them. Reversing the order would compare against limits of 0
            // and could reject valid input. The constructor does not check that the minimum is no
            // larger than the maximum.
            this.StandardDeviationMinLimit = standardDeviationMinLimit;
            this.StandardDeviationMaxLimit = standardDeviationMaxLimit;
            // Assigned through the property, so an out-of-range initial value makes construction
            // throw ArgumentOutOfRangeException.
            this.StandardDeviation = standardDeviation;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of the measurement parameter.
        /// </summary>
        public MeasurementParameterType Type
        {
            get
            {
                return MeasurementParameterType.ParameterTypeDirectionalPrecision;
            }
        }

        /// <summary>
        /// Gets or sets the directional precision (in m) in EDM range, the defined EDM measurement standard deviation
        /// will be rather better than the one defined by the instrument. In other words, it contributes to the
        /// measurement standard deviation.
        /// </summary>
        public double StandardDeviation
        {
            get
            {
                return this.standardDeviation;
            }

            set
            {
                // The maximum is checked first. With limits of 0.001 and 0.01, a value of 0.02
                // fails here, and 0.0005 fails on the next check. The bounds themselves are
                // accepted.
                if (value > this.StandardDeviationMaxLimit)
                {
                    // The exception names the class, not the parameter, as its parameter name.
                    throw new ArgumentOutOfRangeException("MeasurementParameterDirectionalPrecision", string.Format("Standard deviation ({0} m) must not be bigger than standard deviation maximum ({1} m).", value, this.StandardDeviationMaxLimit));
                }

                if (value < this.StandardDeviationMinLimit)
                {
                    throw new ArgumentOutOfRangeException("MeasurementParameterDirectionalPrecision", string.Format("Standard deviation ({0} m) must not be smaller than standard deviation minimum ({1} m).", value, this.StandardDeviationMinLimit));
                }

                // Reached only when min <= value <= max. If min is greater than max, no value can
                // pass, so every assignment throws.
                this.standardDeviation = value;
            }
        }

        /// <summary>
        /// Gets the lower limit of standard deviation.
        /// </summary>
        public double StandardDeviationMinLimit
        {
            get
            {
                return this.standardDeviationMinLimit;
            }

            // The limits are fixed at construction, so the range for later assignments to
            // StandardDeviation never changes.
            private set
            {
                this.standardDeviationMinLimit = value;
            }
        }

        /// <summary>
        /// Gets the upper limit of standard deviation.
        /// </summary>
        public double StandardDeviationMaxLimit
        {
            get
            {
                return this.standardDeviationMaxLimit;
            }

            private set
            {
                this.standardDeviationMaxLimit = value;
            }
        }
        #endregion
    }
}
