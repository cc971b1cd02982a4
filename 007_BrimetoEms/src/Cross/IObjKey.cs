/*
 * Object key that compares and tests equality with other keys, exposing its full and sub keys, its
 * object type and linked keys.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Code(Developers.Peter)]
    public interface IObjKey : IComparable<IObjKey>, IEquatable<IObjKey>, IComparable
    {
        uint FullKey { get; }
        ObjType KeyFor { get; }
        IObjKey Next { get; }
        IObjKey StartKey { get; }
        uint SubKey { get; }
    }
}
