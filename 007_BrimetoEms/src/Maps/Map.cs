using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Maps.Layers;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps
{
    /// <summary>
    /// The layers a map view shows, bottom first, in one projection. Any change of a layer or of
    /// the layer list raises MapChanged.
    /// </summary>
    [Code(Developers.Peter)]
    public class Map
    {
        private readonly List<BaseLayer> layers = new List<BaseLayer>();

        public event ProtectedEventHandler MapChanged;

        /// <summary>
        /// Web Mercator, the projection of the tile layers, unless another is set.
        /// </summary>
        public IProjection Projection { get; set; } = new WebMercator();

        /// <summary>
        /// ARGB colour behind all layers.
        /// </summary>
        public int BackColor { get; set; }

        public List<BaseLayer> Layers
        {
            get { lock (layers) return layers.ToList(); }
        }

        public float MinZoomLevel
        {
            get { return Projection.MinZoomLevel; }
        }

        public float MaxZoomLevel
        {
            get { return Projection.MaxZoomLevel; }
        }

        public void AddLayer(BaseLayer layer)
        {
            lock (layers)
                InsertLayer(layers.Count, layer);
        }

        public void InsertLayer(int index, BaseLayer layer)
        {
            Requires.NotNull(layer, "layer");
            lock (layers)
                layers.Insert(index, layer);
            layer.LayerChanged += OnLayerChanged;
            MapChanged.Publish();
        }

        public bool RemoveLayer(BaseLayer layer)
        {
            bool removed;
            lock (layers)
                removed = layers.Remove(layer);
            if (removed)
            {
                layer.LayerChanged -= OnLayerChanged;
                MapChanged.Publish();
            }
            return removed;
        }

        /// <summary>
        /// The ids of the features picked at (viewX, viewY) within extent, on the visible
        /// selectable layers. A single pick takes the nearest hit, points before other shapes,
        /// and marks it selected.
        /// </summary>
        public List<int> Select(double viewX, double viewY, EnvelopeD extent, bool multiple)
        {
            var hits = new List<Tuple<int, double, bool, BaseLayer>>();
            foreach (var layer in Layers.Where(l => l.IsVisible && l.IsSelectable))
                layer.Select(viewX, viewY, extent, multiple, ref hits);
            if (!multiple && hits.Count > 1)
            {
                var best = hits.OrderByDescending(h => h.Item3).ThenBy(h => h.Item2).First();
                hits = new List<Tuple<int, double, bool, BaseLayer>> { best };
            }
            foreach (var hit in hits)
                hit.Item4.SetSelected(hit.Item1, true);
            MapChanged.Publish();
            return hits.Select(h => h.Item1).ToList();
        }

        /// <summary>
        /// Lets every visible layer fetch what the view will need.
        /// </summary>
        public Task PreloadData(float zoomLevel, Coordinate center, ViewPort view, CancellationToken token)
        {
            return Task.WhenAll(Layers.Where(l => l.IsVisibleFor(zoomLevel))
                .Select(l => l.PreloadData(Projection, zoomLevel, center, view, token)));
        }

        /// <summary>
        /// Closes every layer and empties the map.
        /// </summary>
        public void Close()
        {
            foreach (var layer in Layers)
            {
                layer.LayerChanged -= OnLayerChanged;
                layer.Close();
            }
            lock (layers)
                layers.Clear();
            MapChanged = null;
        }

        private void OnLayerChanged(BaseLayer layer)
        {
            MapChanged.Publish();
        }
    }
}
