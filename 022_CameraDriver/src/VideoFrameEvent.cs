/*
 * Holds a video frame event derived from DeviceEventFromServer, marked obsolete and reported as
 * function 3, named "VideoFrame", of interface 27. It carries nine values: camera, frame number,
 * timestamp, fragment number and total fragments, image properties, exposure settings, a data blob
 * and a request status. VideoFrame2Event keeps these nine and adds an issue frame id and a
 * movement status. Values arrive only through the constructors and setters, with no stream methods
 * defined here.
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
    internal class VideoFrameEvent : DeviceEventFromServer<VideoFrameEvent>
    {
        private CameraId cameraId;
        private TU32 frameNumber;
        private TU32 timestamp;
        /// <summary>
        /// As in VideoFrame2Event, nothing here checks fragmentNumber against totalFragments.
        /// </summary>
        private TU8 fragmentNumber;
        private TU8 totalFragments;
        private ImageProperties imgProperties;
        private ExposureSettings exposureSettings;
        private TBlob data;
        private RequestStatus eventResult;
        /// <summary>
        /// This constant must stay equal to the value Func_Id returns.
        /// </summary>
        public const byte VideoFrameId = 3;
        /// <summary>
        /// The camera starts as CameraId.IllegalCameraId, so a default-built event names no usable
        /// camera until CameraId is assigned.
        /// </summary>
        public VideoFrameEvent()
        {
            this.cameraId = CameraId.IllegalCameraId;
            this.frameNumber = new TU32();
            this.timestamp = new TU32();
            this.fragmentNumber = new TU8();
            this.totalFragments = new TU8();
            this.imgProperties = new ImageProperties();
            this.exposureSettings = new ExposureSettings();
            this.data = new TBlob();
            // The literal 0 converts implicitly to the enum, which gives the RequestStatus with
            // underlying value zero.
            this.eventResult = 0;
        }
        /// <summary>
        /// Stores all nine arguments as given, with no validation, in field order.
        /// </summary>
        public VideoFrameEvent(CameraId cameraId, TU32 frameNumber, TU32 timestamp, TU8 fragmentNumber, TU8 totalFragments, ImageProperties imgProperties, ExposureSettings exposureSettings, TBlob data, RequestStatus eventResult)
        {
            this.cameraId = cameraId;
            this.frameNumber = frameNumber;
            this.timestamp = timestamp;
            this.fragmentNumber = fragmentNumber;
            this.totalFragments = totalFragments;
            this.imgProperties = imgProperties;
            this.exposureSettings = exposureSettings;
            this.data = data;
            this.eventResult = eventResult;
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
        public override byte Func_Id
        {
            get
            {
                return 3;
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
                return "VideoFrame";
            }
        }
        public override byte Func_InterfaceId
        {
            get
            {
                // Shared by all four frame event classes; only Func_Id, 3 here, separates this
                // one.
                return 27;
            }
        }
    }
}
