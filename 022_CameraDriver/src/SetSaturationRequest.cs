/*
 * Describes the request that sets a camera's colour saturation. It holds an enable flag, a signed
 * 32-bit saturation value and a camera id. Unlike the other requests here, the camera id comes
 * last, both on the wire and among the constructor's parameters. ToBinaryStream and
 * ParseBinaryStream both use the order flag, saturation, camera id. Function id 7 on interface
 * 0x33, named SetSaturationSetting, matches SetSaturationResponse.
 */
using System;
using System.IO;
using System.ComponentModel;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[Request]
	class SetSaturationRequest : DeviceRequest<SetSaturationRequest>
	{
		#region Properties

		private TBool mEnableDisplay;
		public TBool Enable
		{
			get { return mEnableDisplay; }
			set { mEnableDisplay = value; }
		}

		private TS32 mSaturation;
		public TS32 Saturation
		{
			get { return mSaturation; }
			set { mSaturation = value; }
		}

		private CameraId mCameraId;
		public CameraId CameraId
		{
			get { return mCameraId; }
			set { mCameraId = value; }
		}

		/// <summary>
		/// (internal command not directly used by client software)
		/// </summary>
		[DefaultValue(false)]
		public override bool IsInternal
		{
			get { return false; }
		}

		#endregion


		#region Func_Id, Func_Name, Func_InterfaceId

		public const byte FunctionId = 7;

		public override byte Func_Id
		{
			get { return FunctionId; }
		}

		public override string Func_Name
		{
			get { return "SetSaturationSetting"; }
		}

		public override byte Func_InterfaceId
		{
			get { return 0x33; }
		}

		#endregion


		#region Common

		public override TU16 DefaultTimeOut
		{
			get 
            {
                return new TU16(0);
            }
		}
		
		#endregion


		#region Constructors
		
		/// <summary>
		/// Defaults are enabled, saturation 1 and IllegalCameraId. Saturation starts at 1, whereas
		/// contrast starts at 0.
		/// </summary>
		public SetSaturationRequest()
		{
			mEnableDisplay = new TBool(true);
			mSaturation = new TS32(1);
			mCameraId = CameraId.IllegalCameraId;
		}

		/// <summary>
		/// The parameter order puts the camera id last, matching the wire order rather than the
		/// other requests' constructors.
		/// </summary>
		public SetSaturationRequest(TBool enable, TS32 saturation, CameraId cameraId)
		{
			mEnableDisplay = enable;
			mSaturation = saturation;
			mCameraId = cameraId;
		}

		#endregion


		#region ToBinaryStream

		public override void ToBinaryStream(BinaryWriter writer)
		{
			// The camera id is written after the two numeric members. A reader expecting it first
			// would misread all three values.
			try
			{
				// Write members
				mEnableDisplay.ToBinaryStream(writer);
				mSaturation.ToBinaryStream(writer);
				CalrivoSerializeRoot.WriteEnum<CameraId>(mCameraId, writer);
			}
			catch (Exception)
			{
				// Rethrows unchanged, so the caller sees the original exception.
				throw;
			}
		}

		#endregion


		#region ParseBinaryStream

		public override void ParseBinaryStream(BinaryReader reader, Int32 count)
		{
			try
			{
				// Read members
				TBool enableDisplay;
				TS32 saturation;

				// The flag and saturation are unpacked into locals and stored before the camera id
				// is read. A failure on the camera id therefore leaves the first two fields
				// already updated.
				Globals.UnPack(reader, out enableDisplay);
				Globals.UnPack(reader, out saturation);

				mEnableDisplay = enableDisplay;
                mSaturation = saturation;
				// Assigns through the CameraId property, whose setter only stores into mCameraId,
				// so the effect is the same as a direct field write.
				CameraId = (CameraId)CalrivoSerializeRoot.ReadEnum<CameraId>(reader);

				// Reached only after all three reads succeed.
				base.Parsed = ParsedStatus.ParsedSuccessfully;
			}
			catch (Exception)
			{
				// Records the failure before rethrowing, so Parsed shows the error after the
				// exception propagates.
				base.Parsed = ParsedStatus.ParsedError;
				throw;
			}
		}

		#endregion
	}
}
