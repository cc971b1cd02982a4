using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;

namespace Brimeto.Ems.Geometries
{
	/// <summary>
	/// Represents a collection of geometry objects with the same dimensions.
	/// </summary>
	[Code(Developers.Peter)]
	public class GeometryCollection : Geometry
	{
		/// <summary>
		/// A reusable instance of an empty geometry collection.
		/// </summary>
		public static readonly GeometryCollection Empty = new GeometryCollection();

		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryCollection"/>.
		/// </summary>
		public GeometryCollection ()
		{
			// Shares one empty array, so a collection built this way has zero geometries and
			// IsEmpty is true.
			Geometries = new SpatialReadOnlyCollection<IGeometry>(new IGeometry[0]);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryCollection"/> class.
		/// </summary>
		/// <param name="geometries">Geometries from which the collection is created.</param>
		public GeometryCollection (IEnumerable<IGeometry> geometries)
		{
			// A null source gives an empty collection. ToList copies the items, so later changes
			// to the source sequence do not reach this collection.
			var list = (geometries ?? new IGeometry[0]).ToList();
			Geometries = new SpatialReadOnlyCollection<IGeometry>(list);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryCollection"/> class.
		/// </summary>
		public GeometryCollection (params IGeometry[] geometries) : this((IEnumerable<IGeometry>)geometries) {}

		/// <summary>
		/// Gets the geometries contained in the collection.
		/// </summary>
		public SpatialReadOnlyCollection<IGeometry> Geometries { get; private set; }
		
		/// <summary>
		/// Gets the <see cref="BoundingBox"/> of the collection.
		/// </summary>
		/// <returns>The <see cref="BoundingBox"/> of the collection.</returns>
		public override EnvelopeLL GetBoundingBox ()
		{
			// Stays null when the collection has no geometries, so callers must handle a null
			// bounding box.
			EnvelopeLL envelope = null;

			foreach (var geometry in Geometries)
			{
				// The first child's envelope seeds the result and each later child widens it
				// through Combine.
				if (envelope == null)
				{
					envelope = geometry.GetBoundingBox();
				}
				else
				{
					envelope = envelope.Combine(geometry.GetBoundingBox());
				}
			}

			return envelope;
		}

		/// <summary>
		/// Gets a value indicating whether the collection is empty.
		/// </summary>
		/// <value>True if the collection is empty, False otherwise.</value>
		public override bool IsEmpty
		{
			get { return Geometries.Count == 0; }
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains any 3-dimensional geometry.
		/// </summary>
		/// <value>True if any contained geometry is 3D, False otherwise.</value>
		public override bool Is3D
		{
			// An empty collection reports false here and in IsMeasured.
			get { return Geometries.Any(x => x.Is3D); }
		}

		/// <summary>
		/// Gets a value indicating whether the collection is measured.
		/// </summary>
		/// <value>True if the coordinate uses the M ordinate, False otherwise.</value>
		public override bool IsMeasured
		{
			get { return Geometries.Any(x => x.IsMeasured); }
		}

		/// <summary>
		/// Gets the geometric type.
		/// </summary>
		/// <value>The type of the geometry.</value>
		public override GeometryType Type
		{
			get { return GeometryType.GeometryCollection; }
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object based on the current options.
		/// </summary>
		/// <param name="obj">A <see cref="System.Object"/> to compare to this instance.</param>
		/// <param name="options">The settings used on the specified <see cref="System.Object"/>.</param>
		/// <returns>
		/// True if obj is a C# type that implements the <see cref="ISpatialEquatable"/> interface and this instance and obj are spatially equal; otherwise false.
		/// </returns>
		public override bool Equals (object obj, SpatialEqualityOptions options)
		{
			// Any GeometryCollection subtype matches, so a MultiPoint and a plain collection
			// holding equal points compare equal.
			var other = obj as GeometryCollection;

			if (other == null)
			{
				return false;
			}

			// Comparison is positional: the same geometries in a different order are not equal.
			if (Geometries.Count != other.Geometries.Count)
			{
				return false;
			}

			return !Geometries.Where((t, i) => !t.Equals(other.Geometries[i], options)).Any();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
		public override bool Equals (object obj)
		{
			return base.Equals(obj);
		}
		
		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns the hash code for this instance based on the current options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>A hash code for the current <see cref="SpatialObject"/>.</returns>
		public override int GetHashCode (SpatialEqualityOptions options)
		{
			// The fold is order-sensitive. For child hashes a and b it gives (a * 397) ^ b, and an
			// empty collection hashes to 0.
			return Geometries.Select(x => x.GetHashCode(options)).Aggregate(0, (current, result) => (current * 397) ^ result);
		}
	}
}
