/*
 * Holds and applies a four-parameter plane transform made of a shift (DX, DY), a scale M and a
 * rotation Ag. The scale and rotation are stored only as the products M·cosA and M·sinA, and M and
 * Ag are worked back out of them on read. Each point is rotated and scaled about
 * CalibrationStartPoint and then shifted. Parameters come either directly from Init or from a
 * least-squares fit in CalculateTrans4Param, which also records residuals when at least three
 * point pairs are given.
 */
namespace Brimeto.Ems.Calculation
{
    using System;
    using Cross;
    using Cross.Mathematic;
    using Units;

    [Code(Developers.Joshua)]
    internal class PlaneTrans4ParamCalculator
    {
        /// <summary>
        /// Interleaved x and y residuals of the last fit, 2·PointCount long, and null unless at
        /// least three points were fitted.
        /// </summary>
        private double[] _residual;
        private double[] _horizon_residual;
        /// <summary>
        /// Parameter vector [DX, DY, M·cosA, M·sinA], in the same order as the unknowns of the
        /// least-squares fit, so its result copies straight in.
        /// </summary>
        private double[] _mx = new double[4];
        private Point2D _calibration_start_point = new Point2D(0, 0);

        public PlaneTrans4ParamCalculator()
        {
            Clear();
        }

        /// <summary>
        /// Sets the parameters directly and forgets any fitted residuals. For example, m = 2 with
        /// ag = π/2 gives MCosA ≈ 0 and MSinA = 2.
        /// </summary>
        public void Init(double dx, double dy, double m, Radian ag, double correction_start_point_x = 0, double correction_start_point_y = 0)
        {
            if (Math.Abs(m) < double.Epsilon)
            {
                throw new Exception("M cannot equals to 0");
            }

            DX = dx;
            DY = dy;
            MCosA = m * Math.Cos(ag.Value);
            MSinA = m * Math.Sin(ag.Value);
            _calibration_start_point.X = correction_start_point_x;
            _calibration_start_point.Y = correction_start_point_y;
            _residual = null;
            _horizon_residual = null;
            PointCount = 0;
        }

        public void Clear()
        {
            // Identity transform: no shift, scale 1 and angle 0, so TransCoord returns each point
            // unchanged.
            Init(0, 0, 1, 0);
        }

        public double DX
        {
            get { return _mx[0]; }
            private set { _mx[0] = value; }
        }

        public double DY
        {
            get { return _mx[1]; }
            private set { _mx[1] = value; }
        }

        /// <summary>
        /// This equals sqrt(MCosA² + MSinA²), written to avoid dividing by a near-zero MCosA. For
        /// example, MCosA = 3 and MSinA = 4 give 3·sqrt(1 + 16/9) = 5.
        /// </summary>
        public double M
        {
            get
            {
                if (Math.Abs(MCosA) < double.Epsilon)
                {
                    return Math.Abs(MSinA);
                }
                else
                {
                    return Math.Abs(MCosA) * Math.Sqrt(1 + Math.Pow(MSinA / MCosA, 2));
                }
            }
        }

        /// <summary>
        /// Asin only covers −π/2 to π/2, so the sign of MCosA picks the quadrant and the result
        /// lies in (−π, π]. For example, MCosA = −1 and MSinA = 1 give asin(1/√2) = π/4, returned
        /// as 3π/4; with MSinA = −1 the result is −3π/4.
        /// </summary>
        public Radian Ag
        {
            get
            {
                if (Math.Abs(M) < double.Epsilon)
                {
                    throw new Exception("M cannot equals to 0");
                }

                double ret = Math.Asin(MSinA / M);
                if (MCosA >= 0)
                {
                    return ret;
                }
                else if (MSinA >= 0)
                {
                    return Math.PI - ret;
                }
                else
                {
                    return -(Math.PI + ret);
                }
            }
        }

        public Point2D CalibrationStartPoint
        {
            get { return _calibration_start_point; }
        }

        public int PointCount { get; private set; }

        public double[] HorizontalResidual
        {
            get { return _horizon_residual; }
            set { _horizon_residual = value; }
        }

        /// <summary>
        /// NaN below three points, because no residuals exist then. Otherwise it takes the sum of
        /// squares over all x and y components divided by the point count, then the square root.
        /// </summary>
        public double HorizontalRMS
        {
            get
            {
                if (PointCount < 3)
                {
                    return double.NaN;
                }

                double ret = 0;
                for (int i = 0; i < _residual.Length; i++)
                {
                    ret += Math.Pow(_residual[i], 2);
                }
                ret /= _residual.Length / 2;
                return Math.Sqrt(ret);
            }
        }

        private double MCosA
        {
            get { return _mx[2]; }
            set { _mx[2] = value; }
        }

        private double MSinA
        {
            get { return _mx[3]; }
            set { _mx[3] = value; }
        }

