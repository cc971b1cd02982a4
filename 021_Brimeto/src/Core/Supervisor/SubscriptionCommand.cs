/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum SubscriptionCommand : byte
    {
        /// <summary>
        /// The *Flags commands take a SubscriptionFlag mask. The plain commands pair with the
        /// sequential SubscriptionType.
        /// </summary>
        None = 0,
        Subscribe = 1,
        Unsubscribe = 2,
        SubscribeFlags = 3,
        UnsubscribeFlags = 4,
        /// <summary>
        /// The name XnpClientHandler subscribes with; like Subscribe it takes a SubscriptionType.
        /// </summary>
        Set = Subscribe
    }
}
