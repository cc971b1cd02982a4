/*
 * Describes the request that sets image rotation for a camera. It holds a camera id and an
 * ImageRotation value, and ToBinaryStream serializes both for the device layer. Function id 8 on
 * interface 0x33, named SetImageRotation, matches SetImageRotationResponse.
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
	class SetImageRotationRequest : DeviceRequest<SetImageRotationRequest>
	{
		#region Properties

		private CameraId mCameraId;
		public CameraId CameraId
		{
			get { return mCameraId; }
			set { mCameraId = value; }
		}

		private ImageRotation mRotation;
		public ImageRotation Rotation
		{
			get { return mRotation; }
			set { mRotation = value; }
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

		public const byte FunctionId = 8;

		public override byte Func_Id
		{
			get { return FunctionId; }
		}

		public override string Func_Name
		{
			get { return "SetImageRotation"; }
		}

		public override byte Func_InterfaceId
		{
			get { return 0x33; }
		}

		#endregion


		#region Common

		public override TU16 DefaultTimeOut
		{
			get { return new TU16(0); }
		}
		
		#endregion


		#region Constructors
		
		/// <summary>
		/// Defaults are IllegalCameraId and ImageRotation.Off.
		/// </summary>
		public SetImageRotationRequest()
		{
			mCameraId = CameraId.IllegalCameraId;
			mRotation = ImageRotation.Off;
		}

		/// <summary>
		/// Stores the arguments as given. The rotation is not checked against the enum's defined
		/// members before it is written.
		/// </summary>
		public SetImageRotationRequest(CameraId cameraId, ImageRotation rotation)
		{
			mCameraId = cameraId;
			mRotation = rotation;
		}

		#endregion


		#region ToBinaryStream

		/// <summary>
		/// The wire order is camera id, then rotation, each written as an enum through
		/// CalrivoSerializeRoot.
		/// </summary>
		public override void ToBinaryStream(BinaryWriter writer)
		{
			// Both values go through the same enum writer, so the rotation's encoding follows
			// whatever that writer does for any enum type.
			try
			{
				// Write members
                CalrivoSerializeRoot.WriteEnum<CameraId>(mCameraId, writer);
                CalrivoSerializeRoot.WriteEnum<ImageRotation>(mRotation, writer);
			}
			catch (Exception)
			{
				// Rethrows unchanged, so the caller sees the original exception.
				throw;
			}
		}

		#endregion
	}
}
