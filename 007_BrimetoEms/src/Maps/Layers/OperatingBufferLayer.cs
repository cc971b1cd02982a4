namespace Brimeto.Ems.Maps.Layers
{
	using System.Collections.Generic;
	using Cross;
	using Geometries;
	using Base;
	using Maps.Renderer;
	using Maps.Renderer.Elements;
	using Maps.Renderer.Styles;
	using Shapes;
	using Maps.Projections;

	/// <summary>
	/// OperatingBufferLayer class
	/// </summary>
	[Code(Developers.Peter)]
	class OperatingBufferLayer : BaseLayer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OperatingBufferLayer"/> class.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="style">The style.</param>
		public OperatingBufferLayer(IProjection projection, StyleSheet style)
			: base("BufferLayer", style)
		{
			// Requires.NotNull rejects a null projection here, so the Add methods and the
			// zoom-level getters never have to check it.
			Requires.NotNull(projection, "projection");
			this.projection = projection;
			// The envelope starts empty and only grows, and each Add method widens it before the
			// element is stored. Nothing in this layer ever shrinks it.
			this.boundingBox = new EnvelopeLL();
            this.elements = new List<Element>();
            this.isSelectable = true;
            this.isVisible = true;
		}

		/// <summary>
		/// Adds the icon.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="coord">The coord.</param>
		public void AddIcon(INativeImage image, Coordinate coord)
		{
            boundingBox.ExpandToInclude(coord);
			// The icon is anchored at its centre-bottom, so the tip of the picture sits on the
			// coordinate rather than the picture's middle.
			elements.Add(new ELIcon(projection.ToViewX(coord.Longitude), projection.ToViewY(coord.Latitude), image, AnchorFlags.CenterBottom, true));
			OnLayerChanged();
		}

		/// <summary>
		/// Adds the point.
		/// </summary>
		/// <param name="point">The point.</param>
		public void AddPoint(Point point)
		{
			Coordinate c = point.Coordinate;
            boundingBox.ExpandToInclude(c);
			// The coordinate is projected to view units once, when it is added. The stored element
			// keeps those view values and does not keep the geographic coordinate.
			elements.Add(new ELPoint(projection.ToViewX(c.Longitude), projection.ToViewY(c.Latitude), true));	
			this.OnLayerChanged();
		}

		/// <summary>
		/// Adds the line.
		/// </summary>
		/// <param name="line">The line.</param>
		public void AddLine(LineString line)
		{
			// The arrays are sized from Coordinates.Count, which must match the number of items
			// the foreach yields, or the index runs past the end.
			int n = line.Coordinates.Count;
			double[] vx = new double[n];
			double[] vy = new double[n];

			int i = 0;
			foreach (Coordinate c in line.Coordinates)
			{
				boundingBox.ExpandToInclude(c);
				// x and y are written at the same index, so vx[i] and vy[i] always describe the
				// same vertex.
				projection.ToView(c.Longitude, c.Latitude, out vx[i], out vy[i]);
				i++;
			}

			elements.Add(new ELLine(vx, vy, true));
			OnLayerChanged();
		}

		/// <summary>
		/// Adds the polygon.
		/// </summary>
		/// <param name="polygon">The polygon.</param>
		public void AddPolygon(Polygon polygon)
		{
			int n = polygon.Shell.Coordinates.Count;
			double[] vx = new double[n];
			double[] vy = new double[n];
			int i = 0;
			foreach (Coordinate c in polygon.Shell.Coordinates)
			{
				boundingBox.ExpandToInclude(c);
				projection.ToView(c.Longitude, c.Latitude, out vx[i], out vy[i]);
				i++;
			}

			// Holes are passed as two parallel lists, one of x arrays and one of y arrays, with
			// one entry per ring. A polygon with no holes uses the shorter constructor.
			int ns = polygon.Holes.Count;
			if (ns > 0)
			{
				var rings = new List<double[]>(ns);
				var ringys = new List<double[]>(ns);
				foreach (LinearRing ring in polygon.Holes)
				{
				n = ring.Coordinates.Count;
				double[] dx = new double[n];
				double[] dy = new double[n];
				i = 0;
					foreach (Coordinate c in ring.Coordinates)
					{
						// Holes also widen the bounding box, although they normally lie inside the
						// shell.
						boundingBox.ExpandToInclude(c);
						projection.ToView(c.Longitude, c.Latitude, out dx[i], out dy[i]);
						i++;
					}
					rings.Add(dx);
					ringys.Add(dy);
				}
				elements.Add(new ELPolygon(vx, vy, rings, ringys, true));
			}
			else
			{
				elements.Add(new ELPolygon(vx, vy, true));
			}
			OnLayerChanged();
		}

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		/// <value>
		/// The bounding box.
		/// </value>
		public override EnvelopeLL BoundingBox { get { return boundingBox; } }

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>
		/// The type .
		/// </value>
		public override LayerType Type { get { return LayerType.Operational; } }

		/// <summary>
		/// Queries the elements.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="zoomLevel">The zoom Level.</param>
		/// <param name="view">The view.</param>
		/// <returns>enumerable of elements</returns>
		internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
		{
			// The value returned by ToZoomFactor is discarded. Only the view extent decides which
			// elements are returned.
			projection.ToZoomFactor(zoomLevel);

			EnvelopeD extentView = view.Extent;

			// The enumerator is lazy, so the list is read while the caller iterates. Adding an
			// element during that iteration makes List throw.
			var iterator = elements.GetEnumerator();
			while (iterator.MoveNext())
			{
				Element e = iterator.Current;
				if (e.IsVisibleFor(extentView))
				{
					yield return e;
				}
			}
		}

		/// <summary>
		/// Gets the minimum zoom level.
		/// </summary>
		/// <value>
		/// The minimum zoom level.
		/// </value>
		public override float MinZoomLevel { get { return projection.MinZoomLevel; } }

		/// <summary>
		/// Gets the maximum zoom level.
		/// </summary>
		/// <value>
		/// The maximum zoom level.
		/// </value>
		public override float MaxZoomLevel { get { return projection.MaxZoomLevel; } }

		private Brimeto.Ems.Maps.Projections.IProjection projection;
		private Brimeto.Ems.Base.EnvelopeLL boundingBox;
		private List<Element> elements;
	}
}
