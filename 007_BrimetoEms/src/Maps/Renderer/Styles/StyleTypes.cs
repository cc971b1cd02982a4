using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// Box drawn behind a text; the flags combine.
    /// </summary>
    [Flags]
    [Code(Developers.Peter)]
    public enum TextBackType
    {
        None = 0,
        Background = 1,
        RoundedRectangle = 2,
        RoundedBackgroundBorder = 4
    }

    /// <summary>
    /// Text roles, each with its own font and colours in the style sheet.
    /// </summary>
    [Code(Developers.Peter)]
    public enum TextType
    {
        Information,
        Annotation,
        Menu
    }

    [Code(Developers.Peter)]
    public enum FillType
    {
        None,
        Solid
    }

    [Code(Developers.Peter)]
    public enum FontOptions
    {
        Regular,
        Bold,
        Italic,
        BoldItalic
    }

    [Code(Developers.Peter)]
    public enum PointType
    {
        Square,
        Circle,
        Plus
    }

    /// <summary>
    /// Length units of the scale bar, as the map view's distance type.
    /// </summary>
    [Code(Developers.Peter)]
    public static class LengthUnit
    {
        public const DistanceType Metric = DistanceType.Meter;
    }

    /// <summary>
    /// Colours are ARGB integers; 0 (transparent black) means no colour.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Colors
    {
        public static bool IsEmpty(int color)
        {
            return color == 0;
        }
    }

    /// <summary>
    /// A drawing surface of the platform wrapping its panel.
    /// </summary>
    [Code(Developers.Peter)]
    public interface INativePanel<T> : IDisposable
    {
        T Panel { get; }
        int Width { get; }
        int Height { get; }
    }
}
