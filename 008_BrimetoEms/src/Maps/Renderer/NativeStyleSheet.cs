/*
 * Turns a StyleSheet of map drawing settings into ready-made Android Paint objects and a few
 * scaled sizes for the map renderer. The public constructor builds each paint in turn through the
 * Create*Paint helpers. Most elements get three variants, Normal, Background and Selected, and
 * GetColor and GetSize decide how each variant's colour and width differ. Sizes are multiplied by
 * the static FontScale at construction time, so changing FontScale later only affects sheets built
 * afterwards. Disposing the sheet releases every Paint it owns.
 */
using System.IO;
using System.Runtime.CompilerServices;

using Android.Graphics;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Renderer.Styles;

namespace Brimeto.Ems.Maps.Renderer
{
    /// <summary>
    /// Holds one immutable set of paints per StyleSheet; only DrawElementBackground can be changed
    /// after construction.
    /// </summary>
    [Code(Developers.GeophyDong)]
    class NativeStyleSheet : DisposableObject
    {
        /// <summary>
        /// Global multiplier applied to point, line, outline, border and text sizes when a sheet is
        /// built; existing sheets keep the values computed at their construction.
        /// </summary>
        public static float FontScale = 1.0f;

        /// <summary>
        /// Built with the private constructor, so only ImagePaint is set and every other Paint
        /// property stays null.
        /// </summary>
        public static readonly NativeStyleSheet Default = new NativeStyleSheet();

        public bool DrawElementBackground
        {
            get;
            set;
        }

        public Paint PointPaint
        {
            get;
            private set;
        }

        public Paint PointBackgroundPaint
        {
            get;
            private set;
        }

        public Paint PointSelectedPaint
        {
            get;
            private set;
        }

        /// <summary>
        /// Unscaled-by-variant point size (StyleSheet.PointSize times FontScale), written as a side
        /// effect while the Normal point paint is created.
        /// </summary>
        public float PointSize
        {
            get;
            private set;
        }

        public Paint LinePaint
        {
            get;
            private set;
        }

        public Paint LineBackgroundPaint
        {
            get;
            private set;
        }

        public Paint LineSelectedPaint
        {
            get;
            private set;
        }

        /// <summary>
        /// Stroke width of the Normal line paint, copied from that paint once it is built, e.g.
        /// LineWidth 2 with FontScale 1.5 gives 3.
        /// </summary>
        public float LineWidth
        {
            get;
            private set;
        }

        public Paint PolygonPaint
        {
            get;
            private set;
        }

        public Paint PolygonBackgroundPaint
        {
            get;
            private set;
        }

        public Paint PolygonSelectedPaint
        {
            get;
            private set;
        }

        public Paint PolygonFillPaint
        {
            get;
            private set;
        }

        public Paint ImagePaint
        {
            get;
            private set;
        }

        public float AnnoTextAngle
        {
            get;
            private set;
        }

        public Paint AnnoTextPaint
        {
            get;
            private set;
        }

        public Paint AnnoTextBackgroundPaint
        {
            get;
            private set;
        }

        public Paint AnnoTextBackPaint
        {
            get;
            private set;
        }

        public Paint AnnoTextBorderPaint
        {
            get;
            private set;
        }

        /// <summary>
        /// Taken unchanged from StyleSheet.AnnoTextMargin, without FontScale, and rewritten by each
        /// of the four Normal border paints.
        /// </summary>
        public float AnnoTextMargin
        {
            get;
            private set;
        }

        public Paint InforTextPaint
        {
            get;
            private set;
        }

        public Paint InforTextBackgroundPaint
        {
            get;
            private set;
        }

        public Paint InforTextBackPaint
        {
            get;
            private set;
        }

        public Paint InforTextBorderPaint
        {
            get;
            private set;
        }

        public Paint MenuTextPaint
        {
            get;
            private set;
        }

        public Paint MenuTextBackgroundPaint
        {
            get;
            private set;
        }

        public Paint MenuTextBackPaint
        {
            get;
            private set;
        }

        public Paint MenuTextBorderPaint
        {
            get;
            private set;
        }

        public Paint ButtonTextPaint
        {
            get;
            private set;
        }

        public Paint ButtonTextBackgroundPaint
        {
            get;
            private set;
        }

        public Paint ButtonTextBackPaint
        {
            get;
            private set;
        }

        public Paint ButtonTextBorderPaint
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates only the image paint, a plain fill without anti-aliasing; the public constructor
        /// chains here so every sheet has one.
        /// </summary>
        private NativeStyleSheet()
        {
            ImagePaint = new Paint ();
            ImagePaint.SetStyle (Paint.Style.Fill);
        }

