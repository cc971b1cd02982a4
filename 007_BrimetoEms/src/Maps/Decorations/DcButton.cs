/*
 * Draws a two-image push button over the map and runs a callback when a press is released. Touch
 * down switches State to Pressed. Touch up from Pressed switches back, invokes the click action,
 * then raises DecorationChanged, while touch out cancels the press without a click. The ELImage
 * elements are built only in NotifyGridChanged, so it must run before GetRenderElements or
 * Contains are used.
 */
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Cross;
using System;
using System.Collections.Generic;

namespace Brimeto.Ems.Maps.Decorations
{
    [Code(Developers.Joshua)]
    public class DcButton : DcBase
    {
        public enum ButtonState
        {
            Normal,
            Pressed
        }

        protected internal INativeImage _button_normal_native_image;
        protected internal INativeImage _button_pressed__native_image;
        private Action _on_click;
        private ELImage _image_normal;
        private ELImage _image_pressed;

        public DcButton(int i, int j, string button_normal, string button_pressed, Action on_click, float hscale = 1, float vscale = 1) :base(i, j, hscale, vscale)
        {
            // Both native images are loaded here and held by the button; ReleaseManagedResources
            // disposes them.
            _on_click = on_click;
            _button_normal_native_image = PlatBase.GetResourceImage(button_normal, null);
            _button_pressed__native_image = PlatBase.GetResourceImage(button_pressed, null);
        }

        #region Properties
        public ButtonState State
        {
            get;
            set;
        }
        #endregion
        #region Methods
        /// <summary>
        /// A state outside the two enum values adds nothing.
        /// </summary>
        internal override void GetRenderElements(ref List<Element> elements)
        {
            switch (State)
            {
                case ButtonState.Normal:
                    elements.Add(_image_normal);
                    break;
                case ButtonState.Pressed:
                    elements.Add(_image_pressed);
                    break;
            }
        }
        /// <summary>
        /// Hit testing uses the extent of the image for the current state, so normal and pressed
        /// images of different sizes give different touch areas.
        /// </summary>
        protected internal override bool Contains(float x, float y)
        {
            switch (State)
            {
                case ButtonState.Normal:
                    return _image_normal.Extent.Contains(x, y);
                case ButtonState.Pressed:
                    return _image_pressed.Extent.Contains(x, y);
            }
            return false;
        }
        protected internal override bool OnTouchDown(TouchEventArgs ea)
        {
            switch (State)
            {
                case ButtonState.Normal:
                    State = ButtonState.Pressed;
                    OnDecorationChanged();
                    break;
                case ButtonState.Pressed:
                    break;
            }

            return true;
        }
        /// <summary>
        /// Moves change nothing, so the button stays pressed until OnTouchUp or OnTouchOut.
        /// </summary>
        protected internal override bool OnTouchMove(TouchEventArgs ea)
        {
            return true;
        }
        protected internal override bool OnTouchUp(TouchEventArgs ea)
        {
            switch (State)
            {
                case ButtonState.Normal:
                    break;
                case ButtonState.Pressed:
                    State = ButtonState.Normal;
                    // The click runs after State is set back to Normal and before
                    // DecorationChanged is raised, so the callback already sees the Normal state.
                    if (_on_click != null) _on_click.Invoke();
                    OnDecorationChanged();
                    break;
            }
            return true;
        }
        protected internal override void OnTouchOut()
        {
            switch (State)
            {
                case ButtonState.Normal:
                    break;
                case ButtonState.Pressed:
                    State = ButtonState.Normal;
                    OnDecorationChanged();
                    break;
            }
        }
        /// <summary>
        /// Rebuilds both rectangles from the current grid and DPI scale and resets State to Normal,
        /// dropping any press in progress.
        /// </summary>
        protected internal override void NotifyGridChanged(IMapView mapView)
        {
            base.NotifyGridChanged(mapView);
            _image_normal = new ELImage(GetRect(_button_normal_native_image), _button_normal_native_image);
            _image_pressed = new ELImage(GetRect(_button_pressed__native_image), _button_pressed__native_image);
            State = ButtonState.Normal;
        }

        protected override void ReleaseUnmanagedResources()
        {
            
        }
        protected override void ReleaseManagedResources()
        {
            _button_normal_native_image.Dispose();
            _button_pressed__native_image.Dispose();
        }

        #endregion
    }
}
