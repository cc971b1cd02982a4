/*
 * Reads a DXF drawing through IxMilia.Dxf and turns its entities into the application's
 * geometries. ReadBegin loads the file and, for input that is not WGS84, looks up a coordinate
 * system by srid; then each ReadNext call converts one top-level entity. Each entity is routed by
 * type to a converter. Inserts recurse into the matching block's entities, carrying a Delta chain
 * so ConvertCoordinate can apply each insert's scale, rotation and location. Coordinates are
 * converted to meters with X and Y swapped, then transformed to latitude, longitude and height
 * when a coordinate system is set. Polyline segments with a bulge become arcs rebuilt from chord
 * and bulge, and straight runs become line strings.
 */
using IxMilia.Dxf;
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using PlatBase = Brimeto.Ems.PlatBase;
using Brimeto.Ems.Units;

namespace App.Services.ImportExport
{
  [CodeAttribute(Developers.Kim)]
  public class DxfImporter : IImporter
  {
    #region Variables
    /// <summary>
    /// Key under which geoFactory gathers the points of the shape being built. The constructor
    /// replaces this empty initializer with a new Uuid, and polylines append a run index to it so
    /// each run is kept apart.
    /// </summary>
    protected readonly string topoKey = "";
    /// <summary>
    /// Set by ReadBegin; besides feeding the entity iterator, its Blocks are searched by name
    /// whenever an insert is expanded.
    /// </summary>
    protected DxfFile dxfFile;
    protected readonly GeometryFactory geoFactory;

    protected bool isWgs84;
    private bool isFromLlh;
    /// <summary>
    /// Stays null when the input is WGS84, so GetTransformedXYZ skips the transform and the circle
    /// and arc coordinate helpers receive null.
    /// </summary>
    protected ICrs crs;
    /// <summary>
    /// Holds int.MinValue until ReadBegin stores the caller's value.
    /// </summary>
    protected int srid = int.MinValue;
    protected string name = "";

    /// <summary>
    /// Walks only the drawing's own entities; block contents are reached only through inserts.
    /// </summary>
    protected System.Collections.Generic.IEnumerator<DxfEntity> entityIterator;
    /// <summary>
    /// Kept so Dispose can release the stream that ReadBegin opened.
    /// </summary>
    protected Stream stream;
    /// <summary>
    /// Names of the blocks currently being expanded along the insert chain, used to stop a block
    /// that inserts itself directly or through other blocks.
    /// </summary>
    private readonly HashSet<string> expandingBlocks = new HashSet<string>();
    #endregion

    public DxfImporter()
    {
      this.topoKey = Uuid.NewUuid();
      this.geoFactory = new GeometryFactory();
    }

    /// <summary>
    /// Must run before ReadNext, which needs the iterator set at the end. It returns false when the
    /// stream cannot be read, the load throws, or no file is produced, and leaves the earlier state
    /// in place in those cases.
    /// </summary>
    public bool ReadBegin(string name, Func<string, Stream> streamCreator, int srid, bool isWgs84, bool isFromLlh)
    {
      stream = streamCreator(name);
      if (!stream.CanRead)
        return false;

      try
      {
        // Any exception from parsing is turned into a false result instead of reaching the caller.
        this.dxfFile = DxfFile.Load(stream);
      }
      catch (Exception)
      {
          return false;
      }
      if (this.dxfFile == null)
      {
        return false;
      }

      this.name = name;
      this.srid = srid;

      this.isWgs84 = isWgs84;
      this.isFromLlh = isFromLlh;
      // Only non-WGS84 input gets a coordinate system, looked up by srid through the platform's
      // ICrsManager.
      if (!this.isWgs84)
      {
        var factory = PlatBase.GetManager<ICrsManager>();
        this.crs = factory.GetCrsById(srid);
      }

      this.entityIterator = this.dxfFile.Entities.GetEnumerator();

      return true;
    }

    /// <summary>
    /// Converts one top-level entity per call. At the end of the entities it returns true with
    /// finished set and both lists empty. Entity types with no converter also return true with an
    /// empty geometry list.
    /// </summary>
    public bool ReadNext(DistanceType distanceType, AngleType angleType, out List<IGeometry> geometries, out Dictionary<string,string> attributes, out bool finished)
    {
      geometries = new List<IGeometry>();
      finished = false;
      attributes = new Dictionary<string, string>();

      if (entityIterator.MoveNext())
      {
        var entity = entityIterator.Current;
        // A null entity returns false without setting finished, so the caller decides whether to
        // keep reading.
        if(entity == null)  return false;

        return GetGeometryFromEntity(entity, distanceType, ref geometries, ref attributes);
      }
      else
      {
        finished = true;
        return true;
      }
    }

