/*
 * Holds the two image names for a button, normal and pressed, plus whether it starts pressed. The
 * constructor sets all three once, and the private setters keep them read-only from outside.
 */
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Decorations
{
    [Code(Developers.Joshua)]
    public class ButtonDesc
    {
        public ButtonDesc(string normal_image, string pressed_image, bool is_pressed = false)
        {
            ImageNormal = normal_image;
            ImagePressed = pressed_image;
            IsPressed = is_pressed;
        }
        public string ImageNormal
        {
            get;
            private set;
        }
        public string ImagePressed
        {
            get;
            private set;
        }
        public bool IsPressed
        {
            get;
            private set;
        }
    }
}
