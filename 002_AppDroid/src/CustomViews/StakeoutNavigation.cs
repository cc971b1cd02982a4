/*
 * Drives a stakeout navigation panel. It shows solution type, PDOP, and horizontal and vertical
 * precision labels, shows the distance from CurrentPoint to TargetPoint, and steers child compass
 * and point views by a heading. The heading comes from Compass2 change events, from orientation
 * readings in OnSensorChanged, or, when Compass2 is not monitoring, from the track bearing between
 * LastPoint and CurrentPoint through the public SetNavigation(). Every source feeds the private
 * SetNavigation, which derives the bearing to the target, splits the distance into left-right and
 * forward-backward parts, rescales the children and then has RotateCompass animate the compass.
 * The sensor-driven paths redraw only while allowRender is set, and a 500 ms timer sets it again
 * after each redraw.
 */
using System;
using System.Text;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Hardware;


namespace App.Droid.CustomViews
{
    using Android.Content.Res;
    using App.Droid.Methods;
    using App.Droid.Utils;
    using App.Services.Poco;
    using App.Services.Utils;
    using Java.Text;
    using System.Globalization;
    using Brimeto.Ems.Bsl.Sensors;
    using Brimeto.Ems.Platform;
    using Brimeto.Ems.Units;

    public class StakeoutNavigation : FrameLayout, ISensorEventListener
    {
        /// <summary>
        /// Set to true when the target is 1 coordinate unit away or more and false when it is
        /// closer; SetNavigation copies it to the compass and point views.
        /// </summary>
        public bool IsLargerThanOne { get; set; } = true;
        private TextView solutionType;
        private TextView pdop;
        private TextView hp;
        private TextView vp;
        private TextView distanceView;
        private StakeoutNavigationCompass compass;
        private StakeoutNavigationPoint point;
        private Context context;
        private SensorManager sensorManager; // 方向传感器
        private DistanceType DistanceType { get; set; }
        /// <summary>
        /// The last compass rotation reached, in degrees. RotateCompass animates from this value
        /// and replaces it when an animation ends, so it can grow past 360 or below 0.
        /// </summary>
        private float currentCompassDegree = 0f;
        private string lengthUnit;
        private System.Timers.Timer renderTimer = null;
        /// <summary>
        /// The locale's decimal separator. It replaces '.' in the PDOP text and is handed to the
        /// point view.
        /// </summary>
        protected char decimalSeparator;
        private DisplayLevel level = DisplayLevel.Normal;
        /// <summary>
        /// The last accepted track bearing. It starts at 0, so until SetNavigation() accepts a
        /// bearing, the views are turned as if the heading were north.
        /// </summary>
        private double lastAzimuthDegree = 0;
        /// <summary>
        /// The running compass animation. It is non-null while an animation plays, and during that
        /// time RotateCompass skips new headings.
        /// </summary>
        private RotateAnimation raCompass = null;
        /// <summary>
        /// Cleared after each sensor-driven redraw and set again by the timer, which limits those
        /// redraws to about one per 500 ms.
        /// </summary>
        private bool allowRender = true;
        private object rotate_lock = new object();

