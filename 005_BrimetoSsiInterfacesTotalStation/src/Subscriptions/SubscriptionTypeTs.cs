/*
 * Adds the total station's Instrument subscription key, bound to the general ISubscription
 * interface. The protected constructor lets derived classes define further keys.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Subscriptions
{
    public class SubscriptionTypeTs : Brimeto.Ssi.Interfaces.Subscriptions.SubscriptionType
    {
        protected SubscriptionTypeTs(string name) : base(name) { }
        public static Brimeto.Ssi.Interfaces.Subscriptions.SubscriptionType<Brimeto.Ssi.Interfaces.Subscriptions.ISubscription> Instrument = new Brimeto.Ssi.Interfaces.Subscriptions.SubscriptionType<Brimeto.Ssi.Interfaces.Subscriptions.ISubscription>("Instrument");
    }
}
