/*
 * Render elements for points, icons, text and polylines. Point-like elements report a zero-size
 * extent at X, Y and count as visible only when the view contains that point. How large the drawn
 * icon or text is plays no part in that test. Lines build their extent from their coordinate
 * arrays each time it is read. Rotated icons and line texts reuse their base class and replace the
 * element type after the base constructor runs.
 */
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    /// <summary>
    /// A point symbol.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELPoint : Element
    {
        public ELPoint(double x, double y, bool isGeoCoords = false)
            : base(ElementType.Point, isGeoCoords)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public override EnvelopeD Extent
        {
            // Built fresh on every read from the current X and Y, which stay settable.
            get { return new EnvelopeD(X, Y, X, Y); }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Contains(X, Y);
        }
    }

    /// <summary>
    /// An image drawn unscaled at a point, placed by its anchor.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELIcon : Element
    {
        public ELIcon(double x, double y, INativeImage image, AnchorFlags anchor, bool isGeoCoords = false)
            : base(ElementType.Icon, isGeoCoords)
        {
            X = x;
            Y = y;
            Image = image;
            Anchor = anchor;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public override EnvelopeD Extent
        {
            get { return new EnvelopeD(X, Y, X, Y); }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            // Tests only the anchor point. An icon whose point lies just outside the view counts
            // as not visible, even if its image would reach into the view.
            return ext.Contains(X, Y);
        }

        public INativeImage Image { get; private set; }
        public AnchorFlags Anchor { get; private set; }
    }

    /// <summary>
    /// An icon turned by Angle.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELIconRotated : ELIcon
    {
        public ELIconRotated(double x, double y, Degree angle, INativeImage image, AnchorFlags anchor, bool isGeoCoords = false)
            : base(x, y, image, anchor, isGeoCoords)
        {
            // Overwrites the Icon type set by the base constructor, so the element reports
            // IconRotate.
            Type = ElementType.IconRotate;
            Angle = angle;
        }

        public Degree Angle { get; set; }
    }

    /// <summary>
    /// A text placed at a point by its anchor; the renderer sets ScreenRect to where it drew it.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELText : Element
    {
        public ELText(double x, double y, string text, AnchorFlags anchor, TextBackType backType, TextType textType, bool isGeoCoords = false)
            : base(ElementType.Text, isGeoCoords)
        {
            X = x;
            Y = y;
            Text = text;
            Anchor = anchor;
            BackType = backType;
            TextType = textType;
            // Starts as a zero rectangle at the origin.
            ScreenRect = new RectangleF(0, 0, 0, 0);
        }

        public string Text { get; set; }
        public AnchorFlags Anchor { get; private set; }
        public TextBackType BackType { get; private set; }
        public TextType TextType { get; private set; }
        public RectangleF ScreenRect { get; set; }
        public double X { get; set; }
        public double Y { get; set; }

        public override EnvelopeD Extent
        {
            get { return new EnvelopeD(X, Y, X, Y); }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Contains(X, Y);
        }
    }

    /// <summary>
    /// A polyline.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELLine : Element
    {
        public ELLine(double[] x, double[] y, bool isGeoCoords = false)
            : base(ElementType.Line, isGeoCoords)
        {
            // Null arrays, arrays of different lengths and empty arrays all throw
            // ArgumentException. The arrays are stored by reference, so later changes to them show
            // in the element.
            Requires.Argument(x != null && y != null && x.Length == y.Length && x.Length > 0, "x,y", "x and y must hold the same number of coordinates");
            X = x;
            Y = y;
        }

        public double[] X { get; private set; }
        public double[] Y { get; private set; }

        public override EnvelopeD Extent
        {
            // Built anew from the arrays on every read, and IsVisibleFor reads it once per test.
            get { return new EnvelopeD(X, Y); }
        }

        public override bool IsVisibleFor(EnvelopeD ext)
        {
            return ext.Overlaps(Extent);
        }
    }

    /// <summary>
    /// A text written along a polyline.
    /// </summary>
    [Code(Developers.Peter)]
    public class ELLineText : ELLine
    {
        public ELLineText(double[] x, double[] y, string text, bool isGeoCoords = false)
            : base(x, y, isGeoCoords)
        {
            // Replaces the Line type set by ELLine's constructor; ELLine's coordinate checks still
            // apply.
            Type = ElementType.LineText;
            Text = text;
        }

        public string Text { get; set; }
    }
}
