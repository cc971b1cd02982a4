/*
 * Writes geometries to a DXF file using IxMilia.Dxf. WriteBegin opens the output stream and builds
 * an empty in-memory DxfFile. Each WriteNext call adds one entity, with coordinates passed through
 * GetTransformedXYZFromCoordinate for axis order, projection and unit conversion. WriteEnd
 * serializes the whole file to text. When points are exported as blocks and the version is above
 * R12, it then edits that text before writing the bytes; Dispose flushes and closes the stream.
 * Points become either plain POINT entities or INSERTs of a shared block that carry Name, Code and
 * ELEVATION attributes.
 */
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Brimeto.Ems;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Units;
using IxMilia.Dxf;
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;
using System.Globalization;

namespace App.Services.ImportExport
{
    public class DxfExporter : IExporter, IDisposable
    {
        /// <summary>
        /// Holds Int32.MinValue until WriteBegin stores the real id.
        /// </summary>
        protected int srid = Int32.MinValue;
        protected string name = "";
        protected bool isWgs84;
        protected ICrs crs;
        private ICrs crsDefault;
        protected DxfFile dxfFile;
        protected Stream writer;
        protected DxfBlock block;
        /// <summary>
        /// Created at most once per exporter and only if ExportPointsAsBlocks is already true when
        /// WriteBegin runs. WriteEnd needs it for the text edit whenever blocks are exported above
        /// R12.
        /// </summary>
        protected DxfBlockRecord block_record;
        public bool ExportPointsAsBlocks { get; set; }
        protected ImportExportDxfVersion dxfVersion = ImportExportDxfVersion.R12;

        public DxfExporter(ImportExportDxfVersion dxfVersion = ImportExportDxfVersion.R12)
        {
            this.dxfVersion = dxfVersion;
        }

        public bool WriteBegin(string name, Func<string, Stream> streamCreator, int srid, ICrs crsDefault = null)
        {
            this.name = name;
            writer = streamCreator(name);
            // Returns before dxfFile is created, so WriteNext and WriteEnd must not be called
            // after a false result.
            if (!writer.CanWrite)
                return false;
            dxfFile = new DxfFile();
            // Cast by value, so each ImportExportDxfVersion member must share its number with the
            // matching DxfAcadVersion member.
            dxfFile.Header.Version = (DxfAcadVersion)dxfVersion;

            this.srid = srid;
            this.crsDefault = crsDefault;
            // A default id counts as WGS84, and no CRS is looked up;
            // GetTransformedXYZFromCoordinate then writes coordinates without projecting them.
            isWgs84 = Defaults.IsDefaultId(srid);
            if (!isWgs84)
            {
                var crsManager = PlatBase.GetManager<ICrsManager>();
                crs = crsManager.GetCrsById(srid);
            }
            if (block_record == null && ExportPointsAsBlocks)
            {
                block_record = new DxfBlockRecord("POINTNAMEBLOCK");
                dxfFile.BlockRecords.Add(block_record);
            }
            return true;
        }

        public bool WriteNext(IGeometry geometry, Dictionary<string, string> attributes, DistanceType distanceType, bool isNoCoordinate = false)
        {
            // The geometry is not inspected at all when the caller flags it as having no
            // coordinates.
            if (isNoCoordinate == true)
            {
                return false;
            }
            switch (geometry.Type)
            {
                case GeometryType.Point:
                    return WriteDxfFromPoint(geometry as Point, attributes, distanceType);
                case GeometryType.LineString:
                    return WriteDxfFromLineString(geometry as LineString, attributes, distanceType);
                case GeometryType.Polygon:
                    return WriteDxfFromPolygon(geometry as Polygon, attributes, distanceType);
                case GeometryType.Circle:
                    return WriteDxfFromCircle(geometry as Circle, attributes, distanceType);
                case GeometryType.Arc:
                    return WriteDxfFromArc(geometry as Arc, attributes, distanceType);
                default:
                    return false;
            }
        }

