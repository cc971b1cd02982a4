/*
 * Fits a quadratic height surface over plane coordinates and subtracts it from heights.
 * CalculateFitting6Param builds one row (1, X, Y, X², XY, Y²) per point, solves for A0..A5 by
 * least squares and writes them into the values column. PolynomialFitting evaluates that surface
 * at a point and returns H0 minus it. The parameters reset to zero at the start of each fit and
 * stay zero when it fails.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    using Coord = Point2D;
    using Parameters = Param6;
    [Code(Developers.Joshua)]
    class ElevationFittingCurvedSurfaceCalculator
    {

        public ElevationFittingCurvedSurfaceCalculator()
        {
            Set6Param(0, 0, 0, 0, 0, 0);
        }
        public void Set6Param(double a0, double a1, double a2, double a3, double a4, double a5)
        {
            A0 = a0; A1 = a1; A2 = a2; A3 = a3; A4 = a4; A5 = a5;
        }
        public double A0 { get { return values[0, 0]; } private set { values[0, 0] = value; } }
        public double A1 { get { return values[1, 0]; } private set { values[1, 0] = value; } }
        public double A2 { get { return values[2, 0]; } private set { values[2, 0] = value; } }
        public double A3 { get { return values[3, 0]; } private set { values[3, 0] = value; } }
        public double A4 { get { return values[4, 0]; } private set { values[4, 0] = value; } }
        public double A5 { get { return values[5, 0]; } private set { values[5, 0] = value; } }


        double[,] values = new double[6, 1] { {0},
                                             {0},
                                             {0},
                                             {0},
                                             {0},
                                             {0},
                                             };

        /// <summary>
        /// Example: A0 = 1, A1 = 0.5, the rest 0, p0.X = 2 and H0 = 10 give 10 − (1 + 0.5·2) = 8.
        /// </summary>
        public double PolynomialFitting(Coord p0, double H0)
        {
            return H0 - (A0 + A1 * p0.X + A2 * p0.Y + A3 * Math.Pow(p0.X, 2) + A4 * p0.X * p0.Y + A5 * Math.Pow(p0.Y, 2));
        }
        public bool CalculateFitting6Param(Coord[] p0, double[] e)
        {
            this.Set6Param(0, 0, 0, 0, 0, 0);
            if (p0 == null || e == null)
            {
                return false;
            }

            // Six unknowns need at least six points.
            if (p0.Length < 6 || e.Length != p0.Length)
            {
                return false;
            }
            var matA = MathTool.CreateMatrix(p0.Length, 6, MatrixInitType.Zero, MatrixType.Dense);

            for (int p = 0; p < p0.Length; p++)
            {
                // q runs up to e.Length, which equals the point count and is at least 6; only q
                // from 0 to 5 sets a column, and larger q does nothing.
                for (int q = 0; q < e.Length; q++)
                {
                    if (q == 0) { matA.Set(p, q, 1); }
                    if (q == 1) { matA.Set(p, q, p0[p].X); }
                    if (q == 2) { matA.Set(p, q, p0[p].Y); }
                    if (q == 3) { matA.Set(p, q, Math.Pow(p0[p].X, 2)); }
                    if (q == 4) { matA.Set(p, q, p0[p].X * p0[p].Y); }
                    if (q == 5) { matA.Set(p, q, Math.Pow(p0[p].Y, 2)); }
                }
            }

            var matL = MathTool.CreateMatrix(e.Length, 1, MatrixInitType.Zero, MatrixType.Dense);
            for (int i = 0; i < matL.Rows; i++)
            {
                matL.Set(i, 0, e[i]);
            }
            // Null when the six columns of matA are linearly dependent, so AᵀA cannot be inverted;
            // the coefficients then remain zero.
            var sessionA = MatrixAgorithm.LeastSquareMethod(matA, matL);
            if (sessionA == null)
            {
                return false;
            }
            for (int i = 0; i < 6; i++)
            {
                // Row order of the solution matches the column order of matA, so row i becomes
                // coefficient Ai.
                values[i, 0] = sessionA.Get(i, 0);
            }
            return true;
        }
    }
}
