/*
 * Render elements that draw images: ELImage stretches one over an axis-aligned extent, and
 * ELImageTilted lays one on a turned box. Both count as visible when the view overlaps their
 * extent, and disposing either disposes the image it holds. TileInfo only pairs a tile index with
 * its bounding box.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Base;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    /// <summary>
    /// An image stretched over an extent.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELImage : Element, System.IDisposable
    {
        public ELImage(EnvelopeD extent, INativeImage image, bool isGeoCoords = false)
            : base(ElementType.Image, isGeoCoords)
        {
            // The extent is required, but a null image is accepted; Dispose then does nothing.
            Requires.NotNull(extent, "extent");
            this.extent = extent;
            Image = image;
        }

        private readonly EnvelopeD extent;

        public INativeImage Image { get; private set; }

        public override EnvelopeD Extent
        {
            get { return extent; }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Overlaps(extent);
        }

        public void Dispose()
        {
            // Disposing the element disposes the image, so an image passed in lives only as long
            // as this element.
            if (Image != null)
                Image.Dispose();
        }
    }

    /// <summary>
    /// An image laid on a turned box; it owns the image.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELImageTilted : Element, System.IDisposable
    {
        public ELImageTilted(EnvelopeDTilted box, INativeImage image, bool isGeoCoords = false)
            : base(ElementType.ImageTilted, isGeoCoords)
        {
            Requires.NotNull(box, "box");
            Box = box;
            Image = image;
        }

        public EnvelopeDTilted Box { get; private set; }
        public INativeImage Image { get; private set; }

        public override EnvelopeD Extent
        {
            // Both Extent and IsVisibleFor take Box.Extent, so visibility is judged by that
            // envelope alone.
            get { return Box.Extent; }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Overlaps(Box.Extent);
        }

        public void Dispose()
        {
            if (Image != null)
                Image.Dispose();
        }
    }

    /// <summary>
    /// One tile of a tile layer: its index and the area it covers.
    /// </summary>
    [Code(Developers.Peter)]
    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public EnvelopeLL BoundingBox { get; set; }
    }
}
