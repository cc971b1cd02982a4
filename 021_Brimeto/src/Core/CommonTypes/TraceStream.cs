/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.CommonTypes
{
    // MetaEnumInternal
    [Flags ]
    internal enum TraceStream : byte
    {
        /// <summary>
        /// Both = 3 is Event | File. Test single streams with a bit mask rather than by equality.
        /// </summary>
        None = 0,
        Event = 1,
        File = 2,
        Both = 3
    }
}
