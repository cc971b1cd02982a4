/*
 * Reports the instrument's name, serial number and firmware as sensor properties, each read from
 * _sensor.Instrument.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries;
using Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;

namespace Brimeto.Ssi.Vision
{
    /// <summary>
    /// Name, serial number and firmware of the connected X-Series, read from its hardware info.
    /// </summary>
    internal class SsiSensorProperties : SsiSensorPropertiesBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public SsiSensorProperties(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        protected override IEnumerable<ISensorProperty> Properties
        {
            // This is an iterator, so nothing runs until the properties are enumerated. Each
            // enumeration checks the connection and queries the instrument again. If
            // CheckConnection throws, it does so at the first MoveNext, not when Properties is
            // read.
            get
            {
                _sensor.CheckConnection();
                yield return new SensorNameProperty { Value = _sensor.Instrument.GetInstrumentName() };
                yield return new SensorSerialNumberProperty { Value = _sensor.Instrument.GetSerialNumber() };
                yield return new SensorFirmwareProperty { Value = _sensor.Instrument.GetFirmware() };
            }
        }
    }
}
