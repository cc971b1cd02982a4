/*
 * Provides the shared render loop for a platform-specific renderer; subclasses wrap a real panel
 * type T and implement the drawing of each element kind. Render sets the running flag, rebuilds
 * the native panel, collision quadtree and screen transforms when the panel or view object
 * changes, then for each style sheet and element group installs the styles and dispatches the
 * elements by type, recursing into sets. Cancel sets a flag the loop checks before each element.
 * Coordinate helpers convert between view units and pixels using the current view and panel.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Algorithms.Indexing;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Renderer
{
	[Code(Developers.Peter)]
    internal abstract class BaseRenderer<T> : IDisposable where T: class
    {
        #region Members

        private ViewPort view;
        private INativePanel<T> nativePanel;
        private Matrix2D toScreen;
        private Matrix2D fromScreen;
        /// <summary>
        /// Quadtree of screen rectangles that subclasses can fill during a render; its bounds start
        /// at -100,-100 and are 200 pixels larger than the panel, and it is emptied at the end of
        /// each Render that does not throw.
        /// </summary>
        protected QuadTreeSet<RectangleF> occupiedRegions;
        /// <summary>
        /// volatile so Cancel polling on another thread sees Render's finally clear the flag.
        /// </summary>
        private volatile bool running;
        private bool cancelRequested;
        public abstract INativePanel<T> CreateNativePanel(T panel);
        public abstract T CreatePanel(INativeImage image);
        public abstract void InitNativeStyleSheet(StyleSheet ss);

        #endregion

        #region Function for rending logic
        protected abstract void OnRendering();
        protected abstract void OnRendered();
        protected abstract void DrawBackColor(int backcolor);
		protected abstract void DrawText(ELText text);
		protected abstract void DrawImage(ELImage image);
		protected abstract void DrawImage(ELImageTilted imageTilted);
        protected abstract void DrawIcon(ELIcon icon);
		protected abstract void DrawIcon(ELIconRotated icon);
        protected abstract void DrawPoint(ELPoint point);
        protected abstract void DrawLineText(ELLineText lineText);
        protected abstract void DrawPolygon(ELPolygon polygon);
        protected abstract void DrawLine(ELLine line);
        #endregion

       
        #region protected members
        protected T Panel { get { return this.nativePanel.Panel; } }
        protected readonly AnchorFlags[] Anchors = new[]{ AnchorFlags.CenterTop, AnchorFlags.CenterBottom,
                                      AnchorFlags.RightCenter, AnchorFlags.LeftCenter,
                                      AnchorFlags.RightTop, AnchorFlags.RightBottom,
                                      AnchorFlags.LeftTop, AnchorFlags.LeftBottom };

        #endregion


        protected BaseRenderer()
        {
        }

        private void SetState(bool running)
        {
            this.running = running;
            // Each state change also clears a pending cancel, so a Cancel issued before Render
            // starts is discarded.
            this.cancelRequested = false;
        }

        private void UpdateViewPort(T realPanel, ViewPort view)
        {
            var viewportChanged = false;
            // A different panel object, compared by reference, needs a new native wrapper; the old
            // wrapper is disposed first.
            if (this.nativePanel == null ||
                !ReferenceEquals(this.nativePanel.Panel, realPanel))
            {
                if (this.nativePanel != null)
                    this.nativePanel.Dispose();
                this.nativePanel = this.CreateNativePanel(realPanel);
                this.occupiedRegions = new QuadTreeSet<RectangleF>(
                    new Rectangle(-100, -100, this.nativePanel.Width + 200, this.nativePanel.Height + 200));
                viewportChanged = true;
            }
            if (!ReferenceEquals(this.view, view))
            {
                this.view = view;
                viewportChanged = true;
            }
            // Transforms are rebuilt only when the panel or the view object changes; changing
            // fields of the same ViewPort instance does not refresh them.
            if(viewportChanged)
            {
                this.toScreen = view.CreateToViewPort(this.nativePanel.Width, this.nativePanel.Height);
                this.fromScreen = view.CreateFromViewPort(this.nativePanel.Width, this.nativePanel.Height);
            }
        }

        private bool Renderelements(double resolution, IEnumerable<Element> elements)
        {
            var result = false;
            try
            {
                foreach (var el in elements)
                {
                    // Checked before every element, including inside nested sets.
                    if (this.cancelRequested)
                        return false;
                    if (el == null)
                        continue;
					switch (el.Type)
					{
						case ElementType.Line:
							var line = (ELLine)el;
							this.DrawLine(line);
							break;
						case ElementType.Polygon:
							var polygon = (ELPolygon)el;
							this.DrawPolygon(polygon);
							break;
						case ElementType.LineText:
							var lineText = (ELLineText)el;
							this.DrawLineText(lineText);
							break;
						case ElementType.Point:
							this.DrawPoint((ELPoint)el);
							break;
						case ElementType.Icon:
							var icon = (ELIcon)el;
							this.DrawIcon(icon);
							break;
						case ElementType.IconRotate:
							this.DrawIcon((ELIconRotated)el);
							break;
						case ElementType.ImageTilted:
							this.DrawImage((ELImageTilted)el);
							break;
						case ElementType.Image:
							this.DrawImage((ELImage)el);
							break;
						case ElementType.Text:
							this.DrawText((ELText)el);
							break;
						case ElementType.Set:
							var set = (ELSet)el;
							// Nested elements are drawn in place under the current style sheet;
							// the nested result is ignored.
							this.Renderelements(resolution, set.Elements);
							break;
						// Unknown element types are skipped.
						default:
							break;
					}
                }
                result = true;
            }
            catch (Exception ex)
            {
                // An exception ends this group, is logged, and gives false.
                this.Logger().ErrorException("error occurs when rendering elements", ex);
            }
            return result;
        }

        protected double ToViewSize(double pixelSize)
        {
            // Example: a view 1000 units wide on a 500-pixel panel turns 4 pixels into 8 units;
            // both directions use the width ratio.
            return pixelSize * view.Width / this.nativePanel.Width;
        }

        protected float ToPixelSize(double viewSize)
        {
            return (float)(viewSize * this.nativePanel.Width / view.Width);
            
        }

        protected void ToViewPos(float x, float y, out double newX, out double newY)
        {
            this.fromScreen.Apply(x, y, out newX, out newY);
        }

        protected void ToPixelPos(double x, double y, out float newX, out float newY)
        {
            double dx, dy;
            this.toScreen.Apply(x, y, out dx, out dy);
            newX = (float)dx;
            newY = (float)dy;
        }

        #region public functions
        public bool IsRunning
        {
            get { return this.running; }
        }

        /// <summary>
        /// With wait, sleeps in 1 ms steps until Render's finally clears running; calling it with
        /// wait on the rendering thread itself would never return.
        /// </summary>
        public void Cancel(bool wait= false)
        {
            this.cancelRequested = true;
            if (wait)
                while (this.running)
                    System.Threading.Thread.Sleep(1);
        }

        public bool Render(INativeImage targetImage, ViewPort view,
            double resolution, List<Tuple<StyleSheet, IEnumerable<Element>>> elements,
			int backcolor)
        {
            Requires.NotNull(targetImage, "targetImage");
            // Turns the image into a panel through the subclass, then takes the panel path.
            return this.Render(this.CreatePanel(targetImage), view, resolution, elements, backcolor);
        }
        public bool Render(T realPanel, ViewPort view,
            double resolution, List<Tuple<StyleSheet, IEnumerable<Element>>> elements,
			int backcolor)
        {
            Requires.NotNull(realPanel, "realPanel");
            Requires.NotNull(view, "view");
            Requires.NotNull(elements, "elements");

            var result = false;
            try
            {
                this.SetState(true);
                this.UpdateViewPort(realPanel, view);
                this.OnRendering();
                // The background is painted only for a non-empty color, before any element.
                if (!Colors.IsEmpty(backcolor))
                    this.DrawBackColor(backcolor);
                foreach (var el in elements)
                {
                    this.InitNativeStyleSheet(el.Item1);
                    // result is overwritten for each group, so only the last group's outcome is
                    // returned; an empty list returns false.
                    result = this.Renderelements(resolution, el.Item2);
                }
                this.OnRendered();

                this.occupiedRegions.Clear();
            }
            catch (Exception ex)
            {
                this.Logger().ErrorException("error occur when rendering", ex);
            }
            finally
            {
                // running and the cancel flag are reset even after a failure.
                this.SetState(false);
            }
            return result;
        }
        #endregion

        public void Dispose()
        {
            if (this.nativePanel != null)
                this.nativePanel.Dispose();
        }
    }

    public static class NativeImageFactoryExt
    {
        /// <summary>
        /// The stream is disposed as soon as the factory returns, so the factory must finish
        /// reading before it returns.
        /// </summary>
        public static INativeImage CreateImageFromBytes(this INativeImageFactory factory, byte[] data)
        {
            using (var ms = new System.IO.MemoryStream(data))
            {
                return factory.CreateImageFromStream(ms);
            }
        }
    }
}
