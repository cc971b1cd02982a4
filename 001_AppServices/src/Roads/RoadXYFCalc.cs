/*
 * Converts between station/offset and plane coordinates for horizontal elements ordered by
 * station. Forward, the element holding a station is found, Calc_Azimuth gives its tangent
 * bearing, and Calc_NE integrates the heading from the element's start point and then shifts
 * sideways. Calc_Coord samples the whole alignment this way. Backward,
 * Calc_StationAndOffsetByPoint repeats GetNextStation from the alignment start until the estimate
 * settles, then Calc_OffsetDistance gives the signed offset. Bearings are degrees clockwise from
 * north.
 */
using App.Services.Poco;
using System;
using System.Collections.Generic;
using Brimeto.Ems.Definition;
using App.Services.Utils;

namespace App.Services.Roads
{
    /// <summary>
    /// A sampled alignment point: n and e are north and east, and azimuth is the tangent bearing in
    /// degrees.
    /// </summary>
    public class NEPoint
    {
        public double station;
        public double n;
        public double e;
        public double elevation;
        public double azimuth;

    }
    /// <summary>
    /// @brief 根据测站点求出偏距，根据偏距求出点位坐标
    /// </summary>
    public class RoadXYF
    {
        /// <summary>
        /// 根据里程，给当前路设计算中线各点坐标，如果提供偏距，可以直接给出提供偏距的坐标，如果不检查偏距，则可获得绝对中线各点
        /// </summary>
        /// <param name="t"></param>
        /// <param name="element"></param>
        /// <param name="ii">若干偏距</param>
        /// <param name="jj">偏距与路线切线上方向，90度，表示偏离路线上方90度</param>
        /// <returns></returns>
        public static NEPoint Calc_NE(double t, AlignmentHorizontalElement element, double ii = 0, double jj = 90)
        {
            double sectionStation = t - element.startStation;
            double b = Calc_Azimuth(t, element);
            double l = element.endStation - element.startStation;
            double a0 = element.azimuth;
            // These are the weights and nodes of four-point Gauss–Legendre quadrature on [0, 1].
            // Curvature varies linearly from 1/R to 1/R2, so the heading at distance s is a0 +
            // direction × (s / R + s² × cur), with cur = (1/R2 − 1/R) / 2l. For a line the heading
            // is constant, and since the weights sum to 1, N = north + s × cos a0.
            double omega = 0.1739274226;
            double lambda = 0.3260725774;
            double x1 = 0.0694318442;
            double x2 = 0.3300094782;
            double R = element.startRadius;
            double R2 = element.endRadius;
            // A zero or NaN radius becomes Constants.infinity, giving near-zero curvature.
            if (Math.Abs(R) < double.Epsilon || Double.IsNaN(R))
            {
                R = Constants.infinity;
            }
            if (Math.Abs(R2) < double.Epsilon || Double.IsNaN(R2))
            {
                R2 = Constants.infinity;
            }
            double north = element.startPoint.North;
            double east = element.startPoint.East;
            int direction = (int)element.direction;
            double curve0 = 1 / R;
            double sinX = 1;
            double aa = a0 / 57.29577951308232;
            double cur = (R - R2) / (2 * l) / R / R2;
            double x3 = 1 - x2;
            double x4 = 1 - x1;
            double N = north + sectionStation * (omega * Math.Cos(aa + direction * sinX * x1 * sectionStation * (curve0 + x1 * sectionStation * cur)) +
                lambda * Math.Cos(aa + direction * sinX * x2 * sectionStation * (curve0 + x2 * sectionStation * cur)) +
                lambda * Math.Cos(aa + direction * sinX * x3 * sectionStation * (curve0 + x3 * sectionStation * cur)) +
                omega * Math.Cos(aa + direction * sinX * x4 * sectionStation * (curve0 + x4 * sectionStation * cur)));
            double E = east + sectionStation * (omega * Math.Sin(aa + direction * sinX * x1 * sectionStation * (curve0 + x1 * sectionStation * cur)) +
                lambda * Math.Sin(aa + direction * sinX * x2 * sectionStation * (curve0 + x2 * sectionStation * cur)) +
                lambda * Math.Sin(aa + direction * sinX * x3 * sectionStation * (curve0 + x3 * sectionStation * cur)) +
                omega * Math.Sin(aa + direction * sinX * x4 * sectionStation * (curve0 + x4 * sectionStation * cur)));
            // The offset point lies ii along bearing b + jj, so with jj = 90 a positive ii is
            // right of travel. The station and coordinates are rounded to 4 decimals, but the
            // azimuth is not.
            double offsetN = N + ii * RoadUtil.mcos(jj + b);
            double offsetE = E + ii * RoadUtil.msin(jj + b);
            return new NEPoint() { station = Math.Round(t, 4), n = Math.Round(offsetN, 4), e = Math.Round(offsetE, 4), azimuth = b };
        }
        /// <summary>
        /// 计算平面偏距坐标
        /// </summary>
        public static double[] Calc_OffsetNE(double[] nea, double offset = 0, double offsetAngle = 90)
        {
            // nea holds north, east and azimuth.
            return new double[] { nea[0] + offset * RoadUtil.mcos(offsetAngle + nea[2]), nea[1] + offset * RoadUtil.msin(offsetAngle + nea[2]) };
        }

