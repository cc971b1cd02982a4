/*
 * Converts stored geo features into the service POCO objects and back, and adds small geometry and
 * naming helpers around that. Reading runs feature to POCO: the geometry is cast to the expected
 * shape, SetCoordinate fills the coordinate fields, and typed values are parsed out of the
 * feature's string attribute dictionary through the GetAttribute helpers. SetCoordinate can also
 * derive the other coordinate groups through two ICrs objects. Writing runs the other way: the
 * Get*Attributes methods turn POCO fields back into invariant-culture strings or JSON under the
 * same keys, so a key or format change must be made on both sides. The remaining methods sample
 * arcs and circles into coordinate lists, average points, compare distances with a fixed
 * tolerance, build record names and map strings to enum values.
 */
using App.Services.Poco;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using static Brimeto.Ems.PlatBase;
using Brimeto.Ems.Units;

namespace App.Services.Utils
{
    /// <summary>
    /// Static with no per-call state; the only shared object is the GeometryFactory below. Several
    /// helpers are extension methods on features, POCOs, records or doubles, so they can also be
    /// reached with instance-call syntax.
    /// </summary>
    public static class ServiceMethod
    {
        /// <summary>
        /// Tolerance for the IsDistance* comparisons: two values whose difference is at most this
        /// count as equal. For example, 1.000004 and 1 differ by 4e-6 and compare equal.
        /// </summary>
        private const double EPS = 1e-05;

        /// <summary>
        /// Created once when the class is initialised; GeoFactory hands every caller this same
        /// instance.
        /// </summary>
        private static GeometryFactory geometryFactory = new GeometryFactory();
        /// <summary>
        /// Exposes the single shared factory; the property has no setter.
        /// </summary>
        public static GeometryFactory GeoFactory
        {
            get { return geometryFactory; }

        }


