using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// Defines a collection of <see cref="Coordinate"/>.
    /// This list adds functions for calculating bounding boxes and is laid the foundation of the spatial objects.
    /// </summary>
    [Code(Developers.Peter)]
    public class CoordinateSequence : SpatialReadOnlyCollection<Coordinate>
    {
        #region Constructors

        /// <summary>
        /// Every constructor copies into its own list, so later changes to the source do not affect
        /// the sequence.
        /// </summary>
        public CoordinateSequence()
            : base(new List<Coordinate>())
        { }

        public CoordinateSequence(IEnumerable<Coordinate> coordinates)
            : base(coordinates.ToList())
        { }

        /// <summary>
        /// A null array throws from ToList.
        /// </summary>
        public CoordinateSequence(params Coordinate[] coordinates)
            : base(coordinates.ToList())
        {  }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether a Z value is returned in the coordinates.
        /// </summary>
        public bool HasElevation
        {
            get
            {
                // True if any coordinate is 3D, not all; false for an empty sequence.
                return this.Any(x => x.Is3D);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a M value (= measure) is returned in the coordinates.
        /// </summary>
        public bool HasM
        {
            get
            {
                return this.Any(x => x.IsMeasured);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the coordinate sequence is closed,
        /// i.e. If the first point of the sequence is equal to the last point.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // Needs at least three coordinates, so [A, A] is not closed. Compares with the
                // first element's Equals(object), which for CoordinateM and CoordinateZ follows
                // the ambient GeoContext options.
                return Count > 2 && this[0].Equals(this[Count - 1]);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Calculates the bounding box of the this CoordinateSequence
        /// </summary>
        /// <returns> Returns the bounding box as an <see cref="EnvelopeLL"/> object </returns>
        public EnvelopeLL GetBoundingBox()
        {
            if (!IsEmpty)
            {
                // Bounds use Longitude and Latitude, not X and Y. Example: (lon 8, lat 47) and
                // (lon 9, lat 46) give 8, 46, 9, 47.
                var minx = this.Min(x => x.Longitude);
                var miny = this.Min(x => x.Latitude);
                var maxx = this.Max(x => x.Longitude);
                var maxy = this.Max(x => x.Latitude);
                return new EnvelopeLL(minx, miny, maxx, maxy);
            }
            // Null, not an empty envelope, when there are no coordinates.
            return null;
        }

        /// <summary>
        /// Calculates all LineSegments in current CoordinateSequence
        /// </summary>
        /// <returns> Return an <see cref="IEnumerable{T}"/> of type <see cref="LineSegment"/> containing current LineSegments </returns>
        public IEnumerable<LineSegment> ToLineSegments()
        {
            // Lazy: n coordinates yield n - 1 segments, none for 0 or 1; no closing segment is
            // added from last to first.
            Coordinate previousCoord = null;

            foreach (var coordinate in this)
            {
                if (previousCoord != null)
                {
                    yield return new LineSegment(previousCoord, coordinate);
                }

                previousCoord = coordinate;
            }
        }

        #endregion

        #region overrides

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Operator overloads

        /// <summary>
        /// Checks if the two <see cref="CoordinateSequence"/>s are equals.
        /// </summary>
        /// <param name="left"> First CoordinateSequence </param>
        /// <param name="right"> Second CoordinateSequence </param>
        /// <returns> True if both CoordinateSequences are equal </returns>
        public static bool operator ==(CoordinateSequence left, CoordinateSequence right)
        {
            // Two nulls are equal; exactly one null is unequal, so Equals never receives null.
            if (ReferenceEquals(left, null) && ReferenceEquals(right, null))
            {
                return true;
            }
            return !ReferenceEquals(left, null) && !ReferenceEquals(right, null) && left.Equals(right);
        }

        /// <summary>
        /// Checks if the two <see cref="CoordinateSequence"/>s are not equal.
        /// </summary>
        /// <param name="left"> First CoordinateSequence </param>
        /// <param name="right"> Second CoordinateSequence </param>
        /// <returns> True if both CoordinateSequences are not equal </returns>
        public static bool operator !=(CoordinateSequence left, CoordinateSequence right)
        {
            return !(left == right);
        }

        #endregion
    }
}
