using System;
using Brimeto.Geodetic.Math;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// This class defines a vector (plain 3D vector). A rotor will only rotate vectors which have been converted to this type.
    /// </summary>
    public struct Vector3D : IVector3D
    {
        /// <summary>
        /// The first element of the vector.
        /// </summary>
        public double f;

        /// <summary>
        /// The second element of the vector.
        /// </summary>
        public double g;   

        /// <summary>
        /// The third element of the vector.
        /// </summary>
        public double h;

        /// <summary>
        /// Calculates the cross product of two vectors.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The cross product of the two vectors.</returns>
        public static Vector3D CrossProduct(ref Vector3D vector1, ref Vector3D vector2)
        {
            Vector3D result;
            // This is the standard right-handed cross product. Worked example: (1, 0, 0) crossed
            // with (0, 1, 0) gives (0, 0, 1).
            result.f = vector1.g * vector2.h - vector1.h * vector2.g;
            result.g = vector1.h * vector2.f - vector1.f * vector2.h;
            result.h = vector1.f * vector2.g - vector1.g * vector2.f;
            return result;
        }

        /// <summary>
        /// Calculates the dot product of two vectors.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The dot product of the two vectors.</returns>
        public static double DotProduct(ref Vector3D vector1, ref Vector3D vector2)
        {
            return vector1.f * vector2.f + vector1.g * vector2.g + vector1.h * vector2.h;
        }

        /// <summary>
        /// Determines whether X, Y and Z are all valid, which indicates a three-dimensional vector.
        /// </summary>
        /// <value><c>true</c> if this instance is 3D; otherwise, <c>false</c>.</value>
        public bool Is3D
        {
            get
            {
                return (!Double.IsNaN(f)) && (!Double.IsNaN(g)) && (!Double.IsNaN(h));
            }
        }

        /// <summary>
        /// Gets the vector as a math vector.
        /// </summary>
        /// <value>The vector.</value>
        public Vector Vector
        {
            get
            {
                return new Vector(new double[] { f, g, h });
            }
        }

        /// <summary>
        /// Implements the unary negation operator for a particular vector.
        /// </summary>
        /// <param name="vector">The vector to be negated.</param>
        /// <returns>The negated vector.</returns>
        public static Vector3D operator -(Vector3D vector)
        {
            return new Vector3D(-vector.f, -vector.g, -vector.h);
        }

        /// <summary>
        /// Implements the subtraction operator for two vectors.
        /// </summary>
        /// <param name="lhs">The vector to be subtracted.</param>
        /// <param name="rhs">The vector to be subtracted from.</param>
        /// <returns>The result of the subtraction, giving the vector.</returns>
        public static Vector3D operator -(Vector3D lhs, Vector3D rhs)
        {
            return new Vector3D(lhs.f - rhs.f, lhs.g - rhs.g, lhs.h - rhs.h);
        }

        /// <summary>
        /// Implements the addition operator for two vectors.
        /// </summary>
        /// <param name="lhs">The first addend vector.</param>
        /// <param name="rhs">The second addend vector.</param>
        /// <returns>The sum of the vectors.</returns>
        public static Vector3D operator +(Vector3D lhs, Vector3D rhs)
        {
            return new Vector3D(lhs.f + rhs.f, lhs.g + rhs.g, lhs.h + rhs.h);
        }

        /// <summary>
        /// Implements the Dot product operator on two vectors. If either is not three-dimensional,
        /// only the first two components are used.
        /// </summary>
        /// <param name="lhs">The first vector.</param>
        /// <param name="rhs">The second vector.</param>
        /// <returns>The dot-product of the two vectors.</returns>
        public static double operator *(Vector3D lhs, Vector3D rhs)
        {
            // If either vector has a NaN component, only the X and Y terms are used, so a 2D
            // vector whose Z is NaN still gives a finite result.
            if (lhs.Is3D && rhs.Is3D)
            {
                return DotProduct(ref lhs, ref rhs);
            }
            return lhs.f * rhs.f + lhs.g * rhs.g;
        }

        /// <summary>
        /// Implements the Cross-product operator on two Vectors, both of which are assumed to be three-dimensional 
        /// vectors.
        /// </summary>
        /// <param name="lhs">The first vector.</param>
        /// <param name="rhs">The second vector.</param>
        /// <returns>Returns the cross-product of the two vectors.</returns>
        public static Vector3D operator ^(Vector3D lhs, Vector3D rhs)
        {
            return CrossProduct(ref lhs, ref rhs);
        }

        /// <summary>
        /// Implements the Exterior product operator which is equivalent to performing a cross product on two vectors.
        /// It results in a Bivector 
        /// </summary>
        /// <param name="lhs">The first vector.</param>
        /// <param name="rhs">The second vector.</param>
        /// <returns>Returns the Cross Product of the Vectors, which is a Bivector.</returns>
        public static Matrix operator %(Vector3D lhs, Vector3D rhs)
        {
            return lhs.Vector % rhs.Vector;
        }

        /// <summary>
        /// Implements the multiplicative operator for a vector on left and scalar on right.
        /// </summary>
        /// <param name="lhs">The scalar to be multiplied.</param>
        /// <param name="rhs">The vector which the scalar is to be multiplied with.</param>
        /// <returns>The product of the scalar and vector.</returns>
        public static Vector3D operator *(double lhs, Vector3D rhs)
        {
            return new Vector3D(lhs * rhs.f, lhs * rhs.g, lhs * rhs.h);
        }

        /// <summary>
        /// Implements the multiplicative operator for a vector on the left and scalar on right.
        /// </summary>
        /// <param name="lhs">The vector to be multiplied.</param>
        /// <param name="rhs">The scalar that the vector is to be multiplied with.</param>
        /// <returns>The product of the vector and scalar.</returns>
        public static Vector3D operator *(Vector3D lhs, double rhs)
        {
            return new Vector3D(lhs.f * rhs, lhs.g * rhs, lhs.h * rhs);
        }

        /// <summary>
        /// Implements the division operator using a vector and scalar.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scalar">The scalar.</param>
        /// <returns>The result of the division of the vector by the scalar.</returns>
        public static Vector3D operator /(Vector3D vector, double scalar)
        {
            // Dividing by zero gives infinities, or NaN for zero components, and never throws.
            double scale = 1.0 / scalar;
            return new Vector3D(vector.f * scale, vector.g * scale, vector.h * scale);
        }

        /// <summary>
        /// Implements the vector wedge operator which gives a spinor. A spinor's scalar part contains the negative
        /// of the inner dot product and the bivector part contains the separating Bivector between the two
        /// vectors.
        /// </summary>
        /// <param name="lhs">The first vector.</param>
        /// <param name="rhs">The second vector.</param>
        /// <returns>The spinor between the two vectors.</returns>
        public static Spinor3D operator &(Vector3D lhs, Vector3D rhs)
        {
            // The outer product takes rhs first, so the bivector part is lhs crossed with rhs.
            // The scalar is the dot product, not its negation.
            return new Spinor3D(lhs * rhs, Vector3D.OuterProduct(rhs, lhs));
        }

        /// <summary>
        /// Implements the vector-bivector wedge operator which gives a spinor-dual. A spinor-dual's vector part contains the inner product
        /// of the vector with the bivector but yields a quadvector which we do not need to incorporate into the result.
        /// The triVector is equal to the magnitude of the vector-bivector multiplied by the single vector of the dual.
        /// </summary>
        /// <param name="lhs">The vector.</param>
        /// <param name="rhs">The bivector.</param>
        /// <returns>The spinor-dual between the two vectors.</returns>
        public static SpinorDual3D operator &(Vector3D lhs, BiVector3D rhs)
        {
            // The vector part is the outer product of the vector and the bivector, and the
            // trivector is their inner product.
            return new SpinorDual3D(Vector3D.OuterProduct(lhs, rhs), Vector3D.InnerProduct(lhs, rhs));
        }

        /// <summary>
        /// Implements the Dot-product operator for a vector and spinor giving a spinor dual.
        /// </summary>
        /// <param name="lhs">The vector.</param>
        /// <param name="rhs">The spinor.</param>
        /// <returns>The spinor dual.</returns>
        public static SpinorDual3D operator &(Vector3D lhs, Spinor3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);
            return new SpinorDual3D(lhs.f * rhs.scalar + outer[0], lhs.g * rhs.scalar + outer[1],
                lhs.h * rhs.scalar + outer[2], Vector3D.InnerProduct(lhs, rhs));
        }

        /// <summary>
        /// Create a new vector using the specified values.
        /// </summary>
        /// <param name="f">The first element of the vector.</param>
        /// <param name="g">The second element of the vector.</param>
        /// <param name="h">The third element of the vector.</param>
        public Vector3D(double f, double g, double h)
        {
            this.f = f;
            this.g = g;
            this.h = h;
        }

        /// <summary>
        /// Creates a new Vector3D using an array with size 3.
        /// </summary>
        /// <param name="values">3-Element array with the parameters of the vector.</param>
        public Vector3D(double[] values)
            : this(values[0], values[1], values[2])
        {
        }

        /// <summary>
        /// Gets the X component
        /// </summary>
        public double X
        {
            get
            {
                return f;
            }
        }

        /// <summary>
        /// Gets the Y component
        /// </summary>
        public double Y
        {
            get
            {
                return g;
            }
        }

        /// <summary>
        /// Gets the Z component
        /// </summary>
        public double Z
        {
            get
            {
                return h;
            }
        }

        /// <summary>
        /// Determines whether this vector is valid or not.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get
            {
                return Vector3D.Valid(this);
            }
        }

        /// <summary>
        /// Gets the magnitude of the vector.
        /// </summary>
        /// <value>The magnitude of the vector.</value>
        public double Magnitude
        {
            get
            {
                return Vector3D.GetMagnitude(this);
            }
        }

        /// <summary>
        /// Gets the direction of the vector.
        /// </summary>
        /// <value>The direction of the vector.</value>
        public Vector3D Direction
        {
            get
            {
                // A zero or NaN vector gives a direction of (NaN, NaN, NaN), which IsValid reports
                // as invalid.
                return new Vector3D(GetDirection(this));
            }
        }

        /// <summary>
        /// Gets the dual (or orthogonal) BiVector.
        /// </summary>
        /// <value>The dual BiVector.</value>
        public BiVector3D Dual
        {
            get
            {
                return new BiVector3D(f, g, h);
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="comparison">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object comparison)
        {
            if (!(comparison is Vector3D))
            {
                return false;
            }
            return Equals(this, (Vector3D)comparison);
        }

        /// <summary>
        /// Gets a 32-bit hash value for this instance.
        /// </summary>
        /// <returns>A hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Equals is tolerant but this hash uses the exact component values, so vectors that
            // compare equal can hash differently.
            return base.GetHashCode() + f.GetHashCode() + g.GetHashCode() + h.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return String.Format("Vector:{0}, {1}, {2}", f, g, h);
        }

        /// <summary>
        /// Determines whether the specified vector is valid.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns><c>true</c> if the vector is valid; otherwise, <c>false</c>.</returns>
        public static bool Valid(IVector3D vector)
        {
            // This takes any IVector3D, so spinors and spinor duals are checked on their X, Y and
            // Z only.
            return (!Double.IsNaN(vector.X)) && (!Double.IsNaN(vector.Y)) && (!Double.IsNaN(vector.Z));
        }

        /// <summary>
        /// Determines whether two vectors are equal.
        /// </summary>
        /// <param name="vec1">The first vector.</param>
        /// <param name="vec2">The second vector.</param>
        /// <returns><c>true</c> if the specified vector is equal to the current vector; otherwise, <c>false</c>.</returns>
        public static bool Equals(IVector3D vec1, IVector3D vec2)
        {
            // Each axis is compared to 13 significant digits with an absolute tolerance of 1E-12,
            // so near-equal values compare as equal.
            return (DoubleComparer.Equals(vec1.X, vec2.X, DoubleComparer.SignificantDigits._13, 1E-12) &&
                DoubleComparer.Equals(vec1.Y, vec2.Y, DoubleComparer.SignificantDigits._13, 1E-12) &&
                DoubleComparer.Equals(vec1.Z, vec2.Z, DoubleComparer.SignificantDigits._13, 1E-12));
        }


        /// <summary>
        /// Gets a zero vector (0, 0, 0)
        /// </summary>
        /// <value>A new vector with with X, Y and Z components assigned to zero.</value>
        public static Vector3D Zero
        {
            get
            {
                return new Vector3D(0, 0, 0);
            }
        }

        /// <summary>
        /// Gets an invalid vector (NaN, NaN, NaN).
        /// </summary>
        /// <value>An invalid vector with X, Y and Z components assigned to Double.NaN</value>
        public static Vector3D Invalid
        {
            get
            {
                return new Vector3D(Double.NaN, Double.NaN, Double.NaN);
            }
        }

        /// <summary>
        /// Calculates the inner product of two vectors.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The inner product of the two vectors.</returns>
        public static double InnerProduct(IVector3D vector1, IVector3D vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
        }


        /// <summary>
        /// Calculates the outer product of two vectors.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>An array containing the outer product of the two vectors.</returns>
        public static double[] OuterProduct(IVector3D vector1, IVector3D vector2)
        {
            // The components are ordered so that the result is the negation of the standard cross
            // product of vector1 and vector2. Worked example: (1, 0, 0) and (0, 1, 0) give (0, 0,
            // -1).
            return new double[] { vector1.Z * vector2.Y - vector1.Y * vector2.Z,
                vector1.X * vector2.Z - vector1.Z * vector2.X,
                vector1.Y * vector2.X - vector1.X * vector2.Y };
        }

        /// <summary>
        /// Gets the magnitude of a specified vector
        /// </summary>
        /// <param name="vector">The vector for which to get the magnitude</param>
        /// <returns>The magnitude of the vector</returns>
        public static double GetMagnitude(IVector3D vector)
        {
            return Math.Sqrt(InnerProduct(vector, vector));
        }

        /// <summary>
        /// Gets the direction of the specified vector.
        /// </summary>
        /// <param name="vector">The vector for which to get the direction.</param>
        /// <returns>A vector of unit length in the direction of the specified vector, or NaN values if the
        /// magnitude is invalid or too small.</returns>
        public static double[] GetDirection(IVector3D vector)
        {
            double magnitude = GetMagnitude(vector);
            if (!Double.IsNaN(magnitude))
            {
                // A magnitude that is zero or NaN falls through to a NaN result instead of being
                // divided by.
                if (magnitude > Double.Epsilon)
                {
                    double normalize = 1.0/magnitude;
                    // Worked example: (3, 0, 4) has magnitude 5 and gives (0.6, 0, 0.8).
                    return new double[] { normalize * vector.X, normalize * vector.Y, normalize * vector.Z };
                }
            }
            return new double[] { Double.NaN, Double.NaN, Double.NaN };
        }
    }
}
