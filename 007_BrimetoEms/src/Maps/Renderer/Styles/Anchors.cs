using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// Which point of a drawn box sits on its position: a side flag per axis, none for the middle.
    /// </summary>
    [Flags]
    [Code(Developers.Peter)]
    public enum AnchorFlags
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        Center = None,
        LeftCenter = Left,
        RightCenter = Right,
        CenterTop = Top,
        CenterBottom = Bottom,
        LeftTop = Left | Top,
        LeftBottom = Left | Bottom,
        RightTop = Right | Top,
        RightBottom = Right | Bottom
    }

    [Code(Developers.Peter)]
    public static class AnchorFlagsExt
    {
        /// <summary>
        /// Moves the anchor position (x, y) of a width x height box, on a screen whose y runs
        /// down, to the box's top-left corner, keeping margin away from the anchored sides.
        /// </summary>
        public static void CalculateScreenPosition(this AnchorFlags anchor, ref float x, ref float y, float width, float height, float margin)
        {
            if ((anchor & AnchorFlags.Left) != 0)
                x += margin;
            else if ((anchor & AnchorFlags.Right) != 0)
                x -= width + margin;
            else
                x -= width / 2;

            if ((anchor & AnchorFlags.Top) != 0)
                y += margin;
            else if ((anchor & AnchorFlags.Bottom) != 0)
                y -= height + margin;
            else
                y -= height / 2;
        }
    }
}
