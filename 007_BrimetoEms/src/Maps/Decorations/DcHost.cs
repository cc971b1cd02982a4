/*
 * Keeps the map's decorations and fans rendering, touch input and view updates out to them. A lock
 * guards only the list: each operation copies it under the lock and then works on the copy, so a
 * decoration added or removed during a pass does not disturb that pass. Any membership change, and
 * any decoration's own DecorationChanged event, raises DecorationsChanged. Invalidate recomputes a
 * screen grid from the view size before telling every decoration that the grid changed.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;

namespace Brimeto.Ems.Maps.Decorations
{
    /// <summary>
    /// The Grid properties describe a screen grid with GridFactor cells along the shorter side,
    /// recomputed by UpdateGrid.
    /// </summary>
    [Code(Developers.Peter | Developers.Joshua, "2015-06-29, add NotifyViewChanged and temporarily comment OnScaleEnd", "2015-08-27, add lock and copy list to avoid conflict when updating decorations")]
    internal sealed class DcHost
    {
        #region Members
        private IMapView _map_view;
        private List<DcBase> _decos;
        private object _sync;
        /// <summary>
        /// Size the grid was last computed for; both start at 0, so the first Invalidate with a
        /// nonzero width or height recomputes the grid.
        /// </summary>
        private int _screen_width;
        private int _screen_height;
        #endregion

        #region Properties
        internal float GridFactor { get; private set; }
        internal float GridWidth { get; private set; }
        internal float GridHeight { get; private set; }
        internal float GridHCount { get; private set; }
        internal float GridVCount { get; private set; }
        internal StyleSheet StyleSheet { get; set; }
        #endregion

        public DcHost(IMapView map_view, StyleSheet styleSheet)
        {
            Requires.NotNull(styleSheet, "styleSheet");
            // Default of 100 cells along the shorter screen side.
            GridFactor = 100.0f;
            _map_view = map_view;
            StyleSheet = styleSheet;
            _decos = new List<DcBase>();
            _sync = new object();
        }

        public void Clear()
        {
            List<DcBase> decorations;
            lock (_sync)
            {
                // Iterates a copy and removes items one at a time under the lock.
                decorations = new List<DcBase>(_decos);
            }
            int count = 0;
            foreach (var deco in decorations)
            {
                // Decorations whose CanBeCleared is false stay attached.
                if (deco.CanBeCleared)
                {
                    count++;
                    deco.DecorationChanged -= DecorationChanged;
                    deco.Host = null;
                    lock (_sync)
                    {
                        _decos.Remove(deco);
                    }
                }
            }
            // DecorationsChanged fires at most once, and only if something was removed.
            if (count > 0)
            {
                OnDecorationsChanged();
            }
        }

        public void Add(DcBase decoration)
        {
            Requires.NotNull(decoration, "decoration");
            // Duplicates are not checked, so adding the same decoration twice lists it twice and
            // subscribes its handler twice.
            decoration.DecorationChanged += DecorationChanged;
            decoration.Host = this;
            lock (_sync)
            {
                _decos.Add(decoration);
            }
            // A decoration that is not yet initialized is given the grid at once using the view
            // stored at construction; the grid itself is not recomputed here.
            if (!decoration.Initialized)
            {
                decoration.NotifyGridChanged(_map_view);
            }
            
            OnDecorationsChanged();
        }

        public void Remove(DcBase decoration)
        {
            Requires.NotNull(decoration, "decoration");
            decoration.DecorationChanged -= DecorationChanged;
            decoration.Host = null;
            lock (_sync)
            {
                _decos.Remove(decoration);
            }
            // Raised even when the decoration was not in the list.
            OnDecorationsChanged();
        }

        public IEnumerable<Element> QueryElements()
        {
            var els = new List<Element>();
            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            foreach (var deco in decorations)
            {
                // Hidden decorations add nothing; visible ones append in list order, so elements
                // of later decorations come after those of earlier ones.
                if (deco.ShowOrHide)
                    deco.GetRenderElements(ref els);
            }

            return els;
        }

        public bool OnTouchDown(TouchEventArgs ea)
        {
            var handled = false;

            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            // Walks newest to oldest, the reverse of QueryElements order. Once one decoration
            // handles the touch, all remaining ones get OnTouchOut even if they contain the point;
            // a decoration that contains the point but returns false gets no OnTouchOut, and the
            // search goes on.
            for (int i = decorations.Count - 1; i >= 0; i--)
            {
                if (!handled && decorations[i].Contains(ea.X, ea.Y))
                {
                    if (decorations[i].OnTouchDown(ea))
                        handled = true;
                }
                else
                {
                    decorations[i].OnTouchOut();
                }
            }
            return handled;
        }

        public bool OnTouchMove(TouchEventArgs ea)
        {
            var handled = false;
            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            // Same dispatch rule as OnTouchDown.
            for (int i = decorations.Count - 1; i >= 0; i--)
            {
                if (!handled && decorations[i].Contains(ea.X, ea.Y))
                {
                    if (decorations[i].OnTouchMove(ea))
                        handled = true;
                }
                else
                {
                    decorations[i].OnTouchOut();
                }
            }
            return handled;
        }

        public bool OnTouchUp(TouchEventArgs ea)
        {
            var handled = false;
            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            // Same dispatch rule as OnTouchDown.
            for (int i = decorations.Count - 1; i >= 0; i--)
            {
                if (!handled && decorations[i].Contains(ea.X, ea.Y))
                {
                    if (decorations[i].OnTouchUp(ea))
                        handled = true;
                }
                else
                {
                    decorations[i].OnTouchOut();
                }
            }
            return handled;
        }

        public void Invalidate(IMapView mapView)
        {
            // The grid is updated first so decorations read the new Grid values; when the size has
            // not changed nothing is recomputed, yet every decoration is still notified.
            UpdateGrid(mapView);
            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            foreach (var deco in decorations)
            {
                deco.NotifyGridChanged(mapView);
            }
        }

        public void InvalidateInfo(IMapView mapView)
        {
            // Unlike Invalidate, leaves the grid alone and calls NotifyViewChanged.
            var decorations = new List<DcBase>();
            lock (_sync)
            {
                decorations = new List<DcBase>(_decos);
            }
            foreach (var deco in decorations)
                deco.NotifyViewChanged(mapView);
        }

        #region handle events
        public event ProtectedEventHandler DecorationsChanged;

        private void DecorationChanged(DcBase decoration)
        {
            OnDecorationsChanged();
        }

        private void OnDecorationsChanged()
        {
            if(DecorationsChanged != null)
            {
                DecorationsChanged();
            }
        }
        #endregion

        private bool UpdateGrid(IMapView mapview)
        {
            // Returns false with no change when the size matches the last computed size;
            // Invalidate ignores the return value.
            if (_screen_width == mapview.CurrentWidth && _screen_height == mapview.CurrentHeight)
                return false;
            // Landscape example, 1920x1080: GridHeight 1080 / 100 = 10.8, GridHCount (int)(1920 /
            // 10.8) = 177, GridWidth 1920 / 177 ≈ 10.85, giving whole cell counts and nearly
            // square cells.
            if (mapview.CurrentWidth > mapview.CurrentHeight)
            {
                //landscape
                GridVCount = GridFactor;
                GridHeight = mapview.CurrentHeight / GridVCount;
                GridHCount = (int)(mapview.CurrentWidth / GridHeight);
                GridWidth = mapview.CurrentWidth / GridHCount;
            }
            else
            {
                //portrait
                GridHCount = GridFactor;
                // Equal width and height also take this portrait branch, which mirrors the
                // landscape case with the roles of width and height swapped.
                GridWidth = mapview.CurrentWidth / GridHCount;
                GridVCount = (int)(mapview.CurrentHeight / GridWidth);
                GridHeight = mapview.CurrentHeight / GridVCount;
            }
            _screen_width = mapview.CurrentWidth;
            _screen_height = mapview.CurrentHeight;
            return true;
        }
    }
}
