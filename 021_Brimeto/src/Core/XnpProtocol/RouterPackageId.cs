/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum RouterPackageId : byte
    {
        None = 0,
        AddToRouterTable = 1,
        AddToRouterTableAck = 2,
        AddToRouterTableNack = 3,
        /// <summary>
        /// Adding has both an Ack and a Nack reply; removing has only an Ack (5).
        /// </summary>
        RemoveFromRouterTable = 4,
        RemoveFromRouterTabelAck = 5
    }
}
