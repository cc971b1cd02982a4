/*
 * Wraps a list of LocalProcessInfo entries as a VariableType with id 65292 in category 2.
 * ToBinaryStream writes the list and ParseBinaryStream reads it back. Equality rests on the single
 * list, and the == and != operators add null handling on top.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.MetaInformation;
using System.IO;
namespace Brimeto.Core.Supervisor
{
	[Variable]
	internal class LocalProcessInformation : VariableType
	{
		private TArray<LocalProcessInfo> processInfoList;
		public const ushort VariableId = 65292;
		/// <summary>
		/// Starts with an empty list, so Equals and ToBinaryStream do not call into a null field
		/// right after construction.
		/// </summary>
		public LocalProcessInformation()
		{
			processInfoList = new TArray<LocalProcessInfo>();
		}
		public LocalProcessInformation(TArray<LocalProcessInfo> processInfoList)
		{
			this.processInfoList = processInfoList;
		}
		/// <summary>
		/// Converts between the stored TArray and a plain array through TArray's explicit casts.
		/// </summary>
		public LocalProcessInfo[] ProcessInfoList
		{
			get
			{
				return (LocalProcessInfo[])processInfoList;
			}
			set
			{
				processInfoList = (TArray<LocalProcessInfo>)value;
			}
		}
		public override ushort Variable_Id
		{
			get
			{
				return VariableId;
			}
		}
		public override ushort Category
		{
			get
			{
				return 2;
			}
		}
		public override byte Func_InterfaceId
		{
			get
			{
				return 255;
			}
		}
		public override int GetHashCode()
		{
			return 0;
		}
		/// <summary>
		/// Null gives false, and a type other than exactly LocalProcessInformation goes to
		/// base.Equals. Otherwise the two lists decide.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj.GetType() != typeof(LocalProcessInformation))
			{
				return base.Equals(obj);
			}
			LocalProcessInformation localProcessInformation = (LocalProcessInformation)obj;
			return processInfoList.Equals(localProcessInformation.processInfoList);
		}
		public static bool operator ==(LocalProcessInformation a, LocalProcessInformation b)
		{
			if (object.ReferenceEquals(a, null))
			{
				return object.ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator !=(LocalProcessInformation a, LocalProcessInformation b)
		{
			return !(a == b);
		}
		public override void ToBinaryStream(System.IO.BinaryWriter writer)
		{
			try
			{
				processInfoList.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Parsed becomes Complete only once the list is unpacked; a failure sets it to Failed and
		/// rethrows the exception.
		/// </summary>
		public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack<TArray<LocalProcessInfo>>(reader, out processInfoList);
				Parsed = ParsedStatus.Complete;
			}
			catch (Exception)
			{
				Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
}
