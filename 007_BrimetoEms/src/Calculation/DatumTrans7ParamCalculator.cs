/*
 * Converts 3D points with seven parameters (three shifts, a scale term and three rotation angles)
 * and fits those parameters from matched point pairs by least squares. CalculateTrans7Param builds
 * one three-row block per pair, solves it through MatrixAgorithm.LeastSquareMethod and stores the
 * result. TransCoord applies the same linear model to one point. Shifts and scale live in a 4×1
 * array, angles in a 3×1 Radian array, and the properties read and write those arrays.
 */
using Brimeto.Ems.Units;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    using Coord = Point3D;
    using Parameters = Param7;
    [Code(Developers.Joshua)]
    class DatumTrans7ParamCalculator
    {
        public DatumTrans7ParamCalculator()
        {
            Clear();
        }
        /// <summary>
        /// 设置转换参数
        /// </summary>
        /// <param name="dx">N方向平移量</param>
        /// <param name="dy">E方向平移量</param>
        /// <param name="dz">Z方向平移量</param>
        /// <param name="dk">比例系数</param>
        /// <param name="ex">N方向旋转角</param>
        /// <param name="ey">E方向旋转角</param>
        /// <param name="ez">Z方向旋转角</param>
        public void Set7Param(double dx, double dy, double dz, double dk, Radian ex, Radian ey, Radian ez)
        {
            DX = dx;
            DY = dy;
            DZ = dz;
            DK = dk;
            EX = ex;
            EY = ey;
            EZ = ez;
        }

        /// <summary>
        /// Shifts and scale occupy rows 0 to 3 of _offset_values; the setters are private, so only
        /// Set7Param and a fit change them.
        /// </summary>
        public double DX { get { return _offset_values[0, 0]; } private set { _offset_values[0, 0] = value; } }
        public double DY { get { return _offset_values[1, 0]; } private set { _offset_values[1, 0] = value; } }
        public double DZ { get { return _offset_values[2, 0]; } private set { _offset_values[2, 0] = value; } }
        public double DK { get { return _offset_values[3, 0]; } private set { _offset_values[3, 0] = value; } }
        double[,] _offset_values = new double[4, 1] { {0},
                                             {0},
                                             {0},
                                             {1},
                                             };
        /// <summary>
        /// TransCoord reads each angle's Value directly as a coefficient, so the angles are used in
        /// radians.
        /// </summary>
        public Radian EX { get { return _angle_values[0, 0]; } private set { _angle_values[0, 0] = value; } }
        public Radian EY { get { return _angle_values[1, 0]; } private set { _angle_values[1, 0] = value; } }
        public Radian EZ { get { return _angle_values[2, 0]; } private set { _angle_values[2, 0] = value; } }
        Radian[,] _angle_values = new Radian[3, 1] { {Radian.Zero},
                                             {Radian.Zero},
                                             {Radian.Zero},
                                             };

        /// <summary>
        /// Applies a linearised model: result = p0 + A·m. Each row of A holds 1 for its own shift,
        /// the coordinate for DK, and ± the other coordinates for the angles. DK therefore adds a
        /// proportional change rather than acting as a factor. With p0 = (100, 200, 0), DX = 1, DK
        /// = 0.001 and zero angles, X becomes 100 + 1 + 0.1 = 101.1.
        /// </summary>
        public Coord TransCoord(Coord p0)
        {
            var matrixA1 = MathTool.CreateMatrix(3, 7, MatrixInitType.Zero, MatrixType.Dense);
            matrixA1.SetElements(new double[] { 1.0, 0, 0, p0.X, 0, -p0.Z, p0.Y,
                                                0, 1, 0, p0.Y, p0.Z, 0, -p0.X,
                                                0, 0, 1, p0.Z, -p0.Y, p0.X, 0 });

            var matrix_m = MathTool.CreateMatrix(7, 1, MatrixInitType.Zero, MatrixType.Dense);
            // The order must match the columns of matrixA1: the three shifts, then DK, then EX,
            // EY, EZ.
            matrix_m.SetElements(new double[] { DX, DY, DZ, DK, EX.Value, EY.Value, EZ.Value });
            var matrixp0 = MathTool.CreateMatrix(3, 1, MatrixInitType.Zero, MatrixType.Dense);
            matrixp0.SetElements(new double[] { p0.X, p0.Y, p0.Z });
            var matrix_pt = matrixA1.Multiply(matrix_m).Add(matrixp0);
            return new Coord(matrix_pt.Get(0, 0), matrix_pt.Get(1, 0), matrix_pt.Get(2, 0));
        }

        public bool CalculateTrans7Param(Coord[] p0, Coord[] pt)
        {
            // Clear sets DK to 0, so a failed fit leaves the parameters in that state.
            this.Clear();
            if (p0 == null || pt == null)
            {
                return false;
            }
            // Three pairs give nine equations for the seven unknowns; fewer pairs cannot determine
            // the system.
            if (p0.Length < 3 || pt.Length != p0.Length)
            {
                return false;
            }
            // Each pair gets a three-row block laid out exactly like matrixA1 in TransCoord, so
            // fitted values reproduce the model that TransCoord applies.
            var matB = MathTool.CreateMatrix(3 * p0.Length, 7, MatrixInitType.Zero, MatrixType.Dense);
            var matL = MathTool.CreateMatrix(3 * p0.Length, 1, MatrixInitType.Zero, MatrixType.Dense);
            for (int p = 0; p < p0.Length; p++)
            {
                //B1
                matB.Set(3 * p + 0, 0, 1);
                matB.Set(3 * p + 0, 1, 0);
                matB.Set(3 * p + 0, 2, 0);
                matB.Set(3 * p + 0, 3, p0[p].X);
                matB.Set(3 * p + 0, 4, 0);
                matB.Set(3 * p + 0, 5, -p0[p].Z);
                matB.Set(3 * p + 0, 6, p0[p].Y);
                //B2
                matB.Set(3 * p + 1, 0, 0);
                matB.Set(3 * p + 1, 1, 1);
                matB.Set(3 * p + 1, 2, 0);
                matB.Set(3 * p + 1, 3, p0[p].Y);
                matB.Set(3 * p + 1, 4, p0[p].Z);
                matB.Set(3 * p + 1, 5, 0);
                matB.Set(3 * p + 1, 6, -p0[p].X);
                //B3
                matB.Set(3 * p + 2, 0, 0);
                matB.Set(3 * p + 2, 1, 0);
                matB.Set(3 * p + 2, 2, 1);
                matB.Set(3 * p + 2, 3, p0[p].Z);
                matB.Set(3 * p + 2, 4, -p0[p].Y);
                matB.Set(3 * p + 2, 5, p0[p].X);
                matB.Set(3 * p + 2, 6, 0);
                //L
                matL.Set(3 * p + 0, 0, pt[p].X - p0[p].X);
                matL.Set(3 * p + 1, 0, pt[p].Y - p0[p].Y);
                matL.Set(3 * p + 2, 0, pt[p].Z - p0[p].Z);
            }
            // Null here means BᵀB could not be inverted, because the columns of matB are linearly
            // dependent; the parameters then stay cleared.
            var sessionB = MatrixAgorithm.LeastSquareMethod(matB, matL);
            if (sessionB == null)
            {
                return false;
            }
            this.DX = sessionB.Get(0, 0);
            this.DY = sessionB.Get(1, 0);
            this.DZ = sessionB.Get(2, 0);
            this.DK = sessionB.Get(3, 0);
            this.EX = (Radian)sessionB.Get(4, 0);
            this.EY = (Radian)sessionB.Get(5, 0);
            this.EZ = (Radian)sessionB.Get(6, 0);
            return true;
        }

        private void Clear()
        {
            this.Set7Param(0, 0, 0, 0, Radian.Zero, Radian.Zero, Radian.Zero);

        }
    }
}
