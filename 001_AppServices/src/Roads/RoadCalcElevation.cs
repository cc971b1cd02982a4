/*
 * Computes road elevations from a vertical profile and from cross-section faces.
 * Calc_RoadVerticalParameter must run first over the profile points, in ascending station order.
 * It stores each point's grades and vertical-curve extents in parameters. Calc_ElevationByStation
 * then uses them to choose a curve, and Calc_Elevation uses them to evaluate the tangent or
 * parabola there. The cross-section helpers add face widths outward from the centerline and write
 * the running distance and end elevation back into each face. Those values are then interpolated,
 * or the outer edge is returned.
 */
using System.Collections.Generic;
using App.Services.Utils;
using System;

namespace App.Services.Roads
{
    /// <summary>
    /// One face of a half cross-section, listed from the centerline outward. slope is multiplied
    /// directly by width, so it is a ratio and not a percent. distanceToCenter and
    /// endSlopeElevation are overwritten by the helpers below.
    /// </summary>
    public class AlignmentCrossSection
    {
        public double slope;//坡度，上坡为正，下坡为负
        public double width;//宽度，起始面至下一面
        public double distanceToCenter;//中心线至此面的距离，注意是至此面。
        public double endSlopeElevation;//断面面终点高程，此处的坡度为负
    }

    public class RoadCalcElevation
    {
        /// <summary>
        /// 计算纵坡相关参数
        /// </summary>
        /// <param name="roadList"></param>
        /// <returns></returns>
        public static List<AlignmentVertical> Calc_RoadVerticalParameter(List<AlignmentVertical> roadList)
        {
            AlignmentVertical item = null;
            AlignmentVertical preItem = null;
            AlignmentVertical nextItem = null;
            // Starts at 1 because each point needs its predecessor, so the first point's
            // parameters stay null. On the last point slopeL2 is never assigned and keeps its
            // default 0.
            for (int j = 1; j < roadList.Count; j++)
            {
                //拿到该节点
                item = roadList[j];
                //拿到前一个节点
                preItem = roadList[j - 1];
                //拿到后一个节点
                if (j != roadList.Count - 1)
                {
                    nextItem = roadList[j + 1];
                }
                //当前竖曲线的半径
                double R = item.curveRadius;

                //为了避免没有竖曲线时，对RoadCalcElevation_SideSlopePoints算法的影响，将R赋一个极小值，非0
                if (Math.Abs(R) < double.Epsilon)
                {
                    // With R at 1e-9 the division by R stays defined. The curve then shrinks onto
                    // the grade-change point and E becomes negligibly small.
                    R = 1e-9;
                }

                // Grades are stored in percent. Example: points (0, 100), (100, 102) and (200,
                // 101) with R = 3000 at the middle give slopeL1 = 2 and slopeL2 = -1. Then L =
                // 3000 × 0.03 = 90, T = 45, E = 45² / 6000 = 0.3375, ZY = 55 and YZ = 145.
                RoadVerticalParameter roadparam = new RoadVerticalParameter();
                //计算竖曲线前坡度
                roadparam.slopeL1 = (item.elevation - preItem.elevation) / (item.station - preItem.station) * 100;

                if (j != roadList.Count - 1)
                {
                    //计算竖曲线后坡度
                    roadparam.slopeL2 = (nextItem.elevation - item.elevation) / (nextItem.station - item.station) * 100;
                }

                //计算竖曲线长 竖曲线长 =R *（i2-i1）
                //      注：i2,在坡度起交点的前方
                //          i1,在坡度起交点的后方
                double L = R * Math.Abs(roadparam.slopeL1 / 100 - roadparam.slopeL2 / 100);

                //计算竖曲线切线长
                double T = L / 2;

                //计算竖曲线外矢距 竖曲线的外矢距 = T^2/（2*R）
                double E = Math.Pow(T, 2) / 2 / R;

                //计算竖曲线起点里程
                double LC_ZY = item.station - T;

                //计算竖曲线终点里程
                double LC_YZ = LC_ZY + L;

                roadparam.curveLength = L;
                roadparam.tangentLength = T;
                roadparam.externalDistance = E;
                roadparam.mileageZY = LC_ZY;
                roadparam.mileageYZ = LC_YZ;

                item.parameters = roadparam;
            }

            return roadList;
        }

