using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Base;

namespace Brimeto.Ems.Geometries
{
	/// <summary>
	/// Linear Ring as described by the Simple Features specification.
	/// </summary>
	[Code(Developers.Peter)]
	public class LinearRing : LineString
	{
		/// <summary>
		/// A reusable instance of an empty LinearRing.
		/// </summary>
		public static readonly LinearRing Empty = new LinearRing();

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearRing"/>.
		/// </summary>
		public LinearRing() : this(new CoordinateSequence()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearRing"/> class.
		/// </summary>
		/// <param name="coordinates">The coordinates.</param>
		public LinearRing(IEnumerable<Coordinate> coordinates) : this(new CoordinateSequence(coordinates)) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearRing"/> class.
		/// </summary>
		/// <param name="coordinates">The coordinates for this instance.</param>
		public LinearRing(params Coordinate[] coordinates) : this(new CoordinateSequence(coordinates)) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearRing"/> class.
		/// </summary>
		/// <param name="coordinates">The coordinates.</param>
		public LinearRing(CoordinateSequence coordinates) : base(coordinates)
		{
			// The base constructor has already stored the sequence. Null or empty input is allowed
			// so that Empty and the parameterless constructor work; otherwise the sequence must
			// report itself closed.
			if (coordinates != null && !coordinates.IsEmpty && !coordinates.IsClosed)
			{
				throw new ArgumentException("The Coordinate Sequence must be closed to form a Linear Ring");
			}
		}
	}
}
