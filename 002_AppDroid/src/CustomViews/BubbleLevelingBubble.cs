/*
 * Draws the moving bubble as a translucent filled circle with an outline, green when IsLeveled is
 * true and red otherwise. BubbleLeveling sets Radius, which also fixes the square size the view
 * measures to, and sets IsLeveled, which triggers a redraw. The stroke width comes from the
 * screen's display level.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Android.Views;
using System;
using App.Services.Utils;

namespace App.Droid.CustomViews
{
    public class BubbleLevelingBubble : View
    {
        Context context;
        Canvas canvas;
        Paint paintRedStroke;
        Paint paintRedFill;
        Paint paintGreenStroke;
        Paint paintGreenFill;
        /// <summary>
        /// Set by BubbleLeveling on every sensor event; it stays 0 until then.
        /// </summary>
        float radius;
        bool isLeveled = false;

        DisplayLevel level = DisplayLevel.Normal;

        protected BubbleLevelingBubble(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public BubbleLevelingBubble(Context context) : this(context, attrs: null)
        {
            this.context = context;
        }
        public BubbleLevelingBubble(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }
        public BubbleLevelingBubble(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;

            Initialize();
        }
        private void Initialize()
        {
            // The display level chooses the stroke width that InitPaint applies to the outline
            // paints.
            level = context.Resources.Configuration.ScreenLayout.GetDisplayLevel(context.Resources.DisplayMetrics);

            paintRedStroke = InitPaint(Color.Red, Paint.Style.Stroke);
            // An alpha of 51 out of 255 makes the fill translucent, so the crosshair behind the
            // bubble stays visible.
            paintRedFill = InitPaint(Color.Argb(51, 255, 0, 0), Paint.Style.Fill);

            paintGreenStroke = InitPaint(Color.Green, Paint.Style.Stroke);
            paintGreenFill = InitPaint(Color.Argb(51, 0, 128, 0), Paint.Style.Fill);
        }
        private Paint InitPaint(Color color, Paint.Style style)
        {
            Paint paint = new Paint();
            paint.Color = color;
            paint.AntiAlias = true;
            
            // Fill paints keep the Paint default style, which is fill, and get no stroke width.
            if (style == Paint.Style.Stroke)
            {
                paint.SetStyle(style);
                paint.StrokeWidth = (float)level.GetLineStrokeByDisplayLevel(3);
            }

            return paint;
        }
        public float ImageWidth { get; set; }
        public float Radius
        {
            get
            {
                return radius;
            }
            // The stroke is added so the outline fits inside the view; for example, a radius of 45
            // with a stroke of 3 gives a width of 93.
            set
            {
                radius = value;
                ImageWidth = 2 * radius + paintGreenStroke.StrokeWidth;
            }
        }
        public bool IsLeveled
        {
            get
            {
                return isLeveled;
            }
            set
            {
                isLeveled = value;
                // Redraws with the other colour pair.
                Invalidate();
            }
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Measures a square from ImageWidth and ignores the parent's constraints, so the size
            // is 0 until Radius is set.
            SetMeasuredDimension((int)(ImageWidth), (int)(ImageWidth));
        }
        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;

                base.OnDraw(canvas);

                canvas.Save();

                // Moves the origin to the view centre so both circles are drawn around (0, 0).
                canvas.Translate(ImageWidth / 2, ImageWidth / 2);

                // Fill is drawn first and the outline second, so the outline sits on top.
                canvas.DrawCircle(0, 0, Radius, IsLeveled ? paintGreenFill : paintRedFill);
                canvas.DrawCircle(0, 0, Radius, IsLeveled ? paintGreenStroke : paintRedStroke);

                canvas.Restore();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
