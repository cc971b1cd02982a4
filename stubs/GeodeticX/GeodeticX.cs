// Stand-in for the maker's native GeodeticX library and its C# wrapper: it builds a transformer
// from a CSIB blob (see CsdManagement) and converts points between WGS 84, the local datum and the
// grid of a coordinate system. The geodesy is handed on to ProjNET: geodetic <-> ECEF, the
// 3- and 7-parameter datum shift and the map projections it has. Grid files of the maker's own
// formats (datum grids, RTD, geoid, shift and projection grids) can't be read here: a system that
// needs one for its positions gets no transformer, and one with a geoid converts no elevations.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Lsi;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using CoreX = Brimeto.Ems.CoreX;
using CoordinateSystem = Brimeto.CsdManagementWrapper.CoordinateSystem;

namespace Brimeto.GeodeticXWrapper
{
    public static class GeodeticX
    {
        public static geoErrorCode geoCreateTransformer(GEOCsibBlobContainer csib, PointerPointer_IGeodeticXTransformer transformer)
        {
            var cs = CoordinateSystem.FromCsib(csib.Data);
            if (cs == null)
            {
                return geoErrorCode.egeo_INVALID_CSIB;
            }
            var result = Transformer.Create(cs, out var created);
            transformer.Value = created;
            return result;
        }
    }

    public class GEOCsibBlobContainer
    {
        internal readonly byte[] Data;

        public GEOCsibBlobContainer(sbyte[] data)
        {
            Data = (byte[])(Array)data;
        }
    }

    public class PointerPointer_IGeodeticXTransformer
    {
        internal IGeodeticXTransformer Value;

        public IGeodeticXTransformer @get() => Value;
    }

    /// <summary>
    /// Latitudes and longitudes are radians, lengths metres; a grid point is (north, east, height).
    /// ITRF 2008 is taken as WGS 84, and epochs pass through unchanged (no velocity model).
    /// </summary>
    public interface IGeodeticXTransformer : IDisposable
    {
        geoErrorCode Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ, CoordinateTypes toType, out double toX, out double toY, out double toZ);

