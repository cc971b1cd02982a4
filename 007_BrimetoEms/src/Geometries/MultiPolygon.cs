using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// A collection of polygons.
    /// </summary>
    [Code(Developers.Peter)]
    public class MultiPolygon : GeometryCollection, IMultiSurface
    {
        /// <summary>
        /// Initializes a new empty instance of the <see cref="MultiPolygon"/> class.
        /// </summary>
        public MultiPolygon()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPolygon"/> class.
        /// </summary>
        /// <param name="polygons">The <see cref="IGeometry"/> objects to copy into this instance.</param>
        public MultiPolygon(IEnumerable<Polygon> polygons)
            : base(polygons.Cast<IGeometry>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiPolygon"/> class.
        /// </summary>
        /// <param name="polygons">The <see cref="IGeometry"/> objects to copy into this instance.</param>
        public MultiPolygon(params Polygon[] polygons)
            : base(polygons.Cast<IGeometry>())
        {
        }

        /// <summary>
        /// A read-only empty <see cref="MultiPolygon"/> instance.
        /// </summary>
        public static readonly MultiPolygon Empty = new MultiPolygon();

        /// <summary>
        /// Gets the type of this geometry.
        /// </summary>
        public override GeometryType Type
        {
            get
            {
                return GeometryType.MultiPolygon;
            }
        }

        /// <summary>
        /// Gets the calculated area of this instance.
        /// </summary>
        public SquareMeter Area
        {
            get
            {
                // Sums the plain doubles of each polygon's area and casts once, so an empty
                // collection gives zero square meters. The cast to Polygon throws if the
                // collection holds any other geometry type.
                return (SquareMeter)this.Geometries.Cast<Polygon>().Sum(x => x.Area.Value);
            }
        }
    }
}
