using System;
using Brimeto.Geodetic.Math;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// This class defines a spinor, which is a dual vector to a bivector. 
    /// A spinor is sometimes referred to as a half vector, because it is defined using half of a geometrical arc.
    /// </summary>
    public struct Spinor3D : IVector3D
    {
        /// <summary>
        /// The scalar part of the spinor, also called the rotoreflection, which is the projection of the spinor onto the scalars.
        /// </summary>
        public double scalar;

        /// <summary>
        /// The first element of the vector part of the spinor. This is noramlly associated with the first coordinate.
        /// </summary>
        public double f;

        /// <summary>
        /// The second element of the vector part of the spinor. This is noramlly associated with the second coordinate.
        /// </summary>
        public double g;

        /// <summary>
        /// The third element of the vector part of the spinor. This is noramlly associated with the third coordinate.
        /// </summary>
        public double h;

        /// <summary>
        /// Create a new rotor from an existing rotor.
        /// </summary>
        /// <param name="spinor">The spinor that will be used to initialize the new spinor.</param>
        public Spinor3D(Spinor3D spinor)
        {
            scalar = spinor.scalar;
            f = spinor.f;
            g = spinor.g;
            h = spinor.h;
        }

        /// <summary>
        /// Create a new rotor from the specified values
        /// </summary>
        /// <param name="scalar">The scalar component of the spinor.</param>
        /// <param name="f">The first element of the vector component of the spinor.</param>
        /// <param name="g">The second element of the vector component of the spinor.</param>
        /// <param name="h">The third element of the vector component of the spinor.</param>
        public Spinor3D(double scalar, double f, double g, double h)
        {
            this.scalar = scalar;
            this.f = f;
            this.g = g;
            this.h = h;
        }

        /// <summary>
        /// Create a new spinor using the specified scalar and array vector.
        /// </summary>
        /// <param name="scalar">The scalar component of the spinor.</param>
        /// <param name="values">The components of the vector part of the spinor in an array. Note that the array cannot be null.</param>
        public Spinor3D(double scalar, double[] values)
            : this(scalar, values[0], values[1], values[2])
        {

        }

        /// <summary>
        /// Create a new spinor using the specified bivector part.
        /// </summary>
        /// <param name="biVector">The bivector to be used to initialize the spinor.</param>
        public Spinor3D(BiVector3D biVector)
            :this(Spinor3D.Exponential(0.5 * biVector))
        {
            
        }

        /// <summary>
        /// Create a new spinor using the specified scalar and bivector part.
        /// </summary>
        /// <param name="scalar">The scalar component of the spinor.</param>
        /// <param name="biVector">The bivector to be used to initialize the spinor.</param>
        public Spinor3D(double scalar, BiVector3D biVector)
            : this(scalar, biVector.f, biVector.g, biVector.h)
        {
        }

        /// <summary>
        /// Gets or sets the scalar part of the rotor.
        /// </summary>
        /// <returns>The scalar part of the rotor.</returns>
        public double Scalar
        {
            get
            {
                return scalar;
            }
            set
            {
                scalar = value;
            }
        }

        /// <summary>
        /// Gets the bivector of the spinor.
        /// </summary>
        /// <value>The bivector of the spinor.</value>
        public BiVector3D BiVector
        {
            get
            {
                return new BiVector3D(f, g, h);
            }
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public bool IsValid
        {
            get
            {
                // A NaN in any of the four components makes the spinor invalid; infinities still
                // count as valid.
                return (!Double.IsNaN(scalar)) && Vector3D.Valid(this);
            }
        }

        /// <summary>
        /// Gets the reverse of the spinor.
        /// </summary>
        /// <value>The reverse of the spinor.</value>
        public Spinor3D Reverse
        {
            get
            {
                return new Spinor3D(scalar, -f, -g, -h);
            }
        }

        /// <summary>
        /// Gets the counter-clockwise rotation matrix of the Spinor.
        /// </summary>
        /// <value>The CCW matrix.</value>
        public double[,] MatrixCCW
        {
            get
            {
                // The reverse negates the bivector part, so its clockwise matrix is the transpose
                // of this one's, which gives the counter-clockwise rotation.
                return Reverse.MatrixCW;
            }
        }

        /// <summary>
        /// Gets the clockwise rotation matrix of the Spinor. An invalid spinor gives the identity matrix.
        /// </summary>
        /// <value>The CW matrix.</value>
        public double[,] MatrixCW
        {
            get
            {
                // A new array is built on every read, so callers may change the returned matrix
                // without touching the spinor.
                double[,] matrix = new double[3, 3];

                // An invalid spinor yields the identity matrix, so rotating by it leaves vectors
                // unchanged instead of filling them with NaN.
                if (IsValid)
                {
                    double s2 = scalar * scalar;
                    double f2 = f * f;
                    double g2 = g * g;
                    double h2 = h * h;

                    double fg = f * g;
                    double sf = scalar * f;
                    double gh = g * h;
                    double sg = scalar * g;
                    double fh = f * h;
                    double sh = scalar * h;

                    // The diagonal is built from squared terms only, so a spinor and its negation
                    // give the same matrix. Worked example: scalar 1 with f, g and h all 0 gives
                    // the identity.
                    matrix[0, 0] = s2 + f2 - g2 - h2;
                    matrix[1, 1] = s2 - f2 + g2 - h2;
                    matrix[2, 2] = s2 - f2 - g2 + h2;

                    // The entry above the diagonal adds the scalar cross term and its mirror entry
                    // below subtracts it, so the two differ only in the sign of that term.
                    matrix[0, 1] = 2.0 * (fg + sh);
                    matrix[1, 2] = 2.0 * (gh + sf);
                    matrix[2, 0] = 2.0 * (fh + sg);

                    // These are the mirror entries of the three above them. Swapping which of a
                    // pair adds and which subtracts the cross term transposes the matrix and
                    // reverses the sense of rotation.
                    matrix[1, 0] = 2.0 * (fg - sh);
                    matrix[2, 1] = 2.0 * (gh - sf);
                    matrix[0, 2] = 2.0 * (fh - sg);
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            matrix[i, j] = i == j ? 1.0 : 0.0;
                        }
                    }
                }

                return matrix;
            }
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="Spinor3D"/> object.
        /// </summary>
        /// <returns>
        /// A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // This sums the default struct hash with the hash of each component.
            return base.GetHashCode() + scalar.GetHashCode() + f.GetHashCode() + g.GetHashCode() + h.GetHashCode();
        }

        /// <summary>
        /// Gets the magnitude of the spinor.
        /// </summary>
        /// <value>The magnitude of the spinor.</value>
        public double Magnitude
        {
            get
            {
                // The magnitude is the square root of the sum of all four squared components.
                // Worked example: (1, 1, 1, 1) gives 2.
                return Math.Sqrt(scalar * scalar + Vector3D.InnerProduct(this, this));
            }
        }

        /// <summary>
        /// Gets the angle of the spinor.
        /// </summary>
        /// <returns>The angle of the spinor.</returns>
        public BiVector3D GetAngle()
        {
            // The logarithm carries the half-angle, so doubling its bivector gives the full
            // rotation angle. Worked example: a spinor with scalar cos(0.5) and bivector
            // (sin(0.5), 0, 0) gives an angle bivector of (1, 0, 0).
            return 2 * this.Logarithm().BiVector;
        }

        /// <summary>
        /// Performs the exponential operation on the specified bi-vector, giving a Spinor
        /// </summary>
        /// <param name="biVector">The bivector.</param>
        /// <returns>The spinor given by the exponential of the bivector.</returns>
        public static Spinor3D Exponential(BiVector3D biVector)
        {
            double mag = biVector.Magnitude;
            // This threshold is the smallest normal double. Any bivector below it returns the
            // identity spinor, which keeps the division by its magnitude below from running.
            if (mag < 2.2250738585072014E-308)
            {
                return new Spinor3D(1, BiVector3D.Zero);
            }
            // The unit bivector is scaled by sin(mag) and the scalar is cos(mag). Worked example:
            // a bivector (pi/2, 0, 0) gives scalar about 0 and bivector (1, 0, 0).
            return new Spinor3D(Math.Cos(mag), 1.0 / mag * Math.Sin(mag) * biVector );
        }

        /// <summary>
        /// Performs the logarithm operation on the spinor.
        /// </summary>
        /// <returns>The logarithm of the spinor.</returns>
        public Spinor3D Logarithm()
        {
            double cosine;
            double angle;
            BiVector3D biVector = this.BiVector;

            // Negating the bivector's self-product yields a non-negative square, so the square
            // root gives the bivector magnitude. This only holds if the BiVector3D product returns
            // the negated squared length.
            cosine = Math.Sqrt(-biVector * biVector);
            // For a near-zero bivector, a positive scalar returns the identity. A negative scalar
            // gives a 180-degree rotation whose axis cannot be recovered, so an invalid result is
            // returned.
            if(cosine < 2.2250738585072014E-15)
            {
                if (scalar < 0)
                {
                    return new Spinor3D(Double.NaN, BiVector3D.Invalid);
                }
                return new Spinor3D(1, BiVector3D.Zero);
            }
            // Atan2 uses the sign of the scalar to put the half-angle anywhere from 0 to pi.
            angle = Math.Atan2(cosine, this.Scalar);
            // The variable is reused here as the factor that rescales the bivector to a length
            // equal to the half-angle.
            cosine = angle/cosine;

            // The scalar part of the result is the log of the magnitude, so it is 0 for a unit
            // spinor.
            return new Spinor3D(Math.Log(this.Magnitude), biVector*cosine);
        }

        /// <summary>
        /// Rotates the specified vector counter-clockwise using the spinor.
        /// </summary>
        /// <param name="vector">The vector to rotate.</param>
        /// <returns>The rotated vector, or the vector itself if the spinor is invalid.</returns>
        public Vector3D RotateCCW(Vector3D vector)
        {
            Vector3D result = vector;
            if (IsValid)
            {
                // The reverse is placed on the left and this spinor on the right. Only the vector
                // part of the sandwich product is kept; for a unit spinor its trivector part comes
                // out as 0.
                result = (Reverse & vector & this).Vector;
            }
            return result;
        }

        /// <summary>
        /// Implements the Geometric Product operator on a spinor and scalar.
        /// </summary>
        /// <param name="lhs">The spinor.</param>
        /// <param name="rhs">The scalar.</param>
        /// <returns>The product of the spinor and the scalar.</returns>
        public static Spinor3D operator *(Spinor3D lhs, double rhs)
        {
            // The scalar is applied to all four components, so multiplying by -1 gives the same
            // result as unary negation.
            return new Spinor3D(lhs.scalar * rhs, lhs.BiVector * rhs);
        }

        /// <summary>
        /// Implements the Scalar Multiplication operator on a spinor and scalar.
        /// </summary>
        /// <param name="lhs">The scalar.</param>
        /// <param name="rhs">The rotor.</param>
        /// <returns>The product of the spinor and the scalar.</returns>
        public static Spinor3D operator *(double lhs, Spinor3D rhs)
        {
            return new Spinor3D(rhs.scalar * lhs, rhs.BiVector * lhs);
        }

        /// <summary>
        /// Implements the Geometric Product operator a spinor and a vector, giving a spinor dual.
        /// </summary>
        /// <param name="lhs">The spinor.</param>
        /// <param name="rhs">The vector.</param>
        /// <returns>The product of the spinor and the vector.</returns>
        public static SpinorDual3D operator &(Spinor3D lhs, Vector3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);

            // The vector part combines scalar times vector with the outer product. The trivector
            // is the inner product of the spinor's bivector part with the vector.
            return new SpinorDual3D(lhs.Scalar * rhs.f + outer[0], lhs.Scalar * rhs.g + outer[1], 
                lhs.Scalar * rhs.h + outer[2], Vector3D.InnerProduct(lhs, rhs));
        }

        /// <summary>
        /// Implements the geometric product operator on a spinor and a bivector, giving a spinor.
        /// </summary>
        /// <param name="lhs">The spinor.</param>
        /// <param name="rhs">The bivector.</param>
        /// <returns>The product of the spinor and the bivector.</returns>
        public static Spinor3D operator &(Spinor3D lhs, BiVector3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);
            // The scalar of the result is the negated inner product, because each bivector squares
            // to -1.
            return new Spinor3D(-Vector3D.InnerProduct(lhs, rhs), lhs.Scalar * rhs.f + outer[0], lhs.Scalar * rhs.g + outer[1],
                lhs.Scalar * rhs.h + outer[2]);
        }

        /// <summary>
        /// Implements the geometric product operator on two spinors.
        /// </summary>
        /// <param name="lhs">The first spinor.</param>
        /// <param name="rhs">The second spinor.</param>
        /// <returns>The product of the two spinors.</returns>
        public static Spinor3D operator &(Spinor3D lhs, Spinor3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);
            // This is the quaternion-style product; it is not commutative, because only the outer
            // term changes sign when the operands are swapped.
            return new Spinor3D(lhs.Scalar * rhs.Scalar - Vector3D.InnerProduct(lhs, rhs), 
                lhs.Scalar * rhs.f + lhs.f * rhs.Scalar + outer[0], lhs.Scalar * rhs.g + lhs.g * rhs.Scalar + outer[1],
                lhs.Scalar * rhs.h + lhs.h * rhs.Scalar + outer[2]);
        }


        /// <summary>
        /// Implements the Dot-product operator on a spinor and a Spinor-dual, producing a new spinor-dual.
        /// </summary>
        /// <param name="lhs">The spinor.</param>
        /// <param name="rhs">The spinor-dual.</param>
        /// <returns>The product of the spinor and spinor-dual.</returns>
        public static SpinorDual3D operator &(Spinor3D lhs, SpinorDual3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);
            return new SpinorDual3D(lhs.Scalar * rhs.f - lhs.f * rhs.TriVector + outer[0],
                lhs.Scalar * rhs.g - lhs.g * rhs.TriVector + outer[1],
                lhs.Scalar * rhs.h - lhs.h * rhs.TriVector + outer[2],
                lhs.Scalar * rhs.TriVector + Vector3D.InnerProduct(lhs, rhs));
        }

        /// <summary>
        /// Implements the addition operator on a spinor and a spinor for purposes of interpolation. This is not a Dual-Quaternion addition operator.
        /// </summary>
        /// <param name="lhs">The spinor to be added.</param>
        /// <param name="rhs">The spinor we will be adding to.</param>
        /// <returns>The sum of two spinors. This sum is generally not a new spinor. Unlike quaternions, added spinors change
        /// the vector part of the spinor.</returns>
        public static Spinor3D operator +(Spinor3D lhs, Spinor3D rhs)
        {
            // The sum of two unit spinors is generally not unit length; divide by its Magnitude
            // before using it as a rotation.
            return new Spinor3D(lhs.Scalar + rhs.Scalar, lhs.f + rhs.f, lhs.g + rhs.g, lhs.h + rhs.h);
        }

        /// <summary>
        /// Implements the Subtraction operator on a spinor and a spinor for purposes of interpolation. This is not a Dual-Quaternion subtraction operator.
        /// </summary>
        /// <param name="lhs">The spinor to be subtracted. </param>
        /// <param name="rhs">The spinor to subtract the spinor from.</param>
        /// <returns>The difference of two spinors. This sum is generally not a new spinor. Unlike quaternions, added spinors change
        /// the vector part of the spinor.</returns>
        public static Spinor3D operator -(Spinor3D lhs, Spinor3D rhs)
        {
            return new Spinor3D(lhs.Scalar - rhs.Scalar, lhs.f - rhs.f, lhs.g - rhs.g, lhs.h - rhs.h);
        }

        /// <summary>
        /// Implements the Negative operator on a spinor.
        /// </summary>
        /// <param name="rhs">The spinor to be subtracted.</param>
        /// <returns>The negative of the rotor.</returns>
        public static Spinor3D operator -(Spinor3D rhs)
        {
            return new Spinor3D(-rhs.scalar, -rhs.f, -rhs.g, -rhs.h);
        }

        /// <summary>
        /// Returns the <see cref="System.String" /> representation of the spinor.
        /// </summary>
        /// <returns>The <see cref="System.String" /> representation of the rotor.</returns>
        public override string ToString()
        {
            return String.Format("Scalar:{0} {1}", scalar, BiVector);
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
            private set
            {
                f = value;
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
            private set
            {
                g = value;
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
            private set
            {
                h = value;
            }
        }
    }
}
