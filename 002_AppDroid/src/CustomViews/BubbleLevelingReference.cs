/*
 * Draws the level target: a circle of fixed LevelRadius with a crosshair gap at its centre, placed
 * at the XTranslate, YTranslate point inside the view. The target is green when IsLeveled is true
 * and uses AtomConst.CameraColor otherwise. Measuring sets ImageWidth, which in turn sets Radius.
 * BubbleLeveling uses that Radius as the bubble's travel limit and sets the translation and level
 * state on every sensor event.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Android.Views;

namespace App.Droid.CustomViews
{
    public class BubbleLevelingReference : View
    {
        Context context;
        Canvas canvas;
        Paint paintRed;
        Paint paintGreen;

        /// <summary>
        /// Default width until the view is measured; it yields a diameter of 240 and a Radius of
        /// 120.
        /// </summary>
        float imageWidth = 300;
        float circleDiameter;
        bool isLeveled = false;

        /// <summary>
        /// Chooses the stroke width for both paints.
        /// </summary>
        DisplayLevel level = DisplayLevel.Normal;

        protected BubbleLevelingReference(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public BubbleLevelingReference(Context context) : this(context, attrs: null)
        {
            this.context = context;
        }
        public BubbleLevelingReference(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }
        public BubbleLevelingReference(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;

            Initialize();
        }
        private void Initialize()
        {
            level = context.Resources.Configuration.ScreenLayout.GetDisplayLevel(context.Resources.DisplayMetrics);

            SetCircleDiameter();

            // The not-level colour is AtomConst.CameraColor; the level colour is green.
            paintRed = InitPaint(AtomConst.CameraColor);
            paintGreen = InitPaint(Color.Green);
        }
        private Paint InitPaint(Color color)
        {
            Paint paint = new Paint() { Color = color, AntiAlias = true };

            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = (float)level.GetLineStrokeByDisplayLevel(3);

            return paint;
        }
        public float ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                imageWidth = value;
                SetCircleDiameter();
            }
        }
        private void SetCircleDiameter()
        {
            // Radius is 0.4 of the width, for example 300 → 240 → 120. BubbleLeveling subtracts
            // the bubble's half width from it to get the bubble's travel.
            circleDiameter = imageWidth * 4 / 5;
            Radius = circleDiameter / 2;
        }

        public float Radius { get; set; }
        public bool IsLeveled
        {
            get
            {
                return isLeveled;
            }
            set
            {
                isLeveled = value;
                Invalidate();
            }
        }

        /// <summary>
        /// A fixed 60-pixel circle that sets both the bubble size and the level test in
        /// BubbleLeveling, independent of the measured width.
        /// </summary>
        public float LevelRadius
        {
            get
            {
                return 60f;
            }
        }
        /// <summary>
        /// Set by BubbleLeveling in this view's own coordinates; OnDraw centres the target there.
        /// </summary>
        public float XTranslate { get; set; }
        public float YTranslate { get; set; }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Takes the smaller of the two offered sizes so the view is square; this also updates
            // Radius.
            ImageWidth = Math.Min(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

            SetMeasuredDimension((int)imageWidth, (int)ImageWidth);
        }
        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;

                base.OnDraw(canvas);

                canvas.Save();

                // Moves the origin to the target point so all shapes below are drawn around (0,
                // 0).
                canvas.Translate(XTranslate, YTranslate);

                // With LevelRadius 60, markLen is 12, so each crosshair arm runs from 12 to 60 and
                // leaves a 24-pixel open centre.
                float markLen = LevelRadius / 5;

                canvas.DrawLine(-LevelRadius, 0, -markLen, 0, IsLeveled ? paintGreen : paintRed);
                canvas.DrawLine(markLen, 0, LevelRadius, 0, IsLeveled ? paintGreen : paintRed);

                canvas.DrawLine(0, -LevelRadius, 0, -markLen, IsLeveled ? paintGreen : paintRed);
                canvas.DrawLine(0, markLen, 0, LevelRadius, IsLeveled ? paintGreen : paintRed);

                canvas.DrawCircle(0, 0, LevelRadius, IsLeveled ? paintGreen : paintRed);

                canvas.Restore();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
