// Stand-in for the app's Android Canvas renderer (the map is not drawn on this host): it takes each
// group's style sheet into its native paints and passes over the elements without drawing them.
using Android.Graphics;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;

namespace Brimeto.Ems.Maps.Renderer
{
    class CanvasRenderer : BaseRenderer<Canvas>
    {
        /// <summary>
        /// Starts as NativeStyleSheet.Default, so the renderer has paints before
        /// InitNativeStyleSheet is ever called.
        /// </summary>
        NativeStyleSheet _styleSheet = NativeStyleSheet.Default;

        /// <summary>
        /// Wraps a Canvas for BaseRenderer. Width and Height are read from the canvas on each
        /// access and are not stored.
        /// </summary>
        class CanvasPanel : INativePanel<Canvas>
        {
            public CanvasPanel(Canvas canvas) { Panel = canvas; }
            public Canvas Panel { get; private set; }
            public int Width { get { return Panel.Width; } }
            public int Height { get { return Panel.Height; } }
            /// <summary>
            /// Disposing the panel does nothing, so the wrapped Canvas stays owned by the caller
            /// that passed it in.
            /// </summary>
            public void Dispose() { }
        }

        public override INativePanel<Canvas> CreateNativePanel(Canvas panel)
        {
            return new CanvasPanel(panel);
        }

        public override Canvas CreatePanel(INativeImage image)
        {
            // The image must be a NativeImage, because any other INativeImage fails the cast with
            // InvalidCastException. The new Canvas draws into that image's Bitmap.
            return new Canvas(((NativeImage)image).Bitmap);
        }

        public override void InitNativeStyleSheet(StyleSheet ss)
        {
            // A null sheet resets to the default paints instead of keeping the previous sheet, so
            // a call with null after a real sheet drops that sheet.
            _styleSheet = ss == null ? NativeStyleSheet.Default : new NativeStyleSheet(ss);
        }

        protected override void OnRendering() { }
        protected override void OnRendered() { }
        protected override void DrawBackColor(int backcolor) { }
        protected override void DrawText(ELText text) { }
        protected override void DrawImage(ELImage image) { }
        protected override void DrawImage(ELImageTilted imageTilted) { }
        protected override void DrawIcon(ELIcon icon) { }
        protected override void DrawIcon(ELIconRotated icon) { }
        protected override void DrawPoint(ELPoint point) { }
        protected override void DrawLineText(ELLineText lineText) { }
        protected override void DrawPolygon(ELPolygon polygon) { }
        protected override void DrawLine(ELLine line) { }
    }
}
