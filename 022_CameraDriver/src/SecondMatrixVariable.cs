/*
 * Holds a second 3-by-3 matrix of TD32 values as a device variable with id 6981. It reports the
 * same category 1 and interface id 27 as MatrixVariable. Instances start as the identity matrix or
 * take all nine elements from the constructor. They compare element by element and write their
 * elements in a fixed sequence.
 */
using System;
using System.IO;
using Brimeto.Sally.CameraS;
using Brimeto.Sally.SxCameraEncodedTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
	[Variable]
	internal partial class SecondMatrixVariable : VariableType
	{
		private TD32 element11;

		private TD32 element12;

		private TD32 element13;

		private TD32 element21;

		private TD32 element22;

		private TD32 element23;

		private TD32 element31;

		private TD32 element32;

		private TD32 element33;

		/// <summary>
		/// Kept in step by hand with the literal 6981 returned by Variable_Id.
		/// </summary>
		public const ushort VariableId = 6981;

		public TD32 Element11
		{
			get
			{
				return this.element11;
			}
			set
			{
				this.element11 = value;
			}
		}

		public TD32 Element12
		{
			get
			{
				return this.element12;
			}
			set
			{
				this.element12 = value;
			}
		}

		public TD32 Element13
		{
			get
			{
				return this.element13;
			}
			set
			{
				this.element13 = value;
			}
		}

		public TD32 Element21
		{
			get
			{
				return this.element21;
			}
			set
			{
				this.element21 = value;
			}
		}

		public TD32 Element22
		{
			get
			{
				return this.element22;
			}
			set
			{
				this.element22 = value;
			}
		}

		public TD32 Element23
		{
			get
			{
				return this.element23;
			}
			set
			{
				this.element23 = value;
			}
		}

		public TD32 Element31
		{
			get
			{
				return this.element31;
			}
			set
			{
				this.element31 = value;
			}
		}

		public TD32 Element32
		{
			get
			{
				return this.element32;
			}
			set
			{
				this.element32 = value;
			}
		}

		public TD32 Element33
		{
			get
			{
				return this.element33;
			}
			set
			{
				this.element33 = value;
			}
		}

		public override ushort Variable_Id
		{
			get
			{
				return 6981;
			}
		}

		public override ushort Category
		{
			get
			{
				return 1;
			}
		}

		public override byte Func_InterfaceId
		{
			get
			{
				return 27;
			}
		}

		/// <summary>
		/// Sets ones on the 11, 22 and 33 diagonal and zeros elsewhere, so an instance built
		/// without arguments is the identity matrix.
		/// </summary>
		public SecondMatrixVariable()
		{
			this.element11 = new TD32(1f);
			this.element12 = new TD32(0f);
			this.element13 = new TD32(0f);
			this.element21 = new TD32(0f);
			this.element22 = new TD32(1f);
			this.element23 = new TD32(0f);
			this.element31 = new TD32(0f);
			this.element32 = new TD32(0f);
			this.element33 = new TD32(1f);
		}

		public SecondMatrixVariable(TD32 a11, TD32 a12, TD32 a13, TD32 a21, TD32 a22, TD32 a23, TD32 a31, TD32 a32, TD32 a33)
		{
			this.element11 = a11;
			this.element12 = a12;
			this.element13 = a13;
			this.element21 = a21;
			this.element22 = a22;
			this.element23 = a23;
			this.element31 = a31;
			this.element32 = a32;
			this.element33 = a33;
		}

		/// <summary>
		/// A constant hash keeps any two instances that Equals reports as equal on the same hash
		/// code.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Only an exact SecondMatrixVariable is compared element by element. A MatrixVariable
			// holding identical values goes to the base comparison instead.
			if (obj.GetType() != typeof(SecondMatrixVariable))
			{
				return base.Equals(obj);
			}
			SecondMatrixVariable matrixVariable = (SecondMatrixVariable)obj;
			return this.element11.Equals(matrixVariable.element11) && this.element12.Equals(matrixVariable.element12) && this.element13.Equals(matrixVariable.element13) && this.element21.Equals(matrixVariable.element21) && this.element22.Equals(matrixVariable.element22) && this.element23.Equals(matrixVariable.element23) && this.element31.Equals(matrixVariable.element31) && this.element32.Equals(matrixVariable.element32) && this.element33.Equals(matrixVariable.element33);
		}

		public static bool operator ==(SecondMatrixVariable a, SecondMatrixVariable b)
		{
			// Casting to object keeps the null checks from re-entering this operator. Both null
			// gives true, only the left null gives false, and otherwise Equals decides.
			return (object)a == null && (object)b == null || (object)a != null && a.Equals(b);
		}

		public static bool operator !=(SecondMatrixVariable a, SecondMatrixVariable b)
		{
			return !(a == b);
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// Elements are written in name order, 11 through 33, so any reader of this
				// variable has to consume them in that order.
				this.element11.ToBinaryStream(writer);
				this.element12.ToBinaryStream(writer);
				this.element13.ToBinaryStream(writer);
				this.element21.ToBinaryStream(writer);
				this.element22.ToBinaryStream(writer);
				this.element23.ToBinaryStream(writer);
				this.element31.ToBinaryStream(writer);
				this.element32.ToBinaryStream(writer);
				this.element33.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				// The exception is rethrown unchanged, so after a write failure the elements
				// before the failing one are already in the stream.
				throw;
			}
		}
	}
}
