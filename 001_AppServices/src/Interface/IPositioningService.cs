/*
 * Declares how positions are sourced and published. A caller picks the handheld or the instrument
 * as source and sets a spatial reference and a height correction. Positions then arrive as
 * PointPoco values through PositionChanged, and source switches through PositionSourceChanged.
 */
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IPositioningService : IService
    {
        void UseHandheldAsPositionSource();

        void UseInstrumentAsPositionSource();

        void SetSpatialReference(ICrs crs, bool isGrid);

        string SolutionType { get; }
        
        PositionProviderType Source { get; }

        event System.EventHandler<PointPoco> PositionChanged;

        event System.EventHandler<PositionSourceArgs> PositionSourceChanged;

        void SetHeightCorrection(double offset);

        double GetHeightCorrection();

        ReportFrequency PositionReportFrequency { get; set; }
    }
}
