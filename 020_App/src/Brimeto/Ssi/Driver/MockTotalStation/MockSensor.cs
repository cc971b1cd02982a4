/*
 * Builds the mock total station sensor on top of the shared mock sensor base. The constructor
 * passes the simulator to the base and also keeps it under its concrete type. CreateInterfaces
 * yields the sensor's feature set, and each feature receives this sensor. The features come from
 * both the shared mock base namespace and the total station namespace.
 */
using System.Collections.Generic;
using App.SensorCalibration;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockBase.Features;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Driver.MockTotalStation.Features;

namespace Brimeto.Ssi.Driver.MockTotalStation
{
    /// <summary>
    /// Total Station version. Overrides interfaces that are specific to Total Station.
    /// </summary>
    public class MockSensor : MockSensorBase
    {
        internal MockSensor(MockDriverBase driver, MockSimulator simulator) : base(driver, simulator)
        {
            // Stored with its concrete type; the same instance has already been handed to the base
            // constructor.
            Simulator = simulator;
        }

        #region  Logging 
        /// <summary>
        /// logging for this sensor
        /// </summary>
        protected override ILogger Logger { get; set; }

        #endregion

        /// <summary>
        /// Assigned only by the constructor, so it stays the simulator that was passed in at
        /// creation.
        /// </summary>
        public MockSimulator Simulator { get; private set; }

        /// <summary>
        /// As an iterator, this creates features lazily, and each enumeration creates a fresh set
        /// of feature objects in this order.
        /// </summary>
        protected override IEnumerable<ISsiInterface> CreateInterfaces()
        {
            yield return new SsiSensorProperties(this);
            yield return new SsiTemperature(this);
            yield return new SsiPressure(this);
            yield return new SsiPpmCorrectionParameter(this);
            yield return new SsiPower(this);
            yield return new SsiStatusLight(this);
            yield return new MockTargetProvider(this);
            yield return new SsiTarget(this);
            yield return new SsiScanner(this);
            yield return new SsiServo(this);
            yield return new SsiTouchscreen(this);
            yield return new SsiLaser(this);
            yield return new SsiJoystick(this);
            yield return new MockTrackLight(this);
            yield return new MockReticle(this);
            yield return new SsiTiltCompensator(this);
            yield return new SsiFocus(this);
            yield return new MockTracking(this);
            yield return new SsiTilt(this);
            yield return new AutolockCalibrationProvider(this);
            yield return new SsiHorizontalAngleAdjustment(this);
            yield return new MockSensorFace(this);
            yield return new IdleAnglesAdapter(this);
            yield return new MockSensorMeasurement(this);
        }
    }
}
