/*
 * Holds a video frame event derived from DeviceEventFromServer, marked obsolete and reported as
 * function 4, named "VideoFrame2", of interface 27. It carries eleven values: an issue frame id,
 * camera, frame number, timestamp, fragment number and total fragments, image properties, exposure
 * settings, a data blob, a request status and a movement status. Compared with VideoFrameEvent, it
 * adds the issue frame id and the movement status. Values arrive only through the constructors and
 * property setters, and the class defines no stream reading or writing of its own.
 */
using Brimeto.Core.XnpProtocol;
using Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.ComponentModel;

namespace CameraDriver
{
    [ObsoleteAttribute]
    [DeviceEventAttribute]
    internal class VideoFrame2Event : DeviceEventFromServer<VideoFrame2Event>
    {
        /// <summary>
        /// Has the same TU32 type as IssueFrameId on the IssueVideoFrame events; nothing here
        /// compares the two.
        /// </summary>
        private TU32 issueFrameId;
        private CameraId cameraId;
        private TU32 frameNumber;
        private TU32 timestamp;
        /// <summary>
        /// Nothing in this class checks that fragmentNumber stays within totalFragments, so callers
        /// must keep the two consistent.
        /// </summary>
        private TU8 fragmentNumber;
        private TU8 totalFragments;
        private ImageProperties imgProperties;
        private ExposureSettings exposureSettings;
        private TBlob data;
        private RequestStatus eventResult;
        private MovementStatus movementStatus;
        /// <summary>
        /// This constant must stay equal to the value Func_Id returns.
        /// </summary>
        public const byte VideoFrame2Id = 4;
        /// <summary>
        /// An event built this way names CameraId.IllegalCameraId, holds fresh value objects, and
        /// uses the zero status and MovementStatus.a until its setters are called.
        /// </summary>
        public VideoFrame2Event()
        {
            this.issueFrameId = new TU32();
            this.cameraId = CameraId.IllegalCameraId;
            this.frameNumber = new TU32();
            this.timestamp = new TU32();
            this.fragmentNumber = new TU8();
            this.totalFragments = new TU8();
            this.imgProperties = new ImageProperties();
            this.exposureSettings = new ExposureSettings();
            this.data = new TBlob();
            // The literal 0 converts implicitly to any enum in C#, so this selects the
            // RequestStatus whose underlying number is zero, whether or not a member is named for
            // it.
            this.eventResult = 0;
            this.movementStatus = MovementStatus.a;
        }
        /// <summary>
        /// Stores all eleven arguments unchanged and without checks, in the same order as the
        /// fields.
        /// </summary>
        public VideoFrame2Event(TU32 issueFrameId, CameraId cameraId, TU32 frameNumber, TU32 timestamp, TU8 fragmentNumber, TU8 totalFragments, ImageProperties imgProperties, ExposureSettings exposureSettings, TBlob data, RequestStatus eventResult, MovementStatus movementStatus)
        {
            this.issueFrameId = issueFrameId;
            this.cameraId = cameraId;
            this.frameNumber = frameNumber;
            this.timestamp = timestamp;
            this.fragmentNumber = fragmentNumber;
            this.totalFragments = totalFragments;
            this.imgProperties = imgProperties;
            this.exposureSettings = exposureSettings;
            this.data = data;
            this.eventResult = eventResult;
            this.movementStatus = movementStatus;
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
        public TU32 FrameNumber
        {
            get
            {
                return this.frameNumber;
            }
            set
            {
                this.frameNumber = value;
            }
        }
        public TU32 Timestamp
        {
            get
            {
                return this.timestamp;
            }
            set
            {
                this.timestamp = value;
            }
        }
        public TU8 FragmentNumber
        {
            get
            {
                return this.fragmentNumber;
            }
            set
            {
                this.fragmentNumber = value;
            }
        }
        public TU8 TotalFragments
        {
            get
            {
                return this.totalFragments;
            }
            set
            {
                this.totalFragments = value;
            }
        }
        public ImageProperties ImgProperties
        {
            get
            {
                return this.imgProperties;
            }
            set
            {
                this.imgProperties = value;
            }
        }
        public ExposureSettings ExposureSettings
        {
            get
            {
                return this.exposureSettings;
            }
            set
            {
                this.exposureSettings = value;
            }
        }
        public TBlob Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }
        public RequestStatus EventResult
        {
            get
            {
                return this.eventResult;
            }
            set
            {
                this.eventResult = value;
            }
        }
        public MovementStatus MovementStatus
        {
            get
            {
                return this.movementStatus;
            }
            set
            {
                this.movementStatus = value;
            }
        }
        public override byte Func_Id
        {
            get
            {
                return 4;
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
                return "VideoFrame2";
            }
        }
        /// <summary>
        /// This is the interface id shared with the other three frame event classes.
        /// </summary>
        public override byte Func_InterfaceId
        {
            get
            {
                return 27;
            }
        }
    }
}
