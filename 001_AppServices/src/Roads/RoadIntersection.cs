/*
 * Builds a horizontal alignment from intersection points. CalcIntersectionStation runs
 * InitIntersectionElements, which gives each interior point its turn angle, tangent lengths, curve
 * length and external distance. It then chains stations along the curves and derives each point's
 * ZH, HY, QZ, YH and HZ stations. TransferIntersectionToXYF walks those key stations in order,
 * emitting line, transition and arc elements. Each element's start coordinates come from
 * evaluating the previous element with RoadXYF.Calc_NE. The station pass must therefore precede
 * the transfer.
 */
using System.Collections.Generic;
using Brimeto.Ems.Definition;
using App.Services.Utils;
using System;

namespace App.Services.Roads
{
    public class RoadIntersection
    {
        /// <summary>
        /// 交点（Intersection point）文件转沿路（Along the way）文件
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static List<AlignmentHorizontalElement> TransferIntersectionToXYF( List<AlignmentIntersectionPoint> points)
        {
            // Any exception yields an empty list, as does a list of fewer than two points.
            try
            {
                var RoadList = new List<AlignmentHorizontalElement>();
                double minDis = 0.0005;//最小误差，未作单位限制考虑，所有种类coord都按照m计算
                // para_Station is the end station of the last emitted element. Each new element
                // ends at the next key station lying more than minDis beyond it.
                double para_Station = 0;//由于误差的存在，重新定义起点里程
                int i = 0;

                if (points.Count >= 2)//元素一个以上，才能判断
                {
                    //逐个交点生成路线元素，当前交点的元素全部生成后才进入下一个交点
                    for (; i < points.Count;)
                    {
                        // i advances only when the current point has no key station left ahead of
                        // para_Station. One point can therefore emit up to four elements: tangent
                        // to ZH, spiral ZH–HY (radius 0 to R), arc HY–YH and spiral YH–HZ (R to
                        // 0). Missing pieces, such as a spiral of length 0, fail the minDis test
                        // and are skipped.
                        AlignmentHorizontalElement alignmentMode = new AlignmentHorizontalElement();
                        #region 1-初始化
                        // The first element starts at point 0, with the bearing of the leg to
                        // point 1 stored by InitIntersectionElements. i then moves to 1, so point
                        // 0's own key stations are not used.
                        if (i == 0)//第一个
                        {
                            //根据第一个点和第二点拿到第一个路线元素的内容
                            alignmentMode.startStation = points[0].station;
                            alignmentMode.startPoint.North = points[0].point.North;
                            alignmentMode.startPoint.East = points[0].point.East;
                            alignmentMode.azimuth = points[1].distanceAzimuth;
                            para_Station = points[0].station;
                            i++;
                        }
                        else//后续
                        {
                            //上一个单元
                            AlignmentHorizontalElement priorAlignmentMode = RoadList[RoadList.Count - 1];
                            //以上一个路线单元的终点为例计算一个点NEPoint
                            NEPoint NEPointMode = RoadXYF.Calc_NE(priorAlignmentMode.endStation, priorAlignmentMode, 0f);
                            //赋值起点坐标
                            alignmentMode.startStation = priorAlignmentMode.endStation;
                            // Later elements start where the built geometry ends, not at an
                            // intersection point.
                            alignmentMode.startPoint.North = NEPointMode.n;
                            alignmentMode.startPoint.East = NEPointMode.e;
                            alignmentMode.azimuth = NEPointMode.azimuth;
                        }
                        #endregion

                        #region 2-根据里程差不同做不同的单元
                        if ((points[i].ZH_Station - para_Station).IsDistanceLargerThan(minDis))//如果下一个是ZH，说明是直线
                        {
                            para_Station = points[i].ZH_Station;
                            alignmentMode.startRadius = 0;
                            alignmentMode.endRadius = 0;
                        }
                        else if ((points[i].HY_Station - para_Station).IsDistanceLargerThan(minDis))//如果下一个是HY，说明是缓和曲线
                        {
                            para_Station = points[i].HY_Station;
                            alignmentMode.startRadius = 0;
                            alignmentMode.endRadius = points[i].curveRadius;
                        }
                        else if ((points[i].YH_Station - para_Station).IsDistanceLargerThan(minDis))//如果下一个是YH，说明是圆曲线
                        {
                            para_Station = points[i].YH_Station;
                            alignmentMode.startRadius = points[i].curveRadius;
                            alignmentMode.endRadius = points[i].curveRadius;
                        }
                        else if ((points[i].HZ_Station - para_Station).IsDistanceLargerThan(minDis))//如果下一个是HZ，说明是缓和曲线
                        {
                            para_Station = points[i].HZ_Station;
                            alignmentMode.startRadius = points[i].curveRadius;
                            alignmentMode.endRadius = 0;
                        }
                        else//此处避免死循环
                        {
                            i++;
                            continue;
                        }
                        alignmentMode.endStation = para_Station;
                        alignmentMode.length = alignmentMode.endStation - alignmentMode.startStation;
                        //方向，取“方位角大的偏移方位角小的”为正
                        if (alignmentMode.startRadius.IsDistanceEqual(0) && alignmentMode.endRadius.IsDistanceEqual(0))//直线
                        {
                            alignmentMode.direction = LineDirection.Normal;
                        }
                        else if (points[i].Angle < 0)
                        {
                            // Angle is outgoing minus incoming bearing, so a negative value turns
                            // left.
                            alignmentMode.direction = LineDirection.Left;
                        }
                        else
                        {
                            alignmentMode.direction = LineDirection.Right;
                        }

                        if (alignmentMode.startRadius.IsDistanceEqual(0) && alignmentMode.endRadius.IsDistanceEqual(0))//直线
                        {
                            alignmentMode.type = AlignmentHorizontalElementType.Line;
                        }
                        else if (!alignmentMode.startRadius.IsDistanceEqual(0) && !alignmentMode.endRadius.IsDistanceEqual(0) && alignmentMode.startRadius.IsDistanceEqual(alignmentMode.endRadius))//圆曲线
                        {
                            // Equal nonzero radii form an arc. A zero radius paired with a nonzero
                            // one, or unequal radii, form a transition.
                            alignmentMode.type = AlignmentHorizontalElementType.Arc;
                        }
                        else//缓和曲线
                        {
                            alignmentMode.type = AlignmentHorizontalElementType.Transition;
                        }

                        RoadList.Add(alignmentMode);
                        #endregion
                    }

                    return RoadList;
                }
                else
                {
                    return new List<AlignmentHorizontalElement>();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                return new List<AlignmentHorizontalElement>();
            }
        }
        #region 1.根据交点文件自动计算得到：①每交点处的测站，与交点文件处的测站值一致（两者算法不一样）；②ZH，HY，QZ，YH，HZ点，及它们的测站（交点文件中已包括，在本段代码中也可以知道）
        public static void CalcIntersectionStation(List<AlignmentIntersectionPoint> points)
        {
            // Tangent and curve lengths must exist before stations can be chained.
            InitIntersectionElements(points);

            for (int i = 1; i < points.Count; i++)
            {
                double aN = points[i - 1].point.North;
                double aE = points[i - 1].point.East;
                double bN = points[i].point.North;
                double bE = points[i].point.East;

                if (i == 1)
                {
                    // Point 0 carries no curve, so the first leg adds the straight distance.
                    points[i].station = points[i - 1].station + RoadUtil.CalcDistanceByTwoPoint(aN, aE, bN, bE);
                }
                else
                {
                    // Stations run along the road, not the tangents: from the previous ZH add its
                    // curve length L, then the remaining tangent D − T2. With a previous station
                    // of 500, T1 = T2 = 100, L = 195 and a leg of 400, the result is 895.
                    points[i].station = points[i - 1].station - points[i - 1].T1 + points[i - 1].L + RoadUtil.CalcDistanceByTwoPoint(aN, aE, bN, bE) - points[i - 1].T2;
                }
                // With station 500, T1 = 100, LS1 = LS2 = 40 and L = 195, the stations are ZH 400,
                // HY 440, QZ 497.5 (mid-arc), YH 555 and HZ 595.
                points[i].ZH_Station = points[i].station - points[i].T1;
                points[i].HY_Station = points[i].ZH_Station + points[i].LS1;
                points[i].QZ_Station = points[i].HY_Station + (points[i].L - points[i].LS1 - points[i].LS2) / 2;
                points[i].YH_Station = points[i].ZH_Station + points[i].L - points[i].LS2;
                points[i].HZ_Station = points[i].ZH_Station + points[i].L;
            }
        }

        /// 初始化交点文件关键计算单元（T1，T2，L，E，distanceAzimuthDifference，lengthST，distanceJDJD，distanceAzimuth）
        public static void InitIntersectionElements(List<AlignmentIntersectionPoint> points)
        {
            for (int i = 0; i < points.Count; i++)	//对每一个"转点",求其交点交角Angle,切线长T1、T2
            {
                //首尾两点不做切线段计算
                if (i == 0 || i == points.Count - 1)
                {
                    // Point 0 gets nothing, and the last point only the bearing of its incoming
                    // leg.
                    if (i > 0)
                        points[i].distanceAzimuth = RoadUtil.CalcLineAzimuth(points[i - 1].point.North, points[i - 1].point.East, points[i].point.North, points[i].point.East);
                    continue;
                }

                double LS1 = points[i].LS1;
                double LS2 = points[i].LS2;
                double curveRadius = points[i].curveRadius;
                double preN = points[i - 1].point.North;
                double preE = points[i - 1].point.East;
                double N = points[i].point.North;
                double E = points[i].point.East;
                double nextN = points[i + 1].point.North;
                double nextE = points[i + 1].point.East;

                // m and n are the circular-curve shifts, and m2 and n2 the tangent offsets, of the
                // entry and exit clothoids, taken from series expansions. Without spirals all four
                // are 0.
                double m = Math.Pow(LS1, 2) / 24 / curveRadius - Math.Pow(LS1, 4) / 2688 / Math.Pow(curveRadius, 3) + Math.Pow(LS1, 6) / 506880 / Math.Pow(curveRadius, 5) - Math.Pow(LS1, 8) / 154828800 / Math.Pow(curveRadius, 7);
                double n = Math.Pow(LS2, 2) / 24 / curveRadius - Math.Pow(LS2, 4) / 2688 / Math.Pow(curveRadius, 3) + Math.Pow(LS2, 6) / 506880 / Math.Pow(curveRadius, 5) - Math.Pow(LS2, 8) / 154828800 / Math.Pow(curveRadius, 7);
                double m2 = LS1 / 2 - Math.Pow(LS1, 3) / 240 / Math.Pow(curveRadius, 2) + Math.Pow(LS1, 5) / 34560 / Math.Pow(curveRadius, 4) - Math.Pow(LS1, 7) / 8386560 / Math.Pow(curveRadius, 6) + Math.Pow(LS1, 9) / 3158507520 / Math.Pow(curveRadius, 8);
                double n2 = LS2 / 2 - Math.Pow(LS2, 3) / 240 / Math.Pow(curveRadius, 2) + Math.Pow(LS2, 5) / 34560 / Math.Pow(curveRadius, 4) - Math.Pow(LS2, 7) / 8386560 / Math.Pow(curveRadius, 6) + Math.Pow(LS2, 9) / 3158507520 / Math.Pow(curveRadius, 8);

                // Bearings are degrees clockwise from north, and the difference is brought into
                // [−180, 180]. For example, incoming 350 and outgoing 10 give −340 and then 20, a
                // right turn.
                double Angle = RoadUtil.CalcLineAzimuth(N, E, nextN, nextE) - RoadUtil.CalcLineAzimuth(preN, preE, N, E);
                if (Angle > 180)
                {
                    Angle -= 360;
                }
                else if (Angle < -180)
                {
                    Angle += 360;
                }

                // With R = 500, Angle = 30 and no spirals, T1 = T2 = 500 × tan 15 ≈ 133.97, L ≈
                // 261.80 and E = 500 / cos 15 − 500 ≈ 17.64.
                double T1 = (curveRadius + m) * RoadUtil.mtan(Math.Abs(Angle) / 2) + (n - m) / RoadUtil.msin(Math.Abs(Angle)) + m2;
                double T2 = (curveRadius + n) * RoadUtil.mtan(Math.Abs(Angle) / 2) + (m - n) / RoadUtil.msin(Math.Abs(Angle)) + n2;
                double L = curveRadius * Math.Abs(Angle) * Math.PI / 180 + (LS1 + LS2) / 2;
                double E2 = (curveRadius + (m + n) / 2) / RoadUtil.mcos(Angle / 2) - curveRadius;

                points[i].Angle = Angle;
                points[i].T1 = T1;
                points[i].T2 = T2;
                points[i].L = L;
                points[i].E = E2;
                points[i].distanceOfIntersection = RoadUtil.CalcDistanceByTwoPoint(preN, preE, N, E);
                // LengthOfLine is the straight between the previous curve's exit and this curve's
                // entry.
                points[i].LengthOfLine = points[i].distanceOfIntersection - points[i - 1].T2 - points[i].T1;
                points[i].distanceAzimuth = RoadUtil.CalcLineAzimuth(preN, preE, N, E);
            }
        }
        #endregion
    }
}
