/*
 * Solves overdetermined linear systems by least squares for the fitting calculators.
 */
using System;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 矩阵算法，提供最小二乘法
    /// </summary>
    class MatrixAgorithm
    {
        /// <summary>
        /// Returns x = (BᵀB)⁻¹·Bᵀ·L, a column with one entry per column of B. Empty or mismatched
        /// inputs throw, while a singular BᵀB returns null, which callers treat as a failed fit.
        /// </summary>
        public static IMatrix LeastSquareMethod(IMatrix B, IMatrix L)
        {
            if (B.IsEmpty || L.IsEmpty)
            {
                throw new Exception("input matrix invalid: row or col count is 0");
            }
            if (L.Cols != 1)
            {
                throw new Exception("col count of L not equals to 1");
            }
            if (L.Rows != B.Rows)
            {
                throw new Exception("row count of B and L are not same");
            }
            IMatrix trans_B = B.Transpose();
            IMatrix mulBTpB = trans_B.Multiply(B);
            if (mulBTpB.Invertable == false)
            {
                return null;
            }
            else
            {
                return mulBTpB.Inverse().Multiply(trans_B).Multiply(L);
            }
        }
    }
}
