/*
 * Mock total station driver: the attribute links it to its information type, and the overrides
 * supply that information and build sensors.
 */
using App.SensorCalibration;
using Brimeto.Ssi.Driver.MockBase;

namespace Brimeto.Ssi.Driver.MockTotalStation
{
    [SensorDriver(typeof(MockDriverInformation))]
    public class MockDriver : MockDriverBase
    {
        private MockDriver(IApplicationLicense license) : base(license)
        {
        }

        protected override IDriverInformation CreateDriverInformation()
        {
            return new MockDriverInformation();
        }

        protected override ISensor CreateSensorInternal()
        {
            // Each call gives the new sensor its own fresh simulator.
            return new MockSensor(this, new MockSimulator());
        }
    }
}
