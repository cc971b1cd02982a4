using System;
using System.Collections.Generic;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Xunit;

namespace Tests
{
    public class CogoDefineJobsTests : JobsTestBase
    {
        private static List<PointPoco> Save(JobPoco job, params (string Name, double North, double East)[] points)
        {
            var crs = S<ICoordSysService>().GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            var pocos = points.Select(p => new PointPoco { Name = p.Name, North = p.North, East = p.East, Elevation = 10, DataSetId = job.DataSetList[0], CoordinateType = CoordinateType.Grid }).ToList();
            Assert.True(S<IDataService>().SavePoints(pocos, crs, S<ICoordSysService>().DefaultCrs, true).Status.IsSuccess());
            return S<IDataService>().ListPointsOfJob(job, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100)
                .OrderBy(p => p.Name).ToList();
        }

        // North, east, elevation, azimuth to the millimetre (the road engine keeps 4 decimals); NaN: not checked.
        private static void Near(double[] expected, double[] actual)
        {
            for (int i = 0; i < expected.Length; i++)
                if (!double.IsNaN(expected[i]))
                    Assert.Equal(expected[i], actual[i], 3);
        }

        // CogoCalculateAreaPerimeterActivity, 2D, over the points ticked in the job's list.
        [Fact]
        public void AreaAndPerimeter_OfPointsPickedFromTheJob()
        {
            var job = NewJob("Area", "UTM", "33 North");
            var picked = Save(job, ("A", 5790000, 450000), ("B", 5790000, 450040), ("C", 5790030, 450050), ("D", 5790025, 449995))
                .Select(p => (GeometryPointPoco)new PointPoco { North = p.North, East = p.East, Elevation = p.Elevation }).ToList();

            double area = 0, perimeter = 0;
            for (int i = 0; i < picked.Count; i++)
            {
                var (p, q) = (picked[i], picked[(i + 1) % picked.Count]);
                area += (p.East * q.North - q.East * p.North) / 2;
                perimeter += Math.Sqrt(Math.Pow(q.East - p.East, 2) + Math.Pow(q.North - p.North, 2));
            }
            Assert.Equal(Math.Abs(area), Math.Abs(S<IAtomCogoService>().Calc2DArea(picked)), 4);
            Assert.Equal(perimeter, S<IAtomCogoService>().Calc2DPerimeter(picked), 6);
        }

        // DefinePointActivity, a point keyed in by latitude and longitude in a UTM job,
        // saved into the job's key-in data set with its grid values computed.
        [Fact]
        public void PointKeyedInByLatitudeAndLongitude_IsStoredWithItsGridValues()
        {
            var job = NewJob("Key", "UTM", "33 North", FeatureSourceType.Manual);
            var coordSys = S<ICoordSysService>();
            var crs = coordSys.GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            var point = new PointPoco
            {
                Name = "K1", Code = "MARK", SourceType = FeatureSourceType.Manual, Flags = FeatureFlag.Normal,
                DataSetId = S<IDataService>().GetDatasetIdBySourceType(FeatureSourceType.Manual, job.DataSetList),
                CoordinateType = CoordinateType.Geodetic, PointCreationType = PointCreationType.Defined,
                UpdateTime = DateTime.UtcNow, Latitude = 52.25, Longitude = 15, Height = 80,
            };
            Assert.NotEqual(0, point.DataSetId);
            Assert.True(S<IDataService>().SavePoint(point, crs, coordSys.DefaultCrs, true, 0d, true).Status.IsSuccess());

            var stored = S<IDataService>().ListPointsOfJob(job, false, coordSys.DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100).Single();
            Assert.Equal(("K1", "MARK"), (stored.Name, stored.Code));
            // On the central meridian: 500 km east, and north the meridian arc (Helmert's series
            // in the third flattening) times 0.9996.
            const double a = 6378137, f = 1 / 298.257223563;
            double n = f / (2 - f), phi = 52.25 * Math.PI / 180;
            double arc = a / (1 + n) * (1 + n * n / 4 + Math.Pow(n, 4) / 64) * (phi - (1.5 * n - 9 * Math.Pow(n, 3) / 16) * Math.Sin(2 * phi)
                + (15 * n * n / 16 - 15 * Math.Pow(n, 4) / 32) * Math.Sin(4 * phi) - 35 * Math.Pow(n, 3) / 48 * Math.Sin(6 * phi) + 315 * Math.Pow(n, 4) / 512 * Math.Sin(8 * phi));
            var grid = S<IDataService>().GetPoint(stored.Id, crs, coordSys.DefaultCrs);
            Assert.Equal(500000, grid.East, 3);
            Assert.Equal(0.9996 * arc, grid.North, 3);
            Assert.Equal(80, grid.Elevation, 3);
        }

