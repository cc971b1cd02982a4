/*
 * Simulated sensor that exposes its features lazily as an iterator. The point scanner is offered
 * only when the driver's license allows it.
 */
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockBase.Features;
using Brimeto.Ssi.DriverCommon;

namespace MockScanner
{
    internal class MockSensor : MockSensorBase
    {
        internal MockSensor(MockDriverBase driver, MockSimulatorBase simulator) : base(driver, simulator)
        {
        }

        protected override ILogger Logger { get; set; }
        protected override IEnumerable<ISsiInterface> CreateInterfaces()
        {

            yield return new SsiSensorProperties(this);
            yield return new SsiPower(this);
            yield return new SsiJoystick(this);
            yield return new SsiTilt(this);
            // The license check runs during enumeration, when this point in the iterator is
            // reached, not when the sensor is constructed.
            if (Driver.License.IsTotalStationAdvancedAllowed())
            {
                yield return new PointScanner(this);
            }
      
        }
    }
}
