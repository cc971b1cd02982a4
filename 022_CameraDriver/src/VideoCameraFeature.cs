/*
 * Wraps a camera as a video streaming feature that turns a shared sensor's instrument into start,
 * change and stop commands and publishes received JPEG frames as video updates. StartVideo and
 * ChangeVideo read resolution and white balance from the capture parameters, send them to the
 * instrument and keep the results in fields that PublishImage copies into each CapturedImage. The
 * sensor is shared: its cameraInfoStreaming field records which camera streams, and StopVideo acts
 * only when that matches this camera. Each instrument command is wrapped in CommandBegin and
 * CommandEnd, and the streaming state is moved through Starting or Stopping and set back when a
 * command fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Video;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Video;

// ReSharper disable once CheckNamespace
namespace CameraDriver
{
    /// <summary>
    /// Video feature bound to one SensorCamera; the CameraSensor supplies the instrument, command
    /// bracketing, error logging and connection events.
    /// </summary>
    internal class VideoCameraFeature : CameraFeatureVideoBase
    {
        private readonly CameraSensor sensor;
        private readonly SensorCamera camera;
        /// <summary>
        /// Set by StartVideo and ChangeVideo from the resolution parameter, or
        /// ResolutionDefaults.Video when none is given.
        /// </summary>
        private Resolution resolution;
        /// <summary>
        /// Holds the value returned by GetMaxDigitalZoom for this camera, refreshed on start and
        /// change, and passed into every published CapturedImage.
        /// </summary>
        private int cameraId;
        /// <summary>
        /// Copied into every published frame; AutomaticWhiteBalance when the parameters carry no
        /// white balance entry.
        /// </summary>
        private WhiteBalanceType whiteBalanceType;

        public VideoCameraFeature(CameraSensor sensor, SensorCamera camera)
        {
            this.sensor = sensor;
            this.camera = camera;

            // Subscribing here ties this feature to the sensor's events for as long as the sensor
            // raises them.
            this.sensor.DisconnectRequested += this.OnDisconnectRequested;
            this.sensor.ConnectionStateChanged += this.OnConnectionStateChanged;
        }

        /// <summary>
        /// Event handler for camera connection state changed.
        /// </summary>
        /// <param name="sender">The event issuer.</param>
        /// <param name="connectionStateChangedEventArgs">The event arguments.</param>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs connectionStateChangedEventArgs)
        {
            // A lost connection only resets the local state to Stopped; no stop command is sent,
            // since the instrument can no longer be reached.
            if (connectionStateChangedEventArgs.ConnectionState == ConnectionState.Disconnected
                && this.VideoStreamingState == StreamingState.Streaming)
            {
                this.VideoStreamingState = StreamingState.Stopped;
            }
        }

        /// <summary>
        /// Event handler for disconnect requests from the sensor.
        /// </summary>
        /// <param name="sender">The event issuer.</param>
        /// <param name="eventArgs">The event arguments.</param>
        private void OnDisconnectRequested(object sender, EventArgs eventArgs)
        {
            // Exceptions must not escape the event handler, so SsiException is reported through
            // the sensor's error event; other exception types still propagate to the caller
            // raising the event.
            try
            {
                this.StopVideo();
            }
            catch (SsiException e)
            {
                this.sensor.FireSensorError(e);
            }
        }

        internal void PublishImage(byte[] image, ImageSourceSettings imageProperties)
        {
            // Frames that arrive while the state is Starting, Stopping or Stopped are dropped, so
            // nothing is published before StartVideo reaches Streaming.
            if (this.VideoStreamingState == StreamingState.Streaming)
            {
                var imageFormatType = ImageFormatType.Jpeg;
                // The MemoryStream reads the received byte array directly.
                var imageStream = new MemoryStream(image);
                var captureEventArgs = new VideoStreamingUpdateEventArgs(new CapturedImage(
                    imageFormatType, 
                    imageStream, 
                    this.whiteBalanceType, 
                    imageProperties, 
                    this.camera.Properties,
                    this.sensor.Instrument.GetModelType(),
                    this.cameraId,
                    0));

                this.OnVideoUpdate(captureEventArgs);
            }
        }

        /// <summary>
        /// Start streaming camera images.
        /// </summary>
        /// <param name="captureParameters">Capture parameters describing the camera settings.</param>
        public override void StartVideo(IEnumerable<IVideoCaptureParameter> captureParameters)
        {
            if (captureParameters == null)
            {
                throw new ArgumentNullException(nameof(captureParameters));
            }

            // Capability is checked before CommandBegin, so a failure here leaves the streaming
            // state and command bracket untouched.
            this.sensor.Instrument.ValidateCapability();

            try
            {
                this.sensor.CommandBegin(nameof(this.StartVideo));

                this.VideoStreamingState = StreamingState.Starting;

                var parameters = captureParameters.ToArray();
                // SingleOrDefault throws when two resolution parameters are passed; the catch
                // below then sets the state to Stopped and reports the error.
                var resolutionParameter = parameters.OfType<ICaptureParameterVideoResolution>().SingleOrDefault();
                this.resolution = resolutionParameter?.Resolution ?? ResolutionDefaults.Video;

                var whiteBalanceParameter = parameters.OfType<ICaptureParameterWhiteBalance>().SingleOrDefault();
                this.whiteBalanceType = whiteBalanceParameter != null ? whiteBalanceParameter.WhiteBalanceType : WhiteBalanceType.AutomaticWhiteBalance;

                // Settings reach the instrument before the state becomes Streaming, so
                // PublishImage ignores frames until configuration succeeded.
                this.sensor.Instrument.SetVideoStreamingSettings(parameters, this.camera.CameraInfo);

                this.cameraId = this.sensor.Instrument.GetMaxDigitalZoom(this.camera.CameraInfo);

                // Marks this camera as the one streaming on the shared sensor; the public
                // StopVideo compares against this value.
                this.sensor.cameraInfoStreaming = this.camera.CameraInfo;
                this.VideoStreamingState = StreamingState.Streaming;
            }
            catch (Exception e)
            {
                // Any failure, including a null from the parameter lookups, returns the state to
                // Stopped before the exception is logged and passed on.
                this.VideoStreamingState = StreamingState.Stopped;
                this.sensor.LogAndThrowException(ILogger.GetMethodName(), e);
            }
            finally
            {
                this.sensor.CommandEnd();
            }
        }

        /// <summary>
        /// Stop camera image streaming.
        /// </summary>
        /// <param name="cameraId">The corresponding camera identifier.</param>
        private void StopVideo(CameraInformation cameraId)
        {
            try
            {
                // Called only through the public StopVideo, which has already checked that this
                // camera is the one streaming.
                this.sensor.CommandBegin(nameof(this.StopVideo));

                this.VideoStreamingState = StreamingState.Stopping;

                this.sensor.Instrument.StopVideoStreaming(cameraId);

                this.VideoStreamingState = StreamingState.Stopped;
            }
            catch (Exception e)
            {
                // If the instrument refuses to stop, the state is set back to Streaming, since the
                // stream is assumed to still run.
                this.VideoStreamingState = StreamingState.Streaming;
                this.sensor.LogAndThrowException(ILogger.GetMethodName(), e);
            }
            finally
            {
                this.sensor.CommandEnd();
            }
        }

        /// <summary>
        /// Stop camera image streaming.
        /// </summary>
        public override void StopVideo()
        {
            // Skips the stop when another camera on the same sensor is streaming, so this feature
            // never stops a stream it did not start.
            if (this.sensor.cameraInfoStreaming == this.camera.CameraInfo)
            {
                this.StopVideo(this.camera.CameraInfo);
            }
        }

        /// <summary>
        /// Change the streaming state with the given capture properties.
        /// </summary>
        /// <param name="captureParameters">Capture parameters describing the camera settings.</param>
        public override void ChangeVideo(IEnumerable<IVideoCaptureParameter> captureParameters)
        {
            if (captureParameters == null)
            {
                throw new ArgumentNullException(nameof(captureParameters));
            }

            // CommandBegin runs before the try, so the CommandEnd in finally pairs only with a
            // command that actually began.
            this.sensor.CommandBegin(nameof(this.ChangeVideo));

            try
            {
                var currentStreamingState = this.VideoStreamingState;

                // Changing settings requires a running stream; the NotSupportedModeException is
                // caught below and passed to LogAndThrowException like other failures.
                if (currentStreamingState != StreamingState.Streaming)
                {
                    throw new NotSupportedModeException("Video not running!");
                }

                var parameters = captureParameters.ToArray();
                var resolutionParameter = parameters.OfType<ICaptureParameterVideoResolution>().SingleOrDefault();
                this.resolution = resolutionParameter?.Resolution ?? ResolutionDefaults.Video;

                var whiteBalanceParameter = parameters.OfType<ICaptureParameterWhiteBalance>().SingleOrDefault();
                this.whiteBalanceType = whiteBalanceParameter != null ? whiteBalanceParameter.WhiteBalanceType : WhiteBalanceType.AutomaticWhiteBalance;

                var requestInfo = this.sensor.Instrument.UpdateVideoStreamingSettings(parameters.ToArray(), this.camera.CameraInfo);

                //cameraId is updated due to resolution is changed
                this.cameraId = this.sensor.Instrument.GetMaxDigitalZoom(this.camera.CameraInfo);
                // The status is checked only after cameraId is refreshed, so the zoom value is
                // updated even when the instrument reports a failed update.
                if (!requestInfo.IsOk)
                {
                    throw this.sensor.MapToException(requestInfo.Status, requestInfo.ErrorInfo);
                }
            }
            catch (Exception e)
            {
                this.sensor.LogAndThrowException(ILogger.GetMethodName(), e);
            }
            finally
            {
                this.sensor.CommandEnd();
            }
        }

        /// <summary>
        /// Lists capture parameters supported on the associated feature instance.
        /// </summary>
        public override IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
        {
            // Starts from the image feature's supported types and adds the three video-only types,
            // so the two features share image settings.
            var parameters = this.camera.Image.ListSupportedCaptureParameterTypes().ToList();
            parameters.Add(CaptureParameterType.VideoQuality);
            parameters.Add(CaptureParameterType.VideoDigitalZoom);
            parameters.Add(CaptureParameterType.VideoResoultion);
            return parameters;
        }

        /// <summary>
        /// Determines if the capture parameter type is supported by this feature instance.
        /// </summary>
        /// <param name="captureParameterType">The capture parameter type.</param>
        public override bool IsSupported(CaptureParameterType captureParameterType)
        {
            // Builds the full list on every call, which includes a query of the camera's image
            // feature.
            return this.ListSupportedCaptureParameterTypes().Contains(captureParameterType);
        }

        /// <summary>
        /// Creates a capture parameter of the specified type.
        /// </summary>
        /// <param name="type">The capture parameter type.</param>
        public override ICaptureParameter CreateCaptureParameter(CaptureParameterType type)
        {
            // Rejecting unsupported types first means the ImageFormat case below is reached only
            // when the image feature reports that type.
            if (!this.IsSupported(type))
            {
                throw new ArgumentException("Unsupported capture parameter type.", nameof(type));
            }

            switch (type)
            {
                case CaptureParameterType.ImageFormat:
                    // Video frames are always published as JPEG, so only that format is offered,
                    // with 0.95 as the second argument.
                    return new CaptureParameterImageFormat(new[] { ImageFormatType.Jpeg }, 0.95);
                case CaptureParameterType.VideoDigitalZoom:
                    return this.GetVideoStreamingDigitalZoomParameter();
                case CaptureParameterType.VideoQuality:
                    return this.GetVideoQuailityCaptureParameter();
                case CaptureParameterType.VideoResoultion:
                    return GetResolutionCaptureParameter();
            }

            // Every type without a video-specific case is delegated to the camera's image feature.
            return this.camera.Image.CreateCaptureParameter(type);
        }

        /// <summary>
        /// Creates a digital zoom parameter based on the camera settings.
        /// </summary>
        /// <returns>A digital zoom capture parameter.</returns>
        private CaptureParameterVideoDigitalZoom GetVideoStreamingDigitalZoomParameter()
        {
            int minSupportedValue, maxSupportedValue;
            this.sensor.Instrument.GetVideoStreamingDigitalZoom(this.camera.CameraInfo, out minSupportedValue, out maxSupportedValue);

            // While streaming, the default is the instrument's current maximum zoom; otherwise it
            // is 1.
            var defaultValue = this.VideoStreamingState == StreamingState.Streaming ? this.sensor.Instrument.GetMaxDigitalZoom(this.camera.CameraInfo) : 1;

            // VGA Camera only offers the current value
            if (this.camera.CameraInfo == CameraInformation.VGA)
            {
                // The VGA camera lists just the current value, with 1 passed as the second
                // argument.
                return new CaptureParameterVideoDigitalZoom(new double[] { defaultValue }, 1);
            }

            if (this.camera.CameraInfo != CameraInformation.Overview)
            {
                // For cameras other than VGA and Overview, steps run from the minimum up to 4,
                // then 8 and 16 are added when the maximum exceeds 4. Example: minimum 1 and
                // maximum 8 give 1, 2, 3, 4, 8, 16; a maximum of 4 gives 1, 2, 3, 4.
                var supportedValues = new List<double>(maxSupportedValue);

                for (var i = minSupportedValue; i <= 4; i++)
                {
                    supportedValues.Add(i);
                }

                if (maxSupportedValue > 4)
                {
                    supportedValues.Add(8);
                    supportedValues.Add(16);
                }

                return new CaptureParameterVideoDigitalZoom(supportedValues.ToArray(), defaultValue);
            }

            // The Overview camera uses a fixed table: six steps when the reported maximum is 6 or
            // less, otherwise the same six plus two more.
            return maxSupportedValue <= 6
                ? new CaptureParameterVideoDigitalZoom(
                    new[] { 1, 3, 4.646998270608582, 13.940994811825746, 46.792802437618384, 93.58560487523677 },
                    defaultValue)
                : new CaptureParameterVideoDigitalZoom(new[]
                {
                    1,
                    3,
                    4.646998270608582,
                    13.940994811825746,
                    46.792802437618384,
                    93.58560487523677,
                    187.17120975047354,
                    374.3424195009471
                },
                defaultValue);
        }

        /// <summary>
        /// Creates a quality parameter based on the camera settings.
        /// </summary>
        /// <returns>A video quality capture parameter.</returns>
        private CaptureParameterVideoQuality GetVideoQuailityCaptureParameter()
        {
            // The default quality is 0.3 when the connection's UsesCirronet flag is set and 0.5
            // otherwise.
            var isSx12 = this.sensor.XnpConnection.UsesCirronet;
            return new CaptureParameterVideoQuality(isSx12 ? 0.3 : 0.5);
        }

        /// <summary>
        /// Creates the video resolution parameter.
        /// </summary>
        /// <returns>The resolution capture parameter.</returns>
        private static CaptureParameterVideoResolution GetResolutionCaptureParameter()
        {
            // Only one resolution is offered, and it is also the default, which matches the
            // fallback used by StartVideo and ChangeVideo.
            var imageResolutions = new[]
            {
                ResolutionDefaults.Video
            };

            return new CaptureParameterVideoResolution(imageResolutions, ResolutionDefaults.Video);
        }
    }
}