        // A second point keyed in under a name the data set holds is refused.
        [Fact]
        public void PointKeyedInUnderANameTheJobHas_IsRefused()
        {
            var job = NewJob("Twice", "UTM", "33 North", FeatureSourceType.Manual);
            var crs = S<ICoordSysService>().GetCoordSys("UTM", "33 North");
            PointPoco Point() => new PointPoco { Name = "K1", North = 5790000, East = 450000, Elevation = 1, CoordinateType = CoordinateType.Grid,
                DataSetId = S<IDataService>().GetDatasetIdBySourceType(FeatureSourceType.Manual, job.DataSetList) };
            Assert.True(S<IDataService>().SavePoint(Point(), crs, S<ICoordSysService>().DefaultCrs, true, 0d, true).Status.IsSuccess());
            Assert.Equal(ReturnCode.NameAlreadyExists, S<IDataService>().SavePoint(Point(), crs, S<ICoordSysService>().DefaultCrs, true, 0d, true).Status);
            Assert.Equal(1, S<IDataService>().GetPointsNumberOfJob(job, false, S<ICoordSysService>().DefaultCrs));
        }

        // DefineLineActivity, a line between two job points, then an arc through them of
        // radius 100 turning right, its centre right of the chord (the short arc).
        [Fact]
        public void LineAndArcDefinedOnJobPoints_AreStoredWithTheirGeometry()
        {
            // The screen files them under FeatureSourceType.Creator, which is not declared.
            var job = NewJob("Def", "UTM", "33 North", FeatureSourceType.Manual);
            var crs = S<ICoordSysService>().GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            var points = Save(job, ("S", 5790000, 450000), ("E", 5790000, 450100));
            var (start, end) = (points.Single(p => p.Name == "S"), points.Single(p => p.Name == "E"));
            var cogo = S<IAtomCogoService>();
            Assert.Equal(100, cogo.CalcHorizontalDistanceByTwoPoints(start, end), 9);
            int creator = S<IDataService>().GetDatasetIdBySourceType(FeatureSourceType.Manual, job.DataSetList);
            var line = new LinePoco { Name = "L1", DataSetId = creator, StartPosition = start, EndPosition = end, Interval = 10, StartStation = 0 };
            Assert.True(S<IDataService>().SaveLine(line, true).Status.IsSuccess());

            // The screen's "by radius" arc type.
            var geometry = cogo.CalcGeometryArcPoco(ArcType.TwoPointsAndRadius, LineDirection.Right, ArcCenterLiesAtChord.Right, start, end, null, null, 100);
            var arc = new ArcPoco
            {
                Name = "A1", DataSetId = creator, StartAngle = geometry.StartAngle, EndAngle = geometry.EndAngle, Center = geometry.Center,
                Radius = geometry.Radius, StartPoint = start, EndPoint = end, ArcType = ArcType.TwoPointsAndRadius, Direction = LineDirection.Right,
                ArcCenterLiesAtChord = ArcCenterLiesAtChord.Right, Interval = 10, StartStation = 0,
            };
            arc.Length = cogo.CalcArcLength(arc);
            // A 100 m chord on a 100 m radius subtends 60 degrees; the centre lies 86.6 m south of its middle.
            Assert.Equal(100 * Math.PI / 3, arc.Length, 6);
            Assert.Equal(5790000 - Math.Sqrt(7500), geometry.Center.North, 6);
            Assert.Equal(450050, geometry.Center.East, 6);
            Assert.True(S<IDataService>().SaveArc(arc, crs, S<ICoordSysService>().DefaultCrs, true, true).Status.IsSuccess());

            job = RestartWithLastJob();
            var storedLine = S<IDataService>().ListLinesOfJob(job, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 20).Single();
            Assert.Equal(("L1", 450100.0), (storedLine.Name, storedLine.EndPosition.East));
            var storedArc = S<IDataService>().ListArcsOfJob(job, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 20).Single();
            Assert.Equal(("A1", 100.0), (storedArc.Name, Math.Round(storedArc.Radius, 6)));
            Assert.Equal(arc.Length, S<IAtomCogoService>().CalcArcLength(storedArc), 6);
        }

        // A radius shorter than half the chord gives no arc (the screen alerts).
        [Fact]
        public void ArcByRadius_ShorterThanHalfTheChord_GivesNoArc()
        {
            var start = new GeometryPointPoco { North = 0, East = 0 };
            var end = new GeometryPointPoco { North = 0, East = 100 };
            Assert.Null(S<IAtomCogoService>().CalcGeometryArcPoco(ArcType.TwoPointsAndRadius, LineDirection.Right, ArcCenterLiesAtChord.Right, start, end, null, null, 49.9));
        }