        /// <summary>
        /// Builds every paint from styleSheet; the Normal variants are created before the other
        /// variants so the size properties set inside the helpers come from the Normal pass.
        /// </summary>
        public NativeStyleSheet(StyleSheet styleSheet)
            : this()
        {
            // Checks styleSheet before any of its properties are read.
            Requires.NotNull(styleSheet, "styleSheet");

            DrawElementBackground = styleSheet.DrawElementBackground;

            PointPaint = CreatePointPaint(styleSheet, DrawElementType.Normal);
            PointBackgroundPaint = CreatePointPaint(styleSheet, DrawElementType.Background);
            PointSelectedPaint = CreatePointPaint(styleSheet, DrawElementType.Selected);

            LinePaint = CreateLinePaint(styleSheet, DrawElementType.Normal);
            LineBackgroundPaint = CreateLinePaint(styleSheet, DrawElementType.Background);
            LineSelectedPaint = CreateLinePaint(styleSheet, DrawElementType.Selected);

            PolygonPaint = CreatePolygonPaint(styleSheet, DrawElementType.Normal);
            PolygonBackgroundPaint = CreatePolygonPaint(styleSheet, DrawElementType.Background);
            PolygonSelectedPaint = CreatePolygonPaint(styleSheet, DrawElementType.Selected);

            PolygonFillPaint = CreatePolygonFillPaint(styleSheet);

            AnnoTextAngle = styleSheet.AnnoTextDirection;
            // The Background text variant keeps the same text size and font and differs only in
            // colour, since text size is not passed through GetSize.
            AnnoTextPaint = CreateTextPaint(styleSheet, DrawElementType.Normal, styleSheet.AnnoTextColor, styleSheet.AnnoTextFontSize, styleSheet.AnnoTextFontFamily, styleSheet.AnnoTextFontOptions);
            AnnoTextBackgroundPaint = CreateTextPaint(styleSheet, DrawElementType.Background, styleSheet.AnnoTextColor, styleSheet.AnnoTextFontSize, styleSheet.AnnoTextFontFamily, styleSheet.AnnoTextFontOptions);
            // Back paints fill the area behind text and border paints outline it, both built only
            // in the Normal variant.
            AnnoTextBackPaint = CreateTextBackPaint(styleSheet, DrawElementType.Normal, styleSheet.AnnoTextBackColor);
            AnnoTextBorderPaint = CreateTextBorderPaint(styleSheet, DrawElementType.Normal, styleSheet.AnnoTextBorderColor, styleSheet.AnnoTextBorderWidth);

            InforTextPaint = CreateTextPaint(styleSheet, DrawElementType.Normal, styleSheet.InforTextColor, styleSheet.InforTextFontSize, styleSheet.InforTextFontFamily, styleSheet.InforTextFontOptions);
            InforTextBackgroundPaint = CreateTextPaint(styleSheet, DrawElementType.Background, styleSheet.InforTextColor, styleSheet.InforTextFontSize, styleSheet.InforTextFontFamily, styleSheet.InforTextFontOptions);
            InforTextBackPaint = CreateTextBackPaint(styleSheet, DrawElementType.Normal, styleSheet.InforTextBackColor);
            InforTextBorderPaint = CreateTextBorderPaint(styleSheet, DrawElementType.Normal, styleSheet.InforTextBorderColor, styleSheet.InforTextBorderWidth);

            MenuTextPaint = CreateTextPaint(styleSheet, DrawElementType.Normal, styleSheet.MenuTextColor, styleSheet.MenuTextFontSize, styleSheet.MenuTextFontFamily, styleSheet.MenuTextFontOptions);
            MenuTextBackgroundPaint = CreateTextPaint(styleSheet, DrawElementType.Background, styleSheet.MenuTextColor, styleSheet.MenuTextFontSize, styleSheet.MenuTextFontFamily, styleSheet.MenuTextFontOptions);
            MenuTextBackPaint = CreateTextBackPaint(styleSheet, DrawElementType.Normal, styleSheet.MenuTextBackColor);
            MenuTextBorderPaint = CreateTextBorderPaint(styleSheet, DrawElementType.Normal, styleSheet.MenuTextBorderColor, styleSheet.MenuTextBorderWidth);

            ButtonTextPaint = CreateTextPaint(styleSheet, DrawElementType.Normal, styleSheet.ButtonTextColor, styleSheet.ButtonTextFontSize, styleSheet.ButtonTextFontFamily, styleSheet.ButtonTextFontOptions);
            ButtonTextBackgroundPaint = CreateTextPaint(styleSheet, DrawElementType.Background, styleSheet.ButtonTextColor, styleSheet.ButtonTextFontSize, styleSheet.ButtonTextFontFamily, styleSheet.ButtonTextFontOptions);
            ButtonTextBackPaint = CreateTextBackPaint(styleSheet, DrawElementType.Normal, styleSheet.ButtonTextBackColor);
            ButtonTextBorderPaint = CreateTextBorderPaint(styleSheet, DrawElementType.Normal, styleSheet.ButtonTextBorderColor, styleSheet.ButtonTextBorderWidth);
        }

