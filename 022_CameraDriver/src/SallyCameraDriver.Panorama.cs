/*
 * Bridges driver calls to the instrument: camera mode and focus go to a per-camera controller,
 * capture work items are handed to the vision interface, and panoramas are run as a start request
 * followed by a stream of image packets. Each panorama packet passes through a queue whose handler
 * waits for a connection, reads the image file from the device and applies it once, recording its
 * index in processedIds. StartPanoramaCapture clears that set and stores the reply label, which
 * later file-list reads depend on. When the completion event arrives, the recorded count is
 * compared with the reported image count and missing images are read again by file list. Estimates
 * turn the device's predicted duration into elapsed, remaining and total times.
 */
using Brimeto.Core.FileTransfer;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Driver.XNPCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama;
using Brimeto.Ssi.Interfaces.StatusLight;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Panorama;
using Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Xnp.Wrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PanoramaEstimate = Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama.PanoramaEstimate;

namespace CameraDriver
{
    internal partial class SallyCameraDriver : SallnicusInstrument
    {
        /// <summary>
        /// When no controller exists for the camera the call does nothing. A failed request is
        /// turned into an exception from its status, error info and the connection's root causes.
        /// </summary>
        public void SetCaptureMode(FocusCommand mode, CameraInformation cameraId)
        {
            if (this.GetCameraController(cameraId) != null)
            {
                IRequestInfo requestInfo = this.GetCameraController(cameraId).SetCameraMode(mode);
                if (!requestInfo.IsOk)
                {
                    throw this.deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.Connection.RootCauses);
                }
            }
        }

