/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    [Flags ]
    internal enum XnpFlags : byte
    {
        /// <summary>
        /// AllFlags = 240 (0xF0) is the mask for the top four bits. Internal (64) and Trace (128)
        /// lie within it, and bits 4 and 5 are unnamed.
        /// </summary>
        None = 0,
        Internal = 64,
        Trace = 128,
        AllFlags = 240
    }
}
