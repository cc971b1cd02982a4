using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// The part of the projected map a screen shows: its extent in view units, with y up. Maps
    /// to and from pixels of a screen of given size, whose y runs down.
    /// </summary>
    [Code(Developers.Joshua)]
    public class ViewPort
    {
        public ViewPort(EnvelopeD extent)
        {
            Requires.NotNull(extent, "extent");
            Extent = extent;
        }

        public EnvelopeD Extent { get; private set; }

        public double Width { get { return Extent.Width; } }
        public double Height { get { return Extent.Height; } }

        public bool Contains(double x, double y)
        {
            return Extent.Contains(x, y);
        }

        /// <summary>
        /// View units to pixels: the extent's top-left corner goes to (0, 0).
        /// </summary>
        public Matrix2D CreateToViewPort(double pixelWidth, double pixelHeight)
        {
            var sx = pixelWidth / Extent.Width;
            var sy = pixelHeight / Extent.Height;
            return new Matrix2D(sx, 0, 0, -sy, -Extent.MinX * sx, Extent.MaxY * sy);
        }

        /// <summary>
        /// Pixels to view units, the inverse of <see cref="CreateToViewPort"/>.
        /// </summary>
        public Matrix2D CreateFromViewPort(double pixelWidth, double pixelHeight)
        {
            var sx = Extent.Width / pixelWidth;
            var sy = Extent.Height / pixelHeight;
            return new Matrix2D(sx, 0, 0, -sy, Extent.MinX, Extent.MaxY);
        }
    }
}
