using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using System.Collections.Generic;

namespace Brimeto.Ems.Maps.Decorations
{
    /// <summary>
    /// Define the parameter data to add the a extra elements to the MapView renderer pipeline.
    /// </summary>
    [Code(Cross.Developers.Peter | Cross.Developers.Joshua, "2015-06-29, remove the mapview from constructor and use notification to update the decorations, make some abstract methods to virtual")]
    public abstract class DcBase: DisposableObject
    {
        private float _dpi_scale = 1;
        internal bool CanBeCleared = true;
        #region Constructor
        public DcBase(int i, int j, float hscale = 1, float vscale = 1)
        {
            I = i;
            J = j;
            HScale = hscale;
            VScale = vscale;
            Initialized = false;
            ShowOrHide = true;
        }
        #endregion
        #region Properties
        /// <summary>
        /// This setter is the only place DpiHScale and DpiVScale get values, so they stay 0 until
        /// it is assigned. They also do not follow later changes to HScale or VScale until it is
        /// assigned again. For example DpiScale 2 with HScale 1.5 gives DpiHScale 3.
        /// </summary>
        internal float DpiScale
        {
            get
            {
                return this._dpi_scale;
            }
            set
            {
                this._dpi_scale = value;
                DpiHScale = _dpi_scale * HScale;
                DpiVScale = _dpi_scale * VScale;
            }
        }

        internal DcHost Host
        {
            get;
            set;
        }
        internal bool Initialized
        {
            get;
            set;
        }
        public int I { get; set; }
        public int J { get; set; }
        public float HScale { get; set; }
        public float VScale { get; set; }
        protected float DpiHScale
        {
            get; private set;
        }
        protected float DpiVScale
        {
            get; private set;
        }
        public bool ShowOrHide
        {
            get;
            set;
        }
        #endregion
        #region Events
        protected internal event ProtectedEventHandler<DcBase> DecorationChanged;
        #endregion

        #region Methods
        /// <summary>
        /// The default hit test and touch handlers do nothing and return false; subclasses override
        /// the ones they need.
        /// </summary>
        protected internal virtual bool Contains(float x, float y) { return false; }
        protected internal virtual bool OnTouchDown(TouchEventArgs ea) {
            return false;
        }
        protected internal virtual bool OnTouchMove(TouchEventArgs ea) {
            return false;
        }
        protected internal virtual bool OnTouchUp(TouchEventArgs ea) {
            return false;
        }
        protected internal virtual void OnTouchOut() { }
        /// <summary>
        /// Overrides call this base first so Initialized is set before they rebuild their elements.
        /// </summary>
        protected internal virtual void NotifyGridChanged(IMapView mapView)
        {
            Initialized = true;
        }

        protected internal virtual void NotifyViewChanged(IMapView mapView) { }

        protected virtual void OnDecorationChanged()
        {
            if(DecorationChanged != null) DecorationChanged(this);
        }

        internal abstract void GetRenderElements(ref List<Element> elements);

        internal virtual void GetPosition(out float x, out float y, out AnchorFlags anchor_flags)
        {
            GetPosition(I, J, out x, out y, out anchor_flags);
        }
        /// <summary>
        /// Zero or positive indices measure from the left or top edge: i = 2 with GridWidth 100
        /// gives x = 200, anchored Left. Negative indices count back from the far edge: with 5
        /// columns, i = -1 gives 500 and i = -2 gives 400, anchored Right. Without a Host the
        /// coordinates stay 0, but the anchor flags are still set.
        /// </summary>
        internal virtual void GetPosition(int i, int j, out float x, out float y, out AnchorFlags anchor_flags)
        {
            x = 0f;
            y = 0f;
            anchor_flags = AnchorFlags.None;
            if (i >= 0)
            {
                if (Host != null) x = Host.GridWidth * i;
                anchor_flags |= AnchorFlags.Left;
            }
            else
            {
                if (Host != null) x = Host.GridWidth * Host.GridHCount + Host.GridWidth * (i + 1);
                anchor_flags |= AnchorFlags.Right;
            }

            if (j >= 0)
            {
                if (Host != null) y = Host.GridHeight * j;
                anchor_flags |= AnchorFlags.Top;
            }
            else
            {
                if (Host != null) y = Host.GridHeight * Host.GridVCount + Host.GridHeight * (j + 1);
                anchor_flags |= AnchorFlags.Bottom;
            }
        }
        protected virtual EnvelopeD GetRect(int image_width, int image_height)
        {
            float x = 0;
            float y = 0;
            AnchorFlags flags = AnchorFlags.None;
            if (I >= 0)
            {
                if (Host != null) x = Host.GridWidth * I;
                flags |= AnchorFlags.Left;
            }
            else
            {
                if (Host != null) x = Host.GridWidth * Host.GridHCount + Host.GridWidth * (I + 1);
                flags |= AnchorFlags.Right;
            }
            if (J >= 0)
            {
                if (Host != null) y = Host.GridHeight * J;
                flags |= AnchorFlags.Top;
            }
            else
            {
                if (Host != null) y = Host.GridHeight * Host.GridVCount + Host.GridHeight * (J + 1);
                flags |= AnchorFlags.Bottom;
            }
            float width = image_width * DpiHScale;
            float height = image_height * DpiVScale;
            flags.CalculateScreenPosition(ref x, ref y, width, height, 0f);
            
            return new EnvelopeD(x, y, x + width, y + height);
        }
        internal virtual EnvelopeD GetRect(INativeImage image)
        {
            return GetRect(image.Width, image.Height);
        }
        #endregion
    }
}