    /// <summary>
    /// Returns true whatever success says.
    /// </summary>
    public bool ReadEnd(bool success)
    {
      return true;
    }

    /// <summary>
    /// Releases the geometry factory and the stream opened by ReadBegin.
    /// </summary>
    public void Dispose()
    {
      this.geoFactory.Dispose();
      this.stream.Dispose();
    }

    /// <summary>
    /// Pairs an insert with its block definition so nested entities can be placed with the insert's
    /// scale, rotation and location. Outer is the delta of the insert whose block holds this insert,
    /// null for an insert of the drawing itself.
    /// </summary>
    protected class Delta
    {
      public DxfInsert DxfInsert { get; private set; }
      public DxfBlock DxfBlock { get; private set; }
      public Delta Outer { get; private set; }

      // X scale and rotation of this insert combined with those of the inserts around it.
      public double XScaleFactor => Outer == null ? DxfInsert.XScaleFactor : DxfInsert.XScaleFactor * Outer.XScaleFactor;
      public double Rotation => Outer == null ? DxfInsert.Rotation : DxfInsert.Rotation + Outer.Rotation;

      public Delta(DxfInsert dxfInsert, DxfBlock dxfBlock, Delta outer = null)
      {
        this.DxfInsert = dxfInsert;
        this.DxfBlock = dxfBlock;
        this.Outer = outer;
      }
    }

    /// <summary>
    /// Applies the insert chain, converts from distanceType to meters and swaps axes: X receives
    /// the DXF y and Y the DXF x, the order passed to crs.Transform as OrientatedNEE. Every path
    /// shown returns true.
    /// </summary>
    protected bool GetTransformedXYZ(double x, double y, double z, DistanceType distanceType,
      out double X, out double Y, out double Z, out double latitude, out double longitude, out double height, Delta delta = null)
    {
      ConvertCoordinate(ref x, ref y, ref z, delta);

        X = UnitMethods.ConvertToMeterDouble(distanceType, y);
        Y = UnitMethods.ConvertToMeterDouble(distanceType, x);
        // A converted z that Defaults treats as a default value is stored as 0.
        Z = Defaults.IsDefaultValue(UnitMethods.ConvertToMeterDouble(distanceType, z)) == true ? 0 : UnitMethods.ConvertToMeterDouble(distanceType, z);
        latitude = 0;
        longitude = 0;
        height = 0;
        // WGS84 input looks up no coordinate system, so its WGS84 values stay 0.
        if (crs != null)
          crs.Transform(CoordinateTypes.OrientatedNEE, X, Y, Z, CoordinateTypes.ReferenceGlobalLLH, out latitude, out longitude, out height);

        return true;
    }

    /// <summary>
    /// Order is scale and rotation about the block base point, then translation so the base point
    /// lands on the insert location, then the same for each insert around it, innermost first.
    /// Reordering changes where rotated, scaled points end up.
    /// </summary>
    private void ConvertCoordinate(ref double x, ref double y, ref double z, Delta delta = null)
    {
      if (delta != null)
      {
        // A scale factor within Double.Epsilon of zero leaves that axis unscaled instead of
        // collapsing it.
        if (Math.Abs(delta.DxfInsert.XScaleFactor) > Double.Epsilon)
        {
          x = delta.DxfBlock.BasePoint.X + (x - delta.DxfBlock.BasePoint.X) * delta.DxfInsert.XScaleFactor;
        }

        if (Math.Abs(delta.DxfInsert.YScaleFactor) > Double.Epsilon)
        {
          y = delta.DxfBlock.BasePoint.Y + (y - delta.DxfBlock.BasePoint.Y) * delta.DxfInsert.YScaleFactor;
        }

        if (Math.Abs(delta.DxfInsert.ZScaleFactor) > Double.Epsilon)
        {
          z = delta.DxfBlock.BasePoint.Z + (z - delta.DxfBlock.BasePoint.Z) * delta.DxfInsert.ZScaleFactor;
        }

        // Rotation is in degrees, about the block base point. Example: base point (0,0), scale 2,
        // rotation 90 and location (10,5) take (1,0) to (2,0), then to (0,2), then to (10,7).
        if (Math.Abs(delta.DxfInsert.Rotation) > Double.Epsilon)
        {
          double angle = UnitMethods.DegreeToRadian(delta.DxfInsert.Rotation);
          double dx = x - delta.DxfBlock.BasePoint.X;
          double dy = y - delta.DxfBlock.BasePoint.Y;
          x = delta.DxfBlock.BasePoint.X + dx * Math.Cos(angle) - dy * Math.Sin(angle);
          y = delta.DxfBlock.BasePoint.Y + dx * Math.Sin(angle) + dy * Math.Cos(angle);
        }

        // Moves the base point onto the insert location; then the enclosing insert applies its own
        // transform to the result.
        x = x + delta.DxfInsert.Location.X - delta.DxfBlock.BasePoint.X;
        y = y + delta.DxfInsert.Location.Y - delta.DxfBlock.BasePoint.Y;
        z = z + delta.DxfInsert.Location.Z - delta.DxfBlock.BasePoint.Z; 
        ConvertCoordinate(ref x, ref y, ref z, delta.Outer);
      }
    }

