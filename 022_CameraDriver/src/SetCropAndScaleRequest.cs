/*
 * Describes the request that configures cropping and scaling for a camera. It holds a camera id, a
 * signed 32-bit enable value, and five unsigned 64-bit values: the scale factor and the crop
 * rectangle's start column, start row, width and height. ParseBinaryStream rebuilds these from a
 * byte stream by reading the camera id enum first and then unpacking the six numeric values in
 * declaration order. Function id 12 on interface 0x33, named SetCropAndScaleConfiguration, matches
 * SetCropAndScaleResponse.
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
	class SetCropAndScaleRequest : DeviceRequest<SetCropAndScaleRequest>
	{
		#region Properties

		private CameraId mCameraId;
		public CameraId CameraId
		{
			get { return mCameraId; }
			set { mCameraId = value; }
		}

		/// <summary>
		/// Enable is a TS32 here, whereas the contrast, grey and saturation requests use a TBool.
		/// </summary>
		private TS32 mEnableDisplay;
		public TS32 Enable
		{
            get { return mEnableDisplay; }
            set { mEnableDisplay = value; }
		}

		private TU64 mScaleFactor;
		public TU64 ScaleFactor
		{
			get { return mScaleFactor; }
			set { mScaleFactor = value; }
		}

		private TU64 mCropStartColumn;
		public TU64 CropStartColumn
		{
			get { return mCropStartColumn; }
			set { mCropStartColumn = value; }
		}

		private TU64 mCropStartRow;
		public TU64 CropStartRow
		{
			get { return mCropStartRow; }
			set { mCropStartRow = value; }
		}

		private TU64 mCropWidth;
		public TU64 CropWidth
		{
			get { return mCropWidth; }
			set { mCropWidth = value; }
		}

		private TU64 mCropHeight;
		public TU64 CropHeight
		{
			get { return mCropHeight; }
			set { mCropHeight = value; }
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

		public const byte FunctionId = 12;

		public override byte Func_Id
		{
			get { return FunctionId; }
		}

		public override string Func_Name
		{
			get { return "SetCropAndScaleConfiguration"; }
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
		/// Defaults are enable 0 and scale factor 1, with a crop rectangle starting at column 0,
		/// row 0 that is 640 wide and 480 high, i.e. 640 × 480 = 307200 cells.
		/// </summary>
		public SetCropAndScaleRequest()
		{
			mCameraId = CameraId.IllegalCameraId;
			mEnableDisplay = new TS32(0);
			mScaleFactor = new TU64(1);
			mCropStartColumn = new TU64(0);
			mCropStartRow = new TU64(0);
			mCropWidth = new TU64(640);
			mCropHeight = new TU64(480);
		}

		/// <summary>
		/// Stores the arguments as given. Nothing here checks that the crop rectangle is non-empty
		/// or that its values agree with each other.
		/// </summary>
		public SetCropAndScaleRequest(CameraId cameraId, TS32 enable, TU64 scaleFactor, TU64 cropStartColumn, 
								TU64 cropStartRow, TU64 cropWidth, TU64 cropHeight)
		{
			mCameraId = cameraId;
			mEnableDisplay = enable;
			mScaleFactor = scaleFactor;
			mCropStartColumn = cropStartColumn;
			mCropStartRow = cropStartRow;
			mCropWidth = cropWidth;
			mCropHeight = cropHeight;
		}

		#endregion


		#region ParseBinaryStream

		public override void ParseBinaryStream(BinaryReader reader, Int32 count)
		{
			try
			{
				// Read members
                mCameraId = (CameraId)CalrivoSerializeRoot.ReadEnum<CameraId>(reader);

				// All six values are unpacked into locals before any field changes. If an unpack
				// throws, the numeric fields keep their previous values, although the camera id
				// read above has already been replaced.
				TS32 enable;
                TU64 scaleFactor;
				TU64 cropStartColumn;
				TU64 cropStartRow;
				TU64 cropWidth;
				TU64 cropHeight;

				// This unpack order is the wire order: enable, scale factor, start column, start
				// row, width, height.
				Globals.UnPack(reader, out enable);
				Globals.UnPack(reader, out scaleFactor);
                Globals.UnPack(reader, out cropStartColumn);
                Globals.UnPack(reader, out cropStartRow);
                Globals.UnPack(reader, out cropWidth);
				Globals.UnPack(reader, out cropHeight);

				mEnableDisplay = enable;
				mScaleFactor = scaleFactor;
				mCropStartColumn = cropStartColumn;
				mCropStartRow = cropStartRow;
				mCropWidth = cropWidth;
				mCropHeight = cropHeight;

				// Reached only after every read succeeds and all fields are updated.
				base.Parsed = ParsedStatus.ParsedSuccessfully;
			}
			catch (Exception)
			{
				// Records the failure before rethrowing, so Parsed reflects the error even though
				// the exception propagates.
				base.Parsed = ParsedStatus.ParsedError;
				throw;
			}
		}

		#endregion
	}
}
