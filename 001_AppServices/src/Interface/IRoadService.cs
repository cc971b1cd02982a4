using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    /// <summary>
    /// Stores and computes roads, horizontal alignments and cross sections, including station and
    /// offset lookups and RXL import and export.
    /// </summary>
    public interface IRoadService : IService
    {
        /// <summary>
        /// Create road.
        /// </summary>
        NamePoco CreateRoad(RoadPoco road);

        /// <summary>
        /// Open road.
        /// </summary>
        RoadPoco OpenRoad(NamePoco road);

        /// <summary>
        /// Update the road.
        /// </summary>
        NamePoco UpdateRoad(RoadPoco road);

        /// <summary>
        /// Delete road.
        /// </summary>
        bool DeleteRoad(NamePoco road);

        /// <summary>
        /// List road.
        /// </summary>
        IEnumerable<RoadPoco> ListRoad(bool reverse);

        /// <summary>
        /// Return the road width(centerline point).
        /// </summary>
        double GetRoadWidth(RoadPoco roadPoco, bool isLeft);

        /// <summary>
        /// Calculate the offset pillar coordinate.
        /// </summary>
        double[] CalcRoadOffsetPillar(RoadPoco roadPoco, PointPoco centerPiller, double offset, bool hasElevaction);

        /// <summary>
        /// Works from a single centerline point, so no road design is needed.
        /// </summary>
        double[] CalcAlignmentOffsetPillar(PointPoco centerPillerPoint, double offset);

        /// <summary>
        /// Calculate the horizontal sampling point and node point.
        /// </summary>
        void CalcRoadHorizontalSamplingPoint(List<AlignmentHorizontalElement> listHorizontalItems,
            out List<PointPoco> intervalPoints, out List<PointPoco> nodePoints);

        /// <summary>
        /// Calculate the central station pillar in horizontal alignment.
        /// </summary>
        double[] CalcRoadStationCentralPillar(RoadPoco road, double station);

        /// <summary>
        /// Returns the centerline coordinates at a station along the alignment.
        /// </summary>
        double[] CalcAlignmentStationCentralPillar(AlignmentHorizontal alignmentHorizontal, double station);

        /// <summary>
        /// Calculate the road elements.
        /// </summary>
        bool CalculateRoadElements(RoadPoco road);

        /// <summary>
        /// Calculate the horizontal alignment elements.
        /// </summary>
        bool CalculateHorizontalAlignmentElements(AlignmentHorizontal alignmentHorizontal);

        /// <summary>
        /// Execute export "rxl" file
        /// </summary>
        Task<ReturnCode> ExportRxlRoadAsync(string fileName, RoadPoco poco);

        /// <summary>
        /// Execute import "rxl" file.
        /// </summary>
        Task<ImportRXLStatus> ImportRxlRoadAsync(string path, string rename);

        /// <summary>
        /// Obatin Station and offset by coordinate.
        /// </summary>
        bool GetStationAndOffsetByPoint(RoadPoco roadPoco, double[] ne, out double[] result);

        #region Alignment

        /// <summary>
        /// List all alignments.
        /// </summary>
        List<NamePoco> ListAlignment(NamePoco job);

        /// <summary>
        /// List all alignment Info.
        /// </summary>
        List<AlignmentHorizontal> ListAlignmentInfo(NamePoco job, bool reverse);

        /// <summary>
        /// Open alignment.
        /// </summary>
        AlignmentHorizontal OpenAlignment(NamePoco alignment, NamePoco job);

        /// <summary>
        /// Update alignment.
        /// </summary>
        NamePoco UpdateAlignment(AlignmentHorizontal alignmentPoco, NamePoco job);

        /// <summary>
        /// Create alignment.
        /// </summary>
        NamePoco CreateAlignment(AlignmentHorizontal alignmentPoco, NamePoco job);

        /// <summary>
        /// Delete alignment.
        /// </summary>
        bool DeleteAlignment(NamePoco alignment, NamePoco job);
        #endregion

        #region Cross section
        /// <summary>
        /// List cross section config.
        /// </summary>
        IEnumerable<CrossSectionPoco> ListCrossSection(bool reverse);

        /// <summary>
        /// Open cross section config.
        /// </summary>
        CrossSectionPoco OpenCrossSection(NamePoco crossSection);

        /// <summary>
        /// Update cross section config
        /// </summary>
        NamePoco UpdateCrossSection(CrossSectionPoco crossSectionPoco);

        /// <summary>
        /// Create cross section config
        /// </summary>
        NamePoco CreateCrossSection(CrossSectionPoco crossSectionPoco);

        /// <summary>
        /// Delete cross section config
        /// </summary>
        bool DeleteCrossSection(NamePoco crossSection);
        #endregion
    }
}
