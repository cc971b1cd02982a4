using Brimeto.Ssi.Interfaces.Utilities.Color;
using Brimeto.Ssi.Interfaces.Utilities.Point;

namespace Brimeto.Ssi.Interfaces.Scanner.Points
{
    /// <summary>
    /// 3D Point with luminance (brightness, emitted by the earth's surface).
    /// </summary>
    /// <inheritdoc cref="IOneByteLuminance"/>
    public class Cartesian3DPointAndLuminance : Cartesian3DPoint, IOneByteLuminance
    {
        /// <summary>
        /// Creates an instance of <see cref="Cartesian3DPointAndLuminance"/> with
        /// the 3D coordinates: <paramref name="x"/> <paramref name="y"/> in <paramref name="z"/>
        /// and <paramref name="luminance"/>
        /// </summary>
        /// <param name="x">X coordinate from a right-handed cartesian coordinate system</param>
        /// <param name="y">Y coordinate from a right-handed cartesian coordinate system</param>
        /// <param name="z">Z coordinate from a right-handed cartesian coordinate system</param>
        /// <param name="luminance">Brightness, emitted by the earth's surface in range [0, 255]</param>
        public Cartesian3DPointAndLuminance(double x, double y, double z, byte luminance)
            : base(x, y, z)
        {
            // A byte already bounds the value to 0 to 255, so no range check is needed.
            Luminance = luminance;
        }

        /// <summary>
        /// Creates an instance of <see cref="Cartesian3DPointAndLuminance"/> with
        /// the 3D <paramref name="coordinates"/> and
        /// <paramref name="luminance"/>
        /// </summary>
        /// <param name="coordinates">Cartesian 3D coordinates</param>
        /// <param name="luminance">Brightness, emitted by the earth's surface in range [0, 255]</param>
        public Cartesian3DPointAndLuminance(ICartesian3DPoint coordinates, byte luminance)
            : base(coordinates)
        {
            // The coordinates go to the base constructor; only the brightness is stored here.
            Luminance = luminance;
        }

        /// <summary>
        /// Brightness, emitted by the earth's surface in range [0, 255].
        /// <para>
        /// Luminance is solely based on how bright something appears. This is a measure of how bright different reflective surfaces are.
        /// </para>
        /// </summary>
        public byte Luminance { get; private set; }
    }
}