        /// <summary>
        /// 设置geometryPointPoco的相关坐标
        /// crsDefault为null表示不转换
        /// 经纬度默认WGS84，X Y 地图坐标，N E平面坐标，Elevation高程，Height大地高，
        /// </summary>
        /// <param name="pointPoco"></param>
        /// <param name="coordinate"></param>
        /// <param name="crs"></param>
        /// <param name="crsDefault">默认坐标转换关系，这个值不为空，可以依据默认坐标转换出其余坐标。</param>
        public static void SetCoordinate(GeometryPointPoco pointPoco, Coordinate coordinate, ICrs crs, ICrs crsDefault)
        {
            // The stored CoordinateType decides which field group holds the raw input: geographic
            // for Unknown, North/East/Elevation for LocalGridStandard, or X/Y/Z for ECEF.
            // GetXYZFromPosition later reads back from the same group. A type other than these
            // three leaves every coordinate field untouched, in both passes.
            pointPoco.CoordinateType = coordinate.CoordinateType;
            if (pointPoco.CoordinateType == CoordinateType.Unknown)
            {
                // In the Unknown case the input's X is taken as latitude and its Y as longitude; a
                // 2D coordinate gets a NaN height.
                pointPoco.Latitude = coordinate.X;
                pointPoco.Longitude = coordinate.Y;
                pointPoco.Height = coordinate.Is3D ? (coordinate as CoordinateZ).Z : double.NaN;
                // crsDefault only adds ECEF values for geographic input here, and geographic
                // values for ECEF input further down; when it is null those fields are not written
                // at all.
                if (crsDefault != null)
                {
                    // Transform returns its three results through out parameters into this buffer.
                    // A height flagged by Defaults.IsDefaultValue is sent as 0, so the conversion
                    // still runs for points without a usable height.
                    double[] out3 = new double[3];
                    //转换
                    if (crsDefault.Transform(CoordinateTypes.ReferenceGlobalLLH, pointPoco.Latitude, pointPoco.Longitude, (Defaults.IsDefaultValue(pointPoco.Height) ? 0 : pointPoco.Height), CoordinateTypes.ReferenceGlobalXYZ, out out3[0], out out3[1], out out3[2]))
                    {
                        pointPoco.X = out3[0];
                        pointPoco.Y = out3[1];
                        pointPoco.Z = out3[2];
                    }
                    else
                    {
                        // A failed transform writes NaN into all three ECEF fields rather than
                        // leaving earlier values, so readers can tell the conversion did not
                        // succeed.
                        pointPoco.X = double.NaN;
                        pointPoco.Y = double.NaN;
                        pointPoco.Z = double.NaN;
                    }
                }
            }
            else if (pointPoco.CoordinateType == CoordinateType.LocalGridStandard)
            {
                // Local grid input maps X to North and Y to East. This type has no crsDefault
                // step; its other groups come only from the crs pass below.
                pointPoco.North = coordinate.X;
                pointPoco.East = coordinate.Y;
                pointPoco.Elevation = coordinate.Is3D ? (coordinate as CoordinateZ).Z : double.NaN;
            }
            else if (pointPoco.CoordinateType == CoordinateType.ECEF)
            {
                // ECEF input is stored unchanged; crsDefault can then derive latitude, longitude
                // and height from it.
                pointPoco.X = coordinate.X;
                pointPoco.Y = coordinate.Y;
                pointPoco.Z = coordinate.Is3D ? (coordinate as CoordinateZ).Z : double.NaN;
                if (crsDefault != null)
                {
                    double[] out3 = new double[3];
                    //转换
                    if (crsDefault.Transform(CoordinateTypes.ReferenceGlobalXYZ, pointPoco.X, pointPoco.Y, (Defaults.IsDefaultValue(pointPoco.Z) ? 0 : pointPoco.Z), CoordinateTypes.ReferenceGlobalLLH, out out3[0], out out3[1], out out3[2]))
                    {
                        pointPoco.Latitude = out3[0];
                        pointPoco.Longitude = out3[1];
                        pointPoco.Height = out3[2];
                    }
                    else
                    {
                        pointPoco.Latitude = double.NaN;
                        pointPoco.Longitude = double.NaN;
                        pointPoco.Height = double.NaN;
                    }
                }
            }

            // The crs pass links the local grid with the other groups. Each branch reads only
            // fields that were copied straight from the input coordinate, never values produced by
            // the crsDefault pass, so the two passes do not depend on each other's results.
            if (crs != null)
            {

                // One buffer per target group; each is filled only by its own Transform call.
                double[] outLatLon = new double[3];
                double[] outLSI = new double[3];
                double[] outECEF = new double[3];

                // Geographic input is projected to North/East/Elevation here; its ECEF fields come
                // only from crsDefault above.
                if (pointPoco.CoordinateType == CoordinateType.Unknown)
                {
                    //转换
                    if (crs.Transform(CoordinateTypes.ReferenceGlobalLLH, pointPoco.Latitude, pointPoco.Longitude, (Defaults.IsDefaultValue(pointPoco.Height) ? 0 : pointPoco.Height), CoordinateTypes.OrientatedNEE, out outLSI[0], out outLSI[1], out outLSI[2]))
                    {
                        pointPoco.North = outLSI[0];
                        pointPoco.East = outLSI[1];
                        pointPoco.Elevation = outLSI[2];
                    }
                    else
                    {
                        pointPoco.North = double.NaN;
                        pointPoco.East = double.NaN;
                        pointPoco.Elevation = double.NaN;
                    }
                }
                else if (pointPoco.CoordinateType == CoordinateType.LocalGridStandard)
                {
                    //转换
                    if (crs.Transform(CoordinateTypes.OrientatedNEE, pointPoco.North, pointPoco.East, (Defaults.IsDefaultValue(pointPoco.Elevation) ? 0 : pointPoco.Elevation), CoordinateTypes.ReferenceGlobalLLH, out outLatLon[0], out outLatLon[1], out outLatLon[2]))
                    {
                        // Local grid input is the only type that crs converts into both other
                        // groups: first to geographic values here, then separately to ECEF below.
                        // Each failure sets only its own three fields to NaN.
                        pointPoco.Latitude = outLatLon[0];
                        pointPoco.Longitude = outLatLon[1];
                        pointPoco.Height = outLatLon[2];
                    }
                    else
                    {
                        pointPoco.Latitude = double.NaN;
                        pointPoco.Longitude = double.NaN;
                        pointPoco.Height = double.NaN;
                    }
                    //转换
                    if (crs.Transform(CoordinateTypes.OrientatedNEE, pointPoco.North, pointPoco.East, (Defaults.IsDefaultValue(pointPoco.Elevation) ? 0 : pointPoco.Elevation), CoordinateTypes.ReferenceGlobalXYZ, out outECEF[0], out outECEF[1], out outECEF[2]))
                    {
                        // The second conversion again starts from North/East/Elevation, not from
                        // the latitude and longitude just computed, so a failure in the first
                        // conversion does not affect it.
                        pointPoco.X = outECEF[0];
                        pointPoco.Y = outECEF[1];
                        pointPoco.Z = outECEF[2];
                    }
                    else
                    {
                        pointPoco.X = double.NaN;
                        pointPoco.Y = double.NaN;
                        pointPoco.Z = double.NaN;
                    }
                }
                else if (pointPoco.CoordinateType == CoordinateType.ECEF)
                {
                    //转换
                    if (crs.Transform(CoordinateTypes.ReferenceGlobalXYZ, pointPoco.X, pointPoco.Y, (Defaults.IsDefaultValue(pointPoco.Z) ? 0 : pointPoco.Z), CoordinateTypes.OrientatedNEE, out outLSI[0], out outLSI[1], out outLSI[2]))
                    {
                        // ECEF input gains only local grid values from crs. Its latitude and
                        // longitude depend on crsDefault alone, so when crsDefault is null those
                        // fields keep whatever the poco already held.
                        pointPoco.North = outLSI[0];
                        pointPoco.East = outLSI[1];
                        pointPoco.Elevation = outLSI[2];
                    }
                    else
                    {
                        pointPoco.North = double.NaN;
                        pointPoco.East = double.NaN;
                        pointPoco.Elevation = double.NaN;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored string for the key, or an empty string when the key is absent or the
        /// lookup throws, for example when Attributes is null. The exception is discarded, so
        /// callers cannot tell a missing key from a failed lookup. A stored null comes back
        /// unchanged.
        /// </summary>
        public static string GetAttribute(IGeoFeature geometryFeature, String key)
        {
            try
            {
                if (geometryFeature.Attributes.ContainsKey(key))
                {
                    return geometryFeature.Attributes[key];
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Parses the attribute text with ValueParseMethods.DoubleTryParse and returns NaN whenever
        /// the parser rejects it or anything throws. NaN is the no-value marker that the attribute
        /// writers below turn back into an empty string.
        /// </summary>
        private static double GetAttributeDouble(IGeoFeature geometryFeature, String key)
        {
            try
            {
                double outValue = 0.0;
                if (ValueParseMethods.DoubleTryParse(GetAttribute(geometryFeature, key), out outValue))
                {
                    return outValue;
                }
                else
                {
                    return double.NaN;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return double.NaN;
            }
        }

        /// <summary>
        /// Integer counterpart of GetAttributeDouble that uses -1 as its no-value marker, so a
        /// stored -1 cannot be told apart from an unreadable value.
        /// </summary>
        private static int GetAttributeInt(IGeoFeature geometryFeature, String key)
        {
            try
            {
                int outValue = 0;
                if (ValueParseMethods.IntTryParse(GetAttribute(geometryFeature, key), out outValue))
                {
                    return outValue;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Reads a JSON-serialised object, such as a nested point, through the indexer directly, so
        /// a failed lookup lands in the catch. The catch then deserialises an empty string instead.
        /// That fallback call sits outside the try, so its result, or any exception it raises, goes
        /// straight to the caller.
        /// </summary>
        private static T GetAttributeTemplte<T>(IGeoFeature geometryFeature, String key)
        {
            try
            {
                return ServiceMethod.DeserialContent<T>(geometryFeature.Attributes[key]);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return ServiceMethod.DeserialContent<T>(string.Empty);
            }
        }

        /// <summary>
        /// 设置attribute属性
        ///    </summary>
        /// <param name="geometryFeature"></param>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public static void SetAttribute(IGeoFeature geometryFeature, String key, String value)
        {
            // Inserts or overwrites one key and keeps every other attribute. Any exception, such
            // as a null Attributes dictionary, is swallowed and the value is simply not stored.
            try
            {
                if (geometryFeature.Attributes.ContainsKey(key))
                {
                    geometryFeature.Attributes[key] = value;
                }
                else
                {
                    // Add runs only after ContainsKey has returned false, so an existing key is
                    // overwritten instead of raising a duplicate-key error.
                    geometryFeature.Attributes.Add(key, value);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }


        #region convert field

        /// <summary>
        /// 把IGeoFeature对象转成PointPoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static PointPoco PointToPointPoco(IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // The whole conversion sits in one try. A non-point geometry returns null, but an
            // exception returns a blank PointPoco, for example a null feature failing on the
            // Geometry access. In that case callers get an empty object rather than null.
            try
            {
                var point = geometryFeature.Geometry as Brimeto.Ems.Geometries.Point;
                if (point == null)
                {
                    return null;
                }
                PointPoco pointPoco = new PointPoco();
                // Identity and bookkeeping fields come from the feature itself, not from its
                // attributes.
                pointPoco.Id = geometryFeature.Id;
                pointPoco.Flags = geometryFeature.Flags;
                pointPoco.DataSetId = geometryFeature.DataSetId;
                pointPoco.UpdateTime = geometryFeature.UpdatedUtc;
                // Coordinates are filled before any attribute is read. A failed coordinate
                // conversion therefore shows only as NaN coordinate fields, while the attributes
                // still load.
                SetCoordinate(pointPoco, point.Coordinate, crs, crsDefault);

                PointCreationType pt = new PointCreationType();
                // An absent attribute, or one that is not an enum member, falls back to Unknown.
                // Enum.TryParse also accepts numeric text, so a digit string maps to that numeric
                // value even when no member has it.
                if (Enum.TryParse<PointCreationType>(GetAttribute(geometryFeature, PointAttribute.CreationType), out pt))
                {
                    pointPoco.PointCreationType = pt;
                }
                else
                {
                    pointPoco.PointCreationType = PointCreationType.Unknown;
                }
                // From here on each field is a string attribute read with the helpers above: text
                // arrives as stored or empty, doubles as NaN when unreadable, and counts as -1.
                // The keys must match the ones GetPointAttributes writes.
                pointPoco.Name = GetAttribute(geometryFeature, PointAttribute.Name);
                pointPoco.Code = GetAttribute(geometryFeature, PointAttribute.Code);
                pointPoco.AntennaHeight = GetAttributeDouble(geometryFeature, PointAttribute.AntennaHeight);
                pointPoco.HPrecision = GetAttributeDouble(geometryFeature, PointAttribute.HPrecision);
                pointPoco.VPrecision = GetAttributeDouble(geometryFeature, PointAttribute.VPrecision);
                // A satellite count that cannot be read comes out as -1; see GetAttributeInt.
                pointPoco.NumberOfSatellites = GetAttributeInt(geometryFeature, PointAttribute.NumberOfSatellites);
                pointPoco.PDOP = GetAttributeDouble(geometryFeature, PointAttribute.PDOP);
                pointPoco.HDOP = GetAttributeDouble(geometryFeature, PointAttribute.HDOP);
                pointPoco.VDOP = GetAttributeDouble(geometryFeature, PointAttribute.VDOP);
                pointPoco.RMS = GetAttributeDouble(geometryFeature, PointAttribute.RMS);
                pointPoco.VCVxx = GetAttributeDouble(geometryFeature, PointAttribute.VCVxx);
                pointPoco.VCVxy = GetAttributeDouble(geometryFeature, PointAttribute.VCVxy);
                pointPoco.VCVxz = GetAttributeDouble(geometryFeature, PointAttribute.VCVxz);
                pointPoco.VCVyy = GetAttributeDouble(geometryFeature, PointAttribute.VCVyy);
                pointPoco.VCVyz = GetAttributeDouble(geometryFeature, PointAttribute.VCVyz);
                pointPoco.VCVzz = GetAttributeDouble(geometryFeature, PointAttribute.VCVzz);
                pointPoco.UnitVariance = GetAttributeDouble(geometryFeature, PointAttribute.UnitVariance);
                // The solution type stays raw text here; GetSolutionType can map such text to the
                // SolutionType enum.
                pointPoco.SolutionType = GetAttribute(geometryFeature, PointAttribute.SolutionType);
                pointPoco.Azimuth = GetAttributeDouble(geometryFeature, PointAttribute.Azimuth);
                pointPoco.ECEFDeltaX = GetAttributeDouble(geometryFeature, PointAttribute.ECEFDeltas_DeltaX);
                pointPoco.ECEFDeltaY = GetAttributeDouble(geometryFeature, PointAttribute.ECEFDeltas_DeltaY);
                pointPoco.ECEFDeltaZ = GetAttributeDouble(geometryFeature, PointAttribute.ECEFDeltas_DeltaZ);
                pointPoco.ECEFX = GetAttributeDouble(geometryFeature, PointAttribute.ECEFX);
                pointPoco.ECEFY = GetAttributeDouble(geometryFeature, PointAttribute.ECEFY);
                pointPoco.ECEFZ = GetAttributeDouble(geometryFeature, PointAttribute.ECEFZ);
                pointPoco.NumberOfPositionsUsed = GetAttributeInt(geometryFeature, PointAttribute.NumberOfPositionsUsed);
                pointPoco.OffsetNorth = GetAttributeDouble(geometryFeature, PointAttribute.OffsetNorth);
                pointPoco.OffsetEast = GetAttributeDouble(geometryFeature, PointAttribute.OffsetEast);
                pointPoco.OffsetUp = GetAttributeDouble(geometryFeature, PointAttribute.OffsetUp);
                pointPoco.SourcePoint = GetAttribute(geometryFeature, PointAttribute.SourcePoint);
                pointPoco.OffsetAzimuth = GetAttributeDouble(geometryFeature, PointAttribute.OffsetAzimuth);
                pointPoco.OffsetHD = GetAttributeDouble(geometryFeature, PointAttribute.OffsetHD);
                pointPoco.OffsetVD = GetAttributeDouble(geometryFeature, PointAttribute.OffsetVD);
                pointPoco.ReferenceSystemReferenceFrame = GetAttribute(geometryFeature, PointAttribute.ReferenceFrame);
                pointPoco.ReferenceSystemEpoch = GetAttributeDouble(geometryFeature, PointAttribute.ReferenceSystemEpoch);
                pointPoco.ReferenceSystemTectonicPlate = GetAttribute(geometryFeature, PointAttribute.ReferenceSystemTectonicPlate);
                pointPoco.RtxPositionType = GetAttribute(geometryFeature, PointAttribute.RTXPositionType);
                pointPoco.LatitudeRTX = GetAttributeDouble(geometryFeature, PointAttribute.LatitudeRTX);
                pointPoco.LongitudeRTX = GetAttributeDouble(geometryFeature, PointAttribute.LongitudeRTX);
                pointPoco.HeightRTX = GetAttributeDouble(geometryFeature, PointAttribute.HeightRTX);
                pointPoco.HA = GetAttributeDouble(geometryFeature, PointAttribute.HA);
                pointPoco.VA = GetAttributeDouble(geometryFeature, PointAttribute.VA);
                pointPoco.SD = GetAttributeDouble(geometryFeature, PointAttribute.SD);
                FaceType face;
                // Face follows the same pattern as the creation type, with None as the fallback.
                if (Enum.TryParse<FaceType>(GetAttribute(geometryFeature, PointAttribute.Face), out face))
                {
                    pointPoco.FaceType = face;
                }
                else
                {
                    pointPoco.FaceType = FaceType.None;
                }
                pointPoco.InstrumentHeight = GetAttributeDouble(geometryFeature, PointAttribute.InstrumentHeight);
                pointPoco.TargetHeight = GetAttributeDouble(geometryFeature, PointAttribute.TargetHeight);
                pointPoco.CombineScaleFactor = GetAttributeDouble(geometryFeature, PointAttribute.ScaleFactor);
                pointPoco.StationName = GetAttribute(geometryFeature, PointAttribute.StationName);
                pointPoco.StationNorth = GetAttributeDouble(geometryFeature, PointAttribute.StationNorth);
                pointPoco.StationEast = GetAttributeDouble(geometryFeature, PointAttribute.StationEast);
                pointPoco.StationElevation = GetAttributeDouble(geometryFeature, PointAttribute.StationElevation);
                DateTime st = new DateTime();
                // Timestamps must match the 14-digit yyyyMMddHHmmss pattern exactly, in the
                // invariant culture, which is the format GetPointAttributes writes. Anything else
                // becomes DateTime.MinValue. With DateTimeStyles.None the parsed value has an
                // unspecified Kind.
                if (DateTime.TryParseExact(GetAttribute(geometryFeature, PointAttribute.DateTime), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out st))
                {
                    pointPoco.TimeStampStart = st;
                }
                else
                {
                    pointPoco.TimeStampStart = DateTime.MinValue;
                }
                DateTime ed = new DateTime();
                if (DateTime.TryParseExact(GetAttribute(geometryFeature, PointAttribute.DateTimeEnd), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out ed))
                {
                    pointPoco.TimeStampEnd = ed;
                }
                else
                {
                    pointPoco.TimeStampEnd = DateTime.MinValue;
                }
                pointPoco.SuiteName = GetAttribute(geometryFeature, PointAttribute.SuiteName);
                pointPoco.ReferenceStationRecordName = GetAttribute(geometryFeature, PointAttribute.ReferenceStationRecordName);
                pointPoco.ReceiverRecordName = GetAttribute(geometryFeature, PointAttribute.ReceiverRecordName);
                pointPoco.AntennaRecordName = GetAttribute(geometryFeature, PointAttribute.AntennaRecordName);
                pointPoco.BaseAntennaRecordName = GetAttribute(geometryFeature, PointAttribute.BaseAntennaRecordName);
                pointPoco.TotalStationRecordName = GetAttribute(geometryFeature, PointAttribute.TotalStationRecordName);
                pointPoco.StationRecordName = GetAttribute(geometryFeature, PointAttribute.StationRecordName);
                pointPoco.TargetRecordName = GetAttribute(geometryFeature, PointAttribute.TargetRecordName);
                // Photo is copied as raw attribute text; nothing here decodes it.
                pointPoco.Photo = GetAttribute(geometryFeature, PointAttribute.Photo);
                return pointPoco;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return new PointPoco();
            }

        }

        /// <summary>
        /// Unlike PointToPointPoco this has no try/catch, so a null feature throws to the caller. A
        /// geometry that is not a LineString returns null.
        /// </summary>
        public static LinePoco LineToLinePoco(IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            var line = geometryFeature.Geometry as Brimeto.Ems.Geometries.LineString;
            if (line == null)
            {
                return null;
            }
            LinePoco linePoco = new LinePoco();
            linePoco.Points = new List<PointPoco>();
            linePoco.Id = geometryFeature.Id;
            linePoco.Flags = geometryFeature.Flags;
            linePoco.DataSetId = geometryFeature.DataSetId;
            linePoco.UpdateTime = geometryFeature.UpdatedUtc;
            linePoco.Name = GetAttribute(geometryFeature, LineAttribute.Name);
            linePoco.Code = GetAttribute(geometryFeature, LineAttribute.Code);
            // Start and end positions are JSON-serialised PointPoco objects stored by
            // GetLineAttributes, not the first and last vertices of the geometry.
            linePoco.StartPosition = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, LineAttribute.StartPoint);
            linePoco.EndPosition = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, LineAttribute.EndPoint);
            linePoco.Interval = GetAttributeDouble(geometryFeature, LineAttribute.Interval);
            linePoco.Length = GetAttributeDouble(geometryFeature, LineAttribute.Length);
            // An unreadable azimuth becomes a Degree built from NaN.
            linePoco.Azimuth = new Degree(GetAttributeDouble(geometryFeature, LineAttribute.Azimuth));
            linePoco.StartStation = GetAttributeDouble(geometryFeature, LineAttribute.StartStation);

            // Running chainage used to label each vertex. It starts at 0 and grows by Interval per
            // vertex, except that the last vertex is labelled with Length. Example: 4 vertices,
            // Interval 10 and Length 25 give the names 0, 10, 20 and 25. A single vertex is both
            // first and last, so it is named with Length.
            double inter = 0.0;
            for (int i = 0; i < line.Coordinates.Count(); i++)
            {
                if (i == (line.Coordinates.Count() - 1))
                {
                    inter = linePoco.Length;
                }
                PointPoco pointPoco = new PointPoco();
                // Rounding to three decimals, away from zero, in the invariant culture keeps
                // labels identical across locales; for example, 0.0625 becomes 0.063. A NaN
                // Interval or Length produces the text NaN.
                pointPoco.Name = Math.Round(inter, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
                // Each vertex goes through SetCoordinate on its own, with the same crs pair as
                // every other vertex.
                ServiceMethod.SetCoordinate(pointPoco, line.Coordinates[i], crs, crsDefault);
                linePoco.Points.Add(pointPoco);
                inter += linePoco.Interval;
            }
            return linePoco;
        }

        /// <summary>
        /// DXF专用获取LinePoco接口
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <param name="crs"></param>
        /// <param name="crsDefault"></param>
        /// <returns></returns>
        public static List<LinePoco> LineToLinePocos(IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false)
        {
            // The DXF path splits a polyline into one two-point LinePoco per segment. Other
            // callers get the single LinePoco from LineToLinePoco, wrapped in a list.
            if (isDxf)
            {
                List<LinePoco> linePocos = new List<LinePoco>();
                var line = geometryFeature.Geometry as Brimeto.Ems.Geometries.LineString;
                // A feature that is not a line, or a line with fewer than two vertices, has no
                // segments and returns an empty list, not null.
                if (line == null || line.Coordinates.Count() < 2)
                {
                    return linePocos;
                }
                // n vertices give n-1 segments. For example, 3 vertices give DXFLine{Id}_0 from
                // vertex 0 to 1 and DXFLine{Id}_1 from vertex 1 to 2.
                for (int i = 0; i < line.Coordinates.Count() - 1; i++)
                {
                    LinePoco linePoco = new LinePoco();
                    linePoco.Points = new List<PointPoco>();
                    linePoco.Id = geometryFeature.Id;
                    linePoco.Flags = geometryFeature.Flags;
                    linePoco.DataSetId = geometryFeature.DataSetId;
                    linePoco.UpdateTime = geometryFeature.UpdatedUtc;
                    // The segment index in the name keeps segments of one feature apart, since
                    // they all carry the feature's Id.
                    linePoco.Name = "DXFLine" + linePoco.Id + "_" + i;

                    PointPoco pStart = new PointPoco();
                    ServiceMethod.SetCoordinate(pStart, line.Coordinates[i], crs, crsDefault);
                    linePoco.StartPosition = pStart;
                    PointPoco pEnd = new PointPoco();
                    ServiceMethod.SetCoordinate(pEnd, line.Coordinates[i + 1], crs, crsDefault);
                    linePoco.EndPosition = pEnd;
                    // Segment LinePocos keep an empty Points list and zero Interval, Length,
                    // Azimuth and StartStation; only StartPosition and EndPosition carry geometry.
                    linePoco.Interval = 0;
                    linePoco.Length = 0;
                    linePoco.Azimuth = new Degree(0);
                    linePoco.StartStation = 0;

                    linePocos.Add(linePoco);
                }
                return linePocos;
            }
            else
            {
                List<LinePoco> lines = new List<LinePoco>();
                // A feature that is not a LineString puts a single null entry into the list,
                // because LineToLinePoco returns null for it.
                lines.Add(LineToLinePoco(geometryFeature, crs, crsDefault));
                return lines;
            }
        }
        /// <summary>
        /// 转换ArcPoco
        /// geometryFeature可能是geometryFeature.Geometry.Type == GeometryType.Arc
        /// 也可能是geometryFeature.Geometry.Type == GeometryType.Circle
        /// 用于转DXF arc和DXF circle
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <param name="crs"></param>
        /// <param name="crsDefault"></param>
        /// <returns></returns>
        public static ArcPoco ArcToArcPoco(IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false)
        {
            // The geometry's Type is checked before the cast. An Arc-typed geometry that is not an
            // Arc instance, or any type other than Arc and Circle, yields null. A null Geometry
            // throws to the caller.
            if (geometryFeature.Geometry.Type == GeometryType.Arc)
            {
                var arc = geometryFeature.Geometry as Arc;
                if (arc == null)
                {
                    return null;
                }
                ArcPoco arcPoco = new ArcPoco();
                arcPoco.Id = geometryFeature.Id;
                arcPoco.Flags = geometryFeature.Flags;
                arcPoco.DataSetId = geometryFeature.DataSetId;
                arcPoco.UpdateTime = geometryFeature.UpdatedUtc;
                if (isDxf)
                {
                    // The name is generated from the Id; in the DXF path the Name and Code
                    // attributes are not read, and the attribute-based fields keep their defaults.
                    arcPoco.Name = "DXFArc" + arcPoco.Id;
                    //如果是DXF的arc
                    arcPoco.Center = new GeometryPointPoco();
                    ServiceMethod.SetCoordinate(arcPoco.Center, arc.Center, crs, crsDefault);
                    arcPoco.Radius = arc.Radius;
                    arcPoco.StartAngle = arc.StartAngle;
                    arcPoco.EndAngle = arc.EndAngle;

                }
                else
                {
                    arcPoco.Name = GetAttribute(geometryFeature, ArcAttribute.Name);
                    arcPoco.Code = GetAttribute(geometryFeature, ArcAttribute.Code);
                    arcPoco.StartPoint = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, ArcAttribute.StartPoint);
                    arcPoco.EndPoint = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, ArcAttribute.EndPoint);
                    arcPoco.CenterPoint = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, ArcAttribute.CenterPoint);
                    arcPoco.ArcPoint = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, ArcAttribute.ArcPoint);
                    // Enum.Parse throws when the attribute text is not a member name, and nothing
                    // here catches it. A non-DXF arc without valid ArcType, ArcDirection or
                    // ArcCenterLiesAtChord attributes therefore makes this method throw.
                    arcPoco.ArcType = (ArcType)Enum.Parse(typeof(ArcType), GetAttribute(geometryFeature, ArcAttribute.ArcType));
                    arcPoco.Direction = (LineDirection)Enum.Parse(typeof(LineDirection), GetAttribute(geometryFeature, ArcAttribute.ArcDirection));
                    arcPoco.ArcCenterLiesAtChord = (ArcCenterLiesAtChord)Enum.Parse(typeof(ArcCenterLiesAtChord), GetAttribute(geometryFeature, ArcAttribute.ArcCenterLiesAtChord));
                    arcPoco.Interval = GetAttributeDouble(geometryFeature, ArcAttribute.Interval);
                    arcPoco.StartStation = GetAttributeDouble(geometryFeature, ArcAttribute.StartStation);
                    arcPoco.Length = GetAttributeDouble(geometryFeature, ArcAttribute.Length);


                    // Both branches fill the same geometric fields, center, radius and angles,
                    // straight from the Arc.
                    arcPoco.Center = new GeometryPointPoco();
                    ServiceMethod.SetCoordinate(arcPoco.Center, arc.Center, crs, crsDefault);
                    arcPoco.Radius = arc.Radius;
                    arcPoco.StartAngle = arc.StartAngle;
                    arcPoco.EndAngle = arc.EndAngle;
                }
                return arcPoco;
            }
            else if (geometryFeature.Geometry.Type == GeometryType.Circle)
            {
                var circle = geometryFeature.Geometry as Circle;
                if (circle == null)
                {
                    return null;
                }
                ArcPoco arcPoco = new ArcPoco();
                arcPoco.Id = geometryFeature.Id;
                arcPoco.Flags = geometryFeature.Flags;
                arcPoco.DataSetId = geometryFeature.DataSetId;
                arcPoco.UpdateTime = geometryFeature.UpdatedUtc;
                if (isDxf)
                {
                    arcPoco.Name = "DXFArc" + arcPoco.Id;
                    //如果是DXF的circle
                    arcPoco.Center = new GeometryPointPoco();
                    ServiceMethod.SetCoordinate(arcPoco.Center, circle.Center, crs, crsDefault);
                    arcPoco.Radius = circle.Radius;
                    // A DXF circle is expressed as a full arc from 0 to 360 under the same DXFArc
                    // naming. A circle outside the DXF path returns null.
                    arcPoco.StartAngle = 0;
                    arcPoco.EndAngle = 360;

                }
                else
                {
                    return null;
                }
                return arcPoco;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 转换TransitionPoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <param name="crs"></param>
        /// <param name="crsDefault"></param>
        /// <returns></returns>
        public static TransitionPoco TransitionToTransitionPoco(IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            var transition = geometryFeature.Geometry as Transition;
            if (transition == null)
            {
                return null;
            }
            // Descriptive fields come from the attributes written by GetTransitionAttributes.
            // Type, direction, end points, azimuth, length and radii come from the Transition
            // geometry.
            TransitionPoco transitionPoco = new TransitionPoco
                       {
                           Id = geometryFeature.Id,
                           Flags = geometryFeature.Flags,
                           DataSetId = geometryFeature.DataSetId,
                           UpdateTime = geometryFeature.UpdatedUtc,
                           Name = GetAttribute(geometryFeature, TransitionAttribute.Name),
                           Code = GetAttribute(geometryFeature, TransitionAttribute.Code),
                           StartPoint = ServiceMethod.GetAttributeTemplte<PointPoco>(geometryFeature, TransitionAttribute.StartPoint),
                           Interval = GetAttributeDouble(geometryFeature, TransitionAttribute.Interval),
                           StartStation = GetAttributeDouble(geometryFeature, TransitionAttribute.StartStation),
                           TransitionType = transition.TransitionType,
                           Direction = transition.Direction,
                           StartPointGeometry = new GeometryPointPoco()
                       };
            // Start and end points go through SetCoordinate, so they are filled the same way as
            // every other converted point.
            ServiceMethod.SetCoordinate(transitionPoco.StartPointGeometry, transition.StartPoint, crs, crsDefault);
            transitionPoco.EndPointGeometry = new GeometryPointPoco();
            ServiceMethod.SetCoordinate(transitionPoco.EndPointGeometry, transition.EndPoint, crs, crsDefault);
            transitionPoco.Azimuth = transition.Azimuth;
            transitionPoco.Length = transition.Length;
            transitionPoco.StartRadius = transition.StartRadius;
            transitionPoco.EndRadius = transition.EndRadius;
            return transitionPoco;
        }
        /// <summary>
        /// 转换transitionPoco
        /// </summary>
        /// <param name="transitionPoco"></param>
        /// <param name="ignore"></param>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        public static Transition TransitionPocoToTransition(this GeometryTransitionPoco transitionPoco, bool ignore, List<Coordinate> coordinates = null)
        {

            // Builds the Transition from the local grid and geographic values of both end points,
            // with the coordinate type fixed to LocalGridStandard. With ignore true the end-point
            // values are passed as 0 and EndPointGeometry is never read, so it may be null. Any
            // exception, such as a null StartPointGeometry, returns null.
            try
            {
                return new Transition(
                    transitionPoco.TransitionType,
                    transitionPoco.Direction,
                    transitionPoco.StartPointGeometry.North,
                    transitionPoco.StartPointGeometry.East,
                    transitionPoco.StartPointGeometry.Elevation,
                    ignore ? 0 : transitionPoco.EndPointGeometry.North,
                    ignore ? 0 : transitionPoco.EndPointGeometry.East,
                    ignore ? 0 : transitionPoco.EndPointGeometry.Elevation,
                    CoordinateType.LocalGridStandard,
                    transitionPoco.Azimuth,
                    transitionPoco.Length,
                    transitionPoco.StartRadius,
                    transitionPoco.EndRadius,
                    coordinates,
                    transitionPoco.StartPointGeometry.Latitude,
                    transitionPoco.StartPointGeometry.Longitude,
                    transitionPoco.StartPointGeometry.Height,
                    ignore ? 0 : transitionPoco.EndPointGeometry.Latitude,
                    ignore ? 0 : transitionPoco.EndPointGeometry.Longitude,
                    ignore ? 0 : transitionPoco.EndPointGeometry.Height);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        #endregion

        #region convert POcoToField

        /// <summary>
        /// 把点Poco对象 转化IGeoFeature对象
        /// </summary>
        /// <param name="geoFeature"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static void GetPointAttributes(IGeoFeature geoFeature, PointPoco point)
        {
            // Writes a PointPoco back into the feature's attribute dictionary, the counterpart of
            // PointToPointPoco's reads. Null input does nothing. Keys are upserted through
            // SetAttribute, so attributes not touched here survive.
            if (geoFeature == null || point == null)
            {
                return;
            }

            // SetAttribute swallows errors, so without a dictionary every write below would be
            // dropped silently.
            if (geoFeature.Attributes == null)
            {
                geoFeature.Attributes = new Dictionary<string, string>();
            }

            SetAttribute(geoFeature, PointAttribute.CreationType, point.PointCreationType.ToString());
            SetAttribute(geoFeature, PointAttribute.Name, point.Name);
            SetAttribute(geoFeature, PointAttribute.Code, point.Code);
            // NaN is stored as an empty string and other doubles in the invariant culture, so 1.5
            // is stored as 1.5 even where the current culture uses a decimal comma.
            SetAttribute(geoFeature, PointAttribute.AntennaHeight, double.IsNaN(point.AntennaHeight) ? string.Empty : point.AntennaHeight.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.HPrecision, double.IsNaN(point.HPrecision) ? string.Empty : point.HPrecision.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VPrecision, double.IsNaN(point.VPrecision) ? string.Empty : point.VPrecision.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.NumberOfSatellites, double.IsNaN((double)point.NumberOfSatellites) ? string.Empty : point.NumberOfSatellites.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.PDOP, double.IsNaN(point.PDOP) ? string.Empty : point.PDOP.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.HDOP, double.IsNaN(point.HDOP) ? string.Empty : point.HDOP.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VDOP, double.IsNaN(point.VDOP) ? string.Empty : point.VDOP.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.RMS, double.IsNaN(point.RMS) ? string.Empty : point.RMS.ToString(CultureInfo.InvariantCulture));
            // Variance-covariance terms use a custom format with up to eleven decimals and never
            // an exponent. For example, 0.000012345678912345 is stored as 0.00001234568 and 0.5 as
            // 0.5, whereas the default format would switch to E notation for such small values.
            SetAttribute(geoFeature, PointAttribute.VCVxx, double.IsNaN(point.VCVxx) ? string.Empty : point.VCVxx.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VCVxy, double.IsNaN(point.VCVxy) ? string.Empty : point.VCVxy.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VCVxz, double.IsNaN(point.VCVxz) ? string.Empty : point.VCVxz.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VCVyy, double.IsNaN(point.VCVyy) ? string.Empty : point.VCVyy.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VCVyz, double.IsNaN(point.VCVyz) ? string.Empty : point.VCVyz.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VCVzz, double.IsNaN(point.VCVzz) ? string.Empty : point.VCVzz.ToString("0." + new string('#', 11), CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.UnitVariance, double.IsNaN(point.UnitVariance) ? string.Empty : point.UnitVariance.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SolutionType, point.SolutionType);
            SetAttribute(geoFeature, PointAttribute.Azimuth, double.IsNaN(point.Azimuth) ? string.Empty : point.Azimuth.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFDeltas_DeltaX, double.IsNaN(point.ECEFDeltaX) ? string.Empty : point.ECEFDeltaX.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFDeltas_DeltaY, double.IsNaN(point.ECEFDeltaY) ? string.Empty : point.ECEFDeltaY.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFDeltas_DeltaZ, double.IsNaN(point.ECEFDeltaZ) ? string.Empty : point.ECEFDeltaZ.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFX, double.IsNaN(point.ECEFX) ? string.Empty : point.ECEFX.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFY, double.IsNaN(point.ECEFY) ? string.Empty : point.ECEFY.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ECEFZ, double.IsNaN(point.ECEFZ) ? string.Empty : point.ECEFZ.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.NumberOfPositionsUsed, double.IsNaN((double)point.NumberOfPositionsUsed) ? string.Empty : point.NumberOfPositionsUsed.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.OffsetNorth, double.IsNaN(point.OffsetNorth) ? string.Empty : point.OffsetNorth.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.OffsetEast, double.IsNaN(point.OffsetEast) ? string.Empty : point.OffsetEast.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.OffsetUp, double.IsNaN(point.OffsetUp) ? string.Empty : point.OffsetUp.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SourcePoint, point.SourcePoint);
            SetAttribute(geoFeature, PointAttribute.OffsetAzimuth, double.IsNaN(point.OffsetAzimuth) ? string.Empty : point.OffsetAzimuth.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.OffsetHD, double.IsNaN(point.OffsetHD) ? string.Empty : point.OffsetHD.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.OffsetVD, double.IsNaN(point.OffsetVD) ? string.Empty : point.OffsetVD.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ReferenceFrame, point.ReferenceSystemReferenceFrame);
            SetAttribute(geoFeature, PointAttribute.ReferenceSystemEpoch, double.IsNaN(point.ReferenceSystemEpoch) ? string.Empty : point.ReferenceSystemEpoch.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ReferenceSystemTectonicPlate, point.ReferenceSystemTectonicPlate);
            SetAttribute(geoFeature, PointAttribute.RTXPositionType, point.RtxPositionType);
            SetAttribute(geoFeature, PointAttribute.LatitudeRTX, double.IsNaN(point.LatitudeRTX) ? string.Empty : point.LatitudeRTX.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.LongitudeRTX, double.IsNaN(point.LongitudeRTX) ? string.Empty : point.LongitudeRTX.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.HeightRTX, double.IsNaN(point.HeightRTX) ? string.Empty : point.HeightRTX.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.HA, double.IsNaN(point.HA) ? string.Empty : point.HA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.VA, double.IsNaN(point.VA) ? string.Empty : point.VA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SD, double.IsNaN(point.SD) ? string.Empty : point.SD.ToString(CultureInfo.InvariantCulture));
            // Enums are stored by member name via ToString, which is the form Enum.TryParse reads
            // back.
            SetAttribute(geoFeature, PointAttribute.Face, point.FaceType.ToString());
            SetAttribute(geoFeature, PointAttribute.FirstHA, double.IsNaN(point.FirstHA) ? string.Empty : point.FirstHA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.FirstVA, double.IsNaN(point.FirstVA) ? string.Empty : point.FirstVA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.FirstSD, double.IsNaN(point.FirstSD) ? string.Empty : point.FirstSD.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.FirstFace, point.FirstFaceType.ToString());
            SetAttribute(geoFeature, PointAttribute.SecondHA, double.IsNaN(point.SecondHA) ? string.Empty : point.SecondHA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SecondVA, double.IsNaN(point.SecondVA) ? string.Empty : point.SecondVA.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SecondSD, double.IsNaN(point.SecondSD) ? string.Empty : point.SecondSD.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SecondFace, point.SecondFaceType.ToString());
            SetAttribute(geoFeature, PointAttribute.LeftRightOffset, double.IsNaN(point.LeftRightOffset) ? string.Empty : point.LeftRightOffset.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.InOutOffset, double.IsNaN(point.InOutOffset) ? string.Empty : point.InOutOffset.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.DownUpOffset, double.IsNaN(point.DownUpOffset) ? string.Empty : point.DownUpOffset.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.InstrumentHeight, double.IsNaN(point.InstrumentHeight) ? string.Empty : point.InstrumentHeight.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.TargetHeight, double.IsNaN(point.TargetHeight) ? string.Empty : point.TargetHeight.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.ScaleFactor, double.IsNaN(point.CombineScaleFactor) ? string.Empty : point.CombineScaleFactor.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.StationName, point.StationName);
            SetAttribute(geoFeature, PointAttribute.StationNorth, double.IsNaN(point.StationNorth) ? string.Empty : point.StationNorth.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.StationEast, double.IsNaN(point.StationEast) ? string.Empty : point.StationEast.ToString(CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.StationElevation, double.IsNaN(point.StationElevation) ? string.Empty : point.StationElevation.ToString(CultureInfo.InvariantCulture));
            // Same yyyyMMddHHmmss invariant format that PointToPointPoco parses. A
            // DateTime.MinValue timestamp is still written, and it reads back as MinValue.
            SetAttribute(geoFeature, PointAttribute.DateTime, point.TimeStampStart.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.DateTimeEnd, point.TimeStampEnd.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            SetAttribute(geoFeature, PointAttribute.SuiteName, point.SuiteName);
            SetAttribute(geoFeature, PointAttribute.ReferenceStationRecordName, point.ReferenceStationRecordName);
            SetAttribute(geoFeature, PointAttribute.ReceiverRecordName, point.ReceiverRecordName);
            SetAttribute(geoFeature, PointAttribute.AntennaRecordName, point.AntennaRecordName);
            SetAttribute(geoFeature, PointAttribute.BaseAntennaRecordName, point.BaseAntennaRecordName);
            SetAttribute(geoFeature, PointAttribute.TotalStationRecordName, point.TotalStationRecordName);
            SetAttribute(geoFeature, PointAttribute.StationRecordName, point.StationRecordName);
            SetAttribute(geoFeature, PointAttribute.TargetRecordName, point.TargetRecordName);
            SetAttribute(geoFeature, PointAttribute.Photo, point.Photo);

        }
        /// <summary>
        /// 把线Poco对象 转化IGeoFeature对象
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="line"></param>
        /// <returns></returns>

        public static IGeoFeature GetLineAttributes(IGeoFeature feature, LinePoco line)
        {
            // Unlike GetPointAttributes, this replaces the whole attribute dictionary, so any keys
            // the feature had before are dropped. It returns the same feature, or null when either
            // argument is null.
            if (feature == null || line == null)
            {
                return null;
            }
            feature.Attributes = new Dictionary<string, string>();

            feature.Attributes.Add(LineAttribute.Name, line.Name);
            feature.Attributes.Add(LineAttribute.Code, line.Code);
            // Start and end positions are stored as JSON via SerialContent, matching the
            // GetAttributeTemplte read in LineToLinePoco.
            feature.Attributes.Add(LineAttribute.StartPoint, ServiceMethod.SerialContent(line.StartPosition));
            feature.Attributes.Add(LineAttribute.EndPoint, ServiceMethod.SerialContent(line.EndPosition));
            feature.Attributes.Add(LineAttribute.Interval, double.IsNaN(line.Interval) ? string.Empty : line.Interval.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(LineAttribute.Length, double.IsNaN(line.Length) ? string.Empty : line.Length.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(LineAttribute.Azimuth, line.Azimuth.Value.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(LineAttribute.StartStation, double.IsNaN(line.StartStation) ? string.Empty : line.StartStation.ToString(CultureInfo.InvariantCulture));
            return feature;
        }
        /// <summary>
        /// 把弧Poco对象 转化IGeoFeature对象
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static IGeoFeature GetArcAttributes(IGeoFeature feature, ArcPoco arc)
        {
            if (feature == null || arc == null)
            {
                return null;
            }
            // Also replaces the dictionary. Only descriptive fields and the nested points are
            // stored; ArcToArcPoco reads center, radius and angles from the Arc geometry instead.
            feature.Attributes = new Dictionary<string, string>();
            feature.Attributes.Add(ArcAttribute.Name, arc.Name);
            feature.Attributes.Add(ArcAttribute.Code, arc.Code);
            feature.Attributes.Add(ArcAttribute.StartPoint, ServiceMethod.SerialContent(arc.StartPoint));
            feature.Attributes.Add(ArcAttribute.EndPoint, ServiceMethod.SerialContent(arc.EndPoint));
            feature.Attributes.Add(ArcAttribute.CenterPoint, ServiceMethod.SerialContent(arc.CenterPoint));
            feature.Attributes.Add(ArcAttribute.ArcPoint, ServiceMethod.SerialContent(arc.ArcPoint));
            // Enum values are stored by member name so ArcToArcPoco's Enum.Parse can read them
            // back. Renaming a member makes previously stored values fail to parse.
            feature.Attributes.Add(ArcAttribute.ArcType, arc.ArcType.ToString());
            feature.Attributes.Add(ArcAttribute.ArcDirection, arc.Direction.ToString());
            feature.Attributes.Add(ArcAttribute.ArcCenterLiesAtChord, arc.ArcCenterLiesAtChord.ToString());
            feature.Attributes.Add(ArcAttribute.Interval, double.IsNaN(arc.Interval) ? string.Empty : arc.Interval.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(ArcAttribute.StartStation, double.IsNaN(arc.StartStation) ? string.Empty : arc.StartStation.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(ArcAttribute.Length, double.IsNaN(arc.Length) ? string.Empty : arc.Length.ToString(CultureInfo.InvariantCulture));

            return feature;

        }
        /// <summary>
        /// 把过渡线Poco对象 转化IGeoFeature对象
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="transition"></param>
        /// <returns></returns>
        public static IGeoFeature GetTransitionAttributes(IGeoFeature feature, TransitionPoco transition)
        {
            if (feature == null || transition == null)
            {
                return null;
            }
            // Replaces the dictionary with exactly the five keys TransitionToTransitionPoco reads
            // from attributes; everything else about a transition lives in its geometry.
            feature.Attributes = new Dictionary<string, string>();
            feature.Attributes.Add(TransitionAttribute.Name, transition.Name);
            feature.Attributes.Add(TransitionAttribute.Code, transition.Code);
            feature.Attributes.Add(TransitionAttribute.StartPoint, ServiceMethod.SerialContent(transition.StartPoint));
            feature.Attributes.Add(TransitionAttribute.Interval, double.IsNaN(transition.Interval) ? string.Empty : transition.Interval.ToString(CultureInfo.InvariantCulture));
            feature.Attributes.Add(TransitionAttribute.StartStation, double.IsNaN(transition.StartStation) ? string.Empty : transition.StartStation.ToString(CultureInfo.InvariantCulture));
            return feature;
        }
        #endregion

        #region Serialize method
        /// <summary>
        /// Thin extension wrappers over JsonNetSerializer. In this class every nested point stored
        /// in an attribute goes through this pair, so a serializer change affects both directions
        /// at once.
        /// </summary>
        public static string SerialContent<T>(this T content)
        {
            return JsonNetSerializer.Serialize<T>(content);
        }

        public static T DeserialContent<T>(this string content)
        {
            return JsonNetSerializer.Deserialize<T>(content);
        }
        #endregion

        #region geometry convert

        /// <summary>
        /// 把IGeoFeature对象转成GeometryPointPoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static GeometryPointPoco PointToGeometryPointPoco(this IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // Lightweight point conversion that sets only the coordinates, Id, DataSetId and Name.
            // A non-point geometry returns null, while an exception returns a new PointPoco. That
            // return compiles because PointPoco derives from GeometryPointPoco, which is also why
            // SetCoordinate accepts a PointPoco.
            try
            {
                var point = geometryFeature.Geometry as Brimeto.Ems.Geometries.Point;
                if (point == null)
                {
                    return null;
                }
                GeometryPointPoco geometryPointPoco = new GeometryPointPoco();
                ServiceMethod.SetCoordinate(geometryPointPoco, point.Coordinate, crs, crsDefault);
                geometryPointPoco.Id = geometryFeature.Id;
                geometryPointPoco.DataSetId = geometryFeature.DataSetId;
                geometryPointPoco.Name = GetAttribute(geometryFeature, PointAttribute.Name);
                return geometryPointPoco;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return new PointPoco();
            }

        }

        /// <summary>
        /// 把IGeoFeature对象转成GeometryLinePoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static GeometryLinePoco LineToGeometryLinePoco(this IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // Vertices become bare GeometryPointPoco objects with coordinates only, without the
            // chainage names LineToLinePoco assigns. There is no try/catch, so a null feature
            // throws.
            var line = geometryFeature.Geometry as Brimeto.Ems.Geometries.LineString;
            if (line == null)
            {
                return null;
            }
            GeometryLinePoco geometryLinePoco = new GeometryLinePoco();
            geometryLinePoco.Id = geometryFeature.Id;
            geometryLinePoco.DataSetId = geometryFeature.DataSetId;
            geometryLinePoco.Points = new List<GeometryPointPoco>();
            for (int i = 0; i < line.Coordinates.Count(); i++)
            {
                GeometryPointPoco pointPoco = new GeometryPointPoco();
                ServiceMethod.SetCoordinate(pointPoco, line.Coordinates[i], crs, crsDefault);
                geometryLinePoco.Points.Add(pointPoco);
            }
            return geometryLinePoco;
        }

        /// <summary>
        /// 把IGeoFeature对象转成GeometryPolygonPoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static GeometryPolygonPoco PolygonToGeometryPolygonPoco(this IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // Only the outer shell is read, cast to LineString, so interior rings do not appear in
            // Points. If the shell repeats its first vertex at the end, that vertex is copied like
            // any other.
            var polygon = geometryFeature.Geometry as Polygon;
            if (polygon == null)
            {
                return null;
            }
            GeometryPolygonPoco geometryPolygonPoco = new GeometryPolygonPoco();
            geometryPolygonPoco.Id = geometryFeature.Id;
            geometryPolygonPoco.DataSetId = geometryFeature.DataSetId;
            geometryPolygonPoco.Points = new List<GeometryPointPoco>();
            for (int i = 0; i < ((Brimeto.Ems.Geometries.LineString)polygon.Shell).Coordinates.Count(); i++)
            {
                GeometryPointPoco pointPoco = new GeometryPointPoco();
                ServiceMethod.SetCoordinate(pointPoco, ((Brimeto.Ems.Geometries.LineString)polygon.Shell).Coordinates[i], crs, crsDefault);
                geometryPolygonPoco.Points.Add(pointPoco);
            }
            return geometryPolygonPoco;
        }

        /// <summary>
        /// 把IGeoFeature对象转成GeometryCirclePoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static GeometryCirclePoco CircleToGeometryCirclePoco(this IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // A non-circle geometry returns null, but an exception returns an empty
            // GeometryCirclePoco.
            try
            {
                var circle = geometryFeature.Geometry as Circle;
                if (circle == null)
                {
                    return null;
                }
                GeometryCirclePoco geometryCirclePoco = new GeometryCirclePoco();
                geometryCirclePoco.Id = geometryFeature.Id;
                geometryCirclePoco.DataSetId = geometryFeature.DataSetId;
                geometryCirclePoco.Center = new GeometryPointPoco();
                ServiceMethod.SetCoordinate(geometryCirclePoco.Center, circle.Center, crs, crsDefault);
                geometryCirclePoco.Radius = circle.Radius;
                return geometryCirclePoco;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return new GeometryCirclePoco();
            }

        }

        /// <summary>
        /// 把IGeoFeature对象转成GeometryArcPoco
        /// </summary>
        /// <param name="geometryFeature"></param>
        /// <returns></returns>
        public static GeometryArcPoco ArcToGeometryArcPoco(this IGeoFeature geometryFeature, ICrs crs = null, ICrs crsDefault = null)
        {
            // Same pattern as the circle conversion, plus the start and end angles copied
            // unchanged from the Arc.
            try
            {
                var arc = geometryFeature.Geometry as Arc;
                if (arc == null)
                {
                    return null;
                }
                GeometryArcPoco geometryArcPoco = new GeometryArcPoco();
                geometryArcPoco.Id = geometryFeature.Id;
                geometryArcPoco.DataSetId = geometryFeature.DataSetId;
                geometryArcPoco.Center = new GeometryPointPoco();
                ServiceMethod.SetCoordinate(geometryArcPoco.Center, arc.Center, crs, crsDefault);
                geometryArcPoco.Radius = arc.Radius;
                geometryArcPoco.StartAngle = arc.StartAngle;
                geometryArcPoco.EndAngle = arc.EndAngle;
                return geometryArcPoco;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return new GeometryArcPoco();
            }

        }

        #endregion



        /// <summary>
        /// Reads back the raw triple from the field group chosen by CoordinateType, the group where
        /// SetCoordinate stored the input. Any other type leaves all three outputs NaN. For
        /// example, an ECEF position returns its X, Y and Z regardless of any derived latitude or
        /// North values.
        /// </summary>
        public static void GetXYZFromPosition(GeometryPointPoco position, out double x, out double y, out double z)
        {
            x = Double.NaN;
            y = Double.NaN;
            z = Double.NaN;
            if (position.CoordinateType == Brimeto.Ems.Definition.CoordinateType.Unknown)
            {
                x = position.Latitude;
                y = position.Longitude;
                z = position.Height;
            }
            else if (position.CoordinateType == Brimeto.Ems.Definition.CoordinateType.LocalGridStandard)
            {
                x = position.North;
                y = position.East;
                z = position.Elevation;
            }
            else if (position.CoordinateType == Brimeto.Ems.Definition.CoordinateType.ECEF)
            {
                x = position.X;
                y = position.Y;
                z = position.Z;
            }
        }

        /// <summary>
        /// 取均值
        /// </summary>
        /// <param name="point0"></param>
        /// <param name="point1"></param>
        /// <returns></returns>
        public static PointPoco AveragePoint(PointPoco point0, PointPoco point1)
        {
            // Convenience overload for two readings that hands the averaging to the list overload;
            // a null argument throws there when its fields are read.
            List<PointPoco> points = new List<PointPoco>();
            points.Add(point0);
            points.Add(point1);
            return AveragePoint(points);
        }

        /// <summary>
        /// 取均值
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static PointPoco AveragePoint(List<PointPoco> points)
        {
            // Null or empty input returns null instead of dividing by a zero count.
            if (points == null || (points != null && points.Count <= 0))
            {
                return null;
            }
            // Sums start from the values of a freshly constructed PointPoco. Every coordinate
            // group, the precisions, PDOP and the angle and distance readings are summed field by
            // field regardless of CoordinateType, so a NaN in any point makes that averaged field
            // NaN.
            PointPoco pointPoco = new PointPoco();
            foreach (PointPoco point in points)
            {
                pointPoco.North += point.North;
                pointPoco.East += point.East;
                pointPoco.Elevation += point.Elevation;

                pointPoco.X += point.X;
                pointPoco.Y += point.Y;
                pointPoco.Z += point.Z;

                pointPoco.Latitude += point.Latitude;
                pointPoco.Longitude += point.Longitude;
                pointPoco.Height += point.Height;

                pointPoco.HPrecision += point.HPrecision;
                pointPoco.VPrecision += point.VPrecision;
                pointPoco.PDOP += point.PDOP;

                pointPoco.LongitudeOriginal += point.LongitudeOriginal;
                pointPoco.LatitudeOriginal += point.LatitudeOriginal;
                pointPoco.HeightOriginal += point.HeightOriginal;

                pointPoco.LongitudeRTX += point.LongitudeRTX;
                pointPoco.LatitudeRTX += point.LatitudeRTX;
                pointPoco.HeightRTX += point.HeightRTX;

                pointPoco.HA += point.HA;
                pointPoco.VA += point.VA;
                pointPoco.SD += point.SD;
                pointPoco.HAPrecision += point.HAPrecision;
                pointPoco.VAPrecision += point.VAPrecision;
                pointPoco.SDPrecision += point.SDPrecision;
            }
            // Each sum is divided by the point count. For example, North values of 100 and 102
            // average to 101 when the accumulator starts at 0.
            pointPoco.North /= points.Count();
            pointPoco.East /= points.Count();
            pointPoco.Elevation /= points.Count();

            pointPoco.X /= points.Count();
            pointPoco.Y /= points.Count();
            pointPoco.Z /= points.Count();

            pointPoco.Latitude /= points.Count();
            pointPoco.Longitude /= points.Count();
            pointPoco.Height /= points.Count();

            pointPoco.HPrecision /= points.Count();
            pointPoco.VPrecision /= points.Count();
            pointPoco.PDOP /= points.Count();

            pointPoco.LongitudeOriginal /= points.Count();
            pointPoco.LatitudeOriginal /= points.Count();
            pointPoco.HeightOriginal /= points.Count();

            pointPoco.LongitudeRTX /= points.Count();
            pointPoco.LatitudeRTX /= points.Count();
            pointPoco.HeightRTX /= points.Count();

            pointPoco.HA /= points.Count();
            pointPoco.VA /= points.Count();
            pointPoco.SD /= points.Count();
            pointPoco.HAPrecision /= points.Count();
            pointPoco.VAPrecision /= points.Count();
            pointPoco.SDPrecision /= points.Count();

            // Identity, timestamps, type and station metadata are copied from the first point, so
            // list order decides them. HDOP, VDOP, RMS and the VCV terms are neither averaged nor
            // copied and keep their freshly constructed values.
            pointPoco.Id = points[0].Id;
            pointPoco.Status = points[0].Status;
            pointPoco.Name = points[0].Name;
            pointPoco.Code = points[0].Code;
            pointPoco.UpdateTime = points[0].UpdateTime;
            pointPoco.TimeStampStart = points[0].TimeStampStart;
            pointPoco.TimeStampEnd = points[0].TimeStampEnd;

            pointPoco.DataSetId = points[0].DataSetId;
            pointPoco.Flags = points[0].Flags;
            pointPoco.CoordinateType = points[0].CoordinateType;
            pointPoco.SourceType = points[0].SourceType;
            pointPoco.SolutionType = points[0].SolutionType;

            pointPoco.AntennaHeight = points[0].AntennaHeight;
            pointPoco.StationName = points[0].StationName;
            pointPoco.StationNorth = points[0].StationNorth;
            pointPoco.StationEast = points[0].StationEast;
            pointPoco.StationElevation = points[0].StationElevation;
            pointPoco.ReferenceSystemReferenceFrame = points[0].ReferenceSystemReferenceFrame;
            pointPoco.ReferenceSystemTectonicPlate = points[0].ReferenceSystemTectonicPlate;
            pointPoco.RtxPositionType = points[0].RtxPositionType;

            return pointPoco;
        }

        /// <summary>
        /// Samples an arc around the center (x, y) into a list of coordinates. The angular span is
        /// end minus start, wrapped by ModPositive. It is cut into 5-degree steps, but a span
        /// giving fewer than 36 steps uses exactly 36 smaller steps.
        /// </summary>
        public static List<Coordinate> GetArcCoordinates(double x, double y, double z, double radius, double startAngle, double endAngle, ICrs crs)
        {
            List<Coordinate> coordinates = new List<Coordinate>();
            double step = 5;
            double angle = MathTool.ModPositive((endAngle - startAngle)
                                    , 360);
            // Example: a 90-degree span gives 18 steps, so count becomes 36 with a step of 2.5. A
            // 270-degree span keeps count 54 at step 5. A zero span gives step 0 and 37 copies of
            // the start point.
            int count = (int)(angle / step);
            if (count < 36)
            {
                count = 36;
                step = angle / count;
            }
            // The part of the span not covered by whole steps; it is 0 after the 36-step
            // adjustment. For a 272-degree span, 54 steps of 5 cover 270 and dpt is 2.
            double dpt = angle - step * count;
            // Both angles are converted with CogoManager before sampling; the loop then walks down
            // from the converted start by one step each time.
            double start = CogoManager.TransformCartesianAngleAndGeographicAngle(startAngle);
            double end = CogoManager.TransformCartesianAngleAndGeographicAngle(endAngle);
            // count + 1 samples, covering both ends of the stepped range: 37 in the 90-degree
            // example and 55 in the 270-degree one.
            for (int index = 0; index <= count; index++)
            {
                coordinates.Add(CalcArcCoordinate(x, y, z, MathTool.ModPositive(start - step * index, 360), radius, crs));
            }
            // When whole steps fall short of the span, the converted end angle is appended as the
            // final sample; the 272-degree example yields 56 points.
            if (dpt > 0)
            {
                coordinates.Add(CalcArcCoordinate(x, y, z, MathTool.ModPositive(end, 360), radius, crs));
            }
            return coordinates;
        }


        /// <summary>
        /// Samples a full circle at 72 fixed 5-degree steps, from 0 to 355, then repeats the first
        /// sample. The result is 73 coordinates forming a closed ring. Unlike GetArcCoordinates,
        /// the angles are not passed through the CogoManager angle conversion.
        /// </summary>
        public static List<Coordinate> GetCircleCoordinates(double x, double y, double z, double radius, ICrs crs)
        {
            List<Coordinate> coordinates = new List<Coordinate>();
            int count = 72;
            double step = 360.0 / count;
            Coordinate point = null;
            for (int index = 0; index < count; index++)
            {
                Coordinate c = CalcArcCoordinate(x, y, z, step * index, radius, crs);
                coordinates.Add(c);
                if (index == 0)
                {
                    point = c;
                }
            }
            // The first Coordinate object itself is appended again, not a copy, so the ring's last
            // entry is the same instance as its first.
            coordinates.Add(point);
            return coordinates;
        }

        /// <summary>
        /// Computes one sample from the center, a direction and a radius via CogoManager.CalcPoint,
        /// with 0 as the last distance argument. The center is handed over as (y, x, z). tar.Y is
        /// then used as the first, north, value both in the transform and in the returned local
        /// grid coordinate. This matches SetCoordinate, which reads a LocalGridStandard
        /// coordinate's X as North.
        /// </summary>
        private static Coordinate CalcArcCoordinate(double x, double y, double z
                                                        , double angle, double radius, ICrs crs)
        {
            double outX = 0;
            double outY = 0;
            double outZ;
            IHasXYZ tar = CogoManager.CalcPoint(CogoManager.CreateXYZ(y, x, z), new Degree(angle), new Meter(radius), new Meter(0));
            // WGS84 input looks up no coordinate system, so the geographic fields stay 0.
            if (crs != null)
                crs.Transform(CoordinateTypes.OrientatedNEE, tar.Y, tar.X, tar.Z, CoordinateTypes.ReferenceGlobalLLH, out outX, out outY, out outZ);
            // outX and outY carry the first two transformed geographic outputs. z is used only for
            // the computation, and the transformed height outZ is not passed on.
            return new Coordinate(tar.Y, tar.X, CoordinateType.LocalGridStandard, outX, outY);
        }

        /// <summary>
        /// A小于B的比较
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsDistanceLessThan(this double a, double b)
        {

            // True only when a is smaller than b by more than the tolerance: a = 0.99998 with b =
            // 1 is true, a = 0.999995 is not. A NaN operand makes this and every other comparison
            // here false.
            return (a - b) < -EPS; //a<b
        }

        /// <summary>
        /// A大于B的比较
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsDistanceLargerThan(this double a, double b)
        {
            // True only when a exceeds b by more than 1e-5; for example, 1.00002 against 1 is
            // true.
            return (a - b) > EPS;
        }

        /// <summary>
        /// 只要输入参数是距离是使用此方法进行比较，
        /// 使用方法如：if(ServiceMethod.IsDistanceEqual(a,b)){...}没问题的
        /// 当返回｜a-b｜<1e-05时,我们认为a==b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsDistanceEqual(this double a, double b)
        {
            // Inclusive band: a difference of exactly EPS still counts as equal. For finite values
            // exactly one of less, equal and larger therefore holds.
            return (Math.Abs(a - b) <= EPS);
        }

        /// <summary>
        /// 只要输入参数是距离是使用此方法进行比较，
        /// 使用方法如：if(ServiceMethod.IsDistanceLessThanOrEqual(a,b)){...}没问题的
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsDistanceLessThanOrEqual(this double a, double b)
        {
            // Equivalent to a - b <= EPS; for example, 1.000008 against 1 is true.
            return IsDistanceLessThan(a, b) || IsDistanceEqual(a, b);
        }

        /// <summary>
        /// 只要输入参数是距离是使用此方法进行比较，
        /// 使用方法如：if(ServiceMethod.IsDistanceLargerThanOrEqual(a,b)){...}没问题的
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsDistanceLargerThanOrEqual(this double a, double b)
        {
            // Equivalent to a - b >= -EPS; for example, 0.999992 against 1 is true.
            return IsDistanceLargerThan(a, b) || IsDistanceEqual(a, b);
        }


        public static string GetReferenceStationRecordName(this Brimeto.Ems.Definition.ReferenceStation referenceStation)
        {
            // Comma-joined ID, latitude and longitude with ten decimals, then height and antenna
            // height with four. Changing any format gives the same station a different name, so
            // names built before and after the change would not match.
            return string.Join(",", referenceStation.ID.ToInvariantString(),
                   referenceStation.Latitude.ToInvariantString("F10"),
                   referenceStation.Longtitude.ToInvariantString("F10"),
                   referenceStation.Height.ToInvariantString("F4"),
                   referenceStation.AntennaHeight.ToInvariantString("F4"));

        }



        /// <summary>
        /// 获取天线测回的名称
        /// </summary>
        /// <param name="antennaRecord"></param>
        /// <returns></returns>
        public static string GetAntennaRecordName(this AntennaRecord antennaRecord)
        {
            // The name is the plain concatenation of serial number, antenna id and reduced height
            // with no separator: receiver SN1, antenna A2 and height 1.5 give SN1A21.5.
            return GetAntennaRecordName(antennaRecord.ReceiverSerialNumber, antennaRecord.AntennaNumber, antennaRecord.ReducedHeight);
        }


        public static string GetAntennaRecordName(string receiverSerialNumber, string antennaId, double reducedHeight)
        {
            return receiverSerialNumber + antennaId + reducedHeight;

        }

        /// <summary>
        /// 获取测站测回的名称
        /// </summary>
        /// <param name="stationRecord"></param>
        /// <returns></returns>
        public static string GetStationRecordName(this StationRecord stationRecord)
        {
            // Station name followed directly by the azimuth text: ST1 with azimuth 90 gives ST190.
            return GetStationRecordName(stationRecord.StationName, stationRecord.Azimuth);
        }

        public static string GetStationRecordName(string stationName, double azimuth)
        {
            return stationName + azimuth;
        }

        /// <summary>
        /// 获取目标点测回的名称
        /// </summary>
        /// <param name="targetRecord"></param>
        /// <returns></returns>
        public static string GetTargetRecordName(this TargetRecord targetRecord)
        {
            // Same concatenation scheme from serial number, prism constant and target height: TS1,
            // -0.03 and 1.6 give TS1-0.031.6.
            return GetTargetRecordName(targetRecord.TotalStationSerialNumber, targetRecord.PrismConstant, targetRecord.TargetHeight);
        }

        public static string GetTargetRecordName(string totalStationSerialNumber, double prismConstant, double targetHeight)
        {
            return totalStationSerialNumber + prismConstant + targetHeight;
        }

        /// <summary>
        /// 判断解模式中是否有固定基站信息
        /// </summary>
        /// <param name="solutionType"></param>
        /// <returns></returns>
        public static bool hasReferenceStation(this SolutionType solutionType)
        {
            // True for the five listed solution types. Auto, InternalGPS, RTX, SBAS, None and any
            // other value return false.
            if (
                solutionType == SolutionType.RtkFixed
                || solutionType == SolutionType.Differential
                || solutionType == SolutionType.RTKFloat
                || solutionType == SolutionType.DGPS
                || solutionType == SolutionType.HDRTK
              )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// FeatureFlag.All as the expected set matches everything. Otherwise the result is true as
        /// soon as some enum value is reported by Contains for both sets, and false when no such
        /// value exists.
        /// </summary>
        public static bool PointTypeContains(FeatureFlag flagTarget, FeatureFlag flagExpected)
        {
            if (flagExpected == FeatureFlag.All)
            {
                return true;
            }
            foreach (FeatureFlag flag in Enum.GetValues(typeof(FeatureFlag)))
            {
                // None is skipped, so two sets that share nothing but None do not match.
                if (flag == FeatureFlag.None)
                {
                    continue;
                }
                if (flagTarget.Contains(flag) && flagExpected.Contains(flag))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Substring match tried in a fixed order, so the first type whose Name() text occurs in
        /// str wins. A string containing both the Measured and Imported names returns Measured. A
        /// null str throws; no match returns None.
        /// </summary>
        public static FeatureSourceType GetFeatureSourceTypeByString(string str)
        {
            if (str.Contains(FeatureSourceType.Measured.Name()))
            {
                return FeatureSourceType.Measured;
            }
            if (str.Contains(FeatureSourceType.Stakeouted.Name()))
            {
                return FeatureSourceType.Stakeouted;
            }
            if (str.Contains(FeatureSourceType.Imported.Name()))
            {
                return FeatureSourceType.Imported;
            }
            if (str.Contains(FeatureSourceType.KeyIn.Name()))
            {
                return FeatureSourceType.KeyIn;
            }
            if (str.Contains(FeatureSourceType.Calculated.Name()))
            {
                return FeatureSourceType.Calculated;
            }
            if (str.Contains(FeatureSourceType.All.Name()))
            {
                return FeatureSourceType.All;
            }
            return FeatureSourceType.None;
        }

        /// <summary>
        /// Case-insensitive substring match against the SolutionTypeStr values in a fixed order;
        /// null or no match returns None. Because the first hit wins, if one SolutionTypeStr value
        /// occurs inside another, the earlier check claims the string.
        /// </summary>
        public static SolutionType GetSolutionType(string solutionType)
        {

            if (solutionType == null)
            {
                return SolutionType.None;
            }
            // ToLowerInvariant folds case without the current culture's rules, so the same input
            // lowers the same way on every machine.
            string lowerSolTypeStr = solutionType.ToLowerInvariant();
            if (lowerSolTypeStr.Contains(SolutionTypeStr.auto))
            {
                return SolutionType.Auto;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.floatType))
            {
                return SolutionType.RTKFloat;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.differential))
            {
                return SolutionType.Differential;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.dgps))
            {
                return SolutionType.DGPS;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.rtkFixed))
            {
                return SolutionType.RtkFixed;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.hdRtk))
            {
                return SolutionType.HDRTK;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.internalGPS))
            {
                return SolutionType.InternalGPS;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.rtx))
            {
                return SolutionType.RTX;
            }
            else if (lowerSolTypeStr.Contains(SolutionTypeStr.sbas))
            {
                return SolutionType.SBAS;
            }
            else
            {
                return SolutionType.None;
            }
        }

    }
}
