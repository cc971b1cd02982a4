using System;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Lsi;
using Brimeto.GeodeticXWrapper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The coordinate-system engine stand-in (stubs/GeodeticX), driven the way 008's CrsManager and
    /// CoreXManager drive it: an empty system filled in by setters, turned into a CSIB blob, and a
    /// transformer made from that blob.
    /// </summary>
    public class GeodeticXTests
    {
        const double Degree = Math.PI / 180d;
        const double ArcSecond = Degree / 3600d;

        static ICoordinateSystem EmptySystem()
        {
            var container = new CSMCoordinateSystemContainer();
            Assert.Equal(csmErrorCode.ecsmCSS_NO_ERROR, CsdManagement.csmGetEmptyCoordinateSystem(container));
            return container.GetSelectedRecord();
        }

        static IGeodeticXTransformer CreateTransformer(ICoordinateSystem cs)
        {
            var csib = new CSMCsibBlobContainer();
            Assert.Equal(csmErrorCode.ecsmCSS_NO_ERROR, CsdManagement.csmGetCSIBFromCoordinateSystem(cs, false, null, null, csib));
            var data = new byte[csib.CSIBDataLength];
            System.Runtime.InteropServices.Marshal.Copy(csib.pCSIBData, data, 0, data.Length);
            var pointer = new PointerPointer_IGeodeticXTransformer();
            Assert.Equal(geoErrorCode.egeo_NO_ERROR, GeodeticX.geoCreateTransformer(new GEOCsibBlobContainer((sbyte[])(Array)data), pointer));
            return pointer.@get();
        }

        /// <summary>
        /// WGS 84 to the British National Grid: 7-parameter shift to OSGB 1936 (the reverse of EPSG
        /// 1314, coordinate-frame rotations) on Airy 1830, then Transverse Mercator. Expected values
        /// were worked out by hand formulas: closed-form ECEF, the Helmert matrix, an iterated
        /// ECEF-to-geodetic and the Ordnance Survey's projection series (which reproduce the OS worked
        /// example 651409.903 E, 313177.270 N).
        /// </summary>
        [Fact]
        public void Wgs84PointToNationalGridThroughSevenParameterShift()
        {
            var cs = EmptySystem();
            cs.SetDatumType(csmDatumTypes.csmSevenParameter);
            cs.SetEllipseA(6377563.396);
            cs.SetEllipseInverseFlat(299.3249646);
            cs.SetDatumTranslationX(-446.448);
            cs.SetDatumTranslationY(125.157);
            cs.SetDatumTranslationZ(-542.060);
            cs.SetDatumRotationX(0.1502 * ArcSecond);
            cs.SetDatumRotationY(0.2470 * ArcSecond);
            cs.SetDatumRotationZ(0.8421 * ArcSecond);
            cs.SetDatumScale(1 + 20.4894e-6);
            cs.SetZoneType(csmZoneTypes.TransverseMercator);
            cs.SetZoneOriginLatitude(49 * Degree);
            cs.SetZoneOriginLongitude(-2 * Degree);
            cs.SetZoneOriginScale(0.9996012717);
            cs.SetZoneOriginEast(400000);
            cs.SetZoneOriginNorth(-100000);
            var transformer = CreateTransformer(cs);

            double lat = 52.658007833 * Degree, lon = 1.716073973 * Degree;
            Assert.Equal(geoErrorCode.geoNoError, transformer.Transform(CoordinateTypes.ReferenceGlobalLLH, lat, lon, 0,
                CoordinateTypes.OrientatedNEH, out double north, out double east, out double height));
            Assert.Equal(313180.5972, north, 0.001);
            Assert.Equal(651411.2211, east, 0.001);
            Assert.Equal(-44.6911, height, 0.001);

            Assert.Equal(geoErrorCode.geoNoError, transformer.Transform(CoordinateTypes.OrientatedNEH, north, east, height,
                CoordinateTypes.ReferenceGlobalLLH, out double lat2, out double lon2, out double h2));
            Assert.Equal(lat, lat2, 1e-10);
            Assert.Equal(lon, lon2, 1e-10);
            Assert.Equal(0, h2, 0.0005);
        }

        /// <summary>
        /// Hotine oblique Mercator with the origin at the equator (EPSG guidance note 7-2 example,
        /// Timbalai 1948 / RSO Borneo, false origin 0/0): 679245.73 E, 596562.78 N.
        /// </summary>
        [Fact]
        public void ObliqueMercatorWithOriginAtEquator()
        {
            var cs = EmptySystem();
            cs.SetDatumType(csmDatumTypes.csmThreeParameter);
            cs.SetDatumTranslationX(0);
            cs.SetDatumTranslationY(0);
            cs.SetDatumTranslationZ(0);
            cs.SetEllipseA(6377298.556);
            cs.SetEllipseInverseFlat(300.8017);
            cs.SetZoneType(csmZoneTypes.MercatorAngle);
            cs.SetZoneOriginLatitude(4 * Degree);
            cs.SetZoneOriginLongitude(115 * Degree);
            cs.SetZoneAzimuth((53 + 18 / 60d + 56.9537 / 3600) * Degree);
            cs.SetZoneAzimuthType(csmMercAngleAzimuthType.csmAzimOriginAtEquator);
            cs.SetZoneOriginType(csmMercAngleOriginType.EquatorOrigin);
            cs.SetZoneRectify(true);
            cs.SetZoneOriginScale(0.99984);
            cs.SetZoneOriginEast(0);
            cs.SetZoneOriginNorth(0);
            var transformer = CreateTransformer(cs);

            Assert.Equal(geoErrorCode.geoNoError, transformer.Transform(CoordinateTypes.LocalLLH,
                (5 + 23 / 60d + 14.1129 / 3600) * Degree, (115 + 48 / 60d + 19.8196 / 3600) * Degree, 0,
                CoordinateTypes.OrientatedNEH, out double north, out double east, out _));
            Assert.Equal(596562.78, north, 0.01);
            Assert.Equal(679245.73, east, 0.01);
        }
    }
}