        // AlignmentHorizontalActivity by elements (100 m due north, then a quarter circle
        // of radius 50 to the right), stored with the job and computed by station.
        [Fact]
        public void AlignmentDefinedByElements_GivesTheCoordinatesOfAStation()
        {
            var job = NewJob("Al", "UTM", "33 North");
            var alignment = new AlignmentHorizontal
            {
                Name = "Axis", Interval = 10, horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element,
                alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>(),
                alignmentHorizontalElements = new List<AlignmentHorizontalElement>
                {
                    new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Line, startPoint = new PointPoco { North = 1000, East = 500 }, azimuth = 0, startStation = 0, endStation = 100, length = 100 },
                    new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Arc, startRadius = 50, endRadius = 50, direction = LineDirection.Right, endStation = 100 + 25 * Math.PI, length = 25 * Math.PI },
                },
            };
            var roads = S<IRoadService>();
            Assert.True(roads.CalculateHorizontalAlignmentElements(alignment));
            Assert.True(roads.CreateAlignment(alignment, job).Status.IsSuccess());

            var reopened = RestartWithLastJob();
            roads = S<IRoadService>();
            var stored = roads.OpenAlignment(new NamePoco { Name = "Axis" }, reopened);
            Assert.Equal((1100.0, 500.0), (Math.Round(stored.alignmentHorizontalElements[1].startPoint.North, 6), Math.Round(stored.alignmentHorizontalElements[1].startPoint.East, 6)));
            // The screen sets no start and end station (the road screen takes them from the elements).
            stored.StartStation = 0;
            stored.EndStation = 100 + 25 * Math.PI;
            var end = roads.CalcAlignmentStationCentralPillar(stored, stored.EndStation);
            Near(new[] { 1150, 550, double.NaN, 90 }, end);
        }

        // An alignment with no elements is not calculated (the screen alerts).
        [Fact]
        public void AlignmentWithoutElements_IsNotCalculated()
        {
            var alignment = new AlignmentHorizontal { Name = "Empty", horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element, alignmentHorizontalElements = new List<AlignmentHorizontalElement>() };
            Assert.False(S<IRoadService>().CalculateHorizontalAlignmentElements(alignment));
        }

        // RoadActivity, a road by intersection points (a right angle at the PI with a
        // curve of radius 50) and a crest of radius 1000 between grades of +2% and -2%;
        // RoadDefineCheckFragment shows the centre line at a station.
        [Fact]
        public void RoadDefinedByIntersectionPoints_GivesNorthEastElevationAndAzimuthAtAStation()
        {
            AlignmentIntersectionPoint Ip(AlignmentHorizontalIntersectionPointType type, double north, double east, double radius) =>
                new AlignmentIntersectionPoint { type = type, point = new PointPoco { North = north, East = east }, curveRadius = radius };
            double length = 100 + 25 * Math.PI;
            var road = new RoadPoco
            {
                alignmentHorizontal = new AlignmentHorizontal
                {
                    horizontalDefineMethod = AlignmentHorizontalDefineMethod.Intersection,
                    alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>
                    {
                        Ip(AlignmentHorizontalIntersectionPointType.StartPoint, 1000, 500, 0),
                        Ip(AlignmentHorizontalIntersectionPointType.IntersectionPoint, 1100, 500, 50),
                        Ip(AlignmentHorizontalIntersectionPointType.EndPoint, 1100, 600, 0),
                    },
                },
                alignmentVerticals = new List<AlignmentVertical>
                {
                    new AlignmentVertical { type = AlignmentVerticalElementType.StartPoint, station = 0, elevation = 100 },
                    new AlignmentVertical { type = AlignmentVerticalElementType.IntersectionPoint, station = 100, elevation = 102, curveRadius = 1000 },
                    new AlignmentVertical { type = AlignmentVerticalElementType.EndPoint, station = length, elevation = 102 - 0.02 * (length - 100) },
                },
                alignmentCrossSectionLefts = new List<AlignmentCrossSection>(),
                alignmentCrossSectionRights = new List<AlignmentCrossSection>(),
            };
            var roads = S<IRoadService>();
            RoadIntersection.CalcIntersectionStation(road.alignmentHorizontal.alignmentIntersectionPoints);
            Assert.True(roads.CalculateRoadElements(road));
            road.Name = "R1";
            road.StartStation = road.alignmentHorizontal.StartStation = road.alignmentHorizontal.alignmentHorizontalElements[0].startStation;
            road.EndStation = road.alignmentHorizontal.EndStation = road.alignmentHorizontal.alignmentHorizontalElements.Last().endStation;
            road.Interval = road.alignmentHorizontal.Interval = 10;
            // Tangents of 50 m: the curve runs from station 50 to 50 + 25 pi.
            Assert.Equal(0, road.StartStation);
            Assert.Equal(length, road.EndStation, 6);
            Assert.True(roads.CreateRoad(road).Status.IsSuccess());

            Restart();
            road = S<IRoadService>().OpenRoad(new NamePoco { Name = "R1" });
            var onTangent = S<IRoadService>().CalcRoadStationCentralPillar(road, 25);
            Near(new[] { 1025, 500, 100.5, 0 }, onTangent);
            // Middle of the curve, on the line from its centre (N 1050, E 550) to the PI; the crest
            // lies T²/2R = 0.2 m below the grades' PVI at station 100 (curve from 80 to 120).
            var middle = S<IRoadService>().CalcRoadStationCentralPillar(road, 50 + 12.5 * Math.PI);
            double r = 50 / Math.Sqrt(2);
            Near(new[] { 1050 + r, 550 - r, double.NaN, 45 }, middle);
            Assert.Equal(101.8, S<IRoadService>().CalcRoadStationCentralPillar(road, 100)[2], 6);
            // RoadDefineCheckFragment's fault: a station past the end gives no position.
            Assert.Null(S<IRoadService>().CalcRoadStationCentralPillar(road, length + 1));
        }

        // A road defined by elements (a straight, then a curve of radius 50 turning right), exported to
        // RXL (ExportRxlActivity) and imported under another name (ImportRxlActivity), turns the same way.
        [Fact]
        public void RoadExportedToRxl_ImportsTurningTheSameWay()
        {
            double length = 100 + 25 * Math.PI;
            var road = new RoadPoco
            {
                Name = "R1", StartStation = 0, EndStation = length, Interval = 10,
                alignmentHorizontal = new AlignmentHorizontal
                {
                    StartStation = 0, EndStation = length, Interval = 10, horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element,
                    alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>(),
                    alignmentHorizontalElements = new List<AlignmentHorizontalElement>
                    {
                        new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Line, startPoint = new PointPoco { North = 1000, East = 500 }, azimuth = 0, startStation = 0, endStation = 100, length = 100 },
                        new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Arc, startRadius = 50, endRadius = 50, direction = LineDirection.Right, startStation = 100, endStation = length, length = 25 * Math.PI },
                    },
                },
                alignmentVerticals = new List<AlignmentVertical>
                {
                    new AlignmentVertical { type = AlignmentVerticalElementType.StartPoint, station = 0, elevation = 100 },
                    new AlignmentVertical { type = AlignmentVerticalElementType.EndPoint, station = length, elevation = 100 },
                },
                alignmentCrossSectionLefts = new List<AlignmentCrossSection>(),
                alignmentCrossSectionRights = new List<AlignmentCrossSection>(),
            };
            var roads = S<IRoadService>();
            Assert.True(roads.CalculateRoadElements(road));
            Assert.True(roads.CreateRoad(road).Status.IsSuccess());
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "road-" + Guid.NewGuid().ToString("N") + ".rxl");
            try
            {
                Assert.Equal(ReturnCode.Ok, roads.ExportRxlRoadAsync(file, roads.OpenRoad(new NamePoco { Name = "R1" })).Result);
                Assert.Equal(ImportRXLStatus.Ok, roads.ImportRxlRoadAsync(file, "R2").Result);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
            Near(new[] { 1150, 550, double.NaN, 90 }, roads.CalcRoadStationCentralPillar(roads.OpenRoad(new NamePoco { Name = "R2" }), length));
        }

        // COGO, key-in and the survey: the job's data sets as JobActivity makes them
        // (AtomDataMethods.GetJobDataSets), under a name that holds an alias's text. A keyed-in
        // (DefinePointActivity: Manual), computed (CogoCalculatePointActivity: Calculated) and
        // measured (SurveyGNSS) point each land in the data set the list of their source reads.
        [Fact]
        public void PointsKeyedInComputedAndMeasured_AreListedUnderTheirSourceInAJobTheJobScreenMade()
        {
            App.Droid.Utils.PlateauService.dataService = S<IDataService>();
            var coordSys = S<ICoordSysService>();
            var job = new JobPoco { Name = "Design", UpdateTime = DateTime.UtcNow, CoordSys = new CoordSysPoco("UTM", "33 North", coordSys) };
            job.DataSetList.AddRange(App.Droid.Methods.AtomDataMethods.GetJobDataSets(job.Name, job.CoordSys.GetId(coordSys)));
            Assert.True(S<IJobService>().Create(job, false).Status.IsSuccess());
            job = S<IJobService>().GetActiveJob();
            var crs = coordSys.GetCoordSys("UTM", "33 North");
            var sources = new[] { FeatureSourceType.Manual, FeatureSourceType.Calculated, FeatureSourceType.SurveyGNSS };
            for (int i = 0; i < sources.Length; i++)
            {
                var point = new PointPoco { Name = "P" + i, North = 5790000 + i, East = 450000, Elevation = 10, CoordinateType = CoordinateType.Grid,
                    SourceType = sources[i], DataSetId = S<IDataService>().GetDatasetIdBySourceType(sources[i], job.DataSetList) };
                Assert.True(S<IDataService>().SavePoint(point, crs, coordSys.DefaultCrs, true, 0d, true).Status.IsSuccess());
            }
            for (int i = 0; i < sources.Length; i++)
                Assert.Equal("P" + i, S<IDataService>().ListPointsOfJob(job, false, coordSys.DefaultCrs, FeatureFlag.All, sources[i], 0, 100).Single().Name);
        }

        // The labels of a screen's spinner read through the app's resources, as its parser gets them.
        // The length labels of the settings and export screens parse (GetLengthType) to the
        // units the conversions know: international feet, US survey feet, metres.
        [Fact]
        public void LengthUnitLabels_ParseToTheUnitTheyName()
        {
            Assert.Equal(new[] { Brimeto.Ems.Units.DistanceType.ft_int, Brimeto.Ems.Units.DistanceType.us_ft, Brimeto.Ems.Units.DistanceType.Meter },
                ParseLabels(App.Droid.Methods.AtomTypeParseMethods.GetLengthType, App.Droid.Resource.String.Length_Foot,
                    App.Droid.Resource.String.Length_FootDecimal, App.Droid.Resource.String.Length_Meter));
        }

        internal static T[] ParseLabels<T>(Func<Android.Content.Res.Resources, string, T> parse, params int[] labels)
        {
            Android.App.AndroidHost.ResourceFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            Android.App.AndroidHost.ResourceClass = typeof(App.Droid.Resource);
            try
            {
                var r = Android.Content.Res.Resources.System;
                return labels.Select(id => parse(r, r.GetString(id))).ToArray();
            }
            finally
            {
                Android.App.AndroidHost.ResourceFolder = null;
                Android.App.AndroidHost.ResourceClass = null;
            }
        }

        // The arcs: each label of DefineLineActivity's arc spinner parses (GetArcType) to
        // the kind whose inputs the screen then shows and checks: center point, radius, arc point.
        [Fact]
        public void ArcSpinnerLabels_ParseToTheKindOfTheInputsTheyShow()
        {
            Assert.Equal(new[] { ArcType.TwoPointsAndCenterPoints, ArcType.TwoPointsAndRadius, ArcType.ThreePoints },
                ParseLabels(App.Droid.Methods.AtomTypeParseMethods.GetArcType, App.Droid.Resource.String.define_lines_arctype_straight_label,
                    App.Droid.Resource.String.define_lines_arctype_center_label, App.Droid.Resource.String.define_lines_arctype_chord_label));
        }

        // The labels of the alignment screens' type spinners parse to the kinds
        // AlignmentHorizontalIntersectionFragment and AlignmentVerticalFragment check and RoadService
        // computes (a start point first, a top or end point last).
        [Fact]
        public void AlignmentElementSpinnerLabels_ParseToStartIntersectionAndEnd()
        {
            Assert.Equal(new[] { AlignmentHorizontalIntersectionPointType.StartPoint, AlignmentHorizontalIntersectionPointType.PIPoint, AlignmentHorizontalIntersectionPointType.EndPoint },
                ParseLabels(App.Droid.Methods.AtomTypeParseMethods.GetAlignmentHorizontalIntersectionPointType, App.Droid.Resource.String.Alignment_Horizontal_StartPoint,
                    App.Droid.Resource.String.Alignment_Horizontal_PIPoint, App.Droid.Resource.String.Alignment_Horizontal_EndPoint));
            Assert.Equal(new[] { AlignmentVerticalElementType.GradeElem, AlignmentVerticalElementType.SymParabolaElem, AlignmentVerticalElementType.TopElem },
                ParseLabels(App.Droid.Methods.AtomTypeParseMethods.GetAlignmentVerticalElementType, App.Droid.Resource.String.vertical_type_drade,
                    App.Droid.Resource.String.vertical_type_parabola_symetric, App.Droid.Resource.String.vertical_type_top));
        }
    }
}
