// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Subscriptions:
// the subscriptions feature base. Written from the callers in this repository.
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Subscriptions;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Subscriptions
{
    public abstract class SsiSubscriptionsBase : ISsiSubscriptions
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Subscriptions; }
        }

        public abstract IEnumerable<SubscriptionType> ListSupportedSubscriptionTypes();

        public abstract bool HasSubscription(SubscriptionType subscriptionType);

        public abstract ISubscription GetSubscription(SubscriptionType subscriptionType);
    }
}
