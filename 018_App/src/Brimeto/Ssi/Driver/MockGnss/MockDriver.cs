using App.MockGnssDriver;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.DriverCommon;

namespace Brimeto.Ssi.Driver.MockGnss
{
    /// <summary>
    /// Creator is responsible for creating the interface objects with the support needed
    /// </summary>
    [SensorDriver(typeof(DriverInformation))]
    public class MockDriver : MockDriverBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MockDriver"/> class
        /// </summary>
        /// <param name="license">The license.</param>
        MockDriver(IApplicationLicense license): base(license)
        { }

        /// <summary>
        /// Creates the driver information.
        /// </summary>
        /// <returns></returns>
        protected override IDriverInformation CreateDriverInformation()
        {
           // A new instance is returned on every call; its values are constants, so instances are
           // interchangeable.
           return new DriverInformation();
        }

        /// <summary>
        /// The method to create a sensor object. All of the commands are sent to it and it will forward them to the interface.
        /// </summary>
        /// <returns></returns>
        protected override ISensor CreateSensorInternal()
        {
            // Each call builds a new sensor with its own simulator, so sensors created by this
            // driver never share simulated state.
            return new MockSensor(this, new MockSimulator());
        }
    }
}
