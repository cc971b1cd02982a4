/*
 * Defines the client event that asks the camera for a video frame: a quality byte, a compression
 * type and a camera id. It is identified by function id 2 on interface 27 under the name
 * "IssueVideoFrame". ToBinaryStream writes the three values as quality, compression, then camera,
 * and ParseBinaryStream reads them back in the same order and records whether parsing succeeded in
 * Parsed. The Obsolete attribute makes the compiler warn at every use.
 */
using System;

using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
    /// <summary>
    /// Command used to issue a video frame capture from the camera.
    /// </summary>
    [Obsolete]
    [ClientEvent()]
    internal class IssueVideoFrameEvent : DeviceEventFromClient<IssueVideoFrameEvent>
    {
        
        /// <summary>
        /// Has to match the value returned by Func_Id.
        /// </summary>
        public const byte FuncIdValue = 2;
        
        private TU8 quality;
        
        private CompressionType compressionType;
        
        private CameraId cameraId;
        
        public IssueVideoFrameEvent()
        {
            this.quality = new TU8();
            this.compressionType = CompressionType.a;
            // Until CameraId is set, a default instance names CameraId.IllegalCameraId rather than
            // a real camera.
            this.cameraId = CameraId.IllegalCameraId;
        }
        
        public IssueVideoFrameEvent(TU8 quality, CompressionType compressionType, CameraId cameraId)
        {
            this.quality = quality;
            this.compressionType = compressionType;
            this.cameraId = cameraId;
        }
        
        public TU8 Quality
        {
            get
            {
                return this.quality;
            }
            set {
                this.quality = value;
            }
        }
        
        public CompressionType CompressionType
        {
            get
            {
                return this.compressionType;
            }
            set {
                this.compressionType = value;
            }
        }
        
        public CameraId CameraId
        {
            get
            {
                return this.cameraId;
            }
            set {
                this.cameraId = value;
            }
        }
        
        #region implemented abstract members of DeviceEventFromClient
        
        /// <summary>
        /// Returns the literal 2, so it has to be kept equal to FuncIdValue.
        /// </summary>
        public override byte Func_Id {
            get { return 2; }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public override bool IsInternal {
            get { return false; }
        }
        
        public override string Func_Name {
            get { return "IssueVideoFrame"; }
        }
        
        public override byte Func_InterfaceId {
            get { return 27; }
        }
        
        #endregion
        
        /// <summary>
        /// The order of the writes is the wire layout, and ParseBinaryStream reads in exactly this
        /// order, so the two methods have to change together.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                this.quality.ToBinaryStream(writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CompressionType>(this.compressionType, writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CameraId>(this.cameraId, writer);
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, and whatever was written before the failure
                // stays in the writer.
                throw;
            }
        }
        
        /// <summary>
        /// The reads happen in the same order as the writes in ToBinaryStream.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Brimeto.Types.Globals.UnPack<TU8>(reader, out this.quality);
                this.compressionType = ((CompressionType)(object)Brimeto.Types.Devices.CalrivoSerializeRoot.ReadEnum<CompressionType>(reader));
                this.cameraId = ((CameraId)(object)Brimeto.Types.Devices.CalrivoSerializeRoot.ReadEnum<CameraId>(reader));
                
                // Success is set only after all three values have been read.
                this.Parsed = ParsedStatus.Success;
            }
            catch (Exception)
            {
                // Failed is set before the rethrow so the object records the failure, and fields
                // read before the error keep their new values.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }

    
}
