/*
 * Draws a filled black kite-shaped arrow, with a small white ring at its centre, in a square view.
 * OnMeasure takes the smaller of the offered width and height as ImageWidth, and the ImageWidth
 * setter recomputes circleDiameter as 80% of it. OnDraw uses half that diameter for the arrow's
 * tip and display-level-scaled sizes for its side points, tail and ring.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace App.Droid.CustomViews
{
    using App.Droid.Methods;
    using App.Droid.Utils;

    public class StakeoutNavigationArrow : View
    {
        private Context context;
        private float arrowWidth = 20;
        private float arrowBottomHeight = 40;
        private Canvas canvas;
        private Paint paintArrow;
        private Paint paintCircle;
        private float circleDiameter;
        private DisplayLevel level = DisplayLevel.Normal;
        /// <summary>
        ///  滑动视图宽度
        /// </summary>
        private float imageWidth = 300f;

        protected StakeoutNavigationArrow(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        public StakeoutNavigationArrow(Context context) : this(context, null)
        {
            this.context = context;
        }

        public StakeoutNavigationArrow(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }

        public StakeoutNavigationArrow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            // Only this constructor initializes; the shorter constructors chain to it.
            this.Initialize();
        }

        private void Initialize()
        {
            // The arrow's half-width and tail height are scaled once from their defaults of 20 and
            // 40 by the screen's display level.
            this.level = context.Resources.Configuration.ScreenLayout.GetDisplayLevel(context.Resources.DisplayMetrics);
            this.arrowWidth = this.level.GetLineLengthByDisplayLevel(arrowWidth);
            this.arrowBottomHeight = this.level.GetLineLengthByDisplayLevel(arrowBottomHeight);
            this.SetCircleDiameter();
            this.paintArrow = InitPaintArrow();
            this.paintCircle = InitPaintCircle();
        }

        private Paint InitPaintArrow()
        {
            Paint paint = new Paint()
            {
                Color = Color.Black,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Fill);
            paint.StrokeWidth = (float)this.level.GetLineStrokeByDisplayLevel(2);
            return paint;
        }

        private Paint InitPaintCircle()
        {
            Paint paint = new Paint()
            {
                Color = Color.White,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = (float)this.level.GetLineStrokeByDisplayLevel(5);
            return paint;
        }



        /// <summary>
        ///  滑动视图宽度
        /// </summary>
        public float ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                imageWidth = value;
                this.SetCircleDiameter();
            }
        }

        private void SetCircleDiameter()
        {
            // Example: an ImageWidth of 300 gives a diameter of 240, so the tip sits 120 above the
            // centre.
            this.circleDiameter = ImageWidth * 8 / 10;
        }


        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetSize(heightMeasureSpec);
            // The MeasureSpec mode is ignored, and the view reports a square whose side is the
            // smaller offered size.
            this.ImageWidth = Math.Min(width, height);
            this.SetMeasuredDimension((int)imageWidth, (int)imageWidth);
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;
                base.OnDraw(canvas);
                var circleR = this.circleDiameter / 2f;
                canvas.Save();
                //画布中移
                canvas.Translate(imageWidth / 2, imageWidth / 2);

                //绘制箭头
                var path = new Path();
                // With the origin now at the view centre, the path runs from the right point to
                // the tip at -circleR straight up, then to the left point, to the tail at
                // arrowBottomHeight below, and back to the start.
                path.MoveTo(arrowWidth, 0);
                path.LineTo(0, -circleR);
                path.LineTo(-arrowWidth, 0);
                path.LineTo(0, arrowBottomHeight);
                path.LineTo(arrowWidth, 0);
                canvas.DrawPath(path, paintArrow);

                //在中心画个圆
                canvas.DrawCircle(0, 0, this.level.GetLineLengthByDisplayLevel(5f), paintCircle);

                // Restore undoes the translate, so later drawing on this canvas is not shifted.
                canvas.Restore();
            }
            catch (Exception e)
            {
                // Drawing exceptions are caught and ignored, which can leave that frame partly
                // drawn.
                e.ToString();
            }

        }

    }
}