        /// <summary>
        ///  滑动视图宽度
        /// </summary>
        private float imageWidth = 300f;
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
            }
        }

        /// <summary>
        /// Only the public constructors inflate the layout and start Compass2 and the render timer;
        /// this JNI constructor does neither.
        /// </summary>
        protected StakeoutNavigation(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// Chains to the three-argument constructor, which does the inflating and initializing.
        /// </summary>
        public StakeoutNavigation(Context context) : this(context, null)
        {
            this.context = context;
        }

        public StakeoutNavigation(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }

        public StakeoutNavigation(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            Inflate(context, Resource.Layout.Component_StakeoutNavigation, this);
            // Read from the Java DecimalFormat of the configuration locale and used to localize
            // numbers that arrive with '.' as the decimal mark.
            this.decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;
            // Runs after Inflate, because FindViews looks up children of the inflated layout.
            this.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            // Compass2 and the timer are stopped only on a managed dispose, not when disposing is
            // false.
            if (disposing)
            {
                Compass2.PlatformStop();
                Compass2.Changed -= this.Compass2_Changed;
                if (renderTimer != null)
                {
                    renderTimer.Stop();
                    renderTimer.Elapsed -= RenderTimer_Elapsed;
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 点坐标
        /// </summary>
        private PointPoco targetPoint;
        /// <summary>
        /// 点坐标
        /// </summary>
        public PointPoco TargetPoint
        {
            get
            {
                return targetPoint;
            }
            set
            {
                targetPoint = value;
            }
        }


        /// <summary>
        /// 当前坐标
        /// </summary>
        private PointPoco currentPoint;
        /// <summary>
        /// 当前坐标
        /// </summary>
        public PointPoco CurrentPoint
        {
            get
            {
                return currentPoint;
            }
            set
            {
                currentPoint = value;
            }
        }

        /// <summary>
        /// 上一个坐标
        /// </summary>
        private PointPoco lastPoint;
        /// <summary>
        /// 上一个坐标
        /// </summary>
        public PointPoco LastPoint
        {
            get
            {
                return lastPoint;
            }
            set
            {
                lastPoint = value;
            }
        }

        /// <summary>
        /// 开始点
        /// </summary>
        private PointPoco startPoint;
        /// <summary>
        /// 开始点
        /// </summary>
        public PointPoco StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
            }
        }

        /// <summary>
        /// 结束点
        /// </summary>
        private PointPoco endPoint;
        /// <summary>
        /// 结束点
        /// </summary>
        public PointPoco EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                endPoint = value;
            }
        }

        private string solutionTypeValue;
        /// <summary>
        ///  类型
        /// </summary>
        public string SolutionType
        {
            set
            {
                solutionTypeValue = value;
                // Write-only: the value is stored and shown after the localized solution prefix.
                this.solutionType.Text = this.Resources.GetString(Resource.String.Message_SOLUTION) + solutionTypeValue;
            }
        }

        private string pdopValue;
        /// <summary>
        /// 卫星精度
        /// </summary>
        public string PdopValue
        {
            set
            {
                pdopValue = value;
                // The value is expected to use '.' as its decimal mark, which is swapped for the
                // locale separator before display.
                this.pdop.Text = this.Resources.GetString(Resource.String.StakeoutPointPDOP) + pdopValue.Replace('.', decimalSeparator);
            }
        }

        private string hpValue;
        /// <summary>
        /// 水平精度
        /// </summary>
        public string HpValue
        {
            set
            {
                try
                {
                    // The string is parsed before the null, blank or NaN check. A blank value
                    // shows only the prefix; otherwise the number is formatted in the configured
                    // length unit. If parsing or formatting throws, the catch leaves the label
                    // unchanged.
                    double valueInUnit = ValueParseMethods.DoubleParse(value);
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                    {
                        hpValue = string.Empty;
                    }
                    else
                    {
                        hpValue = AndroidPlatformSpecificManager.DistanceToText(valueInUnit, DistanceType, false);
                    }
                    this.hp.Text = this.Resources.GetString(Resource.String.HorHP) + hpValue;
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        private string vpValue;
        /// <summary>
        /// 垂直精度
        /// </summary>
        public string VpValue
        {
            set
            {
                try
                {
                    // Same handling as HpValue, using the vertical precision prefix.
                    double valueInUnit = ValueParseMethods.DoubleParse(value);
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                    {
                        vpValue = string.Empty;
                    }
                    else
                    {
                        vpValue = AndroidPlatformSpecificManager.DistanceToText(valueInUnit, DistanceType, false);
                    }
                    this.vp.Text = this.Resources.GetString(Resource.String.VerVP) + vpValue;
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        #region 坐标面板参数

        /// <summary>
        /// Set by each SetNavigation pass. A positive value means the target lies to the right of
        /// the heading.
        /// </summary>
        private double leftRightDistance;
        /// <summary>
        /// 左右偏移距离
        /// </summary>
        public double LeftRightDistance
        {
            get
            {
                return leftRightDistance;
            }

        }

        /// <summary>
        /// Set by each SetNavigation pass. A positive value means the target lies ahead along the
        /// heading, and a negative value means it lies behind.
        /// </summary>
        private double forwardBackwardDistance;
        /// <summary>
        /// 前后偏移距离
        /// </summary>
        public double ForwardBackwardDistance
        {
            get
            {
                return forwardBackwardDistance;
            }

        }

        /// <summary>
        /// Added to every heading, whether from Compass2, the orientation sensor or the track
        /// bearing, before that heading is used.
        /// </summary>
        private double rotateAngle;
        /// <summary>
        /// 旋转角度
        /// </summary>
        public double RotateAngle
        {
            get
            {
                return this.rotateAngle;
            }
            set
            {
                rotateAngle = value;
            }
        }

        /// <summary>
        /// The current position's offset from the road centre line with the matching alignment
        /// point, handed on by road stakeout.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<App.Services.Interface.CenterLineOffsetInfo, App.Services.Interface.AlignmentCoordInfo> RoadAlignmentProjInfo { get; set; }

        /// <summary>
        /// The cross-section polyline at the current station; null when none is shown.
        /// </summary>
        public System.Collections.Generic.List<PointPoco> CrossSectionList { get; set; }

        #endregion

        /// <summary>
        /// 控件初始化
        /// </summary>
        private void Initialize()
        {
            // FindViews must run first because InitFields writes the unit and separator into the
            // point view it finds.
            FindViews();
            InitFields();
            InitViews();
        }

        private void FindViews()
        {
            this.solutionType = this.FindViewById<TextView>(Resource.Id.AtomViewNav_SolutionTypeView);
            this.pdop = this.FindViewById<TextView>(Resource.Id.AtomViewNav_PDOPView);
            this.hp = this.FindViewById<TextView>(Resource.Id.AtomViewNav_HPView);
            this.vp = this.FindViewById<TextView>(Resource.Id.AtomViewNav_VPView);
            this.distanceView = this.FindViewById<TextView>(Resource.Id.AtomViewNav_DistanceView);
            this.compass = this.FindViewById<StakeoutNavigationCompass>(Resource.Id.AtomViewNav_Compass);
            this.point = this.FindViewById<StakeoutNavigationPoint>(Resource.Id.AtomViewNav_Point);

            // The display level comes from the screen layout and metrics, and the distance text is
            // resized from its inflated pixel size.
            this.level = context.Resources.Configuration.ScreenLayout.GetDisplayLevel(context.Resources.DisplayMetrics);
            this.distanceView.SetTextSize(ComplexUnitType.Px, this.level.GetFontSizeByDisplayLevel(this.distanceView.TextSize));
        }

        private void InitFields()
        {
            // Compass2 is started once per control, and its Changed event feeds Compass2_Changed;
            // Dispose stops it and removes the handler.
            Compass2.PlatformStart(SensorDelay.Normal, true);
            Compass2.Changed += new EventHandler<CompassChangedEventArgs>(this.Compass2_Changed);
            var ss = PlateauService.systemSettingService.Open();
            DistanceType = ss.Unit.Length;
            // The unit label is chosen by comparing UnitDecimal.Unit.Length with millimetre, metre
            // and foot. If none matches, lengthUnit stays null and the '?' distance text shows no
            // unit.
            if (UnitDecimal.Unit.Length == DistanceType.MilliMeter)
                lengthUnit = this.Resources.GetString(Resource.String.UnitShortMilliMeter);
            else if (UnitDecimal.Unit.Length == DistanceType.Meter)
                lengthUnit = this.Resources.GetString(Resource.String.UnitShortMeter);
            else if (UnitDecimal.Unit.Length == DistanceType.Feet)
                lengthUnit = this.Resources.GetString(Resource.String.UnitFoot);
            this.point.lengthUnit = lengthUnit;
            this.point.decimalSeparator = decimalSeparator;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, where it only sets
            // allowRender.
            renderTimer = new System.Timers.Timer();
            renderTimer.Interval = 500;
            renderTimer.Elapsed += RenderTimer_Elapsed;
            renderTimer.Start();
        }

        private void Compass2_Changed(object sender, CompassChangedEventArgs e)
        {
            try
            {
                // Readings are dropped until the timer re-enables rendering, so at most one
                // reading per 500 ms tick reaches SetNavigation.
                if (!allowRender) return;
                var rotation = e.Reading.HeadingMagneticNorth;
                rotation += (float)RotateAngle;
                // The same corrected heading drives both the view angles and the left-right and
                // forward-backward split.
                SetNavigation((float)rotation, (float)rotation);
                allowRender = false;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        private void RenderTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            allowRender = true;
        }


        private void InitViews()
        {

        }

        /// <summary>
        /// 传感器信息改变事件
        /// </summary>
        /// <param name="sensorEvent">传感器事件</param>
        /// <remarks>
        /// 接口:ISensorEventListener --方法:OnSensorChanged
        /// </remarks>
        public void OnSensorChanged(SensorEvent sensorEvent)
        {
            try
            {
                if (!allowRender)
                    return;
                // Values[0] of an orientation sensor event is the azimuth in degrees.
                if (sensorEvent.Sensor.Type == SensorType.Orientation)
                {
                    var azimuthDegree = sensorEvent.Values[0];
                    azimuthDegree += (float)RotateAngle;
                    SetNavigation(azimuthDegree, azimuthDegree);
                }
                // allowRender is cleared even for other sensor types, so any event uses up the
                // current tick.
                allowRender = false;
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }
        private void SetNavigation(float azimuthDegree, float azimuthDegreeMove)
        {
            // Without both points, only the distance text changes, to '?' plus the unit, and the
            // compass still turns.
            if (TargetPoint != null && CurrentPoint != null)
            {
                float bearingAngle = 0;
                // The bearing is measured clockwise from north using east and north differences,
                // which equals atan2(dx, dy) folded into 0 to 360. Example: 3 east and 3 south
                // gives 180 - atan(3/3) = 135°, and 3 west and 3 north gives 360 - 45 = 315°.
                // Targets on an axis get 0, 90, 180 or 270, and equal points get 0.
                var xDistance = TargetPoint.East - CurrentPoint.East;
                var yDistance = TargetPoint.North - CurrentPoint.North;
                if (xDistance.CompareTo(0) == 0 && yDistance.CompareTo(0) >= 0)//Y轴上方
                {
                    bearingAngle = 0;
                }
                else if (xDistance.CompareTo(0) == 0 && yDistance.CompareTo(0) < 0)//Y轴下方
                {
                    bearingAngle = 180;
                }
                else if (xDistance.CompareTo(0) >= 0 && yDistance.CompareTo(0) == 0)//X轴右方
                {
                    bearingAngle = 90;

                }
                else if (xDistance.CompareTo(0) < 0 && yDistance.CompareTo(0) == 0)//X轴左方
                {
                    bearingAngle = 270;
                }

                else if (xDistance.CompareTo(0) > 0 && yDistance.CompareTo(0) > 0)//第一象限
                {
                    bearingAngle = System.Convert.ToSingle(UnitMethods.RadianToDegree(Math.Atan(Math.Abs(xDistance) / Math.Abs(yDistance))), CultureInfo.InvariantCulture);
                }
                else if (xDistance.CompareTo(0) > 0 && yDistance.CompareTo(0) < 0)//第二象限
                {
                    bearingAngle = System.Convert.ToSingle(UnitMethods.RadianToDegree(Math.PI - Math.Atan(Math.Abs(xDistance) / Math.Abs(yDistance))), CultureInfo.InvariantCulture);
                }
                else if (xDistance.CompareTo(0) < 0 && yDistance.CompareTo(0) < 0)//第三象限
                {
                    bearingAngle = System.Convert.ToSingle(UnitMethods.RadianToDegree(Math.PI + Math.Atan(Math.Abs(xDistance) / Math.Abs(yDistance))), CultureInfo.InvariantCulture);
                }
                else if (xDistance.CompareTo(0) < 0 && yDistance.CompareTo(0) > 0)//第四象限
                {
                    bearingAngle = System.Convert.ToSingle(UnitMethods.RadianToDegree((2 * Math.PI) - Math.Atan(Math.Abs(xDistance) / Math.Abs(yDistance))), CultureInfo.InvariantCulture);
                }
                var d = Math.Sqrt(Math.Pow((TargetPoint.East - CurrentPoint.East), 2) + Math.Pow((TargetPoint.North - CurrentPoint.North), 2));

                // The target's bearing relative to the heading splits the distance. With the
                // target 10 east (bearing 90) and heading 0, leftRight is 10 and forward is 0;
                // with heading 90, forward is 10 and leftRight is 0.
                leftRightDistance = d * Math.Sin(UnitMethods.DegreeToRadian(-azimuthDegreeMove + bearingAngle));
                forwardBackwardDistance = d * Math.Cos(UnitMethods.DegreeToRadian(-azimuthDegreeMove + bearingAngle));

                //计算点坐标位置
                if (d.CompareTo(1d) >= 0)
                {

                    // At 1 unit or more, the compass circle ratio drops to 0.3 and the target is
                    // drawn at a fixed 0.8 ratio, whatever the distance.
                    IsLargerThanOne = true;
                    compass.CircleRatio = 0.3f;
                    compass.TextRatio = 0.8f;
                    compass.IsLargerThanOne = IsLargerThanOne;
                    point.IsLargerThanOne = IsLargerThanOne;
                    point.TargetRatio = 0.8f;
                    if (StartPoint != null && EndPoint != null)
                    {
                        double disPQ, az12, az21, nAz, eAz;
                        PlateauService.cogoService.CalcDistanceAndAzimuth(StartPoint, EndPoint,
                            out disPQ, out az12, out az21, out eAz, out nAz);
                        double d2 = Math.Sqrt(Math.Pow((TargetPoint.East - StartPoint.East), 2) + Math.Pow((TargetPoint.North - StartPoint.North), 2));
                        this.point.LineAzimuth = BaseUnitMethods.TransAngle(-azimuthDegree + az21, 360, 0);
                        this.point.LineRatio = d2 / disPQ;
                    }
                    this.distanceView.Text = AndroidPlatformSpecificManager.DistanceToText(d, DistanceType, true);
                }
                else
                {
                    // Under 1 unit, the compass is drawn at full size and TargetRatio equals d
                    // itself, for example 0.25 for a target a quarter unit away, so the point
                    // moves inward as the target nears.
                    IsLargerThanOne = false;
                    compass.CircleRatio = 1f;
                    compass.TextRatio = 1f;
                    compass.IsLargerThanOne = IsLargerThanOne;
                    point.IsLargerThanOne = IsLargerThanOne;
                    point.TargetRatio = (float)(d / 1);
                    this.distanceView.Text = AndroidPlatformSpecificManager.DistanceToText(d, DistanceType, true);
                }
                // TargetAngle is set on both branches, and Invalidate makes the point view redraw
                // with the new values.
                this.point.TargetAngle = -azimuthDegree + bearingAngle;
                this.point.Invalidate();
            }
            else
            {
                this.distanceView.Text = "?" + lengthUnit;
            }
            // Called even without points, so the compass keeps following the heading.
            RotateCompass(azimuthDegree);
        }

        private void RotateCompass(float azimuthDegree)
        {
            // Checked once without the lock and again inside it, so a heading that arrives while
            // an animation runs is dropped without waiting on the lock.
            if (raCompass != null)
                return;
            lock (rotate_lock)
            {
                if (raCompass != null) return;
                // Changes under 5° are ignored to stop jitter; the signed shortest angular
                // difference is used, so the compass turns the short way across north.
                var diff = ((azimuthDegree - currentCompassDegree) % 360 + 540) % 360 - 180;
                if (Math.Abs(diff) < 5)
                {
                    return;
                }
                // Example: going from 350° to a reading of 10° gives ((-340 % 360) + 540) % 360 -
                // 180 = 20, so azimuthDegree becomes 370 rather than 10 and the compass turns 20°
                // forward.
                azimuthDegree = currentCompassDegree + diff;
                // The angles are negated so the compass rose turns against the heading. The
                // rotation pivots on the view centre.
                var fromDegree = -currentCompassDegree;
                var toDegree = -azimuthDegree;
                raCompass = new RotateAnimation(fromDegree, toDegree, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                raCompass.Duration = 100;
                raCompass.FillAfter = true;
                if (compass == null)
                    return;
                compass.StartAnimation(raCompass);
                // When the 100 ms animation ends, the reached degree becomes the new start and
                // raCompass is cleared, which lets the next heading through.
                raCompass.AnimationEnd += (s, e) =>
                {
                    currentCompassDegree = azimuthDegree;
                    raCompass = null;
                };
            }
        }

        /// <summary>
        /// 传感器信息改变事件
        /// </summary>
        /// <param name="sensor">传感器</param>
        /// <param name="accuracy">准确度</param>
        /// <remarks>
        /// 接口ISensorEventListener--方法:OnAccuracyChanged
        /// </remarks>
        public void OnAccuracyChanged(Sensor sensor, [Android.Runtime.GeneratedEnum] SensorStatus accuracy)
        {
        }



        /// <summary>
        /// 开启指南针设置当前方位
        /// </summary>
        public void SetNavigation()
        {
            // This track-based path runs only while Compass2 is not monitoring. TargetPoint,
            // CurrentPoint and LastPoint are all dereferenced, so each must be set.
            if (!Brimeto.Ems.Bsl.Sensors.Compass2.IsMonitoring)
            {
                var dStakeout = Math.Sqrt(Math.Pow(TargetPoint.East - CurrentPoint.East, 2) + Math.Pow(TargetPoint.North - CurrentPoint.North, 2));
                var d = Math.Sqrt(Math.Pow(CurrentPoint.East - LastPoint.East, 2) + Math.Pow(CurrentPoint.North - LastPoint.North, 2));
                // Here bearingAngle is the azimuth cogoService gives from lastPoint to
                // currentPoint, corrected by RotateAngle in the same way as the sensor headings.
                PlateauService.cogoService.CalcDistanceAndAzimuth(lastPoint, currentPoint, out double distance, out double bearingAngle);
                bearingAngle += RotateAngle;
                // Within 1 unit of the target, or after a move under 0.2, the track bearing is too
                // noisy, so the last good heading turns the compass and splits the distances.
                if (dStakeout <= 1 || (dStakeout > 1 && d < 0.2))
                {
                    SetNavigation((float)lastAzimuthDegree, (float)lastAzimuthDegree);
                    return;
                }
                else
                {
                    // Only an accepted bearing is remembered, so later noisy cases keep reusing
                    // the last good one.
                    lastAzimuthDegree = bearingAngle;
                    SetNavigation((float)bearingAngle, (float)bearingAngle);
                }
            }
        }

        #region Associated Control

        /// <summary>
        /// 判断相机开关
        /// </summary>
        private bool withCamera = false;

        /// <summary>
        /// 判断指南针是否可用
        /// </summary>
        public bool IsCompassAvailable
        {
            get { return Brimeto.Ems.Bsl.Sensors.Compass2.IsSupported; }
        }

        /// <summary>
        /// 判断相机开关
        /// </summary>
        public bool WithCamera
        {
            get
            {
                return withCamera;
            }
            set
            {
                // Camera mode is passed to both child views, and all five labels switch between
                // AtomConst.CameraColor and black.
                withCamera = value;
                compass.WithCamera = value;
                point.WithCamera = value;
                var textColor = value ? AtomConst.CameraColor : Color.Black;
                solutionType.SetTextColor(textColor);
                pdop.SetTextColor(textColor);
                hp.SetTextColor(textColor);
                vp.SetTextColor(textColor);
                distanceView.SetTextColor(textColor);
            }
        }
        #endregion



    }
}
