using System;
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
	/// <summary>
	/// Value type for one device on the bus, identified on the wire by TypeId 53 and serialized
	/// field by field in a fixed order.
	/// </summary>
	[Data]
	internal class MountedDeviceV1 : DeviceValueType
	{
		// [out] property that contains the DeviceCapability ID that is mapped to the device.
		private TU16 deviceCapabilityId;
		
		// [out] property that contains the bus location at which the device is connected.
		private TStringA devicePosition;
		
		// [out] property that contains the serial number of the mounted device
		private TU32 deviceSerial;
		
		// [out] property that contains the hubchain value of the mounted device.
		private TU32 hubChain;
		
		// [out] property that contains the executable command for the mounted device
		private TStringA executableCommand;
		
        
        public const ushort TypeId = 53;
        
        public MountedDeviceV1()
        {
            this.deviceCapabilityId = new TU16();
            this.deviceSerial = new TU32();
            this.devicePosition = new TStringA();
            this.hubChain = new TU32();
            this.executableCommand = new TStringA();
        }


        /// <summary>
        /// MountedDeviceV1 - Generic constructor that instantiates and sets all parameter values.
        /// </summary>
        /// <param name="deviceCapabilityId">[out] property that contains the DeviceCapability ID that is mapped to the device.</param>
        /// <param name="devicePosition">[out] property that contains the bus location at which the device is connected.</param>
        /// <param name="deviceSerial">[out] property that contains the serial number of the mounted device</param>
        /// <param name="hubChain">[out] property that contains the hubchain value of the mounted device.</param>
        /// <param name="executableCommand">[out] property that contains the executable command for the mounted
        /// device</param>
        public MountedDeviceV1(TU16 deviceCapabilityId, TStringA devicePosition, TU32 deviceSerial,
            TU32 hubChain, TStringA executableCommand)
        {
            this.deviceCapabilityId = deviceCapabilityId;
            this.devicePosition = devicePosition;
            this.deviceSerial = deviceSerial;
            this.hubChain = hubChain;
            this.executableCommand = executableCommand;
        }


		/// <summary>
        /// [out] property that contains the DeviceCapability ID that is mapped to the device.
        /// </summary>
        public TU16 DeviceCapabilityId
		{
		get { return this.deviceCapabilityId; }
		
		set { this.deviceCapabilityId = value; }
		}

        /// <summary>
        /// [out] property that contains the bus location at which the device is connected.
        /// </summary>
        public TStringA DevicePosition
		{
		get { return devicePosition; }
		
		set { devicePosition = value; }
		}

        /// <summary>
        /// [out] property that contains the serial number of the mounted device
        /// </summary>
        public TU32 DeviceSerial
		{
		get { return deviceSerial; }
		
		set { deviceSerial = value; }
		}

        /// <summary>
        /// [out] property that contains the hubchain value of the mounted device.
        /// </summary>
        public TU32 HubChain
		{
		get { return hubChain; }
		
		set { hubChain = value; }
		}

        /// <summary>
        /// [out] property that contains the executable command for the mounted device
        /// </summary>
        public TStringA ExecutableCommand
		{
		get { return executableCommand; }
		
		set { executableCommand = value; }
		}

        /// <summary>
        /// TypeId override. Returns the type id of the value.
        /// </summary>
        public override ushort Type_Id
        {
            get { return MountedDeviceV1.TypeId; }
        }

        
        /// <summary>
        /// Returns a constant, so every instance hashes alike. This keeps the hash consistent with
        /// the field-by-field Equals, but hashed collections will degrade to linear search.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
        
        public override bool Equals(object obj)
		{
			if (obj == null)
				return (false);
				
			// An object of any other type, including a subclass, is left to the base comparison
			// instead of a field comparison.
			if (obj.GetType() != typeof(MountedDeviceV1))
				return (base.Equals(obj));
				
			MountedDeviceV1 a = (MountedDeviceV1)obj;

			// All five fields must match, compared with each field type's own Equals.
			if (!deviceCapabilityId.Equals(a.deviceCapabilityId))
				return (false);

			if (!devicePosition.Equals(a.devicePosition))
				return (false);

			if (!deviceSerial.Equals(a.deviceSerial))
				return (false);

			if (!hubChain.Equals(a.hubChain))
				return (false);

			if (!executableCommand.Equals(a.executableCommand))
				return (false);
			return (true);
		}

		
		public static bool operator ==(MountedDeviceV1 a, MountedDeviceV1 b)
		{
			// The casts to object keep these null checks from calling this operator recursively.
			// Two nulls are equal, and a null left operand is never equal to a non-null one.
			if (((object)a == null) && ((object)b == null))
				return (true);
				
			if ((object)a == null)
				return (false);
				
			// A null right operand reaches Equals, which returns false for it.
			return (a.Equals(b));
		}
		
		
		public static bool operator != (MountedDeviceV1 a, MountedDeviceV1 b)
		{
			return (!(a == b));
		}
		
        
        /// <summary>
        /// Writes the fields in the order capability, position, serial, hub chain, command.
        /// ParseBinaryStream reads them in the same order, so the two methods must change together.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
		{
			try {
				deviceCapabilityId.ToBinaryStream(writer);
				devicePosition.ToBinaryStream(writer);
				deviceSerial.ToBinaryStream(writer);
				hubChain.ToBinaryStream(writer);
				executableCommand.ToBinaryStream(writer);
			}
			
			catch (Exception)
			{
				throw;
			}
		}
        
        
        /// <summary>
        /// The count argument is not used. Each field is unpacked in sequence from the reader, so
        /// the stream must hold all five fields in the written order.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count) {
			try {
				Globals.UnPack(reader, out deviceCapabilityId);
				Globals.UnPack(reader, out devicePosition);
				Globals.UnPack(reader, out deviceSerial);
				Globals.UnPack(reader, out hubChain);
				Globals.UnPack(reader, out executableCommand);
				
				// Parsed is set to Complete only after all five fields have been read. If any read
				// throws, Parsed becomes Failed and the exception is rethrown, possibly leaving
				// earlier fields already overwritten.
				this.Parsed = ParsedStatus.Complete;
			}
			
			catch (Exception)
			{
				this.Parsed = ParsedStatus.Failed;
				throw;
			}
			
		}
	}
}
