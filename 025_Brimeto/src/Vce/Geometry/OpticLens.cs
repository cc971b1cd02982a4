/*
 * Models a lens as a mapping between object-space angles and image-space angles, both held as
 * planar BiVector3D values. ExitAngle applies the projection chosen by the lens type, scaled by
 * the angular magnification, then adds a radial polynomial term from the distortion array and
 * decentering terms. EntranceAngle inverts that mapping numerically: it seeds an estimate by
 * undoing only the projection, then runs Newton steps whose Jacobian InverseJacobian builds from
 * central differences of ExitAngle. A lens built with the parameterless constructor keeps type
 * Unknown, so IsValid is false and both mappings return BiVector3D.Invalid.
 */
using System;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision;
namespace Brimeto.Vce.Geometry
{
	public class OpticLens
	{
		private const double Tolerance = 1E-12;

		/// <summary>
		/// Lens type, currently we only support Rectilinear(Pinhole) or F-Theta.
		/// </summary>
		public enum LensType
		{
			/// <summary>
			/// mean lens type cannot match F-TAHTA and Rectilinear type.
			/// </summary>
			Unknown,
			/// <summary>
			/// In ExitAngle the image angle is the object angle scaled linearly by the angular
			/// magnification.
			/// </summary>
			Rectilinear,
			/// <summary>
			/// describe how the image in Polar coordinates is distorted when compared 
			/// to the object in Cartesian coordinates. The distortion results from the salient 
			/// feature that all object points projected onto an F-Theta surface experience a point to 
			/// point scale. Field curvature	 exists only at the second order. 
			/// General Optical Design by Donald C. O’Shea Page 254.
			/// </summary>
			FTheta
		}

		private OpticLens.LensType lensType;

		/// <summary>
		/// Odd indices from 3 upward weight successive powers of -r² in ExitAngle; the five-element
		/// default is all zeros.
		/// </summary>
		private double[] lensDistortion = new double[5];

		/// <summary>
		/// Defaults to zero decentering; the constructor rejects any non-zero Z component.
		/// </summary>
		private BiVector3D decenteringAngle = new BiVector3D(0.0, 0.0, 0.0);

		private double angularMagnification = 1.0;