        public bool WriteEnd(bool success)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    // Serializes to memory first so the DXF text can be edited as a string before
                    // anything reaches the output stream.
                    dxfFile.Save(ms, normalize: true); // set normalize to true for debug and test, set to false for release
                    // Write file
                    string temp = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
                    byte[] buffer;
                    if (ExportPointsAsBlocks && dxfVersion > ImportExportDxfVersion.R12)
                    {
                        string s = "BLOCK_RECORD";
                        int idx = temp.IndexOf(s);
                        int count = 0;
                        // Moves past up to three occurrences of the block record name. If any
                        // search fails, or a match is at index 0, count ends at -1 or 0 and this
                        // edit is skipped. Otherwise count points just after the third occurrence.
                        for (int trial = 0; trial < 3; trial++)
                        {
                            count = temp.IndexOf(block_record.Name, count);
                            if (count <= 0)
                                break;
                            count += block_record.Name.Length;
                        }
                        if (count > 0)
                        {
                            s = "Name";
                            count = temp.IndexOf(s, count);
                            if (count > 0)
                            {
                                count += s.Length;
                                // Inserts the fixed text right after the first "Name" found past
                                // that point.
                                temp = temp.Insert(count, "\r\n  5\r\nFFFE");
                            }
                        }

                        count = 0;
                        s = "AcDbXrecord";
                        count = temp.IndexOf(s, count);
                        if (count > 0)
                        {
                            // Steps back five characters before the "AcDbXrecord" marker and takes
                            // 117 characters from there. Replace then removes every copy of that
                            // exact text. If fewer characters remain, Substring throws and
                            // WriteEnd returns false.
                            count -= 5;
                            var o = temp.Substring(count, 117);
                            temp = temp.Replace(o, "");
                        }
                    }
                    // The edited text is encoded again through GenerateStreamFromString before it
                    // is written. The output stream is not flushed here; Dispose does that.
                    buffer = GenerateStreamFromString(temp).ToBytes();
                    writer.Write(buffer, 0, buffer.Length);
                }
            }
            catch (Exception)
            {
                // Any failure while saving, editing or writing is reported only as false, with the
                // exception discarded.
                return false;
            }
            return true;
        }

        public static Stream GenerateStreamFromString(string s)
        {
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms);
            sw.Write(s);
            // The StreamWriter is flushed but not disposed, because disposing it would close the
            // MemoryStream being returned. Position is reset so the caller reads from the start.
            sw.Flush();
            ms.Position = 0;
            return ms;
        }

        public void Dispose()
        {
            // Exceptions from flushing or closing are swallowed. writer is null when WriteBegin
            // never ran.
            try
            {
                if (writer == null)
                    return;
                writer.Flush();
                writer.Dispose();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// For NorthEasting input X holds north and Y holds east, so they are swapped into DXF x =
        /// east and y = north. Latlong and ECEF input is projected only when a non-default CRS is
        /// set; for the default id it is written unconverted, latitude as y and longitude as x.
        /// </summary>
        protected bool GetTransformedXYZFromCoordinate(DistanceType distanceType, Coordinate c, out double x, out double y, out double z)
        {
            CoordinateZ cz = c as CoordinateZ;

            x = double.NaN; y = double.NaN; z = double.NaN;
            //Khong can chuyen he qua day, chi can Coordinate type la duoc
            if (c.CoordinateType == CoordinateType.NorthEasting || isWgs84)
            {
                y = c.X;
                x = c.Y;
                z = cz == null ? double.NaN : cz.Z;
            }
            else if (!isWgs84)
            {
                if (c.CoordinateType == CoordinateType.Latlong)
                {
                    // The out parameters receive north into y and east into x, matching the swap
                    // in the branch above. A missing Z is sent to Transform as 0, and the result
                    // is then reset to NaN.
                    if (!crs.Transform(CoordinateTypes.ReferenceGlobalLLH, c.X, c.Y, cz == null ? 0.0 : cz.Z, CoordinateTypes.OrientatedNEE, out y, out x, out z))
                        return false;
                    if (cz == null)
                        z = double.NaN;
                }
                else if (c.CoordinateType == CoordinateType.Ecef)
                {
                    if (!crs.Transform(CoordinateTypes.ReferenceGlobalXYZ, c.X, c.Y, cz == null ? 0.0 : cz.Z, CoordinateTypes.OrientatedNEE, out y, out x, out z))
                        return false;
                    if (cz == null)
                        z = double.NaN;
                }
            }
            // Conversion from metres into the target unit happens after the axis swap. A
            // coordinate type that matches no branch reaches here with NaN values and still
            // returns true.
            x = UnitMethods.ConvertToDoubleFromMeter(distanceType, x, 4);
            y = UnitMethods.ConvertToDoubleFromMeter(distanceType, y, 4);
            z = double.IsNaN(z) ? double.NaN : UnitMethods.ConvertToDoubleFromMeter(distanceType, z, 4);
            return true;
        }
        #region dxf from geometry

        protected virtual bool WriteDxfFromPoint(Point pt, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            if (ExportPointsAsBlocks)
            {
                // The shared block is added to the file on the first point and reused for later
                // ones.
                WriteBlock();
                return WriteInsert(pt, attributes, distanceType);
            }
            double x, y, z;
            if (!GetTransformedXYZFromCoordinate(distanceType, pt.Coordinate, out x, out y, out z))
                return false;
            DxfModelPoint dxfPoint = new DxfModelPoint(new DxfPoint(x, y, z));
            dxfFile.Entities.Add(dxfPoint);
            return true;
        }

        private void WriteBlock()
        {
            if (block == null)
            {
                block = new DxfBlock();
                block.Name = "POINTNAMEBLOCK";
                block.Description = String.Empty;
                block.BasePoint = new DxfPoint(0, 0, 0);
                // The block holds one point at the origin, so each INSERT shows it at the insert
                // location.
                block.Entities.Add(new DxfModelPoint(new DxfPoint(0, 0, 0)));
                dxfFile.Blocks.Add(block);
            }
        }

        private bool WriteInsert(Point pt, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            DxfInsert insert = new DxfInsert();
            insert.Name = block.Name;
            double x, y, z;
            if (!GetTransformedXYZFromCoordinate(distanceType, pt.Coordinate, out x, out y, out z))
                return false;
            insert.Location = new DxfPoint(x, y, z);
            insert.XScaleFactor = 1.0;
            insert.YScaleFactor = 1.0;
            insert.ZScaleFactor = 1.0;
            insert.Rotation = 0.0;
            // At most two Name or Code attributes are written. With both present, the order is
            // Name, ELEVATION, then Code, and the loop breaks on the second match, so ELEVATION is
            // added once. Only one of them gives that attribute plus ELEVATION; neither gives no
            // attributes. The order follows the dictionary's enumeration.
            int cntAttr = 2;
            int cntMaxAttr = 0;
            foreach (var item in attributes)
            {
                if (item.Key == PointAttribute.Name)
                {
                    DxfAttribute dxfTextPoint = new DxfAttribute();
                    dxfTextPoint.AttributeTag = "Name";
                    dxfTextPoint.Value = attributes[item.Key];
                    dxfTextPoint.Location = new DxfPoint(x + 0.1, y, z);
                    dxfTextPoint.TextHeight = 0.25;
                    insert.Attributes.Add(dxfTextPoint);
                    // HasAttributes is set only in this branch, so an insert that carries only a
                    // Code attribute leaves it unchanged.
                    insert.HasAttributes = true;
                    cntMaxAttr++;
                    if (cntMaxAttr >= cntAttr)
                        break;
                    AddElevationAttr(insert);
                }
                else if (item.Key == PointAttribute.Code)
                {
                    DxfAttribute dxfTextCode = new DxfAttribute();
                    dxfTextCode.AttributeTag = "Code";
                    dxfTextCode.Value = attributes[item.Key];
                    dxfTextCode.TextHeight = 0.25;
                    // Placed one text height plus 0.125 below the point: with a height of 0.25,
                    // that is y - 0.375.
                    dxfTextCode.Location = new DxfPoint(x + 0.1, y - dxfTextCode.TextHeight - 0.125, z);
                    insert.Attributes.Add(dxfTextCode);
                    cntMaxAttr++;
                    if (cntMaxAttr >= cntAttr)
                        break;
                    AddElevationAttr(insert);
                }
            }
            dxfFile.Entities.Add(insert);
            return true;
        }

        private void AddElevationAttr(DxfInsert insert)
        {
            DxfAttribute dxfTextElevation = new DxfAttribute();
            dxfTextElevation.AttributeTag = "ELEVATION";
            dxfTextElevation.TextHeight = 0.25;
            // Placed at y - 0.75 (0.25 * 2 + 0.25) so it sits under the Code line. The value is
            // the insert's Z in output units, written with the invariant culture, so a missing Z
            // prints as NaN.
            dxfTextElevation.Location = new DxfPoint(insert.Location.X + 0.1, insert.Location.Y - dxfTextElevation.TextHeight * 2.0 - 0.25, insert.Location.Z);
            dxfTextElevation.Value = insert.Location.Z.ToString(CultureInfo.InvariantCulture);
            insert.Attributes.Add(dxfTextElevation);
        }

        protected virtual bool WriteDxfFromLineString(LineString linestring, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            // A line string with exactly two coordinates becomes a single LINE. Any other count,
            // including 0 or 1, becomes a POLYLINE with that many vertices.
            if (linestring.Coordinates.Count == 2)
            {
                DxfLine dxfLine = new DxfLine();
                double x1, y1, z1;
                if (!GetTransformedXYZFromCoordinate(distanceType, linestring.Coordinates[0], out x1, out y1, out z1))
                    return false;
                dxfLine.P1 = new DxfPoint(x1, y1, z1);

                double x2, y2, z2;
                if (!GetTransformedXYZFromCoordinate(distanceType, linestring.Coordinates[1], out x2, out y2, out z2))
                    return false;
                dxfLine.P2 = new DxfPoint(x2, y2, z2);
                dxfFile.Entities.Add(dxfLine);
            }
            else
            {
                DxfPolyline dxfPolyline = new DxfPolyline(new List<DxfVertex>());
                // XOR toggles the bit, so it sets flag 128 only if the polyline's flags start with
                // that bit clear.
                dxfPolyline.Flags ^= DXFPolylineFlag.kContinuouslyAroundVerticesOfPolyline;
                for (int i = 0; i < linestring.Coordinates.Count; i++)
                {
                    double x, y, z;
                    if (!GetTransformedXYZFromCoordinate(distanceType, linestring.Coordinates[i], out x, out y, out z))
                        return false;
                    dxfPolyline.Vertices.Add(new DxfVertex(new DxfPoint(x, y, z)));
                    if (i == 0)
                        dxfPolyline.Location = new DxfPoint(0.0, 0.0, z);
                }
                dxfFile.Entities.Add(dxfPolyline);
            }
            return true;
        }

        /// <summary>
        /// Only the shell ring is written. The closed flag is toggled on, and nothing is added to
        /// the file if any vertex fails to transform.
        /// </summary>
        protected virtual bool WriteDxfFromPolygon(Polygon polygon, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            DxfPolyline dxfPolyline = new DxfPolyline(new List<DxfVertex>());
            dxfPolyline.Flags ^= DXFPolylineFlag.kClosed;
            for (int i = 0; i < polygon.Shell.Coordinates.Count; i++)
            {
                double x, y, z;
                if (!GetTransformedXYZFromCoordinate(distanceType, polygon.Shell.Coordinates[i], out x, out y, out z))
                    return false;
                dxfPolyline.Vertices.Add(new DxfVertex(new DxfPoint(x, y, z)));
                if (i == 0)
                    dxfPolyline.Location = new DxfPoint(0.0, 0.0, z);
            }
            dxfFile.Entities.Add(dxfPolyline);
            return true;
        }

        protected virtual bool WriteDxfFromCircle(Circle circle, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            double x, y, z;
            if (!GetTransformedXYZFromCoordinate(distanceType, circle.Center, out x, out y, out z))
                return false;
            // The radius is converted into the output unit like the centre coordinates, but it is
            // not projected.
            DxfCircle dxfCircle = new DxfCircle(new DxfPoint(x, y, z), UnitMethods.ConvertToDoubleFromMeter(distanceType, circle.Radius, 4));
            dxfFile.Entities.Add(dxfCircle);
            return true;
        }

        protected virtual bool WriteDxfFromArc(Arc arc, Dictionary<string, string> attributes, DistanceType distanceType)
        {
            double x, y, z;
            if (!GetTransformedXYZFromCoordinate(distanceType, arc.Center, out x, out y, out z))
                return false;
            // Start and end angles are passed to DxfArc unchanged; only the centre and radius are
            // converted.
            DxfArc dxfArc = new DxfArc(new DxfPoint(x, y, z), UnitMethods.ConvertToDoubleFromMeter(distanceType, arc.Radius, 4), arc.StartAngle, arc.EndAngle);
            dxfFile.Entities.Add(dxfArc);
            return true;
        }
        #endregion
    }
}
