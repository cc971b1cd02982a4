/*
 * Tracks a stakeout toward one target from live GNSS positions, and supplies plane-geometry
 * helpers that turn a position into a station and signed side offset along lines, arcs, clothoid
 * transitions and whole horizontal alignments. The constructor subscribes to the position manager.
 * Each PositionChanged event passes east, north and elevation, under sync_obj, to every registered
 * stakeout entry, and each entry steps its calculator and may report progress. StakeoutAsync
 * registers a single entry, dropping any earlier ones, and its task is completed through Finish
 * when the caller's token fires. GetAlignmentRealtimeStationAndOffset combines the per-element
 * helpers and keeps the element nearest the point, while the stakeout guide type is stored in the
 * configuration manager with ForwardLeftward as its default.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Definition;
using Point = Brimeto.Ems.Calculation.Point2D;

namespace App.Services.Services
{
    /// <summary>
    /// Exported as a shared part, so one instance and one PositionChanged subscription serve all
    /// importers of IStakeoutService.
    /// </summary>
    [Shared, Export(typeof(IStakeoutService))]
    public class StakeoutService : Brimeto.Ems.Lsi.ServiceBase, IStakeoutService
    {
        /// <summary>
        /// Kept so ReleaseManagedResources can detach the same handler that the constructor
        /// attached.
        /// </summary>
        readonly Brimeto.Ems.Lsi.IPositionManager positionManager;
        Brimeto.Ems.Lsi.IConfigureManager configManager;
        /// <summary>
        /// Only read or changed while sync_obj is held; after each AddNewStakeout it holds just the
        /// newest entry.
        /// </summary>
        List<StakeouterEx> stakeouters;//放样对象管理，以便放样对象被提前取消后进行释放，不必等到收到一次GnssPosition后才释放
        /// <summary>
        /// Guards stakeouters between the position event thread and callers of StakeoutAsync or
        /// cancellation callbacks; Monitor locks are reentrant, so AddNewStakeout can call
        /// RemoveStakeout while holding it.
        /// </summary>
        private object sync_obj = new object();

        //构造函数内部会执行实例的登记开始
        [ImportingConstructor]
        public StakeoutService(Brimeto.Ems.Lsi.IPositionManager positionManager, Brimeto.Ems.Lsi.IConfigureManager configManager)
        {
            this.positionManager = positionManager;
            this.configManager = configManager;
            // The list is created before the handler is attached, so an event raised right after
            // subscription never finds it null.
            stakeouters = new List<StakeouterEx>();

            // From here on the manager holds a reference to this instance until
            // ReleaseManagedResources detaches the handler.
            positionManager.PositionChanged += positionManager_PositionChanged;
        }
        //构造函数内部会执行实例的登记结束

        protected override void ReleaseManagedResources()
        {
            //析构反登记
            try
            {
                // Without this detach the manager would keep calling the handler and keep the
                // service alive after release.
                if (positionManager != null)
                {
                    positionManager.PositionChanged -= positionManager_PositionChanged;
                }
            }
            catch (Exception ex)
            {
                // A failure while detaching is logged and swallowed, so the release path itself
                // does not throw.
                Brimeto.Ems.Cross.Log.Logger<StakeoutService>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on whatever thread raises PositionChanged; every active entry receives the same
        /// reading, in east, north, elevation order, matching the order StakeoutAsync used for the
        /// target.
        /// </summary>
        private void positionManager_PositionChanged(object sender, Brimeto.Ems.Cross.Types.EventArgs<Brimeto.Ems.Definition.IGnssPositionReading> e)
        {
            // The lock covers the whole loop, so entries cannot be added or removed while they are
            // being stepped, and progress reports are issued while it is held.
            lock (sync_obj)
            for (int i = stakeouters.Count - 1; i > -1; i--)
            {
                // Steps from the last entry to the first, so the entry added most recently is
                // stepped first.
                stakeouters[i].Step(e.Value.East, e.Value.North, e.Value.Elevation);
            }
        }

        /// <summary>
        /// 执行放样
        /// </summary>
        /// <param name="destination">目的地坐标 x,y,z按顺序排</param>
        /// <param name="hTolerance">水平容差</param>
        /// <param name="ct">取消标志</param>
        /// <param name="progress">进度报告对象</param>
        /// <returns>最后放样位置的数组 x,y,z按顺序排,若取消则直接返回null</returns>
        public Task<double[]> StakeoutAsync(double[] destination, SinglePointOffset singlePointOffset, double hTolerance, CancellationToken ct, IProgress<IStakeoutProgressInfo> progress)
        {
            // destination is read as east, north, elevation at indexes 0, 1 and 2; the
            // single-point offsets are added per axis, so a target of (500, 800, 20) with offsets
            // (1, -2, 0) is staked at (501, 798, 20).
            double[] s = destination;
            var tcs = new TaskCompletionSource<double[]>();

            // Bundles the calculator, the caller's progress sink and the completion source so
            // position events and cancellation can reach all three through one object.
            StakeouterEx stakeouter = new StakeouterEx()
            {
                Outer = new StakeoutCalculator(s[0] + singlePointOffset.eastOffset, s[1] + singlePointOffset.northOffset, s[2] + singlePointOffset.elevationOffset, hTolerance),
                Progresser = progress,
                Tcs = tcs
            };

            // Registering replaces every earlier entry; a dropped entry stops receiving positions,
            // and its task completes only if its own token later fires Finish.
            AddNewStakeout(stakeouter);

            //基于结果任务及结果状态进行登记
            ct.Register(x => Finish((StakeouterEx)x), stakeouter);

            // The task completes only through Finish, triggered by ct; if ct is already cancelled,
            // Register runs Finish at once and the task is complete before it is returned.
            var result = tcs.Task;

            return result;
        }

        /// <summary>
        /// Keeps the invariant of at most one active stakeout: the list is emptied before the new
        /// entry is appended.
        /// </summary>
        private void AddNewStakeout(StakeouterEx stakeout)
        {
            lock (sync_obj)
            {
                // Walking backwards means removing index i never shifts the indexes still to be
                // visited.
                for (int i = stakeouters.Count - 1; i > -1; i--)
                {
                    RemoveStakeout(stakeouters[i]);
                }
                stakeouters.Add(stakeout);
            }
        }

        /// <summary>
        /// Removing an entry that is already gone is a no-op, so Finish can run after
        /// AddNewStakeout has dropped the entry.
        /// </summary>
        private void RemoveStakeout(StakeouterEx stakeout)
        {
            lock (sync_obj)
            {
                stakeouters.Remove(stakeout);
            }
        }

        /// <summary>
        /// Called from the cancellation registration, on the thread that cancels the token.
        /// </summary>
        private void Finish(StakeouterEx stakeout)
        {
            RemoveStakeout(stakeout);
            // The result is the calculator's last position, not null; TrySetResult leaves an
            // already completed task untouched.
            stakeout.Tcs.TrySetResult(stakeout.Outer.CurrPosition);
        }

        /// <summary>
        /// Picks the vertex of line.Points nearest to the point in the plane and converts its index
        /// to a station, which assumes the vertices are spaced line.Interval apart starting at
        /// StartStation.
        /// </summary>
        public double CalcNearestStation(LinePoco line, PointPoco point)
        {
            double pointTemp = double.MaxValue;
            int pointIndex = 0;
            // Strict less-than keeps the first vertex on ties; with no points the index stays 0
            // and StartStation is returned.
            for (int i = 0; i < line.Points.Count; ++i)
            {
                double temp = Math.Sqrt(Math.Pow((line.Points[i].East - point.East), 2) + Math.Pow((line.Points[i].North - point.North), 2));
                if (temp < pointTemp)
                {
                    pointTemp = temp;
                    pointIndex = i;
                }
            }
            // For example StartStation 100, Interval 20 and nearest vertex index 3 give station
            // 160.
            return line.StartStation + pointIndex * line.Interval;
        }

        /// <summary>
        /// 计算平面中已知的坐标点到某线的最近距离（区分左右偏移）
        /// 注：
        /// 准确来讲，直线有无穷远，但在此，该点到直线的最近距离名为到线段的最近距离。当然道路放样应用的具体业务逻辑是：点在线的方位角夹角值为90度，不存在该间隙情况
        /// </summary>
        /// <param name="line">已知线</param>
        /// <param name="point">已知点</param>
        /// <returns>该点到线段的最近距离</returns>
        public double GetShortestDistanceToLine(LinePoco line, PointPoco point)
        {
            // A null line or point yields NaN rather than an exception, so callers can test the
            // result.
            if (line == null || point == null)
            {
                return double.NaN;
            }
            PointPoco p1 = line.StartPosition;
            PointPoco p2 = line.EndPosition;
            // Cross product of (end minus point) and (start minus end), divided by the segment
            // length, gives the signed perpendicular distance to the infinite line through both
            // ends. For a line from (E0,N0) to (E0,N10) and a point at (E1,N5) this is 10 / 10 =
            // 1, so positive means right of the start-to-end direction. If the ends coincide it is
            // 0 / 0 and the result is NaN.
            double k = ((p2.East - point.East) * (p1.North - p2.North) - (p1.East - p2.East) * (p2.North - point.North)) / Math.Sqrt(Math.Pow((p1.East - p2.East), 2) + Math.Pow((p1.North - p2.North), 2));

            return k;
        }
        /// <summary>
        /// 求得平面已知点到线段的最近距离，同时求得线段上最近的点
        /// </summary>
        /// <param name="line">已知线（注：线可以为直线段线构件，也可以为用线段模拟的比较复杂的线构件）</param>
        /// <param name="point">已知点</param>
        /// <param name="closestPoint">线上的最近点，该点在线上，与已知点可以连成垂线</param>
        /// <returns>平面已知点到线段的最近距离</returns>
        public double GetShortestDistanceToLineSegment(LinePoco line, PointPoco point, out PointPoco closestPoint)
        {
            // Only North and East of closestPoint are filled; Elevation keeps its default.
            closestPoint = new PointPoco();
            // 1. Get points and get offset vector to line start.
            Point p = new Point(point.North, point.East);
            // The points are built as (North, East), and the code treats X as North and Y as East
            // throughout.
            Point p1 = new Point(line.StartPosition.North, line.StartPosition.East);
            Point p2 = new Point(line.EndPosition.North, line.EndPosition.East);
            double lineVecX = p2.X - p1.X;
            double lineVecY = p2.Y - p1.Y;

            // 2. Normalize line vector.
            if (Math.Abs(lineVecX) < double.Epsilon && Math.Abs(lineVecY) < double.Epsilon)
            {
                // The line start and end are the same point: the closest point on
                // this segment to the other point is this point.
                closestPoint.North = p1.X;
                closestPoint.East = p1.Y;
                lineVecX = p.X - p1.X;
                lineVecY = p.Y - p1.Y;
                // The double.Epsilon test passes only when both components are exactly zero, so
                // any nonzero segment, however short, uses the projection below.
                return Math.Sqrt(lineVecX * lineVecX + lineVecY * lineVecY);
            }

            // Find the point on the line closest to the given point.

            double t = ((p.X - p1.X) * lineVecX + (p.Y - p1.Y) * lineVecY) / (lineVecX * lineVecX + lineVecY * lineVecY);

            // 3. Get the point on the line closest to the given point.
            if (t < 0)
            {
                // Closest point is off the start of the line - return start point of line:
                closestPoint.North = p1.X;
                closestPoint.East = p1.Y;
                lineVecX = p.X - p1.X;
                lineVecY = p.Y - p1.Y;
            }
            else if (t > 1)
            {
                // Closest point is off the end of the line, return end point of line:
                closestPoint.North = p2.X;
                closestPoint.East = p2.Y;
                lineVecX = p.X - p2.X;
                lineVecY = p.Y - p2.Y;
            }
            else
            {
                // Convert the find factor to a point:
                closestPoint.North = p1.X + t * lineVecX;
                closestPoint.East = p1.Y + t * lineVecY;
                lineVecX = p.X - closestPoint.North;
                lineVecY = p.Y - closestPoint.East;
            }

            // t is the projection of the point onto the segment as a fraction of its length,
            // clamped to the ends. For a segment from (N0,E0) to (N10,E0) and a point at (N15,E3),
            // t = 15 * 10 / 100 = 1.5, so the end point is used and the distance is sqrt(25 + 9),
            // about 5.83. The result is always unsigned.
            return Math.Sqrt(lineVecX * lineVecX + lineVecY * lineVecY);
        }
        /// <summary>
        /// 求得平面已知点到线段的最近距离，同时求得与掘进机当前位置最接近的线上点（该最近点与掘进机位置的直线与已知线垂直）
        /// 注：已知线可以为线构件，也可以由线构件分解的线段。最近距离法参考于：GetShortestDistanceToLine
        /// </summary>
        /// <param name="line">已知线</param>
        /// <param name="point">已知点</param>
        /// <returns>已知线上距已知点最近点的桩号</returns>
        public double GetLineRealtimeStation(LinePoco line, PointPoco point)
        {
            // Null input returns NaN, as in the other geometry helpers.
            if (line == null || point == null)
            {
                return double.NaN;
            }
            //实际行走桩号，方位角与实际走的线方向允许偏差±10°
            Brimeto.Ems.Units.Meter distance, azimuth;
            Brimeto.Ems.Units.Degree correctedAzi;
            Brimeto.Ems.Units.Meter elevationDiff;
            double angleToTarget;
            // The foot lies on the infinite line, so it can fall before the start or past the end;
            // the station is not clamped here.
            PointPoco minPoint = CalculatePointOnLineByPerpendicularFromPoint(line, point);
            // Only the distance and corrected azimuth from the line start to the foot are used;
            // the other outputs are discarded.
            Brimeto.Ems.Cogo.CogoManager.CalcDistanceAndAzimuth(Brimeto.Ems.Cogo.CogoManager.CreateXYZ(line.StartPosition.East, line.StartPosition.North, line.StartPosition.Elevation), Brimeto.Ems.Cogo.CogoManager.CreateXYZ(minPoint.East, minPoint.North, minPoint.Elevation), out distance, out azimuth, out correctedAzi, out elevationDiff, out angleToTarget);
            // If the foot lies along the line's own direction, the azimuths agree, within 10
            // degrees, and the station grows. If they differ (roughly 180 degrees apart), the foot
            // lies behind the start and the distance is subtracted. The comparison wraps
            // around 0 and 360.
            double aziDiff = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(line.Azimuth.Value - correctedAzi.Value, 360);
            // This depends on line.Azimuth pointing from StartPosition toward EndPosition, which
            // the method does not check.
            if (aziDiff < 10 || aziDiff > 350)
            {
                // For example StartStation 1000, Azimuth 45 and a foot 12 m away at azimuth 45
                // give 1012.
                return line.StartStation + distance.Value;
            }
            // The same foot at azimuth 225 gives aziDiff 180 and station 988; any other difference
            // outside the ±10° window also lands here.
            return line.StartStation - distance.Value;
        }
        /// <summary>
        /// 以垂直于已知线，且过已知点的直线求其与已知线的交点
        /// 注：交点对过已知点的线是垂直关系，该交点点、过已知点的线两者的方位角夹角为90
        /// </summary>
        /// <param name="line">已知直线</param>
        /// <param name="point">已知点</param>
        /// <returns></returns>
        public PointPoco CalculatePointOnLineByPerpendicularFromPoint(LinePoco line, PointPoco point)
        {
            // Projects the point onto the infinite line through start and end; the result can lie
            // outside the segment.
            PointPoco start = line.StartPosition;
            PointPoco end = line.EndPosition;
            // lamda is the signed cross product divided by the squared length. For start (E0,N0),
            // end (E0,N10) and point (E3,N4) it is 10 * 3 / 100 = 0.3. If start and end coincide,
            // it is 0 / 0 and both coordinates come out NaN.
            double lamda = ((end.North - start.North) * (point.East - start.East) - (end.East - start.East) * (point.North - start.North)) /
            (Math.Pow((end.North - start.North), 2) + Math.Pow((end.East - start.East), 2));
            // The point is moved by lamda times the normal (dN, -dE), giving E = 3 - 0.3 * 10 = 0
            // and N = 4 in the example; Elevation is not set.
            return new PointPoco() { North = point.North + lamda * (end.East - start.East), East = point.East - lamda * (end.North - start.North) };
        }
        /// <summary>
        /// 已知弧曲线到某点的最近距离
        /// 注：此处计算弧到点的最近距离实际上参考的是圆，如果点处于弧所在的夹角区间内准确，否则差之甚远。所以此处用途受限，不建议使用
        /// </summary>
        /// <param name="arc">已知弧</param>
        /// <param name="point">已知点</param>
        /// <returns>已知点到已知弧的最近距离，负值左偏，正值右偏</returns>
        public double GetShortestDistanceToArc(ArcPoco arc, PointPoco point)
        {
            // Null input returns NaN.
            if (arc == null || point == null)
            {
                return double.NaN;
            }
            // The distance is measured to the full circle, so it is only meaningful when the point
            // lies within the arc's angular span. A positive result means the point is right of the
            // arc: outside the radius of an anticlockwise arc, inside that of a clockwise one.
            double distanceToCenter = Math.Sqrt(Math.Pow((point.North - arc.Center.North), 2) + Math.Pow((point.East - arc.Center.East), 2));
            // For example, with radius 50 and the point 53 m from the centre, an anticlockwise arc
            // gives +3 and a clockwise arc gives -3.
            return arc.Direction == LineDirection.Clockwise ? arc.Radius - distanceToCenter : distanceToCenter - arc.Radius;
        }
        /// <summary>
        /// 求得平面已知点与掘进机当前位置最接近的弧曲线上点的桩号
        /// 注：此方法参考于：GetShortestDistanceToArc
        /// </summary>
        /// <param name="arc">已知弧</param>
        /// <param name="point">已知点</param>
        /// <returns>弧曲线上距已知点的最近点桩号</returns>
        public double GetArcRealtimeStation(ArcPoco arc, PointPoco point)
        {
            // Null input returns NaN.
            if (arc == null || point == null)
            {
                return double.NaN;
            }
            Brimeto.Ems.Units.Meter distance, azimuth;
            Brimeto.Ems.Units.Degree correctedAzi;
            Brimeto.Ems.Units.Meter elevationDiff;
            double angleToTarget;
            // Only the corrected azimuth from the arc centre to the point is used to place the
            // point around the arc.
            Brimeto.Ems.Cogo.CogoManager.CalcDistanceAndAzimuth(Brimeto.Ems.Cogo.CogoManager.CreateXYZ(arc.Center.East, arc.Center.North, arc.Center.Elevation), Brimeto.Ems.Cogo.CogoManager.CreateXYZ(point.East, point.North, point.Elevation), out distance, out azimuth, out correctedAzi, out elevationDiff, out angleToTarget);
            // StartAngle and EndAngle are converted before being compared with the geographic
            // azimuth from the centre.
            double startAngle = Brimeto.Ems.Cogo.CogoManager.TransformCartesianAngleAndGeographicAngle(arc.StartAngle);
            double endAngle = Brimeto.Ems.Cogo.CogoManager.TransformCartesianAngleAndGeographicAngle(arc.EndAngle);
            double betaAngle = double.NaN;
            // A clockwise arc measures its swept angle from the converted end angle, and an
            // anticlockwise arc from the converted start angle, each in the direction that yields
            // a positive angle.
            if (arc.Direction == Brimeto.Ems.Definition.LineDirection.Clockwise)
            {
                // The angle is wrapped into the range ModPositive returns, so a point just short
                // of the reference angle gives nearly 360° and a station almost one full
                // circumference past StartStation.
                betaAngle = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(correctedAzi.Value - endAngle, 360);
            }
            else
            {
                betaAngle = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(startAngle - correctedAzi.Value, 360);
            }
            // Arc length is radius times the angle in radians: for radius 100 and a beta of 30°,
            // StartStation plus 0.5236 * 100, that is 52.36 m.
            return arc.StartStation + Brimeto.Ems.Units.Degree.ToRadian(betaAngle) * arc.Radius;
        }
        /// <summary>
        /// 已知缓和曲线，求已知点与该曲线最近的点桩号值及横向偏移量
        /// 注：该方法借用逼近法的逻辑思路实现，即以已知桩号开始，不断的改变桩号，取得逼近点，直到逼近的距离小于某阀值
        /// </summary>
        /// <param name="transitionPoco">已知缓和曲线</param>
        /// <param name="point">已知点</param>
        /// <param name="station">求得的缓和曲线上最近的点桩号</param>
        /// <param name="offset">已知点到已知曲线上最近点的横向偏移量，左偏量为负值，右偏量为正值</param>
        public void GetTransitionRealtimeStationAndOffset(TransitionPoco transitionPoco, PointPoco point, out double station, out double offset, out Brimeto.Ems.Base.Coordinate crossPoint, out double distance)
        {
            // Every early exit sets all four outputs, as C# requires for out parameters.
            if (transitionPoco == null || point == null)
            {
                station = double.NaN;
                offset = double.NaN;
                crossPoint = null;
                distance = double.NaN;
                return;
            }
            // A poco that cannot be converted to a transition geometry gives the same NaN result
            // as null input.
            Brimeto.Ems.Geometries.Transition trans = ServiceMethod.TransitionPocoToTransition(transitionPoco, true, null);
            if (trans == null)
            {
                station = double.NaN;
                offset = double.NaN;
                crossPoint = null;
                distance = double.NaN;
                return;
            }
            Brimeto.Ems.Base.Interfaces.IHasXYZ pointXYZ = Brimeto.Ems.Cogo.CogoManager.CreateXYZ(point.East, point.North, point.Elevation);
            // The search interval starts as the whole element, from StartStation to StartStation +
            // Length, with the horizontal distance from the point to each end cached.
            double startStation = transitionPoco.StartStation;
            Brimeto.Ems.Base.Coordinate startPoint = new Brimeto.Ems.Base.Coordinate(transitionPoco.StartPoint.North, transitionPoco.StartPoint.East, Brimeto.Ems.Definition.CoordinateType.NEE);
            double startPointDistance = Brimeto.Ems.Cogo.CogoManager.CalcHorizontalDistanceByTwoPoints(pointXYZ, Brimeto.Ems.Cogo.CogoManager.CreateXYZ(startPoint.Y, startPoint.X, 0));
            double endStation = transitionPoco.StartStation + transitionPoco.Length;
            // Positions along the curve are asked for by length from the element start, so
            // stations are shifted by transitionPoco.StartStation before each call.
            Brimeto.Ems.Base.Coordinate endPoint = Brimeto.Ems.Cogo.CogoManager.CalcTransitionCoordinateByLength(trans, endStation - transitionPoco.StartStation);
            double endPointDistance = Brimeto.Ems.Cogo.CogoManager.CalcHorizontalDistanceByTwoPoints(pointXYZ, Brimeto.Ems.Cogo.CogoManager.CreateXYZ(endPoint.Y, endPoint.X, 0));
            // Each pass halves the interval, so after i passes it is Length / 2^i. The last test
            // at i = 29 succeeds only if Length is under about 536,871 m; a 1000 m element
            // converges at i = 20.
            for (int i = 0; i < 30; i++)//逼近30次
            {
                // A zero-length element stops here at once with the start station.
                if (Math.Abs(endStation - startStation) < 0.001)//判断区间偏差,若小于0.001则为准确值
                {
                    station = startStation;
                    offset = startPointDistance;
                    // The sign comes from the chord between the current interval ends:
                    // GetShortestDistanceToLine is negative when the point lies left of that
                    // start-to-end direction, so the offset becomes negative.
                    if (GetShortestDistanceToLine(new LinePoco() { StartPosition = new PointPoco() { North = startPoint.X, East = startPoint.Y }, EndPosition = new PointPoco() { North = endPoint.X, East = endPoint.Y } }, point) < 0)
                    {
                        offset = -offset;
                    }
                    // crossPoint and distance hold the curve point found and its unsigned
                    // distance, the same magnitude as offset.
                    crossPoint = startPoint;
                    distance = startPointDistance;
                    return;
                }
                // The half next to the nearer end is kept. This finds the true nearest point only
                // when the distance along the element falls and then rises once.
                if (ServiceMethod.IsDistanceLargerThan(startPointDistance, endPointDistance))
                {
                    // The start moves to the midpoint, and its curve point and distance are
                    // recomputed, so the cached values always match the current interval ends.
                    startStation = startStation + (endStation - startStation) / 2;
                    startPoint = Brimeto.Ems.Cogo.CogoManager.CalcTransitionCoordinateByLength(trans, startStation - transitionPoco.StartStation);
                    startPointDistance = Brimeto.Ems.Cogo.CogoManager.CalcHorizontalDistanceByTwoPoints(pointXYZ, Brimeto.Ems.Cogo.CogoManager.CreateXYZ(startPoint.Y, startPoint.X, 0));
                }
                else
                {
                    // The end moves to the midpoint instead, with its point and distance
                    // refreshed.
                    endStation = startStation + (endStation - startStation) / 2;
                    endPoint = Brimeto.Ems.Cogo.CogoManager.CalcTransitionCoordinateByLength(trans, endStation - transitionPoco.StartStation);
                    endPointDistance = Brimeto.Ems.Cogo.CogoManager.CalcHorizontalDistanceByTwoPoints(pointXYZ, Brimeto.Ems.Cogo.CogoManager.CreateXYZ(endPoint.Y, endPoint.X, 0));
                }
            }
            //逼近30次未能得到准确值则按无效值处理
            station = double.NaN;
            offset = double.NaN;
            crossPoint = null;
            distance = double.NaN;
        }
        /// <summary>
        /// 已知曲线，求该已知曲线上跟已知点最接近的点
        /// 注：为解决具体问题，按以下流程处理：如果已知点处于已知线的起点和终点范围，则返回垂足；如果不处于起终点范围，则返回起点或终点
        /// </summary>
        /// <param name="alignmentPoco">已知曲线</param>
        /// <param name="point">已知点</param>
        /// <param name="station">与已知点最近的已知未点处于已知曲线上的点的桩号</param>
        /// <param name="offset">已知点到已知线的最近距离</param>
        public void GetAlignmentRealtimeStationAndOffset(AlignmentHorizontal alignmentPoco, PointPoco point, Func<AlignmentHorizontal, double, double[]> calcAlignmentStationCentralPillar, out double station, out double offset)
        {
            // Any exception while evaluating elements is caught below and yields NaN for both
            // outputs.
            try
            {
                // A null alignment or point returns NaN before any element is evaluated.
                if (alignmentPoco == null || point == null)
                {
                    station = double.NaN;
                    offset = double.NaN;
                    return;
                }
                Brimeto.Ems.Base.Interfaces.IHasXYZ pointXYZ = Brimeto.Ems.Cogo.CogoManager.CreateXYZ(point.East, point.North, point.Elevation);
                double resultStation = double.NaN;
                double resultOffset = double.NaN;
                // It holds the smallest distance found so far, even though it is named
                // maxDistance; double.MaxValue lets the first evaluated element always win.
                double maxDistance = double.MaxValue;//缓存最小距离
                // A null element list makes this loop throw, which the catch turns into NaN; an
                // empty list skips the loop and is caught by the check after it.
                foreach (var ele in alignmentPoco.alignmentHorizontalElements)
                {
                    // Only Line, Arc and Transition elements are evaluated; elements of any other
                    // type are skipped.
                    if (ele.type == AlignmentHorizontalElementType.Line)
                    {
                        LinePoco linePoco = new LinePoco();
                        linePoco.StartPosition = ele.startPoint;
                        // The end point is taken from RoadXYF at the element's end station rather
                        // than stored on the element, and it is used both as the line end and for
                        // the clamping distance.
                        NEPoint realendPoint = RoadXYF.Calc_NE(ele.endStation, ele, 0, 90);
                        linePoco.EndPosition = new PointPoco { North = realendPoint.n, East = realendPoint.e };
                        linePoco.Length = ele.length;
                        linePoco.Azimuth = new Brimeto.Ems.Units.Degree(ele.azimuth);
                        linePoco.StartStation = ele.startStation;
                        double tempDistance = double.MaxValue;
                        // Signed perpendicular offset to the infinite line: positive right,
                        // negative left of the element direction.
                        double tempOffset = GetShortestDistanceToLine(linePoco, point);
                        // This needs the Azimuth set just above; the station may fall outside the
                        // element and is clamped next.
                        double tempStation = GetLineRealtimeStation(linePoco, point);
                        // When the perpendicular foot is outside the element, the station is
                        // clamped to the nearer end and the point-to-end distance is used for
                        // ranking. The reported offset stays the perpendicular one.
                        if (ServiceMethod.IsDistanceLessThan(tempStation, ele.startStation))//桩号小于某元素起始桩号
                        {
                            tempStation = ele.startStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, linePoco.StartPosition);
                        }
                        else if (ServiceMethod.IsDistanceLargerThan(tempStation, ele.endStation))//桩号大于某元素结束桩号
                        {
                            tempStation = ele.endStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, linePoco.EndPosition);
                        }
                        else
                        {
                            // Inside the element, the ranking distance is the size of the
                            // perpendicular offset.
                            tempDistance = Math.Abs(tempOffset);
                        }
                        // An element replaces the current best only when IsDistanceLessThan
                        // reports its distance smaller, so all three element types compete on one
                        // scale.
                        if (ServiceMethod.IsDistanceLessThan(tempDistance, maxDistance))
                        {
                            maxDistance = tempDistance;
                            resultStation = tempStation;
                            resultOffset = tempOffset;
                        }
                    }
                    else if (ele.type == AlignmentHorizontalElementType.Arc)
                    {
                        // Arc elements follow the same clamp-and-rank pattern as lines, using the
                        // radial offset.
                        double tempDistance = double.MaxValue;
                        NEPoint realendPoint = RoadXYF.Calc_NE(ele.endStation, ele, 0, 90);
                        PointPoco endPoint = new PointPoco { North = realendPoint.n, East = realendPoint.e };

                        // Item1 is the station on the arc and Item2 is the distance to the centre
                        // minus the radius, so positive means outside the arc.
                        var stationAndOffset = GetRoadArcRealtimeStationAndOffset(ele, pointXYZ);
                        double tempStation = stationAndOffset.Item1;
                        // For an anticlockwise arc the outside is on the right, so the radial
                        // offset keeps its sign; for a clockwise arc the outside is on the left
                        // and the sign is flipped, giving the same left-negative, right-positive
                        // rule used for lines.
                        double tempOffset = ele.direction == Brimeto.Ems.Definition.LineDirection.Anticlockwise ? stationAndOffset.Item2 : -stationAndOffset.Item2;//顺时针时，弧外偏向为Left，值设定为负值
                        // As for lines, a station off the arc is clamped to the nearer end and
                        // ranked by the distance to that end point.
                        if (ServiceMethod.IsDistanceLessThan(tempStation, ele.startStation))
                        {
                            tempStation = ele.startStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, ele.startPoint);
                        }
                        else if (ServiceMethod.IsDistanceLargerThan(tempStation, ele.endStation))
                        {
                            tempStation = ele.endStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, endPoint);
                        }
                        else
                        {
                            tempDistance = Math.Abs(tempOffset);
                        }
                        if (ServiceMethod.IsDistanceLessThan(tempDistance, maxDistance))
                        {
                            maxDistance = tempDistance;
                            resultStation = tempStation;
                            resultOffset = tempOffset;
                        }
                    }
                    else if (ele.type == AlignmentHorizontalElementType.Transition)
                    {
                        // Transition elements are rebuilt as a clothoid TransitionPoco and solved
                        // by the bisection search.
                        double tempDistance = double.MaxValue;
                        Brimeto.Ems.Base.Coordinate crossPoint;
                        double distance;
                        TransitionPoco transitionPoco = new TransitionPoco();
                        // Every transition is treated as a clothoid regardless of any other
                        // setting on the element.
                        transitionPoco.TransitionType = Brimeto.Ems.Definition.TransitionType.Clothoid;
                        transitionPoco.Direction = ele.direction;
                        transitionPoco.StartPointGeometry = ele.startPoint;
                        transitionPoco.StartPoint = ele.startPoint;
                        transitionPoco.Azimuth = ele.azimuth;
                        transitionPoco.Length = ele.length;
                        transitionPoco.StartRadius = ele.startRadius;
                        transitionPoco.EndRadius = ele.endRadius;
                        transitionPoco.StartStation = ele.startStation;
                        NEPoint realendPoint = RoadXYF.Calc_NE(ele.endStation, ele, 0, 90);
                        PointPoco endPoint = new PointPoco { North = realendPoint.n, East = realendPoint.e };
                        transitionPoco.EndPointGeometry = endPoint;
                        double tempStation;
                        double tempOffset;
                        // A search that fails returns NaN station and offset.
                        GetTransitionRealtimeStationAndOffset(transitionPoco, point, out tempStation, out tempOffset, out crossPoint, out distance);
                        // Clamping and ranking match the line and arc branches.
                        if (ServiceMethod.IsDistanceLessThan(tempStation, ele.startStation))
                        {
                            tempStation = ele.startStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, ele.startPoint);
                        }
                        else if (ServiceMethod.IsDistanceLargerThan(tempStation, ele.endStation))
                        {
                            tempStation = ele.endStation;
                            tempDistance = CalculateHorizontalDistance(pointXYZ, endPoint);
                        }
                        else
                        {
                            tempDistance = Math.Abs(tempOffset);
                        }
                        if (ServiceMethod.IsDistanceLessThan(tempDistance, maxDistance))
                        {
                            maxDistance = tempDistance;
                            resultStation = tempStation;
                            resultOffset = tempOffset;
                        }
                    }
                }
                // Reached after the loop, so it only has an effect for an empty element list.
                if (alignmentPoco.alignmentHorizontalElements == null || alignmentPoco.alignmentHorizontalElements.Count == 0)
                {
                    station = double.NaN;
                    offset = double.NaN;
                    return;
                }
                // These are the station and signed offset of the element with the smallest ranking
                // distance, or NaN if no element was evaluated.
                station = resultStation;
                offset = resultOffset;
            }
            catch (Exception ex)
            {
                // The exception text is built and then discarded; only the NaN outputs tell the
                // caller that something failed.
                ex.ToString();
                station = double.NaN;
                offset = double.NaN;
            }
        }
        /// <summary>
        /// 求空间两点之间的水平距离
        /// </summary>
        /// <param name="pointXYZ">已知点1</param>
        /// <param name="point">已知点2</param>
        /// <returns>空间两点之间的水平距离</returns>
        private double CalculateHorizontalDistance(Brimeto.Ems.Base.Interfaces.IHasXYZ pointXYZ, PointPoco point)
        {
            // All outputs are required by the call, but only distance is returned.
            Brimeto.Ems.Units.Meter distance, azimuth, elevationDiff;
            Brimeto.Ems.Units.Degree correctedAzi;
            double angleToTarget;
            // The second point is built from PointPoco East, North and Elevation, so an unset
            // Elevation enters the call as its default value.
            Brimeto.Ems.Cogo.CogoManager.CalcDistanceAndAzimuth(pointXYZ, Brimeto.Ems.Cogo.CogoManager.CreateXYZ(point.East, point.North, point.Elevation), out distance, out azimuth, out correctedAzi, out elevationDiff, out angleToTarget);
            return distance.Value;
        }
        /// <summary>
        /// 求平面已知弧及已知点的进距里程及偏距里程
        /// 该方法是根据弧上点所在的切线及弧半径及已知点，求取弧上的点到已知点的最近距离，及行进桩号等信息（如果是按弧顺序前进，则其实就是想确定现在行进到哪个桩号）
        /// 思路：1、依据弧，求起点的垂线；2、求弧的起点的垂线与已知点的连线；3、求已知点到垂线的距离d：根据d是否与弧半径接近分辨弧半径小于或大于d值得情况，根据具体情况求角度值；4、根据已知点和角度值反算出弧上的点坐标；5、依据弧上点坐标求桩号及最近距离
        /// </summary>
        /// <param name="element">已知弧</param>
        /// <param name="pointXYZ">已知点</param>
        /// <returns>已知点对应弧上的点的进距里程，及已知点到圆心的距离减去弧半径所得的偏距</returns>
        private Tuple<double, double> GetRoadArcRealtimeStationAndOffset(AlignmentHorizontalElement element, Brimeto.Ems.Base.Interfaces.IHasXYZ pointXYZ)
        {
            // A null element or point returns a NaN pair.
            if (element == null || pointXYZ == null)
            {
                return new Tuple<double, double>(double.NaN, double.NaN);
            }

            // The normal from the start point toward the centre is 90° left of the start azimuth
            // for an anticlockwise arc and 90° right for a clockwise one. For example, heading
            // east at 90° anticlockwise gives a normal of 0°, due north.
            double orthAzi = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(element.direction == Brimeto.Ems.Definition.LineDirection.Anticlockwise ? element.azimuth - 90 : element.azimuth + 90, 360);
            // The centre is found by going startRadius along that normal from the start point, so
            // the arc is treated as circular with radius startRadius.
            Brimeto.Ems.Base.Interfaces.IHasXYZ arcCenter = Brimeto.Ems.Cogo.CogoManager.CalcPoint(Brimeto.Ems.Cogo.CogoManager.CreateXYZ(element.startPoint.East, element.startPoint.North, element.startPoint.Elevation), new Brimeto.Ems.Units.Degree(orthAzi), new Brimeto.Ems.Units.Meter(element.startRadius), new Brimeto.Ems.Units.Meter(0));
            Brimeto.Ems.Units.Meter distance, azimuth, elevationDiff;
            Brimeto.Ems.Units.Degree correctedAzi;
            double angleToTarget;
            // The azimuth from the centre to the point places the point around the circle.
            Brimeto.Ems.Cogo.CogoManager.CalcDistanceAndAzimuth(arcCenter, pointXYZ, out distance, out azimuth, out correctedAzi, out elevationDiff, out angleToTarget);
            // This is the azimuth from the centre back to the arc start, the zero of the swept
            // angle.
            double arcCenterAzi = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(orthAzi + 180, 360);
            // Despite the variable name, this holds degrees: the central angle length / radius
            // converted from radians.
            double arcRadian = Brimeto.Ems.Units.Radian.ToDegree(element.length / element.startRadius);
            double arcEndAzi = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(element.direction == Brimeto.Ems.Definition.LineDirection.Anticlockwise ? arcCenterAzi - arcRadian : arcCenterAzi + arcRadian, 360);
            double _angleToTarget;
            // An anticlockwise arc sweeps decreasing azimuths around its centre, so the swept
            // angle is reference minus point azimuth; a clockwise arc sweeps increasing azimuths.
            if (element.direction == Brimeto.Ems.Definition.LineDirection.Anticlockwise)
            {
                _angleToTarget = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(arcCenterAzi - correctedAzi.Value, 360);
            }
            else
            {
                _angleToTarget = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(correctedAzi.Value - arcCenterAzi, 360);
            }
            // An angle over 180 is replaced by -(angle - 180): 200 becomes -20, so the station
            // falls before the element start and the caller clamps it.
            if (_angleToTarget > 180)
            {
                _angleToTarget = -(_angleToTarget - 180);
            }
            // In the example, a centre at (E0,N100) with radius 100 and a point at (E50,N13.4) has
            // azimuth 150°, swept angle 30° and station start + 52.36.
            double realStation = element.startStation + Brimeto.Ems.Units.Degree.ToRadian(_angleToTarget) * element.startRadius;
            // The offset is unsigned with respect to direction: the distance to the centre minus
            // startRadius, 0 in that example.
            double realOffset = Math.Sqrt(Math.Pow(pointXYZ.Y - arcCenter.Y, 2) + Math.Pow(pointXYZ.X - arcCenter.X, 2)) - element.startRadius;
            return new Tuple<double, double>(realStation, realOffset);
        }

        /// <summary>
        /// 已知点的方位角是否在已知弧的取值范围内
        /// 注：弧起点与终点的角度区间只能在(0,360)角度区间内
        /// </summary>
        /// <param name="direction">弧的方向</param>
        /// <param name="startAzimuth">已知弧的起点处的角度</param>
        /// <param name="endAzimuth">已知弧的终点处的角度</param>
        /// <param name="azimuth">已知点的方位角</param>
        private bool IsInArcRange(Brimeto.Ems.Definition.LineDirection direction, double startAzimuth, double endAzimuth, double azimuth)
        {
            // The test is true when the azimuth, measured from one arc end, is within the arc's
            // span; the modulo lets a span cross north.
            if (direction == Brimeto.Ems.Definition.LineDirection.Anticlockwise)
            {
                // For an anticlockwise arc the span is measured from the end azimuth back up to
                // the start azimuth.
                return Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive((azimuth - endAzimuth), 360) <= Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive((startAzimuth - endAzimuth), 360);
            }
            else
            {
                // For a clockwise arc with start 350 and end 20, an azimuth of 5 gives 15 <= 30,
                // so it is in range.
                return Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive((azimuth - startAzimuth), 360) <= Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive((endAzimuth - startAzimuth), 360);
            }
        }

        /// <summary>
        /// Reads the stored guide type; if it is missing, a default is written and returned, and
        /// any exception also yields the default.
        /// </summary>
        public StakeoutGuideType GetGuideType()
        {
            //读取配置，若无则创建并返回指定默认值
            try
            {
                var outStr = string.Empty;
                // Deserialisation runs only when the read reports success; a failure inside
                // DeserialContent is caught below.
                if (configManager.TryGetValue(ConfigTags.StakeoutGuideType, out outStr).IsSuccess())
                {
                    return ServiceMethod.DeserialContent<StakeoutGuideType>(outStr);
                }
                // A missing or unreadable entry leads to CreateGuideType, which tries to store the
                // default.
                return CreateGuideType();
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<StakeoutService>(this).Error(ex.ToString());
                // The same default as CreateGuideType, so callers get one value whatever fails.
                return StakeoutGuideType.ForwardLeftward;
            }
        }

        /// <summary>
        /// Returns true only when the configuration update reports success; exceptions are logged
        /// and give false.
        /// </summary>
        public bool SetGuideType(StakeoutGuideType guideType)
        {
            try
            {
                // Values are stored in serialised form, so this must match the DeserialContent
                // call in GetGuideType.
                var tmpStr = ServiceMethod.SerialContent<StakeoutGuideType>(guideType);
                return configManager.Update(ConfigTags.StakeoutGuideType, tmpStr).IsSuccess();
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<StakeoutService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Every branch returns ForwardLeftward; they differ only in what they leave in the
        /// configuration.
        /// </summary>
        private StakeoutGuideType CreateGuideType()
        {
            //返回默认值
            string tmp = ServiceMethod.SerialContent<StakeoutGuideType>(StakeoutGuideType.ForwardLeftward);
            // The default is only written here when the key is absent, so a stored value that
            // exists but fails to read is not overwritten.
            if (configManager.Add(ConfigTags.StakeoutGuideType, tmp, false).IsSuccess())
            {
                //添加成功后再次尝试得到可用值,如果读取担心还不成功就兼容一套逻辑分支
                string outStr;
                // The added entry is read back; if it still cannot be read, it is removed so a
                // later call can try again.
                if (!configManager.TryGetValue(ConfigTags.StakeoutGuideType, out outStr).IsSuccess())
                {
                    configManager.Remove(ConfigTags.StakeoutGuideType);
                    return StakeoutGuideType.ForwardLeftward;
                }
                return StakeoutGuideType.ForwardLeftward;
            }
            else
            {
                // When the add fails, the default is returned without being stored.
                return StakeoutGuideType.ForwardLeftward;
            }
        }

        /// <summary>
        /// The camera point's offset from the route: its distance from the centre-line point,
        /// taken along the line from that point to the target and signed like the target's
        /// offset. With the target on the centre line the side is unknown and the target's offset
        /// (0) stays.
        /// </summary>
        public double GetCameraOffset(PointPoco cameraPoint, AlignmentCoordInfo alignmentPoint, StakeoutTargetInfo target)
        {
            // The vector from the centre-line point to the target gives the measuring direction.
            double dn = target.TargetPoint.North - alignmentPoint.North;
            double de = target.TargetPoint.East - alignmentPoint.East;
            double length = Math.Sqrt(dn * dn + de * de);
            // A target on the centre-line point leaves no direction, so the target's own offset is
            // returned.
            if (length < double.Epsilon)
            {
                return target.Offset;
            }
            // The projection of the camera offset onto that unit direction: for alignment (N0,E0),
            // target (N0,E4) and camera (N1,E3) it is (0 + 12) / 4 = 3.
            double along = ((cameraPoint.North - alignmentPoint.North) * dn + (cameraPoint.East - alignmentPoint.East) * de) / length;
            // With a target offset of +4 the result is +3, and -3 for a negative offset. A camera
            // behind the centre-line point projects negatively and flips the side.
            return Math.Sign(target.Offset) * along;
        }

        /// <summary>
        /// Holds one active stakeout: the calculator that tracks the position, an optional progress
        /// sink and the source of the task returned by StakeoutAsync.
        /// </summary>
        class StakeouterEx
        {
            /// <summary>
            /// Set from a StakeoutCalculator in StakeoutAsync; Finish reads its CurrPosition as the
            /// task result.
            /// </summary>
            public IStakeoutCalculator Outer { get; set; }
            public IProgress<IStakeoutProgressInfo> Progresser { get; set; }
            /// <summary>
            /// Completed only by Finish, through TrySetResult.
            /// </summary>
            public TaskCompletionSource<double[]> Tcs { get; set; }

            /// <summary>
            /// Called under the service lock for each position reading, in east, north, elevation
            /// order.
            /// </summary>
            public void Step(double e, double n, double h)
            {
                // The calculator updates its state from the reading; its return value is not used
                // to finish the stakeout.
                var same = Outer.Step(e, n, h);

                // The calculator itself is sent as the progress object, so the cast needs it to
                // implement IStakeoutProgressInfo; with no progress sink nothing is reported.
                Progresser?.Report((IStakeoutProgressInfo)Outer);
            }
        }
    }
}
