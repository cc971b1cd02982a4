using System;
using System.Linq;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// An axis-aligned box of the plane. A new box without corners is empty (its minimums lie
    /// above its maximums) until something is included.
    /// </summary>
    [Code(Developers.Joshua)]
    public class EnvelopeD : IIntersectable<EnvelopeD>, IContainable<EnvelopeD>, IHasQuadNodes<EnvelopeD>, IsEmpty
    {
        public EnvelopeD()
        {
            MinX = MinY = double.PositiveInfinity;
            MaxX = MaxY = double.NegativeInfinity;
        }

        public EnvelopeD(double x1, double y1, double x2, double y2)
        {
            MinX = Math.Min(x1, x2);
            MaxX = Math.Max(x1, x2);
            MinY = Math.Min(y1, y2);
            MaxY = Math.Max(y1, y2);
        }

        public EnvelopeD(PointD p1, PointD p2)
            : this(p1.X, p1.Y, p2.X, p2.Y)
        {
        }

        /// <summary>
        /// The box around all the given points.
        /// </summary>
        public EnvelopeD(double[] xs, double[] ys)
            : this(xs.Min(), ys.Min(), xs.Max(), ys.Max())
        {
        }

        public double MinX { get; private set; }
        public double MinY { get; private set; }
        public double MaxX { get; private set; }
        public double MaxY { get; private set; }

        public double Width { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }
        public PointD Min { get { return new PointD(MinX, MinY); } }
        public PointD Max { get { return new PointD(MaxX, MaxY); } }
        public PointD Center { get { return new PointD((MinX + MaxX) / 2, (MinY + MaxY) / 2); } }

        public bool IsEmpty
        {
            get { return !(MaxX >= MinX) || !(MaxY >= MinY); }
        }

        public void ExpandToInclude(double x, double y)
        {
            MinX = Math.Min(MinX, x);
            MinY = Math.Min(MinY, y);
            MaxX = Math.Max(MaxX, x);
            MaxY = Math.Max(MaxY, y);
        }

        public void ExpandToInclude(EnvelopeD other)
        {
            if (other == null || other.IsEmpty)
                return;
            ExpandToInclude(other.MinX, other.MinY);
            ExpandToInclude(other.MaxX, other.MaxY);
        }

        /// <summary>
        /// True when the boxes share any point, edges included.
        /// </summary>
        public bool Overlaps(EnvelopeD other)
        {
            return other != null && !IsEmpty && !other.IsEmpty &&
                   other.MinX <= MaxX && other.MaxX >= MinX && other.MinY <= MaxY && other.MaxY >= MinY;
        }

        public bool Intersects(EnvelopeD other)
        {
            return Overlaps(other);
        }

        public bool Contains(EnvelopeD other)
        {
            return other != null && !IsEmpty && !other.IsEmpty &&
                   other.MinX >= MinX && other.MaxX <= MaxX && other.MinY >= MinY && other.MaxY <= MaxY;
        }

        public bool Contains(double x, double y)
        {
            return x >= MinX && x <= MaxX && y >= MinY && y <= MaxY;
        }

        /// <summary>
        /// The four quarters of the box.
        /// </summary>
        public EnvelopeD[] QuadNodes
        {
            get
            {
                var c = Center;
                return new[]
                {
                    new EnvelopeD(MinX, MinY, c.X, c.Y),
                    new EnvelopeD(c.X, MinY, MaxX, c.Y),
                    new EnvelopeD(MinX, c.Y, c.X, MaxY),
                    new EnvelopeD(c.X, c.Y, MaxX, MaxY)
                };
            }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0} {1}, {2} {3}]", MinX, MinY, MaxX, MaxY);
        }
    }
}
