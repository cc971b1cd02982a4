/*
 * Writes a sequence of geometries, each with string attributes, to a shapefile through a shapefile
 * manager taken from the platform's dependency lookup. Calls go WriteBegin, then WriteNext once
 * per feature, then WriteEnd or Dispose. The first WriteNext fixes the Z shape type and the
 * attribute columns from that first feature, and a later feature of another shape type is refused
 * by returning false. Every coordinate passes through GetTransformedXYZFromCoordinate, which swaps
 * X and Y and, for a non-default srid, converts them with the CRS looked up in WriteBegin.
 * Multi-part geometries are flattened into one point array plus a list of part start offsets.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using System.Globalization;
using GeometryType = Brimeto.Ems.Geometries.GeometryType;

namespace Brimeto.Ems.Lsl.ImporterExporter {
    [Cross.Code(Developers.Joshua)]
    public class ShapeFileExporter : IExporter, IDisposable {
        public ShapeFileExporter() {
            // The manager is fetched once and kept for the exporter's lifetime; it supplies the
            // shapefile, the field types, the shape builders and the attribute value builder.
            _shapefile_mgr = PlatBase.GetDenpendency<IShapeFileMgr>();
        }
        public bool WriteBegin(string name, Func<string, Stream> streamCreator, int srid, ICrs crsDefault = null) {
            // ignore streamCreator and crsDefault
            _shp = _shapefile_mgr.CreateShapeFile();
            // If the manager gives no shapefile, begin fails before name, srid or CRS are stored.
            if (_shp == null) {
                return false;
            }
            _name = name;
            _srid = srid;
            // A default srid means coordinates are written without CRS conversion; any other srid
            // loads the CRS here, and it is then used for every coordinate.
            _blh_or_neh = Defaults.IsDefaultId(srid);
            if (!_blh_or_neh) {
                var crs_mgr = PlatBase.GetDenpendency<ICrsManager>();
                // Clear does not reset crs, so it stays across WriteEnd and is disposed only in
                // Dispose.
                crs = crs_mgr.GetCrsById(srid);
            }
            return true;
        }

        public bool WriteNext(IGeometry geometry, Dictionary<string, string> attributes, DistanceType distanceType, bool isNoCoordinate = false) {
            // The file is created on the first feature because its shape type and columns come
            // from that feature. Later features are expected to carry the same keys as the first,
            // since AttachDBDataToShape adds values in each dictionary's own enumeration order.
            if (_index == 0) {
                _shape_type = GetShapeType(geometry);
                _db_field_types = CreateDBFieldTypeBuilderFromGeoFeature(attributes);
                if (!_shp.Create(_name, _shape_type, _db_field_types)) {
                    throw new IOException(string.Format(CultureInfo.InvariantCulture, "Create Shape file {0} failed", _name));
                }
            }
            if (_index > 0) {
                // A mismatch returns false without writing and without advancing _index. For
                // example, a Polygon first fixes PolygonZ, so a later LineString is refused, while
                // a MultiPolygon is accepted because it also maps to PolygonZ.
                if (GetShapeType(geometry) != _shape_type) {
                    return false;
                }
            }
            IShape shape = null;
            // GeometryCollection and other unmapped types have already thrown in GetShapeType.
            // Here shape is null only when a creator rejects the geometry, such as a null
            // coordinate or a member of the wrong type.
            switch (geometry.Type) {
                case GeometryType.Point:
                    shape = CreateShapePoint(geometry, _db_field_types);
                    break;
                case GeometryType.MultiPoint:
                    shape = CreateShapeMultiPoint(geometry, _db_field_types);
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    shape = CreateShapePolygon(geometry, _db_field_types);
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    shape = CreateShapePolyLine(geometry, _db_field_types);
                    break;
            }
            if (shape == null) {
                throw new Exception("CreateShape failed");
            } else {
                AttachDBDataToShape(attributes, shape);
                if (_shp.WriteObject(shape) < 0) {
                    throw new InvalidOperationException("WriteShapeObject failed!");
                }
            }
            // _index counts written features and advances only after a successful write.
            _index++;
            return true;
        }

        public bool WriteEnd(bool success) {
            // The success flag is ignored; the file is closed and released either way.
            this.Clear();
            return true;
        }

        public void Dispose() {
            this.Clear();
            if (crs != null) {
                crs.Dispose();
            }
        }

        /// <summary>
        /// Resets per-file state so the exporter can begin again. The file is closed before it is
        /// disposed, and _shp is set to null so a second call leaves it alone.
        /// </summary>
        private void Clear() {
            _srid = 0;
            _blh_or_neh = true;
            _name = "";
            _index = 0;
            if (_shp != null) {
                _shp.Close();
                _shp.Dispose();
                _shp = null;
            }
            _db_field_types = null;
        }

        /// <summary>
        /// Every output type is a Z variant. Polygon and MultiPolygon share one type, as do
        /// LineString and MultiLineString.
        /// </summary>
        private static ShapeType GetShapeType(IGeometry g) {
            switch (g.Type) {
                case GeometryType.Point:
                    return ShapeType.PointZ;
                case GeometryType.MultiPoint:
                    return ShapeType.MultiPointZ;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    return ShapeType.PolygonZ;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    return ShapeType.PolyLineZ;
                case GeometryType.GeometryCollection:
                default:
                    throw new ArgumentException(g.Type.ToString() + " did not supported");
            }
        }

        /// <summary>
        /// Each attribute key becomes a string column of width 64, whatever its value.
        /// </summary>
        private IDBFieldTypes CreateDBFieldTypeBuilderFromGeoFeature(Dictionary<string, string> attributes) {
            var db = _shapefile_mgr.CreateDBFieldTypes();
            foreach (var d in attributes) {
                db.AddString(d.Key, 64);
            }
            return db;
        }

        /// <summary>
        /// Coordinate X and Y are swapped on the way out: the shapefile X takes c.Y and Y takes
        /// c.X. Without a conversion, Z is the coordinate's own Z, or NaN for a 2D coordinate.
        /// </summary>
        private void GetTransformedXYZFromCoordinate(Coordinate c, out double x, out double y, out double z) {
            CoordinateZ cz = c as CoordinateZ;
            x = c.Y;
            y = c.X;
            z = cz == null ? double.NaN : cz.Z;
            // Transform is passed the coordinate's own X then Y, because y holds c.X and x holds
            // c.Y. Its first output goes back into y and its second into x. For example, c = (X=a,
            // Y=b) gives x=b, y=a, then Transform(a, b, 0) writes its results to (y, x, z).
            if (!_blh_or_neh) {
                crs.Transform(CoordinateTypes.ReferenceGlobalLLH, y, x, cz == null ? 0 : cz.Z, CoordinateTypes.OrientatedNEE, out y, out x, out z);
                // A 2D coordinate is converted with height 0, and its Z is then reset to NaN so
                // the file does not report a height it never had.
                if (cz == null) {
                    z = double.NaN;
                }
            }
        }

        /// <summary>
        /// A geometry that is not a Point gives null, which WriteNext turns into an exception.
        /// </summary>
        private IShape CreateShapePoint(IGeometry g, IDBFieldTypes db_field_types) {
            var p = g as Geometries.Point;
            if (p == null) {
                return null;
            }
            double x, y, z;
            GetTransformedXYZFromCoordinate(p.Coordinate, out x, out y, out z);
            var s = _shapefile_mgr.ShapeBuilder.CreateShapePointZ(db_field_types);
            s.X = x;
            s.Y = y;
            s.Z = z;
            return s;
        }

        private IShape CreateShapeMultiPoint(IGeometry g, IDBFieldTypes db_field_types) {
            var mp = g as Geometries.MultiPoint;

            if (mp == null) {
                return null;
            }
            // Coordinates are gathered first so the total is known before SetNumPoints sizes the
            // shape's arrays.
            var xyzs = new List<XYZ>();
            foreach (var it in mp.Geometries) {
                var p = it as Geometries.Point;
                if (p == null) {
                    // Any member that is not a Point aborts the whole multipoint with null.
                    return null;
                }
                double x, y, z;
                GetTransformedXYZFromCoordinate(p.Coordinate, out x, out y, out z);
                xyzs.Add(new XYZ(x, y, z));
            }
            var s = _shapefile_mgr.ShapeBuilder.CreateShapeMultiPointZ(db_field_types);
            s.SetNumPoints(xyzs.Count);
            for (int i = 0; i < xyzs.Count; i++) {
                s.X[i] = xyzs[i].X;
                s.Y[i] = xyzs[i].Y;
                s.Z[i] = xyzs[i].Z;
            }
            return s;
        }

        private IShape CreateShapePolygon(IGeometry g, IDBFieldTypes db_field_types) {
            var p = g as Geometries.Polygon;
            if (p != null) {
                var xyzs = new List<XYZ>();
                // Only the shell's coordinates are read; no other ring of the polygon is written.
                foreach (var it in p.Shell.Coordinates) {
                    if (it == null) {
                        return null;
                    }
                    double x, y, z;
                    GetTransformedXYZFromCoordinate(it, out x, out y, out z);
                    xyzs.Add(new XYZ(x, y, z));
                }
                var s = _shapefile_mgr.ShapeBuilder.CreateShapePolygonZ(db_field_types);
                s.SetNumPoints(xyzs.Count);
                for (int i = 0; i < xyzs.Count; i++) {
                    s.X[i] = xyzs[i].X;
                    s.Y[i] = xyzs[i].Y;
                    s.Z[i] = xyzs[i].Z;
                }
                return s;
            }
            var mp = g as Geometries.MultiPolygon;
            if (mp != null) {
                var xyzs = new List<XYZ>();
                // part holds each shell's point count, from which the part start offsets are
                // derived below.
                var part = new List<int>();
                int part_cnt = 0;
                foreach (var it in mp.Geometries) {
                    var p1 = it as Geometries.Polygon;
                    if (p1 == null) {
                        return null;
                    }
                    int cnt = 0;
                    foreach (var it1 in p1.Shell.Coordinates) {
                        if (it1 == null) {
                            return null;
                        }
                        double x, y, z;
                        GetTransformedXYZFromCoordinate(it1, out x, out y, out z);
                        xyzs.Add(new XYZ(x, y, z));
                        cnt++;
                    }
                    part_cnt++;
                    part.Add(cnt);
                }
                var s = _shapefile_mgr.ShapeBuilder.CreateShapePolygonZ(db_field_types);
                s.SetNumPoints(xyzs.Count);
                for (int i = 0; i < xyzs.Count; i++) {
                    s.X[i] = xyzs[i].X;
                    s.Y[i] = xyzs[i].Y;
                    s.Z[i] = xyzs[i].Z;
                }
                s.SetNumParts(part_cnt);
                // The first part starts at 0, and each later part starts at the previous start
                // plus the previous part's count. For example, shells of 5, 4 and 6 points give 15
                // points and starts 0, 5 and 9.
                s.SetPart(0, 0);
                for (int i = 1; i < part_cnt; i++) {
                    s.SetPart(i, s.GetPart(i - 1) + part[i - 1]);
                }
                return s;
            }
            return null;
        }

        private IShape CreateShapePolyLine(IGeometry g, IDBFieldTypes db_field_types) {
            var p = g as Geometries.LineString;
            if (p != null) {
                var xyzs = new List<XYZ>();
                foreach (var it in p.Coordinates) {
                    if (it == null) {
                        return null;
                    }
                    double x, y, z;
                    GetTransformedXYZFromCoordinate(it, out x, out y, out z);
                    xyzs.Add(new XYZ(x, y, z));
                }
                var s = _shapefile_mgr.ShapeBuilder.CreateShapePolyLineZ(db_field_types);
                s.SetNumPoints(xyzs.Count);
                for (int i = 0; i < xyzs.Count; i++) {
                    s.X[i] = xyzs[i].X;
                    s.Y[i] = xyzs[i].Y;
                    s.Z[i] = xyzs[i].Z;
                }
                return s;
            }
            var mp = g as Geometries.MultiLineString;
            if (mp != null) {
                var xyzs = new List<XYZ>();
                var part = new List<int>();
                int part_cnt = 0;
                // Same layout as the multipolygon case: lines of 3 and 2 points give 5 points with
                // part starts 0 and 3.
                foreach (var it in mp.Geometries) {
                    var p1 = it as Geometries.LineString;
                    if (p1 == null) {
                        return null;
                    }
                    int cnt = 0;
                    foreach (var it1 in p1.Coordinates) {
                        if (it1 == null) {
                            return null;
                        }
                        double x, y, z;
                        GetTransformedXYZFromCoordinate(it1, out x, out y, out z);
                        xyzs.Add(new XYZ(x, y, z));
                        cnt++;
                    }
                    part_cnt++;
                    part.Add(cnt);
                }
                var s = _shapefile_mgr.ShapeBuilder.CreateShapePolyLineZ(db_field_types);
                s.SetNumPoints(xyzs.Count);
                for (int i = 0; i < xyzs.Count; i++) {
                    s.X[i] = xyzs[i].X;
                    s.Y[i] = xyzs[i].Y;
                    s.Z[i] = xyzs[i].Z;
                }
                s.SetNumParts(part_cnt);
                s.SetPart(0, 0);
                for (int i = 1; i < part_cnt; i++) {
                    s.SetPart(i, s.GetPart(i - 1) + part[i - 1]);
                }
                return s;
            }
            return null;
        }

        /// <summary>
        /// Values are added in the dictionary's enumeration order, which must line up with the
        /// columns made from the first feature's keys. A null from the builder aborts with an
        /// exception.
        /// </summary>
        private void AttachDBDataToShape(Dictionary<string, string> attributes, IShape shape) {
            foreach (var it in attributes) {
                var d = _shapefile_mgr.DBDataBuilder.CreateDataString(it.Value);
                if (d == null) {
                    throw new Exception("shapeFileHub.DBDataBuilder.CreateDataData failed");
                }
                shape.MetaData.Add(d);
            }
        }

        private ICrs crs;
        private IShapeFileMgr _shapefile_mgr;
        private int _srid;
        /// <summary>
        /// True when no CRS conversion applies; Clear resets it to true.
        /// </summary>
        private bool _blh_or_neh;
        string _name;
        /// <summary>
        /// Zero means the file has not been created yet; WriteNext uses it to decide when to create
        /// the file and fix the shape type.
        /// </summary>
        int _index;
        ShapeType _shape_type;
        IShapeFile _shp;
        IDBFieldTypes _db_field_types;

        /// <summary>
        /// Holds converted coordinates until the point count is known and the shape's arrays can be
        /// sized.
        /// </summary>
        struct XYZ {
            public XYZ(double x, double y, double z) {
                X = x;
                Y = y;
                Z = z;
            }
            public double X;
            public double Y;
            public double Z;
        }
    }
}
