/*
 * Shows a list of options as one multi-line text box at a free screen position and reports which
 * option a touch picks. Show and Hide toggle visibility and raise DecorationChanged, while MoveTo
 * and NotifyGridChanged rebuild the text element at the stored point. Any touch up while shown
 * hides the menu, and the callback fires only when the touch falls inside the text.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;

namespace Brimeto.Ems.Maps.Decorations
{
    [Code(Developers.Peter)]
    public class DcMenus : DcBase
    {
        private Action<string> _on_click;
        private ELText _text;
        private string[] _options;
        
        private bool _enable;
        private double _x;
        private double _y;
        private double _height;

        /// <summary>
        /// The base grid cell is fixed at 0, 0; the menu position comes from x and y instead.
        /// </summary>
        public DcMenus(int x, int y, string[] options, Action<string> on_click, int itemHeight = 40) : base(0, 0, 1, 1)
        {
            Requires.NotNullEmptyOrNullElements(options, "options");

            _on_click = on_click;
            _options = options;
            _x = x;
            _y = y;
            _height = itemHeight;
        }
        public void MoveTo(double x, double y)
        {
            _x = x;
            _y = y;

            // Passing null is enough because the base only sets Initialized and this override uses
            // the stored point.
            NotifyGridChanged(null);
        }
        public void Show()
        {
            _enable = true;
            OnDecorationChanged();
        }
        public void Hide()
        {
            _enable = false;
            OnDecorationChanged();
        }
        internal override void GetRenderElements(ref List<Element> elements)
        {
            if (_enable) elements.Add(_text);
        }
        protected internal override bool Contains(float x, float y)
        {
            if (!_enable) return false;
            return _text.ScreenRect.Contains(x, y);
        }
        protected internal override bool OnTouchDown(TouchEventArgs ea)
        {
            return true;
        }
        protected internal override bool OnTouchMove(TouchEventArgs ea)
        {
            return true;
        }
        protected internal override bool OnTouchUp(TouchEventArgs ea)
        {
            if (_enable)
            {
                Hide();
                if (_on_click != null)
                {
                    if (_text.ScreenRect.Contains(ea.X, ea.Y))
                    {
                        // Treats one sixteenth of the height as padding above and below and splits
                        // the rest evenly among the options. For Top 100, Height 160 and 4
                        // options, h = 35 and padding is 10, so a touch at y 150 gives floor(40 /
                        // 35) = 1. Results outside the list are clamped to the first or last
                        // option.
                        var h = _text.ScreenRect.Height * 0.875f / _options.Length;
                        int index = (int)Math.Floor((ea.Y - _text.ScreenRect.Top - _text.ScreenRect.Height * 0.0625f) / h);
                        if (index < 0) index = 0;
                        else if (index >= _options.Length) index = _options.Length - 1;
                        _on_click.Invoke(_options[index]);
                    }
                    
                }
            }
            return true;
        }
        protected internal override void OnTouchOut()
        {
            if (_enable) Hide();
        }
        
        protected internal override void NotifyGridChanged(IMapView mapView)
        {
            base.NotifyGridChanged(mapView);
            _text = new ELText(_x, _y, 
                string.Join(
                Environment.NewLine, _options), 
                AnchorFlags.LeftCenter, TextBackType.Background, TextType.Menu);
        }
    }
}
