/*
 * Exposes a driver-side video proxy as the public video camera feature. Start, change and stop
 * calls convert capture parameters with CameraAdapter and go to the proxy, and their Begin/End
 * pairs run the same methods through AsyncHelper. Before each start, the feature hands the proxy
 * its own UDP communicator bridge. Streaming-state and frame subscribers are held in listener
 * bridge containers built from the proxy's add and remove methods. Frames reach
 * VideoStreamingListener, which queues a cloned copy in a bounded processing queue and raises the
 * handler from that queue's DoWork, logging handler exceptions rather than letting them escape.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.DiagnosticUtility;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.DriverProxy.Wrapper;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Video;

namespace CaptureParameters
{
    internal class VideoFeature : CameraFeature, ICameraFeatureVideo
    {
        private ListenerBridgeContainer<VideoStreamingUpdateEventArgs, VideoStreamingListener> videoUpdateContainer;        
        private ListenerBridgeContainer<StreamingStateChangedEventArgs, StreamingStateListener> streamingStateChangedContainer;

        /// <summary>
        /// Created once per feature with the argument 5004 and reused by every StartVideo call.
        /// </summary>
        private readonly ICommunicatorProxy communicator = new UdpCommunicatorBridge(5004);
        private ICameraFeatureVideoProxy proxyVideo;

        public VideoFeature(ProxySensor proxySensor, ICameraFeatureVideoProxy proxy) : base(CameraFeatureType.Video, proxy)
        {
            this.proxyVideo = proxy;
            this.streamingStateChangedContainer = new ListenerBridgeContainer<StreamingStateChangedEventArgs, StreamingStateListener>(proxySensor, proxy.addStreamingStateChangedListener, proxy.removeStreamingStateChangedListener);
            this.videoUpdateContainer = new ListenerBridgeContainer<VideoStreamingUpdateEventArgs, VideoStreamingListener>(proxySensor,
                    proxy.addVideoStreamingUpdateListener, proxy.removeVideoStreamingUpdateListener);
        }

        /// <summary>
        /// Gets called when a camera stream callback delivers a new image
        /// </summary>
        public event EventHandler<VideoStreamingUpdateEventArgs> VideoUpdate
        {
            add
            {
                this.videoUpdateContainer.Add(value);
            }
            remove
            {
                this.videoUpdateContainer.Remove(value);
            }
        }

        /// <summary>
        /// Gets called when the state of the video stream changes (ie. started, stopped).
        /// </summary>
        public event EventHandler<StreamingStateChangedEventArgs> VideoStreamingStateChanged
        {
            add
            {
                this.streamingStateChangedContainer.Add(value);
            }
            remove
            {
                this.streamingStateChangedContainer.Remove(value);
            }
        }


        /// <summary>
        /// Returns the state of the video stream
        /// </summary>
        public StreamingState VideoStreamingState
        {
            get
            {
                // Read fresh from the proxy on each access and mapped through the table nested in
                // StreamingStateListener.
                return StreamingStateListener.StreamingStateMap.Map.MapValueToKey(this.proxyVideo.getVideoStreamingState());
            }
        }

        public void StartVideo(IEnumerable<IVideoCaptureParameter> captureParameters)
        {
            // The communicator is set on the proxy before startVideo so the stream starts with it
            // in place; the local copy and null check skip that step if the field is null.
            var comm = this.communicator;
            if (comm != null) { this.proxyVideo.setCommunicator(this.communicator); }
            this.proxyVideo.startVideo(CameraAdapter.ToCaptureParameterVector(captureParameters));
        }

        public IAsyncResult BeginStartVideo(IEnumerable<IVideoCaptureParameter> videoCaptureParameters, AsyncCallback callback, Object state)
        {
            // Uses a lambda to capture the parameters, unlike the panorama feature's generic
            // BeginMethod overload.
            return AsyncHelper.BeginMethod(() => StartVideo(videoCaptureParameters), callback, state);
        }

        public void EndStartVideo(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public void StopVideo()
        {
            this.proxyVideo.stopVideo();
        }

        public IAsyncResult BeginStopVideo(AsyncCallback callback, Object state)
        {
            return AsyncHelper.BeginMethod(StopVideo, callback, state);
        }

        public void EndStopVideo(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public void ChangeVideo(IEnumerable<IVideoCaptureParameter> captureParameters)
        {
            // Sends a new parameter set to the proxy; nothing here checks that video is running.
            this.proxyVideo.changeVideo(CameraAdapter.ToCaptureParameterVector(captureParameters));
        }

        /// <summary>
        /// Async version of ChangeVideo
        /// </summary>
        public IAsyncResult BeginChangeVideo(IEnumerable<IVideoCaptureParameter> captureParameters, AsyncCallback callback, Object state)
        {
            return AsyncHelper.BeginMethod(() => ChangeVideo(captureParameters), callback, state);
        }

        /// <summary>
        /// Async version of ChangeVideo
        /// </summary>
        public void EndChangeVideo(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }

    /// <summary>
    /// Unlike the panorama listeners, this class does not deliver frames through EventInvokeQueue
    /// but raises them from a ProcessingQueue; the queue property is used only for error logging.
    /// </summary>
    class VideoStreamingListener : IVideoStreamingUpdateListenerProxy, IListenerBridge<VideoStreamingUpdateEventArgs>
    {
        private ProcessingQueue<ImageCaptureAdapter> videoUpdateProcessingQueue;

        public VideoStreamingListener()
        {
            this.videoUpdateProcessingQueue = new ProcessingQueue<ImageCaptureAdapter>();
			// Caps the processing queue at two pending frames.
			this.videoUpdateProcessingQueue.MaxQueueSize = 2;
            this.videoUpdateProcessingQueue.DoWork += DoWork;
        }

        private void DoWork(Object sender, ProcessingQueueEventArgs<ImageCaptureAdapter> args)
        {
            try
            {
                // The handler is read once into a local so an unsubscribe between the null check
                // and the call cannot cause a null invocation; with no subscriber the frame is
                // discarded.
                var localEventHandler = EventHandler;
                if (localEventHandler == null)
                {
                    return;
                }

                localEventHandler(this, new VideoStreamingUpdateEventArgs(args.Work));
            }
            catch (Exception e)
            {
                // Handler exceptions are logged against the sensor and reported to the global
                // notifier, so they do not propagate out of DoWork.
                EventInvokeQueue.Sensor.ErrorLog("EventHandler<" + typeof(VideoStreamingUpdateEventArgs).FullName + ">", e, "Triggering Event handler with " + typeof(VideoStreamingUpdateEventArgs).FullName);
                EventHandlerExceptionNotifier.Instance.OnExceptionOccured(this, e);
            }
        }

        public IEventInvokeQueue<VideoStreamingUpdateEventArgs> EventInvokeQueue { get; set; }
        public EventHandler<VideoStreamingUpdateEventArgs> EventHandler { get; set; }

        /// <summary>
        /// Gets called when a video image is available
        /// </summary>
        public override void videoStreamigUpdate(VideoStreamingUpdateEventProxy arg0)
        {
            // Wraps a clone of the capture rather than the proxy's own object, since the frame may
            // be handled by the queue after this callback returns.
            ImageCaptureAdapter capture = new ImageCaptureAdapter(arg0.getImageCapture().clone());
            this.videoUpdateProcessingQueue.QueueForWork(capture);
        }
    }
}
