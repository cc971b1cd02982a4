/*
 * Event arguments carrying the battery status sent to BatteryStatusChanged handlers. The status
 * stays writable after construction, so one handler could change what later handlers read.
 */
using System;
using Brimeto.Core.Battery;

namespace Brimeto.Xnp.Common.Models
{
    internal class BatteryStatusEventArgs : EventArgs
    {
        private BatteryStatus _status;

        public BatteryStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public BatteryStatusEventArgs(BatteryStatus status)
        {
            Status = status;
        }
    }
}