        /// <summary>
        /// Behaves like SetCaptureMode: it is a no-op without a controller and throws the mapped
        /// exception when the absolute focus request fails.
        /// </summary>
        public void SetFocusDistance(double distance, CameraInformation cameraId)
        {
            if (this.GetCameraController(cameraId) != null)
            {
                IRequestInfo requestInfo = this.GetCameraController(cameraId).FocusAbs((TD64)distance);
                if (!requestInfo.IsOk)
                {
                    throw this.deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.Connection.RootCauses);
                }
            }
        }

        /// <summary>
        /// The text argument is not used; the reset only restarts the primary camera through the
        /// vision interface.
        /// </summary>
        private void ResetInternal(string text)
        {
            this.deviceContext.GetInterfaceInternal<VisionInterface>().StartPrimaryCamera();
        }

        /// <summary>
        /// Maps each of the six CameraInformation values to the CameraId of the same name by
        /// equality checks. Any other value throws ArgumentException, so adding a camera requires a
        /// branch here and in ToCameraInformation.
        /// </summary>
        public CameraId ToCameraId(CameraInformation cameraId)
        {
            if (cameraId == CameraInformation.BundleCam)
            {
                return CameraId.BundleCam;
            }
            if (cameraId == CameraInformation.MeasureCamera)
            {
                return CameraId.MeasureCamera;
            }
            if (cameraId == CameraInformation.OverviewCamera)
            {
                return CameraId.OverviewCamera;
            }
            if (cameraId == CameraInformation.TeleCamera)
            {
                return CameraId.TeleCamera;
            }
            if (cameraId == CameraInformation.PanoramaCamera)
            {
                return CameraId.PanoramaCamera;
            }
            if (cameraId == CameraInformation.PlummetCamera)
            {
                return CameraId.PlummetCamera;
            }
            throw new ArgumentException("Invalid camera ID.", "cameraId");
        }

        /// <summary>
        /// Inverse of ToCameraId for the same six cameras; unknown ids throw ArgumentException.
        /// </summary>
        private CameraInformation ToCameraInformation(CameraId cameraId)
        {
            switch (cameraId)
            {
                case CameraId.BundleCam:
                    return CameraInformation.BundleCam;
                case CameraId.MeasureCamera:
                    return CameraInformation.MeasureCamera;
                case CameraId.OverviewCamera:
                    return CameraInformation.OverviewCamera;
                case CameraId.TeleCamera:
                    return CameraInformation.TeleCamera;
                case CameraId.PanoramaCamera:
                    return CameraInformation.PanoramaCamera;
                case CameraId.PlummetCamera:
                    return CameraInformation.PlummetCamera;
                default:
                    throw new ArgumentException("Invalid camera ID.", "cameraId");
            }
        }

        /// <summary>
        /// Each parameter type may appear at most once: SingleOrDefault throws if two parameters of
        /// the same kind are passed, and yields null when none is present.
        /// </summary>
        private CaptureRequest BuildCaptureSettings(ICaptureParameter[] captureParameters, CameraId cameraId)
        {
            CaptureRequest captureRequest = new CaptureRequest(cameraId);
            ICaptureParameterBrightness captureParameterBrightness = (from cp in captureParameters
                                                                      where cp is ICaptureParameterBrightness
                                                                      select cp).SingleOrDefault<ICaptureParameter>() as ICaptureParameterBrightness;
            // A missing brightness becomes 0. The value goes through an explicit short cast, so
            // out-of-range input is not clamped here.
            captureRequest.Brightness = ((captureParameterBrightness != null) ? (TS16)(short)captureParameterBrightness.Brightness : (TS16)(short)0);
            ICaptureParameterSharpness captureParameterSharpness = (from cp in captureParameters
                                                                    where cp is ICaptureParameterSharpness
                                                                    select cp).SingleOrDefault<ICaptureParameter>() as ICaptureParameterSharpness;
            // Sharpness defaults to 0 when absent and is narrowed to ushort without clamping.
            captureRequest.Sharpness = ((captureParameterSharpness != null) ? (TU16)(ushort)captureParameterSharpness.SharpnessModifier : (TU16)(ushort)0);
            ICaptureParameterWhiteBalance captureParameterWhiteBalance = (from cp in captureParameters
                                                                          where cp is ICaptureParameterWhiteBalance
                                                                          select cp).SingleOrDefault<ICaptureParameter>() as ICaptureParameterWhiteBalance;
            // With no white balance parameter, Daylight is used as the default mode.
            captureRequest.WhiteBalance = ((captureParameterWhiteBalance != null) ? SallyCameraDriver.ToWhiteBalanceMode(captureParameterWhiteBalance.WhiteBalanceType) : SallyCameraDriver.ToWhiteBalanceMode(WhiteBalanceType.Daylight));
            return captureRequest;
        }

        /// <summary>
        /// Covers five white balance types one to one; any other type throws ArgumentException,
        /// which surfaces from BuildCaptureSettings.
        /// </summary>
        private static WhiteBalanceType2 ToWhiteBalanceMode(WhiteBalanceType whiteBalance)
        {
            switch (whiteBalance)
            {
                case WhiteBalanceType.None:
                    return WhiteBalanceType2.None;
                case WhiteBalanceType.Daylight:
                    return WhiteBalanceType2.Daylight;
                case WhiteBalanceType.Incandescent:
                    return WhiteBalanceType2.Incandescent;
                case WhiteBalanceType.Fluorescent:
                    return WhiteBalanceType2.Fluorescent;
                case WhiteBalanceType.Cloudy:
                    return WhiteBalanceType2.Cloudy;
                default:
                    throw new ArgumentException("Unsupported white balance type.");
            }
        }

        /// <summary>
        /// Without a zoom parameter the step is 1.0; otherwise the parameter's ZoomStep is widened
        /// to double.
        /// </summary>
        private static double GetZoomStep(ICaptureParameterVideoDigitalZoom zoomParam)
        {
            return (zoomParam != null) ? ((double)zoomParam.ZoomStep) : 1.0;
        }

        /// <summary>
        /// Work is dropped silently unless the device is fully Connected. When ForceBundleCamera is
        /// set, the bundle camera replaces the requested one; otherwise the work item's camera is
        /// used.
        /// </summary>
        private void OnCaptureWorkStarted(object sender, ProcessingQueueEventArgs<PointItem> args)
        {
            if (this.deviceContext.ConnectionState != ConnectionState.Connected)
            {
                return;
            }
            CameraInformation requestedCamera = this.ToCameraInformation(args.Work.Camera);
            CameraInformation cameraId = this.cameraSettings.ForceBundleCamera ? CameraInformation.BundleCam : requestedCamera;
            // The work item's settings are stored as the active sequence before the image is
            // processed.
            this.activeSequence = args.Work.ImageSettings;
            this.deviceContext.GetInterfaceInternal<VisionInterface>().ProcessImage(cameraId, args.Work.ImageData, args.Work.ImageSettings);
        }

        private void OnCaptureWorkError(object sender, ProcessingQueueExceptionEventArgs<PointItem> args)
        {
        }

        /// <summary>
        /// Capture points are not processed on the caller's thread; they are queued, and the queue
        /// raises OnCaptureWorkStarted for each one.
        /// </summary>
        private void EnqueueCaptureWork(object sender, PointItem e)
        {
            this.captureQueue.QueueForWork(e);
        }

        private void OnPanoramaWorkError(object sender, ProcessingQueueExceptionEventArgs<PacketItem> args)
        {
        }

        /// <summary>
        /// Runs on the panorama packet queue. It polls the connection once per second and abandons
        /// the item as soon as the device context reports Disconnected, so a packet arriving during
        /// a reconnect waits rather than failing.
        /// </summary>
        private void OnPanoramaWorkItem(object sender, ProcessingQueueEventArgs<PacketItem> args)
        {
            Stream stream = null;
            ManualResetEvent mre = new ManualResetEvent(false);
            while (!this.Connection.IsConnected)
            {
                mre.WaitOne(1000);
                if (this.deviceContext.ConnectionState == ConnectionState.Disconnected)
                {
                    return;
                }
            }
            VisionInterface interfaceInternal = this.deviceContext.GetInterfaceInternal<VisionInterface>();
            // The packet's update is applied first; the image stream is applied only for indices
            // not yet recorded.
            interfaceInternal.ApplyUpdate(args.Work);
            stream = this.ReadDeviceFile(args.Work.Area, (string)args.Work.FileName);
            // Indices are truncated to ushort before being widened to int, so stored keys lie in
            // 0..65535. A duplicate packet for an index already applied, for example one already
            // filled in by UploadPanoramaFiles, is skipped here.
            if (this.processedIds.Contains((int)((ushort)args.Work.Info.Index)))
            {
                return;
            }
            interfaceInternal.ApplyUpdateFromStream(args.Work, stream);
            this.processedIds.Add((int)((ushort)args.Work.Info.Index));
        }

        /// <summary>
        /// Only Off, Red and Green are supported; other states throw ArgumentOutOfRangeException.
        /// </summary>
        private static IlluminationState ToStatusLightColor(StatusLightState state)
        {
            switch (state)
            {
                case StatusLightState.Off:
                    return IlluminationState.Off;
                case StatusLightState.Red:
                    return IlluminationState.Red;
                case StatusLightState.Green:
                    return IlluminationState.Green;
                default:
                    throw new ArgumentOutOfRangeException("Unsupported status light state.");
            }
        }

        public void SetStatusLight(StatusLightState state)
        {
            this.ActiveSession.SetTargetIllumination(SallyCameraDriver.ToStatusLightColor(state), false, 1);
        }

        /// <summary>
        /// Clears processedIds so counting for this panorama starts from zero, then stores the
        /// reply label that UploadPanoramaFiles later uses as the file-list name. This must precede
        /// any completion handling for the same panorama.
        /// </summary>
        internal void StartPanoramaCapture(AngularPoint topLeft, AngularPoint bottomRight, PanoramaResolution resolution, int overlap, ExposureMode exposureMode)
        {
            StartPanoramaReply reply;
            if ((double)topLeft.Yaw > (double)bottomRight.Yaw)
            {
                AngularPoint shiftedBottomRight = bottomRight;
                shiftedBottomRight.Yaw = (TD64)((double)bottomRight.Yaw + 6.283185307179586);
            }
            StartPanoramaRequest command = new StartPanoramaRequest(resolution, topLeft, bottomRight, (TU8)overlap, exposureMode);
            this.processedIds.Clear();
            this.ga<StartPanoramaReply>(command, out reply);
            this.label = (string)reply.Label;
        }

        /// <summary>
        /// Sends a stop request and discards queued packets that were not yet processed;
        /// processedIds is cleared only at the next start.
        /// </summary>
        internal void ResetPanorama()
        {
            StopPanoramaRequest command = new StopPanoramaRequest();
            this.fz(command);
            this.packetQueue.ClearWorkItems();
        }

        private void ReportError(SsiException exception)
        {
            this.deviceContext.GetInterfaceInternal<VisionInterface>().HandleError(exception);
        }

        private void QueuePanoramaUpdate(PacketItem panoramaUpdateEvent)
        {
            this.packetQueue.QueueForWork(panoramaUpdateEvent);
        }

        /// <summary>
        /// Verification runs only when WaitForIdle returns true after the packet queue drains.
        /// HandleError is then called with null in both cases.
        /// </summary>
        private void OnPanoramaComplete(PanoramaCompleteEvent panoramaCompleteEvent)
        {
            if (this.packetQueue.WaitForIdle())
            {
                this.VerifyProcessedCount((int)panoramaCompleteEvent.ImageCount);
            }
            this.ReportError(null);
        }

        /// <summary>
        /// The reply carries done and total image counts and a predicted duration. It is passed to
        /// BuildEstimate with the current time as start, so the elapsed part is close to zero.
        /// </summary>
        internal IPanoramaEstimate CreatePanoramaEstimate(AngularPoint topLeft, AngularPoint bottomRight, PanoramaResolution resolution, int overlap)
        {
            EstimatePanoramaReply reply;
            if ((double)topLeft.Yaw > (double)bottomRight.Yaw)
            {
                AngularPoint shiftedBottomRight = bottomRight;
                shiftedBottomRight.Yaw = (TD64)((double)bottomRight.Yaw + 6.283185307179586);
            }
            EstimatePanoramaRequest command = new EstimatePanoramaRequest(resolution, topLeft, bottomRight, (TU8)overlap);
            this.fz(command);
            this.ga<EstimatePanoramaReply>(command, out reply);
            return SallyCameraDriver.BuildEstimate((ushort)reply.Progress.ImagesDone, (ushort)reply.Progress.ImagesTotal, DateTime.Now, (int)reply.Progress.PredictedMilliseconds, this.deviceContext.XnpConnection.UsesCirronet);
        }

        /// <summary>
        /// Same as CreatePanoramaEstimate but for a polygon area; the vertices are copied into an
        /// array for the request.
        /// </summary>
        internal IPanoramaEstimate CreatePanoramaEstimateFromVertices(IEnumerable<AngularPoint> vertices, PanoramaResolution resolution, int overlap)
        {
            EstimatePolygonPanoramaReply reply;
            EstimatePolygonPanoramaRequest command = new EstimatePolygonPanoramaRequest(resolution, (TArray<AngularPoint>)vertices.ToArray<AngularPoint>(), (TU8)overlap);
            this.fz(command);
            this.ga<EstimatePolygonPanoramaReply>(command, out reply);
            return SallyCameraDriver.BuildEstimate((ushort)reply.Progress.ImagesDone, (ushort)reply.Progress.ImagesTotal, DateTime.Now, (int)reply.Progress.PredictedMilliseconds, this.deviceContext.XnpConnection.UsesCirronet);
        }

        /// <summary>
        /// On a radio connection, one second per image is added to the prediction. Example: 10
        /// images and 5000 ms predicted become 15000 ms; with 200 ms elapsed the estimate holds 200
        /// ms elapsed, 14800 ms remaining and 15000 ms total.
        /// </summary>
        internal static PanoramaEstimate BuildEstimate(int imagesDone, int imagesTotal, DateTime startTime, int msPredicted, bool connectionViaRadio)
        {
            DateTime timeFinished = DateTime.Now;
            TimeSpan timeSpan = timeFinished.Subtract(startTime);
            int ms = (int)timeSpan.TotalMilliseconds;
            if (connectionViaRadio)
            {
                msPredicted += imagesTotal * 1000;
            }
            TimeEstimate times = new TimeEstimate(TimeSpan.FromMilliseconds((double)ms), TimeSpan.FromMilliseconds((double)msPredicted) - TimeSpan.FromMilliseconds((double)ms), TimeSpan.FromMilliseconds((double)msPredicted));
            return new PanoramaEstimate(imagesDone, imagesTotal, times);
        }

        /// <summary>
        /// A mismatch between the recorded indices and the reported count triggers recovery, which
        /// retries UploadPanoramaFiles up to three times through the device context.
        /// </summary>
        private void VerifyProcessedCount(int expectedCount)
        {
            if (this.processedIds.Count<int>() != expectedCount)
            {
                Func<bool> func = new Func<bool>(this.UploadPanoramaFiles);
                this.deviceContext.RetryRecover(3, func);
            }
        }

        /// <summary>
        /// Reads the panorama file list stored under the current label and applies each entry whose
        /// index is not yet recorded, with a fresh PanoramaImageInfo. Entries already received
        /// through the packet queue are left out, so images are not applied twice. It returns true
        /// once the list has been walked.
        /// </summary>
        private bool UploadPanoramaFiles()
        {
            Stream stream = null;
            IEnumerable<PanoramaFileEntry> enumerable = this.ReadPanoramaFiles("Xnp_0206", FileArea.ImageData, this.label);
            VisionInterface interfaceInternal = this.deviceContext.GetInterfaceInternal<VisionInterface>();
            using (IEnumerator<PanoramaFileEntry> enumerator = enumerable.GetEnumerator())
            {
                PacketItem panoramaImage;
                while (enumerator.MoveNext())
                {
                    PanoramaFileEntry fileEntry = enumerator.Current;
                    if (!this.processedIds.Contains((int)((ushort)fileEntry.Index)))
                    {
                        stream = this.ReadDeviceFile(fileEntry.Area, (string)fileEntry.FileName);
                        panoramaImage = new PacketItem
                        {
                            FileName = fileEntry.FileName,
                            Area = fileEntry.Area,
                            Header = fileEntry.Header,
                            Info = new PanoramaImageInfo()
                        };
                        if (!this.processedIds.Contains((int)((ushort)fileEntry.Index)))
                        {
                            interfaceInternal.ApplyUpdateFromStream(panoramaImage, stream);
                            this.processedIds.Add((int)((ushort)fileEntry.Index));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the named data file from the given area into a SyncFileInfo and returns its file
        /// entries.
        /// </summary>
        private IEnumerable<PanoramaFileEntry> ReadPanoramaFiles(string version, FileArea area, string fileName)
        {
            SyncFileInfo syncFileInfo = new SyncFileInfo();
            this.LoadDataFile(syncFileInfo, version, area, fileName);
            return syncFileInfo.Files;
        }
    }
}
