using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Base {
  /// <summary>
  /// This class represents an area on the Earth's surface. The resulting structure resembles a rectangle in simple Cartesian
  /// coordinates.
  /// </summary>
  [Code(Developers.Peter)]
  public class EnvelopeLL : IHasArea, IHasLength, IsEmpty, IEquatable<EnvelopeLL>, IIntersectable<EnvelopeLL>, IContainable<EnvelopeLL>,
    IHasQuadNodes<EnvelopeLL>, IExpandable<EnvelopeLL> {
    /// <summary>
    /// Tests whether the point q intersects the line segment defined by points p1 and p2.
    /// </summary>
    /// <param name="p1">A segment end point 1</param>
    /// <param name="p2">A segment end point 2</param>
    /// <param name="q">A test point</param>
    /// <returns>True iff q intersects the line segment p1p2</returns>
    public static bool Intersects(Coordinate p1, Coordinate p2, Coordinate q) {
      // Tests q against the box spanned by p1 and p2, inclusive on every side, so points on that
      // box's edges count.
      return q.Longitude >= Math.Min(p1.Longitude, p2.Longitude) &&
             q.Longitude <= Math.Max(p1.Longitude, p2.Longitude) &&
             q.Latitude >= Math.Min(p1.Latitude, p2.Latitude) &&
             q.Latitude <= Math.Max(p1.Latitude, p2.Latitude);
    }

    /// <summary>
    /// Tests whether the line segment defined by points p1p2 intersects the line segment defined by the points q1q2.
    /// </summary>
    /// <param name="p1">The first end point of the first line segment</param>
    /// <param name="p2">The second end point of the first line segment</param>
    /// <param name="q1">The first end point of the second line segment</param>
    /// <param name="q2">The second end point of the second line segment</param>
    public static bool Intersects(Coordinate p1, Coordinate p2, Coordinate q1, Coordinate q2) {
      // Each check rejects a strict gap between the two segments' extents on one axis. Extents
      // that merely touch count as intersecting.
      if (Math.Min(p1.Longitude, p2.Longitude) > Math.Max(q1.Longitude, q2.Longitude)) {
        return false;
      }

      if (Math.Max(p1.Longitude, p2.Longitude) < Math.Min(q1.Longitude, q2.Longitude)) {
        return false;
      }

      if (Math.Min(p1.Latitude, p2.Latitude) > Math.Max(q1.Latitude, q2.Latitude)) {
        return false;
      }

      if (Math.Max(p1.Latitude, p2.Latitude) < Math.Min(q1.Latitude, q2.Latitude)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Increases the extent of a bounding box by a given factor. The ratio will be the factor irrespective of the
    /// spherical geometry of the boundary to make use of this overload as easy and efficient as possible.
    /// </summary>
    /// <param name="boundingBox">The bounding box on which to work on.</param>
    /// <param name="ratio">The ratio by which the box is supposed to grow.</param>
    /// <param name="center">The center of the growth.</param>
    /// <returns>The expanded bounding box</returns>
    public static EnvelopeLL ExpandBy(EnvelopeLL boundingBox, double ratio, Coordinate center = null) {
      // Contains is strict, so a center on the border or outside falls back to the box center.
      // Example: lon 0..10, lat 0..4, ratio 2, center lon 5 lat 2 gives lon -5..15, lat -2..6.
      if (center == null || !boundingBox.Contains(center)) center = boundingBox.Center;
      return new EnvelopeLL(
        center.Longitude - (center.Longitude - boundingBox.Left)*ratio,
        center.Latitude - (center.Latitude - boundingBox.Bottom)*ratio,
        center.Longitude + (boundingBox.Right - center.Longitude)*ratio,
        center.Latitude + (boundingBox.Top - center.Latitude)*ratio);
    }

    /// <summary>
    /// Initialize a new bounding box with the given dimensions
    /// </summary>
    /// <param name="left">Lon of the left western bounding line</param>
    /// <param name="bottom">Lat of the bottom southern bounding line</param>
    /// <param name="right">Lon of the right eastern bounding line</param>
    /// <param name="top">Lat of the top northern bounding line</param>
    public EnvelopeLL(double left, double bottom, double right, double top) {
      // Sides are reordered so Bottom <= Top and Left <= Right after construction. Left 170, right
      // -170 becomes -170..170.
      if (bottom <= top) {
        Bottom = bottom;
        Top = top;
      }
      else {
        Bottom = top;
        Top = bottom;
      }
      if (left <= right) {
        Left = left;
        Right = right;
      }
      else {
        Left = right;
        Right = left;
      }
    }

    /// <summary>
    /// Initialize a new bounding box defined by two coordinates
    /// </summary>
    public EnvelopeLL(Coordinate leftBottom, Coordinate rightTop)
      : this(leftBottom.Longitude, leftBottom.Latitude, rightTop.Longitude, rightTop.Latitude) {
    }

    /// <summary>
    /// Initialize a new empty bounding box.
    /// </summary>
    public EnvelopeLL() {
    }

    /// <summary>
    /// The bottom southern border of this box
    /// </summary>
    public double Bottom { get; private set; }

    /// <summary>
    /// The left western border of this box
    /// </summary>
    public double Left { get; private set; }

    /// <summary>
    /// The top northern border of this box
    /// </summary>
    public double Top { get; private set; }

    /// <summary>
    /// The right eastern border of this box
    /// </summary>
    public double Right { get; private set; }

    /// <summary>
    /// True once a coordinate has been taken into this box by ExpandToInclude.
    /// </summary>
    private bool _hasIncludedPoint;

    /// <summary>
    /// Returns true if this box has an area of zero.
    /// </summary>
    public bool IsEmpty {
      // The negations make NaN sides count as empty. A point or a line also counts as empty, since
      // it has zero area.
      get { return !(Right > Left) || !(Top > Bottom); }
    }

    public SquareMeter Area {
      get { return GeoContext.Current.GeodeticCalculator.CalculateArea(this); }
    }

    public Meter Length {
      get { return GeoContext.Current.GeodeticCalculator.CalculateLength(this); }
    }

    /// <summary>
    /// The center of this envelope
    /// </summary>
    public Coordinate Center {
      get { return new Coordinate((Bottom + Top)/2.0, (Left + Right)/2.0); }
    }

    /// <summary>
    /// Combines two bounding boxes by Union. If the argument is null, this box is returned.
    /// </summary>
    /// <param name="boundingBox"></param>
    /// <returns>the union of both envelopes</returns>
    public EnvelopeLL Combine(EnvelopeLL boundingBox) {
      // Returns this same instance for null. Empty boxes are not skipped: a default box (all sides
      // 0) combined with lon 10..20 yields lon 0..20.
      if (boundingBox == null) return this;

      return new EnvelopeLL(Math.Min(Left, boundingBox.Left), Math.Min(Bottom, boundingBox.Bottom),
        Math.Max(Right, boundingBox.Right), Math.Max(Top, boundingBox.Top));
    }

    /// <summary>
    /// Expands this bounding box by (dLat,dLon). You should be aware that this may well not be your intention when applied to
    /// a bounding box describing a spherical region as growth in dLat and dLon will not be equal.
    /// </summary>
    /// <param name="delta">the amount to expand this box on all directions</param>
    public void ExpandBy(double delta) {
      ExpandBy(delta, delta);
    }

    /// <summary>
    /// Expands this bounding box by (dLat,dLon). You should be aware that this may well not be your intention when applied to
    /// a bounding box describing a spherical region as growth in dLat and dLon will not be equal.
    /// </summary>
    /// <param name="deltaLat">the amount to expand this box north and south</param>
    /// <param name="deltaLon">the amount to expand this box east and west</param>
    public void ExpandBy(double deltaLat, double deltaLon) {
      // Mutates in place without reordering. A negative delta that shrinks past the center leaves
      // Left > Right, which IsEmpty reports as empty.
      Left -= deltaLon;
      Right += deltaLon;
      Bottom -= deltaLat;
      Top += deltaLat;
    }

    /// <summary>
    /// Combines two bounding boxes by Union
    /// </summary>
    /// <param name="boundingBox">the bounding box expanding this box</param>
    /// <returns>the union of both boxes</returns>
    public EnvelopeLL ExpandedBy(EnvelopeLL boundingBox) {
      // An empty operand is skipped and the other instance is returned as is, not copied, so the
      // result may alias this or the argument.
      if (boundingBox.IsEmpty) {
        return this;
      }
      if (IsEmpty) {
        return boundingBox;
      }
      double newLeft = boundingBox.Left < Left ? boundingBox.Left : Left;
      double newRight = boundingBox.Right > Right ? boundingBox.Right : Right;
      double newBottom = boundingBox.Bottom < Bottom ? boundingBox.Bottom : Bottom;
      double newTop = boundingBox.Top > Top ? boundingBox.Top : Top;
      return new EnvelopeLL(newLeft, newBottom, newRight, newTop);
    }

    /// <summary>
    /// Expand this envelope's dimension so that it contains the coordinate that is passed in.
    /// </summary>
    /// <param name="p">The coordinate expanding this box</param>
    public void ExpandToInclude(Coordinate p) {
      ExpandToInclude(p.Longitude, p.Latitude);
    }

    /// <summary>
    /// Expand this envelope's dimension so that it contains the coordinate that is passed in.
    /// </summary>
    /// <param name="lon">Lon of the coordinate expanding this box</param>
    /// <param name="lat">Lat of the coordinate expanding this box</param>
    public void ExpandToInclude(double lon, double lat) {
      if (IsEmpty && !_hasIncludedPoint) {
        Debug.Assert(double.IsNaN(lon) == false && double.IsNaN(lat) == false);

        Left = lon;
        Right = lon;
        Bottom = lat;
        Top = lat;
        _hasIncludedPoint = true;
        return;
      }

      if (lon < Left) Left = lon;
      if (lon > Right) Right = lon;
      if (lat < Bottom) Bottom = lat;
      if (lat > Top) Top = lat;
    }

    /// <summary>
    /// Expands this box by a passed box
    /// </summary>
    /// <param name="boundingBox">The box expanding this Box</param>
    public void ExpandToInclude(EnvelopeLL boundingBox) {
      if (boundingBox.IsEmpty) {
        return;
      }
      // An empty box takes the argument's sides instead of growing from its own.
      if (IsEmpty) {
        Left = boundingBox.Left;
        Right = boundingBox.Right;
        Bottom = boundingBox.Bottom;
        Top = boundingBox.Top;
        return;
      }
      if (boundingBox.Left < Left) Left = boundingBox.Left;
      if (boundingBox.Right > Right) Right = boundingBox.Right;
      if (boundingBox.Bottom < Bottom) Bottom = boundingBox.Bottom;
      if (boundingBox.Top > Top) Top = boundingBox.Top;
    }

    /// <summary>
    /// Translates a bounding box by the given amount along latitude and longitude.
    /// </summary>
    /// <param name="transLat">Translation value for latitude.</param>
    /// <param name="transLon">Translation value for longitude</param>
    public void Translate(double transLat, double transLon) {
      // Moves all sides in place, with no wrap at ±180 and no clamp at ±90.
      Left += transLon;
      Right += transLon;
      Bottom += transLat;
      Top += transLat;
    }

    /// <summary>
    /// Checks to see if a bounding box intersects this one. If not (and both are non-empty), it must therefore be
    /// disjoint, though it does not indicate which of the nine regions of space from the this box has been intersected.
    /// </summary>
    /// <param name="boundingBox">The box to test for intersection</param>
    /// <returns>True or False</returns>
    public bool Intersects(EnvelopeLL boundingBox) {
      // Shared edges or corners count as intersecting. Intersection of two boxes touching at an
      // edge therefore has zero width and is empty.
      return !(boundingBox.Left > Right) && !(boundingBox.Right < Left) && !(boundingBox.Bottom > Top) &&
             !(boundingBox.Top < Bottom);
    }

    /// <summary>
    /// Returns the intersection of this bounding box with the argument parameter. If this and the parameter don't intersect,
    /// an empty box is returned.
    /// </summary>
    /// <param name="boundingBox">The box to intersect with</param>
    /// <returns>The intersection of both boxes</returns>
    public EnvelopeLL Intersection(EnvelopeLL boundingBox) {
      // Empty inputs always give a default empty box, even if their sides overlap the other box.
      if (IsEmpty || boundingBox.IsEmpty || !Intersects(boundingBox)) {
        return new EnvelopeLL();
      }

      return new EnvelopeLL(Math.Max(Left, boundingBox.Left), Math.Max(Bottom, boundingBox.Bottom),
        Math.Min(Right, boundingBox.Right), Math.Min(Top, boundingBox.Top));
    }

    /// <summary>
    /// Tests if this bounding box contains that passed in bounding box (not on the border but strictly inside). If the
    /// argument is null, false is returned, because the null box is assumed to figuratively not really exist and have no
    /// area.
    /// </summary>
    /// <returns>True iff the box is fully contained by this box.</returns>
    public bool Contains(EnvelopeLL boundingBox) {
      // Strict on every side, so a box never contains itself or any box that shares a border with
      // it.
      return boundingBox != null && (boundingBox.Bottom > Bottom && boundingBox.Top < Top && boundingBox.Left > Left &&
                                      boundingBox.Right < Right);
    }

    /// <summary>
    /// Checks whether the bounding box contains a point coordinate (not on the border but strictly inside)
    /// </summary>
    public bool Contains(Coordinate coordinate) {
      // Points on the border are outside, and a NaN latitude or longitude is never contained.
      return coordinate.Latitude > Bottom && coordinate.Latitude < Top && coordinate.Longitude > Left &&
             coordinate.Longitude < Right;
    }

    /// <summary>
    /// Checks whether the bounding box contains a geometry (not on the border but strictly inside)
    /// </summary>
    public bool Contains(IGeometry geometry) {
      // Decided on the geometry's bounding box alone, under the same strict rule.
      return geometry != null && Contains(geometry.GetBoundingBox());
    }

    /// <summary>
    /// Splits this bounding box into 4 quad nodes.
    /// </summary>
    public EnvelopeLL[] QuadNodes {
      get {
        // The quads come in the order south-west, south-east, north-west, north-east. Neighbours
        // share the center lines, so they intersect one another.
        Coordinate c = Center;
        return new[] {
          new EnvelopeLL(Left, Bottom, c.Longitude, c.Latitude),
          new EnvelopeLL(c.Longitude, Bottom, Right, c.Latitude),
          new EnvelopeLL(Left, c.Latitude, c.Longitude, Top),
          new EnvelopeLL(c.Longitude, c.Latitude, Right, Top)
        };
      }
    }

    IEnumerable<Coordinate> GetExtremeCoordinates() {
      // The corners run from south-west through north-west and north-east to south-east.
      return new[] {
        new Coordinate(Bottom, Left), // MinLatLon, Min
        new Coordinate(Top, Left), // MaxLat, MinLon
        new Coordinate(Top, Right), // MaxLatLon, Max
        new Coordinate(Bottom, Right) // MinLat, MaxLon
      };
    }

    /// <summary>
    /// Creates a new bounding box envelope with the same values as this one.
    /// </summary>
    public EnvelopeLL Clone() {
      // An empty box clones to a default box, so a point-sized box loses its position.
      if (IsEmpty) {
        return new EnvelopeLL();
      }
      return new EnvelopeLL(Left, Bottom, Right, Top);
    }

    /// <summary>
    /// Check if this envelope is equal to another envelope
    /// </summary>
    public bool Equals(EnvelopeLL boundingBox) {
      if (!ReferenceEquals(boundingBox, null)) {
        return (Bottom.Equals(boundingBox.Bottom) && Left.Equals(boundingBox.Left) &&
                Top.Equals(boundingBox.Top) && Right.Equals(boundingBox.Right));
      }
      return false;
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) {
        return false;
      }
      if (ReferenceEquals(this, obj)) {
        return true;
      }
      // Requires the exact runtime type, so a subclass instance never equals a base instance.
      if (obj.GetType() != GetType()) {
        return false;
      }
      return Equals((EnvelopeLL) obj);
    }

    public override int GetHashCode() {
      unchecked {
        // Hashes the mutable sides: ExpandBy, Translate or ExpandToInclude change the hash of a
        // box held in a hash set. unchecked lets the multiplications wrap instead of throwing.
        int hashCode = Bottom.GetHashCode();
        hashCode = (hashCode*397) ^ Left.GetHashCode();
        hashCode = (hashCode*397) ^ Top.GetHashCode();
        hashCode = (hashCode*397) ^ Right.GetHashCode();
        return hashCode;
      }
    }

    public override string ToString() {
      // Invariant culture keeps '.' as the decimal mark in any locale. The order follows the
      // constructor: left, bottom, right, top.
      return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Bottom, Right, Top);
    }

    public static bool operator ==(EnvelopeLL left, EnvelopeLL right) {
      // The casts to object keep the null tests from recursing into this operator.
      if ((object) left == null && (object) right == null) return true;
      return (object) left != null && (object) right != null && left.Equals(right);
    }

    public static bool operator !=(EnvelopeLL left, EnvelopeLL right) {
      return !(left == right);
    }
  }
}
