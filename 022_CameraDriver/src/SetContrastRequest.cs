/*
 * Describes the request that sets a camera's contrast. It holds a camera id, an enable flag and a
 * signed 32-bit contrast value, and converts them to and from the byte stream the device layer
 * exchanges. ToBinaryStream writes the three members in a fixed order and ParseBinaryStream reads
 * them back in that same order, so a change to one must be matched in the other. Function id 10,
 * interface 0x33 and the name SetContrastSetting are the same values SetContrastResponse reports.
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
    class SetContrastRequest : DeviceRequest<SetContrastRequest>
    {
        #region Properties

        private CameraId mCameraId;
        public CameraId CameraId
        {
            get { return mCameraId; }
            set { mCameraId = value; }
        }

        private TBool mEnableDisplay;
        public TBool Enable
        {
            get { return mEnableDisplay; }
            set { mEnableDisplay = value; }
        }

        private TS32 mContrast;
        public TS32 Contrast
        {
            get { return mContrast; }
            set { mContrast = value; }
        }

        /// <summary>
        /// (internal command not directly used by client software)
        /// </summary>
        [DefaultValue(false)]
        public override bool IsInternal
        {
            // Returns a constant false, the same value the DefaultValue attribute records.
            get { return false; }
        }

        #endregion


        #region Func_Id, Func_Name, Func_InterfaceId

        public const byte FunctionId = 10;

        public override byte Func_Id
        {
            get { return FunctionId; }
        }

        public override string Func_Name
        {
            get { return "SetContrastSetting"; }
        }

        public override byte Func_InterfaceId
        {
            get { return 0x33; }
        }

        #endregion


        #region Common

        public override TU16 DefaultTimeOut
        {
            // Builds a new zero TU16 on every read instead of sharing one instance.
            get { return new TU16(0); }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Defaults are IllegalCameraId, display enabled and contrast 0. Until CameraId is
        /// assigned, a request built this way carries the IllegalCameraId value.
        /// </summary>
        public SetContrastRequest()
        {
            mCameraId = CameraId.IllegalCameraId;
            mEnableDisplay = new TBool(true);
            mContrast = new TS32(0);
        }

        /// <summary>
        /// Stores the arguments as given, with no range check on contrast.
        /// </summary>
        public SetContrastRequest(CameraId cameraId, TBool enable, TS32 contrast)
        {
            mCameraId = cameraId;
            mEnableDisplay = enable;
            mContrast = contrast;
        }

        #endregion


        #region ToBinaryStream

        public override void ToBinaryStream(BinaryWriter writer)
        {
            // The wire order is camera id, enable, contrast. ParseBinaryStream expects exactly
            // this order.
            try
            {
                // Write members
                CalrivoSerializeRoot.WriteEnum<CameraId>(mCameraId, writer);
                mEnableDisplay.ToBinaryStream(writer);
                mContrast.ToBinaryStream(writer);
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
                mCameraId = (CameraId)CalrivoSerializeRoot.ReadEnum<CameraId>(reader);

                // Each field is assigned as soon as it is read. An exception partway through
                // therefore leaves the earlier fields already replaced by the new values.
                TBool enableDisplay;
                Globals.UnPack(reader, out enableDisplay);
                mEnableDisplay = enableDisplay;

                TS32 contrast;
                Globals.UnPack(reader, out contrast);
                mContrast = contrast;

                // Reached only after all three reads succeed.
                base.Parsed = ParsedStatus.ParsedSuccessfully;
            }
            catch (Exception)
            {
                // Records the failure in Parsed before rethrowing, so the status can still be
                // inspected after the exception propagates.
                base.Parsed = ParsedStatus.ParsedError;
                throw;
            }
        }

        #endregion
    }
}
