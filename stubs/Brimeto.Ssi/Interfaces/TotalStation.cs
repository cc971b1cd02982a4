// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
// and .RadioConfigurationTS: total-station feature interfaces outside the namespaces that
// 005_BrimetoSsiInterfacesTotalStation declares. Written from the callers in this repository.

namespace Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS
{
    public interface ISsiRadioConfigurationTS : ISsiInterface
    {
    }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
{
    using System;
    using System.Collections.Generic;

    public interface ISsiTargetAimingBeta : ISsiInterface
    {
        IEnumerable<TargetAimingParameterType> ListSupportedParameterTypes();

        ITargetAimingParameter CreateParameter(TargetAimingParameterType parameterType);

        ITargetAimingParameter GetTargetAimingParameter(TargetAimingParameterType parameterType);
        IAsyncResult BeginGetTargetAimingParameter(TargetAimingParameterType parameterType, AsyncCallback callback, object state);
        ITargetAimingParameter EndGetTargetAimingParameter(IAsyncResult asyncResult);

        void SetTargetAimingParameter(ITargetAimingParameter parameter);
        IAsyncResult BeginSetTargetAimingParameter(ITargetAimingParameter parameter, AsyncCallback callback, object state);
        void EndSetTargetAimingParameter(IAsyncResult asyncResult);
    }

    public interface ITargetAimingParameter
    {
        TargetAimingParameterType Type { get; }
    }

    public enum TargetAimingParameterType
    {
        KnobSpeed,
        LostTargetFollowTime,
        LostTargetFollowTimeInSeconds,
        TargetAimingParameterTypeLostTargetFollowTime
    }
}
