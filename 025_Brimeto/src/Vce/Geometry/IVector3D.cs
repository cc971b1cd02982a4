using Brimeto.Geodetic.Math;
using Brimeto.Geodetic.Math.Spatial;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// This interface specifies the interface for two and three dimensional (hence assuming Z is zero for two dimensional)
    /// vector structures. Three dimensional points, directions, offsets and quaternions all inherit from this interface.
    /// </summary>
    public interface IVector3D
    {
        /// <summary>
        /// Gets the X component
        /// </summary>
        double X
        {
            // For 2D implementations Z is treated as zero.
            get;
        }

        /// <summary>
        /// Gets the Y component
        /// </summary>
        double Y
        {
            get;
        }

        /// <summary>
        /// Gets the Z component
        /// </summary>
        double Z
        {
            get;
        }
    }
}
