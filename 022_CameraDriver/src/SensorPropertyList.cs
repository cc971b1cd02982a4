/*
 * Reports the connected camera instrument's firmware, model, name and serial number as sensor
 * properties, read from the sensor's Instrument each time the Properties sequence is enumerated.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;

namespace CameraDriver
{
    internal class SensorPropertyList : SsiSensorPropertiesBase
    {
        public SensorPropertyList(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        protected override IEnumerable<ISensorProperty> Properties
        {
            get
            {
                // This getter is an iterator, so the connection check runs only when enumeration
                // starts, not when the getter is called. Each property that follows then queries
                // the instrument again.
                _sensor.CheckConnected();
                yield return new SensorFirmwareProperty
                {
                    Value = _sensor.Instrument.GetFirmware()
                };
                yield return new SensorModelProperty
                {
                    Value = _sensor.Instrument.GetModel()
                };
                yield return new SensorNameProperty
                {
                    Value = _sensor.Instrument.GetInstrumentName()
                };
                yield return new SensorSerialNumberProperty
                {
                    Value = _sensor.Instrument.GetSerialNumber()
                };
                yield break;
            }
        }

        private readonly CameraSensor _sensor;
    }
}
