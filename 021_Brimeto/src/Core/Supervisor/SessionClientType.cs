/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum SessionClientType : uint
    {
        /// <summary>
        /// Unknown = 0 is the unset default. Owner and the join kinds follow from 1.
        /// </summary>
        Unknown = 0,
        Owner = 1,
        Internal = 2,
        PassiveJoin = 3,
        UserJoin = 4,
        ElevatedJoin = 5
    }
}
