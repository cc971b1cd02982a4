/*
 * Provides NMEA output configuration for the simulated sensor. It lists five fixed device ports
 * and creates a settings object for a given port. Configuring checks the input and any sensor
 * error, then waits.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.NMEA;
using Brimeto.Ssi.Interfaces.Gnss.NMEAOutput;
using Brimeto.Ssi.Driver.MockBase;

namespace App.MockGnssDriver
{
    internal class MockNmeaOutput : SsiNmeaOutputBetaBase
    {
        private readonly MockSensor sensor;

        public MockNmeaOutput(MockSensor sensor)
        {
            this.sensor = sensor;
        }

        public override IEnumerable<NmeaDevicePort> ListSupportedNmeaDevicePort()
        {
            // As an iterator, this check runs only once enumeration starts, not when the method is
            // called.
            sensor.ThrowSensorErrors();

            yield return NmeaDevicePort.BluetoothOne;

            yield return NmeaDevicePort.BluetoothTwo;

            yield return NmeaDevicePort.BluetoothThree;

            yield return NmeaDevicePort.SerialOne;

            yield return NmeaDevicePort.SerialTwo;
        }

        public override void ConfigureNmeaOutput(INmeaOutputSettings outputSettings)
        {
            if (outputSettings == null)
            {
                throw new ArgumentNullException(nameof(outputSettings));
            }

            sensor.ThrowSensorErrors();

            // The settings are neither stored nor forwarded; the call only waits through
            // WaitTimeOut with 200 before returning.
            MockSimulatorBase.WaitTimeOut(200);
        }

        public override INmeaOutputSettings CreateNmeaOutputSettings(NmeaDevicePort nmeaDevicePort)
        {
            sensor.ThrowSensorErrors();

           return new OutputSettings(nmeaDevicePort);
        }
    }
}