    /// <summary>
    /// Adds the converter's output to geometries. Entity types not listed add nothing, and the
    /// method still returns true because the list is never null here.
    /// </summary>
    private bool GetGeometryFromEntity(DxfEntity entity, DistanceType distanceType,
      ref List<IGeometry> geometries, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      switch (entity.EntityType)
      {
        case DxfEntityType.ModelPoint:
          geometries.AddRange(GetGeoFromDXFPoint(entity as DxfModelPoint, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.Insert:
          // The attribute dictionary is passed as an object, so tags found on inserts still land
          // in the caller's dictionary.
          geometries.AddRange(GetGeoFromDXFInsert(entity as DxfInsert, distanceType, attributes, delta));
          break;
        case DxfEntityType.Line:
          geometries.AddRange(GetGeoFromDXFLine(entity as DxfLine, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.Polyline:
          geometries.AddRange(GetGeoFromDXFPolyLine(entity as DxfPolyline, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.LwPolyline:
          geometries.AddRange(GetGeoFromDXFLwPolyLine(entity as DxfLwPolyline, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.Circle:
          geometries.AddRange(GetGeoFromDXFCircle(entity as DxfCircle, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.Arc:
          geometries.AddRange(GetGeoFromDXFArc(entity as DxfArc, distanceType, ref attributes, delta));
          break;
        case DxfEntityType.ArcAlignedText:
          geometries.AddRange(GetGeoFromDXFArcAlignedText(entity as DxfArcAlignedText, distanceType, ref attributes, delta));
          break;
      }

      return geometries != null;
    }

    /// <summary>
    /// Builds one point from a single vertex set under topoKey and read back as a Point.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFPoint(DxfModelPoint point, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;
      
      if (!GetTransformedXYZ(point.Location.X, point.Location.Y, point.Location.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      geoFactory.SetGeometry(topoKey, X, Y, Z, CoordinateType.Local, latitude, longitude, height);
      var newGeo = geoFactory.GetGeometry<Point>(topoKey);
      geos.Add(newGeo);

      return geos;
    }

    /// <summary>
    /// Expands an insert into the geometries of its block's entities. If the insert's block is
    /// already being expanded, an empty list is returned.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFInsert(DxfInsert insert, DistanceType distanceType, Dictionary<string, string> attributes, Delta outerDelta = null)
    {
      if (insert.HasAttributes)
        insert.Attributes.ForEach(a =>
        {
          // When several inserts carry the same tag, the first value stays and later ones are
          // dropped.
          if (!attributes.ContainsKey(a.AttributeTag))
            attributes.Add(a.AttributeTag, a.Value);
        });

      var geos = new List<IGeometry>();

      // Add fails when this block name is already on the current expansion chain, so
      // self-referencing blocks stop here instead of recursing without end.
      if (!expandingBlocks.Add(insert.Name))
        return geos;

      try
      {
        // Every block whose name matches is expanded with the same insert transform, followed by
        // the transforms of the inserts around it.
        foreach (var itr in this.dxfFile.Blocks)
        {
          if (itr.Name == insert.Name)
          {
            // The new Delta links to the enclosing insert's Delta, so nested points pass through
            // every insert from the inside out.
            var delta = new Delta(insert, itr, outerDelta);
            for (int i = 0; i < itr.Entities.Count; i++)
            {
              GetGeometryFromEntity(itr.Entities[i], distanceType, ref geos, ref attributes, delta);
            }
          }
        }
      }
      finally
      {
        // Removed in finally so later, non-nested inserts of the same block still expand, even
        // after an exception.
        expandingBlocks.Remove(insert.Name);
      }
      
      return geos;
    }

    /// <summary>
    /// The first endpoint goes in without the trailing argument and the second with false; both are
    /// read back under topoKey as one LineString.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFLine(DxfLine line, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>() ;

      double X, Y, Z, latitude, longitude, height;
      if (!GetTransformedXYZ(line.P1.X, line.P1.Y, line.P1.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      geoFactory.SetGeometry(topoKey, X, Y, Z, CoordinateType.Local, latitude, longitude, height);

      if (!GetTransformedXYZ(line.P2.X, line.P2.Y, line.P2.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      geoFactory.SetGeometry(topoKey, X, Y, Z, CoordinateType.Local, latitude, longitude, height, false);
      var newGeo = geoFactory.GetGeometry<LineString>(topoKey);
      geos.Add(newGeo);

      return geos;
    }

    /// <summary>
    /// Splits the polyline into arcs and straight runs. Example, open polyline A,B,C,D with a bulge
    /// only on B: AB starts run 0, BC becomes an arc and ends that run, CD starts run 1, and D adds
    /// nothing. All arcs are output first, then the runs, so output order differs from vertex
    /// order.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFPolyLine(DxfPolyline line, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;

      var arcs = new List<Tuple<DxfVertex, DxfVertex>>();
      var linearsList = new List<List<Tuple<DxfVertex, DxfVertex>>>();
      List<Tuple<DxfVertex, DxfVertex>> linears = null;
      for (int i = 0; i < line.Vertices.Count; i++)
      {
        // The last vertex pairs with the first only when the polyline is closed; on an open one it
        // starts no segment.
        if (line.IsClosed || i + 1 < line.Vertices.Count)
        {
          if (Math.Abs(line.Vertices[i].Bulge) > Double.Epsilon)
          {
            if (line.IsClosed && i + 1 == line.Vertices.Count)
            {
              arcs.Add(new Tuple<DxfVertex, DxfVertex>(line.Vertices[i], line.Vertices[0]));
            }
            else if (i + 1 < line.Vertices.Count)
            {
              arcs.Add(new Tuple<DxfVertex, DxfVertex>(line.Vertices[i], line.Vertices[i + 1]));
            }
            // Clearing the current run makes the next straight segment open a new run, so no line
            // string jumps across an arc.
            linears = null;
          }
          else
          {
            if (linears == null)
            {
              linears = new List<Tuple<DxfVertex, DxfVertex>>();
              linearsList.Add(linears);
            }
            if (line.IsClosed && i + 1 == line.Vertices.Count)
            {
              linears.Add(new Tuple<DxfVertex, DxfVertex>(line.Vertices[i], line.Vertices[0]));
            }
            else if (i + 1 < line.Vertices.Count)
            {
              linears.Add(new Tuple<DxfVertex, DxfVertex>(line.Vertices[i], line.Vertices[i + 1]));
            }
          }
        }
      }

      foreach (Tuple<DxfVertex, DxfVertex> arcVertex in arcs)
      {
        // The arc is rebuilt in untransformed coordinates; GetGeoFromDXFArc then applies the
        // insert chain to its center and angles.
        var arc = CreateDxfArcFrom2PBulge(arcVertex.Item1.Location.X, arcVertex.Item1.Location.Y, arcVertex.Item2.Location.X, arcVertex.Item2.Location.Y, arcVertex.Item1.Bulge);
        var arcGeos = GetGeoFromDXFArc(arc, distanceType, ref attributes, delta);
        geos.AddRange(arcGeos);
      }
      for (int j = 0; j < linearsList.Count; j++)
      {
        for (int i = 0; i < linearsList[j].Count; i++)
        {
          // A run's first segment gives both endpoints; later segments give only their end point,
          // because each starts where the previous one ended.
          if (i == 0)
          {
            // Polyline vertex z is replaced with 0.
            if (!GetTransformedXYZ(linearsList[j][i].Item1.Location.X, linearsList[j][i].Item1.Location.Y, 0, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
            {
              return null;
            }
            // Appending j keeps each run under its own key; keys restart at topoKey + 0 for the
            // next polyline.
            geoFactory.SetGeometry(topoKey + j, X, Y, Z, CoordinateType.Local, latitude, longitude, height);
          }
          if (!GetTransformedXYZ(linearsList[j][i].Item2.Location.X, linearsList[j][i].Item2.Location.Y, 0, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
          {
            return null;
          }
          geoFactory.SetGeometry(topoKey + j, X, Y, Z, CoordinateType.Local, latitude, longitude, height, false);
        }
        var newGeo = geoFactory.GetGeometry<LineString>(topoKey + j);
        geos.Add(newGeo);
      }

      return geos;
    }

    /// <summary>
    /// Same splitting as GetGeoFromDXFPolyLine, for lightweight vertices whose X, Y and Bulge sit
    /// on the vertex itself. Their z is passed as 0 as well.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFLwPolyLine(DxfLwPolyline line, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;

      var arcs = new List<Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>>();
      var linearsList = new List<List<Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>>>();
      List<Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>> linears = null;
      for (int i = 0; i < line.Vertices.Count; i++)
      {
        if (line.IsClosed || i + 1 < line.Vertices.Count)
        {
          if (Math.Abs(line.Vertices[i].Bulge) > Double.Epsilon)
          {
            if (line.IsClosed && i + 1 == line.Vertices.Count)
            {
              arcs.Add(new Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>(line.Vertices[i], line.Vertices[0]));
            }
            else if (i + 1 < line.Vertices.Count)
            {
              arcs.Add(new Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>(line.Vertices[i], line.Vertices[i + 1]));
            }
            linears = null;
          }
          else
          {
            if (linears == null)
            {
              linears = new List<Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>>();
              linearsList.Add(linears);
            }
            if (line.IsClosed && i + 1 == line.Vertices.Count)
            {
              linears.Add(new Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>(line.Vertices[i], line.Vertices[0]));
            }
            else if (i + 1 < line.Vertices.Count)
            {
              linears.Add(new Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex>(line.Vertices[i], line.Vertices[i + 1]));
            }
          }
        }
      }

      foreach (Tuple<DxfLwPolylineVertex, DxfLwPolylineVertex> arcVertex in arcs)
      {
        var arc = CreateDxfArcFrom2PBulge(arcVertex.Item1.X, arcVertex.Item1.Y, arcVertex.Item2.X, arcVertex.Item2.Y, arcVertex.Item1.Bulge);
        var arcGeos = GetGeoFromDXFArc(arc, distanceType, ref attributes, delta);
        geos.AddRange(arcGeos);
      }
      for (int j = 0; j < linearsList.Count; j++)
      {
        for (int i = 0; i < linearsList[j].Count; i++)
        {
          if (i == 0)
          {
            if (!GetTransformedXYZ(linearsList[j][i].Item1.X, linearsList[j][i].Item1.Y, 0, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
            {
              return null;
            }
            geoFactory.SetGeometry(topoKey + j, X, Y, Z, CoordinateType.Local, latitude, longitude, height);
          }
          if (!GetTransformedXYZ(linearsList[j][i].Item2.X, linearsList[j][i].Item2.Y, 0, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
          {
            return null;
          }
          geoFactory.SetGeometry(topoKey + j, X, Y, Z, CoordinateType.Local, latitude, longitude, height, false);
        }
        var newGeo = geoFactory.GetGeometry<LineString>(topoKey + j);
        geos.Add(newGeo);
      }

      return geos;
    }

    /// <summary>
    /// The center is transformed like a point. The radius is converted separately, so the circle's
    /// own point list comes from the helper using the metric center and radius.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFCircle(DxfCircle circle, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;
      if (!GetTransformedXYZ(circle.Center.X, circle.Center.Y, circle.Center.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      // Inside a block only the X scale factors of the insert and those around it are applied to
      // the radius.
      double radiusMet = UnitMethods.ConvertToMeterDouble(distanceType, delta == null ? circle.Radius : circle.Radius * delta.XScaleFactor);

      // Receives a null coordinate system when the input is WGS84.
      var coordinates = App.Services.Utils.ServiceMethod.GetCircleCoordinates(X, Y, Z, radiusMet, this.crs);
      var newCircle = new Circle(X, Y, Z, radiusMet, CoordinateType.Local, coordinates, latitude, longitude, height);
      geos.Add(newCircle);

      return geos;
    }

    /// <summary>
    /// Angles stay in degrees as DXF stores them; only the center goes through the insert chain and
    /// unit conversion.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFArc(DxfArc arc, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;
      if (!GetTransformedXYZ(arc.Center.X, arc.Center.Y, arc.Center.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      // Rotation summed over all enclosing inserts turns the arc. Example: an arc from 0 to 90
      // inside an insert rotated 30 becomes 30 to 120.
      double startAngle = delta == null ? arc.StartAngle : arc.StartAngle + delta.Rotation;
      double endAngle = delta == null ? arc.EndAngle : arc.EndAngle + delta.Rotation;
      // Only the combined X scale factors are applied to the radius; Y scaling is not.
      double radiusMet = UnitMethods.ConvertToMeterDouble(distanceType, delta == null ? arc.Radius : arc.Radius * delta.XScaleFactor);

      var coordinates = App.Services.Utils.ServiceMethod.GetArcCoordinates(X, Y, Z, radiusMet, startAngle, endAngle, this.crs);
      var newArc = new Arc(X, Y, Z, CoordinateType.Local, radiusMet, startAngle, endAngle, coordinates, latitude, longitude, height);
      geos.Add(newArc);

      return geos;
    }

    /// <summary>
    /// Produces an Arc from the text's carrier arc, meaning its center, radius and angles. No text
    /// geometry is built.
    /// </summary>
    protected virtual List<IGeometry> GetGeoFromDXFArcAlignedText(DxfArcAlignedText arc, DistanceType distanceType, ref Dictionary<string, string> attributes, Delta delta = null)
    {
      var geos = new List<IGeometry>();

      double X, Y, Z, latitude, longitude, height;
      if (!GetTransformedXYZ(arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z, distanceType, out X, out Y, out Z, out latitude, out longitude, out height, delta))
      {
        return null;
      }

      double startAngle = delta == null ? arc.StartAngle : arc.StartAngle + delta.Rotation;
      double endAngle = delta == null ? arc.EndAngle : arc.EndAngle + delta.Rotation;
      // Inside a block only the X scale factors of the insert and those around it are applied to
      // the radius.
      double radiusMet = UnitMethods.ConvertToMeterDouble(distanceType, delta == null ? arc.ArcRadius : arc.ArcRadius * delta.XScaleFactor);

      var coordinates = App.Services.Utils.ServiceMethod.GetArcCoordinates(X, Y, Z, radiusMet, startAngle, endAngle, this.crs);
      var newArc = new Arc(X, Y, Z, CoordinateType.Local, radiusMet, startAngle, endAngle, coordinates, latitude, longitude, height);
      geos.Add(newArc);

      return geos;
    }

    /// <summary>
    /// DXF bulge is the tangent of a quarter of the included angle, positive for counterclockwise.
    /// Example: start (0,0), end (2,0), bulge 1 gives alpha π, half-chord 1, radius 1, center
    /// (1,0), start 180° and end 0°.
    /// </summary>
    private DxfArc CreateDxfArcFrom2PBulge(double XStart, double YStart, double XEnd, double YEnd, double bulge)
    {
      double alpha = Math.Atan(bulge) * 4;
      DxfLwPolylineVertex dxfCenterPoint = new DxfLwPolylineVertex() { X = (XStart + XEnd) / 2, Y = (YStart + YEnd) / 2 };

      // c is half the chord length here, unlike CreateDxfArcFrom2PBulgeEx, where c is the full
      // chord.
      double c = Math.Sqrt(Math.Pow(XStart - XEnd, 2) + Math.Pow(YStart - YEnd, 2)) / 2;
      double r = Math.Abs(c / Math.Sin(alpha / 2));
      // Distance from the chord midpoint to the center. Abs keeps a slightly negative difference
      // from rounding, at a half circle where r equals c, from giving NaN.
      double dis2ArcCenter = Math.Sqrt(Math.Abs(Math.Pow(r, 2) - Math.Pow(c, 2)));

      double θ = GetAngle(YEnd - YStart, XEnd - XStart);//計算此段線的角度
      if (bulge > 0)
        θ = θ + (Math.PI / 2);  //θ>0圓心在左邊，以第一點轉向第二點為基準
      else
        θ = θ - (Math.PI / 2);

      // For an included angle above π (|bulge| greater than 1), the center lies on the opposite
      // side of the chord, so the offset is negated.
      if (Math.Abs(alpha) > Math.PI)
        dis2ArcCenter = dis2ArcCenter * -1;
      double dx = dis2ArcCenter * Math.Cos(θ);
      double dy = dis2ArcCenter * Math.Sin(θ);

      dx = dx + dxfCenterPoint.X;
      dy = dy + dxfCenterPoint.Y;
      double tempStartAngle = GetAngle(YStart - dy, XStart - dx);
      double tempEndAngel = GetAngle(YEnd - dy, XEnd - dx);

      // DXF arcs run counterclockwise from start to end, so a clockwise (negative) bulge swaps the
      // two angles.
      if (bulge > 0)
        return new DxfArc(new DxfPoint(dx, dy, 0), r, UnitMethods.RadianToDegree(tempStartAngle), UnitMethods.RadianToDegree(tempEndAngel));
      else
        return new DxfArc(new DxfPoint(dx, dy, 0), r, UnitMethods.RadianToDegree(tempEndAngel), UnitMethods.RadianToDegree(tempStartAngle));
    }

    /// <summary>
    /// 取兩座標的夾角
    /// </summary>
    /// <param name="y"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    private double GetAngle(double y, double x)
    {
      return CorrectAngle(Math.Atan2(y, x));
    }

    /// <summary>
    /// C#'s % keeps the sign of a − π, so larger inputs fold down by whole turns. Example: 7π/2
    /// gives π + (5π/2 % 2π) = 3π/2.
    /// </summary>
    private double CorrectAngle(double a)
    {
      return Math.PI + ((a - Math.PI) % (2 * Math.PI));
    }

    /// <summary>
    /// Finds the center by another route: it moves from the chord midpoint along the chord's unit
    /// normal by √(r² − (c/2)²). Example: start (0,0), end (2,0), bulge 1 give c 2, r 1 and center
    /// (1,0).
    /// </summary>
    private DxfArc CreateDxfArcFrom2PBulgeEx(double XStart, double YStart, double XEnd, double YEnd, double bulge)
    {
      double alpha = Math.Atan(bulge) * 4;
      DxfLwPolylineVertex dxfCenterPoint = new DxfLwPolylineVertex() { X = (XStart + XEnd) / 2, Y = (YStart + YEnd) / 2 };

      double c = Math.Sqrt(Math.Pow(XStart - XEnd, 2) + Math.Pow(YStart - YEnd, 2));
      double r = Math.Abs(c / 2 / Math.Sin(alpha / 2));
      double Xcenter;
      double Ycenter;

      if (bulge > 0)
      {
        // (YStart − YEnd, XEnd − XStart) / c is the chord direction turned 90° counterclockwise,
        // so a positive bulge puts the center to the left of the chord.
        Xcenter = dxfCenterPoint.X + (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(c / 2, 2)) * (YStart - YEnd) / c);
        Ycenter = dxfCenterPoint.Y + (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(c / 2, 2)) * (XEnd - XStart) / c);
      }
      else
      {
        // A negative bulge takes the opposite normal, putting the center to the right.
        Xcenter = dxfCenterPoint.X - (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(c / 2, 2)) * (YStart - YEnd) / c);
        Ycenter = dxfCenterPoint.Y - (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(c / 2, 2)) * (XEnd - XStart) / c);
      }

      dxfCenterPoint.X = Xcenter;   //修正原始BULGE值對應到弧的圓心
      dxfCenterPoint.Y = Ycenter;

      //取得起、迄點的角度，作為繪製圖弧的起始角度依據
      double StartAngle = GetAngle(YStart - Ycenter, XStart - Xcenter);
      double EndAngel = GetAngle(YEnd - Ycenter, XEnd - Xcenter);

      if (bulge > 0)
        return new DxfArc(new DxfPoint(dxfCenterPoint.X, dxfCenterPoint.Y, 0), r, UnitMethods.RadianToDegree(StartAngle), UnitMethods.RadianToDegree(EndAngel));
      else
        return new DxfArc(new DxfPoint(dxfCenterPoint.X, dxfCenterPoint.Y, 0), r, UnitMethods.RadianToDegree(EndAngel), UnitMethods.RadianToDegree(StartAngle));

    }
  }
}
