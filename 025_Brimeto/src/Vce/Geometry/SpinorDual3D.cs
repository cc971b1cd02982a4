using System;
using Brimeto.Geodetic.Math;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// This class defines the dual of a spinor which is normally used to create a rigid body line through the spinor.
    /// </summary>
    public class SpinorDual3D : IVector3D
    {
        /// <summary>
        /// The first component of the spinor dual's vector part.
        /// </summary>
        public double f;

        /// <summary>
        /// The second component of the spinor dual's vector part.
        /// </summary>
        public double g;

        /// <summary>
        /// The third component of the spinor dual's vector part.
        /// </summary>
        public double h;

        /// <summary>
        /// The triVector component of the spinor dual.
        /// </summary>
        public double triVector;

        /// <summary>
        /// Create a new spinor dual using the specified values.
        /// </summary>
        /// <param name="f">The first element of the vector part.</param>
        /// <param name="g">The second element of the vector part.</param>
        /// <param name="h">The third element of the vector part.</param>
        /// <param name="triVector">The triVector of the spinor dual.</param>
        public SpinorDual3D(double f, double g, double h, double triVector)
        {
            this.f = f;
            this.g = g;
            this.h = h;
            this.triVector = triVector;
        }

        /// <summary>
        /// Create a new spinor dual using the specified array of vector parts and a triVector.
        /// </summary>
        /// <param name="values">The vector part values for the spinor dual.</param>
        /// <param name="triVector">The triVector of the spinor dual.</param>
        public SpinorDual3D(double[] values, double triVector)
            : this(values[0], values[1], values[2], triVector)
        {
        }

        /// <summary>
        /// Gets the triVector part of the spinor dual.
        /// </summary>
        /// <value>The triVector part of the spinor dual.</value>
        public double TriVector
        {
            get
            {
                return triVector;
            }
        }

        /// <summary>
        /// Gets the vector part of the spinor-dual.
        /// </summary>
        /// <value>The vector part of the spinor-dual.</value>
        public Vector3D Vector
        {
            get
            {
                // A new Vector3D is returned, so changing it does not change this spinor dual.
                return new Vector3D(f, g, h);
            }
        }


        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="comparison">The object to test for equality.</param>
        /// <returns><c>true</c> if the supplied object is equal to the rotor; otherwise, <c>false</c>.</returns>
        public override bool Equals(object comparison)
        {
            if (comparison is SpinorDual3D)
            {
                // Equality is tolerant: each of the four components is compared to 13 significant
                // digits with an absolute tolerance of 1E-12.
                if (Vector3D.Equals(this, (SpinorDual3D)comparison))
                {
                    return DoubleComparer.Equals(triVector, ((SpinorDual3D)comparison).triVector, DoubleComparer.SignificantDigits._13, 1E-12);
                }
            }
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="SpinorDual3D"/> object.
        /// </summary>
        /// <returns>
        /// A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal instances can still hash differently, because Equals is tolerant while this
            // hash uses exact component values.
            return f.GetHashCode() + g.GetHashCode() + h.GetHashCode() + triVector.GetHashCode();
        }

        /// <summary>
        /// Implements the Cross-product operator on a Spinor with a Spinor-dual, as well as the geometric product.
        /// </summary>
        /// <param name="lhs">The spinor-dual.</param>
        /// <param name="rhs">The spinor.</param>
        /// <returns>The separating spinor-dual of the spinors.</returns>
        public static SpinorDual3D operator &(SpinorDual3D lhs, Spinor3D rhs)
        {
            double[] outer = Vector3D.OuterProduct(lhs, rhs);
            // This mirrors the spinor-times-spinor-dual operator with the operand order swapped,
            // so the outer terms have their signs reversed.
            return new SpinorDual3D(lhs.f * rhs.Scalar - lhs.TriVector * rhs.f + outer[0],
                lhs.g * rhs.Scalar - lhs.TriVector * rhs.g + outer[1],
                lhs.h * rhs.Scalar - lhs.TriVector * rhs.h + outer[2],
                lhs.TriVector * rhs.Scalar + Vector3D.InnerProduct(lhs, rhs));
        }

        /// <summary>
        /// Returns the <see cref="System.String" /> representation of the spinor.
        /// </summary>
        /// <returns>The <see cref="System.String" /> representation of the rotor.</returns>
        public override string ToString()
        {
            return String.Format("{0}, TriVector:{1}", Vector, TriVector);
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

    }
}