        /// <summary>
        /// 计算平面偏距偏距
        /// </summary>
        /// <param name="dst">目标点</param>
        /// <param name="src">已知测站点</param>
        /// <returns></returns>
        private static double Calc_OffsetDistance(NEPoint dst, NEPoint src)
        {
            // Azimuths are rounded to 4 decimals (360 taken as 0) so near-due-north or south lines
            // use the east difference directly, avoiding division by a cosine near 0.
            if (Math.Abs(Math.Round(src.azimuth, 4) % 360) < double.Epsilon)
            {
                return dst.e - src.e;
            }
            else if (Math.Abs(Math.Round(src.azimuth, 4) - 180) < double.Epsilon)
            {
                return (dst.e - src.e) * -1;
            }
            else
            {
               // The offset is −ΔN / sin(azimuth), positive to the right of travel. Heading east
               // with the target 3 south gives 3. This assumes dst lies on the normal through src,
               // which is where the station search ends.
               return (dst.n - src.n) / RoadUtil.mcos(90 - src.azimuth) * -1;
            }
        }

        /// <summary>
        /// Moves from src.station by dst's displacement along src's tangent. Each branch divides
        /// that component by |cos| or |sin| of the bearing, using the axis nearer the tangent so
        /// the divisor stays at least cos 45°. The estimate equals src.station exactly when dst is
        /// on src's normal. For example, bearing 0, src station 100 and dst 7 north give 107.
        /// </summary>
        private static double GetNextStation(NEPoint dst, NEPoint src)
        {
            double srcAzimuth = Math.Round(src.azimuth, 4) % 360;

            if (Math.Abs(srcAzimuth) < double.Epsilon)
            {
                return src.station + dst.n - src.n;
            }
            else if (srcAzimuth>0 && srcAzimuth < 45)
            {
                return src.station + dst.n - src.n + (dst.e - src.e) * RoadUtil.mtan(src.azimuth);
            }
            else if (srcAzimuth >= 45 && srcAzimuth <= 135)
            {
                return src.station + dst.e - src.e + (dst.n - src.n) * RoadUtil.mtan(90 - src.azimuth);
            }
            else if (Math.Abs(srcAzimuth - 180) < double.Epsilon)
            {
                return src.station - (dst.n - src.n);
            }
            else if (srcAzimuth > 135 && srcAzimuth < 180)
            {
                return src.station - (dst.n - src.n) + (dst.e - src.e) * RoadUtil.mtan(180 - src.azimuth);
            }
            else if (srcAzimuth > 180 && srcAzimuth < 225)
            {
                return src.station - (dst.n - src.n) + (dst.e - src.e) * RoadUtil.mtan( 180 -src.azimuth);
            }
            else if (srcAzimuth >= 225 && srcAzimuth < 270)
            {
                return src.station + src.e - dst.e + (src.n - dst.n) * RoadUtil.mtan(270 - src.azimuth);
            }
            else if (Math.Abs(srcAzimuth - 270) < double.Epsilon)
            {
                return src.station - (dst.e - src.e);
            }
            else if (srcAzimuth > 270 && srcAzimuth <= 315)
            {
                return src.station + src.e - dst.e + (src.n - dst.n) * RoadUtil.mtan(270 - src.azimuth);
            }
            else if (srcAzimuth > 315 && srcAzimuth < 360)
            {
                return src.station + dst.n - src.n + (dst.e - src.e) * RoadUtil.mtan(src.azimuth);
            }
            // A negative azimuth falls through to NaN, which stops the iteration.
            return Double.NaN;
        }

