/*
 * Defines the total station's laser service-info keys, each pairing an info interface with a
 * readable name that contains spaces. The private constructor stops both subclassing and other
 * instances, so these three fields are the only keys this class can offer.
 */
using Brimeto.Ssi.Interfaces.ServiceInfo;

namespace Brimeto.Ssi.Interfaces.TotalStation.ServiceInfo
{
    public class ServiceInfoTypeTotalStation : ServiceInfoType
    {
        public static readonly ServiceInfoType<ILaserNeedsServiceInfo> LaserNeedsService = new ServiceInfoType<ILaserNeedsServiceInfo>("Laser needs service");
        public static readonly ServiceInfoType<ILaserLowPowerRuntimeInfo> LaserLowPowerRuntime = new ServiceInfoType<ILaserLowPowerRuntimeInfo>("Laser low power runtime");
        public static readonly ServiceInfoType<ILaserHighPowerRuntimeInfo> LaserHighPowerRuntime = new ServiceInfoType<ILaserHighPowerRuntimeInfo>("Laser high power runtime");

        private ServiceInfoTypeTotalStation(string name) : base( name ) { }
    }
}