        /// <summary>
        /// x' = DX + a·dx + b·dy + cx and y' = DY + a·dy − b·dx + cy, where a = M·cosA, b = M·sinA
        /// and (dx, dy) is the offset from the start point.
        /// </summary>
        public Point2D TransCoord(Point2D p0)
        {
            return new Point2D(
                DX + MCosA * (p0.X - _calibration_start_point.X) + MSinA * (p0.Y - _calibration_start_point.Y) + _calibration_start_point.X,
                DY + MCosA * (p0.Y - _calibration_start_point.Y) - MSinA * (p0.X - _calibration_start_point.X) + _calibration_start_point.Y);
        }

        /// <summary>
        /// Removes the shift and start point, then applies the inverse of the 2×2 block [[a, b],
        /// [−b, a]], which is [[a, −b], [b, a]] divided by M².
        /// </summary>
        public Point2D ReverseTransCoord(Point2D pt)
        {
            if (Math.Abs(M) < double.Epsilon)
            {
                throw new Exception("M cannot equals to 0");
            }

            return new Point2D((MCosA * (pt.X - _calibration_start_point.X) - MSinA * (pt.Y - _calibration_start_point.Y) - DX * MCosA + DY * MSinA) / Math.Pow(M, 2) + _calibration_start_point.X,
                (MCosA * (pt.Y - _calibration_start_point.Y) + MSinA * (pt.X - _calibration_start_point.X) - DY * MCosA - DX * MSinA) / Math.Pow(M, 2) + _calibration_start_point.Y);
        }

        public bool CalculateTrans4Param(Point2D[] p0, Point2D[] pt)
        {
            // Clearing first means any false return leaves the identity transform with PointCount
            // 0. It also zeroes the start point that the centroid sum below accumulates into.
            Clear();
            if (p0 == null || pt == null)
            {
                return false;
            }

            if (p0.Length < 2 || pt.Length != p0.Length)
            {
                return false;
            }

            // With two pairs the start point is the first source point; with more it is their
            // centroid. For example, sources (0,0), (2,0) and (4,3) give (2,1).
            if (p0.Length == 2)
            {
                _calibration_start_point.X = p0[0].X;
                _calibration_start_point.Y = p0[0].Y;
            }
            else
            {
                for (int i = 0; i < p0.Length; i++)
                {
                    _calibration_start_point.X += p0[i].X;
                    _calibration_start_point.Y += p0[i].Y;
                }

                _calibration_start_point.X = _calibration_start_point.X / p0.Length;
                _calibration_start_point.Y = _calibration_start_point.Y / p0.Length;
            }

            // Each point adds two rows matching the two TransCoord equations, with the start-point
            // offsets already subtracted on both sides. With two points the four equations meet
            // the four unknowns, so no residuals remain to check.
            IMatrix m0 = MathTool.CreateMatrix(2 * p0.Length, 4);
            IMatrix v = MathTool.CreateMatrix(2 * p0.Length, 1);
            for (int i = 0; i < p0.Length; i++)
            {
                m0.Set(2 * i, 0, 1);
                m0.Set(2 * i, 1, 0);
                m0.Set(2 * i, 2, p0[i].X - _calibration_start_point.X);
                m0.Set(2 * i, 3, p0[i].Y - _calibration_start_point.Y);

                m0.Set(1 + 2 * i, 0, 0);
                m0.Set(1 + 2 * i, 1, 1);
                m0.Set(1 + 2 * i, 2, p0[i].Y - _calibration_start_point.Y);
                m0.Set(1 + 2 * i, 3, -(p0[i].X - _calibration_start_point.X));

                v.Set(2 * i, 0, pt[i].X - _calibration_start_point.X);
                v.Set(1 + 2 * i, 0, pt[i].Y - _calibration_start_point.Y);
            }

            // A null solution returns false, with the parameters still at identity from Clear.
            IMatrix result = MatrixAgorithm.LeastSquareMethod(m0, v);
            if (result != null)
            {
                DX = result.Get(0, 0);
                DY = result.Get(1, 0);
                MCosA = result.Get(2, 0);
                MSinA = result.Get(3, 0);

                PointCount = p0.Length;
                if (PointCount >= 3)
                {
                    // Residuals are fitted minus observed values, interleaved x then y per point.
                    IMatrix residual_temp = m0.Multiply(result).Subtract(v);
                    _residual = new double[2 * PointCount];
                    _horizon_residual = new double[PointCount];

                    for (int i = 0; i < p0.Length * 2; i++)
                    {
                        _residual[i] = residual_temp.Get(i, 0);
                    }

                    for (int i = 0; i < p0.Length; i++)
                    {
                        // Each point's horizontal residual is the planar length of its x and y
                        // residual pair.
                        _horizon_residual[i] = Math.Sqrt(Math.Pow(_residual[i * 2], 2) + Math.Pow(_residual[i * 2 + 1], 2));
                    }
                }
                else
                {
                    _residual = null;
                    _horizon_residual = null;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