		/// <summary>
		/// Initializes a new instance of the <see cref="OpticLens" /> class.
		/// </summary>
		/// <param name="lensType">The lens type.</param>
		/// <param name="lensDistortion">The lens distortion.</param>
		/// <param name="decenteringAngle">The decentering angle.</param>
		/// <param name="angularMagnification">The angular magnification.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">Arguments are out of range</exception>
		public OpticLens(OpticLens.LensType lensType, double[] lensDistortion, BiVector3D decenteringAngle, double angularMagnification)
		{
			if (decenteringAngle.Z != 0.0)
			{
				throw new ArgumentOutOfRangeException("The decentering angle for the Z axis must be 0.");
			}
			// At least four entries are needed so that index 3, the first radial coefficient
			// ExitAngle reads, exists.
			if (lensDistortion.Length < 4)
			{
				throw new ArgumentOutOfRangeException("The lens distortion parameters are too few.");
			}
			this.lensType = lensType;
			// The array is kept by reference; only the LensDistortion getter hands out copies.
			this.lensDistortion = lensDistortion;
			this.decenteringAngle = decenteringAngle;
			this.angularMagnification = angularMagnification;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpticLens" /> class.
		/// </summary>
		public OpticLens()
		{
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public bool IsValid
		{
			get
			{
				bool distortionValid = true;
				double[] distortion = this.lensDistortion;
				for (int i = 0; i < distortion.Length; i++)
				{
					if (double.IsNaN(distortion[i]))
					{
						distortionValid = false;
						break;
					}
				}
				// Unknown is the enum's default value, so a lens from the parameterless
				// constructor fails here.
				if (this.lensType == OpticLens.LensType.Unknown || !distortionValid)
				{
					return false;
				}
				if (!this.decenteringAngle.IsValid)
				{
					return false;
				}
				return !double.IsNaN(this.angularMagnification);
			}
		}

		public OpticLens.LensType Type
		{
			get
			{
				return this.lensType;
			}
		}

		public double AngularMagnification
		{
			get
			{
				return this.angularMagnification;
			}
		}

		public double[] LensDistortion
		{
			get
			{
				// Returns a copy, so callers cannot alter the stored coefficients through it.
				return (double[])this.lensDistortion.Clone();
			}
		}

		public BiVector3D DecenteringAngle
		{
			get
			{
				return this.decenteringAngle.Clone();
			}
		}

		public BiVector3D ExitAngle(BiVector3D objectAngle)
		{
			if (!this.IsValid || !objectAngle.IsValid)
			{
				return BiVector3D.Invalid;
			}
			double magnitude = objectAngle.Magnitude;
			double negativeSquare = -magnitude * magnitude;
			BiVector3D projected = BiVector3D.Zero;
			// A zero input leaves the projection at zero and skips taking Direction of a zero
			// vector.
			if (!objectAngle.Equals((object)BiVector3D.Zero))
			{
				switch (this.lensType)
				{
					case OpticLens.LensType.Rectilinear:
						projected = this.angularMagnification * objectAngle;
						break;
					case OpticLens.LensType.FTheta:
						// The image angle length is m·atan(r); for example r = 1 and m = 1 give
						// about 0.785 along the input direction.
						projected = this.angularMagnification * Math.Atan(magnitude) * objectAngle.Direction;
						break;
					default:
						throw new InvalidOperationException("The lens type is invalid for this operation.");
				}
			}
			double factor = 0.0;
			double power = negativeSquare;
			// Sums d[3]·(-r²) + d[5]·r⁴ + d[7]·(-r⁶) and so on; with d = {0,0,0,0.1,0} and r = 0.5
			// the factor is 0.1·-0.25 = -0.025, so the radial term is -2.5% of the object angle.
			for (int i = 3; i < this.lensDistortion.Length; i += 2)
			{
				factor += this.lensDistortion[i] * power;
				power *= negativeSquare;
			}
			BiVector3D radial = factor * objectAngle;
			Spinor3D spinor = objectAngle & this.decenteringAngle & objectAngle;
			// The scalar part must stay within double machine epsilon of zero; otherwise the
			// method throws instead of returning a result.
			if (Math.Abs(spinor.Scalar) > 2.220446049250313E-16)
			{
				throw new InvalidOperationException("Decentering angle math error.");
			}
			// Scales with -2r², so on the axis this term adds nothing.
			BiVector3D tangential = 2.0 * negativeSquare * this.decenteringAngle;
			return projected + radial + tangential + spinor.BiVector;
		}

		public BiVector3D EntranceAngle(BiVector3D imageAngle)
		{
			if (!this.IsValid || !imageAngle.IsValid)
			{
				return BiVector3D.Invalid;
			}
			// Zero maps straight to zero, which also keeps InverseJacobian from using a zero-sized
			// difference step.
			if (imageAngle.Equals((object)BiVector3D.Zero))
			{
				return BiVector3D.Zero;
			}
			double magnitude = imageAngle.Magnitude;
			BiVector3D direction = imageAngle.Direction;
			BiVector3D estimate;
			// The seed undoes only the projection and ignores distortion and decentering; the
			// Newton steps below correct for those.
			if (this.lensType == OpticLens.LensType.Rectilinear)
			{
				estimate = imageAngle / this.angularMagnification;
			}
			else if (this.lensType == OpticLens.LensType.FTheta)
			{
				// Image angles no longer than machine epsilon seed at zero.
				if (magnitude <= 2.220446049250313E-16)
				{
					estimate = BiVector3D.Zero;
				}
				else
				{
					estimate = Math.Tan(magnitude / this.angularMagnification) * direction;
				}
			}
			else
			{
				throw new InvalidOperationException("The lens type is undefined.");
			}
			// The square root of epsilon, about 1.5e-8, sets both the relative finite-difference
			// step and the convergence threshold; the threshold is fixed from the seed's length.
			double fracDelta = Math.Sqrt(2.220446049250313E-16);
			double threshold = fracDelta * estimate.Magnitude;
			// At most 25 Newton steps; if the step never falls below the threshold, the last
			// estimate is returned without error.
			for (int iteration = 0; iteration < 25; iteration++)
			{
				double[,] inverse = this.InverseJacobian(estimate, fracDelta);
				BiVector3D residual = imageAngle - this.ExitAngle(estimate);
				// Only X and Y are corrected; the step's Z is always 0.
				BiVector3D step = new BiVector3D(inverse[0, 0] * residual.X + inverse[0, 1] * residual.Y, inverse[1, 0] * residual.X + inverse[1, 1] * residual.Y, 0.0);
				if (step.Magnitude < threshold)
				{
					break;
				}
				estimate += step;
			}
			return estimate;
		}

		private double[,] InverseJacobian(BiVector3D objectAngle, double fracDelta)
		{
			// The difference step is relative to the estimate's length; a length of 0.5 gives
			// about 7.5e-9.
			double delta = objectAngle.Magnitude * fracDelta;
			BiVector3D deltaX = new BiVector3D(delta, 0.0, 0.0);
			BiVector3D deltaY = new BiVector3D(0.0, delta, 0.0);
			double scale = 1.0 / (2.0 * delta);
			// These central differences, divided by 2·delta below, approximate how the exit angle
			// changes along X and along Y.
			BiVector3D differenceX = new BiVector3D(this.ExitAngle(objectAngle + deltaX) - this.ExitAngle(objectAngle - deltaX));
			BiVector3D differenceY = new BiVector3D(this.ExitAngle(objectAngle + deltaY) - this.ExitAngle(objectAngle - deltaY));
			BiVector3D derivativeX = scale * differenceX;
			BiVector3D derivativeY = scale * differenceY;
			double[,] jacobian = new double[,]
			{
				{
					derivativeX.X,
					derivativeX.Y
				},
				{
					derivativeY.X,
					derivativeY.Y
				}
			};
			double determinant = jacobian[0, 0] * jacobian[1, 1] - jacobian[0, 1] * jacobian[1, 0];
			// When this test fails, an all-NaN matrix is returned, which makes the Newton step and
			// the estimate NaN.
			if (!(Math.Abs(determinant) > double.MinValue))
			{
				return new double[,]
				{
					{
						double.NaN,
						double.NaN
					},
					{
						double.NaN,
						double.NaN
					}
				};
			}
			// Uses the 2×2 inverse: swap the diagonal, negate the off-diagonal and divide by the
			// determinant.
			double inverseDeterminant = 1.0 / determinant;
			return new double[,]
			{
				{
					jacobian[1, 1] * inverseDeterminant,
					-jacobian[0, 1] * inverseDeterminant
				},
				{
					-jacobian[1, 0] * inverseDeterminant,
					jacobian[0, 0] * inverseDeterminant
				}
			};
		}

		public override bool Equals(object obj)
		{
			OpticLens opticLens = obj as OpticLens;
			if (opticLens == null)
			{
				return false;
			}
			// The angular magnification is compared here as well.
			if (this.angularMagnification != opticLens.angularMagnification)
			{
				return false;
			}
			if (!this.decenteringAngle.Equals((object)opticLens.decenteringAngle))
			{
				return false;
			}
			// Differing coefficient counts make lenses unequal even when the extra terms are zero.
			if (this.lensDistortion.Length != opticLens.lensDistortion.Length)
			{
				return false;
			}
			for (int i = 0; i < this.lensDistortion.Length; i++)
			{
				if (this.lensDistortion[i] != opticLens.LensDistortion[i])
				{
					return false;
				}
			}
			if (this.lensType != opticLens.lensType)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Coefficients are folded in order with factor 31, so their order affects the hash;
			// the component hashes are then summed.
			return this.angularMagnification.GetHashCode() + this.decenteringAngle.GetHashCode() + this.lensDistortion.Aggregate(0, (hash, term) => hash * 31 + term.GetHashCode()) + this.lensType.GetHashCode();
		}
	}
}
