using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Brimeto.Ems;
using Brimeto.Ems.Lsi;
using Xunit;

// The core's host (PlatBase) is one static instance: tests that start and reset it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Coordinate reference systems as the app opens them: PlatBase composes 007 and 008, 008's
    /// CrsManager reads the coordinate-system database and hands out a Crs that transforms points.
    /// </summary>
    public class CrsTests
    {
        /// <summary>
        /// UTM grid coordinates on WGS 84 by the Krueger series (fourth order in the third
        /// flattening n), worked out here independently of the engine.
        /// </summary>
        static void Utm(double latDeg, double lonDeg, double centralMeridianDeg, out double north, out double east)
        {
            const double a = 6378137, f = 1 / 298.257223563, k0 = 0.9996, rad = Math.PI / 180;
            double n = f / (2 - f), n2 = n * n, n3 = n2 * n, n4 = n3 * n;
            double A = a / (1 + n) * (1 + n2 / 4 + n4 / 64);
            double[] alpha =
            {
                n / 2 - 2 * n2 / 3 + 5 * n3 / 16 + 41 * n4 / 180,
                13 * n2 / 48 - 3 * n3 / 5 + 557 * n4 / 1440,
                61 * n3 / 240 - 103 * n4 / 140,
                49561 * n4 / 161280,
            };
            double e = Math.Sqrt(f * (2 - f)), phi = latDeg * rad, lambda = (lonDeg - centralMeridianDeg) * rad;
            double t = Math.Sinh(Math.Atanh(Math.Sin(phi)) - e * Math.Atanh(e * Math.Sin(phi)));
            double xi = Math.Atan2(t, Math.Cos(lambda)), eta = Math.Atanh(Math.Sin(lambda) / Math.Sqrt(1 + t * t));
            double xiSum = xi, etaSum = eta;
            for (int j = 1; j <= 4; j++)
            {
                xiSum += alpha[j - 1] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                etaSum += alpha[j - 1] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            north = k0 * A * xiSum;
            east = 500000 + k0 * A * etaSum;
        }

        [Fact]
        public void UtmZoneFromDatabaseTransformsWgs84PointToGrid()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var crsManager = PlatBase.GetManager<ICrsManager>();
                Assert.Contains("UTM", crsManager.GetSystemNames());

                using (var crs = crsManager.GetCrsByName("UTM", "33 North"))
                {
                    Assert.True(crs.CanTransform);
                    Assert.True(crs.Transform(CoordinateTypes.ReferenceGlobalLLH, 52.25, 16.75, 120,
                        CoordinateTypes.OrientatedNEH, out double north, out double east, out double height));

                    Utm(52.25, 16.75, 15, out double expectedNorth, out double expectedEast);
                    Assert.Equal(expectedNorth, north, 0.002);
                    Assert.Equal(expectedEast, east, 0.002);
                    Assert.Equal(120, height, 0.001);
                }

                Assert.Null(crsManager.GetCrsByName("UTM", "34 North"));
            }
            finally
            {
                PlatBase.Reset();
            }
        }

        /// <summary>
        /// A job on a grid-scale system writes the placeholder "Grid scale 1.0" system (no datum, so
        /// no ellipsoid to write) with its names left empty.
        /// </summary>
        [Fact]
        public void GridScaleSystemIsWrittenToJobXmlWithoutDatum()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var environment = new XElement("Environment");
                PlatBase.GetManager<ICrsManager>().GetJxlFromCrs(environment, Brimeto.Ems.Definition.CoordinateSystemType.Grid, null, false);

                var system = environment.Element("CoordinateSystem");
                Assert.Equal("", system.Element("ZoneName").Value);
                Assert.NotNull(system.Element("Projection"));
            }
            finally
            {
                PlatBase.Reset();
            }
        }

        /// <summary>
        /// A zone written to a JobXML environment and read back (the coordinate-system file job)
        /// still projects as the zone does.
        /// </summary>
        [Fact]
        public void ZoneWrittenToJobXmlReadsBackAsTheSameProjection()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var crsManager = PlatBase.GetManager<ICrsManager>();
                var environment = new XElement("Environment");
                using (var crs = crsManager.GetCrsByName("UTM", "32 North"))
                {
                    // Every type but the grid-scale and no-grid ones writes the system itself.
                    crsManager.GetJxlFromCrs(environment, Brimeto.Ems.Definition.CoordinateSystemType.BroadcastRtcm, crs, false);
                }

                using (var crs = crsManager.GetCrsFromJxl(environment.ToString()))
                {
                    Assert.Equal("32 North", crs.Name);
                    Assert.Equal(ProjectionTypes.TransverseMercator, crs.Projection.Type);
                    Assert.True(crs.Transform(CoordinateTypes.ReferenceGlobalLLH, 47.5, 7.25, 0,
                        CoordinateTypes.OrientatedNEH, out double north, out double east, out _));

                    Utm(47.5, 7.25, 9, out double expectedNorth, out double expectedEast);
                    Assert.Equal(expectedNorth, north, 0.002);
                    Assert.Equal(expectedEast, east, 0.002);
                }
            }
            finally
            {
                PlatBase.Reset();
            }
        }

        /// <summary>
        /// A system read back with no datum (a UTM zone's bytes, its datum type set to none) keeps
        /// its datum's EPSG codes on a WGS 1984 datum of its own; the shared WGS 1984 datum keeps none.
        /// </summary>
        [Fact]
        public void NoDatumSystemKeepsItsEpsgCodesOffTheSharedWgs84Datum()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var crsManager = PlatBase.GetManager<ICrsManager>();
                byte[] bytes;
                using (var utm = crsManager.GetCrsByName("UTM", "31 North"))
                {
                    bytes = crsManager.GetBytesFromCrs(utm);
                }

                // The bytes are the site's JSON text, reversed.
                var site = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(bytes.Reverse().ToArray()));
                site["DatumType"] = -1;
                using (var crs = crsManager.GetCrsFromBytes(Encoding.UTF8.GetBytes(site.ToString()).Reverse().ToArray()))
                {
                    Assert.Equal(6326, crs.Datum.GlobalDatumEPSG);
                    Assert.Equal(0, crsManager.Wgs84Datum.GlobalDatumEPSG);
                }
            }
            finally
            {
                PlatBase.Reset();
            }
        }
    }
}
