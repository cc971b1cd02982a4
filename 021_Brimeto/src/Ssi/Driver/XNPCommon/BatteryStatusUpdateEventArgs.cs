namespace Brimeto.Ssi.Driver.XNPCommon
{
    using System;
    using Brimeto.Core.Battery;

    /// <summary>
    /// Carries a battery status the instrument reported.
    /// </summary>
    internal class BatteryStatusUpdateEventArgs : EventArgs
    {
        public BatteryStatusUpdateEventArgs(BatteryStatus status)
        {
            Status = status;
        }

        public BatteryStatus Status { get; }
    }
}