        /// <summary>
        /// 反求测站和偏距
        /// </summary>
        /// <param name="ne">点</param>
        /// <param name="elements">平面设计曲线集</param>
        /// <param name="result">测站和偏距</param>
        /// <returns></returns>
        public static bool Calc_StationAndOffsetByPoint(double[] ne, List<AlignmentHorizontalElement> elements, out double[] result)
        {
            //相差1毫米已足矣
            var baseCom = 0.001;
            result = new double[2];
            // A null or empty list returns false with result left at zeros.
            if (elements == null || elements.Count == 0)
            {
                return false;
            }

            double minStation = elements[0].startStation;
            double maxStation = elements[elements.Count - 1].endStation;

            NEPoint src = new NEPoint();
            src.n = elements[0].startPoint.North; src.e = elements[0].startPoint.East; src.azimuth = elements[0].azimuth;src.station = elements[0].startStation;
            NEPoint dst = new NEPoint();
            dst.n = ne[0]; dst.e = ne[1];
            double srcStation = src.station;
            double nextStation = GetNextStation(dst, src);
            int count = 0;
            // Runs at most 20 iterations, until successive estimates differ by no more than 1 mm.
            // Coordinates are evaluated at the clamped station, but the unclamped estimate is
            // kept.
            while (!Double.IsNaN(nextStation) && count < 20 && Math.Abs(nextStation - srcStation) > baseCom)
            {
                srcStation = nextStation;
                src = Calc_CoordByStation(elements, CorrectionStation(srcStation,minStation,maxStation));
                nextStation = GetNextStation(dst, src);
                count++;
            }

            // NaN, a 20th iteration, or an out-of-range estimate reports failure, with result[0]
            // holding the last estimate. On success, result[1] is measured from the last evaluated
            // point.
            if (Double.IsNaN(nextStation) || count >= 20 || srcStation.IsDistanceLessThan(minStation) || srcStation.IsDistanceLargerThan(maxStation))
            {
                result[0] = srcStation;
                return false;
            }
            result[0] = srcStation;
            result[1] = Calc_OffsetDistance(dst, src);
            return true;
        }

        /// <summary>
        /// Keeps coordinate requests within the elements' station range.
        /// </summary>
        private static double CorrectionStation(double station, double min,double max)
        {
            if (station.IsDistanceLessThan(min))
            {
                return min;
            }
            if (station.IsDistanceLargerThan(max))
            {
                return max;
            }
            return station;
        }

        /// <summary>
        /// 根据里程求出方位，roadItem中包含了一个完整的元素，包括开始里程和终止里程
        /// </summary>
        /// <param name="station"></param>
        /// <param name="roadItem"></param>
        /// <returns></returns>
        public static double Calc_Azimuth(double station, AlignmentHorizontalElement roadItem)
        {
            double begin = roadItem.startStation;//roadItem本身的起始里程
            double end = roadItem.endStation;//roadItem本身的终止里程
            double begin_R = roadItem.startRadius;//roadItem本身的起始半径
            double end_R = roadItem.endRadius;//roadItem本身的终止半径
            double azimuth = roadItem.azimuth;//roadItem本身的起始方位

            int direction = (int)roadItem.direction;
            if (begin_R.IsDistanceEqual(0) || Double.IsNaN(begin_R))
                begin_R = Constants.infinity;
            if (end_R.IsDistanceEqual(0) || Double.IsNaN(end_R))
                end_R = Constants.infinity;
            if (direction != 0)
            {
                begin_R = begin_R * direction;
                end_R = end_R * direction;
            }
            // Radii are signed by direction, and xs is the curvature at station, interpolated
            // linearly from start to end.
            double xs = 1 / begin_R + (1 / end_R - 1 / begin_R) * Math.Abs(station - begin) / Math.Abs(end - begin);
            // The turn is the mean of the start and station curvatures times the distance,
            // converted to degrees, since 1 / 0.0349065850398866 = 90/π. An arc of radius 500 adds
            // 11.46 degrees over 100. The result is wrapped once into [0, 360].
            double b = azimuth + 1 / 0.0349065850398866 * (1 / begin_R * 1 + xs) * Math.Abs(station - begin);
            if (b < 0)
            {
                b += 360;
            }
            else if (b > 360)
            {
                b -= 360;
            }
            return b;
        }

