/*
 * Combines two child views from an inflated layout, a compass and a target marker, into a stakeout
 * display showing where a target lies relative to the current position. Callers set the target,
 * current, station and optional line start and end points, RotateAngle and the perspective, then
 * call SetNavigation. SetNavigation computes the target's bearing and distance, pushes angles,
 * ratios and size modes into the marker and compass, and invalidates both. Setting a point by
 * itself redraws nothing. The locale's decimal separator and the length-unit label are handed to
 * the marker once, at construction.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Java.Text;
using System;
using System.Globalization;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class StakeoutNavigationOptical : FrameLayout
    {
        private StakeoutNavigationCompass compass;
        private StakeoutNavigationPoint point;
        private Context context;
        private float imageWidth = 300;
        /// <summary>
        /// Chooses which azimuth SetNavigation subtracts: station-to-current when true,
        /// current-to-station when false.
        /// </summary>
        private bool isStationPerspective = true;
        private String lengthUnit;
        protected char decimalSeparator;
        private PointPoco targetPoint, currentPoint, stationPoint, startPoint, endPoint;
        private Double rotateAngle;

        /// <summary>
        /// Runtime-handle constructor: no layout is inflated here, so the child view fields stay
        /// null.
        /// </summary>
        protected StakeoutNavigationOptical(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        public StakeoutNavigationOptical(Context context)
            : this(context, null)
        {
            this.context = context;
        }

        public StakeoutNavigationOptical(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
            this.context = context;
        }

        public StakeoutNavigationOptical(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
            this.context = context;

            // Inflation must come before Initialize, because FindViews looks up the compass and
            // marker among the inflated children.
            Inflate(context, Resource.Layout.view_compass_optical, this);

            // Taken from the device locale's number format, so the marker can format distances
            // with that locale's separator.
            decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;

            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void Initialize()
        {
            FindViews();

            InitFields();
            InitViews();
        }

        private void FindViews()
        {
            compass = FindViewById<StakeoutNavigationCompass>(Resource.Id.cmp_nav_opt_compass);
            // Both children are flagged optical, which makes the compass skip its ring and labels.
            compass.IsOptical = true;
            point = FindViewById<StakeoutNavigationPoint>(Resource.Id.cmp_nav_opt_point);
            point.IsOptical = true;
        }

        private void InitFields()
        {
            // If the configured length unit matches none of the three types, lengthUnit stays null
            // and the marker receives null.
            if (UnitDecimal.Unit.Length == DistanceType.Meter)
            {
                lengthUnit = Resources.GetString(Resource.String.common_meter);
            }
            else if (UnitDecimal.Unit.Length == DistanceType.USSurveyFoot)
            {
                lengthUnit = Resources.GetString(Resource.String.common_survey_foot);
            }
            else if (UnitDecimal.Unit.Length == DistanceType.InternationalFoot)
            {
                lengthUnit = Resources.GetString(Resource.String.common_international_foot);
            }

            // Written straight into the marker's fields, so this must run after FindViews.
            point.lengthUnit = lengthUnit;
            point.decimalSeparator = decimalSeparator;
        }

        private void InitViews()
        {
        }

        public void SetNavigation()
        {
            // Without both points nothing is updated, and the children keep their previous state.
            if (TargetPoint == null || CurrentPoint == null)
            {
                return;
            }

            // Plain east-north distance; both service calls also read the station point, so it
            // must already be set.
            double distance = Math.Sqrt(Math.Pow(TargetPoint.East - CurrentPoint.East, 2) + Math.Pow(TargetPoint.North - CurrentPoint.North, 2));

            // The second output of each call is used as an azimuth: d for station to current and f
            // for current to station.
            PlateauService.cogoService.CalcDistanceAndAzimuth(StationPoint, CurrentPoint, out double c, out double d);

            PlateauService.cogoService.CalcDistanceAndAzimuth(CurrentPoint, StationPoint, out double e, out double f);

            // RotateAngle offsets both azimuths equally, turning the whole display.
            d += RotateAngle;
            f += RotateAngle;

            if (TargetPoint != null && CurrentPoint != null)
            {
                float degree = 0;

                double gapEast = TargetPoint.East - CurrentPoint.East;
                double gapNorth = TargetPoint.North - CurrentPoint.North;

                // Bearing of the target from the current point, clockwise from north, in degrees
                // from 0 to 360. The axis cases are handled first, so the arctangent below never
                // divides by a zero gapNorth; a zero gap on both axes gives 0.
                if (gapEast.CompareTo(0.0) == 0 && gapNorth.CompareTo(0.0) >= 0)
                {
                    degree = 0;
                }
                else if (gapEast.CompareTo(0.0) == 0 && gapNorth.CompareTo(0.0) < 0)
                {
                    degree = 180;
                }
                else if (gapEast.CompareTo(0.0) >= 0 && gapNorth.CompareTo(0.0) == 0)
                {
                    degree = 90;
                }
                else if (gapEast.CompareTo(0.0) < 0 && gapNorth.CompareTo(0.0) == 0)
                {
                    degree = 270;
                }
                else if (gapEast.CompareTo(0.0) > 0 && gapNorth.CompareTo(0.0) > 0)
                {
                    degree = Convert.ToSingle(UnitMethods.RadianToDegree(Math.Atan(Math.Abs(gapEast) / Math.Abs(gapNorth))), CultureInfo.InvariantCulture);
                }
                else if (gapEast.CompareTo(0.0) > 0 && gapNorth.CompareTo(0.0) < 0)
                {
                    // Example: gapEast 3 and gapNorth -3 give atan(1) = 45 degrees, so 180 - 45 =
                    // 135.
                    degree = Convert.ToSingle(UnitMethods.RadianToDegree(Math.PI - Math.Atan(Math.Abs(gapEast) / Math.Abs(gapNorth))), CultureInfo.InvariantCulture);
                }
                else if (gapEast.CompareTo(0.0) < 0 && gapNorth.CompareTo(0.0) < 0)
                {
                    degree = Convert.ToSingle(UnitMethods.RadianToDegree(Math.PI + Math.Atan(Math.Abs(gapEast) / Math.Abs(gapNorth))), CultureInfo.InvariantCulture);
                }
                else if (gapEast.CompareTo(0.0) < 0 && gapNorth.CompareTo(0.0) > 0)
                {
                    // Example: gapEast -3 and gapNorth 4 give atan(0.75) ≈ 36.87 degrees, so 360 -
                    // 36.87 ≈ 323.13.
                    degree = Convert.ToSingle(UnitMethods.RadianToDegree(2 * Math.PI - Math.Atan(Math.Abs(gapEast) / Math.Abs(gapNorth))), CultureInfo.InvariantCulture);
                }

                // At a distance of 1 or more, the compass shrinks to 0.3 of its size with 0.8
                // text, and the marker switches to its far mode with a fixed 0.8 target ratio.
                if (distance.CompareTo(1) >= 0)
                {
                    compass.CircleRatio = 0.3f;
                    compass.TextRatio = 0.8f;
                    point.IsLargerThanOne = true;
                    point.TargetRatio = 0.8f;

                    if (StartPoint != null && EndPoint != null)
                    {
                        // The first and third outputs of this overload are used as the line's
                        // length and azimuth.
                        PlateauService.cogoService.CalcDistanceAndAzimuth(StartPoint, EndPoint, out double h, out double i, out double ho, out double y, out double x);

                        double j = Math.Sqrt(Math.Pow(TargetPoint.East - StartPoint.East, 2) + Math.Pow(TargetPoint.North - StartPoint.North, 2));

                        // The line azimuth is made relative to the same perspective azimuth as the
                        // target angle below.
                        point.LineAzimuth = BaseUnitMethods.TransAngle((IsStationPerspective ? -d + ho : -f + ho), 360, 0);

                        point.LineRatio = j / h;
                    }
                }
                else
                {
                    // Under a distance of 1, the full-size compass is restored and the target
                    // ratio equals the distance itself; for example, 0.4 away gives 0.4.
                    compass.CircleRatio = 1;
                    compass.TextRatio = 1;
                    point.IsLargerThanOne = false;
                    point.TargetRatio = (float)(distance / 1);
                }

                // The target bearing minus the perspective azimuth: with d = 30 and a bearing of
                // 135, the marker is given 105.
                point.TargetAngle = IsStationPerspective ? -(float)d + degree : -(float)f + degree;

                // Invalidating asks both children to redraw with the values just set.
                point.Invalidate();
                compass.Invalidate();
            }
        }

        public float ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        /// <summary>
        /// Setting any of the points only stores it; SetNavigation must be called to refresh the
        /// display.
        /// </summary>
        public PointPoco TargetPoint
        {
            get { return targetPoint; }
            set { targetPoint = value; }
        }

        public PointPoco CurrentPoint
        {
            get { return currentPoint; }
            set { currentPoint = value; }
        }

        public PointPoco StationPoint
        {
            get { return stationPoint; }
            set { stationPoint = value; }
        }

        public PointPoco StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        public PointPoco EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        /// <summary>
        /// Write-only pass-throughs to the marker, which rely on the marker having been found at
        /// construction.
        /// </summary>
        public double LeftRight
        {
            set { point.LeftRight = value; }
        }

        public double ForwardBackward
        {
            set { point.ForwardBackward = value; }
        }

        public double RotateAngle
        {
            get { return rotateAngle; }
            set { rotateAngle = value; }
        }

        /// <summary>
        /// Also forwarded to the marker. SetNavigation reads this value to pick d or f, so call
        /// SetNavigation again after changing it.
        /// </summary>
        public bool IsStationPerspective
        {
            get { return isStationPerspective; }
            set
            {
                isStationPerspective = value;
                point.IsStationPerspective = isStationPerspective;
            }
        }
    }
}
