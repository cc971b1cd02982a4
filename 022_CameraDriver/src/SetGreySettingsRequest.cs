/*
 * Describes the request that switches grey output on or off for a camera. It holds a camera id and
 * a TBool flag. ToBinaryStream writes the camera id enum followed by the flag's own serialization.
 * Function id 11 on interface 0x33, named SetGreySettings, matches SetGreySettingsResponse.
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
    class SetGreySettingsRequest : DeviceRequest<SetGreySettingsRequest>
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


		#region Properties

		private CameraId mCameraId;
		public CameraId CameraId
		{
			get { return mCameraId; }
			set { mCameraId = value; }
		}

        private TBool mEnableGrey;
        public TBool Enable
        {
            get { return mEnableGrey; }
            set { mEnableGrey = value; }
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


		#region Common

		public override TU16 DefaultTimeOut
		{
			get { return new TU16(0); }
		}
		
		#endregion


		#region Constructors
		
        /// <summary>
        /// Defaults are IllegalCameraId and the flag off. The contrast and saturation requests, by
        /// contrast, default their flags to on.
        /// </summary>
        public SetGreySettingsRequest()
		{
            mCameraId = CameraId.IllegalCameraId;
            mEnableGrey = new TBool(false);
		}

        /// <summary>
        /// Stores both arguments as given, without validation.
        /// </summary>
        public SetGreySettingsRequest(CameraId cameraId, TBool enable)
        {
            mCameraId = cameraId;
            mEnableGrey = enable;
		}

		#endregion


		#region ToBinaryStream

		public override void ToBinaryStream(BinaryWriter writer)
		{
			// The camera id must precede the flag, since that is the byte order this request
			// produces.
			try
			{
				// Write members
                CalrivoSerializeRoot.WriteEnum<CameraId>(mCameraId, writer);
				mEnableGrey.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				// Rethrows unchanged, so the caller receives the original exception.
				throw;
			}
		}

		#endregion
	}
}
