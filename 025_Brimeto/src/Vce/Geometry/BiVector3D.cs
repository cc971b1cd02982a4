using System;
using Brimeto.Geodetic.Math;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// This class defines a bivector: an oriented plane whose magnitude is an angle. Lens angles and the
    /// bivector parts of spinors are of this type.
    /// </summary>
    public struct BiVector3D : IVector3D
    {
        /// <summary>
        /// The first element of the bivector.
        /// </summary>
        public double f;

        /// <summary>
        /// The second element of the bivector.
        /// </summary>
        public double g;

        /// <summary>
        /// The third element of the bivector.
        /// </summary>
        public double h;

        /// <summary>
        /// The zero bivector.
        /// </summary>
        public static readonly BiVector3D Zero = new BiVector3D(0.0, 0.0, 0.0);

        /// <summary>
        /// The invalid bivector, with NaN elements.
        /// </summary>
        public static readonly BiVector3D Invalid = new BiVector3D(Double.NaN, Double.NaN, Double.NaN);

        /// <summary>
        /// Create a new bivector from the specified values.
        /// </summary>
        public BiVector3D(double f, double g, double h)
        {
            this.f = f;
            this.g = g;
            this.h = h;
        }

        /// <summary>
        /// Create a new bivector from an existing bivector.
        /// </summary>
        public BiVector3D(BiVector3D biVector)
            : this(biVector.f, biVector.g, biVector.h)
        {
        }

        /// <summary>
        /// Create a new bivector from an array of three values.
        /// </summary>
        public BiVector3D(double[] values)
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
        /// Determines whether this bivector is valid (has no NaN element).
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Vector3D.Valid(this);
            }
        }

        /// <summary>
        /// Gets the magnitude of the bivector.
        /// </summary>
        public double Magnitude
        {
            get
            {
                return Vector3D.GetMagnitude(this);
            }
        }

        /// <summary>
        /// Gets the bivector of unit magnitude in the same plane, or NaN elements for a zero bivector.
        /// </summary>
        public BiVector3D Direction
        {
            get
            {
                return new BiVector3D(Vector3D.GetDirection(this));
            }
        }

        /// <summary>
        /// Returns a copy of the bivector.
        /// </summary>
        public BiVector3D Clone()
        {
            return new BiVector3D(this);
        }

        public static BiVector3D operator +(BiVector3D lhs, BiVector3D rhs)
        {
            return new BiVector3D(lhs.f + rhs.f, lhs.g + rhs.g, lhs.h + rhs.h);
        }

        public static BiVector3D operator -(BiVector3D lhs, BiVector3D rhs)
        {
            return new BiVector3D(lhs.f - rhs.f, lhs.g - rhs.g, lhs.h - rhs.h);
        }

        public static BiVector3D operator -(BiVector3D biVector)
        {
            return new BiVector3D(-biVector.f, -biVector.g, -biVector.h);
        }

        public static BiVector3D operator *(double lhs, BiVector3D rhs)
        {
            return new BiVector3D(lhs * rhs.f, lhs * rhs.g, lhs * rhs.h);
        }

        public static BiVector3D operator *(BiVector3D lhs, double rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// Implements the inner product of two bivectors. Each unit bivector squares to -1, so the
        /// product is the negated inner product of the elements.
        /// </summary>
        public static double operator *(BiVector3D lhs, BiVector3D rhs)
        {
            return -Vector3D.InnerProduct(lhs, rhs);
        }

        public static BiVector3D operator /(BiVector3D biVector, double scalar)
        {
            return (1.0 / scalar) * biVector;
        }

        /// <summary>
        /// Implements the geometric product of two bivectors, giving a spinor: the same product as a
        /// spinor with no scalar part and the right-hand bivector.
        /// </summary>
        public static Spinor3D operator &(BiVector3D lhs, BiVector3D rhs)
        {
            return new Spinor3D(0.0, lhs) & rhs;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BiVector3D))
            {
                return false;
            }
            BiVector3D other = (BiVector3D)obj;
            return f == other.f && g == other.g && h == other.h;
        }

        public override int GetHashCode()
        {
            return f.GetHashCode() ^ g.GetHashCode() ^ h.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("BiVector:({0}, {1}, {2})", f, g, h);
        }
    }
}