        /// <summary>
        /// Circle points are stroked outlines and every other point type is filled; the stroke
        /// width follows the variant through GetSize.
        /// </summary>
        private Paint CreatePointPaint(StyleSheet styleSheet, DrawElementType drawElementType)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias);

            paint.Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, styleSheet.PointColor));

            if (styleSheet.PointType == PointType.Circle)
            {
                paint.SetStyle(Paint.Style.Stroke);
            }
            else
            {
                paint.SetStyle(Paint.Style.Fill);
            }

            if (drawElementType == DrawElementType.Normal)
            {
                // Set only in the Normal pass so the Background and Selected calls, which widen
                // the stroke, do not overwrite the reported point size.
                PointSize = styleSheet.PointSize * FontScale;
            }
            
            // Example: PointSize 4, FontScale 1, ElementBackgroundRatio 2 gives a Background
            // stroke of 8 while PointSize stays 4.
            paint.StrokeWidth = GetSize(styleSheet, drawElementType, styleSheet.PointSize * FontScale);

            return paint;
        }

        /// <summary>
        /// Builds a stroked line paint whose colour and width depend on the variant, with an
        /// optional dash pattern shared by all three variants.
        /// </summary>
        private Paint CreateLinePaint(StyleSheet styleSheet, DrawElementType drawElementType)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias);

            paint.Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, styleSheet.LineColor));
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = GetSize(styleSheet, drawElementType, styleSheet.LineWidth * FontScale);

            if (drawElementType == DrawElementType.Normal)
            {
                LineWidth = paint.StrokeWidth;
            }

            // A null or empty LineDashes array leaves the line solid; dash lengths are not
            // multiplied by FontScale.
            if (styleSheet.LineDashes != null && styleSheet.LineDashes.Length > 0)
            {
                // Values are copied element by element into a float array because DashPathEffect
                // takes float intervals, which it reads as alternating on and off lengths starting
                // at phase 0.
                float[] intervals = new float[styleSheet.LineDashes.Length];

                for (int i = 0; i < intervals.Length; i++)
                {
                    intervals[i] = styleSheet.LineDashes[i];
                }

                PathEffect effect = new DashPathEffect(intervals, 0);
                paint.SetPathEffect(effect);
            }

            return paint;
        }

        /// <summary>
        /// Polygon outlines are built like lines but from OutlineColor, OutlineWidth and
        /// OutlineDashes, and set no size property on the sheet.
        /// </summary>
        private Paint CreatePolygonPaint(StyleSheet styleSheet, DrawElementType drawElementType)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias);

            paint.Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, styleSheet.OutlineColor));
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = GetSize(styleSheet, drawElementType, styleSheet.OutlineWidth * FontScale);

            if (styleSheet.OutlineDashes != null && styleSheet.OutlineDashes.Length > 0)
            {
                float[] intervals = new float[styleSheet.OutlineDashes.Length];

                for (int i = 0; i < intervals.Length; i++)
                {
                    intervals[i] = styleSheet.OutlineDashes[i];
                }

                PathEffect effect = new DashPathEffect(intervals, 0);
                paint.SetPathEffect(effect);
            }

            return paint;
        }

        /// <summary>
        /// Returns a fill paint only for FillType.Solid and null for every other fill type, so
        /// callers and disposal must allow a null PolygonFillPaint.
        /// </summary>
        private Paint CreatePolygonFillPaint(StyleSheet styleSheet)
        {
            if (styleSheet.FillType == FillType.Solid)
            {
                Paint paint = new Paint();
                paint.SetStyle(Paint.Style.Fill);
                // The fill colour is used directly, not through GetColor, so there is a single
                // fill variant.
                paint.Color = new Android.Graphics.Color(styleSheet.FillColor);
                return paint;
            }

            return null;
        }

        /// <summary>
        /// Text size is size times FontScale for every variant; only the colour changes between
        /// Normal and Background.
        /// </summary>
        private Paint CreateTextPaint(StyleSheet styleSheet, DrawElementType drawElementType, int color, float size, string fontFamily, FontOptions fontOption)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias)
            {
                Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, color)),
                StrokeWidth = 0,
                TextAlign = Paint.Align.Left,
                TextSize = size * FontScale
            };

            // FillAndStroke with a zero stroke width, left alignment so x is the start of the
            // text.
            paint.SetStyle(Paint.Style.FillAndStroke);
            // The family name and the style mapped from FontOptions choose the typeface.
            paint.SetTypeface(Typeface.Create(fontFamily, GetTypefaceStyle(fontOption)));
            return paint;
        }

        /// <summary>
        /// Created without the anti-alias flag, unlike the other element paints.
        /// </summary>
        private Paint CreateTextBackPaint(StyleSheet styleSheet, DrawElementType drawElementType, int color)
        {
            Paint paint = new Paint
            {
                Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, color))
            };

            paint.SetStyle(Paint.Style.Fill);
            return paint;
        }

        /// <summary>
        /// The border width is scaled by FontScale and then by the variant ratio in GetSize.
        /// </summary>
        private Paint CreateTextBorderPaint(StyleSheet styleSheet, DrawElementType drawElementType, int color, float size)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias)
            {
                Color = new Android.Graphics.Color(GetColor(styleSheet, drawElementType, color)),
                StrokeWidth = GetSize(styleSheet, drawElementType, size * FontScale)
            };

            paint.SetStyle(Paint.Style.Stroke);

            if (drawElementType == DrawElementType.Normal)
            {
                AnnoTextMargin = styleSheet.AnnoTextMargin;
            }

            return paint;
        }

        /// <summary>
        /// Normal keeps the element's own colour, Background uses the sheet's BackgroundColor and
        /// Selected uses SelectedColor; any other value falls back to the element colour.
        /// </summary>
        private int GetColor(StyleSheet styleSheet, DrawElementType drawElementType, int color)
        {
            if (drawElementType == DrawElementType.Normal)
            {
                return color;
            }

            if (drawElementType == DrawElementType.Background)
            {
                return styleSheet.BackgroundColor;
            }

            if (drawElementType == DrawElementType.Selected)
            {
                return styleSheet.SelectedColor;
            }

            return color;
        }

        /// <summary>
        /// Normal keeps the given size, Background multiplies it by ElementBackgroundRatio and
        /// Selected by SlectedWidthRatio. Example: LineWidth 2, FontScale 1.5 and SlectedWidthRatio
        /// 2 give a Selected stroke of 6.
        /// </summary>
        private float GetSize(StyleSheet styleSheet, DrawElementType drawElementType, float size)
        {
            if (drawElementType == DrawElementType.Normal)
            {
                return size;
            }

            if (drawElementType == DrawElementType.Background)
            {
                return size * styleSheet.ElementBackgroundRatio;
            }

            if (drawElementType == DrawElementType.Selected)
            {
                return size * styleSheet.SlectedWidthRatio;
            }

            return size;
        }

        /// <summary>
        /// Maps the sheet's FontOptions onto Android typeface styles; any option not listed,
        /// including unknown values, becomes Normal.
        /// </summary>
        private static TypefaceStyle GetTypefaceStyle(FontOptions options)
        {
            switch (options)
            {
                case FontOptions.Italic:
                    return TypefaceStyle.Italic;
                case FontOptions.Bold:
                    return TypefaceStyle.Bold;
                case FontOptions.BoldItalic:
                    return TypefaceStyle.BoldItalic;
                default:
                    return TypefaceStyle.Normal;
            }
        }

        /// <summary>
        /// Selects which of the three paint variants a Create*Paint call builds.
        /// </summary>
        private enum DrawElementType
        {
            Normal,
            Background,
            Selected
        }

        /// <summary>
        /// Disposes each Paint created by the constructors before handing over to the base class;
        /// PolygonFillPaint uses a null check because it exists only for solid fills.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            this.PointPaint.Dispose();
            this.PointBackgroundPaint.Dispose();
            this.PointSelectedPaint.Dispose();

            this.LinePaint.Dispose();
            this.LineBackgroundPaint.Dispose();
            this.LineSelectedPaint.Dispose();

            this.PolygonPaint.Dispose();
            this.PolygonBackgroundPaint.Dispose();
            this.PolygonSelectedPaint.Dispose();
            // The null-conditional call skips disposal when the sheet's fill type is not Solid.
            this.PolygonFillPaint?.Dispose();
            this.ImagePaint.Dispose ();

            this.AnnoTextPaint.Dispose();
            this.AnnoTextBackgroundPaint.Dispose();
            this.AnnoTextBackPaint.Dispose();
            this.AnnoTextBorderPaint.Dispose();

            this.InforTextPaint.Dispose();
            this.InforTextBackgroundPaint.Dispose();
            this.InforTextBackPaint.Dispose();
            this.InforTextBorderPaint.Dispose();

            this.MenuTextPaint.Dispose();
            this.MenuTextBackgroundPaint.Dispose();
            this.MenuTextBackPaint.Dispose();
            this.MenuTextBorderPaint.Dispose();

            this.ButtonTextPaint.Dispose();
            this.ButtonTextBackgroundPaint.Dispose();
            this.ButtonTextBackPaint.Dispose();
            this.ButtonTextBorderPaint.Dispose();

            // Called last so the base class finishes its own release after this sheet's paints are
            // gone.
            base.ReleaseManagedResources();
        }
    }
}
