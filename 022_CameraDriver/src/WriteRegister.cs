/*
 * Defines the request and response pair for the WriteRegister call, which is function 1 on
 * interface 51 with a default timeout of 3. The request carries a camera id and a StringPair, and
 * it writes the id as an enum followed by the pair. The response carries no data: it writes
 * nothing and marks itself parsed without reading.
 */
using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Sally.CameraS;
using Brimeto.Sally.SxCameraEncodedTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
	[Request]
	internal class WriteRegisterRequest : DeviceRequest<WriteRegisterRequest>
	{
		private CameraId cameraId;

		private StringPair registerPair;

		public const byte Version = 1;

		public CameraId CameraId
		{
			get
			{
				return this.cameraId;
			}
			set
			{
				this.cameraId = value;
			}
		}

		public StringPair RegisterPair
		{
			get
			{
				return this.registerPair;
			}
			set
			{
				this.registerPair = value;
			}
		}

		[DefaultValue(false)]
		public override bool IsInternal
		{
			get
			{
				return false;
			}
		}

		public override byte Func_Id
		{
			get
			{
				return 1;
			}
		}

		public override string Func_Name
		{
			get
			{
				return "WriteRegister";
			}
		}

		public override byte Func_InterfaceId
		{
			get
			{
				return 51;
			}
		}

		public override TU16 DefaultTimeOut
		{
			get
			{
				return 3;
			}
		}

		public WriteRegisterRequest()
		{
			// Without arguments the request targets CameraId.IllegalCameraId with an empty
			// StringPair.
			this.cameraId = CameraId.IllegalCameraId;
			this.registerPair = new StringPair();
		}

		public WriteRegisterRequest(CameraId cameraId, StringPair dataRegisterPair)
		{
			this.cameraId = cameraId;
			this.registerPair = dataRegisterPair;
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// The camera id is written before the register pair, and together they make up the
				// whole request payload.
				CalrivoSerializeRoot.WriteEnum<CameraId>(this.cameraId, writer);
				this.registerPair.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}

	[Response]
	internal class WriteRegisterResponse : DeviceResponse<WriteRegisterResponse>
	{
		public const byte Version = 1;

		[DefaultValue(false)]
		public override bool IsInternal
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The function id, name, interface id and timeout repeat the request's values.
		/// </summary>
		public override byte Func_Id
		{
			get
			{
				return 1;
			}
		}

		public override string Func_Name
		{
			get
			{
				return "WriteRegister";
			}
		}

		public override byte Func_InterfaceId
		{
			get
			{
				return 51;
			}
		}

		public override TU16 DefaultTimeOut
		{
			get
			{
				return 3;
			}
		}

		public WriteRegisterResponse()
		{
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
		}

		/// <summary>
		/// Nothing is read from the reader, so in practice this only sets Success.
		/// </summary>
		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				base.Parsed = ParsedStatus.Success;
			}
			catch (Exception)
			{
				base.Parsed = ParsedStatus.Error;
				throw;
			}
		}
	}
}
