/*
 * Abstract base for map layers. Each instance gets a new identifier, a name that is never null and
 * an optional style sheet. The visibility and selectability flags raise LayerChanged only when
 * their value actually changes. Subclasses supply the layer type, the zoom range and the element
 * query, and may override the preload, selection, pause and resume hooks, whose defaults do
 * nothing. Close detaches every LayerChanged subscriber, and IsVisibleFor combines the visibility
 * flag with the zoom range check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Layers
{
    [Code(Developers.Melsatix)]
    public abstract class BaseLayer : DisposableObject
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so it identifies this layer instance
        /// for its whole lifetime.
        /// </summary>
        internal readonly string Uuid;

        public abstract LayerType Type { get; }

        public abstract float MinZoomLevel { get; }
        public abstract float MaxZoomLevel { get; }

        internal abstract IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view);

        public BaseLayer(string name = "", StyleSheet styleSheet = null)
        {
            // The Cross. qualifier is required here because inside this class the bare name Uuid
            // resolves to the string field, not to the type.
            Uuid = Cross.Uuid.NewUuid();
            isVisible = true;
            isSelectable = false;
            // A null name is turned into an empty string, so Name is never null.
            this.Name = name ?? "";
            this.StyleSheet = styleSheet;
        }

        public StyleSheet StyleSheet { get; set; }

        public string Name { get; private set; }

        protected bool isVisible;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // Comparing first means that assigning the current value again raises no
                // LayerChanged, so it causes no redundant redraw.
                if (isVisible != value)
                {
                    isVisible = value;
                    OnLayerChanged();
                }
            }
        }
        protected bool isSelectable;
        public bool IsSelectable
        {
            get
            {
                return isSelectable;
            }
            set
            {
                if (isSelectable != value)
                {
                    isSelectable = value;
                    OnLayerChanged();
                }
            }
        }

        public virtual bool IsPaused
        {
            get
            {
                return false;
            }
        }

        public virtual EnvelopeLL BoundingBox
        {
            get { return null; }
        }



        internal event Cross.Handler.ProtectedEventHandler<BaseLayer> LayerChanged;
        protected virtual void OnLayerChanged()
        {
            // With no subscribers attached, nothing happens.
            if (LayerChanged != null) LayerChanged(this);
        }

        protected internal virtual Task PreloadData(IProjection projection, float zoomLevel, Coordinate center, ViewPort extraView, CancellationToken token)
        {
            // The default has nothing to load and returns an already completed task.
            return Task.FromResult(true);
        }

        protected internal virtual void Select(double viewX, double viewY, EnvelopeD extent, bool multiple, ref List<Tuple<int, double, bool, BaseLayer>> ids)
        {
            
        }

        protected internal virtual void SetSelected(int id, bool selected)
        {
            
        }

        public virtual void Pause()
        {

        }

        public virtual void Resume()
        {

        }

        public virtual void Close()
        {
            // Dropping every subscriber means a closed layer no longer notifies anyone of changes.
            LayerChanged = null;
        }

        public bool IsVisibleFor(float zoomLevel)
        {
            // The range is exclusive at the minimum and inclusive at the maximum. For example,
            // with Min 3 and Max 10, level 3 is hidden, while 3.01 and 10 are shown, provided
            // IsVisible is true.
            return this.IsVisible && this.MinZoomLevel < zoomLevel && this.MaxZoomLevel >= zoomLevel;
        }
        public bool IsVisibleFor(IProjection projection, float zoomFactor)
        {
            // The zoom factor is first converted to a zoom level by the projection, then checked
            // like a level.
            return this.IsVisibleFor((float)projection.ToZoomLevel(zoomFactor));
        }
    }

    internal class LayerConst
    {
        public const string BackgroundMapLayerName = "BackgroundMapLayer";
    }
}
