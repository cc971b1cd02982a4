/*
 * Carries the list of MountedDeviceV2 entries as a VariableType with id 65291. ToBinaryStream
 * serializes the list and ParseBinaryStream restores it. Equality depends only on the list, and
 * the == and != operators wrap Equals with null handling.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;
using Brimeto.Types.MetaInformation;
using System.IO;
namespace Brimeto.Core.Supervisor
{
	[Variable]
	internal class MountedDevicesV2 : VariableType
	{
		private TArray<MountedDeviceV2> devices;
		public const ushort VariableId = 65291;
		/// <summary>
		/// Starts with an empty list, so a fresh instance can be compared or written without a null
		/// field.
		/// </summary>
		public MountedDevicesV2()
		{
			devices = new TArray<MountedDeviceV2>();
		}
		public MountedDevicesV2(TArray<MountedDeviceV2> devices)
		{
			this.devices = devices;
		}
		/// <summary>
		/// Converts between the stored TArray and a plain array through TArray's explicit casts.
		/// </summary>
		public MountedDeviceV2[] Devices
		{
			get
			{
				return (MountedDeviceV2[])devices;
			}
			set
			{
				devices = (TArray<MountedDeviceV2>)value;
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
		/// <summary>
		/// A constant hash stays consistent with the list-based Equals.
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
			if (obj.GetType() != typeof(MountedDevicesV2))
			{
				return base.Equals(obj);
			}
			MountedDevicesV2 mountedDevicesV = (MountedDevicesV2)obj;
			return devices.Equals(mountedDevicesV.devices);
		}
		/// <summary>
		/// Two nulls are equal, and null against an instance is not; otherwise a.Equals(b) decides.
		/// </summary>
		public static bool operator ==(MountedDevicesV2 a, MountedDevicesV2 b)
		{
			if (object.ReferenceEquals(a, null))
			{
				return object.ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator !=(MountedDevicesV2 a, MountedDevicesV2 b)
		{
			return !(a == b);
		}
		public override void ToBinaryStream(System.IO.BinaryWriter writer)
		{
			try
			{
				devices.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Marks Parsed Complete after the list is unpacked, or Failed before rethrowing any
		/// exception.
		/// </summary>
		public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack<TArray<MountedDeviceV2>>(reader, out devices);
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
