/*
 * Fits an inclined height-correction plane to paired points: a constant C plus slopes SN and SE
 * against north and east offsets from the first source point. CalculateFittingParam resets every
 * result to NaN or null, takes the origin from po[0] and branches on the pair count. One pair
 * gives a flat shift, two pairs get a synthetic third pair, and three or more go straight to the
 * least-squares solve. Residuals and RMS are filled only when more than three pairs are solved.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;
using Coord = Brimeto.Ems.Calculation.Point3D;

namespace Brimeto.Ems.Calculation
{
    using Parameters = VerticalInclinedCorrection;
    /// <summary>
    /// 倾斜平面计算器
    /// </summary>
    [Code(Developers.Joshua)]
    class ElevationFittingInclinedAdjustmentCalculator
    {
        /// <summary>
        /// 倾斜平面原点北坐标
        /// </summary>
        public double OriginN { get; private set; }
        /// <summary>
        /// 倾斜平面原点东坐标
        /// </summary>
        public double OriginE { get; private set; }
        /// <summary>
        /// 倾斜平面拟合参数北向
        /// </summary>
        public double SN { get; private set; }
        /// <summary>
        /// 倾斜平面拟合参数东向
        /// </summary>
        public double SE { get; private set; }
        /// <summary>
        /// 倾斜平面拟合恒定改正数
        /// </summary>
        public double C { get; private set; }
        /// <summary>
        /// 倾斜平面拟合残差
        /// </summary>
        public double[] Residual { get; private set; }
        /// <summary>
        /// 倾斜平面拟合残差均方差
        /// </summary>
        public double RMS { get; private set; }
        public ElevationFittingInclinedAdjustmentCalculator()
        {
            Clear();
        }
        public bool CalculateFittingParam(Coord[] po, Coord[] pt)
        {
            Clear();
            if (pt == null || pt.Length == 0) { return false; }
            // Point3D X is east and Y is north, so X feeds OriginE and Y feeds OriginN.
            OriginE = po[0].X;
            OriginN = po[0].Y;
            switch (pt.Length)
            {
                case 1: return Point1Calc(po, pt);
                case 2: return Point2Calc(po, pt);
                default: return PointCalcMoreThan2Pair(po, pt);
            }
        }
        private void Clear()
        {
            //这里清除数据，不清除那些初始值
            OriginN = double.NaN;
            OriginE = double.NaN;
            SN = double.NaN;
            SE = double.NaN;
            C = double.NaN;
            Residual = null;
            RMS = double.NaN;
        }
        /// <summary>
        /// 1点认为是一个点落在平面,其他参数为0
        /// </summary>
        /// <param name="po"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private bool Point1Calc(Coord[] po, Coord[] pt)
        {
            this.SN = 0;
            this.SE = 0;
            // With one pair the plane is flat, so the whole height difference becomes C.
            this.C = pt[0].Z - po[0].Z;
            return true;
        }
        /// <summary>
        /// 2点取第一点为平面原点，另一点为以第一点作为识读的点
        /// </summary>
        /// <param name="po"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private bool Point2Calc(Coord[] po, Coord[] pt)
        {
            // Builds a third source point off the line through the two given points so the
            // three-unknown system can be solved. If Y differs by under 1E-05 the offset goes in
            // Y, and if X does it goes in X. Otherwise X shifts by −dY²/dX and Y takes the second
            // point's Y, which keeps the offset from po[0] perpendicular to the line. For example,
            // po[0] = (0,0) and po[1] = (2,1) give (−0.5, 1), and (2,1)·(−0.5,1) = 0.
            Coord po3 = new Coord();
            Coord pt3 = new Coord();
            if (Math.Abs(po[1].Y - po[0].Y) < 1E-05)
            {
                po3.X = po[0].X;
                po3.Y = po[0].Y + Math.Sqrt(Math.Pow(po[1].X - po[0].X, 2) + Math.Pow(po[1].Z - po[0].Z, 2));
            }
            else if (Math.Abs(po[1].X - po[0].X) < 1E-05)
            {
                po3.X = po[0].X + Math.Sqrt(Math.Pow(po[1].X - po[0].X, 2) + Math.Pow(po[1].Z - po[0].Z, 2));
                po3.Y = po[0].Y;
            }
            else
            {
                po3.X = po[0].X - Math.Pow(po[1].Y - po[0].Y, 2) / (po[1].X - po[0].X);
                po3.Y = po[1].Y;
            }
            // The synthetic pair repeats the first pair's height difference pt[0].Z − po[0].Z, so
            // the exact fit has no slope across the line. The X and Y of pt3 are never read by the
            // solve.
            po3.Z = po[0].Z;
            pt3.Z = pt[0].Z;
            Coord[] _po = new Coord[3];
            Coord[] _pt = new Coord[3];
            po.CopyTo(_po, 0);
            pt.CopyTo(_pt, 0);
            _po[2] = po3;
            _pt[2] = pt3;
            return PointCalcMoreThan2Pair(_po, _pt);
        }
        /// <summary>
        /// >=3点的高程拟合计算
        /// </summary>
        /// <param name="po"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private bool PointCalcMoreThan2Pair(Coord[] po, Coord[] pt)
        {
            // Each row holds (ΔN, ΔE, 1) relative to po[0], so C is the correction at the origin;
            // L is the height difference pt.Z − po.Z.
            var matL = MathTool.CreateMatrix(po.Length, 1, MatrixInitType.Zero, MatrixType.Dense);
            var matA = MathTool.CreateMatrix(po.Length, 3, MatrixInitType.Zero, MatrixType.Dense);
            for (int i = 0; i < po.Length; i++)
            {
                //L
                matL.Set(i, 0, pt[i].Z - po[i].Z);
                //A
                matA.Set(i, 0, po[i].Y - po[0].Y);
                matA.Set(i, 1, po[i].X - po[0].X);
                matA.Set(i, 2, 1);
            }
            var sessionX = MatrixAgorithm.LeastSquareMethod(matA, matL);
            if (sessionX == null)
            {
                return false;
            }
            this.SN = sessionX.Get(0, 0);
            this.SE = sessionX.Get(1, 0);
            this.C = sessionX.Get(2, 0);
            // Three pairs fit the three unknowns exactly, so residuals are computed only with four
            // or more pairs; otherwise Residual stays null and RMS stays NaN.
            if (po.Length > 3)
            {
                // v = A·x − L is the fitted minus the observed difference, and RMS = sqrt(Σv² /
                // n).
                var sessionV = matA.Multiply(sessionX).Subtract(matL);
                this.Residual = new double[po.Length];
                RMS = 0;
                for (int i = 0; i < po.Length; i++)
                {
                    this.Residual[i] = sessionV.Get(i, 0);
                    this.RMS += Math.Pow(Residual[i], 2);
                }
                RMS = Math.Sqrt(RMS / po.Length);
            }
            return true;
        }
    }
}
