/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    [Flags ]
    internal enum RegClientFlags : uint
    {
        /// <summary>
        /// A flags enum with a single bit so far. None = 0 requests the default behaviour.
        /// </summary>
        None = 0,
        MatchNameCollision = 1
    }
}
