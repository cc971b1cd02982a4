using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// EDM Timout (in milliseconds).
    /// Used to adjust measurements via the MeasurementBank before measurement process is triggered.
    /// If EDM Timout is defined then only observation's measurement specified times are set to the defined value.
    /// See <see cref="MeasurementBank"/> class about parameter usability.
    /// </summary>
    public class MeasurementParameterEdmTimeout : IMeasurementParameterEdmTimeout
    {
        #region Fields

        /// <summary>
        /// EDM Timout (in milliseconds).
        /// </summary>
        private int edmTimeout;

        /// <summary>
        /// Lower limit of EDM timeout.
        /// </summary>
        private int edmTimeoutMinLimit;

        /// <summary>
        /// Upper limit of EDM timeout.
        /// </summary>
        private int edmTimeoutMaxLimit;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="MeasurementParameterEdmTimeout"/>.
        /// </summary>
        /// <param name="edmTimeout">EDM Timout (in ms), see <see cref="MeasurementParameterEdmTimeout.EdmTimeout"/> for details.</param>
        /// <param name="edmTimeoutMinLimit">
        /// Lower limit of EDM Timeout.
        /// </param>
        /// <param name="edmTimeoutMaxLimit">
        /// Upper limit of EDM Timeout.
        /// </param>
        public MeasurementParameterEdmTimeout(int edmTimeout, int edmTimeoutMinLimit, int edmTimeoutMaxLimit)
        {
            // Limits are set first so that the later EdmTimeout property checks have real bounds
            // to compare against.
            this.EdmTimeoutMinLimit = edmTimeoutMinLimit;
            this.EdmTimeoutMaxLimit = edmTimeoutMaxLimit;
            // Assigned to the field directly, so this initial value is not checked against the
            // limits; only later assignments through EdmTimeout are range-checked.
            this.edmTimeout = edmTimeout;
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
                return MeasurementParameterType.ParameterTypeEdmTimeout;
            }
        }

        /// <summary>
        /// Gets or sets EDM Timout (in milliseconds). A value outside the limits
        /// will throw an <see cref="ArgumentOutOfRangeException"/>.
        /// </summary>
        public virtual int EdmTimeout
        {
            get
            {
                return this.edmTimeout;
            }

            set
            {
                // Both bounds are inclusive. With limits of 100 and 5000, 6000 fails here, 50
                // fails below, and 100 or 5000 is accepted.
                if (value > this.EdmTimeoutMaxLimit)
                {
                    throw new ArgumentOutOfRangeException("MeasurementParameterEdmTimeout", string.Format("Edm timeout ({0} m) must not be bigger than Edm timeout maximum ({1} m).", value, this.EdmTimeoutMaxLimit));
                }

                if (value < this.EdmTimeoutMinLimit)
                {
                    throw new ArgumentOutOfRangeException("MeasurementParameterEdmTimeout", string.Format("Edm timeout ({0} m) must not be smaller than Edm timeout minimum ({1} m).", value, this.EdmTimeoutMinLimit));
                }

                // Reached only for min <= value <= max. If min is greater than max, no assignment
                // succeeds.
                this.edmTimeout = value;
            }
        }

        /// <summary>
        /// Gets the lower limit of EdmTimeout.
        /// </summary>
        public int EdmTimeoutMinLimit
        {
            get
            {
                return this.edmTimeoutMinLimit;
            }

            private set
            {
                this.edmTimeoutMinLimit = value;
            }
        }

        /// <summary>
        /// Gets the upper limit of EdmTimeout.
        /// </summary>
        public int EdmTimeoutMaxLimit
        {
            get
            {
                return this.edmTimeoutMaxLimit;
            }

            private set
            {
                this.edmTimeoutMaxLimit = value;
            }
        }
        #endregion
    }
}
