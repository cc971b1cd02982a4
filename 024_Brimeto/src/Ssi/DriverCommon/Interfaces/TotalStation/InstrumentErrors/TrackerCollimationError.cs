/*
 * Tracker collimation error that exposes the shared horizontal and vertical angles of
 * CollimationErrorBase through its own interface.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors
{
    public class TrackerCollimationError : CollimationErrorBase, ITrackerCollimationError
    {
        public TrackerCollimationError(double horizontalAngle, double verticalAngle) : base(horizontalAngle, verticalAngle)
        {
        }
    }
}
