using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// A <see cref="Polygon"/> object containing three vertices and three edges.
    /// </summary>
    [Code(Developers.Peter)]
    public class Triangle : Polygon
    {
        /// <summary>
        /// A read-only empty <see cref="Triangle"/> instance.
        /// </summary>
        public static readonly Triangle Empty = new Triangle();

        /// <summary>
        /// Initializes a new empty instance of the <see cref="Triangle"/> class.
        /// </summary>
        public Triangle()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Triangle"/> class
        /// using the specified points as a closed LinearRing.
        /// </summary>
        /// <param name="p0">The first <see cref="Point"/>.</param>
        /// <param name="p1">The second <see cref="Point"/>.</param>
        /// <param name="p2">The third <see cref="Point"/>.</param>
        public Triangle(Coordinate p0, Coordinate p1, Coordinate p2)
            : base(new LinearRing(new[] { p0, p1, p2, p0 }), new LinearRing[0])
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        /// <param name="holes">An <see cref="IEnumerable{T}"/> of <see cref="LinearRing">LinearRings</see> to use as the hole interiors.</param>
        public Triangle(LinearRing shell, params LinearRing[] holes)
            : this(shell, (IEnumerable<LinearRing>)holes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        /// <param name="holes">An <see cref="IEnumerable{T}"/> of <see cref="LinearRing">LinearRings</see> to use as the hole interiors.</param>
        public Triangle(LinearRing shell, IEnumerable<LinearRing> holes)
            : base(shell, holes)
        {
            // Throws when the ring is not closed or does not consist of exactly four coordinates.
            if (!shell.IsClosed || shell.Coordinates.Count != 4)
            {
                throw new ArgumentException("The Coordinate Sequence is not valid for a triangle.");
            }
        }
    }
}