        /// <summary>
        /// 二次抛物线计算高程
        /// </summary>
        /// <returns></returns>
        public static double Calc_Elevation(double station, AlignmentVertical item, AlignmentVertical preItem)
        {
            //1代表左转，-1代表右转
            int tag = -1;

            //左转还是右转
            if (item.parameters.slopeL1.IsDistanceLessThan(item.parameters.slopeL2))
            {
                // tag is +1 when IsDistanceLessThan reports slopeL1 below slopeL2, and the
                // parabola offset is then added. Otherwise the offset is subtracted, as in the 2
                // to -1 example.
                tag = 1;

            }

            //当前竖曲线的半径
            double R = item.curveRadius;

            //为了避免没有竖曲线时，对RoadCalcElevation_SideSlopePoints算法的影响，将R赋一个极小值，非0            
            if (Math.Abs(R) < Double.Epsilon)
            {
                R = 1e-9;
            }

            //计算竖曲线长 竖曲线长 =R *（i2-i1）
            //      注：i2,在坡度起交点的前方
            //          i1,在坡度起交点的后方
            double L = R * Math.Abs(item.parameters.slopeL1 / 100 - item.parameters.slopeL2 / 100);

            //计算竖曲线切线长
            double T = L / 2;

            //计算竖曲线外矢距 竖曲线的外矢距 = T^2/（2*R）
            double E = Math.Pow(T, 2) / 2 / R;

            //当前竖曲线的起点里程
            double LC_ZY = item.station - T;

            //当前竖曲线的终点里程
            double LC_YZ = LC_ZY + L;


            // L, T, E and the curve ends are recomputed from item.parameters with the same
            // formulas as Calc_RoadVerticalParameter, so that method must already have run on
            // item.
            double H;

            //判断当前测站所在的区间段
            if (station.IsDistanceLessThanOrEqual(LC_ZY))
            {
                H = item.elevation - (item.station - station) * item.parameters.slopeL1 / 100;
            }
            else if (station.IsDistanceLargerThan(LC_ZY) && station.IsDistanceLessThan(item.station))
            {
                double sectionHZeverage = item.elevation + (station - item.station) * item.parameters.slopeL1 / 100;
                double param = Math.Pow(station - LC_ZY, 2) / 2 / R;

                // In the first half, the incoming-grade elevation is corrected by (station − ZY)²
                // / 2R. In the example, station 80 gives 102 − 0.4 = 101.6, minus 625 / 6000 ≈
                // 0.104, so about 101.496.
                H = sectionHZeverage + param * tag;
            }
            else if (station.IsDistanceEqual(item.station))
            {
                //变坡点处
                H = item.elevation + E * tag;
            }
            else if (station.IsDistanceLargerThan(item.station) && station.IsDistanceLessThan(LC_YZ))
            {
                double sectionH = item.elevation + (station - item.station) * item.parameters.slopeL2 / 100;
                double param = Math.Pow((LC_YZ - station), 2) / 2 / R;
                // The second half uses the outgoing grade and the distance to YZ. Station 120
                // gives 101.8 − 0.104 ≈ 101.696.
                H = sectionH + param * tag;
            }
            else if (station.IsDistanceLargerThanOrEqual(LC_YZ))
            {
                if (preItem.parameters == null)
                {
                    return 0;
                }
                // Past the curve end, the elevation is extended from preItem along preItem's
                // slopeL2. If preItem has no parameters, as the first profile point never does,
                // the result is 0.
                H = preItem.elevation + (station - preItem.station) * preItem.parameters.slopeL2 / 100;
            }
            else
            {
                H = 0;
            }
            return H;
        }

