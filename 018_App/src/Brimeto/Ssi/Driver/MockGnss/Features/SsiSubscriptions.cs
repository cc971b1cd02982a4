/*
 * Mock subscription feature: it lists two supported GNSS subscription types but reports holding
 * only RTX. GetSubscription asks HasSubscription first and builds a fresh thirty-day subscription
 * for a held type.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces;
using Brimeto.Ssi.DriverCommon.Interfaces.Subscriptions;
using Brimeto.Ssi.DriverCommon.Interfaces.Service;
using Brimeto.Ssi.Interfaces.Subscriptions;
using System;
using Brimeto.Ssi.Interfaces.Gnss.Subscriptions;

namespace Brimeto.Ssi.Driver.MockGnss.Features
{
    public class SsiSubscriptions : SsiSubscriptionsBase
    {
        public override IEnumerable<Interfaces.Subscriptions.SubscriptionType> ListSupportedSubscriptionTypes()
        {
            // xFill is advertised as supported, but HasSubscription returns false for it.
            yield return SubscriptionTypeGnss.xFill;
            yield return SubscriptionTypeGnss.RTX;
        }

        public override bool HasSubscription(Interfaces.Subscriptions.SubscriptionType subscriptionType)
        {
            // The object casts force a reference comparison, so only the same RTX instance
            // matches.
            if ((object)subscriptionType == (object)SubscriptionTypeGnss.RTX)
            {
                return true;
            }
            return false;
        }

        public override ISubscription GetSubscription(Interfaces.Subscriptions.SubscriptionType subscriptionType)
        {
            if (HasSubscription(subscriptionType))
            {
                // The subscription starts at the current local time and ends thirty days later.
                return new Subscription(subscriptionType, DateTime.Now, DateTime.Now.AddDays(30), "");
            }
            // Unheld types, including xFill, get null rather than a subscription.
            return null;
        }
    }
}
