using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Threading;
using Brimeto.Ems.Maps.Decorations;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Renderer
{
    /// <summary>
    /// Draws a map view onto a platform panel: the visible layers' elements, each group under its layer's
    /// style sheet, then the decorations on top. Paint work runs in order on one background paint queue.
    /// </summary>
    public class MapRenderer<T> : IDisposable where T : class
    {
        private readonly BaseRenderer<T> renderer;
        private readonly SerialWorkQueue paintQueue = new SerialWorkQueue("MapPaintQueue");

        internal MapRenderer(Func<BaseRenderer<T>> rendererFactory, INativeImageFactory imageFactory)
        {
            Requires.NotNull(rendererFactory, "rendererFactory");
            this.renderer = rendererFactory();
        }

        /// <summary>
        /// Renders one frame; false when the view is unknown or drawing did not complete.
        /// </summary>
        internal bool Render(T panel, Map map, DcHost decorations, ViewPort view, float zoomLevel)
        {
            if (panel == null || map == null || view == null)
                return false;
            var elements = new List<Tuple<StyleSheet, IEnumerable<Element>>>();
            foreach (var layer in map.Layers.Where(l => l.IsVisible && l.IsVisibleFor(zoomLevel)))
                elements.Add(Tuple.Create(layer.StyleSheet, layer.QueryElements(map.Projection, zoomLevel, view)));
            if (decorations != null)
                elements.Add(Tuple.Create(decorations.StyleSheet, decorations.QueryElements()));
            var nativePanel = this.renderer.CreateNativePanel(panel);
            double resolution = view.Width / Math.Max(1, nativePanel.Width);
            return this.renderer.Render(panel, view, resolution, elements, map.BackColor);
        }

        /// <summary>
        /// Queues paint work; after delayMilliseconds on the paint queue it runs with the given quick flag.
        /// </summary>
        public void PaintQueueEnqueue(Action<bool> paint, int delayMilliseconds, bool quick)
        {
            this.paintQueue.Enqueue(paint, delayMilliseconds, quick);
        }

        public void StartPaintQueueTask()
        {
            this.paintQueue.Start();
        }

        /// <summary>
        /// Stops the paint queue: work still queued is dropped, a paint already running finishes.
        /// </summary>
        public void StopPaintQueueTask()
        {
            this.renderer.Cancel();
            this.paintQueue.Stop();
        }

        public void Dispose()
        {
            this.StopPaintQueueTask();
            this.renderer.Dispose();
        }
    }
}
