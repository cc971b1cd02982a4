using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// A typed collection of <see cref="Geometries.Point"/> objects.
    /// </summary>
    [Code(Developers.Peter)]
    public class MultiPoint : GeometryCollection
    {
        /// <summary>
        /// A reusable instance of an empty <see cref="MultiPoint"/> object.
        /// </summary>
        public static readonly MultiPoint Empty = new MultiPoint();

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPoint"/> class that contains no <see cref="Geometries.Point"/> objects.
        /// </summary>
        public MultiPoint() {}

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPoint"/> class from an existing collection of points.
        /// </summary>
        /// <param name="points">A collection of <see cref="Geometries.Point"/> objects.</param>
        public MultiPoint(IEnumerable<Point> points) : base(points.Cast<IGeometry>()) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPoint"/> class from an existing collection of points.
        /// </summary>
        /// <param name="points">A collection of <see cref="Geometries.Point"/> objects.</param>
        public MultiPoint(params Point[] points) : base(points.Cast<IGeometry>()) {}

        /// <summary>
        /// Gets the geometric type.
        /// </summary>
        /// <value>
        /// The type of the geometry.
        /// </value>
        public override GeometryType Type
        {
            // Overrides the collection type while equality, hashing and bounding box stay those of
            // GeometryCollection.
            get { return GeometryType.MultiPoint; }
        }
    }
}
