using System;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// A screen rectangle in pixels, y running down from Top.
    /// </summary>
    [Code(Developers.Peter)]
    public class RectangleF : IIntersectable<RectangleF>, IContainable<RectangleF>, IHasQuadNodes<RectangleF>, IsEmpty
    {
        public RectangleF(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public float Left { get; private set; }
        public float Top { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public float Right { get { return Left + Width; } }
        public float Bottom { get { return Top + Height; } }

        public bool IsEmpty
        {
            get { return !(Width > 0) || !(Height > 0); }
        }

        public bool Contains(float x, float y)
        {
            return x >= Left && x <= Right && y >= Top && y <= Bottom;
        }

        public bool Contains(RectangleF other)
        {
            return other.Left >= Left && other.Right <= Right && other.Top >= Top && other.Bottom <= Bottom;
        }

        public bool Intersects(RectangleF other)
        {
            return other.Left < Right && other.Right > Left && other.Top < Bottom && other.Bottom > Top;
        }

        public RectangleF[] QuadNodes
        {
            get
            {
                float w = Width / 2, h = Height / 2;
                return new[]
                {
                    new RectangleF(Left, Top, w, h),
                    new RectangleF(Left + w, Top, w, h),
                    new RectangleF(Left, Top + h, w, h),
                    new RectangleF(Left + w, Top + h, w, h)
                };
            }
        }
    }

    /// <summary>
    /// A whole-pixel screen rectangle.
    /// </summary>
    [Code(Developers.Peter)]
    public class Rectangle
    {
        public Rectangle(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public static implicit operator RectangleF(Rectangle r)
        {
            return new RectangleF(r.Left, r.Top, r.Width, r.Height);
        }
    }

    /// <summary>
    /// A width x height box whose corner (X, Y) is fixed and which is turned about that corner by
    /// Angle, counter-clockwise, in view units with y up.
    /// </summary>
    [Code(Developers.Peter)]
    public class EnvelopeDTilted
    {
        public EnvelopeDTilted(double x, double y, double width, double height, Degree angle)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Angle = angle;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public Degree Angle { get; private set; }

        /// <summary>
        /// The axis-aligned box around the four turned corners.
        /// </summary>
        public EnvelopeD Extent
        {
            get
            {
                double cos = Angle.Cos(), sin = Angle.Sin();
                var xs = new[] { X, X + Width * cos, X + Width * cos - Height * sin, X - Height * sin };
                var ys = new[] { Y, Y + Width * sin, Y + Width * sin + Height * cos, Y + Height * cos };
                return new EnvelopeD(xs, ys);
            }
        }
    }
}
