using Brimeto.Ssi.DriverCommon.Interfaces;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    /// <inheritdoc />
    public class SsiPpmCorrectionParameter : SsiPpmCorrectionParameterBase
    {
        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sensor">The mock sensor.</param>
        public SsiPpmCorrectionParameter(MockSensorBase sensor)
        {
            _sensor = sensor;
        }
        #endregion

        #region SsiPpmCorrectionParameterBase implementations
        /// <inheritdoc />
        /// <remarks>This <see cref="MockSensorBase"/> returns a carrier wave length of 80.123mm.</remarks>
        public override double CarrierWaveLength
        {
            get
            {
                // Fixed value, returned only after the sensor error check passes.
                _sensor.ThrowSensorErrors(true);
                return 80.123;
            }
        }

        /// <inheritdoc />
        /// <remarks>This <see cref="MockSensorBase"/> returns a refractive index of 270.1.</remarks>
        public override double RefractiveIndex
        {
            get
            {
                _sensor.ThrowSensorErrors(true);
                // Fixed mock refractive index; the sensor may throw first, in which case no value
                // is returned.
                return 270.1;
            }
        }
        #endregion

        #region Fields
        private MockSensorBase _sensor; 
        #endregion
    }
}
