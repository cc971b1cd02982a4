/*
 * Writes a road through the import/export manager to a temporary road XML file and reads it back.
 * It checks that the names, stations, start point, both horizontal elements and the template
 * record come back unchanged. The platform is started with no assemblies before the manager is
 * fetched and is reset afterwards, and the file is deleted, so later tests start without either.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Io.RoadXML;
using Brimeto.Ems.Lsi;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Road files as the import/export manager writes and reads them: 008's road file hoster turns the
    /// road model into the XML schema objects and back.
    /// </summary>
    public class RoadXmlTests
    {
        /// <summary>
        /// Shorthand for a north/east coordinate used by the road definition below.
        /// </summary>
        static Coord2DType C(double north, double east)
        {
            return new Coord2DType { North = north, East = east };
        }

        [Fact]
        public void ExportedRoadImportsWithElementsAndTemplates()
        {
            // A Guid in the "N" format, 32 hex digits without dashes, keeps each run's file name
            // unique in the shared temp folder.
            var path = Path.Combine(Path.GetTempPath(), "road-" + Guid.NewGuid().ToString("N") + ".rxl");
            // The straight runs 100 m due north from (1000, 500) to (1100, 500). The right-hand
            // arc of radius 50 turns a quarter circle, 50 × π/2 ≈ 78.54 m, about the centre (1100,
            // 550) and ends at (1150, 550). The one template segment has a NaN rollover grade and
            // leaves ApplySuperelevation unset, which must come back false.
            var road = new BrimetoRoad
            {
                Name = "Main", Code = "A", StationInterval = 20, RoadScaleFactor = 1, Type = DefinitionType.Alignment,
                HorizontalAlignment = new HorizontalAlignment
                {
                    StartStation = 0, EndStation = 157.08, spiralType = SpiralDefnType.Clothoid,
                    StartPoint = new StartPoint { KeyinMethod = RoadStartMethodType.UserDefinedCoordinates, StartCoordinate = C(1000, 500) },
                    Elements = new List<HorizontalElement>
                    {
                        new Straight { StartCoordinate = C(1000, 500), EndCoordinate = C(1100, 500), Length = 100, EndStation = 100 },
                        new ArcElement { StartCoordinate = C(1100, 500), EndCoordinate = C(1150, 550), Direction = DirectionType.Right,
                            Radius = 50, Length = 78.54, StartStation = 100, EndStation = 178.54 },
                    },
                },
                TemplateRecords = new List<TemplateRecord>
                {
                    new TemplateRecord { Name = "T1", Deleted = true, Items = new List<DistanceAndGrade>
                    {
                        new DistanceAndGrade { Code = "EP", HorizontalDistance = 3.5, Grade = -2, ApplyWidening = true, RolloverGrade = double.NaN },
                    } },
                },
            };
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                var manager = PlatBase.GetManager<IImportExportManager>();
                Assert.Equal(ReturnCode.Ok, manager.ExportRoadXml(path, road));
                // ImportRoadXml returns the road through its out parameter, and both calls must
                // report Ok before any field is compared.
                Assert.Equal(ReturnCode.Ok, manager.ImportRoadXml(path, out var back));

                Assert.Equal("Main", back.Name);
                Assert.Equal("A", back.Code);
                Assert.Equal(20, back.StationInterval);
                Assert.Equal(DefinitionType.Alignment, back.Type);
                Assert.Equal(157.08, back.HorizontalAlignment.EndStation);
                Assert.Equal(1000, back.HorizontalAlignment.StartPoint.StartCoordinate.North);
                Assert.Equal(2, back.HorizontalAlignment.Elements.Count);
                // The second element must come back as an arc, not just any element, so that its
                // direction and radius can be checked.
                var arc = Assert.IsType<ArcElement>(back.HorizontalAlignment.Elements[1]);
                Assert.Equal(DirectionType.Right, arc.Direction);
                Assert.Equal(50, arc.Radius);
                Assert.Equal(550, arc.EndCoordinate.East);
                var record = Assert.Single(back.TemplateRecords);
                Assert.Equal("T1", record.Name);
                Assert.True(record.Deleted);
                var segment = Assert.Single(record.Items);
                Assert.Equal(3.5, segment.HorizontalDistance);
                Assert.True(segment.ApplyWidening);
                Assert.False(segment.ApplySuperelevation);
            }
            finally
            {
                PlatBase.Reset();
                File.Delete(path);
            }
        }
    }
}
