using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Roads;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Export > RXL and Import > RXL from the start command, in job j1 (UTM 31 North): from N 5000000
    /// E 500000 a 100 m straight north, then an arc of radius 50 over 25 pi m turning right, whose middle (station
    /// 100 + 12.5 pi) lies at N 5000100 + 50 sin 45, E 500050 - 50 cos 45 and its end at N 5000150 E 500050.
    /// </summary>
    public class RoadRxlDirectionTests
    {
        const double Middle = 100 + 12.5 * Math.PI;

        static void InJob()
        {
            foreach (var c in new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back", "pick gridView 4" })
                StartProgram.Run(c);
        }

        // Imports the file, the only one in the import folder, under the name given through Tools > Import > RXL
        // and checks the arc's middle and end.
        static void ImportTurnsRight(string rxl, string name)
        {
            var folder = PlatBase.GetService<IImportExportService>().ImportDirectory;
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "road.rxl"), rxl);
            foreach (var c in new[] { "tap importLayout", "pick manageImportlist 2", "pick filesListIEF 0", "type import_rxl_name_value " + name, "tap import_rxl_start_import" })
                StartProgram.Run(c);
            var roads = PlatBase.GetService<IRoadService>();
            var road = roads.OpenRoad(new NamePoco { Name = name });
            var middle = roads.CalcRoadStationCentralPillar(road, Middle);
            Assert.Equal(5000135.3553, middle[0], 3);
            Assert.Equal(500014.6447, middle[1], 3);
            Assert.Equal(500050, roads.CalcRoadStationCentralPillar(road, 100 + 25 * Math.PI)[1], 3);
        }

        // Road R1 as the define screen keeps it (its straight with the direction spinner's first item,
        // counterclockwise, which leaves the straight's end azimuth just under 360), exported through
        // Tools > Export > RXL: the arc is named Right with its 90 degree turn, and the file reads back to R1.
        [Fact]
        public void RightArc_IsExportedAsRightWithItsTurn() => StartCommandTests.Use(root =>
        {
            InJob();
            var road = new RoadPoco
            {
                Name = "R1", StartStation = 0, EndStation = 100 + 25 * Math.PI, Interval = 10,
                alignmentHorizontal = new AlignmentHorizontal
                {
                    StartStation = 0, EndStation = 100 + 25 * Math.PI, Interval = 10, horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element,
                    alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>(),
                    alignmentHorizontalElements = new List<AlignmentHorizontalElement>
                    {
                        new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Line, startPoint = new PointPoco { North = 5000000, East = 500000 }, azimuth = 0,
                            startRadius = Constants.infinity, endRadius = Constants.infinity, direction = LineDirection.Anticlockwise, startStation = 0, endStation = 100, length = 100 },
                        new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Arc, startRadius = 50, endRadius = 50, direction = LineDirection.Clockwise, length = 25 * Math.PI, endStation = 100 + 25 * Math.PI },
                    },
                },
                alignmentVerticals = new List<AlignmentVertical>(),
                alignmentCrossSectionLefts = new List<AlignmentCrossSection>(),
                alignmentCrossSectionRights = new List<AlignmentCrossSection>(),
            };
            Assert.True(PlatBase.GetService<IRoadService>().CalculateRoadElements(road));
            Assert.True(PlatBase.GetService<IRoadService>().CreateRoad(road).Status.IsSuccess());
            foreach (var c in new[] { "tap exportLayout", "pick export_manage_list 3", "type Name r1", "tap StartExport", "back", "back" })
                StartProgram.Run(c);
            var file = Directory.GetFiles(root, "r1.rxl", SearchOption.AllDirectories).Single();
            var arc = XDocument.Load(file).Descendants("Arc").Single();
            Assert.Equal("Right", (string)arc.Element("Direction"));
            Assert.Equal(90, (double)arc.Element("Angle"), 4);
            Assert.True(PlatBase.GetService<IRoadService>().DeleteRoad(new NamePoco { Name = "R1" })); // the trial keeps one road
            ImportTurnsRight(File.ReadAllText(file), "R1");
        });

        // A file from another program names the arc Right: Tools > Import > RXL reads it as a right-hand arc.
        [Fact]
        public void ImportedRightArc_TurnsRight() => StartCommandTests.Use(root =>
        {
            InJob();
            string c(double n, double e) => $"<North>{n}</North><East>{e}</East>";
            ImportTurnsRight("<?xml version=\"1.0\" encoding=\"utf-8\"?><BrimetoRoad version=\"6.3\"><Name>RA</Name><StationInterval>10</StationInterval>"
                + $"<HorizontalAlignment spiralType=\"SevenParameter\"><StartStation>0</StartStation><EndStation>{100 + 25 * Math.PI}</EndStation>"
                + $"<StartPoint><KeyinMethod>UserDefinedCoordinates</KeyinMethod><StartStation>0</StartStation><StartCoordinate>{c(5000000, 500000)}</StartCoordinate></StartPoint>"
                + $"<Straight><KeyinMethod>NorthEastLength</KeyinMethod><StartStation>0</StartStation><StartAzimuth>0</StartAzimuth><StartCoordinate>{c(5000000, 500000)}</StartCoordinate>"
                + $"<Length>100</Length><EndStation>100</EndStation><EndAzimuth>0</EndAzimuth><EndCoordinate>{c(5000100, 500000)}</EndCoordinate></Straight>"
                + $"<Arc><KeyinMethod>NorthEastAzLenRad</KeyinMethod><StartStation>100</StartStation><StartAzimuth>0</StartAzimuth><StartCoordinate>{c(5000100, 500000)}</StartCoordinate>"
                + $"<Direction>Right</Direction><Length>{25 * Math.PI}</Length><Radius>50</Radius><Angle>90</Angle><EndStation>{100 + 25 * Math.PI}</EndStation>"
                + $"<EndAzimuth>90</EndAzimuth><EndCoordinate>{c(5000150, 500050)}</EndCoordinate></Arc></HorizontalAlignment></BrimetoRoad>", "RA");
        });

        // Roads defined by their PIs (as Define > Road and Import > RXL build them) end on their last PI: a straight of
        // two PIs due east, 200 m from N 5000000 E 500000; and that straight turning right by 90 degrees at its end, to
        // due south, with radius 100 and unequal spirals 40 and 20, ending 200 m on at N 4999800 E 500200, which the
        // last station reaches only when the exit tangent T2 takes the spiral shifts the other way round from T1.
        [Fact]
        public void PiRoads_EndOnTheirLastPi()
        {
            AlignmentIntersectionPoint pi(double n, double e, double ls1 = 0, double ls2 = 0, double r = 0) =>
                new AlignmentIntersectionPoint { point = new PointPoco { North = n, East = e }, LS1 = ls1, LS2 = ls2, curveRadius = r };
            void EndsOnLastPi(params AlignmentIntersectionPoint[] pis)
            {
                RoadIntersection.CalcIntersectionStation(pis.ToList());
                var end = RoadXYF.Calc_CoordByStation(RoadIntersection.TransferIntersectionToXYF(pis.ToList()), pis.Last().station);
                Assert.Equal((pis.Last().point.North, pis.Last().point.East), (Math.Round(end.n, 3), Math.Round(end.e, 3)));
            }
            EndsOnLastPi(pi(5000000, 500000), pi(5000000, 500200));
            EndsOnLastPi(pi(5000000, 500000), pi(5000000, 500200, 40, 20, 100), pi(4999800, 500200));
        }
    }
}
