/*
 * Shows map tiles fetched over HTTP as images. PreloadData works out the tile range that covers
 * the view at an integer level. For each tile that is neither cached nor already queued, it starts
 * a fetch; the fetched bytes are decoded into an image element, stored in an LRU cache, and
 * LayerChanged is raised so the map redraws. QueryElements reads only the cache, and when a tile
 * is missing it falls back to the parent tile, or failing that to whichever child tiles are
 * cached. The fetch queue and the cache are shared between preload calls and their continuations,
 * and are written under locks; disposal empties both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Layers
{
    [Code(Developers.Melsatix)]
    public class HttpTileLayer : BaseLayer
    {
        /// <summary>
        /// Upper bound on how far GetTileInfos may grow the cache capacity.
        /// </summary>
        private const int MaxBufferSize = 150;

        /// <summary>
        /// Adding this offset and then subtracting 0.5 cancel out, so the level is simply
        /// Math.Round(zoomLevel). Math.Round uses round-half-to-even by default: 3.4 gives 3, 3.5
        /// gives 4, and 2.5 gives 2.
        /// </summary>
        private const float zoomMinOffset = 0.5f;

        private readonly LRUCache<TileIndex, ELImage> tileCache;
        /// <summary>
        /// Holds indices whose fetch is in flight, so the same tile is not requested twice at once.
        /// </summary>
        private readonly HashSet<TileIndex> fetechQueue;
        private readonly HttpTileProvider tileProvider;
        private readonly INativeImageFactory imageFactory;

        internal HttpTileLayer(Definition.KnownTileSource source, int cacheSize, string name, string apiKey, string clientId, string urlFormat)
            : this(HttpTileProvider.Create(source, apiKey, null, clientId, urlFormat), cacheSize, name)
        {
        }

        internal HttpTileLayer(HttpTileProvider tileProvider, int cacheSize = 40, string name = "")
            : base(name)
        {
            Requires.NotNull(tileProvider, "tileProvider");
            // The cache size must be at least 11.
            Requires.Argument(cacheSize > 10, "cacheSize", "the value of cacheSize should be greater than 9");
            // An unopened provider is opened with an empty argument; if that fails, construction
            // fails.
            Requires.Argument(tileProvider.IsOpened || tileProvider.Open(""), "tileProvider", "tileProvider can't be opened");

            this.tileProvider = tileProvider;
            this.tileCache = new LRUCache<TileIndex, ELImage>(cacheSize);
            this.imageFactory = PlatBase.GetDenpendency<INativeImageFactory>();
            this.fetechQueue = new HashSet<TileIndex>();
        }

        public override LayerType Type
        {
            get { return LayerType.Basemap; }
        }

        public override EnvelopeLL BoundingBox
        {
            get { return tileProvider.BoundingBox; }
        }

        public override float MinZoomLevel
        {
            get { return tileProvider.MinLevel; }
        }

        public override float MaxZoomLevel
        {
            get { return tileProvider.MaxLevel; }
        }

        private IEnumerable<TileInfo> GetTileInfos(IProjection projection, int level, ViewPort view)
        {
            // The view extent is converted to geographic coordinates and clipped to the provider's
            // bounding box before it is turned into tiles at the given level.
            var tileRange = WebMercator.ExtentToTileRange(projection.ToGeo(view.Extent).Intersection(tileProvider.BoundingBox), level);
            var n = tileRange.Count;

            // Because this is an iterator, the check runs only when enumeration starts. The cache
            // grows so that one view's tiles can fit together, up to the cap; it never shrinks
            // here. For example, 60 tiles with a capacity of 40 give 60, and 200 tiles give 150.
            if (n > this.tileCache.Capacity)
            {
                this.tileCache.Capacity = n > HttpTileLayer.MaxBufferSize ? HttpTileLayer.MaxBufferSize : n;
            }

            foreach (var index in tileRange)
            {
                yield return new TileInfo { Index = index, BoundingBox = Brimeto.Ems.Maps.Projections.WebMercator.TileToBoundingBox(index) };
            }
        }

        internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
        {
            var level = (int)Math.Round(zoomLevel + HttpTileLayer.zoomMinOffset - 0.5);
            // A set is used so that a parent tile shared by several missing tiles is added only
            // once.
            var elements = new HashSet<Element>();

            foreach (var tile in GetTileInfos(projection, level, view))
            {
                var image = this.tileCache[tile.Index];

                if (image == null)
                {
                    // nomatching any tiles in chache, use parent tile
                    var parentImage = tileCache[tile.Index.Parent];
                    // The parent covers the missing tile's area at the next coarser level, so it
                    // stands in until the real tile arrives.
                    if (parentImage != null)
                    {
                        elements.Add(parentImage);
                    }
                    else
                    {
                        // Only when the parent is also missing are any cached finer-level children
                        // used, so parts of the area may stay empty.
                        foreach (var childIndex in tile.Index.Children)
                        {
                            var child = this.tileCache[childIndex];
                            if (child != null) elements.Add(child);
                        }
                    }
                }
                else
                {
                    elements.Add(image);
                }
            }

            return elements;
        }

        protected internal override async Task PreloadData(IProjection projection, float zoomLevel, Coordinate center, ViewPort view, CancellationToken token)
        {
            var level = (int)Math.Round(zoomLevel + HttpTileLayer.zoomMinOffset - 0.5);
            var tasks = new List<Task>();
            foreach (var tile in GetTileInfos(projection, level, view))
            {
                // Cancellation only stops new fetches from starting; fetches already started run
                // to completion.
                if (token.IsCancellationRequested) break;
                var element = this.tileCache[tile.Index];
                if (element == null)
                {
                    // The check and the add happen under one lock, so concurrent preloads cannot
                    // both start a fetch for the same tile.
                    lock (this.fetechQueue)
                    {
                        if (this.fetechQueue.Contains(tile.Index))
                        {
                            continue;
                        }
                        this.fetechQueue.Add(tile.Index);
                    }

                    // Faulted or cancelled fetches leave the queue so they can be requested again.
                    // Otherwise the queue entry is removed only when bytes arrive, so a tile that
                    // returns null stays queued and is not requested again.
                    tasks.Add(this.tileProvider.GetTileAsync(tile.Index).ContinueWith((task) =>
                    {
                        if (task.Status != TaskStatus.RanToCompletion)
                        {
                            lock (this.fetechQueue)
                            {
                                this.fetechQueue.Remove(tile.Index);
                            }
                            return;
                        }

                        if (task.Result != null)
                        {
                            // The extent is computed with the projection passed to this preload
                            // call, not with whatever projection is current when the tile is
                            // drawn.
                            var extent = projection.ToView(tile.BoundingBox);
                            var image = imageFactory.CreateImageFromBytes(task.Result);

                            element = new ELImage(extent, image);
                            // Continuations can run concurrently, so each write to the cache is
                            // serialized.
                            lock (this.tileCache)
                            {
                                this.tileCache[tile.Index] = element;
                            }
                            lock (this.fetechQueue)
                            {
                                this.fetechQueue.Remove(tile.Index);
                            }
                        }

                        //request a redraw for new data
                        if (!token.IsCancellationRequested)
                        {
                            // This also runs when the fetch completed with null bytes, so a redraw
                            // is requested even though no tile was added.
                            OnLayerChanged();
                        }
                    }, TaskContinuationOptions.None));
                    
                }
            }

            // The awaited tasks are the continuations, so this completes only after every started
            // tile has been cached or removed from the queue.
            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// Both collections are cleared under the same locks the fetch continuations use, before
        /// the base release runs.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            lock (this.tileCache)
            {
                this.tileCache.Purge();
            }
            lock (this.fetechQueue)
            {
                this.fetechQueue.Clear();
            }
            base.ReleaseManagedResources();
        }
    }
}
