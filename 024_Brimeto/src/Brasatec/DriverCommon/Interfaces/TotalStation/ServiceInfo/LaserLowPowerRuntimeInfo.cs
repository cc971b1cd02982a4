namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.ServiceInfo
{
    using System;
    using Brimeto.Ssi.Interfaces.ServiceInfo;
    using Brimeto.Ssi.Interfaces.TotalStation.ServiceInfo;

    /// <summary>
    /// Class that provides the runtime of LaserLowPower in [h]
    /// </summary>
    public class LaserLowPowerRuntimeInfo : ILaserLowPowerRuntimeInfo
    {
        /// <summary>
        /// Initializes a new instance of the LaserLowPowerRuntimeInfo class 
        /// </summary>
        /// <param name="value">value</param>
        public LaserLowPowerRuntimeInfo(TimeSpan value)
        {
            // The runtime is stored as a TimeSpan and is never changed after construction. Nothing
            // here checks it, so zero or negative spans are kept as given.
            this.Value = value;
        }

        /// <summary>
        /// Gets the service information message type.
        /// </summary>
        public ServiceInfoType ServiceInfoType
        {
            get
            {
                // This is a fixed tag that lets a consumer tell this record apart from the high
                // power runtime and the needs-service records.
                return ServiceInfoTypeTotalStation.LaserLowPowerRuntime;
            }
        }

        /// <summary>
        /// Gets the message value
        /// </summary>
        public TimeSpan Value { get; private set; }
    }
}
