/*
 * Keeps a data source's geometries as projected drawable elements in a quad tree for view queries
 * and hit-testing by selection. Features are converted on demand: PreloadData loads those inside
 * the requested view that are not yet cached, and DataInvalidated reloads the listed ids. A
 * bidirectional index maps each feature id to its element in both directions, so the tree and the
 * index must always change together under the same lock. Selection clears the previous highlight
 * and reports either every element in an extent or the single nearest one, preferring points over
 * lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Algorithms.Indexing;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Maps.DataSource;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Layers
{
	[Code(Developers.Peter)]
	public class VectorLayer : BaseLayer
	{
		/// <summary>
		/// Depth limit passed to the quad tree's subdivision predicate; nodes at this level or
		/// deeper are not split further.
		/// </summary>
		private const int MaxTreeLevel = 6;
		
		private readonly IProjection projection;
		private readonly IDataSourceReadOnly dataSource;
		private readonly QuadTree<Element, EnvelopeD> qtree;
	    /// <summary>
	    /// Feature id to top-level element, which is an ELSet whenever the feature had several
	    /// parts or an annotation; lookups from an element back to its id rely on this.
	    /// </summary>
	    private readonly BiDictionary<int, Element> index;
		private readonly Func<IGeoFeature, string> AnnoCreator;
		private readonly EnvelopeLL everLoaded;
		/// <summary>
		/// Guards qtree, index and lastSelected, which the background preload task and the UI-side
		/// query, select and invalidate paths all touch.
		/// </summary>
		private readonly object locker = new object();
		/// <summary>
		/// Elements highlighted by the last Select or SetSelected, so the next Select can clear
		/// exactly those.
		/// </summary>
		private readonly List<Element> lastSelected;
		
		public VectorLayer(IProjection projection, IDataSourceReadOnly dataSource, StyleSheet styleSheet, Func<IGeoFeature, string> annoCreator, string name = "")
			:base(name, styleSheet)
		{
			Requires.NotNull(projection, "projection");
			Requires.NotNull(dataSource, "dataSource");
			
			this.projection = projection;
			this.dataSource = dataSource;
			AnnoCreator = annoCreator;

		    // The tree's bounds are the data source's whole extent in view coordinates, fixed
		    // here; elements are expected to fall inside it.
		    qtree = new QuadTree<Element, EnvelopeD>(projection.ToView(dataSource.BoundingBox), e => e.Level < MaxTreeLevel);
			this.dataSource.DataInvalidated += dataSource_DataInvalidated;
		    index = new BiDictionary<int, Element>();
			everLoaded = new EnvelopeLL();

			isSelectable = true;
            lastSelected = new List<Element>();
		}

		public override void Close()
		{
			dataSource.Close();
			// Unsubscribing stops later invalidations from reaching a closed layer.
			dataSource.DataInvalidated -= dataSource_DataInvalidated;
			base.Close();
		}

		/// <summary>
		/// Each listed id is dropped from the tree and index, then reloaded from the source; an id
		/// whose feature no longer exists, or whose geometry converts to null, simply stays
		/// removed.
		/// </summary>
		private void dataSource_DataInvalidated(IEnumerable<int> ids)
		{
			lock (locker)
			{
				foreach (var i in ids)
				{
					Element eFound;
                    if (index.TryGetByFirst(i, out eFound))
					{
						qtree.Remove(eFound);
                        index.RemoveByFirst(i);
					}
			
					var f = dataSource.GetFeature(i);
					if (f != null)
					{
						var e = ConvertFeature(f);
						if (e != null)
						{
                            qtree.Insert(e);
                            index.Add(f.Id, e);
						}
					}
				}
			}
			// Raised after the lock is released, so listeners that query this layer do not run
			// while it is held.
			OnLayerChanged();
		}

		/// <summary>
		/// Maps each geometry kind to a projected element; multi-part kinds and collections become
		/// an ELSet of their converted parts, and null comes back for a null geometry, an unhandled
		/// type or a multi-part geometry whose parts all converted to null.
		/// </summary>
		private Element ConvertGeometry(IGeometry geometry)
		{
			if (geometry != null)
			{
				switch (geometry.Type)
				{
					case GeometryType.Point:
						return ConvertPoint(geometry as Point);
					case GeometryType.LineString:
						return ConvertLine(geometry as LineString);
					case GeometryType.Polygon:
						return ConvertPolygon(geometry as Polygon);
					case GeometryType.MultiPoint:
						var mps = new List<Element>();
						
						foreach (var p in (geometry as MultiPoint).Geometries)
						{
							var point = ConvertPoint(p as Point);
							if (point != null)
								mps.Add(point);
						}
						if (mps.Count > 0)
							return new ELSet(mps, true);
						break;
					case GeometryType.MultiLineString:
						var mls = new List<Element>();
						foreach (var l in (geometry as MultiLineString).Geometries)
						{
							var line = ConvertLine(l as LineString);
							if (line != null)
								mls.Add(line);
						}
						if (mls.Count > 0)
							return new ELSet(mls, true);
						break;
					case GeometryType.MultiPolygon:
						var mpgs = new List<Element>();
						foreach (var p in (geometry as MultiPolygon).Geometries)
						{
							var pg = ConvertPolygon(p as Polygon);
							if (pg != null)
								mpgs.Add(pg);
						}
						if (mpgs.Count > 0)
							return new ELSet(mpgs, true);
						break;
					case GeometryType.GeometryCollection:
						var gcs = new List<Element>();
						foreach (IGeometry g in (geometry as GeometryCollection).Geometries)
						{
							// Recursion lets collections nest; an inner collection becomes an
							// ELSet inside the outer ELSet.
							var gc = ConvertGeometry(g);
							if (gc != null)
								gcs.Add(gc);
						}
						if (gcs.Count > 0)
							return new ELSet(gcs, true);
						break;
					// Curved kinds are flattened into a polygon or line string first, since only
					// points, lines and polygons have element forms.
					case GeometryType.Circle:
						return ConvertPolygon((geometry as Circle).ToPolygon(36));
					case GeometryType.Arc:
						return ConvertLine((geometry as Arc).ToLineString(5));
					case GeometryType.Transition:
						return ConvertLine((geometry as Transition).ToLineString());
				}
			}

			return null;
		}

		/// <summary>
		/// Adds an annotation only to single point, line or polygon elements; multi-part results
		/// are returned unlabelled even when AnnoCreator is set.
		/// </summary>
		private Element ConvertFeature(IGeoFeature feature)
		{
			if (feature != null)
			{
				var e = ConvertGeometry(feature.Geometry);
				if (e != null && (e.Type == ElementType.Point || e.Type == ElementType.Line || e.Type == ElementType.Polygon) && AnnoCreator != null)
				{
					var txt = AnnoCreator(feature);
					// A null or blank label means no text element is added and the bare element is
					// returned.
					if (!string.IsNullOrWhiteSpace(txt))
					{
						double x = 0, y = 0;
						if (e is ELPoint)
						{
							var elp = e as ELPoint;
							x = elp.X;
							y = elp.Y;
						}
						else if (e is ELLine)
						{
							var ell = e as ELLine;
							// A two-vertex line is labelled at its midpoint; longer lines use a
							// middle vertex or the average of two adjacent ones.
							if (ell.X.Length == 2)
							{
								x = (ell.X[0] + ell.X[1]) / 2;
								y = (ell.Y[0] + ell.Y[1]) / 2;
							}
							else
							{
								// With 4 vertices the label goes halfway between vertices 2 and 3;
								// with 5 vertices it sits on vertex 2.
								if (ell.X.Length % 2 == 0)
								{
									x = (ell.X[ell.X.Length / 2] + ell.X[ell.X.Length / 2 + 1]) / 2;
									y = (ell.Y[ell.Y.Length / 2] + ell.Y[ell.Y.Length / 2 + 1]) / 2;
								}
								else
								{
									x = ell.X[ell.X.Length / 2];
									y = ell.Y[ell.Y.Length / 2];
								}
							}
						}
						else if (e is ELPolygon)
						{
							// Polygons are labelled at their first shell vertex, not at a centre.
							var elp = e as ELPolygon;
							x = elp.ShellX[0];
							y = elp.ShellY[0];
						}

						var te = new ELText(x, y, txt, AnchorFlags.CenterBottom,
							TextBackType.None, TextType.Annotation);
						// The feature is stored as this two-item set, so selection recurses into
						// it and reports the set's id for the inner element.
						return new ELSet(new []{e, te}, true);
					}
				}
				return e;
			}
			
			return null;
		}

		private ELPoint ConvertPoint(Point point)
		{
			var coord = point.Coordinate;
			// Longitude feeds X and latitude feeds Y, in the projection's view space.
			return new ELPoint(projection.ToViewX(coord.Longitude), projection.ToViewY(coord.Latitude));
		}
		
		private ELLine ConvertLine(LineString line)
		{
			var n = line.Coordinates.Count;
			var x = new double[n];
			var y = new double[n];
			int i = 0;
            foreach (var coord in line.Coordinates)
            {
                // Arrays are sized from Coordinates.Count up front and filled in enumeration
                // order.
                projection.ToView(coord.Longitude, coord.Latitude, out x[i], out y[i]);
                i++;
            }

			return new ELLine(x, y);
		}
		
		private ELPolygon ConvertPolygon(Polygon polygon)
		{
			var n = polygon.Shell.Coordinates.Count;
			var xs = new double[n];
			var ys = new double[n];
			int i = 0;
            foreach (var coord in polygon.Shell.Coordinates)
            {
                projection.ToView(coord.Longitude, coord.Latitude, out xs[i], out ys[i]);
                i++;
            }

			// Holes are kept as parallel lists of X and Y arrays, one pair per hole; a polygon
			// without holes uses the two-argument constructor.
			n = polygon.Holes.Count;
			if (n > 0)
			{
				var hs = new List<double[]>(n);
				var hts = new List<double[]>(n);

				foreach (var h in polygon.Holes)
				{
					var hx = new double[h.Coordinates.Count];
					var hy = new double[h.Coordinates.Count];
				    i = 0;
                    foreach (var coord in h.Coordinates)
                    {
                        projection.ToView(coord.Longitude, coord.Latitude, out hx[i], out hy[i]);
                        i++;
                    }
					hs.Add(hx);
					hts.Add(hy);
				}

				return new ELPolygon(xs, ys, hs, hts);
			}

			return new ELPolygon(xs, ys);
		}

		protected override void ReleaseManagedResources()
		{
			qtree.Clear();
			index.Clear();
			
			base.ReleaseManagedResources();
		}

		public override LayerType Type
		{
			get { return LayerType.Operational; }
		}

		public override EnvelopeLL BoundingBox
		{
			get
			{
				return dataSource.BoundingBox;
			}
		}

		public override float MinZoomLevel
		{
			get
			{
				return projection.MinZoomLevel;
			}
		}

		public override float MaxZoomLevel
		{
			get
			{
				return projection.MaxZoomLevel;
			}
		}

		protected internal override Task PreloadData(IProjection projection, float zoomLevel,
			Coordinate center, ViewPort extraView, CancellationToken token)
		{
			return Task.Run(() =>
			{
				// Only the part of the requested view that overlaps the data source's extent is
				// fetched; an empty overlap skips the work.
				var box = projection.ToGeo(extraView.Extent).Intersection(dataSource.BoundingBox);
				if (!box.IsEmpty)
				{
					lock (locker)
					{
						// The filter excludes ids already in the index, so repeated preloads of
						// the same area only convert features not seen before.
						var fs = dataSource.GetFeatures(box, id => !index.ContainsFirst(id));
						
						foreach (var f in fs)
						{
							// Cancellation stops between features; those already inserted stay
							// cached and are skipped by the filter on the next preload.
							if (token.IsCancellationRequested)
								return;

							var e = ConvertFeature(f);
							if (e != null)
							{
								qtree.Insert(e);
                                index.Add(f.Id, e);
							}
						}
					}
				}
			});
		}

		internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
		{
			projection.ToZoomFactor(zoomLevel);
			
			lock (locker)
			{
				// Answers from whatever has been cached so far; nothing is loaded here.
				return qtree.Query(view.Extent);
			}
		}

		/// <summary>
		/// Each tuple added to ids holds the feature id, a distance, whether the hit was a point
		/// and this layer.
		/// </summary>
		protected internal override void Select(double viewX, double viewY, EnvelopeD extent, bool multiple, ref List<Tuple<int, double, bool, BaseLayer>> ids)
	    {
	        lock (locker)
	        {
	            // Clearing earlier highlights first means only this call's hits, marked later by
	            // the caller or MultipleSelect, stay in lastSelected.
	            if (lastSelected.Count > 0)
	            {
	                foreach (var el in lastSelected)
	                {
	                    el.IsSelected = false;
	                }
	                lastSelected.Clear();
	            }

	            var els = qtree.Query(extent);
                if (multiple)
                {
                    MultipleSelect(viewX, viewY, els, ref ids);
                }
                else
                {
                    SingleSelect(viewX, viewY, els, ref ids);
                }
	        }
        }

	    /// <summary>
	    /// Every element in the extent that maps back to an id is reported with distance 0 and the
	    /// point flag false; the click position is not used.
	    /// </summary>
	    private void MultipleSelect(double viewX, double viewY, IEnumerable<Element> els, ref List<Tuple<int, double, bool, BaseLayer>> ids)
	    {
            foreach (var el in els)
            {
                int id;
                if (index.TryGetBySecond(el, out id))
                {
                    lastSelected.Add(el);
                    ids.Add(new Tuple<int, double, bool, BaseLayer>(id, 0, false, this));
                }
            }
        }

	    /// <summary>
	    /// Reports at most one hit: the nearest point if any point was found, otherwise the nearest
	    /// line, with polygons never measured.
	    /// </summary>
	    private void SingleSelect(double viewX, double viewY, IEnumerable<Element> els, ref List<Tuple<int, double, bool, BaseLayer>> ids)
	    {
            double distance = double.MaxValue;
	        int id = 0;
	        List<Tuple<double, int>> distancePoints = new List<Tuple<double, int>>();
	        List<Tuple<double, int>> distanceOthers = new List<Tuple<double, int>>();

	        SingleSelectHandler(viewX, viewY, els, distancePoints, distanceOthers);

	        // Points win over lines regardless of distance, so a far point beats a near line.
	        var distanceList = distancePoints.Count > 0 ? distancePoints : distanceOthers;

	        foreach (var item in distanceList)
	        {
	            if (item.Item1 < distance)
	            {
	                distance = item.Item1;
	                id = item.Item2;
	            }
	        }
	        // Nothing is added when the extent held no points or lines.
	        if (distanceList.Count > 0)
	        {
	            ids.Add(new Tuple<int, double, bool, BaseLayer>(id, distance, distancePoints.Count > 0, this));
	        }
        }

	    /// <summary>
	    /// Walks elements recursively, sorting point distances and line distances into separate
	    /// lists; inside an ELSet, elSetId carries the set's id so inner elements report the
	    /// feature they belong to, while 0 means the element is top-level and looks up its own id.
	    /// </summary>
	    private void SingleSelectHandler(double viewX, double viewY, IEnumerable<Element> els, List<Tuple<double, int>> distancePoints, List<Tuple<double, int>> distanceOthers, int elSetId = 0)
        {
            double distance = 0;
            int id = 0;
	        foreach (var el in els)
	        {
	            if (el is ELSet)
	            {
	                index.TryGetBySecond(el, out id);

                    SingleSelectHandler(viewX, viewY, (el as ELSet).Elements, distancePoints, distanceOthers, id);
	            }
	            else if (el is ELPoint)
	            {
	                var elp = el as ELPoint;
	                distance = CogoManager.CalcHorizontalDistanceByTwoPoints(CogoManager.CreateXYZ(elp.X, elp.Y, 0), CogoManager.CreateXYZ(viewX, viewY, 0));
	                if (elSetId == 0)
                        index.TryGetBySecond(el, out id);
	                else
	                    id = elSetId;
                    distancePoints.Add(new Tuple<double, int>(distance, id));
	            }
                else if (el is ELLine)
	            {
	                // Once any point has been measured, lines cannot win, so measuring them is
	                // skipped.
	                if (distancePoints.Count > 0) continue;

	                var ell = el as ELLine;
	                // A two-vertex line uses the perpendicular-distance helper, made non-negative;
	                // longer lines use the distance to their nearest vertex rather than to a
	                // segment.
	                if (ell.X.Length == 2)
	                {
	                    distance = CogoManager.GetShortestDistanceToLine(ell.X[0], ell.Y[0], ell.X[1], ell.Y[1],
	                        viewX, viewY);
	                    distance = Math.Abs(distance);
	                }
	                else
	                {
	                    double min = double.MaxValue;
                        for (int i = 0; i < ell.X.Length; i++)
	                    {
	                        double tempDistance = CogoManager.CalcHorizontalDistanceByTwoPoints(
	                            CogoManager.CreateXYZ(ell.X[i], ell.Y[i], 0), CogoManager.CreateXYZ(viewX, viewY, 0));
	                        if (tempDistance < min)
	                        {
	                            min = tempDistance;
	                        }
	                    }
	                    distance = min;
	                }
	                if (elSetId == 0)
	                    index.TryGetBySecond(el, out id);
	                else
	                    id = elSetId;
                    distanceOthers.Add(new Tuple<double, int>(distance, id));
	            }
	        }
        }

		/// <summary>
		/// An id with no cached element is ignored; selecting adds the element to lastSelected so
		/// the next Select clears it.
		/// </summary>
		protected internal override void SetSelected(int id, bool selected)
        {
            Element element;
            index.TryGetByFirst(id, out element);
            if (element != null)
            {
                element.IsSelected = selected;
                if (selected)
                    lastSelected.Add(element);
                else
                    lastSelected.Remove(element);
            }
        }
	}
}
