/*
 * Describes the reply to SetGreySettings. It carries no payload, so serialization writes nothing
 * and parsing only sets the Parsed status. Function id 11, interface 0x33 and the name match
 * SetGreySettingsRequest.
 */
using System;
using System.IO;
using System.ComponentModel;

using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
	[Response]
    class SetGreySettingsResponse : DeviceResponse<SetGreySettingsResponse>
	{
		#region Func_Id, Func_Name, Func_InterfaceId

        public const byte FunctionId = 11;

		public override byte Func_Id
		{
			get { return FunctionId; }
		}

		public override string Func_Name
		{
			get { return "SetGreySettings"; }
		}

		public override byte Func_InterfaceId
		{
			get { return 0x33; }
		}

		#endregion


		#region Common

		/// <summary>
		/// (internal command not directly used by client software)
		/// </summary>
		[DefaultValue(false)]
		public override bool IsInternal
		{
			get { return false; }
		}

		public override TU16 DefaultTimeOut
		{
			get { return new TU16(0); }
		}

		#endregion


		#region ToBinaryStream

		/// <summary>
		/// Response has no parameters
		/// </summary>
		public override void ToBinaryStream(BinaryWriter writer)
		{
		}

		#endregion


		#region ParseBinaryStream

		/// <summary>
		/// Consumes nothing from reader. The only effect is marking the response as successfully
		/// parsed.
		/// </summary>
		public override void ParseBinaryStream(BinaryReader reader, Int32 count)
		{
			try
			{
				// Response has no parameters
				base.Parsed = ParsedStatus.ParsedSuccessfully;
			}
			catch (Exception)
			{
				// Reached only if assigning Parsed throws. The status becomes ParsedError and the
				// exception is rethrown.
				base.Parsed = ParsedStatus.ParsedError;
				throw;
			}	
		}

		#endregion
	}
}
