using System;
using System.Collections.Generic;
using Brimeto.Ems;
using Base = Brimeto.Ems.Base;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Units;
using Brimeto.Ems.Lsl;
using Xunit;

namespace Tests
{
    public class EmsCoreTests
    {
        private static CalibrationPointPair Pair(double n1, double e1, double h1, double n2, double e2, double h2)
        {
            return new CalibrationPointPair
            {
                PointSource = new CalibrationPoint { North = n1, East = e1, Elev = h1 },
                PointTarget = new CalibrationPoint { North = n2, East = e2, Elev = h2 }
            };
        }

        // Four corners of a 100 m square (centroid N 1050, E 1050), mapped by hand: turned 30°
        // clockwise about the centroid ((e, n) -> (e·cos30 + n/2, n·cos30 - e/2)), scaled by 2,
        // shifted E +20 and N -10; heights raised by 5. E.g. N1000/E1000: offset (-50, -50) ->
        // (-68.301, -18.301) -> (-136.603, -36.603) -> E933.397/N1003.397.
        [Fact]
        public void SiteCalibrate_FourPoints_RecoversRotationScaleShiftAndHeight()
        {
            var pairs = new List<CalibrationPointPair>
            {
                Pair(1000, 1000, 100, 1003.3974596215561, 933.3974596215561, 105),
                Pair(1000, 1100, 101, 903.3974596215561, 1106.6025403784439, 106),
                Pair(1100, 1100, 102, 1076.6025403784439, 1206.6025403784439, 107),
                Pair(1100, 1000, 103, 1176.6025403784439, 1033.3974596215561, 108),
            };

            var result = CalculationManager.SiteCalibrate(pairs, 1e-6, 20);

            Assert.NotNull(result);
            Assert.True(result.Converged);
            Assert.Equal(1050, result.HorOriginNorth, 6);
            Assert.Equal(1050, result.HorOriginEast, 6);
            Assert.Equal(2.0, result.Scale, 6);
            Assert.Equal(Math.PI / 6, result.Rotation, 6);
            Assert.Equal(-10, result.TransNorth, 4);
            Assert.Equal(20, result.TransEast, 4);
            Assert.Equal(5, result.ConstantAdjustment, 4);
            Assert.Equal(0, result.SlopeNorth, 6);
            Assert.Equal(0, result.SlopeEast, 6);
            Assert.True(result.RMS < 1e-4);
        }

        // One pair fixes only the shift: N +12.5, E -7.25, no turn, unit scale, height +3.
        [Fact]
        public void SiteCalibrate_OnePoint_GivesShiftOnly()
        {
            var result = CalculationManager.SiteCalibrate(new List<CalibrationPointPair> { Pair(500, 400, 10, 512.5, 392.75, 13) });

            Assert.NotNull(result);
            Assert.Equal(12.5, result.TransNorth, 6);
            Assert.Equal(-7.25, result.TransEast, 6);
            Assert.Equal(0, result.Rotation, 9);
            Assert.Equal(1, result.Scale, 9);
            Assert.Equal(3, result.ConstantAdjustment, 6);
        }

        [Fact]
        public void SiteCalibrate_NoUsablePair_ReturnsNull()
        {
            var unused = Pair(1, 2, 3, 4, 5, 6);
            unused.IsInUse = false;

            Assert.Null(CalculationManager.SiteCalibrate(new List<CalibrationPointPair>()));
            Assert.Null(CalculationManager.SiteCalibrate(new List<CalibrationPointPair> { unused }));
        }

