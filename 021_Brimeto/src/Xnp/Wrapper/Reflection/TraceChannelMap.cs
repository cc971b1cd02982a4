/*
 * A dictionary from a uint key to TraceChannelInfo.
 */
using System.Collections.Generic;

namespace Brimeto.Xnp.Wrapper.Reflection
{
    class TraceChannelMap : Dictionary<uint, TraceChannelInfo>
    {
    }
}
