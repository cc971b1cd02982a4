namespace Brimeto.Ssi.Interfaces.TotalStation.ServiceInfo
{
    public interface ILaserNeedsServiceInfo
    {
    }

    public interface ILaserLowPowerRuntimeInfo
    {
    }

    public interface ILaserHighPowerRuntimeInfo
    {
    }
}
