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
	/// Represents a Geometry object that is a collection of 1 or more <see cref="Coordinate"/> values where
	/// line segments connect these points to form a string.
	/// </summary>
	/// <remarks>
	/// Specialization of <see cref="Geometry"/> for storing a sequence of <see cref="Coordinate"/>s. A LineString contains
	/// at least one point.
	/// </remarks>	
	[Code(Developers.Peter)]
	public class LineString : Geometry, ICurve, IHasLength
	{
		/// <summary>
		/// Represents an empty <see cref="LineString"/> that can be reused.
		/// </summary>
		public static readonly LineString Empty = new LineString();

		/// <summary>
		/// Initializes a new instance of the <see cref="LineString"/> class that contains no coordinates.
		/// </summary>
		public LineString() : this(new CoordinateSequence()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineString"/> class from the given coordinates.
		/// </summary>
		/// <param name="coordinates">An enumeration of <see cref="Coordinate"/> objects.</param>
		public LineString(IEnumerable<Coordinate> coordinates) : this(new CoordinateSequence(coordinates)) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineString"/> class from the given coordinates.
		/// </summary>
		/// <param name="coordinates">An enumeration of <see cref="Coordinate"/> objects.</param>
		public LineString(params Coordinate[] coordinates) : this(new CoordinateSequence(coordinates)) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineString"/> class from the given sequence.
		/// </summary>
		/// <param name="coordinates">The sequence.</param>
		public LineString(CoordinateSequence coordinates) { Coordinates = coordinates ?? new CoordinateSequence(); }

		/// <summary>
		/// Gets the list of <see cref="Coordinate"/> objects.
		/// </summary>
		public CoordinateSequence Coordinates { get; private set; }

		///<summary>
		/// Gets a value indicating whether the geometry is the empty geometry.
		///</summary>
		/// <remarks>
		/// Most geometries and collections are considered empty if they contain zero coordinates.
		/// </remarks>
		public override bool IsEmpty
		{
			// Reflects the sequence, which the constructor guarantees is never null.
			get { return Coordinates.IsEmpty; }
		}

		/// <summary>
		/// Gets the bounding box of the geometry.
		/// </summary>
		/// <returns>The bounding box for the geometry.</returns>
		public override EnvelopeLL GetBoundingBox()
		{
			if (!IsEmpty)
			{
				// The box is built from each coordinate's Longitude and Latitude, not its x and y.
				// Arguments are ordered min longitude, min latitude, max longitude, max latitude.
				return new EnvelopeLL(Coordinates.Min(x => x.Longitude),
				                      Coordinates.Min(x => x.Latitude),
                                      Coordinates.Max(x => x.Longitude),
				                      Coordinates.Max(x => x.Latitude));
			}

			// An empty line has no box; callers and GeometryCollection.GetBoundingBox must expect
			// null.
			return null;
		}

		/// <summary>
		/// Gets a value indicating whether this geometry is 3D.
		/// </summary>
		/// <value></value>
		public override bool Is3D
		{
			get { return Coordinates.HasElevation; }
		}

		/// <summary>
		/// Gets a value indicating whether this geometry is measured.
		/// </summary>
		/// <value></value>
		public override bool IsMeasured
		{
			get { return Coordinates.HasM; }
		}

		/// <summary>
		/// Gets a value indicating whether this LineString instance is a closed line -- in which the coordinates sequence starts
		/// and ends with the same coordinate.
		/// </summary>
		/// <value></value>
		public bool IsClosed
		{
			// A single coordinate counts as closed, because it is both first and last. Unlike the
			// factory's Equals2D check, this uses the coordinate's full Equals.
			get { return !IsEmpty && Coordinates[0].Equals(Coordinates[Coordinates.Count - 1]); }
		}

		/// <summary>
		/// Gets the geometric type.
		/// </summary>
		/// <value>
		/// The type of the geometry.
		/// </value>
		public override GeometryType Type
		{
			get { return GeometryType.LineString; }
		}

		/// <summary>
		/// Gets the total length of the line.
		/// </summary>
		/// <value></value>
		public Meter Length
		{
			// Recomputed on every access through the ambient GeoContext.Current calculator, so the
			// result depends on the context active at call time.
			get { return GeoContext.Current.GeodeticCalculator.CalculateLength(Coordinates); }
		}

		/// <summary>
		/// Gets the <see cref="Coordinate"/> at the specified index.
		/// </summary>
		/// <value></value>
		public Coordinate this[int index]
		{
			get { return Coordinates[index]; }
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to the specified object.
		/// </summary>
		/// <param name="obj">
		/// A <see cref="System.Object"/> to compare to this instance.
		/// </param>
		/// <returns>True if obj is a C# type that implements the <see cref="ISpatialEquatable"/> interface and this instance and obj are spatially equal; otherwise false.</returns>
		public override bool Equals (object obj) { return base.Equals(obj); }

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object based on the current options.
		/// </summary>
		/// <returns>True if obj is a C# type that implements the <see cref="ISpatialEquatable"/> interface and this instance and obj are spatially equal; otherwise false.</returns>
		public override bool Equals (object obj, SpatialEqualityOptions options)
		{
			var line = obj as LineString;
			// A LinearRing matches too, because it derives from LineString; the type itself is not
			// compared.
			return line != null && SpatialObject.Equals(Coordinates, line.Coordinates, options);
		}

		/// <summary>
		/// Returns the hash code for this instance based on the current options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>A hash code for the current <see cref="SpatialObject"/>.</returns>
		public override int GetHashCode (SpatialEqualityOptions options) { return Coordinates != null ? Coordinates.GetHashCode(options) : 0; }

		/// <summary>
		/// Implements the == operator.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>The result of the operator.</returns>
		public static bool operator == (LineString left, LineString right)
		{
			// Two null references are equal; exactly one null is not.
			if (ReferenceEquals(left, null) && ReferenceEquals(right, null)) { return true; }
			// Goes through Equals(object), not the option-based overload.
			return !ReferenceEquals(left, null) && !ReferenceEquals(right, null) && left.Equals(right);
		}

		/// <summary>
		/// Implements the != operator.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>The result of the operator.</returns>
		public static bool operator != (LineString left, LineString right) { return !(left == right); }
	}
}
