/*
 * Holds a 3-by-3 matrix of TD32 values as a device variable with id 6980, category 1 and interface
 * id 27. A new instance starts as the identity matrix unless all nine elements are passed in.
 * ToBinaryStream writes the nine elements one after another, and ParseBinaryStream reads them back
 * in the same order and records success or error in the inherited Parsed status. Equality compares
 * all nine elements, and the == and != operators route through Equals.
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
	internal class MatrixVariable : VariableType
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
		/// Must stay equal to the literal returned by Variable_Id, which does not read this
		/// constant.
		/// </summary>
		public const ushort VariableId = 6980;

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
				return 6980;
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
		/// Puts 1 in elements 11, 22 and 33 and 0 everywhere else, giving the identity matrix.
		/// </summary>
		public MatrixVariable()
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

		public MatrixVariable(TD32 a11, TD32 a12, TD32 a13, TD32 a21, TD32 a22, TD32 a23, TD32 a31, TD32 a32, TD32 a33)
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
		/// Every instance hashes to 0, so any two instances that Equals reports as equal also share
		/// a hash code.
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
			// The type check is exact, so a subclass instance or any other type goes to the base
			// comparison instead of being compared element by element.
			if (obj.GetType() != typeof(MatrixVariable))
			{
				return base.Equals(obj);
			}
			MatrixVariable matrixVariable = (MatrixVariable)obj;
			return this.element11.Equals(matrixVariable.element11) && this.element12.Equals(matrixVariable.element12) && this.element13.Equals(matrixVariable.element13) && this.element21.Equals(matrixVariable.element21) && this.element22.Equals(matrixVariable.element22) && this.element23.Equals(matrixVariable.element23) && this.element31.Equals(matrixVariable.element31) && this.element32.Equals(matrixVariable.element32) && this.element33.Equals(matrixVariable.element33);
		}

		public static bool operator ==(MatrixVariable a, MatrixVariable b)
		{
			// The object casts make these null tests reference checks instead of recursive calls
			// to this operator. Two nulls are equal, a null left side against a non-null right
			// side is unequal, and otherwise Equals decides.
			return (object)a == null && (object)b == null || (object)a != null && a.Equals(b);
		}

		public static bool operator !=(MatrixVariable a, MatrixVariable b)
		{
			return !(a == b);
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// Elements go out in the order 11, 12, 13, 21, 22, 23, 31, 32, 33.
				// ParseBinaryStream reads the same sequence, so both orders must change together.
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
				throw;
			}
		}

		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				// Each call unpacks one TD32 straight into its field, in the same order that
				// ToBinaryStream writes them.
				Globals.UnPack<TD32>(reader, out this.element11);
				Globals.UnPack<TD32>(reader, out this.element12);
				Globals.UnPack<TD32>(reader, out this.element13);
				Globals.UnPack<TD32>(reader, out this.element21);
				Globals.UnPack<TD32>(reader, out this.element22);
				Globals.UnPack<TD32>(reader, out this.element23);
				Globals.UnPack<TD32>(reader, out this.element31);
				Globals.UnPack<TD32>(reader, out this.element32);
				Globals.UnPack<TD32>(reader, out this.element33);
				base.Parsed = ParsedStatus.Success;
			}
			catch (Exception)
			{
				// If a read fails part way, the fields already unpacked keep their new values. The
				// status is set to Error before the exception is passed on.
				base.Parsed = ParsedStatus.Error;
				throw;
			}
		}
	}
}
