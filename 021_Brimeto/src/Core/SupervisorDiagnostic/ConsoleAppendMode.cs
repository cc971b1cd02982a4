/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.SupervisorDiagnostic
{
    // MetaEnumInternal
    [Flags ]
    internal enum ConsoleAppendMode : uint
    {
        /// <summary>
        /// Create and Append are separate bits and may be OR-ed with Redirect.
        /// </summary>
        None = 0,
        Create = 1,
        Append = 2,
        Redirect = 4
    }
}
