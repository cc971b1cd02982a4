/*
 * Names the web tile sources a tile layer can show. Members take consecutive values from zero in
 * declaration order. Inserting one therefore shifts every later value wherever these are kept as
 * numbers.
 */
namespace Brimeto.Ems.Definition
{
    using Cross;

    /// <summary>
    /// Web tile sources a tile layer can show.
    /// </summary>
    [Code(Developers.Peter)]
    public enum KnownTileSource
    {
        OpenStreetMap,
        OpenCycleMap,
        OpenCycleMapTransport,
        MapQuest,
        MapQuestAerial,
        MapQuestRoadsAndLabels,
        BingAerial,
        BingHybrid,
        BingRoads,
        BingAerialStaging,
        BingHybridStaging,
        BingRoadsStaging,
        StamenToner,
        StamenTonerLite,
        StamenWatercolor,
        StamenTerrain,
        EsriWorldTopo,
        EsriWorldPhysical,
        EsriWorldShadedRelief,
        EsriWorldReferenceOverlay,
        EsriWorldTransportation,
        EsriWorldBoundariesAndPlaces,
        EsriWorldDarkGrayBase,
        TiandituVEC_C,
        TiandituCVA_C,
        TiandituIMG_C,
        TiandituCIA_C,
        TiandituTER_C,
        TiandituCTA_C,
        TiandituVEC_W,
        TiandituCVA_W,
        TiandituIMG_W,
        TiandituCIA_W,
        TiandituTER_W,
        TiandituCTA_W,
        BrimetoMapService_DigitalGlobe,
        BrimetoMapService_BrimetoMapview,
        // The names the map control picks the Brimeto map service sources by.
        DigitalGlobeImagery = BrimetoMapService_DigitalGlobe,
        BrimetoMapService = BrimetoMapService_BrimetoMapview
    }
}
