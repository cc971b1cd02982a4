using System.Collections.Generic;

using App.MockGnssDriver;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockBase.Features;


namespace Brimeto.Ssi.Driver.MockGnss
{
    /// <summary>
    /// GNSS Sensor
    /// </summary>
    public class MockSensor : MockSensorBase
    {
        /// <summary>
        /// Instance of the ILogger object
        /// </summary>
        DriverCommon.ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="MockSensor"/> class.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="gnsssimulator">The Sensors simulator.</param>
        internal MockSensor(MockDriverBase driver, MockSimulator gnsssimulator) : base(driver, gnsssimulator)
        {
            // The base also receives this simulator; keeping the typed reference here lets the
            // sensor reset it on connect without a cast.
            Simulator = gnsssimulator;
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        protected override DriverCommon.ILogger Logger
        {
            // Returns whatever was last assigned; it stays null until the base or a caller sets
            // it.
            get { return this.logger; }
            set { this.logger = value; }
        }

        /// <summary>
        /// Overridden method to reset the simulator when connect occurs
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            // The base connect handling runs first, and the simulator is reset afterwards, so
            // every connection starts from a fresh simulated state.
            this.Simulator.Reset();
        }

        /// <summary>
        /// Create the interfaces and add them to the list
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<ISsiInterface> CreateInterfaces()
        {
            // Lazily yielded: each enumeration builds new interface objects, so callers should
            // enumerate once and keep the results.
            yield return new SsiSensorProperties(this);
            yield return new SsiPower(this);
            yield return new MockOptionCode(this);

            yield return new MockAntennaService(this);
            yield return new RtxQuickStartMock(this);
            yield return new MockSensorPositioning(this);
            yield return new MockElectronicBubble(this);
            yield return new MockRtkDriver(this);
            yield return new MockSatelliteSource(this);
            yield return new MockNmeaOutput(this);

            // Subscriptions is the only interface created without a reference to this sensor.
            yield return new Features.SsiSubscriptions();
        }


        /// <summary>
        /// Gets or sets the simulator.
        /// </summary>
        /// <value>The simulator.</value>
        public MockSimulator Simulator
        { get; private set; }
    }
}
