// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Calibration (the
// errors; the calibration types are in Interfaces/Calibration.cs): what stops a calibration.
namespace Brimeto.Ssi.Interfaces.Calibration
{
    public class CalibrationException : SsiException
    {
        public CalibrationException(string message) : base(message) { }
    }

    /// <summary>The compensator could not level the instrument.</summary>
    public class CompensatorCalibrationException : CalibrationException
    {
        public CompensatorCalibrationException(bool outOfRange, bool notStable, bool timeout)
            : base(string.Format("Compensator calibration failed: out of range {0}, not stable {1}, timeout {2}.", outOfRange, notStable, timeout))
        {
            OutOfRange = outOfRange;
            NotStable = notStable;
            Timeout = timeout;
        }

        public bool OutOfRange { get; private set; }

        public bool NotStable { get; private set; }

        public bool Timeout { get; private set; }
    }

    /// <summary>The battery is too low for the instrument to go on.</summary>
    public class PowerException : SsiException
    {
        public PowerException(bool batteryLow)
            : base(batteryLow ? "The battery is low." : "The power supply failed.")
        {
            BatteryLow = batteryLow;
        }

        public bool BatteryLow { get; private set; }
    }
}
