/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum SessionEventReason : uint
    {
        /// <summary>
        /// None (0) is no reason, and 1–7 run without gaps; SessionCreated (6) is numbered after
        /// SessionClosed (4).
        /// </summary>
        None = 0,
        ClientTemporaryGone = 1,
        ClientAbandonedSession = 2,
        ClientJoinedSession = 3,
        SessionClosed = 4,
        SessionChangedOwner = 5,
        SessionCreated = 6,
        ClientSessionKick = 7
    }
}
