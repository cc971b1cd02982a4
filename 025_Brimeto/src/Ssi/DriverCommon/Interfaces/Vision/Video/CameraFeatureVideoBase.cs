using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Video;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Video
{
    /// <summary>
    /// This class implements the Video Camera Feature.
    /// </summary>
    public abstract class CameraFeatureVideoBase : ICameraFeatureVideo
    {
        #region Event-Bindings


        /// <summary>
        /// Fires when new video frames are available.
        /// </summary>
        public event EventHandler<VideoStreamingUpdateEventArgs> VideoUpdate;

        /// <summary>
        /// Fires when the streaming state changed.
        /// </summary>
        public event EventHandler<StreamingStateChangedEventArgs> VideoStreamingStateChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Starts the stream with the given parameters.
        /// </summary>
        /// <param name="captureParameters">The capture parameters that are used for the video stream.</param>
        public abstract void StartVideo(IEnumerable<IVideoCaptureParameter> captureParameters);

        /// <summary>
        /// Stops the video stream. 
        /// </summary>
        public abstract void StopVideo();

        /// <summary>
        /// Changes the video parameters of a running video stream
        /// </summary>
        /// <param name="captureParameters">The capture parameters that are changing.</param>
        public abstract void ChangeVideo(IEnumerable<IVideoCaptureParameter> captureParameters);

        /// <summary>
        /// Proves if a specific capture parameter type is supported.
        /// </summary>
        /// <param name="captureParameterType">The type to check if it is supported.</param>
        /// <returns>True if the capture parameter is supported, false otherwise.</returns>
        public abstract bool IsSupported(CaptureParameterType captureParameterType);

        /// <summary>
        /// Returns a capture parameter of the specified type.
        /// </summary>
        /// <param name="type">The type of the requested capture parameter.</param>
        /// <returns>A capture parameter instance of the requested type.</returns>
        public abstract ICaptureParameter CreateCaptureParameter(CaptureParameterType type);

        /// <summary>
        /// Returns a list of supported capture parameter types.
        /// </summary>
        /// <returns>A collection of supported capture parameter types.</returns>
        public abstract IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes();

        /// <summary>
        /// Starts as Unknown, so the first assignment of any other state raises
        /// VideoStreamingStateChanged, while assigning Unknown first raises nothing.
        /// </summary>
        private StreamingState _videoStreamingState = StreamingState.Unknown;
        protected CameraFeatureVideoBase() { }

        /// <summary>
        /// Represents the video streaming state of the camera
        /// </summary>
        public StreamingState VideoStreamingState
        {
            get
            {
                return _videoStreamingState;
            }
            // Only derived drivers can set the state, so listeners hear only transitions the
            // driver itself reports.
            protected set
            {
                // Assigning the current state again is a no-op and raises no event, so listeners
                // see each transition once.
                if (value != _videoStreamingState)
                {
                    // The field is updated before the event fires, so a handler that reads
                    // VideoStreamingState already gets the new value.
                    _videoStreamingState = value;
                    // Without this check, raising the event with no subscribers would throw a
                    // NullReferenceException.
                    if (null != VideoStreamingStateChanged)
                    {
                        VideoStreamingStateChanged(this, new StreamingStateChangedEventArgs(_videoStreamingState));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Starts the video stream. Calls <see cref="StartVideo">StartVideo</see> in the background and returns immediately.
        /// Register for VideoUpdate event to receive captured video frames.
        /// </summary>
        /// <param name="videoCaptureParameters">The capture parameters that are used for the video stream.</param>
        /// <param name="callback">A System.AsyncCallback to be called when asynchronous call is completed.</param>
        /// <param name="state">An user-defined object to identify the asynchronous call.</param>
        /// <returns>An System.IAsyncResult that represents the asynchronous start operation.</returns>
        public virtual IAsyncResult BeginStartVideo(IEnumerable<IVideoCaptureParameter> videoCaptureParameters, AsyncCallback callback, object state)
        {
            // StartVideo runs in the background, so exceptions it throws show up when
            // EndStartVideo is called with the returned IAsyncResult.
            return AsyncHelper.BeginMethod(StartVideo, videoCaptureParameters, callback, state);
        }

        /// <summary>
        /// Handling for video stream start result.
        /// Waits for video starting to complete if necessary and handles the result of the start operation.
        /// </summary>
        /// <param name="asyncResult">Represents the asynchronous starting.</param>
        public virtual void EndStartVideo(IAsyncResult asyncResult)
        {
            // Callers pass the IAsyncResult from BeginStartVideo here to wait for completion and
            // to receive any failure from StartVideo.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Stops the video stream. Calls <see cref="StopVideo">StopVideo</see> in the background and returns immediately.
        /// </summary>
        /// <param name="callback">A System.AsyncCallback to be called when asynchronous call is completed.</param>
        /// <param name="state">An user-defined object to identify the asynchronous call.</param>
        /// <returns>An System.IAsyncResult that represents the asynchronous stop operation.</returns>
        public virtual IAsyncResult BeginStopVideo(AsyncCallback callback, object state)
        {
            // StopVideo has no parameters, so this uses the BeginMethod overload that takes only
            // the callback and state.
            return AsyncHelper.BeginMethod(StopVideo, callback, state);
        }

        /// <summary>
        /// Handling for video stream stop result.
        /// Waits for stop video stream to complete if necessary and handles the result of the stop operation.
        /// </summary>
        /// <param name="asyncResult">Represents the asynchronous stopping.</param>
        public virtual void EndStopVideo(IAsyncResult asyncResult)
        {
            // Pass the IAsyncResult from BeginStopVideo to wait for StopVideo and to receive any
            // exception it threw.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Starts the video stream with changing parameters. Calls <see cref="ChangeVideo">ChangeVideo</see> in the background and returns immediately.
        /// </summary>
        /// <param name="captureParameters">The capture parameters that is changing.</param>
        /// <param name="callback">A System.AsyncCallback to be called when asynchronous call is completed.</param>
        /// <param name="state">An user-defined object to identify the asynchronous call.</param>
        /// <returns>An System.IAsyncResult that represents the asynchronous chaning capture parameters operation.</returns>
        public virtual IAsyncResult BeginChangeVideo(IEnumerable<IVideoCaptureParameter> captureParameters, AsyncCallback callback, object state)
        {
            // ChangeVideo receives only the parameters that change, and it targets a stream that
            // is already running.
            return AsyncHelper.BeginMethod(ChangeVideo, captureParameters, callback, state);
        }

        /// <summary>
        /// Handling for video frame change operation result.
        /// Waits for video frames change operation to complete if necessary and handles the result of the operation.
        /// </summary>
        /// <param name="asyncResult">Represents the asynchronous video frame operation.</param>
        public virtual void EndChangeVideo(IAsyncResult asyncResult)
        {
            // Pass the IAsyncResult from BeginChangeVideo to wait for ChangeVideo and to receive
            // any exception it threw.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Represents the type of the camera feature.
        /// </summary>
        public CameraFeatureType FeatureType { get { return CameraFeatureType.Video; } }

        /// <summary>
        /// Fires VideoUpdate.
        /// </summary>
        /// <param name="eventArgs">The captured video frames.</param>
        protected void OnVideoUpdate(VideoStreamingUpdateEventArgs eventArgs)
        {
            // The null check lets frames be produced with no subscribers without throwing; with
            // none, the frame args are dropped.
            if (null != VideoUpdate)
            {
                VideoUpdate(this, eventArgs);
            }
        }
    }
}