        // Start-up: the host composes the core's exports, hands out the shared instance, and after
        // Reset refuses until started again.
        [Fact]
        public void PlatBase_StartsHostServesSharedManagersAndResets()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var factory = PlatBase.GetManager<IGnssInstrumentControllerFactory>();
                Assert.NotNull(factory);
                Assert.Same(factory, PlatBase.GetService<IGnssInstrumentControllerFactory>());
                Assert.Null(factory.GetOrCreate(PositionInstrumentType.None));
            }
            finally
            {
                PlatBase.Reset();
            }
            Assert.Throws<InvalidOperationException>(() => PlatBase.GetService<IGnssInstrumentControllerFactory>());
        }

        // The device's RAM size is the phone's total memory in whole megabytes, as its activity
        // manager reports it, not the part of it that is free.
        [Fact]
        public void DeviceInfo_RAMSize_IsTheTotalMemory()
        {
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                GC.Collect();
                var memory = new Android.App.ActivityManager.MemoryInfo();
                ((Android.App.ActivityManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ActivityService)).GetMemoryInfo(memory);
                Assert.Equal(memory.TotalMem / (1024 * 1024), PlatBase.GetManager<Brimeto.Ems.Bsi.Device.IDeviceInfo>().RAMSize);
            }
            finally
            {
                PlatBase.Reset();
            }
        }

        private static Transition Spiral(TransitionType type, LineDirection direction)
        {
            // Leaves a straight at N1000/E500 heading north, radius 200 reached after 100 m.
            return new Transition(type, direction, 1000, 500, 10, 0, 0, 0, CoordinateType.Grid, 0, 100, 0, 200, null);
        }

        // Clothoid series with A² = R·L = 20000, L = 100: x = L - L⁵/(40A⁴) + L⁹/(3456A⁸) = 99.37681,
        // y = L³/(6A²) - L⁷/(336A⁶) + L¹¹/(42240A¹⁰) = 8.29621; end turn L/(2R) = 0.25 rad = 14.3239°.
        [Fact]
        public void Clothoid_EndPointAndAzimuthMatchSeries()
        {
            var right = Spiral(TransitionType.Clothoid, LineDirection.Right);
            var end = CogoManager.CalcClothoidCoordinate(right, 100);
            Assert.Equal(1099.37681, end.X, 4);
            Assert.Equal(508.29621, end.Y, 4);
            Assert.Equal(14.32394, CogoManager.CalcClothoidAzimuth(right, 100), 4);

            var left = CogoManager.CalcTransitionCoordinateByLength(Spiral(TransitionType.Clothoid, LineDirection.Left), 100);
            Assert.Equal(491.70379, left.Y, 4);
        }

        // Cubic parabola: across = x³/(6RL) = 100³/120000 = 8.33333, turn atan(x²/(2RL)) = atan(0.25).
        [Fact]
        public void CubicParabola_OffsetAndAzimuth()
        {
            var spiral = Spiral(TransitionType.Cubic, LineDirection.Right);
            var end = CogoManager.CalcTransitionCoordinateByLength(spiral, 100);
            Assert.Equal(1100, end.X, 6);
            Assert.Equal(508.33333, end.Y, 4);
            Assert.Equal(14.03624, CogoManager.CalcCubicParabolaAzimuth(spiral, 100), 4);
        }

        // Imported angles: ddd.mmss DMS, gon and radians to decimal degrees; feet to metres and
        // back (a US survey foot is 1200/3937 m, so 30.48 m is 99.9998 of them).
        [Fact]
        public void UnitMethods_ConvertImportedValues()
        {
            Assert.Equal(12.5125, UnitMethods.ConvertToAngleDouble(AngleType.DMS, 12.3045), 9);
            Assert.Equal(-45.2583333, UnitMethods.ConvertToAngleDouble(AngleType.DMS, -45.1530), 6);
            Assert.Equal(90, UnitMethods.ConvertToAngleDouble(AngleType.Gon, 100), 9);
            Assert.Equal(180, UnitMethods.ConvertToAngleDouble(AngleType.Radian, Math.PI), 9);
            Assert.Equal(30.48, UnitMethods.ConvertToMeterDouble(DistanceType.ft_int, 100), 9);
            Assert.Equal(99.9998, UnitMethods.ConvertToDoubleFromMeter(DistanceType.us_ft, 30.48, 4), 9);
        }

        // COGO on a 10 m circle about E0/N0: through E10/N0, E0/N10, E-10/N0 runs counter-clockwise
        // from 0° to 180°; E0/N0 to E3/N4 is 5 m at azimuth atan2(3, 4) = 36.8699°; the 3-4-5
        // triangle has an area of 6 and a perimeter of 12.
        [Fact]
        public void Cogo_ArcDistanceAzimuthAreaPerimeter()
        {
            Base.Interfaces.IHasXYZ center;
            double start, end, radius;
            bool clockwise;
            Assert.True(CogoManager.CalcArcByThreePoints(CogoManager.CreateXYZ(10, 0), CogoManager.CreateXYZ(-10, 0), CogoManager.CreateXYZ(0, 10),
                out center, out start, out end, out radius, out clockwise));
            Assert.Equal(0, center.X, 9);
            Assert.Equal(0, center.Y, 9);
            Assert.Equal(10, radius, 9);
            Assert.False(clockwise);
            Assert.Equal(0, start, 9);
            Assert.Equal(180, end, 9);
            Assert.False(CogoManager.CalcArcByThreePoints(CogoManager.CreateXYZ(0, 0), CogoManager.CreateXYZ(2, 2), CogoManager.CreateXYZ(1, 1),
                out center, out start, out end, out radius, out clockwise));

            Meter distance, deltaZ, slope;
            Degree azimuth;
            double slopeAngle;
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(0, 0, 0), CogoManager.CreateXYZ(3, 4, 5), out distance, out deltaZ, out azimuth, out slope, out slopeAngle);
            Assert.Equal(5, distance.Value, 9);
            Assert.Equal(36.869898, azimuth.Value, 5);
            Assert.Equal(45, slopeAngle, 9);

            var triangle = new List<Base.Interfaces.IHasXYZ> { CogoManager.CreateXYZ(0, 0), CogoManager.CreateXYZ(3, 0), CogoManager.CreateXYZ(3, 4) };
            Assert.Equal(6, CogoManager.Calc2DArea(triangle).Value, 9);
            Assert.Equal(12, CogoManager.Calc2DPerimeter(triangle).Value, 9);
        }

        // Stored geometry text: grid polygon with a hole (coordinate type 1 = NEE/Grid) and a 3D arc
        // come back equal, and OGC text without a prefix reads as Unknown coordinates.
        [Fact]
        public void Wkt_RoundTripsStoredGeometry()
        {
            var shell = new LinearRing(new Base.Coordinate(0, 0, CoordinateType.Grid), new Base.Coordinate(0, 10, CoordinateType.Grid),
                new Base.Coordinate(10, 10, CoordinateType.Grid), new Base.Coordinate(0, 0, CoordinateType.Grid));
            var hole = new LinearRing(new Base.Coordinate(1, 1, CoordinateType.Grid), new Base.Coordinate(1, 2, CoordinateType.Grid),
                new Base.Coordinate(2, 2, CoordinateType.Grid), new Base.Coordinate(1, 1, CoordinateType.Grid));
            var polygon = new Polygon(shell, hole);
            var text = Base.Interfaces.Wkt.Serialize(polygon);
            Assert.Equal("SRID=1;POLYGON ((0 0, 0 10, 10 10, 0 0), (1 1, 1 2, 2 2, 1 1))", text);
            Assert.True(polygon.Equals(Base.Interfaces.Wkt.DeSerialize(text)));

            var arc = new Arc(new Base.CoordinateZ(100.5, 200.25, 3, CoordinateType.Grid), 12.5, 30, 120, new List<Base.Coordinate>());
            var back = (Arc)Base.Interfaces.Wkt.DeSerialize(arc.ToWktString());
            Assert.True(arc.Equals(back));
            Assert.Equal(3, ((Base.CoordinateZ)back.Center).Z);

            var point = (Point)Base.Interfaces.Wkt.DeSerialize("POINT Z (1.5 2.5 3.5)");
            Assert.Equal(CoordinateType.Unknown, point.Coordinate.CoordinateType);
            Assert.Throws<FormatException>(() => Base.Interfaces.Wkt.DeSerialize("POINT (1 2"));
        }

        // Logging: a logger tagged with its type writes through the DefaultTracer in the
        // tracer's format, formatting arguments invariantly; entries below the tracer's level
        // (Info by default) are dropped.
        [Fact]
        public void Log_WritesThroughTracerAtItsLevel()
        {
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.StreamWriter(stream) { AutoFlush = true };
            var tracer = new Brimeto.Ems.Cross.DefaultTracer(() => writer);
            lock (Brimeto.Ems.Cross.Log.Tracers)
                Brimeto.Ems.Cross.Log.Tracers.Add(tracer);
            try
            {
                var logger = Brimeto.Ems.Cross.Log.Logger<EmsCoreTests>();
                logger.Debug("hidden");
                logger.Info("imported {0} points", 1.5);
                Brimeto.Ems.Cross.Log.Logger("SQL").Error("failed");
            }
            finally
            {
                lock (Brimeto.Ems.Cross.Log.Tracers)
                    Brimeto.Ems.Cross.Log.Tracers.Remove(tracer);
            }
            var lines = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("][I][EmsCoreTests]: imported 1.5 points", lines[0]);
            Assert.EndsWith("][E][SQL]: failed", lines[1]);
        }

        // A pair left out of the calibration does not count in its RMS: the four corners above
        // fit exactly, so the RMS stays near zero with a fifth pair that is not in use.
        [Fact]
        public void SiteCalibrate_PairNotInUse_IsLeftOutOfTheRms()
        {
            var unused = Pair(1200, 1200, 100, 1300, 1300, 100);
            unused.IsInUse = false;
            var pairs = new List<CalibrationPointPair>
            {
                Pair(1000, 1000, 100, 1003.3974596215561, 933.3974596215561, 105),
                Pair(1000, 1100, 101, 903.3974596215561, 1106.6025403784439, 106),
                Pair(1100, 1100, 102, 1076.6025403784439, 1206.6025403784439, 107),
                Pair(1100, 1000, 103, 1176.6025403784439, 1033.3974596215561, 108),
                unused,
            };

            Assert.True(CalculationManager.SiteCalibrate(pairs, 1e-6, 20).RMS < 1e-4);
        }

        // From latitude/longitude 0/0 (radians) a reading due east lies at a bearing of π/2 and one
        // due north at 0, measured from north clockwise.
        [Fact]
        public void BearingTo_IsFromNorthClockwise()
        {
            IGnssPositionReading At(double latitude, double longitude)
            {
                var reading = (IGnssPositionReading)Activator.CreateInstance(
                    typeof(GnssPositionReadingExtension).Assembly.GetType("Brimeto.Ems.Definition.GnssPositionReading", true), DateTime.Now, DateTime.Now, true);
                reading.Latitude = latitude;
                reading.Longitude = longitude;
                return reading;
            }

            Assert.Equal(Math.PI / 2, GnssPositionReadingExtension.BearingTo(At(0, 0), At(0, 0.001)), 9);
            Assert.Equal(0, GnssPositionReadingExtension.BearingTo(At(0, 0), At(0.001, 0)), 9);
        }

        // An empty point has no box, so a collection holding one is boxed by its other members.
        [Fact]
        public void GeometryCollection_WithAnEmptyPoint_IsBoxedByTheOthers()
        {
            var box = new GeometryCollection(Point.Empty, new Point(new Base.Coordinate(47, 8))).GetBoundingBox();
            Assert.Equal((8, 47, 8, 47), (box.Left, box.Bottom, box.Right, box.Top));
        }

        // Sample standard deviation: 2, 4, 4, 4, 5, 5, 7, 9 have the mean 5 and squared deviations
        // summing to 32, so sqrt(32 / 7) = 2.13809.
        [Fact]
        public void OpticalManager_CalcStd_IsTheSampleStandardDeviation()
        {
            Assert.Equal(2.13809, Brimeto.Ems.Algorithms.Optical.OpticalManager.CalcStd(new List<double> { 2, 4, 4, 4, 5, 5, 7, 9 }), 5);
        }
    }
}
