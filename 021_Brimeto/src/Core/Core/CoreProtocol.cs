/*
 * Declares two device definitions, a Supervisor with type 255 and a Test device with type 100,
 * each with a fixed table of interface ids and names. CoreProtocol builds one instance of each in
 * a static array and returns that array through both its static Devices property and its
 * ProtocolDevices property. The Supervisor lists eleven interfaces. The Test device lists four,
 * all of which also appear in the Supervisor's table.
 */
using System.Collections.Generic;
using Brimeto;
using Brimeto.Types.Devices;


// Devices
namespace Brimeto.Core.Core
{
	// Devices
	[Brimeto.Types.Device]
	internal class Supervisor_Device : global::Brimeto.Types.Devices.DeviceDefinition
	{
		#region Interfaces
		public override InterfaceDefinition[] Interfaces
		{
			get
			{
				// Returns the field array itself, so a caller that changes an entry changes it for
				// this device instance.
				return interfaces;
			}
		}

		public override int DeviceType
		{
			get
			{
				// The same number, 255, is the id of the first interface in this device's table.
				return 255;
			}
		}

		public override string DeviceName
		{
			get
			{
				return "Supervisor";
			}
		}

		// List of Interfaces supported by this device
		protected InterfaceDefinition[] interfaces = new InterfaceDefinition[] {  
				new InterfaceDefinition( 255, "Supervisor" ) 	,
				new InterfaceDefinition( 1, "XnpInternal" ) 	,
				new InterfaceDefinition( 2, "DeviceCommon" ) 	,
				new InterfaceDefinition( 25, "Variables" ) 	,
				new InterfaceDefinition( 16, "FileTransfer" ) 	,
				new InterfaceDefinition( 254, "SupervisorDiagnostic" ) 	,
				new InterfaceDefinition( 96, "Battery" ) 	,
				new InterfaceDefinition( 253, "WirelessNetworking" ) 	,
				new InterfaceDefinition( 252, "InstrumentConnect" ) 	,
				new InterfaceDefinition( 248, "SupervisorManagement" ) 	,
				new InterfaceDefinition(  24, "OneWireManagement" )	
			};

		#endregion
	}

	/// <summary>
	/// A smaller device offering only DeviceCommon, Variables, FileTransfer and XnpInternal, with
	/// type 100.
	/// </summary>
	[Brimeto.Types.Device]
	internal class Test_Device : Brimeto.Types.Devices.DeviceDefinition
	{
		#region Interfaces
		public override InterfaceDefinition[] Interfaces
		{
			get
			{
				return interfaces;
			}
		}

		public override int DeviceType
		{
			get
			{
				return 100;
			}
		}

		public override string DeviceName
		{
			get
			{
				return "Test";
			}
		}

		// List of Interfaces supported by this device
		protected InterfaceDefinition[] interfaces = new InterfaceDefinition[] {  
				new InterfaceDefinition( 2, "DeviceCommon" ) 	,
				new InterfaceDefinition( 25, "Variables" ) 	,
				new InterfaceDefinition( 16, "FileTransfer" ) 	,
				new InterfaceDefinition( 1, "XnpInternal" )	
			};

		#endregion
	}
}


namespace Brimeto.Core.Core
{
	internal class CoreProtocol : global::Brimeto.Types.Devices.IProtocolDefinition
	{
		/// <summary>
		/// Built once when the type is first used, with the Supervisor device first and the Test
		/// device second.
		/// </summary>
		private static DeviceDefinition[] _devices = new DeviceDefinition[]
			{
				new Supervisor_Device(),
				new Test_Device()
			};
		//Assign a list of supported devices to the protocol

		public static DeviceDefinition[] Devices { get { return _devices; } }

		/// <summary>
		/// Returns the same array as the static Devices property, so both views see the same two
		/// device objects.
		/// </summary>
		public virtual DeviceDefinition[] ProtocolDevices
		{
			get
			{
				return _devices;
			}
		}
	}
}
