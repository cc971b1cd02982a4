/*
 * Declares three laser service-info kinds, each an IServiceInfo with no members, that differ only
 * by type.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.ServiceInfo
{
    public interface ILaserNeedsServiceInfo : Brimeto.Ssi.Interfaces.ServiceInfo.IServiceInfo
    {
    }

    public interface ILaserLowPowerRuntimeInfo : Brimeto.Ssi.Interfaces.ServiceInfo.IServiceInfo
    {
    }

    public interface ILaserHighPowerRuntimeInfo : Brimeto.Ssi.Interfaces.ServiceInfo.IServiceInfo
    {
    }
}