        /// <summary>
        /// 根据里程计算高程
        /// </summary>
        /// <param name="station"></param>
        /// <param name="roadList"></param>
        /// <returns></returns>
        public static double Calc_ElevationByStation(double station, List<AlignmentVertical> roadList)
        {
            double elevation = Double.NaN;
            int i = 0;

            for (i = 1; i < roadList.Count; i++)
            {
                // Picks the first point whose curve end lies beyond the station. A station before
                // the first point, or at or past the last curve end, leaves NaN.
                if (station.IsDistanceLargerThanOrEqual(roadList[0].station) && station.IsDistanceLessThan(roadList[i].parameters.mileageYZ))
                {
                    elevation = Calc_Elevation(station, roadList[i],
                        roadList[i - 1]);
                    break;
                }
            }

            return elevation;
        }

        /// <summary>
        /// 根据横断面获得边桩偏距
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double GetSidePileOffsetByTranverse(List<AlignmentCrossSection> list)
        {
            // Example: widths 3.5 and 1 store distances 3.5 and 4.5 and return 4.5. An empty list
            // returns 0.
            double durD = 0;
            for (int i = 0; i < list.Count; i++)
            {
                durD = durD + list[i].width;
                list[i].distanceToCenter = durD;
            }
            return durD;
        }

        /// <summary>
        /// 计算断面各面终点高程，及边桩偏距
        /// </summary>
        /// <param name="list"></param>
        /// <param name="startElevation"></param>
        /// <returns></returns>
        public static void Calc_TranverseParameters(List<AlignmentCrossSection> list, double startElevation)
        {
            double dist = 0;
            double elev = startElevation;
            for (int i = 0; i < list.Count; i++)
            {
                dist += list[i].width;
                // Example: start 100 with faces (3.5, −0.02) and (1, −0.04) gives end elevations
                // 99.93 and 99.89.
                elev += list[i].slope * list[i].width;
                list[i].distanceToCenter = dist;
                list[i].endSlopeElevation = elev;
            }
        }

        /// <summary>
        /// 由偏距计算高程
        /// </summary>
        /// <param name="elevation"></param>
        /// <param name="list"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static double Calc_ElevationByCenterPile(double elevation , List<AlignmentCrossSection> list, double offset)
        {
            // The sign is dropped, so both sides use the same faces. The call below overwrites the
            // list's distances and end elevations.
            var copyOffset = Math.Abs(offset);

            Calc_TranverseParameters(list, elevation);//得到终坡高程以及中心桩偏距

            for (int j = 0; j < list.Count; j++)
            {
                //选定的一个横断面的偏距小于桩的偏距
                if (copyOffset.IsDistanceLessThan(list[j].distanceToCenter))
                {
                    double beginElevation = elevation;
                    double beginDistance = 0;

                    //判断是否是第一个横断面
                    if (j != 0)
                    {
                        beginElevation = list[j - 1].endSlopeElevation;//此时前一个横断面已计算出高程
                        beginDistance = list[j - 1].distanceToCenter;
                    }
                    // The first face whose outer distance exceeds the offset holds the point, and
                    // the elevation is interpolated from that face's inner edge. With the faces
                    // above, offset 4 gives 99.93 + 0.5 × (−0.04) = 99.91.
                    return beginElevation + (copyOffset - beginDistance) * list[j].slope;
                }
            }
            // An offset that falls in no face, or an empty list, gives NaN.
            return Double.NaN;
        }

        /// <summary>
        /// 由断面信息拿到边坡高程
        /// </summary>
        /// <param name="elevation"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double GetSidePileElevation(double elevation, List<AlignmentCrossSection> list)
        {
            Calc_TranverseParameters(list, elevation);
            // Gives 99.89 for the example faces.
            return list.Count > 0 ? list[list.Count - 1].endSlopeElevation : Double.NaN;
        }
    }
}
