/*
 * Gives a mock sensor a fixed set of identity properties (name, model, serial number, firmware),
 * each with a constant value, after checking the sensor's error state.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiSensorProperties : SsiSensorPropertiesBase
    {
        private readonly MockSensorBase _sensor;

        public SsiSensorProperties(MockSensorBase sensor)
        {
            _sensor = sensor;
        }

        protected override IEnumerable<ISensorProperty> Properties
        {
            get
            {
                // The getter is an iterator, so this check runs only when enumeration starts, not
                // when the property is read; an error thrown here ends the sequence before any
                // property is yielded.
                _sensor.ThrowSensorErrors(true);
                yield return new SensorNameProperty(){Value = "Mock"};
                yield return new SensorModelProperty(){Value = "001"};
                yield return new SensorSerialNumberProperty(){Value = "0815"};
                yield return new SensorFirmwareProperty(){Value = "4711"};
            }
        }
    }
}
