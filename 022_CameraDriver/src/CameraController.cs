using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Xnp.Wrapper;
using Brimeto.Sally.CameraS;
using Brimeto.Xnp.Common.HelpClasses;
using Brimeto.Xnp.Common;
using Brimeto.Xnp.Common.Models;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace CameraDriver
{
    /// <summary>
    /// Implements a XNP camera device driver class. 
    /// </summary>
    internal partial class CameraController : IDisposable
    {
        #region Definitions

        /// <summary>
        /// Time limit in milliseconds for one step.
        /// </summary>
        protected const int StepTimeoutMs = 1000;

        #endregion

        /// <summary>
        /// The XNP device handler this driver works on
        /// </summary>
        private readonly IXnpDeviceHandler _deviceHandler;

        private readonly FrameEventQueue _eventQueue;

        /// <summary>
        /// Number of the last frame event taken from the queue. The event loop writes it, and
        /// IssueFrame reads it to decide when to request an intra frame.
        /// </summary>
        public TU32 LastFrameNumber;

        /// <summary>
        /// Incremented once per frame request, so every request the driver sends carries a new ID.
        /// </summary>
        private int _currentFrameID;

        private CameraId _cameraId;

        private Task _eventTask;

        private bool _eventTaskRunning;

        private MemoryStream _memoryStream;

        private readonly AutoResetEvent _newEvent;

        private readonly ManualResetEvent _stopImageTransferRequest;

        private readonly AutoResetEvent _sendingEvents;

        private readonly AutoResetEvent _startTransfer;

        /// <summary>
        /// Set by PrepareCameraSwitch and cleared by ProcessFrame on the next non-empty frame.
        /// While it is set, every frame request asks for an intra frame.
        /// </summary>
        private bool _startPictureTransfer;

        protected int FrameModulus;

        /// <summary>
        /// Holds an entry for every CameraId value. Zoom, brightness, sharpness and white balance
        /// are written only after the device accepts the change.
        /// </summary>
        internal readonly Dictionary<CameraId, CameraSettings> CameraSettingsMap;

        protected ILogModel Log;

        private bool _isVideoRunning;

        private bool _doEventDependendPart;

        private Task _taskIllumination;

        /// <summary>
        /// Event which is raised with the current focus step when a focus event is received
        /// </summary>
        public event CameraEventDelegate LogTextReceived;

        /// <summary>
        /// Event which is raised when a video frame is received
        /// </summary>
        public event ImageCapturedHandler ImageCaptured;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceHandler">XNP device handler</param>
        /// <param name="logModel">the log model</param>
        public CameraController(IXnpDeviceHandler deviceHandler, ILogModel logModel)
        {
            // Frame 0 gives a modulus of 0, so the first frames requested before any frame event
            // arrives are intra frames.
            LastFrameNumber = (TU32)0;
            _newEvent = new AutoResetEvent(false);
            // Starts signaled so IssueFrame does not block until Pause is called. Pause resets it
            // and Resume sets it.
            _stopImageTransferRequest = new ManualResetEvent(true);
            _sendingEvents = new AutoResetEvent(false);
            _startTransfer = new AutoResetEvent(false);
            // Every frame whose number is a multiple of this is requested as an intra frame. With
            // 30, after frame 60 an intra frame is requested, and after frame 61 a delta frame.
            FrameModulus = 30;

            CameraSettingsMap = new Dictionary<CameraId, CameraSettings>();
            // Filled for every enum value so that indexing by any CameraId never throws
            // KeyNotFoundException.
            foreach (var cameraId in Enum.GetValues(typeof(CameraId)).Cast<CameraId>())
            {
                CameraSettingsMap[cameraId] = new CameraSettings();
            }

            // set the member for the com device
            _deviceHandler = deviceHandler;

            // create the event queue
            _eventQueue = new FrameEventQueue(new Queue());
            // register for the FI event
            _deviceHandler.FiEvent += GetFiEvent;

            Log = logModel;

            // A new controller is not streaming until StartVideo succeeds.
            IsStreaming = false;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CameraController()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Indicates, whether the camera is capturing video or not
        /// </summary>
        public bool IsStreaming
        {
            get { return _isVideoRunning; }
            private set { _isVideoRunning = value; }
        }

        /// <summary>
        /// The zoom step of the current camera
        /// </summary>
        public int CurrentZoomStep { get { return CameraSettingsMap[_cameraId].ZoomStep; } }

        /// <summary>
        /// Indicates the min/max zoom value for each camera
        /// </summary>
        /// <param name="cameraId">The camera id</param>
        /// <param name="laser">Whether the laser is used</param>
        /// <param name="minZoom">The min zoom steps</param>
        /// <param name="maxZoom">The max zoom steps</param>
        public void GetZoomLimits(CameraId cameraId, bool laser, out int minZoom, out int maxZoom)
        {
            // Overview, measure, panorama and tele cameras allow zoom steps 1 to 6. The plummet
            // camera is fixed at 4. The bundle camera allows 1 to 4 with the laser and 1 to 8
            // without it. The tele camera with the laser, and any other id, throws.
            switch (cameraId)
            {
                case CameraId.OverviewCamera:
                case CameraId.MeasureCamera:
                case CameraId.PanoramaCamera:
                    minZoom = 1;
                    maxZoom = 6;
                    break;
                case CameraId.TeleCamera:
                    if (laser)
                    {
                        throw new ArgumentOutOfRangeException("cameraId,laser");
                    }
                    minZoom = 1;
                    maxZoom = 6;
                    break;
                case CameraId.PlummetCamera:
                    minZoom = maxZoom = 4;
                    break;
                case CameraId.BundleCam:
                    if (laser)
                    {
                        minZoom = 1;
                        maxZoom = 4;
                    }
                    else
                    {
                        minZoom = 1;
                        maxZoom = 8;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("cameraId");
            }
        }

        /// <summary>
        /// Reads the camera intrinsic settings for the given camera ID
        /// </summary>
        /// <param name="cameraId">The camera id, for which the intrinsic setting shall be returned</param>
        /// <param name="intrinsicCamProperties">Returns the intrinsic properties if successful</param>
        /// <returns>Returns the request info indicating success or failure</returns>
        public IRequestInfo ReadCameraIntrinsic(CameraId cameraId, out CameraIntrinsics2 intrinsicCamProperties)
        {
            // On failure the out value is null and the failing request info is returned.
            var request = new IntrinsicsRequest(cameraId);
            IRequestInfo info = _deviceHandler.SendRequest(request, out IntrinsicsResponse response);

            if (!info.IsOk)
            {
                Log.LogString = new LogMessage("GetIntrinsicCameraProperties_Request in Camera.ReadCameraIntrinsic failed: " + info, LogFormat.Failure);
                intrinsicCamProperties = null;
                return info;
            }

            intrinsicCamProperties = response.c;
            return info;
        }

        /// <summary>
        /// Deconstructor called by the user
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) is called and suppress finalization
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Captures image automatically
        /// </summary>
        //
        //  * If the video sequence is running, the frame transfer is paused before the image is 
        //  captured and resumed afterwards.
        //
        /// <param name="param">Input parameter</param>
        /// <param name="imageProperties">Output parameter</param>
        /// <param name="fileName">Returns the name of the file the image was stored at</param>
        /// <param name="stream">A stream to receive the image data</param>
        /// <returns></returns>
        public IRequestInfo CaptureImageAuto(AutoCaptureRequest param, out ImageSourceSettings imageProperties, out string fileName, ref BinaryWriter stream)
        {
            // If video is streaming, frame requests are paused for the whole capture and resumed
            // even if the capture fails.
            IRequestInfo requestInfo;
            fileName = null;
            bool isVideoRunning = false;

            // if the video is running, pause it and resume it after the image capture
            if (IsStreaming)
            {
                Pause();
                isVideoRunning = true;
            }

            if (param.f)
            {
                var req = new AutoCaptureRequestData(param.e);

                // The auto and manual branches build different requests from the same
                // AutoCaptureRequest fields.
                requestInfo = _deviceHandler.SendRequest(req, out AutoCaptureResponse res);

                if (requestInfo.IsOk)
                {
                    // The returned info is replaced by the download result. File name and image
                    // properties are still returned if only the download fails.
                    requestInfo = TransferImageFile(res.g, res.f, ref stream);
                    fileName = (string)res.f;
                    imageProperties = res.h;
                }
                else
                {
                    Log.LogString = new LogMessage("CaptureImageAuto_Request in Camera.Capture failed: " + requestInfo, LogFormat.Failure);
                    // On a failed auto request, the caller's writer reference is set to null.
                    stream = null;
                    fileName = null;
                    imageProperties = null;
                }
            }
            else
            {
                // The sync time is sent as zero in both of its fields.
                var syncTime = new Brimeto.Core.CommonTypes.TSyncTime((TU32)0, (TU32)0);
                var req = new ManualCaptureRequest(param.e, syncTime, (TD32)param.g.e, (TU32)param.g.aut, param.g.g);
                requestInfo = _deviceHandler.SendRequest(req, out ManualCaptureResponse res);

                if (requestInfo.IsOk)
                {
                    requestInfo = TransferImageFile(res.f, res.e, ref stream);
                    fileName = (string)res.e;
                    imageProperties = res.g;
                }
                else
                {
                    Log.LogString = new LogMessage("CaptureImageManual_Request in Camera.Capture failed: " + requestInfo, LogFormat.Failure);
                    imageProperties = null;
                }
            }

            // resume the video if it was running before the image capture
            if (isVideoRunning)
            {
                Resume();
            }

            return requestInfo;
        }

        /// <summary>
        /// Captures an image
        /// </summary>
        /// <param name="param">Input Parameter which control way of exposure settings</param>
        /// <param name="imageProperties">Returns the image properties of the captured image</param>
        /// <param name="fileName">Returns the name of the file the image was stored at</param>
        /// <param name="stream">Returns the image as stream</param>
        /// <returns></returns>
        public IRequestInfo CaptureImage(CaptureRequest param, out ImageSourceSettings imageProperties, out string fileName, ref BinaryWriter stream)
        {
            return this.CaptureImageWithSettings(param, out imageProperties, out ExposureSettings _, out fileName, ref stream);
        }

        /// <summary>
        /// Captures an image and returns the exposure settings used
        /// </summary>
        /// <param name="param">Input Parameter which control way of exposure settings</param>
        /// <param name="imageProperties">Returns the image properties of the captured image</param>
        /// <param name="exposureSettings">Returns the exposure settings of the captured image</param>
        /// <param name="fileName">Returns the name of the file the image was stored at</param>
        /// <param name="stream">Returns the image as stream</param>
        /// <returns></returns>
        public IRequestInfo CaptureImageWithSettings(CaptureRequest param, out ImageSourceSettings imageProperties, out ExposureSettings exposureSettings, out string fileName, ref BinaryWriter stream)
        {
            //  * If the video sequence is running, the frame transfer is paused and resumed after 
            //  the image capture. The video settings are restored after the capture.

            TS16 brightness = CameraSettingsMap[_cameraId].Brightness;
            TU16 sharpness = CameraSettingsMap[_cameraId].Sharpness;
            WhiteBalanceType2 whiteBalance = CameraSettingsMap[_cameraId].WhiteBalance;

            ChangeVideoSettings(param.m, param.n, param.o, param.p);

            bool isVideoRunning = false;

            // if the video is running, pause it and resume it after the image capture
            if (IsStreaming)
            {
                Pause();
                isVideoRunning = true;
            }

            IRequestInfo requestInfo = null;

            if (param.j)
            {
                var req = new AutoCaptureRequestData();
                req.c = param.m;
                // The response arrives as IResponseData and is cast to the response type of this
                // branch.
                requestInfo = _deviceHandler.SendRequest(req, out IResponseData responseBase);
                if (requestInfo.IsOk)
                {
                    var res = (AutoCaptureResponse)responseBase;
                    fileName = (string)res.f;
                    imageProperties = res.h;
                    exposureSettings = res.i;
                    // The returned info is replaced by the download result, so a failed download
                    // is reported even though the capture itself succeeded.
                    requestInfo = TransferImageFile(res.g, (TStringA)fileName, ref stream);
                }
                else
                {
                    Log.LogString = new LogMessage("CaptureImageAuto2_Request in Camera.CaptureImage failed: " + requestInfo, LogFormat.Failure);
                    fileName = null;
                    imageProperties = null;
                    exposureSettings = null;
                }
            }
            else
            {
                var req = new ManualCaptureRequest();
                req.g = param.m;
                req.i = param.i;
                req.j = param.l;
                req.k = param.k;
                requestInfo = _deviceHandler.SendRequest(req, out IResponseData responseBase);
                // Built from the values that were sent, before the result is known. On failure it
                // is replaced by null.
                exposureSettings = new ExposureSettings(req.i, req.j, req.k);
                if (requestInfo.IsOk)
                {
                    var res = (ManualCaptureResponse)responseBase;
                    fileName = (string)res.e;
                    imageProperties = res.g;
                    requestInfo = TransferImageFile(res.f, (TStringA)fileName, ref stream);
                }
                else
                {
                    Log.LogString = new LogMessage("CaptureImageManual2_Request in Camera.CaptureImage failed: " + requestInfo, LogFormat.Failure);
                    fileName = null;
                    imageProperties = null;
                    exposureSettings = null;
                }
            }

            // Runs whether or not the capture succeeded.
            ChangeVideoSettings(param.m, brightness, sharpness, whiteBalance);

            // resume the video if it was running before the image capture
            if (isVideoRunning)
                Resume();

            return requestInfo;
        }

        /// <summary>
        /// Starts the video display
        /// </summary>
        /// <param name="cameraId">defines the camera to take the image from</param>
        /// <param name="zoomStep">the zoom step to adjust</param>
        /// <returns></returns>
        public IRequestInfo StartVideo(CameraId cameraId, int zoomStep)
        {
            // Frame events are dropped until the loop has marked itself running, so the loop task
            // is started before the first frame is requested.
            StartEventTask();

            var request = new StartVideoRequest(cameraId, (TU32)zoomStep);
            IRequestInfo info = _deviceHandler.SendRequest(request, out StartVideoResponse response);
            if (!info.IsOk)
            {
                Log.LogString = new LogMessage("StartVideo_Request in Camera.StartVideo failed: " + info, LogFormat.Failure);
                return info;
            }

            // Stored only after the device accepts the start request.
            CameraSettingsMap[cameraId].ZoomStep = zoomStep;

            // The first frame comes with the start response. After it is shown, one intra and one
            // delta frame are requested. From then on, each processed frame requests one more.
            // Both requests block while frame transfer is paused.
            ProcessFrame(response.d.Data, cameraId, response.e, MovementStatus.Stopped, new ExposureSettings());
            IssueFrame(cameraId, true);
            IssueFrame(cameraId);
            IsStreaming = true;
            // Set last. Focus, JPEG quality and the zoom step all follow this camera id.
            _cameraId = cameraId;

            return info;
        }

        /// <summary>
        /// Stops the video display
        /// </summary>
        /// <param name="cameraId">the camera id</param>
        public IRequestInfo StopVideo(CameraId cameraId)
        {
            // Returns Ok without contacting the device when nothing is streaming. The id is not
            // compared with the camera that was started.
            if (!IsStreaming)
            {
                return new RequestInfo(RequestStatus.Ok);
            }

            var request = new StopVideoRequest(cameraId);
            IRequestInfo info = _deviceHandler.SendRequest(request, out IResponseData res);

            if (!info.IsOk)
            {
                return info;
            }

            // The loop is stopped only after the device accepts the stop request. On failure,
            // IsStreaming stays true.
            StopEventTask();
            IsStreaming = false;

            return info;
        }

        /// <summary>
        /// Moves vga to viewfinder point
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="zoom">the zoom</param>
        /// <param name="column">defines the column in viewfinder</param>
        /// <param name="row">defines the row in viewfinder</param>
        /// <returns></returns>
        public IRequestInfo SetVgaCenter(CameraId id, TU32 zoom, TU16 column, TU16 row)
        {
            var req = new VgaCenterRequest(id, column, row, zoom);
            IRequestInfo info = _deviceHandler.SendRequest(req, out IResponseData res);

            if (!info.IsOk)
            {
                Log.LogString = new LogMessage("SetVgaCenter_Request: " + info, LogFormat.Failure);
            }

            return info;
        }

        ///<summary>
        ///Sets the camera mode
        ///</summary>
        /// <param name="mode">the mode to set</param>
        public IRequestInfo SetCameraMode(FocusCommand mode)
        {
            var request = new SetModeRequest(mode);
            return _deviceHandler.SendRequest(request, out SetModeResponse res);
        }

        /// <summary>
        /// Sets the zoom window
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="percentOfWindow">the size of the window</param>
        /// <param name="normalizedColumnCenter">the normalized column of the window center</param>
        /// <param name="normalizedRowCenter">the normalized row of the window center</param>
        /// <returns></returns>
        public IRequestInfo SetZoomWindow(CameraId id, double percentOfWindow, double normalizedColumnCenter, double normalizedRowCenter)
        {
            var req = new ZoomWindowRequest(id, (TD64)normalizedColumnCenter, (TD64)normalizedRowCenter, (TD64)percentOfWindow);
            return _deviceHandler.SendRequest(req, out IResponseData res);
        }

        /// <summary>
        /// Disable acentric zoom.
        /// </summary> 
        /// <param name="id">the camera id</param>
        /// <returns></returns>
        public IRequestInfo DisableAcentricZoom(CameraId id)
        {
            var req = new DisableAcentricZoomRequest(id);
            IRequestInfo info = _deviceHandler.SendRequest(req, out IResponseData res);

            if (!info.IsOk)
            {
                Log.LogString = new LogMessage("DisableAcentricZoom_Request: " + info, LogFormat.Failure);
            }
            else
            {
                Log.LogString = new LogMessage("DisableAcentricZoom_Request: OK", LogFormat.Info);
            }

            return info;
        }

        /// <summary>
        /// Enable acentric zoom.
        /// </summary>
        /// <param name="id">the camera id</param>
        public IRequestInfo EnableAcentricZoom(CameraId id)
        {
            var req = new EnableAcentricZoomRequest(id);
            IRequestInfo info = _deviceHandler.SendRequest(req, out IResponseData res);

            if (!info.IsOk)
            {
                Log.LogString = new LogMessage("EnableAcentricZoom_Request: " + info, LogFormat.Failure);
            }
            else
            {
                Log.LogString = new LogMessage("EnableAcentricZoom_Request: OK", LogFormat.Info);
            }

            return info;
        }

        /// <summary>
        /// Set the current illumination for the videos stream.
        /// </summary>
        /// <param name="state">Turns the video illumination on or off</param>
        /// <param name="isLabFlash">Special flash setting for the lab environment</param>
        /// <param name="frequency">Flash frequency in Hertz.</param>     
        public void SetTargetIllumination(IlluminationState state, bool isLabFlash = false, int frequency = 1)
        {
            // A running flash loop is stopped and awaited before any new state is sent, so its
            // last off request cannot arrive after the new one. This can block for up to one flash
            // period, for example about one second at 1 Hz.
            if (_doEventDependendPart)
            {
                _doEventDependendPart = false;
                _taskIllumination.Wait();
            }

            var request = new TargetIlluminationRequest(state);

            // Every state except lab flash is sent as a single request. Lab flash is produced here
            // by switching the light on and off in a task.
            if (!isLabFlash || state != IlluminationState.IlluminationFlash)
            {
                IRequestInfo info = _deviceHandler.SendRequest(request, out IResponseData res);
                if (!info.IsOk)
                    Log.LogString = new LogMessage("SetTargetIllumination_Request: " + info, LogFormat.Failure);
                else
                    Log.LogString = new LogMessage("SetTargetIllumination_Request: OK", LogFormat.Info);
                return;
            }

            // Zero is replaced by 1 Hz because the flash loop divides by the frequency.
            if (frequency == 0)
            {
                frequency = 1;
            }

            // The flag is set before the task starts, so a stop that follows at once finds it set.
            _doEventDependendPart = true;
            _taskIllumination = new Task(() => RunIlluminationLoop(frequency));
            _taskIllumination.Start();
        }

        /// <summary>
        /// Zooms a VGA or panorama camera
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="zoom">zoom step to adjust</param>
        /// <returns></returns>
        public IRequestInfo ZoomVideo(CameraId id, int zoom)
        {
            IRequestInfo info = new RequestInfo(RequestStatus.Ok);

            var req = new ZoomVideoRequest((TU32)zoom, id);
            // Frame requests are paused during the zoom request and resumed whatever its result,
            // even if no video was running.
            Pause();
            info = _deviceHandler.SendRequest(req, out IResponseData res);

            if (info.IsOk)
            {
                CameraSettingsMap[id].ZoomStep = zoom;
            }
            else
            {
                Log.LogString = new LogMessage("ZoomVideo_Request in Camera.Zoom failed: " + info, LogFormat.Failure);
            }

            Resume();

            return info;
        }

        /// <summary>
        /// Changes the brightness for the video stream
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="brightness">the brightness in a range from -10 to 10</param>
        /// <returns></returns>
        public IRequestInfo ChangeVideoBrightness(CameraId id, TS16 brightness)
        {
            // Checked before any request is sent. Valid values are -10 to 10 inclusive.
            if ((short)brightness < -10 || (short)brightness > 10)
            {
                throw new ArgumentOutOfRangeException("brightness", "Brightness must be between -10 and 10");
            }

            var request = new ChangeBrightnessRequest(id, brightness);
            IRequestInfo info = _deviceHandler.SendRequest(request, out IResponseData response);

            if (info.IsOk)
            {
                CameraSettingsMap[id].Brightness = brightness;
            }
            else
            {
                Log.LogString = new LogMessage("ChangeVideoBrightness_Request in Camera.ChangeVideoBrightness failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Changes the sharpness for the video stream
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="sharpness">the sharpness value in a range from 0 (less sharp) to 5 (sharp)</param>
        /// <returns></returns>
        public IRequestInfo ChangeVideoSharpness(CameraId id, TU16 sharpness)
        {
            // Valid values are 0 to 5 inclusive. A value outside this range throws before any
            // request is sent.
            if ((ushort)sharpness < 0 || (ushort)sharpness > 5)
            {
                throw new ArgumentOutOfRangeException("sharpness", "Sharpness must be between 0 and 5");
            }

            var request = new ChangeSharpnessRequest(id, sharpness);
            IRequestInfo info = _deviceHandler.SendRequest(request, out IResponseData response);

            if (info.IsOk)
            {
                CameraSettingsMap[id].Sharpness = sharpness;
            }
            else
            {
                Log.LogString = new LogMessage("ChangeVideoSharpness_Request in Camera.ChangeVideoSharpness failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Changes the video's white balance
        /// </summary>
        /// <param name="id">the camera id</param>
        /// <param name="whiteBalanceType">the white balance type</param>
        /// <returns></returns>
        public IRequestInfo ChangeVideoWhiteBalance(CameraId id, WhiteBalanceType2 whiteBalanceType)
        {
            var request = new ChangeWhiteBalanceRequest(id, whiteBalanceType);
            var info = _deviceHandler.SendRequest(request, out IResponseData response);

            if (info.IsOk)
            {
                CameraSettingsMap[id].WhiteBalance = whiteBalanceType;
            }
            else
            {
                Log.LogString = new LogMessage("ChangeVideoWhiteBalance_Request in Camera.ChangeVideoWhiteBalance failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Focuses absolute to a focus distance
        /// </summary>
        /// <param name="focusDistance">the focus distance</param>
        /// <returns></returns>
        public IRequestInfo FocusAbs(TD64 focusDistance)
        {
            var req = new FocusAbsRequest(focusDistance);
            // DefaultTimeOut is cast to ushort before it is multiplied. A value of 10 gives a wait
            // of 10000 ms.
            IRequestInfo info = _deviceHandler.SendRequestAndWaitForFiEvent(req, 
                                                                            (ushort)req.DefaultTimeOut * 1000, 
                                                                            out FocusAbsResponse res, out FocusEventData focusEvt);

            if (info.IsOk)
            { 
                // Success needs both an accepted request and an event without its error flag. An
                // error in the event turns the result into Failed.
                bool isError = (bool)focusEvt.e;
                if (!isError)
                {
                    double distance = (double)focusEvt.d;
                    // Applied to the camera of the last StartVideo, not to a camera passed in. The
                    // distance stores the requested value. The step is rounded from the event
                    // value by Convert.ToInt32, which rounds halves to even: 12.5 gives 12 and
                    // 13.5 gives 14.
                    CameraSettingsMap[_cameraId].FocusDistance = focusDistance;
                    CameraSettingsMap[_cameraId].FocusStep = (TU32)Convert.ToInt32(distance);
                }
                else
                {
                    info = new RequestInfo(RequestStatus.Failed);
                }
            }
            else
            {
                Log.LogString = new LogMessage("FocusAbs_Request in Camera.FocusAbs failed: " + info, LogFormat.Failure);                
            }

            return info;
        }

        /// <summary>
        /// Focuses to an absolute position
        /// </summary>
        /// <param name="Pos">the abs. position</param>
        /// <returns></returns>
        public IRequestInfo StepperMoveToPos(TU16 Pos)
        {
            var req = new StepperMoveRequest(Pos);
            IRequestInfo info = _deviceHandler.SendRequestAndWaitForFiEvent(req, 
                                                                            (ushort)req.DefaultTimeOut * 1000, 
                                                                            out StepperMoveResponse res, out StepperMoveEvent evt);

            if (info.IsOk)
            {
                bool isError = (bool)evt.g;
                if (!isError)
                {
                    CameraSettingsMap[_cameraId].FocusStep = evt.e;
                    // The distance at a raw motor position is not known here, so it is reset to 0.
                    CameraSettingsMap[_cameraId].FocusDistance = (TD64)0d;
                }
                else
                {
                    info = new RequestInfo(RequestStatus.Failed);
                }
            }
            else
            {
                Log.LogString = new LogMessage("StepperMoveToPos_Request in Camera.StepperMoveToPos failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Gets the current motor position
        /// </summary>
        /// <param name="position">the absolute position</param>
        /// <returns></returns>
        public IRequestInfo GetMotorPosition(out int position)
        {
            var req = new MotorPositionRequest();
            IRequestInfo info = _deviceHandler.SendRequest(req, out MotorPositionResponse res);

            if (info.IsOk)
            {
                // Read as ushort, so the position is in the range 0 to 65535.
                position = (ushort)res.c;
            }
            else
            {
                position = 0;
                Log.LogString = new LogMessage("GetMotorPosition_Request in Camera.GetCurrentStepperPosition failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Gets the current motor position limits
        /// </summary>
        /// <param name="min">the min. abs. position</param>
        /// <param name="max">the max. abs. position</param>
        /// <returns></returns>
        public IRequestInfo GetMotorPositionLimits(out int min, out int max)
        {
            var request = new MotorLimitsRequest();
            IRequestInfo info = _deviceHandler.SendRequest(request, out MotorLimitsResponse response);

            if (info.IsOk)
            {
                min = (ushort)response.d;
                max = (ushort)response.e;
            }
            else
            {
                min = 0;
                max = 0;
                Log.LogString = new LogMessage("GetMotorPositionLimits_Request in Camera.GetStepperLimits failed: " + info, LogFormat.Failure);
            }

            return info;
        }

        /// <summary>
        /// Gets the focus distance of the current focus position
        /// </summary>
        /// <param name="distance">the focus distance</param>
        /// <returns></returns>
        public IRequestInfo GetFocusDistance(out double distance)
        {
            // Stays NaN if either of the two requests fails.
            distance = double.NaN;
            int posAbs;
            IRequestInfo result = GetMotorPosition(out posAbs);
            if (!result.IsOk)
            {
                return result;
            }

            // The distance is requested for the position just read, so the motor can move between
            // the two requests.
            var request = new FocusDistanceRequest(new TU16((ushort)posAbs));
            IRequestInfo info = _deviceHandler.SendRequest(request, out FocusDistanceResponse response);

            if (info.IsOk)
            {
                distance = (double)response.c;
            }
            else
            {
                Log.LogString = new LogMessage("GetFocusDistance_Request in Camera.GetCurrentStepperDistance failed: " + info, LogFormat.Failure);
            }
            return info;
        }

        /// <summary>
        /// Sets the JPEG quality for the transfer of the video frames 
        /// </summary>
        /// <param name="quality">The quality of the compressed frames</param>
        public void SetJpegQuality(int quality)
        {
            // Applies to the current camera and takes effect with the next frame request.
            CameraSettingsMap[_cameraId].JpegQuality = quality;
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">determines whether dispose all resources</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The frame loop is stopped first. Switching the illumination off also stops and
                // awaits any flash loop. Nothing is done on the finalizer path.
                StopEventTask();

                SetTargetIllumination(IlluminationState.IlluminationOff, false, 1);
            }
        }

        /// <summary>
        /// Pauses the request of video frames
        /// </summary>
        public void Pause()
        {
            _stopImageTransferRequest.Reset();
        }

        /// <summary>
        /// Resumes the request of video frames
        /// </summary>
        public void Resume()
        {
            _stopImageTransferRequest.Set();
        }

        /// <summary>
        /// Frame events are queued only while the event loop is running. Focus events update the
        /// current camera's focus step and report it as text.
        /// </summary>
        private void GetFiEvent(object sender, FiHeader headFi, IEventData eventData)
        {
            Type type = eventData.GetType();

            if (type == typeof(FrameEventData))
            {
                if (!_eventTaskRunning)
                {
                    return;
                }

                _eventQueue.Enqueue(eventData);
                _newEvent.Set();
            }

            if (type == typeof(FocusEventData))
            {
                // Rounded by Convert.ToInt32, which rounds halves to even.
                var focusStep = (TU32)Convert.ToInt32((double)((FocusEventData)eventData).d);
                CameraSettingsMap[_cameraId].FocusStep = focusStep;

                if (LogTextReceived != null)
                {
                    LogTextReceived.Invoke(focusStep.ToString());
                }
            }
        }

        private void StartEventTask()
        {
            if (!_eventTaskRunning)
            {
                // Long running, because the loop blocks on wait handles for the whole video
                // session.
                _eventTask = Task.Factory.StartNew(
                    () => EventProcessingLoop(),
                    TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// Clears the flag, wakes the loop, and blocks until the loop signals that it has exited.
        /// If the loop is waiting in IssueFrame while frames are paused, this waits as well.
        /// </summary>
        private void StopEventTask()
        {
            if (_eventTaskRunning)
            {
                _eventTaskRunning = false;
                _newEvent.Set();
                _sendingEvents.WaitOne();
            }
        }

        /// <summary>
        /// Provides the image corresponding 
        /// </summary>
        /// <param name="fileArea"></param>
        /// <param name="imageName"></param>
        /// <param name="image"></param>
        /// <returns>Returns the request info indicating success or failure</returns>
        public IRequestInfo TransferImageFile(Brimeto.Core.FileTransfer.FileArea fileArea, TStringA imageName, ref BinaryWriter image)
        {
            // Any exception during the download is returned as InternalError with its message and
            // error code 0, instead of being thrown.
            try
            {
                // -) read the file from the device into the stream
                var fileTransfer = new FileTransferDevice(_deviceHandler, null);
                fileTransfer.ReadFileFromDevice(fileArea, (string)imageName, image);
            }
            catch (Exception ex)
            {
                return new RequestInfo(RequestStatus.InternalError, new GenericError((TU8)0, (TStringA)ex.Message));
            }

            return new RequestInfo(RequestStatus.Ok);
        }

        /// <summary>
        /// Worker method which is running on a own thread
        /// </summary>
        private void EventProcessingLoop()
        {
            _eventTaskRunning = true;

            while (true)
            {
                // With no frame event for 10 s while streaming, an intra and a delta frame are
                // requested again to restart the flow.
                bool signaled = _newEvent.WaitOne(10000);

                if (!signaled && IsStreaming & _eventTaskRunning)
                {
                    // no frame received in time, request new frames
                    IssueFrame(_cameraId, true);
                    IssueFrame(_cameraId);
                }
                else
                {
                    if (!_eventTaskRunning)
                    {
                        break;
                    }

                    while (_eventQueue.Count > 0)
                    {
                        // Null entries are skipped.
                        var frameEvent = (FrameEventData)_eventQueue.Dequeue();
                        if (frameEvent == null)
                        {
                            continue;
                        }

                        // Updated before the frame is processed, so the request sent next uses
                        // this number for the intra decision.
                        LastFrameNumber = frameEvent.o;

                        // When r is 1, the payload is processed alone. Otherwise payloads are
                        // appended to a buffer that starts when q is 1 and is processed when q
                        // equals r.
                        if (frameEvent.r == (TU8)1)
                        {
                            ProcessFrame(frameEvent.u.Data, frameEvent.n, frameEvent.s, frameEvent.w, frameEvent.t);
                            IssueFrame(frameEvent.n);
                        }
                        else
                        {
                            if (frameEvent.q == (TU8)1)
                            {
                                _memoryStream = new MemoryStream();
                            }

                            // Payloads that arrive before the first one with q equal to 1 are
                            // dropped.
                            if (_memoryStream != null)
                            {
                                _memoryStream.Write(frameEvent.u.Data, 0, frameEvent.u.Length);

                                if (frameEvent.q == frameEvent.r)
                                {
                                    ProcessFrame(_memoryStream.ToArray(), frameEvent.n, frameEvent.s, frameEvent.w, frameEvent.t);
                                    _memoryStream = null;
                                    IssueFrame(frameEvent.n);
                                }
                            }
                        }
                    }
                }

                if (!_eventTaskRunning)
                {
                    break;
                }
            }

            // Releases StopEventTask, which waits for this signal.
            _sendingEvents.Set();
        }

        private void IssueFrame(CameraId cameraId)
        {
            IssueFrame(cameraId, false);
        }

        /// <summary>
        /// Blocks while frame transfer is paused, so every caller, including the event loop, waits
        /// for Resume.
        /// </summary>
        private void IssueFrame(CameraId cameraId, bool intraFrame)
        {
            // wait, until the frame transfer is not paused
            _stopImageTransferRequest.WaitOne();

            // send a request for the next video frame
            var evt = new IssueVideoFrame3Event
            (
                (TU8)CameraSettingsMap[cameraId].JpegQuality,
                CompressionType.Delta, cameraId, (TU32)_currentFrameID++
            );

            // With a modulus of 30, frame 90 gives 0 and an intra frame. Frame 91 gives 1 and a
            // delta frame.
            int i = (int)LastFrameNumber % FrameModulus;

            if (i == 0 || _startPictureTransfer || intraFrame)
            {
                evt.CompressionType = CompressionType.Intra;
            }

            // Send failures are swallowed. A lost request is recovered by the 10 s timeout in the
            // event loop.
            try
            {
                _deviceHandler.SendEvent(evt);
            }
            catch
            {
               // ignored
            }
        }

        /// <summary>
        /// Clears the pending frames and waits until the next frame has been received
        /// </summary>
        /// <param name="cameraId">the camera id</param>
        public void PrepareCameraSwitch(CameraId cameraId)
        {
            // Drops queued frames and forces the next requested frame to be intra. Blocks until
            // ProcessFrame receives a non-empty frame, with no timeout.
            _eventQueue.Clear();

            _startPictureTransfer = true;
            _startTransfer.WaitOne(); 
        }

        private void ProcessFrame(byte[] frame, CameraId cameraId, ImageSourceSettings imgProp, MovementStatus movementStatus, ExposureSettings exposureSettings)
        {
            // Empty frames raise no event and do not release PrepareCameraSwitch.
            if (frame.Length == 0)
            {
                return;
            }

            var properties = imgProp;
            if (_startPictureTransfer)
            {
                // Cleared before the waiter is released, so frames requested after the switch go
                // back to the modulus rule.
                _startPictureTransfer = false;
                _startTransfer.Set();
            }

            var e = new PointItem
            (
                cameraId,
                frame,
                properties,
                movementStatus,
                exposureSettings
            );
            OnImageCaptured(e);
        }

        /// <summary>
        /// Handlers run on the thread of StartVideo for the first frame and on the event loop
        /// thread afterwards. A slow handler delays the next frame request.
        /// </summary>
        private void OnImageCaptured(PointItem e)
        {
            if (ImageCaptured != null)
            {
                ImageCaptured(this, e);
            }
        }

        #region Target Illumination Control

        /// <summary>
        /// Pulses the target illumination with the given frequency until it is stopped
        /// </summary>
        /// <param name="frequency">Flash frequency in Hertz</param>
        private void RunIlluminationLoop(int frequency)
        {
            // The loop runs until SetTargetIllumination clears this flag, which it sets before
            // starting this task. The flag is checked once per full on/off period.
            var illuminationOn = new TargetIlluminationRequest(IlluminationState.IlluminationOn);
            var illuminationOff = new TargetIlluminationRequest(IlluminationState.IlluminationOff);
            // Equal on and off times. At 2 Hz, the light is on for 250 ms and off for 250 ms.
            double dutyCycle = 0.5;
            // Never set, so each wait below simply lasts its full timeout.
            var waitHandle = new ManualResetEvent(false);

            while (_doEventDependendPart)
            {
                IRequestInfo info = _deviceHandler.SendRequest(illuminationOn, out IResponseData res);

                waitHandle.WaitOne((int)(1000d * dutyCycle / frequency));

                info = _deviceHandler.SendRequest(illuminationOff, out res);

                waitHandle.WaitOne((int)(1000d * (1d - dutyCycle) / frequency));

                // Only the result of the off request is checked and logged.
                if (!info.IsOk)
                {
                    Log.LogString = new LogMessage("SetTargetIllumination_Request: " + info, LogFormat.Failure);
                }
            }
        }

        #endregion

        /// <summary>
        /// Per-camera state. The defaults are zoom step 1, JPEG quality 50, brightness 0 and
        /// sharpness 0.
        /// </summary>
        internal class CameraSettings
        {
            public WhiteBalanceType2 WhiteBalance;
            public TD64 FocusDistance = (TD64)0d;
            public int ZoomStep = 1;
            public TU32 FocusStep = (TU32)0;
            public int JpegQuality = 50;
            public TS16 Brightness = (TS16)(short)0;
            public TU16 Sharpness = (TU16)(ushort)0;
        }

        internal delegate void ImageCapturedHandler(object sender, PointItem e);
    }
}
