// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.ComponentModel: the
// marker a feature class carries when it offers Begin/End pairs for its methods.
using System;

namespace Brimeto.Ssi.Interfaces.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class AsyncPatternAttribute : Attribute
    {
    }
}