        geoErrorCode Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ, CoordinateTypes toType, ref double toTime, ref double toX, ref double toY, ref double toZ);

        /// <summary>Grid scale factor times elevation factor at the point: grid distance over ground distance.</summary>
        geoErrorCode CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor);
    }

    /// <summary>
    /// 3- or 7-parameter shift from WGS 84 to the local datum, coordinate-frame rotations in
    /// radians: X' = T + scale * R * X, R = [[1, rz, -ry], [-rz, 1, rx], [ry, -rx, 1]].
    /// </summary>
    internal struct Helmert
    {
        public double Tx, Ty, Tz, Rx, Ry, Rz, Scale;

        public Helmert(double tx, double ty, double tz, double rx, double ry, double rz, double scale)
        {
            Tx = tx; Ty = ty; Tz = tz; Rx = rx; Ry = ry; Rz = rz; Scale = scale;
        }

        /// <summary>The opposite direction: T' = -R^T T / scale, rotations negated, scale inverted.</summary>
        public Helmert Reverse() => new Helmert(
            -(Tx - Rz * Ty + Ry * Tz) / Scale, -(Rz * Tx + Ty - Rx * Tz) / Scale, -(-Ry * Tx + Rx * Ty + Tz) / Scale,
            -Rx, -Ry, -Rz, 1d / Scale);

        public void Store(ICoordinateSystem cs, bool sevenParameters)
        {
            cs.SetDatumTranslationX(Tx);
            cs.SetDatumTranslationY(Ty);
            cs.SetDatumTranslationZ(Tz);
            if (sevenParameters)
            {
                cs.SetDatumRotationX(Rx);
                cs.SetDatumRotationY(Ry);
                cs.SetDatumRotationZ(Rz);
                cs.SetDatumScale(Scale);
            }
        }
    }

    internal sealed class Transformer : IGeodeticXTransformer
    {
        const double Degree = Math.PI / 180d;

        static readonly CoordinateSystemFactory Factory = new CoordinateSystemFactory();

        static readonly CoordinateTransformationFactory Transformations = new CoordinateTransformationFactory();

        static readonly MathTransform Wgs84ToEcef = Transformations.CreateFromCoordinateSystems(
            GeographicCoordinateSystem.WGS84, GeocentricCoordinateSystem.WGS84).MathTransform;

        readonly CoordinateSystem cs;
        MathTransform shift;              // WGS 84 ECEF -> local ECEF; null when the datums coincide
        MathTransform localToEcef;        // local (lon, lat, h) in degrees -> local ECEF
        MathTransform projection;         // local (lon, lat) in degrees -> (east, north); null without a projection
        double projectionScale = 1d;      // applied about the false origin (Lambert with one parallel)
        double offsetEast, offsetNorth;   // added after the projection (Hotine with the origin at the equator)
        double groundOriginNorth, groundOriginEast, groundScale = 1d;
        double semiMajor, eccentricitySquared;

        Transformer(CoordinateSystem cs)
        {
            this.cs = cs;
        }

        internal static geoErrorCode Create(CoordinateSystem cs, out IGeodeticXTransformer transformer)
        {
            transformer = null;
            if (cs.DatumLatitudeShiftGridFileName().Length > 0 || cs.DatumRtdFileName().Length > 0 ||
                cs.ZoneShiftGridFileName().Length > 0 || cs.ZoneGridFileName().Length > 0)
            {
                return geoErrorCode.egeo_GEODATA_NOT_AVAILABLE;
            }
            var t = new Transformer(cs);
            var result = t.Setup();
            if (result == geoErrorCode.geoNoError)
            {
                transformer = t;
            }
            return result;
        }

        geoErrorCode Setup()
        {
            // Datum shift.
            var datumType = cs.DatumType();
            if (datumType == CoreX.DatumType.Molodensky || datumType == CoreX.DatumType.SevenParameter)
            {
                bool seven = datumType == CoreX.DatumType.SevenParameter;
                // ProjNET shifts toward WGS 84 with position-vector rotations in arc seconds; handing
                // it the stored shift with the rotations negated makes its forward step ours.
                const double arcSeconds = 180d * 3600d / Math.PI;
                var toWgs84 = new Wgs84ConversionInfo(Value(cs.DatumTranslationX()), Value(cs.DatumTranslationY()), Value(cs.DatumTranslationZ()),
                    seven ? -Value(cs.DatumRotationX()) * arcSeconds : 0, seven ? -Value(cs.DatumRotationY()) * arcSeconds : 0,
                    seven ? -Value(cs.DatumRotationZ()) * arcSeconds : 0, seven ? (Value(cs.DatumScale(), 1d) - 1d) * 1e6 : 0);
                if (!toWgs84.HasZeroValuesOnly)
                {
                    var datum = Factory.CreateHorizontalDatum("shift", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, Ellipsoid.WGS84, toWgs84);
                    var from = Factory.CreateGeocentricCoordinateSystem("shift", datum, LinearUnit.Metre, PrimeMeridian.Greenwich);
                    shift = Transformations.CreateFromCoordinateSystems(from, GeocentricCoordinateSystem.WGS84).MathTransform;
                }
            }
            else if (datumType != CoreX.DatumType.NoDatum && datumType != CoreX.DatumType.WGS84Datum)
            {
                return geoErrorCode.egeo_GEODATA_NOT_AVAILABLE;
            }

            // Local ellipsoid; a system without one (no datum) stays on WGS 84.
            double a = cs.EllipseA(), inverseFlat = cs.EllipseInverseFlat();
            var ellipsoid = !CoordinateSystem.IsSet(a) || !CoordinateSystem.IsSet(inverseFlat) || datumType == CoreX.DatumType.NoDatum ? Ellipsoid.WGS84
                : inverseFlat == 0 ? Factory.CreateEllipsoid("local", a, a, LinearUnit.Metre)
                : Factory.CreateFlattenedSphere("local", a, inverseFlat, LinearUnit.Metre);
            semiMajor = ellipsoid.SemiMajorAxis;
            eccentricitySquared = 1d - Math.Pow(ellipsoid.SemiMinorAxis / ellipsoid.SemiMajorAxis, 2);
            var localDatum = Factory.CreateHorizontalDatum("local", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, ellipsoid, null);
            var geographic = Factory.CreateGeographicCoordinateSystem("local", AngularUnit.Degrees, localDatum, PrimeMeridian.Greenwich,
                new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
            localToEcef = Transformations.CreateFromCoordinateSystems(geographic,
                Factory.CreateGeocentricCoordinateSystem("local", localDatum, LinearUnit.Metre, PrimeMeridian.Greenwich)).MathTransform;

            // Projection.
            var result = SetupProjection(geographic);
            if (result != geoErrorCode.geoNoError || projection == null || !cs.HasLocalSiteParameters())
            {
                return result;
            }

            // Local site: ground coordinates about the grid position of the project location.
            double lat = cs.LocalSiteLocationLatitude(), lon = cs.LocalSiteLocationLongitude(), h = Value(cs.LocalSiteLocationHeight());
            GeodeticToGrid(lat, lon, out groundOriginNorth, out groundOriginEast, false);
            groundScale = Value(cs.LocalSiteGroundScaleFactor(), 1d);
            if (cs.LocalSiteIsGroundScaleFactorComputed())
            {
                groundScale = PointScale(lat, lon) * ElevationFactor(lat, h);
            }
            return geoErrorCode.geoNoError;
        }

        geoErrorCode SetupProjection(GeographicCoordinateSystem geographic)
        {
            double lat0 = Value(cs.ZoneOriginLatitude()) / Degree, lon0 = Value(cs.ZoneOriginLongitude()) / Degree;
            double k0 = Value(cs.ZoneOriginScale(), 1d), fe = Value(cs.ZoneOriginEast()), fn = Value(cs.ZoneOriginNorth());
            string name;
            var p = new List<ProjectionParameter>();
            switch (cs.ZoneType())
            {
                case csmZoneTypes.csmNoProjection:
                    return geoErrorCode.geoNoError;

                case csmZoneTypes.csmTransverseMercator:
                    name = "transverse_mercator";
                    break;

                case csmZoneTypes.csmMercator:
                    name = "mercator_1sp";
                    break;

                case csmZoneTypes.csmCassiniSoldner:
                    name = "cassini_soldner";
                    break;

                case csmZoneTypes.csmObliqueStereographic:
                case csmZoneTypes.csmRD:
                case csmZoneTypes.csmPoland1965:
                    name = "oblique_stereographic";
                    break;

                case csmZoneTypes.csmLambert:
                case csmZoneTypes.csmAlbersEqualAreaConic:
                    bool twoParallels = cs.ZoneHasNorthParallel() && cs.ZoneHasSouthParallel();
                    name = cs.ZoneType() == csmZoneTypes.csmLambert ? "lambert_conformal_conic_2sp" : "albers_conic_equal_area";
                    p.Add(new ProjectionParameter("standard_parallel_1", twoParallels ? cs.ZoneNorthParallel() / Degree : lat0));
                    p.Add(new ProjectionParameter("standard_parallel_2", twoParallels ? cs.ZoneSouthParallel() / Degree : lat0));
                    if (!twoParallels)
                    {
                        // With one parallel the scale factor is not ProjNET's: it scales about the false origin.
                        projectionScale = k0;
                    }
                    break;

                case csmZoneTypes.csmObliqueMercator:
                    if (cs.ZoneAzimuthType() == csmMercAngleAzimuthType.csmAzimTwoPoints || !CoordinateSystem.IsSet(cs.ZoneAzimuth()))
                    {
                        return geoErrorCode.egeo_UNSUPPORTED_PROJECTION;
                    }
                    // ProjNET counts from the projection centre; an origin at the equator adds the
                    // centre's own distance u_c along the central line.
                    // Rectified coordinates turn by the angle gamma_0 from the skew to the rectified grid.
                    name = "hotine_oblique_mercator_azimuth_center";
                    double azimuth = cs.ZoneAzimuth();
                    double uc = HotineCentre(lat0 * Degree, azimuth, k0, out double gamma0), gamma = cs.ZoneRectify() ? gamma0 : 0d;
                    p.Add(new ProjectionParameter("latitude_of_center", lat0));
                    p.Add(new ProjectionParameter("longitude_of_center", lon0));
                    p.Add(new ProjectionParameter("azimuth", azimuth / Degree));
                    p.Add(new ProjectionParameter("rectified_grid_angle", gamma / Degree));
                    if (cs.ZoneOriginType() == csmMercAngleOriginType.csmOriginAtEquator)
                    {
                        offsetEast = uc * Math.Sin(gamma);
                        offsetNorth = uc * Math.Cos(gamma);
                    }
                    break;

                case csmZoneTypes.csmKROVAK:
                    // The origin longitude counts from Ferro; ProjNET's output is east/north (both
                    // negative), the zone's south/west orientation turns it into southing/westing.
                    name = "krovak";
                    p.Add(new ProjectionParameter("latitude_of_center", lat0));
                    p.Add(new ProjectionParameter("longitude_of_center", lon0 - Value(cs.ZoneFerroConstant()) / Degree));
                    p.Add(new ProjectionParameter("azimuth", CoordinateSystem.IsSet(cs.ZoneAzimuth()) ? cs.ZoneAzimuth() / Degree : 30 + 17 / 60d + 17.30311 / 3600));
                    p.Add(new ProjectionParameter("pseudo_standard_parallel_1", Value(cs.ZoneNorthParallel(), 78.5 * Degree) / Degree));
                    break;

                default:
                    return geoErrorCode.egeo_UNSUPPORTED_PROJECTION;
            }
            if (name != "krovak")
            {
                // Krovak would read these in place of its centre from Ferro.
                p.Add(new ProjectionParameter("latitude_of_origin", lat0));
                p.Add(new ProjectionParameter("central_meridian", lon0));
            }
            p.Add(new ProjectionParameter("scale_factor", k0));
            p.Add(new ProjectionParameter("false_easting", projectionScale == 1d ? fe : 0d));
            p.Add(new ProjectionParameter("false_northing", projectionScale == 1d ? fn : 0d));
            if (projectionScale != 1d)
            {
                offsetEast = fe;
                offsetNorth = fn;
            }
            var projected = Factory.CreateProjectedCoordinateSystem("grid", geographic, Factory.CreateProjection("grid", name, p), LinearUnit.Metre,
                new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
            projection = Transformations.CreateFromCoordinateSystems(geographic, projected).MathTransform;
            return geoErrorCode.geoNoError;
        }

        /// <summary>u_c and gamma_0 of the Hotine oblique Mercator (EPSG guidance note 7-2, method 9812).</summary>
        double HotineCentre(double latc, double azimuth, double kc, out double gamma0)
        {
            double a = semiMajor, e2 = eccentricitySquared;
            double sin = Math.Sin(latc), cos = Math.Cos(latc);
            double b = Math.Sqrt(1d + e2 * Math.Pow(cos, 4) / (1d - e2));
            double bigA = a * b * kc * Math.Sqrt(1d - e2) / (1d - e2 * sin * sin);
            double d = Math.Max(1d, b * Math.Sqrt(1d - e2) / (cos * Math.Sqrt(1d - e2 * sin * sin)));
            gamma0 = Math.Asin(Math.Sin(azimuth) / d);
            return bigA / b * Math.Atan2(Math.Sqrt(d * d - 1d), Math.Cos(azimuth)) * Math.Sign(latc);
        }

        static double Value(double value, double unset = 0d) => CoordinateSystem.IsSet(value) ? value : unset;

        #region Transform

        public geoErrorCode Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ, CoordinateTypes toType, out double toX, out double toY, out double toZ)
        {
            toX = toY = toZ = double.NaN;
            var result = ToEcef(fromType, fromX, fromY, fromZ, out var ecef);
            if (result == geoErrorCode.geoNoError)
            {
                result = FromEcef(ecef, toType, out toX, out toY, out toZ);
            }
            return result;
        }

        public geoErrorCode Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ, CoordinateTypes toType, ref double toTime, ref double toX, ref double toY, ref double toZ)
        {
            var result = Transform(fromType, fromX, fromY, fromZ, toType, out double x, out double y, out double z);
            if (result == geoErrorCode.geoNoError)
            {
                toX = x;
                toY = y;
                toZ = z;
            }
            return result;
        }

        public geoErrorCode CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor)
        {
            combinedScaleFactor = 1d;
            var result = Transform(fromType, fromX, fromY, fromZ, CoordinateTypes.LocalLLH, out double lat, out double lon, out double h);
            if (result == geoErrorCode.geoNoError)
            {
                combinedScaleFactor = (projection == null ? 1d : PointScale(lat, lon)) * ElevationFactor(lat, h) *
                    (cs.HasHorizAdjustment() ? cs.HorizAdjustmentScale() : 1d) / groundScale;
            }
            return result;
        }

        geoErrorCode ToEcef(CoordinateTypes type, double x, double y, double z, out double[] ecef)
        {
            ecef = null;
            if (IsElevation(type) && cs.HasGeoid())
            {
                return geoErrorCode.egeo_GEODATA_NOT_AVAILABLE;
            }
            switch (type)
            {
                case CoordinateTypes.ReferenceGlobalXYZ:
                case CoordinateTypes.Itrf08XYZ:
                    ecef = new[] { x, y, z };
                    return geoErrorCode.geoNoError;

                case CoordinateTypes.ReferenceGlobalLLH:
                case CoordinateTypes.ReferenceGlobalLLE:
                case CoordinateTypes.Itrf08LLH:
                    ecef = Wgs84ToEcef.Transform(new[] { y / Degree, x / Degree, z });
                    return geoErrorCode.geoNoError;

                case CoordinateTypes.LocalXYZ:
                    ecef = LocalToWgs84(new[] { x, y, z });
                    return geoErrorCode.geoNoError;

                case CoordinateTypes.LocalLLH:
                case CoordinateTypes.LocalLLE:
                    ecef = LocalToWgs84(localToEcef.Transform(new[] { y / Degree, x / Degree, z }));
                    return geoErrorCode.geoNoError;

                case CoordinateTypes.OrientatedNEH:
                case CoordinateTypes.OrientatedNEE:
                    if (projection == null)
                    {
                        return geoErrorCode.egeo_UNSUPPORTED_COORDINATE_TYPE;
                    }
                    GridToGeodetic(x, y, out double lat, out double lon);
                    double h = type == CoordinateTypes.OrientatedNEE ? z - VerticalAdjustment(x, y) : z;
                    ecef = LocalToWgs84(localToEcef.Transform(new[] { lon / Degree, lat / Degree, h }));
                    return geoErrorCode.geoNoError;

                default:
                    return geoErrorCode.egeo_UNSUPPORTED_COORDINATE_TYPE;
            }
        }

        geoErrorCode FromEcef(double[] ecef, CoordinateTypes type, out double x, out double y, out double z)
        {
            x = y = z = double.NaN;
            if (IsElevation(type) && cs.HasGeoid())
            {
                return geoErrorCode.egeo_GEODATA_NOT_AVAILABLE;
            }
            double[] r;
            switch (type)
            {
                case CoordinateTypes.ReferenceGlobalXYZ:
                case CoordinateTypes.Itrf08XYZ:
                    r = ecef;
                    break;

                case CoordinateTypes.ReferenceGlobalLLH:
                case CoordinateTypes.ReferenceGlobalLLE:
                case CoordinateTypes.Itrf08LLH:
                    r = Invert(Wgs84ToEcef, ecef, true);
                    r = new[] { r[1] * Degree, r[0] * Degree, r[2] };
                    break;

                case CoordinateTypes.LocalXYZ:
                    r = Wgs84ToLocal(ecef);
                    break;

                case CoordinateTypes.LocalLLH:
                case CoordinateTypes.LocalLLE:
                    r = Invert(localToEcef, Wgs84ToLocal(ecef), true);
                    r = new[] { r[1] * Degree, r[0] * Degree, r[2] };
                    break;

                case CoordinateTypes.OrientatedNEH:
                case CoordinateTypes.OrientatedNEE:
                    if (projection == null)
                    {
                        return geoErrorCode.egeo_UNSUPPORTED_COORDINATE_TYPE;
                    }
                    var llh = Invert(localToEcef, Wgs84ToLocal(ecef), true);
                    GeodeticToGrid(llh[1] * Degree, llh[0] * Degree, out double north, out double east, true);
                    r = new[] { north, east, type == CoordinateTypes.OrientatedNEE ? llh[2] + VerticalAdjustment(north, east) : llh[2] };
                    break;

                default:
                    return geoErrorCode.egeo_UNSUPPORTED_COORDINATE_TYPE;
            }
            if (r.Any(double.IsNaN))
            {
                return geoErrorCode.egeo_TRANSFORMATION_FAILED;
            }
            x = r[0];
            y = r[1];
            z = r[2];
            return geoErrorCode.geoNoError;
        }

        /// <summary>Without a geoid model an elevation is the ellipsoidal height.</summary>
        static bool IsElevation(CoordinateTypes type) =>
            type == CoordinateTypes.ReferenceGlobalLLE || type == CoordinateTypes.LocalLLE || type == CoordinateTypes.OrientatedNEE;

        double[] Wgs84ToLocal(double[] ecef) => shift == null ? ecef : shift.Transform(ecef);

        double[] LocalToWgs84(double[] local) => shift == null ? local : Invert(shift, local, false);

        /// <summary>
        /// ProjNET's inverse steps are close but not exact (the geocentric one is off by millimetres,
        /// the datum shift one by the square of the rotations); a few rounds against the forward step
        /// bring the result onto it.
        /// </summary>
        static double[] Invert(MathTransform forward, double[] target, bool angular)
        {
            var inverse = forward.Inverse();
            var first = inverse.Transform(target);
            var x = (double[])first.Clone();
            for (int round = 0; round < 3; round++)
            {
                var back = inverse.Transform(forward.Transform(x));
                for (int i = 0; i < x.Length; i++)
                {
                    double d = first[i] - back[i];
                    x[i] += angular && i < 2 ? Math.IEEERemainder(d, 360d) : d;
                }
            }
            return x;
        }

        #endregion Transform

        #region Grid

        /// <summary>Latitude and longitude (radians) to grid north and east, with or without the local site.</summary>
        void GeodeticToGrid(double lat, double lon, out double north, out double east, bool ground)
        {
            var en = projection.Transform(new[] { lon / Degree, lat / Degree });
            east = en[0] * projectionScale + offsetEast;
            north = en[1] * projectionScale + offsetNorth;
            if (cs.ZoneIsSouthGrid())
            {
                north = -north;
            }
            if (cs.ZoneIsWestGrid())
            {
                east = -east;
            }
            if (cs.HasHorizAdjustment())
            {
                HorizontalAdjustment(ref north, ref east, false);
            }
            if (ground)
            {
                north = groundOriginNorth + (north - groundOriginNorth) / groundScale + Value(cs.LocalSiteNorthingOffset());
                east = groundOriginEast + (east - groundOriginEast) / groundScale + Value(cs.LocalSiteEastingOffset());
            }
        }

        void GridToGeodetic(double north, double east, out double lat, out double lon)
        {
            north = groundOriginNorth + (north - Value(cs.LocalSiteNorthingOffset()) - groundOriginNorth) * groundScale;
            east = groundOriginEast + (east - Value(cs.LocalSiteEastingOffset()) - groundOriginEast) * groundScale;
            if (cs.HasHorizAdjustment())
            {
                HorizontalAdjustment(ref north, ref east, true);
            }
            if (cs.ZoneIsSouthGrid())
            {
                north = -north;
            }
            if (cs.ZoneIsWestGrid())
            {
                east = -east;
            }
            var target = new[] { (east - offsetEast) / projectionScale, (north - offsetNorth) / projectionScale };
            var ll = Invert(projection, target, true);
            lat = ll[1] * Degree;
            lon = ll[0] * Degree;
        }

        /// <summary>
        /// 2D Helmert about the origin: scaled, turned by the rotation (clockwise, as an azimuth
        /// turns) and moved by the translation.
        /// </summary>
        void HorizontalAdjustment(ref double north, ref double east, bool inverse)
        {
            double n0 = cs.HorizAdjustmentOriginNorth(), e0 = cs.HorizAdjustmentOriginEast();
            double s = cs.HorizAdjustmentScale(), r = cs.HorizAdjustmentRotation();
            double tn = cs.HorizAdjustmentTranslationNorth(), te = cs.HorizAdjustmentTranslationEast();
            double dn = north - n0, de = east - e0;
            if (!inverse)
            {
                north = n0 + tn + s * (dn * Math.Cos(r) - de * Math.Sin(r));
                east = e0 + te + s * (de * Math.Cos(r) + dn * Math.Sin(r));
            }
            else
            {
                dn -= tn;
                de -= te;
                north = n0 + (dn * Math.Cos(r) + de * Math.Sin(r)) / s;
                east = e0 + (de * Math.Cos(r) - dn * Math.Sin(r)) / s;
            }
        }

        /// <summary>Inclined plane: constant plus the slopes (per unit of distance) from the origin.</summary>
        double VerticalAdjustment(double north, double east)
        {
            if (!cs.HasVertAdjustment())
            {
                return 0d;
            }
            double n0 = cs.VertAdjustmentOriginNorth(), e0 = cs.VertAdjustmentOriginEast();
            double sn = cs.VertAdjustmentSlopeNorth(), se = cs.VertAdjustmentSlopeEast();
            double plane = CoordinateSystem.IsSet(n0) && CoordinateSystem.IsSet(e0) && CoordinateSystem.IsSet(sn) && CoordinateSystem.IsSet(se)
                ? sn * (north - n0) + se * (east - e0) : 0d;
            return cs.VertAdjustmentConstantAdjustment() + plane;
        }

        /// <summary>Point scale factor of the projection along the parallel (conformal: the same in all directions).</summary>
        double PointScale(double lat, double lon)
        {
            const double step = 1e-7;
            var p1 = projection.Transform(new[] { lon / Degree - step / 2, lat / Degree });
            var p2 = projection.Transform(new[] { lon / Degree + step / 2, lat / Degree });
            double gridDistance = Math.Sqrt(Math.Pow(p2[0] - p1[0], 2) + Math.Pow(p2[1] - p1[1], 2)) * projectionScale;
            return gridDistance / (PrimeVerticalRadius(lat) * Math.Cos(lat) * step * Degree);
        }

        /// <summary>Radius over radius plus height, with the Gaussian mean radius of the local ellipsoid.</summary>
        double ElevationFactor(double lat, double h)
        {
            double e2 = eccentricitySquared, sin2 = Math.Pow(Math.Sin(lat), 2);
            double meridian = semiMajor * (1 - e2) / Math.Pow(1 - e2 * sin2, 1.5);
            double radius = Math.Sqrt(meridian * PrimeVerticalRadius(lat));
            return radius / (radius + h);
        }

        double PrimeVerticalRadius(double lat) => semiMajor / Math.Sqrt(1 - eccentricitySquared * Math.Pow(Math.Sin(lat), 2));

        #endregion Grid

        public void Dispose()
        {
        }
    }
}