        /// <summary>
        /// 平面里程信息，计算路线各点的坐标
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="interval"></param>
        /// <param name="offset"></param>
        /// <param name="offset_angle"></param>
        /// <returns></returns>
        public static List<NEPoint> Calc_Coord(List<AlignmentHorizontalElement> elements, double interval, double offset = 0.0, double offset_angle = 90.0)
        {
            List<NEPoint> points = new List<NEPoint>();
            // Needs at least one element. The end station is always added last, so begin 0, end 25
            // and interval 10 give 0, 10, 20 and 25. A gap between elements stops the sampling and
            // jumps to the end.
            double beginStation = elements[0].startStation ;//所有roadItem的起点里程
            double finishStation = elements[elements.Count - 1].endStation ;//所有roadItem的终点里程。
            double station = beginStation;
            NEPoint first = new NEPoint();
            first.station = station;
            first.n = elements[0].startPoint.North + offset * RoadUtil.mcos(offset_angle + elements[0].azimuth);
            first.e = elements[0].startPoint.East + offset * RoadUtil.msin(offset_angle + elements[0].azimuth);
            first.azimuth = elements[0].azimuth;
            points.Add(first);
            station += interval;
            while (station.IsDistanceLessThan(finishStation))
            {
                var roadItem = FindRoadItemByStation(elements, station);
                if (roadItem == null)
                    break;
                NEPoint point = Calc_NE(station, roadItem, offset, offset_angle);
                points.Add(point);
                station += interval;
            }
            points.Add(Calc_NE(finishStation, elements[elements.Count - 1], offset, offset_angle));
            return points;
        }
        /// <summary>
        /// 根据里程获取测站的N E坐标
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="station"></param>
        /// <returns></returns>
        public static NEPoint Calc_CoordByStation(
            List<AlignmentHorizontalElement> elements, double station, double offset = 0, double offset_angle = 90)
        {
            NEPoint point = new NEPoint();
            if (elements == null)
            {
                return point;
            }
            // A null list, or a station outside every element, gives an all-zero point. A shared
            // boundary station is taken from the earlier element.
            foreach (AlignmentHorizontalElement t in elements)
            {
                // An exact start-station match returns the element's start point with the offset
                // applied, like the interior branch.
                if (station.IsDistanceEqual(t.startStation))
                {
                    point.station = station;
                    point.n = t.startPoint.North + offset * RoadUtil.mcos(offset_angle + t.azimuth);
                    point.e = t.startPoint.East + offset * RoadUtil.msin(offset_angle + t.azimuth);
                    point.azimuth = t.azimuth;
                    break;
                }
                else if (station.IsDistanceLargerThan(t.startStation) && station.IsDistanceLessThanOrEqual(t.endStation))
                {
                    point = Calc_NE(station, t, offset, offset_angle);
                    break;
                }
            }
            return point;
        }

        /// <summary>
        /// 根据目标里程，找出路线中相应的元素
        /// </summary>
        /// <param name="roadlist"></param>
        /// <param name="targetStation"></param>
        /// <returns></returns>
        public static AlignmentHorizontalElement FindRoadItemByStation(List<AlignmentHorizontalElement> roadlist, double targetStation)
        {
            // Ranges are (start, end], so the first element's start station returns null.
            foreach (AlignmentHorizontalElement item in roadlist)
            {
                if (targetStation.IsDistanceLargerThan(item.startStation) && targetStation.IsDistanceLessThanOrEqual(item.endStation))
                {
                    return item;
                }
            }
            return null;
        }

    }

}
