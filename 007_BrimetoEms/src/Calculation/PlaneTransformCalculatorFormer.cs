/*
 * Fits three coefficients A, B and C to the first nPtCnt rows of a point array with at least three
 * columns. It builds the 3×3 normal-equation matrix of the rows, with the negated column sums as
 * the right-hand side, which is the least-squares system for A·x + B·y + C·z + 1 = 0. The system
 * is solved by the adjugate-over-determinant inverse. Determinant, AlCo and Cofactor recurse into
 * each other, expanding along the last row down to 1×1.
 */
namespace Brimeto.Ems.Calculation
{
    using System;
    using Cross;

    [Code(Developers.Peter)]
    internal class PlaneTransformCalculatorFormer
    {
        public bool Calc(double[,] array, int nPtCnt, out double A, out double B, out double C)
        {
            double[] rightHandSide = new double[3];
            double[,] matrix = new double[3, 3];
            double[,] inverse = new double[3, 3];

            A = B = C = 0;

            int i, j, k;
            double D;
            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    matrix[i, j] = 0;
                }
            }

            for (j = 0; j < 3; j++)
            {
                for (k = 0; k < nPtCnt; k++)
                {
                    // Row i, column j accumulates the sum over points of column i times column j,
                    // giving a symmetric matrix of products.
                    matrix[0, j] += array[k, 0] * array[k, j];
                    matrix[1, j] += array[k, 1] * array[k, j];
                    matrix[2, j] += array[k, 2] * array[k, j];
                    // rightHandSide collects the negated column sums, which form the right-hand side.
                    rightHandSide[j] -= array[k, j];
                }
            }

            // Only an exactly zero determinant is rejected, and the outputs are then left at 0.
            D = Determinant(matrix, 3);
            if (Math.Abs(D) <= 0)
            {
                return false;//近似共线条件
            }

            Inverse(matrix, inverse, 3, D);

            // Multiplies the inverse by the right-hand side to get the solution vector.
            for (j = 0; j < 3; j++)
            {
                A = A + inverse[0, j] * rightHandSide[j];
                B = B + inverse[1, j] * rightHandSide[j];
                C = C + inverse[2, j] * rightHandSide[j];
            }

            return true;
        }

        private void Inverse(double[,] matrix1, double[,] matrix2, int n, double d)
        {
            int i, j;

            for (i = 0; i < n; i++)
            {
                for (j = 0; j < n; j++)
                {
                    // Writing the signed cofactor of (i, j) into (j, i) transposes it, so matrix2
                    // becomes the adjugate divided by the determinant.
                    matrix2[j, i] = AlCo(matrix1, n, i, j) / d;
                }
            }
        }

        /// <summary>
        /// Laplace expansion along the last row, recursing through AlCo until a 1×1 matrix is
        /// reached.
        /// </summary>
        private double Determinant(double[,] matrix, int n)
        {
            double y = 0;

            if (n == 1)
            {
                y = matrix[0, 0];
            }
            else
            {
                {
                    int i;
                    double Aij;

                    for (i = 0; i < n; i++)
                    {
                        Aij = AlCo(matrix, n, n - 1, i);
                        y = y + matrix[n - 1, i] * Aij;
                    }
                }
            }

            return y;
        }

        /// <summary>
        /// Applies the checkerboard sign (−1)^(row+column) to the minor that Cofactor returns.
        /// </summary>
        private double AlCo(double[,] matrix, int jie, int row, int column)
        {
            double y;

            if ((row + column) % 2 == 0)
            {
                y = Cofactor(matrix, jie, row, column);
            }
            else
            {
                y = -1 * Cofactor(matrix, jie, row, column);
            }

            return y;
        }

        /// <summary>
        /// Copies the matrix without the given row and column into a smaller array, shifting the
        /// four quadrants around the removed cross, and returns that array's determinant. For
        /// example, order 3 with row 1 and column 0 keeps rows 0 and 2 and columns 1 and 2.
        /// </summary>
        private double Cofactor(double[,] matrix, int jie, int row, int column)
        {
            int i, j;
            // Only the leading (jie−1)×(jie−1) block is filled and read.
            double[,] array = new double[9, jie - 1];

            i = 0;
            while (i < row)
            {
                j = 0;
                while (j < column)
                {
                    array[i, j] = matrix[i, j];

                    j++;
                }

                i++;
            }

            i = row;
            while (i < jie - 1)
            {
                j = 0;
                while (j < column)
                {
                    array[i, j] = matrix[i + 1, j];
                    j++;
                }

                i++;
            }

            i = 0;
            while (i < row)
            {
                j = column;
                while (j < jie - 1)
                {
                    array[i, j] = matrix[i, j + 1];
                    j++;
                }

                i++;
            }

            i = row;
            while (i < jie - 1)
            {
                j = column;
                while (j < jie - 1)
                {
                    array[i, j] = matrix[i + 1, j + 1];
                    j++;
                }
                i++;
            }

            return Determinant(array, jie - 1);
        }
    }
}
