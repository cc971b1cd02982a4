// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
// and .RadioConfigurationTS: total-station feature interfaces outside the namespaces that
// 005_BrimetoSsiInterfacesTotalStation declares. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
{
    public interface ISsiTargetAimingBeta : ISsiInterface
    {
    }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS
{
    public interface ISsiRadioConfigurationTS : ISsiInterface
    {
    }
}
