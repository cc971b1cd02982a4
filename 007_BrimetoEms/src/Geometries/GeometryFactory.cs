using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

#pragma warning disable 162
namespace Brimeto.Ems.Geometries
{
	/// <summary>
	/// Collects coordinates and geometries under labels and builds geometries from them.
	/// </summary>
	[Code(Developers.Peter)]
	public class GeometryFactory : DisposableObject
	{
		/// <summary>
		/// Coordinates per label feed single geometries, and geometries per label feed collections.
		/// Each dictionary has its own lock, so work on one never blocks the other.
		/// </summary>
		private readonly Dictionary<string, List<Coordinate>> topoBuffer1 = new Dictionary<string, List<Coordinate>>();
		private readonly Dictionary<string, List<IGeometry>> topoBuffer2 = new Dictionary<string, List<IGeometry>>();
		readonly object SyncObj1 = new object();
		readonly object SyncObj2 = new object();
	
		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryFactory"/> class.
		/// </summary>
		public GeometryFactory() {}

		/// <summary>
		/// Gets the geometry with the specified label as specified generic type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="label">The label.</param>
		/// <returns></returns>
		public Geometry GetGeometry<T>(string label) where T : IGeometry
		{
			lock (SyncObj1)
			{
				// A label that was never set gives null.
				if (topoBuffer1.TryGetValue(label, out var points))
				{
					var geometry = CreateGeometry<T>(points.ToArray());

					// Coordinates are discarded only after a geometry is built. Too few points
					// leaves them buffered so more can be added under the same label.
					if (geometry != null)
					{
						topoBuffer1.Remove(label);
					}

					return geometry;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the geometry collection with the specified label as the specified collection type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="label">The label.</param>
		/// <returns></returns>
		public GeometryCollection GetGeometryCollection<T>(string label) where T : GeometryCollection
		{
			lock (SyncObj2)
			{
				// A missing label leaves geometries null, which makes CreateGeometryCollection
				// return null.
				topoBuffer2.TryGetValue(label, out var geometries);
				var collection = CreateGeometryCollection<T>(geometries);

				// A non-null result removes the label even if type filtering dropped every
				// geometry and the collection is empty.
				if (collection != null)
				{
					topoBuffer2.Remove(label);
				}

				return collection;
			}
		}
		
		/// <summary>
		/// Sets the geometry.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <param name="position">The ending point.</param>
		/// <param name="createNew">if set to <c>true</c> create new geometry.</param>
		public void SetGeometry (string label, IGnssPositionReading position, bool createNew = false) { SetGeometry(label, CreateCoord(position), createNew); }

		/// <summary>
		/// Sets the geometry.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="z">The z.</param>
		/// <param name="coordinateType">Type of the coordinate.</param>
		/// <param name="latitude">The latitude.</param>
		/// <param name="longitude">The longitude.</param>
		/// <param name="height">The height.</param>
		/// <param name="createNew">if set to <c>true</c> create new geometry.</param>
		public void SetGeometry (string label, double x, double y, double z, CoordinateType coordinateType, double latitude = double.NaN, double longitude = double.NaN, double height = double.NaN, bool createNew = false) { SetGeometry(label, CreateCoord(x, y, z, coordinateType, latitude, longitude, height), createNew); }

		/// <summary>
		/// Sets the geometry.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <param name="coord">The coordinate.</param>
		/// <param name="createNew">if set to <c>true</c> create new geometry.</param>
		void SetGeometry (string label, Coordinate coord, bool createNew = false)
		{
			lock (SyncObj1)
			{
				// With createNew, everything buffered under the label is dropped and a new list
				// starts with this coordinate. A null label makes the Dictionary throw
				// ArgumentNullException.
				if (createNew)
				{
					topoBuffer1.Remove(label);
				}

				if (topoBuffer1.ContainsKey(label))
				{
					topoBuffer1[label].Add(coord);
				}
				else
				{
					var coords = new List<Coordinate> {coord};
					topoBuffer1.Add(label, coords);
				}
			}
		}

		/// <summary>
		/// Sets the geometry.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <param name="geometry">The geometry.</param>
		/// <param name="createNew">if set to <c>true</c> create new geometry.</param>
		public void SetGeometry (string label, IGeometry geometry, bool createNew = false)
		{
			lock (SyncObj2)
			{
				// Same replace-or-append rule as for coordinates, applied to the geometry buffer.
				if (createNew)
				{
					topoBuffer2.Remove(label);
				}

				if (topoBuffer2.ContainsKey(label))
				{
					topoBuffer2[label].Add(geometry);
				}
				else
				{
					var list = new List<IGeometry> {geometry};
					topoBuffer2.Add(label, list);
				}
			}
		}

		/// <summary>
		/// Gets the number of points collected with the specified label.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <returns></returns>
		public int NumPoints (string label)
		{
			lock (SyncObj1)
			{
				// Unknown labels count as zero points rather than throwing.
				if (topoBuffer1.ContainsKey(label))
				{
					return topoBuffer1[label].Count;
				}
			}

			return 0;
		}

		/// <summary>
		/// Gets the number of geometries collected with the specified label.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <returns></returns>
		public int NumGeometries (string label)
		{
			lock (SyncObj2)
			{
				if (topoBuffer2.ContainsKey(label))
				{
					return topoBuffer2[label].Count;
				}
			}

			return 0;
		}
		/// <summary>
		/// Create geometry as provided generic type from the specified positions.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list">The list.</param>
		/// <returns></returns>
		protected Geometry CreateGeometry<T>(List<IGnssPositionReading> list) where T : IGeometry
		{
			var coords = CreateCoords(list);
			
			return CreateGeometry<T>(coords);
		}

		/// <summary>
		/// Create geometry as provided generic type from the specified coordinates..
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="coords">The coords.</param>
		/// <returns></returns>
		private Geometry CreateGeometry<T>(Coordinate[] coords) where T : IGeometry
		{
			if (coords == null || coords.Length == 0)
			{
				return null;
			}

			var type = typeof(T);

			// IsAssignableFrom matches when T is the class or any base or interface of it. T =
			// IGeometry therefore lands in this first branch and yields a Point. The order of
			// branches decides which type wins.
			if (type.IsAssignableFrom(typeof(Point)))
			{
				if (coords.Length != 0)
				{
					// Only the last buffered coordinate becomes the point; earlier ones are
					// ignored.
					return new Point(coords[coords.Length - 1]);
				}
			}
			else if (type.IsAssignableFrom(typeof(LineString)))
			{
				// A line needs at least two coordinates; with fewer, null is returned and
				// GetGeometry keeps the buffer.
				if (coords.Length > 1)
				{
					return new LineString(coords);
				}
			}
			else if (type.IsAssignableFrom(typeof(LinearRing)))
			{
				// A ring needs at least four coordinates whose first and last match in 2D.
				// Example: the triangle A, B, C needs A, B, C, A.
				if (coords.Length > 3 && coords[0].Equals2D(coords[coords.Length - 1]))
				{
					return new LinearRing(coords);
				}
			}
			else if (type.IsAssignableFrom(typeof(Polygon)))
			{
				// Same closure rule as the ring; the coordinates form the polygon's outline.
				if (coords.Length > 3 && coords[0].Equals2D(coords[coords.Length - 1]))
				{
					return new Polygon(coords);
				}
			}
			else if (type.IsAssignableFrom(typeof(MultiPoint)))
			{
				// Every buffered coordinate becomes its own point, in buffer order.
				var multiPoint = new MultiPoint(coords.Select(x => new Point(x)));

				return multiPoint;
			}

			return null;
		}

		/// <summary>
		/// Creates a new <see cref="GeometryCollection"/> of the specified generic type based on the specified geometries.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list">The list.</param>
		/// <returns></returns>
        protected GeometryCollection CreateGeometryCollection<T>(List<IGeometry> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }
            var type = typeof(T);
            // Checked first, so T = IGeometry, object or GeometryCollection itself yields a plain
            // collection holding every geometry.
            if (type.IsAssignableFrom(typeof(GeometryCollection)))
            {
                return new GeometryCollection(list.ToArray());
            }
            if (type.IsAssignableFrom(typeof(MultiPoint)))
            {
                // Geometries of other types are silently left out rather than rejected.
                return new MultiPoint(list.Where(x => x is Point).Cast<Point>());
            }
            if (type.IsAssignableFrom(typeof(MultiLineString)))
            {
                return new MultiLineString(list.Where(x => x is LineString).Cast<LineString>());
            }
            if (type.IsAssignableFrom(typeof(MultiPolygon)))
            {
                return new MultiPolygon(list.Where(x => x is Polygon).Cast<Polygon>());
            }
            return null;
        }

		/// <summary>
		/// Creates a coord from a Measurement Position
		/// </summary>
		/// <param name="positions"></param>
		/// <returns></returns>
		protected Coordinate[] CreateCoords (List<IGnssPositionReading> positions)
		{
			if (positions == null) { return null; }

			// Latitude, longitude and height of each reading become x, y and z with type NEZ.
			return positions.Select(x => CreateCoord(x.Latitude, x.Longitude, x.Height,CoordinateType.NEZ)).ToArray();
		}

		/// <summary>
		/// Creates a coord from a Measurement Position.
		/// </summary>
		/// <param name="pre">The position.</param>
		/// <returns></returns>
		protected Coordinate CreateCoord (IGnssPositionReading pre) { return CreateCoord(pre.Latitude, pre.Longitude, pre.Height,CoordinateType.NEZ); }

		/// <summary>
		/// Creates a Coordinate from the specified values.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="z">The z.</param>
		/// <param name="coordinateType">Type of the coordinate.</param>
		/// <param name="latitude">The latitude.</param>
		/// <param name="longitude">The longitude.</param>
		/// <param name="height">The height.</param>
		/// <returns></returns>
		protected Coordinate CreateCoord (double x, double y, double z, CoordinateType coordinateType, double latitude = double.NaN, double longitude = double.NaN, double height = double.NaN)
		{
			Coordinate coord;
			// A NaN z selects a 2D Coordinate, and the height argument is not used in that case.
			if (double.IsNaN(z))
			{
				coord = new Coordinate(x, y, coordinateType, latitude, longitude);
			}
			else
			{
				coord = new CoordinateZ(x, y, z, coordinateType, latitude, longitude, height);
			}

			return coord;
		}

		#region Overrides of DisposableObject

		/// <summary>
		/// Releases managed resources.
		/// </summary>
		protected override void ReleaseManagedResources ()
		{
			// Each buffer is cleared under its own lock, and no two locks are ever held together.
			lock (SyncObj1) { topoBuffer1.Clear(); }
		    lock (SyncObj2) { topoBuffer2.Clear(); }
			base.ReleaseManagedResources();
		}

		#endregion
	}
}
#pragma warning restore 162
