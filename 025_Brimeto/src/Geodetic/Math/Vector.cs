/*
 * Represents a column vector as a RectangularMatrix with Dimension rows and one column, and
 * indexes entries by row at column 0. Addition, scaling and subtraction clone an operand and
 * overwrite its entries. The scalar and outer products transpose one vector and use the matrix
 * multiplication of the base types.
 */
using System;

namespace Brimeto.Geodetic.Math;

public class Vector : RectangularMatrix
{
    protected Vector() { }

    public Vector(int dimension) : base(dimension, 1) { }

    public Vector(Double[] d) : base(d.Length, 1)
    {
        for (int i = 0; i < d.Length; ++i)
            this[i] = d[i];
    }

    public override object Clone()
    {
        Vector _clone = new Vector(Dimension);
        for (int i = 0; i < Dimension; ++i)
            _clone[i] = this[i];
        return _clone;
    }

    public double this[int row]
    {
        get => this[row, 0];
        set => this[row, 0] = value;
    }

    public int Dimension => Rows;

    #region operators

    public static Vector operator +(Vector v1, Vector v2)
    {
        // Unequal dimensions throw here. Subtraction is routed through this operator, so it gets
        // the same check.
        if (v1.Dimension != v2.Dimension)
            throw new ArgumentException();

        Vector _sum = (Vector)v1.Clone();
        for (int i = 0; i < v1.Dimension; ++i)
            _sum[i] = _sum[i] + v2[i];
        return _sum;
    }

    public static Vector operator -(Vector v1, Vector v2) => v1 + -1.0 * v2;

    /// <summary>
    /// Scalar product
    /// </summary>
    public static Double operator *(Vector v1, Vector v2) => (v1.Transposed * v2).Get(0, 0);

    /// <summary>
    /// Matrix product
    /// </summary>
    public static Matrix operator %(Vector v1, Vector v2) => v1 * v2.Transposed;

    /// <summary>
    /// The clone only supplies a vector of the right dimension, because every entry is then
    /// overwritten. For example, (1, 2) * 3 gives (3, 6).
    /// </summary>
    public static Vector operator *(Vector v, Double d)
    {
        Vector _product = (Vector)v.Clone();
        for (int i = 0; i < v.Dimension; ++i)
            _product[i] = v[i] * d;
        return _product;
    }

    public static Vector operator *(Double d, Vector v) => v * d;

    #endregion operators
}
