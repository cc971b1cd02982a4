namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.ServiceInfo
{
    using Brimeto.Ssi.Interfaces.ServiceInfo;
    using Brimeto.Ssi.Interfaces.TotalStation.ServiceInfo;

    /// <summary>
    /// Class that provides information wether Laser Requires Service
    /// </summary>
    public class LaserNeedsServiceInfo : ILaserNeedsServiceInfo
    {
        /// <summary>
        /// Initializes a new instance of the LaserNeedsServiceInfo class 
        /// </summary>
        /// <param name="value">value</param>
        public LaserNeedsServiceInfo(bool value)
        {
            // The flag is fixed at construction, because the private setter allows no later
            // change.
            this.Value = value;
        }

        /// <summary>
        /// Gets the service information message type.
        /// </summary>
        public ServiceInfoType ServiceInfoType
        {
            get
            {
                // This is a fixed tag that identifies the record as the laser needs-service flag
                // among the service records.
                return ServiceInfoTypeTotalStation.LaserNeedsService;
            }
        }

        /// <summary>
        /// Gets the message value
        /// </summary>
        public bool Value { get; private set; }
    }
}
