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
	/// A typed collection of <see cref="LineString"/> objects.
	/// </summary>
	[Code(Developers.Peter)]
	public class MultiLineString : GeometryCollection, IMultiCurve
	{
		/// <summary>
		/// A reusable instance of an empty <see cref="MultiLineString"/> object.
		/// </summary>
		public static readonly MultiLineString Empty = new MultiLineString();

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineString"/> class that contains no <see cref="LineString"/> objects.
		/// </summary>
		public MultiLineString() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineString"/> class from an existing collection of line strings.
		/// </summary>
		/// <param name="lineStrings">A collection of <see cref="LineString"/> objects.</param>
		public MultiLineString(IEnumerable<LineString> lineStrings) : base(lineStrings.Cast<IGeometry>()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineString"/> class from an existing collection of line strings.
		/// </summary>
		/// <param name="lineStrings">A collection of <see cref="LineString"/> objects.</param>
		public MultiLineString(params LineString[] lineStrings) : base(lineStrings.Cast<IGeometry>()) {}

		/// <summary>
		/// Gets the geometric type.
		/// </summary>
		/// <value>
		/// The type of the geometry.
		/// </value>
		public override GeometryType Type
		{
			get { return GeometryType.MultiLineString; }
		}

		/// <summary>
		/// Gets the total length of all contained LineStrings.
		/// </summary>
		/// <remarks>
		/// Total length is determined by adding the length of every LineString contained in the collection.
		/// </remarks>
		public Meter Length
		{
			// Every contained geometry must be a LineString or the cast throws
			// InvalidCastException. An empty collection has length 0.
			get { return (Meter)Geometries.Cast<LineString>().Sum(x => x.Length.Value); }
		}
	}
}
