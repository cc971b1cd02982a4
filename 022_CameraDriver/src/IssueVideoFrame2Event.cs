/*
 * Holds a video frame request as an event derived from DeviceEventFromClient, with four values:
 * quality, compression type, camera id and issue frame id. Callers set these through the
 * constructor or the properties. The overridden members report it as function 1, named
 * "IssueVideoFrame2", of interface 27.
 */
using Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.ComponentModel;

namespace CameraDriver
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this class is used;
    /// IssueVideoFrame3Event keeps the same four fields and adds its own stream writing and
    /// reading.
    /// </summary>
    [ObsoleteAttribute]
    [ClientEventAttribute]
    internal class IssueVideoFrame2Event : DeviceEventFromClient<IssueVideoFrame2Event>
    {
        private TU8 quality;
        private CompressionType compressionType;
        private CameraId cameraId;
        private TU32 issueFrameId;
        /// <summary>
        /// This constant must stay equal to the literal that Func_Id returns; otherwise the
        /// constant and the reported id disagree.
        /// </summary>
        public const byte IssueVideoFrame2Id = 1;
        /// <summary>
        /// The camera starts as CameraId.IllegalCameraId, so an event built this way names no
        /// usable camera until CameraId is set.
        /// </summary>
        public IssueVideoFrame2Event()
        {
            this.quality = new TU8();
            this.compressionType = CompressionType.a;
            this.cameraId = CameraId.IllegalCameraId;
            this.issueFrameId = new TU32();
        }
        public IssueVideoFrame2Event(TU8 quality, CompressionType compressionType, CameraId cameraId, TU32 issueFrameId)
        {
            this.quality = quality;
            this.compressionType = compressionType;
            this.cameraId = cameraId;
            this.issueFrameId = issueFrameId;
        }
        public TU8 Quality
        {
            get
            {
                return this.quality;
            }
            set
            {
                this.quality = value;
            }
        }
        public CompressionType CompressionType
        {
            get
            {
                return this.compressionType;
            }
            set
            {
                this.compressionType = value;
            }
        }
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
        public TU32 IssueFrameId
        {
            get
            {
                return this.issueFrameId;
            }
            set
            {
                this.issueFrameId = value;
            }
        }
        public override byte Func_Id
        {
            get
            {
                return 1;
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
        public override string Func_Name
        {
            get
            {
                return "IssueVideoFrame2";
            }
        }
        public override byte Func_InterfaceId
        {
            get
            {
                // All four frame event classes here return 27, so only Func_Id tells them apart
                // within this interface.
                return 27;
            }
        }
    }
}
