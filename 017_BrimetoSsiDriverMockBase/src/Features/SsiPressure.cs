/*
 * Returns a simulated pressure near 1000 after raising any pending sensor error.
 */
using System;
using Brimeto.Ssi.DriverCommon.Interfaces;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiPressure : SsiPressureBase
    {
        #region Construction

        public SsiPressure(MockSensorBase sensor)
        {
            _sensor = sensor;
        }

        #endregion

        #region SsiPressureBase implementations

        /// <inheritdoc />
        public override double GetPressure()
        {
            _sensor.ThrowSensorErrors(true);
            // A new Random is made on every call; NextDouble lies in [0,1), giving results in
            // [950,1050), so a draw of 0.8 yields 1030.
            return 1000 + (new Random().NextDouble() - 0.5) * 100;
        }

        #endregion

        #region Fields

        private readonly MockSensorBase _sensor;

        #endregion
    }
}
