using Brimeto.Ems.Algorithms.Indexing;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    /// <summary>
    /// Kinds of drawable element; the renderer picks its drawing call by it.
    /// </summary>
    [Code(Developers.Peter)]
    public enum ElementType
    {
        Polygon,
        Line,
        Point,
        Set,
        Icon,
        IconRotate,
        Image,
        ImageTilted,
        LineText,
        Text
    }

    /// <summary>
    /// Something the renderer draws, in geographic (view) coordinates or, when IsGeoCoords is
    /// false, in screen pixels.
    /// </summary>
    [Code(Developers.Peter)]
    public abstract class Element : IQuadTreeItem<EnvelopeD>
    {
        protected Element()
        {
        }

        protected Element(ElementType type, bool isGeoCoords)
        {
            Type = type;
            IsGeoCoords = isGeoCoords;
        }

        public ElementType Type { get; protected set; }
        public bool IsGeoCoords { get; protected set; }
        public virtual bool IsSelected { get; set; }

        public abstract EnvelopeD Extent { get; }

        /// <summary>
        /// True when some of the element lies in the given extent.
        /// </summary>
        public abstract bool IsVisibleFor(EnvelopeD ext);
    }
}
