/*
 * Serves map tiles over HTTP for a fixed set of known sources, each defined by a zoom range, a URL
 * template and an optional list of server nodes. Create picks those settings, and the internal
 * constructors wrap the template in a BasicRequest. Every lookup first converts the incoming
 * TileIndex to the provider's row numbering and then asks the request for a URI. GetTile and
 * GetTileAsync query the persistent cache with that converted index, download only on a miss and
 * store what they receive. One HttpClient per provider does all downloads until Dispose cancels
 * and releases it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// Reports the same metadata for every source: Srid 3857, 256-pixel tiles, PNG format,
    /// base-layer type and OSM row numbering. Only the name, the level range and the request differ
    /// between instances.
    /// </summary>
    [Code(Developers.Peter)]
    internal class HttpTileProvider : ITileProvider
    {
        /// <summary>
        /// Never null after construction: a missing cache is replaced by a NullCache, so the lookup
        /// paths need no null checks.
        /// </summary>
        private readonly ITileCache<byte[]> _persistentCache;
        /// <summary>
        /// Turns an index, already converted to the provider's row numbering, into the URI that is
        /// downloaded.
        /// </summary>
        private readonly IRequest _request;

        /// <summary>
        /// Maps a source value to its level range, URL template, server nodes and key handling.
        /// Each branch returns a new provider with its own HttpClient and its own node rotation.
        /// </summary>
        public static HttpTileProvider Create(KnownTileSource source = KnownTileSource.OpenStreetMap,
            string apiKey = null, ITileCache<byte[]> persistentCache = null, string clientId = null, string urlFormat = null)
        {
            switch (source)
            {
                // These two sources share one setup: levels 0 to 20, nodes "1" and "2", a template
                // that takes both the key and the client id, and the source's enum name as Name.
                case KnownTileSource.BrimetoMapService_DigitalGlobe:
                case KnownTileSource.BrimetoMapService_BrimetoMapview:
                    const int minLevel = 0;
                    const int maxLevel = 20;
                    // A caller-supplied template replaces the built-in one. Every "${" is
                    // rewritten to "{", so a template written with ${x} matches the tags that
                    // BasicRequest substitutes.
                    var formatter = string.IsNullOrWhiteSpace(urlFormat)
                        ? "http://ts-t{s}.tiles.example/{k}/{z}/{y}/{x}.png?client_id={clientid}"
                        : urlFormat.Replace(@"${", @"{");
                    var srvrs = new[] {"1", "2"};
                    var name = source.ToString();
                    // This is the only branch that passes clientId through to the request.
                    return new HttpTileProvider(minLevel, maxLevel, formatter, srvrs, apiKey, name, persistentCache, null, clientId);

                // Templates with {s} get one of the listed nodes for each URL in rotation; with
                // nodes a, b and c, the first three requests go to a, b and c in that order.
                case KnownTileSource.OpenStreetMap:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 18,
                        urlFormatter: @"http://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c"}, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.OpenCycleMap:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 17,
                        urlFormatter: @"http://{s}.tile.opencyclemap.org/cycle/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c"}, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.OpenCycleMapTransport:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 20,
                        urlFormatter: @"http://{s}.tile2.opencyclemap.org/transport/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c"}, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.MapQuest:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter: @"http://otile{s}.mqcdn.com/tiles/1.0.0/osm/{z}/{x}/{y}.png",
                        serverNodes: new[] {"1", "2", "3", "4"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.MapQuestAerial:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 11,
                        urlFormatter: @"http://otile{s}.mqcdn.com/tiles/1.0.0/sat/{z}/{x}/{y}.png",
                        serverNodes: new[] {"1", "2", "3", "4"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.MapQuestRoadsAndLabels:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter: @"http://otile{s}.mqcdn.com/tiles/1.0.0/map/{z}/{x}/{y}.png",
                        serverNodes: new[] {"1", "2", "3", "4"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                // Quadkey-based templates: {quadkey} is filled from TileIndex.QuadTree and {k}
                // from apiKey, so a null or empty key leaves {k} as literal text in the query
                // string. A level-0 index would give an empty quadkey, and these sources start at
                // level 1.
                case KnownTileSource.BingAerial:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.BingHybrid:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.tiles.virtualearth.net/tiles/h{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.BingRoads:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.BingAerialStaging:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.staging.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.BingHybridStaging:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.staging.tiles.virtualearth.net/tiles/h{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.BingRoadsStaging:
                    return new HttpTileProvider(minLevel: 1, maxLevel: 19,
                        urlFormatter: @"http://t{s}.staging.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=517&token={k}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: apiKey, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.StamenToner:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter: @"http://{s}.tile.stamen.com/toner/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c", "d"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.StamenTonerLite:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter: @"http://{s}.tile.stamen.com/toner-lite/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c", "d"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                case KnownTileSource.StamenWatercolor:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter: @"http://{s}.tile.stamen.com/watercolor/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c", "d"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                // GetTile and GetUri do not check MinLevel or MaxLevel, so a level range like this
                // one, starting at 4, is only reported to callers and not enforced here.
                case KnownTileSource.StamenTerrain:
                    return new HttpTileProvider(minLevel: 4, maxLevel: 19,
                        urlFormatter: @"http://{s}.tile.stamen.com/terrain/{z}/{x}/{y}.png",
                        serverNodes: new[] {"a", "b", "c", "d"}, apiKey: null, name: source.ToString(),
                        persistentCache: persistentCache);
                // No server nodes are given, so {s} is never filled; these templates do not
                // contain it. Their paths place the row before the column, which changes only
                // where the values land, not how they are computed.
                case KnownTileSource.EsriWorldTopo:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/World_Topo_Map/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldPhysical:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/World_Physical_Map/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldShadedRelief:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/World_Shaded_Relief/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldReferenceOverlay:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/Reference/World_Reference_Overlay/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldTransportation:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/Reference/World_Transportation/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldBoundariesAndPlaces:
                    return new HttpTileProvider(minLevel: 0, maxLevel: 19,
                        urlFormatter:
                            @"http://server.arcgisonline.com/ArcGIS/rest/services/Reference/World_Boundaries_and_Places/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                case KnownTileSource.EsriWorldDarkGrayBase:
                    // Same shape as the neighbouring cases, but capped at level 10.
                    return new HttpTileProvider(minLevel: 0, maxLevel: 10,
                        urlFormatter:
                            @"http://server.arcgisonline.com/arcgis/rest/services/Canvas/World_Dark_Gray_Base/MapServer/tile/{z}/{y}/{x}",
                        serverNodes: null, apiKey: null, name: source.ToString(), persistentCache: persistentCache);
                // Query-string templates that carry the column, row and level as the x, y and l
                // parameters, spread over eight nodes, for levels 2 to 18. Name is passed as null,
                // which the constructor turns into an empty string.
                case KnownTileSource.TiandituVEC_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=vec_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "VEC_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCVA_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cva_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CVA_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituIMG_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=img_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "IMG_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCIA_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cia_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CIA_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituTER_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=ter_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "TER_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCTA_C:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cta_c&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CTA_C", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituVEC_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=vec_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "VEC_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCVA_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cva_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CVA_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituIMG_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=img_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "IMG_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCIA_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cia_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CIA_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituTER_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=ter_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "TER_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                case KnownTileSource.TiandituCTA_W:
                    return new HttpTileProvider(minLevel: 2, maxLevel: 18,
                        urlFormatter: @"http://t{s}.tianditu.com/DataServer?T=cta_w&x={x}&y={y}&l={z}",
                        serverNodes: new[] {"0", "1", "2", "3", "4", "5", "6", "7"}, apiKey: "CTA_W", name: null,
                        persistentCache: persistentCache,
                        tileFetcher:
                            null);
                // Any source value without a branch throws NotSupportedException instead of
                // returning a provider.
                default:
                    throw new NotSupportedException("KnownTileSource not known");
            }
        }

        /// <summary>
        /// Wraps the template, nodes, key and client id in a BasicRequest and hands over to the
        /// request-based constructor.
        /// </summary>
        internal HttpTileProvider(int minLevel,
            int maxLevel,
            string urlFormatter,
            IEnumerable<string> serverNodes = null,
            string apiKey = null,
            string name = null,
            ITileCache<byte[]> persistentCache = null,
            Func<Uri, byte[]> tileFetcher = null, string clientId = null) :
            this(minLevel, maxLevel, new BasicRequest(urlFormatter, serverNodes, apiKey,clientId), name, persistentCache)
        { }

        /// <summary>
        /// Stores the level range and the request. BoundingBox is set to the WebMercator longitude
        /// and latitude limits whatever the source.
        /// </summary>
        internal HttpTileProvider(int minLevel,
            int maxLevel,
            IRequest request,
            string name = null,
            ITileCache<byte[]> persistentCache = null)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            // A null name becomes an empty string, so Name is not null right after construction.
            Name = name ?? string.Empty;
            _request = request;
            _persistentCache = persistentCache ?? new NullCache();
            BoundingBox = new EnvelopeLL(left: Projections.WebMercator.MinLongitude, bottom: Projections.WebMercator.MinLatitude, right: Projections.WebMercator.MaxLongitude, top: Projections.WebMercator.MaxLatitude);
        }

        #region ITileProvider Members

        /// <summary>
        /// Converts to OSM numbering first, so callers may pass TMS indexes. TMS (3, 1) at level 2
        /// becomes row 4 - 1 - 1 = 2 before the URL is built.
        /// </summary>
        public Uri GetUri(TileIndex index)
        {
            TileIndex addr = index.To(System);
            return _request.GetUri(addr);
        }


        /// <summary>
        /// Synchronous path: looks up the converted index in the cache, downloads on a miss by
        /// blocking on the HTTP task, and caches only non-null results. A failed download surfaces
        /// as an AggregateException from the blocked task.
        /// </summary>
        public byte[] GetTile(TileIndex index)
        {
            var addr = index.To(System);
            byte[] b = _persistentCache.Find(addr);
            if (b == null)
            {
                b = GetWebTile(addr);
                if (b != null) _persistentCache.Add(addr, b);
            }

            return b;
        }


        /// <summary>
        /// Follows the same cache-then-download order as GetTile, but any exception thrown while
        /// downloading is caught. A failed fetch therefore returns null and nothing is stored.
        /// </summary>
        public async Task<byte[]> GetTileAsync(TileIndex index)
        {
            TileIndex address = index.To(System);
            byte[] bytes = _persistentCache.Find(address);
            if (bytes == null)
            {
                try
                {
                    bytes = await GetWebTileAsync(address);
                    if (bytes != null)
                        _persistentCache.Add(address, bytes);
                }
                catch (Exception)
                {
                }
            }

            return bytes;
        }

        public string Name { get; set; }
        /// <summary>
        /// The same for every source, matching the WebMercator bounding box set in the constructor.
        /// </summary>
        public int Srid
        {
            get { return 3857; }
        }

        public string Description
        {
            get
            {
                return "";
            }
        }

        public EnvelopeLL BoundingBox { get; private set; }

        /// <summary>
        /// The center is set to geographic (0, 0) for every source.
        /// </summary>
        public Coordinate Center
        {
            get { return new Coordinate(0, 0, CoordinateType.Geo); }
        }

        public TileFormat Format
        {
            get { return TileFormat.Png; }
        }

        public TileType Type
        {
            get { return TileType.BaseLayer; }
        }

        /// <summary>
        /// Every index is converted to this numbering before the cache lookup and URL building, so
        /// it decides which row numbering the cache keys use.
        /// </summary>
        public TileSystem System
        {
            get { return TileSystem.OSM; }
        }

        /// <summary>
        /// Settable after construction; nothing in this class checks requested levels against these
        /// bounds.
        /// </summary>
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        /// <summary>
        /// Always reports the provider as opened and having no back colour, while Open and
        /// BackColor below throw NotSupportedException.
        /// </summary>
        public bool IsOpened { get { return true; } }
        public bool HasBackColor { get { return false; } }
        public string BackColor { get { throw new NotSupportedException();} }
        public int TileSize { get { return 256; } }
        public bool Open(string param)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Cancels any downloads still running on the client, then releases it. Downloads attempted
        /// afterwards fail on the disposed client; GetTileAsync turns such a failure into null,
        /// while GetTile throws.
        /// </summary>
        public void Dispose()
        {
            _client.CancelPendingRequests();
            _client.Dispose();
        }

        #endregion

        /// <summary>
        /// One client per provider, created with the instance; a tile body larger than 1,000,000
        /// bytes makes the download fail.
        /// </summary>
        private readonly HttpClient _client = new HttpClient { MaxResponseContentBufferSize = 1000000 };

        /// <summary>
        /// Blocks the calling thread until the download completes.
        /// </summary>
        private byte[] GetWebTile(TileIndex index)
        {
            return _client.GetByteArrayAsync(_request.GetUri(index)).Result;
        }


        /// <summary>
        /// Returns the pending task without awaiting it, so errors surface where GetTileAsync
        /// awaits the task and are caught there.
        /// </summary>
        private Task<byte[]> GetWebTileAsync(TileIndex index)
        {
            return _client.GetByteArrayAsync(_request.GetUri(index));
        }
    }
}
