// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.DriverCommon.Interfaces.ServiceInfo
// (the service information feature base and the common service information values),
// Brimeto.Ssi.Interfaces.Display and Brimeto.Ssi.Interfaces.CommunicationQuality (the beta display and
// link quality features, of which the callers in this repository use only the type).
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.ServiceInfo;

namespace Brimeto.Ssi.DriverCommon.Interfaces.ServiceInfo
{
    public abstract class SsiServiceInfoBase : ISsiServiceInfo
    {
        private static readonly InterfaceType<ISsiServiceInfo> ServiceInfoInterfaceType = new InterfaceType<ISsiServiceInfo>("ServiceInfo");

        public InterfaceType InterfaceType
        {
            get { return ServiceInfoInterfaceType; }
        }

        /// <summary>The service information the instrument supplies, read when listed.</summary>
        protected abstract IEnumerable<IServiceInfo> ServiceInfos { get; }

        public IEnumerable<IServiceInfo> ListServiceInfos()
        {
            return ServiceInfos.ToList();
        }
    }

    /// <summary>A piece of service information holding one value.</summary>
    public abstract class ServiceInfoValue<TValue> : IServiceInfo
    {
        private readonly ServiceInfoType type;

        protected ServiceInfoValue(ServiceInfoType type)
        {
            this.type = type;
        }

        public ServiceInfoType ServiceInfoType
        {
            get { return type; }
        }

        public TValue Value { get; set; }
    }

    public class ServiceRequiredInfo : ServiceInfoValue<bool>
    {
        public static readonly ServiceInfoType<ServiceRequiredInfo> Type = new ServiceInfoType<ServiceRequiredInfo>("Service required");

        public ServiceRequiredInfo() : base(Type)
        {
        }
    }

    public class NextServiceDateInfo : ServiceInfoValue<DateTime>
    {
        public static readonly ServiceInfoType<NextServiceDateInfo> Type = new ServiceInfoType<NextServiceDateInfo>("Next service date");

        public NextServiceDateInfo() : base(Type)
        {
        }
    }

    public class RuntimeInfo : ServiceInfoValue<TimeSpan>
    {
        public static readonly ServiceInfoType<RuntimeInfo> Type = new ServiceInfoType<RuntimeInfo>("Runtime");

        public RuntimeInfo() : base(Type)
        {
        }
    }

    public class RuntimeLeftInfo : ServiceInfoValue<TimeSpan>
    {
        public static readonly ServiceInfoType<RuntimeLeftInfo> Type = new ServiceInfoType<RuntimeLeftInfo>("Runtime left");

        public RuntimeLeftInfo() : base(Type)
        {
        }
    }
}

namespace Brimeto.Ssi.Interfaces.Display
{
    public interface ISsiDisplayBeta : ISsiInterface
    {
    }
}

namespace Brimeto.Ssi.Interfaces.CommunicationQuality
{
    public interface ISsiCommunicationQualityBeta : ISsiInterface
    {
    }
}
