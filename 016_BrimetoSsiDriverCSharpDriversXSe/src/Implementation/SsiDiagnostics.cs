/*
 * Maps numeric diagnostic command ids onto instrument calls. Get commands return the instrument's
 * result as bytes; set commands either write a one-byte boolean or start a long-running job.
 * Long-running jobs are tracked through two volatile flags: UpdateRunState sets them from outside
 * while StartAndWaitForCommand polls them, so a job can only be awaited if something reports its
 * run state. Each job holds the sensor's busy state for its whole duration.
 */
using System;
using System.Threading.Tasks;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Diagnostics;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiDiagnostics : SsiDiagnosticsBase
    {
        private readonly XSeriesSensorImpl _sensor;
        /// <summary>
        /// Written by UpdateRunState and polled by the wait loops; volatile so each poll reads the
        /// latest value from whichever thread reports the state.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Latch that stays true once a run has been reported, so a job that starts and finishes
        /// between two 500 ms polls is still seen as having run.
        /// </summary>
        private volatile bool _seenRunning;

        public SsiDiagnostics(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public void UpdateRunState(bool running)
        {
            _running = running;
            if (running)
                _seenRunning = true;
        }

        /// <summary>
        /// Unknown ids yield an empty array rather than an error. Boolean results are single bytes
        /// from BitConverter, and the RSSI integer is four bytes in machine byte order.
        /// </summary>
        public override byte[] SendGetCommand(uint id, byte[] command, uint responseId)
        {
            switch (id)
            {
                case 1025u:
                    return _sensor.Instrument.GetDiagnostics();
                case 1026u:
                    _sensor.Instrument.GetWifiInfo(out _, out _, out int rssi, out _, out _, out _, out _, out _,
                        out _);
                    return BitConverter.GetBytes(rssi);
                case 1027u:
                    return BitConverter.GetBytes(_sensor.Instrument.MeasureTilt);
                case 1028u:
                    return BitConverter.GetBytes(_sensor.Instrument.AngularCalibration);
                case 1029u:
                    return BitConverter.GetBytes(_sensor.Instrument.DistanceCalibration);
                case 1030u:
                    _sensor.Instrument.GetStatusLights(out _, out bool redOn);
                    return BitConverter.GetBytes(redOn);
                case 1031u:
                    _sensor.Instrument.GetStatusLights(out bool levelingGuideState, out bool _);
                    return BitConverter.GetBytes(levelingGuideState);
                case 1032u:
                    return _sensor.Instrument.GetCalibrationReport();
            }

            return new byte[] { };
        }

        public override void SendSetCommand(uint id, byte[] command, uint responseId)
        {
            switch (id)
            {
                case 1025u:
                    StartAndWaitForCommand(_sensor.Instrument.RunDiagnostics);
                    break;
                case 1027u:
                    // Payloads of any other length are ignored silently. Any nonzero byte reads as
                    // true, so {0x01} and {0xFF} both set the flag.
                    if (command.Length == 1)
                        _sensor.Instrument.MeasureTilt = BitConverter.ToBoolean(command, 0);

                    break;
                case 1028u:
                    if (command.Length == 1)
                        _sensor.Instrument.AngularCalibration = BitConverter.ToBoolean(command, 0);

                    break;
                case 1029u:
                    if (command.Length == 1)
                        _sensor.Instrument.DistanceCalibration = BitConverter.ToBoolean(command, 0);

                    break;
                case 1030u:
                    if (command.Length == 1)
                        _sensor.Instrument.SetStatusLightState(BitConverter.ToBoolean(command, 0));

                    break;
                case 1031u:
                    if (command.Length == 1)
                        _sensor.Instrument.SetLevelingGuideState(BitConverter.ToBoolean(command, 0));

                    break;
                case 1032u:
                    StartAndWaitForCommand(_sensor.Instrument.RunCalibrationReport);
                    break;
            }
        }

        private void StartAndWaitForCommand(Action command)
        {
            try
            {
                _sensor.CheckSensorBusy(true);
                _seenRunning = false;
                command?.Invoke();

                // This loop only ends once UpdateRunState(true) has been called after the reset
                // above; the second loop then waits for UpdateRunState(false).
                while (!_running && !_seenRunning)
                    Task.Delay(500).Wait();

                while (_running)
                    Task.Delay(1000).Wait();

                SsiException e = _sensor.Instrument.GetLastErrorException();
                if (e != null)
                    _sensor.LogAndThrowException(ILogger.GetMethodName(), e, "", "");
            }
            catch (Exception e)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), e, "", "");
            }
            finally
            {
                // Runs on success and failure alike, so the busy state taken at the start is
                // handed back.
                _sensor.ReleaseInstrumentBusy();
            }
        }
    }
}
