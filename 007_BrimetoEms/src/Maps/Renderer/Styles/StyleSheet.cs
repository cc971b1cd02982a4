using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// How a layer or the decorations are drawn. Colours are ARGB integers, sizes and widths are
    /// in device-independent pixels, dashes are on/off lengths.
    /// </summary>
    [Code(Developers.Peter)]
    public class StyleSheet
    {
        public StyleSheet(int lineColor, int fillColor, int selectedColor, int pointColor)
        {
            LineColor = lineColor;
            OutlineColor = lineColor;
            FillColor = fillColor;
            SelectedColor = selectedColor;
            PointColor = pointColor;
        }

        public int BackgroundColor { get; set; }
        public bool DrawElementBackground { get; set; }
        public float ElementBackgroundRatio { get; set; } = 3f;
        public int SelectedColor { get; set; }
        public float SlectedWidthRatio { get; set; } = 2f;

        public int PointColor { get; set; }
        public float PointSize { get; set; } = 6f;
        public PointType PointType { get; set; } = PointType.Circle;

        public int LineColor { get; set; }
        public float LineWidth { get; set; } = 2f;
        public float[] LineDashes { get; set; }

        public int OutlineColor { get; set; }
        public float OutlineWidth { get; set; } = 1f;
        public float[] OutlineDashes { get; set; }
        public int FillColor { get; set; }
        public FillType FillType { get; set; } = FillType.Solid;

        public int AnnoTextColor { get; set; } = unchecked((int)0xFF000000);
        public float AnnoTextFontSize { get; set; } = 12f;
        public string AnnoTextFontFamily { get; set; } = "sans-serif";
        public FontOptions AnnoTextFontOptions { get; set; }
        public int AnnoTextBackColor { get; set; }
        public int AnnoTextBorderColor { get; set; }
        public float AnnoTextBorderWidth { get; set; }
        public float AnnoTextDirection { get; set; }
        public float AnnoTextMargin { get; set; } = 2f;

        public int InforTextColor { get; set; } = unchecked((int)0xFF000000);
        public float InforTextFontSize { get; set; } = 12f;
        public string InforTextFontFamily { get; set; } = "sans-serif";
        public FontOptions InforTextFontOptions { get; set; }
        public int InforTextBackColor { get; set; } = unchecked((int)0xCCFFFFFF);
        public int InforTextBorderColor { get; set; } = unchecked((int)0xFF808080);
        public float InforTextBorderWidth { get; set; } = 1f;

        public int MenuTextColor { get; set; } = unchecked((int)0xFF000000);
        public float MenuTextFontSize { get; set; } = 14f;
        public string MenuTextFontFamily { get; set; } = "sans-serif";
        public FontOptions MenuTextFontOptions { get; set; }
        public int MenuTextBackColor { get; set; } = unchecked((int)0xEEFFFFFF);
        public int MenuTextBorderColor { get; set; } = unchecked((int)0xFF808080);
        public float MenuTextBorderWidth { get; set; } = 1f;

        public int ButtonTextColor { get; set; } = unchecked((int)0xFF000000);
        public float ButtonTextFontSize { get; set; } = 14f;
        public string ButtonTextFontFamily { get; set; } = "sans-serif";
        public FontOptions ButtonTextFontOptions { get; set; } = FontOptions.Bold;
        public int ButtonTextBackColor { get; set; } = unchecked((int)0xEEFFFFFF);
        public int ButtonTextBorderColor { get; set; } = unchecked((int)0xFF808080);
        public float ButtonTextBorderWidth { get; set; } = 1f;
    }
}
