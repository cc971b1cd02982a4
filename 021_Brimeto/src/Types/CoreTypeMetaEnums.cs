/* Generated source file. Do not modify */
using System;

using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Types
{
    internal enum FrameworkPlatforms
    {
        None = 0,
        DesktopFramework = 1
    }

    /// <summary>
    /// The options are single bits that combine: SkipProtocol|SkipTopNamespaces is 0x5, and None
    /// (0) selects nothing.
    /// </summary>
    [Flags]
    internal enum ResolveOptions
    {
        None                = 0x00000000,
        SkipProtocol        = 0x00000001,
        ValidationTypeOnly  = 0x00000002,
        SkipTopNamespaces   = 0x00000004
    }
}
