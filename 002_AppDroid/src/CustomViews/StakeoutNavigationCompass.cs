/*
 * Draws a square compass dial: a ring split into four arcs with gaps at the cardinal points, plus
 * N, E, S and W labels set into those gaps. Both the ring and the labels are skipped entirely when
 * IsOptical is true. The constructors build the paints once, scaled to the screen's display level.
 * OnMeasure sets the side from the smaller offered dimension, and ImageWidth and CircleRatio
 * recompute the ring diameter that OnDraw reads. WithCamera switches both ring and labels from
 * black to the camera colour.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.CustomViews
{
    public class StakeoutNavigationCompass : View
    {
        private Context context;
        private Paint paintCircleBlack, paintCircleRed, paintTextBlack, paintTextRed;
        /// <summary>
        /// circleDiameter is always derived by SetCircleDiameter; originalTextSize is the
        /// level-scaled label size that TextRatio multiplies.
        /// </summary>
        private float circleDiameter, originalTextSize;
        private Canvas canvas;
        private DisplayLevel level = DisplayLevel.Normal;
        /// <summary>
        /// Default side length in pixels, used until the first OnMeasure replaces it.
        /// </summary>
        private float imageWidth = 300;
        private float circleRatio = 1;
        private float textRatio = 1;

        /// <summary>
        /// Runtime-handle constructor: it passes the handle to the base only, so no paints are
        /// built and no fields are set here.
        /// </summary>
        protected StakeoutNavigationCompass(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// Each shorter constructor chains down to the three-argument one, which is the only one
        /// that calls Initialize.
        /// </summary>
        public StakeoutNavigationCompass(Context context)
            : this(context, null)
        {
            this.context = context;
        }

        public StakeoutNavigationCompass(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
            this.context = context;
        }

        public StakeoutNavigationCompass(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
            this.context = context;

            Initialize();
        }

        private void Initialize()
        {
            // Read first, because every InitPaint helper below scales its stroke width or font
            // size by this level.
            level = BaseLayoutMethods.GetDisplayLevel(context.Resources.Configuration.ScreenLayout, context.Resources.DisplayMetrics);

            SetCircleDiameter();

            paintCircleBlack = InitPaintCircle(Android.Graphics.Color.Black);
            paintCircleRed = InitPaintCircle(AtomConst.CameraColor);
            paintTextBlack = InitPaintText(Android.Graphics.Color.Black);
            paintTextRed = InitPaintText(AtomConst.CameraColor);

            // Captured after level scaling, so each TextRatio change applies to this base size
            // rather than compounding on the previous ratio.
            originalTextSize = paintTextBlack.TextSize;
        }

        private Paint InitPaintCircle(Android.Graphics.Color color)
        {
            Paint paint = new Paint
            {
                Color = color,
                AntiAlias = true,
            };

            paint.SetStyle(Paint.Style.Stroke);
            // A base stroke of 3 is scaled by the display level.
            paint.StrokeWidth = (float)BaseLayoutMethods.GetLineStrokeByDisplayLevel(level, 3);

            return paint;
        }

        private Paint InitPaintMarker(Android.Graphics.Color color)
        {
            Paint paint = new Paint
            {
                Color = color,
                AntiAlias = true,
            };

            paint.SetStyle(Paint.Style.Fill);
            paint.StrokeWidth = (float)BaseLayoutMethods.GetLineStrokeByDisplayLevel(level, 2);

            return paint;
        }

        private Paint InitPaintText(Android.Graphics.Color color)
        {
            Paint paint = new Paint
            {
                Color = color,
                AntiAlias = true,
            };

            paint.SetStyle(Paint.Style.Fill);
            // Base size 40 is scaled by the display level; centre alignment lets each label be
            // drawn at x = 0 on the rotated axis.
            paint.TextSize = (float)BaseLayoutMethods.GetFontSizeByDisplayLevel(level, 40);
            paint.TextAlign = Paint.Align.Center;

            return paint;
        }

        public float ImageWidth
        {
            get { return imageWidth; }
            set
            {
                imageWidth = value;

                SetCircleDiameter();
            }
        }

        public float CircleRatio
        {
            get { return circleRatio; }
            set
            {
                circleRatio = value;

                SetCircleDiameter();
            }
        }

        private void SetCircleDiameter()
        {
            // Example: ImageWidth 300 and CircleRatio 1 give 180; ratio 0.3 gives 54. OnDraw
            // halves this to get the radius.
            circleDiameter = CircleRatio * imageWidth * 3 / 5;
        }

        public float TextRatio
        {
            get { return textRatio; }
            set
            {
                textRatio = value;

                // Only the black text paint is resized here, always starting from
                // originalTextSize, so setting 0.8 and then 1 returns to the base size.
                paintTextBlack.TextSize = originalTextSize * textRatio;
            }
        }

        public bool IsOptical { get; set; }

        public bool WithCamera { get; set; }

        public bool IsLargerThanOne { get; set; }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // The view is forced square using the smaller of the two offered sizes; going through
            // ImageWidth also refreshes the ring diameter before the next draw.
            ImageWidth = Math.Min(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
            SetMeasuredDimension((int)imageWidth, (int)imageWidth);
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;
                base.OnDraw(canvas);

                // Despite its name this is the radius: the arcs are bounded by a square of side
                // circleDiameter centred on the origin.
                float diameter = circleDiameter / 2;

                // Save and Restore bracket the translation and the label rotations, so they do not
                // carry over into later drawing on this canvas.
                canvas.Save();

                canvas.Translate(imageWidth / 2, imageWidth / 2);

                Paint circlePaint = WithCamera ? paintCircleRed : paintCircleBlack;
                Paint textPaint = WithCamera ? paintTextRed : paintTextBlack;

                if (!IsOptical)
                {
                    // Half-gap in degrees beside each cardinal point, widening as the ring
                    // shrinks. Ratio 1 gives 6, so each arc sweeps 78 degrees with 12-degree gaps;
                    // ratio 0.3 gives about 8.33, for a sweep of about 73.3.
                    float sliceAngle = 5 + 5 / (5 * CircleRatio);

                    // Android measures arc angles clockwise from the positive x-axis. At ratio 1
                    // this arc runs from -84 (just right of the top) to -6 (just above the right
                    // side); the next three arcs repeat it offset by 90, 180 and 270 degrees.
                    canvas.DrawArc(-diameter, -diameter, diameter, diameter, -(90 - sliceAngle), 90 - 2 * sliceAngle, false, circlePaint);
                    canvas.DrawArc(-diameter, -diameter, diameter, diameter, sliceAngle, 90 - 2 * sliceAngle, false, circlePaint);
                    canvas.DrawArc(-diameter, -diameter, diameter, diameter, 90 + sliceAngle, 90 - 2 * sliceAngle, false, circlePaint);
                    canvas.DrawArc(-diameter, -diameter, diameter, diameter, 180 + sliceAngle, 90 - 2 * sliceAngle, false, circlePaint);

                    for (int i = 0; i < 4; i++)
                    {
                        string text = string.Empty;
                        if (i == 0)
                        {
                            text = Resources.GetString(Resource.String.stakeout_n);
                        }
                        else if (i == 1)
                        {
                            text = Resources.GetString(Resource.String.stakeout_e);
                        }
                        else if (i == 2)
                        {
                            text = Resources.GetString(Resource.String.stakeout_s);
                        }
                        else if (i == 3)
                        {
                            text = Resources.GetString(Resource.String.stakeout_w);
                        }

                        // Each label sits at the top of the ring with its baseline half a text
                        // height inside the radius. Rotating the canvas 90 degrees clockwise
                        // afterwards moves the next label to E, then S, then W.
                        canvas.DrawText(text, 0, -(diameter - (textPaint.TextSize / 2)), textPaint);

                        canvas.Rotate(90, 0, 0);
                    }
                }

                canvas.Restore();
            }
            catch (Exception e)
            {
                // Any exception while drawing is swallowed, leaving whatever was drawn before it.
                e.ToString();
            }
        }
    }
}
