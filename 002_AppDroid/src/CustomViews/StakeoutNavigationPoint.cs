/*
 * Draws a square stakeout guidance graphic centered on the view. A target is placed by TargetAngle
 * and TargetRatio relative to a circle three fifths of the view wide. Either a scale ruler or,
 * when IsLargerThanOne, a line through the target along LineAzimuth is drawn with it. Callers set
 * the public properties and fields; OnMeasure fixes the size and circle diameter, and OnDraw reads
 * them on every frame. In optical mode a station triangle, a prism symbol and two direction arrows
 * labelled with LeftRight and ForwardBackward replace the target cross, and WithCamera swaps in
 * camera-colored paints.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using App.Droid.Methods;
using App.Services.Poco;
using System;
using System.Globalization;
using App.Services.Interface;
using App.Droid.Utils;
using Brimeto.Ems.Units;
using Android.Util;

namespace App.Droid.CustomViews
{
    public class StakeoutNavigationPoint : View
    {
        #region Variables Declaration
        /// <summary>
        /// Width used before the first measure pass; with the default 300 the circle diameter
        /// starts at 180.
        /// </summary>
        float imageWidth = 300;
        private Context context;
        private Canvas canvas;
        private Paint paintCircle;
        private Paint paintCurrPointBlue;
        private Paint paintCurrPointRed;
        private Paint paintTargetPoint;
        private Paint paintPointText;
        private Paint paintLeftRightText;
        private Paint paintForwardBackwardText;
        private Paint paintLineToTarget;
        private Paint paintTargetPointCamera;
        private Paint paintPointTextCamera;
        private Paint paintLeftRightTextCamera;
        private Paint paintForwardBackwardTextCamera;
        private Paint paintLineToTargetCamera;
        private Paint paintLine;
        private Paint paintRulerBlack;
        private Paint paintRulerCamera;
        private Paint paintRulerTextBlack;
        private Paint paintRulerTextCamera;
        private Paint paintStationToCurrent;
        private Paint paintStation;
        private Paint paintPrism;
        private Paint paintPrismCircle;
        private Paint paintStationText;
        /// <summary>
        /// Kept at three fifths of imageWidth by SetCircleDiameter; OnDraw uses half of it as the
        /// radius for the target scale, the arrows and the ruler.
        /// </summary>
        private float circleDiameter;
        /// <summary>
        /// Starts outside the -360..360 range that OnDraw checks, so no azimuth line is drawn until
        /// a value in that range is set.
        /// </summary>
        double lineAzimuth = 365;
        /// <summary>
        /// Screen size class that scales every paint width, font size and drawn length; Initialize
        /// sets it before any paint is built.
        /// </summary>
        private DisplayLevel level = DisplayLevel.Normal;
        /// <summary>
        /// Appended to the LeftRight and ForwardBackward labels in optical mode.
        /// </summary>
        public string lengthUnit;
        /// <summary>
        /// Replaces the '.' in those labels, which are first formatted with the invariant culture.
        /// </summary>
        public char decimalSeparator;
        #endregion
        #region Constructors        
        protected StakeoutNavigationPoint(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public StakeoutNavigationPoint(Context context) : this(context, null)
        {
            this.context = context;
        }

        public StakeoutNavigationPoint(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }

        public StakeoutNavigationPoint(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            Initialize();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Order matters: level must be read before the Init helpers run, because each one scales
        /// its width or text size by it. The length unit is read once from the system settings
        /// here, and DistanceType has no other setter, so a later change of that setting does not
        /// reach an existing view.
        /// </summary>
        private void Initialize()
        {
            IsOptical = false;
            IsStationPerspective = true;
            SystemSettingPoco systemSettingPoco = PlateauService.systemSettingService.Open();
            DistanceType = systemSettingPoco.Unit.Length;
            level = context.Resources.Configuration.ScreenLayout.GetDisplayLevel(context.Resources.DisplayMetrics);
            SetCircleDiameter();
            paintCircle = InitPaintCircle(5);
            paintCurrPointBlue = InitPaintPoint(Android.Graphics.Color.Blue);
            paintCurrPointRed = InitPaintPoint(Android.Graphics.Color.Red);
            paintTargetPoint = InitPaintPoint(Android.Graphics.Color.Red);
            paintPointText = InitPaintText(Android.Graphics.Color.Red, Paint.Align.Center);
            paintLeftRightText = InitPaintText(Android.Graphics.Color.Red, Paint.Align.Center);
            paintForwardBackwardText = InitPaintText(Android.Graphics.Color.Red, Paint.Align.Left);
            paintLineToTarget = InitPaintLine(Android.Graphics.Color.Red, Paint.Style.Fill, 3);
            paintTargetPointCamera = InitPaintPoint(AtomConst.CameraColor);
            paintPointTextCamera = InitPaintText(AtomConst.CameraColor, Paint.Align.Center);
            paintLeftRightTextCamera = InitPaintText(AtomConst.CameraColor, Paint.Align.Center);
            paintForwardBackwardTextCamera = InitPaintText(AtomConst.CameraColor, Paint.Align.Left);
            paintLineToTargetCamera = InitPaintLine(AtomConst.CameraColor, Paint.Style.Fill, 3);
            paintLine = InitPaintLine(Android.Graphics.Color.Blue, Paint.Style.Fill, 3);
            paintRulerBlack = InitPaintLine(Android.Graphics.Color.Black, Paint.Style.Fill, 5);
            paintRulerCamera = InitPaintLine(AtomConst.CameraColor, Paint.Style.Fill, 5);
            paintRulerTextBlack = InitPaintText(Android.Graphics.Color.Black, Paint.Align.Right);
            paintRulerTextCamera = InitPaintText(AtomConst.CameraColor, Paint.Align.Right);
            paintStationToCurrent = InitPaintLine(Android.Graphics.Color.Black, Paint.Style.Fill, 3);
            paintStation = InitPaintLine(Android.Graphics.Color.Black, Paint.Style.Fill, 3);
            paintPrism = InitPaintLine(Android.Graphics.Color.Black, Paint.Style.Stroke, 1);
            paintPrismCircle = InitPaintCircle(3);
            paintStationText = InitPaintText(Android.Graphics.Color.Black, Paint.Align.Left);
        }
        private Paint InitPaintCircle(int strokeWidth = 5)
        {
            Paint paint = new Paint()
            {
                Color = Android.Graphics.Color.Black,
                AntiAlias = true,
            };
            paint.SetStyle(Paint.Style.Stroke);
            // The nominal width is passed through the display-level scaling, so the same number
            // renders thicker or thinner by screen class.
            paint.StrokeWidth = BaseLayoutMethods.GetLineStrokeByDisplayLevel(level, strokeWidth);

            return paint;
        }
        private Paint InitPaintPoint(Android.Graphics.Color color)
        {
            Paint paint = new Paint()
            {
                Color = color,
                AntiAlias = true,
            };
            paint.SetStyle(Paint.Style.Fill);
            paint.StrokeWidth = BaseLayoutMethods.GetLineStrokeByDisplayLevel(level, 5);
            return paint;
        }
        private Paint InitPaintText(Android.Graphics.Color color, Paint.Align align)
        {
            Paint paint = new Paint()
            {
                Color = color,
                AntiAlias = true,
            };

            paint.SetStyle(Paint.Style.Fill);
            // Nominal size 36 is scaled by the display level; OnDraw offsets labels by TextSize,
            // so the layout follows the screen class too.
            paint.TextSize = BaseLayoutMethods.GetFontSizeByDisplayLevel(level, 36);
            paint.TextAlign = align;

            return paint;
        }
        /// <summary>
        /// Stroke width goes through the same display-level scaling as the other paints.
        /// </summary>
        private Paint InitPaintLine(Android.Graphics.Color color, Paint.Style style, int strokeWidth = 5)
        {
            Paint paint = new Paint()
            {
                Color = color,
                AntiAlias = true,
            };
            paint.SetStyle(Paint.Style.Fill);
            paint.StrokeWidth = BaseLayoutMethods.GetLineStrokeByDisplayLevel(level, strokeWidth);
            return paint;
        }
        #endregion
        #region Properties                
        public float ImageWidth
        {
            get { return imageWidth; }
            set
            {
                imageWidth = value;
                // Setting the width also recomputes the circle diameter, which is why OnMeasure
                // only assigns this property.
                SetCircleDiameter();
            }
        }
        private void SetCircleDiameter()
        {
            circleDiameter = imageWidth * 3.0f / 5.0f;
        }
        /// <summary>
        /// Bearing of the target in degrees, clockwise from screen-up: OnDraw uses sin for x and
        /// negated cos for y because canvas y grows downward.
        /// </summary>
        public float TargetAngle { get; set; }
        /// <summary>
        /// Target distance as a fraction of the circle radius; 1 puts the target on the circle,
        /// larger values put it outside.
        /// </summary>
        public float TargetRatio { get; set; }
        /// <summary>
        /// Chooses the azimuth line over the ruler, and hides the current-position dot outside
        /// optical mode.
        /// </summary>
        public bool IsLargerThanOne { get; set; }
        public bool WithCamera { get; set; }
        public double LineAzimuth
        {
            get { return lineAzimuth; }
            set { lineAzimuth = value; }
        }

        /// <summary>
        /// Fraction of the center-to-target length drawn behind the target along LineAzimuth; the
        /// rest is drawn ahead of it.
        /// </summary>
        public double LineRatio { get; set; }
        public bool IsOptical { get; set; }
        public double LeftRight { get; set; }
        public double ForwardBackward { get; set; }
        public bool IsStationPerspective { get; set; }
        public DistanceType DistanceType { get; private set; }
        #endregion
        #region Events
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // The view is made square from the smaller offered size; for example 720 by 1000 gives
            // 720, a circle diameter of 432 and a radius of 216.
            ImageWidth = Math.Min(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
            SetMeasuredDimension((int)imageWidth, (int)imageWidth);
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;
                base.OnDraw(canvas);

                var radius = circleDiameter / 2.0f;
                canvas.Save();
                // The origin moves to the view center, so every coordinate below is relative to
                // the center and the view edges lie at plus or minus imageWidth/2; Restore at the
                // end undoes this.
                canvas.Translate(imageWidth / 2, imageWidth / 2);

                Paint paintTarget = WithCamera ? paintTargetPointCamera : paintTargetPoint;
                Paint paintText = WithCamera ? paintPointTextCamera : paintPointText;
                Paint paintLeftRight = WithCamera ? paintLeftRightTextCamera : paintLeftRightText;
                Paint paintForwardBackward = WithCamera ? paintForwardBackwardTextCamera : paintForwardBackwardText;
                Paint paintToTarget = WithCamera ? paintLineToTargetCamera : paintLineToTarget;

                // Example: imageWidth 500 gives radius 150; TargetRatio 0.5 and TargetAngle 90
                // give ratio 75, x 75 and y 0, a point 75 px right of center. Angle 0 would give x
                // 0 and y -75, straight up.
                var ratio = (float)(radius * TargetRatio);
                var x = (float)(ratio * Math.Sin(UnitMethods.DegreeToRadian(TargetAngle)));
                var y = -(float)(ratio * Math.Cos(UnitMethods.DegreeToRadian(TargetAngle)));
                // Half-length of the target cross and length of the azimuth arrowhead arms.
                var l = App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, (float)15);

                if (IsOptical)
                {
                    // Size of the prism symbol; the station triangle also uses it as its side
                    // length.
                    float prismRadius = BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 30);

                    int sX = 0;
                    // Equilateral station triangle with its base on the bottom edge, so the apex
                    // sits one triangle height (side times sin 60) inside the view.
                    double sY = imageWidth / 2 - prismRadius * Math.Sin(UnitMethods.DegreeToRadian(60));
                    float topX = -prismRadius / 2;
                    float topY = imageWidth / 2;
                    float bottomX = prismRadius / 2;
                    float bottomY = imageWidth / 2;

                    // Without station perspective the triangle is mirrored to the top edge, and
                    // the station label is moved down one text height so it stays below the apex,
                    // inside the view.
                    if (!IsStationPerspective)
                    {
                        sY *= -1;
                        topY *= -1;
                        bottomY *= -1;
                    }
                    canvas.DrawText(this.Resources.GetString(Resource.String.station_str), sX + 2, (float)(IsStationPerspective ? sY : sY + paintStationText.TextSize), paintStationText);
                    canvas.DrawLine(sX, (float)sY, topX, topY, paintStation);
                    canvas.DrawLine(topX, topY, bottomX, bottomY, paintStation);
                    canvas.DrawLine(bottomX, bottomY, sX, (float)sY, paintStation);

                    canvas.DrawLine(sX, (float)sY, 0, 0, paintStationToCurrent);

                    float prismHalfLength = prismRadius / 2;
                    // Diagonal ends at sin 45 of the half length lie on the circle, so the two
                    // diagonals and the vertical line form spokes of the prism circle.
                    float prismLengthPoint = (float)Math.Sin(Math.PI / 4) * prismHalfLength;
                    canvas.DrawLine(-prismLengthPoint, -prismLengthPoint, prismLengthPoint, prismLengthPoint, paintPrism);
                    canvas.DrawLine(-prismLengthPoint, prismLengthPoint, prismLengthPoint, -prismLengthPoint, paintPrism);
                    canvas.DrawLine(0, -prismHalfLength, 0, prismHalfLength, paintPrism);
                    canvas.DrawCircle(0, 0, prismHalfLength, paintPrismCircle);

                    // Offset of each arrowhead arm, which runs back from the tip at 45 degrees.
                    var xRotation = (float)(Math.Cos(Math.PI / 4) * BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 30));
                    string sx = LeftRight.ToString("F" + UnitDecimal.DecimalCount.Distance, CultureInfo.InvariantCulture).Replace('.', decimalSeparator) + lengthUnit;
                    string sy = ForwardBackward.ToString("F" + UnitDecimal.DecimalCount.Distance, CultureInfo.InvariantCulture).Replace('.', decimalSeparator) + lengthUnit;

                    // Only the sign of the target offset is used here: the arrows always have
                    // length radius and point to the target's side, while the labels carry the
                    // distances. An x of exactly 0 counts as right.
                    if (x >= 0)
                    {
                        canvas.DrawLine(0, 0, radius, 0, paintToTarget);
                        canvas.DrawLine(radius, 0, radius - xRotation, xRotation, paintToTarget);
                        canvas.DrawLine(radius, 0, radius - xRotation, -xRotation, paintToTarget);
                        canvas.DrawText(sx, radius / 2, paintLeftRight.TextSize, paintLeftRight);
                    }
                    else
                    {
                        canvas.DrawLine(0, 0, -radius, 0, paintToTarget);
                        canvas.DrawLine(-radius, 0, -radius + xRotation, xRotation, paintToTarget);
                        canvas.DrawLine(-radius, 0, -radius + xRotation, -xRotation, paintToTarget);
                        canvas.DrawText(sx, -radius / 2, paintLeftRight.TextSize, paintLeftRight);
                    }
                    // Canvas y grows downward, so y >= 0 means the target is below center
                    // (TargetAngle between 90 and 270) and the arrow points down.
                    if (y >= 0)
                    {
                        canvas.DrawLine(0, 0, 0, radius, paintToTarget);
                        canvas.DrawLine(0, radius, xRotation, radius - xRotation, paintToTarget);
                        canvas.DrawLine(0, radius, -xRotation, radius - xRotation, paintToTarget);
                        canvas.DrawText(sy, 2, radius / 2 - paintForwardBackward.TextSize / 2, paintForwardBackward);
                    }
                    else
                    {
                        canvas.DrawLine(0, 0, 0, -radius, paintToTarget);
                        canvas.DrawLine(0, -radius, xRotation, -radius + xRotation, paintToTarget);
                        canvas.DrawLine(0, -radius, -xRotation, -radius + xRotation, paintToTarget);
                        canvas.DrawText(sy, 2, -(radius / 2 + paintForwardBackward.TextSize / 2), paintForwardBackward);
                    }
                }
                else
                {
                    if (!IsLargerThanOne)
                    {
                        // Dot for the current position at the center, left out when
                        // IsLargerThanOne.
                        canvas.DrawCircle(0, 0, BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 10), WithCamera ? paintCurrPointRed : paintCurrPointBlue);
                    }
                    canvas.DrawLine(x - l, y, x + l, y, paintTarget);
                    canvas.DrawLine(x, y - l, x, y + l, paintTarget);
                    canvas.DrawLine(0, 0, x, y, paintToTarget);
                    // Half the label width plus one pixel, used to keep the centered target label
                    // within the view horizontally.
                    float halfStringLength = paintText.MeasureText(this.Resources.GetString(Resource.String.target_str)) / 2 + 1;
                    float imageHalfSize = imageWidth / 2;
                    float textPos = x;
                    float leftSpace = x - halfStringLength;
                    float rightSpace = x + halfStringLength;
                    // A label that would cross the right edge is placed with its right end at that
                    // edge, so textPos becomes imageHalfSize minus halfStringLength; the left edge
                    // is handled the same way. Example: half width 250, x 240 and half label 30
                    // give textPos 220.
                    if (rightSpace > imageHalfSize)
                    {
                        textPos = x - (rightSpace - imageHalfSize);
                    }
                    else if (leftSpace < -imageHalfSize)
                    {
                        textPos = x + (-imageHalfSize - leftSpace);
                    }
                    // A shifted position only lands outside the view when the label is wider than
                    // about twice the view; the label is then centered on the target again.
                    if (textPos > imageHalfSize || textPos < -imageHalfSize)
                    {
                        textPos = x;
                    }

                    // The label sits below the target by a scaled 50 units.
                    canvas.DrawText(this.Resources.GetString(Resource.String.target_str), textPos, y + BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 50), paintText);
                }


                if (IsLargerThanOne)
                {
                    // Values outside -360..360, including the initial 365, skip the line entirely.
                    if (LineAzimuth >= -360 && LineAzimuth <= 360)
                    {
                        // The line is as long as the center-to-target distance and is split at the
                        // target by LineRatio: ratio 100 and LineRatio 0.3 give 30 px behind the
                        // target and 70 px ahead.
                        var initLength = (double)ratio * LineRatio;
                        var afterLength = (double)ratio * (1 - LineRatio);

                        var lineAzimuthRadian = UnitMethods.DegreeToRadian(LineAzimuth);

                        // The behind point lies opposite the azimuth and uses the same
                        // clockwise-from-up convention as the target, with sin for x and cos added
                        // to y.
                        var lineInitX = (float)(x - initLength * Math.Sin(lineAzimuthRadian));
                        var lineInitY = (float)(y + initLength * Math.Cos(lineAzimuthRadian));
                        var lineAfterX = (float)(x + afterLength * Math.Sin(lineAzimuthRadian));
                        var lineAfterY = (float)(y - afterLength * Math.Cos(lineAzimuthRadian));
                        canvas.DrawLine(x, y, lineInitX, lineInitY, paintLine);
                        // A dot marks where the line starts, and the arrowhead at the far end
                        // shows its direction.
                        canvas.DrawCircle(lineInitX, lineInitY, BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 10), paintLine);

                        canvas.DrawLine(x, y, lineAfterX, lineAfterY, paintLine);
                        // Arrowhead arms run back from the tip, turned 45 degrees to either side
                        // of the azimuth.
                        canvas.DrawLine(lineAfterX, lineAfterY,
                            (float)(lineAfterX - l * Math.Sin(UnitMethods.DegreeToRadian(LineAzimuth + 45))),
                            (float)(lineAfterY + l * Math.Cos(UnitMethods.DegreeToRadian(LineAzimuth + 45))),
                            paintLine);
                        canvas.DrawLine(lineAfterX, lineAfterY,
                            (float)(lineAfterX - l * Math.Sin(UnitMethods.DegreeToRadian(LineAzimuth - 45))),
                            (float)(lineAfterY + l * Math.Cos(UnitMethods.DegreeToRadian(LineAzimuth - 45))),
                            paintLine);
                    }
                }
                else
                {
                    var paintRuler = WithCamera ? paintRulerCamera : paintRulerBlack;
                    var paintRulerText = WithCamera ? paintRulerTextCamera : paintRulerTextBlack;

                    // The ruler stands just right of the circle, one thirtieth of the view width
                    // out, and spans from -radius to radius.
                    var side = radius + imageWidth / 30;
                    if (DistanceType != DistanceType.Meter)
                    {
                        // For non-meter units only the ruler's x position is scaled, by 3 divided
                        // by UnitMethods.Feet; the end ticks stay at plus and minus radius and the
                        // labels read 3 feet instead of 1 meter.
                        side *= (float)(3 / UnitMethods.Feet);
                    }
                    canvas.DrawLine(side, radius, side, -radius, paintRuler);
                    canvas.DrawLine(side - App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 20), 0, side, 0, paintRuler);
                    canvas.DrawLine(side - App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 20), radius, side + App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 3), radius, paintRuler);
                    canvas.DrawLine(side - App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 20), -radius, side + App.Droid.Methods.BaseLayoutMethods.GetLineLengthByDisplayLevel(level, 3), -radius, paintRuler);

                    if (DistanceType == DistanceType.Meter)
                    {
                        // Right-aligned labels sit 5 px inside the ruler's end ticks, one at each
                        // end.
                        canvas.DrawText("1" + this.Resources.GetString(Resource.String.meter_str), side - 5, radius - 5, paintRulerText);
                        canvas.DrawText("1" + this.Resources.GetString(Resource.String.meter_str), side - 5, -radius + paintRulerText.TextSize + 5, paintRulerText);
                    }
                    else
                    {
                        canvas.DrawText("3" + this.Resources.GetString(Resource.String.feet_str), side - 5, radius - 5, paintRulerText);
                        canvas.DrawText("3" + this.Resources.GetString(Resource.String.feet_str), side - 5, -radius + paintRulerText.TextSize + 5, paintRulerText);
                    }
                }

                canvas.Restore();
            }
            catch (Exception ex)
            {
                // Any exception while drawing ends drawing for that frame at this point.
                ex.ToString();
            }
        }
        #endregion
    }
}
