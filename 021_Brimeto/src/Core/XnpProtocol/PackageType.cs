/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    [Flags ]
    internal enum PackageType : byte
    {
        /// <summary>
        /// Marked Flags, but Xnp = 0. Test for Router with equality or a bit test, because Xnp can
        /// never be detected by a mask.
        /// </summary>
        Xnp = 0,
        Router = 1
    }
}
