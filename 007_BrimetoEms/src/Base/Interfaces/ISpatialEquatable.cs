using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Equality and hashing under given <see cref="SpatialEqualityOptions"/>.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ISpatialEquatable
    {
        bool Equals(object obj, SpatialEqualityOptions options);
        int GetHashCode(SpatialEqualityOptions options);
    }
}
