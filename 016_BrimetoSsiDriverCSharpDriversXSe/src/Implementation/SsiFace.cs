/*
 * Reports and switches the instrument face. Both faces are listed as supported, the current one is
 * read from the instrument after a connection check, and a face change runs under the sensor's
 * busy state.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiFace : SsiFaceBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public SsiFace(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public override IEnumerable<InstrumentFace> ListSupportedInstrumentFaces()
        {
            yield return InstrumentFace.Face1;
            yield return InstrumentFace.Face2;
        }

        public override InstrumentFace GetFace()
        {
            _sensor.CheckConnection();
            // The instrument reports a single flag, so any state other than face 1 maps to Face2.
            return _sensor.Instrument.IsInstrumentOnFace1() ? InstrumentFace.Face1 : InstrumentFace.Face2;
        }

        public override void ChangeFace()
        {
            _sensor.CheckConnection();
            _sensor.CheckSensorBusy(true);
            try
            {
                _sensor.Instrument.ChangeFace();
            }
            finally
            {
                _sensor.ReleaseInstrumentBusy();
            }
        }
    }
}
