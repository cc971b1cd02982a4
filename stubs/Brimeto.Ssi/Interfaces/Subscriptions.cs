// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Subscriptions and
// .ServiceInfo: the named kinds of subscriptions and service information an instrument reports.
// Written from the callers in this repository.
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Subscriptions
{
    /// <summary>A subscription held on an instrument.</summary>
    public interface ISubscription
    {
        System.DateTime Start { get; }

        System.DateTime End { get; }

        SubscriptionType SubscriptionType { get; }

        /// <summary>The option the subscription was bought with, as its description names it.</summary>
        string Option { get; }
    }

    /// <summary>Names a kind of subscription; the subclasses list the kinds as static fields.</summary>
    public class SubscriptionType : NamedType
    {
        protected SubscriptionType(string name) : base(name)
        {
        }
    }

    public class SubscriptionType<TSubscription> : SubscriptionType where TSubscription : ISubscription
    {
        public SubscriptionType(string name) : base(name)
        {
        }
    }
}

namespace Brimeto.Ssi.Interfaces.ServiceInfo
{
    /// <summary>Names a kind of service information; the subclasses list the kinds as static fields.</summary>
    public class ServiceInfoType : NamedType
    {
        protected ServiceInfoType(string name) : base(name)
        {
        }
    }

    public class ServiceInfoType<TServiceInfo> : ServiceInfoType
    {
        public ServiceInfoType(string name) : base(name)
        {
        }
    }

    /// <summary>One piece of the instrument's service information.</summary>
    public interface IServiceInfo
    {
        ServiceInfoType ServiceInfoType { get; }
    }

    /// <summary>The instrument's service information: service due, runtimes, laser state.</summary>
    public interface ISsiServiceInfo : ISsiInterface
    {
        IEnumerable<IServiceInfo> ListServiceInfos();
    }
}
