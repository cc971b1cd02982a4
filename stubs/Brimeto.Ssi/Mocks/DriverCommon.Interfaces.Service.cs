// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Service: a
// subscription with its period. Written from the callers in this repository.
using System;
using Brimeto.Ssi.Interfaces.Subscriptions;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Service
{
    /// <summary>A subscription of the given type, valid from start to end.</summary>
    public class Subscription : ISubscription
    {
        public Subscription(SubscriptionType type, DateTime start, DateTime end, string description)
        {
            Type = type;
            Start = start;
            End = end;
            Description = description;
        }

        public SubscriptionType Type { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Description { get; private set; }

        public SubscriptionType SubscriptionType => Type;

        public string Option => Description;
    }
}
