/*
 * Supplies four fixed sensor property values for a mock sensor, after asking that sensor to raise
 * any pending errors.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;
using System;
using System.Collections.Generic;

namespace MockScanner
{
    [System.Obsolete]
    internal class MockSensorProperties : SsiSensorPropertiesBase
    {

        private readonly MockSensor _sensor;

        public MockSensorProperties(MockSensor sensor)
        {
            _sensor = sensor;
        }

        protected override IEnumerable<ISensorProperty> Properties
        {
            get
            {
                // The getter is an iterator, so this check runs when enumeration starts, not when
                // the property is read; if it throws, no values are yielded.
                _sensor.ThrowSensorErrors();
                yield return new SensorFirmwareProperty { Value = "42" };

                yield return new SensorModelProperty { Value = "002" };

                yield return new SensorNameProperty { Value = "MockScanner" };

                yield return new SensorSerialNumberProperty { Value = "14432" };
            }
        }

    }
}
