/*
 * Exposes a driver-side panorama proxy as a public panorama camera feature, translating calls,
 * enum values and estimate objects between the proxy types and the public interface types. Start,
 * stop and estimate calls go straight to the proxy, with capture parameters converted to a proxy
 * vector by CameraAdapter. The Begin/End pairs run the same synchronous methods through
 * AsyncHelper. Three listener bridge containers hold the subscribers of the three public events,
 * and each is built with the proxy's matching add and remove listener methods. Proxy callbacks
 * arrive at the nested listener classes, which convert the proxy payload into public event args
 * and enqueue them on their event invoke queue.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DiagnosticUtility;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.DriverProxy.Wrapper;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace CaptureParameters
{
    internal class PanoramaFeature : CameraFeature, ICameraFeaturePanorama
    {
        /// <summary>
        /// Typed panorama proxy used by State and by the start, stop and estimate calls.
        /// </summary>
        private ICameraFeaturePanoramaProxy proxyPanorama;
        private ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStateChangedEventArgs, PanoramaStateListener> panoramaChangedContainer;
        private ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaUpdateEventArgs, PanoramaImageListener> panoramaImageContainer;
        private ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStatusUpdateEventArgs, PanoramaStatusListener> panoramaStatusContainer;
        /// <summary>
        /// Last parameter set passed to StartPanorama. It is assigned before the proxy call, so it
        /// is replaced even when startPanorama throws.
        /// </summary>
        private IEnumerable<IPanoramicCaptureParameter> panoramaCaptureParameters;

        public PanoramaFeature(ProxySensor proxySensor, ICameraFeaturePanoramaProxy proxyObject)
            : base(CameraFeatureType.Panoramic, proxyObject)
        {
            this.proxyPanorama = proxyObject;

            // Each container receives the sensor together with the matching pair of proxy
            // add/remove listener methods, so the container, not this class, decides when those
            // proxy methods are called.
            this.panoramaImageContainer = new ListenerBridgeContainer<PanoramaUpdateEventArgs, PanoramaImageListener>(proxySensor,
                               proxyObject.addPanoramaImageListener, proxyObject.removePanoramaImageListener);
            this.panoramaChangedContainer = new ListenerBridgeContainer<PanoramaStateChangedEventArgs, PanoramaStateListener>(proxySensor,
                proxyObject.addPanoramaStateListener, proxyObject.removePanoramaStateListener);

            this.panoramaStatusContainer = new ListenerBridgeContainer<PanoramaStatusUpdateEventArgs, PanoramaStatusListener>(proxySensor,
                proxyObject.addPanoramaStatusListener, proxyObject.removePanoramaStatusListener);
        }


        /// <summary>
        /// Gets called when a camera panorama state changes
        /// </summary>
        public event EventHandler<PanoramaStateChangedEventArgs> PanoramaStateChanged
        {
            // Subscription is delegated to the container; this class keeps no handler list of its
            // own.
            add
            {
                this.panoramaChangedContainer.Add(value);
            }
            remove
            {
                this.panoramaChangedContainer.Remove(value);
            }
        }

        /// <summary>
        /// Gets called when a single panorama photo is complete
        /// </summary>
        public event EventHandler<PanoramaUpdateEventArgs> PanoramaImage
        {
            add
            {
                this.panoramaImageContainer.Add(value);
            }

            remove
            {
                this.panoramaImageContainer.Remove(value);
            }
        }

        /// <summary>
        /// Gets called when a the status of a panorama changes
        /// </summary>
        public event EventHandler<PanoramaStatusUpdateEventArgs> PanoramaStatusUpdate
        {
            add
            {
                this.panoramaStatusContainer.Add(value);
            }

            remove
            {
                this.panoramaStatusContainer.Remove(value);
            }
        }

        /// <summary>
        /// The state of the panorama
        /// </summary>
        public PanoramaState State
        {
            get
            {
                // Reads the raw proxy state on every access, with no caching, and maps it back to
                // the public enum; for example Panorama_Running yields PanoramaState.Running.
                return PanoramaStateMap.Map.MapValueToKey(this.proxyPanorama.getPanoramaState());
            }
        }

        /// <summary>
        /// Two-way table between public and proxy panorama states, where MapValueToKey goes from
        /// proxy to public. Only the two listed states are mapped, and the state listener uses the
        /// same table.
        /// </summary>
        class PanoramaStateMap : MappingTable<PanoramaStateMap, PanoramaState, PanoramaStateProxy>
        {
            protected override void Fill()
            {
                Add(PanoramaState.NotRunning, PanoramaStateProxy.Panorama_NotRunning);
                Add(PanoramaState.Running, PanoramaStateProxy.Panorama_Running);
            }
        }


        public void StartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters)
        {
            this.panoramaCaptureParameters = captureParameters;
            // Capture parameters are converted to the proxy vector form before the call, the same
            // conversion EstimatePanorama uses.
            this.proxyPanorama.startPanorama(CameraAdapter.ToCaptureParameterVector(captureParameters));
        }

        /// <summary>
        /// Async version of StartPanorama.
        /// </summary>
        public IAsyncResult BeginStartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters, AsyncCallback callback, Object state)
        {
            // Schedules StartPanorama with the parameters through AsyncHelper; the returned
            // IAsyncResult is what EndStartPanorama must be given.
            return AsyncHelper.BeginMethod<IEnumerable<IPanoramicCaptureParameter>>(StartPanorama, captureParameters, callback, state);
        }

        /// <summary>
        /// Async version of StartPanorama.
        /// </summary>
        public IAsyncResult BeginStartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters, AsyncCallback callback)
        {
            // Overload without a user state object; it passes null as the state.
            return BeginStartPanorama(captureParameters, callback, null);
        }

        /// <summary>
        /// Async version of StartPanorama.
        /// </summary>
        public void EndStartPanorama(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// stops the panorama
        /// </summary>
        public void StopPanorama()
        {
            proxyPanorama.stopPanorama();
        }

        /// <summary>
        /// Async version of StopPanorama.
        /// </summary>
        public IAsyncResult BeginStopPanorama(AsyncCallback callback, Object state)
        {
            return AsyncHelper.BeginMethod(StopPanorama, callback, state);
        }

        /// <summary>
        /// Async version of StopPanorama.
        /// </summary>
        public IAsyncResult BeginStopPanorama(AsyncCallback callback)
        {
            return BeginStopPanorama(callback, null);
        }

        /// <summary>
        /// Async version of StopPanorama.
        /// </summary>
        public void EndStopPanorama(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IPanoramaEstimate EstimatePanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters)
        {
            // Uses the same parameter conversion as StartPanorama, but the proxy only computes an
            // estimate, and the result goes through ToPanoramaEstimate.
            return ToPanoramaEstimate(this.proxyPanorama.estimatePanorama(CameraAdapter.ToCaptureParameterVector(captureParameters)));
        }

        /// <summary>
        /// Shared by EstimatePanorama and PanoramaStatusListener, hence static. Image counts are
        /// copied as given, and the three time values are read as seconds and turned into
        /// TimeSpans: a remaining time of 90 becomes 1 minute 30 seconds.
        /// </summary>
        private static IPanoramaEstimate ToPanoramaEstimate(IPanoramaEstimateProxy panoramaEstimateProxy)
        {
            TimeEstimateProxy timeObj = panoramaEstimateProxy.getTimeEstimate();

            return new Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama.PanoramaEstimate(
                panoramaEstimateProxy.getImagesCompleted(),
                panoramaEstimateProxy.getImagesTotal(),
                new Brimeto.Ssi.Interfaces.Utilities.Time.TimeEstimate(
                    TimeSpan.FromSeconds(timeObj.getTimeElapsed()),
                    TimeSpan.FromSeconds(timeObj.getTimeRemaining()),
                    TimeSpan.FromSeconds(timeObj.getPredictedDuration()))
            );
        }

        /// <summary>
        /// Receives state-change callbacks from the proxy and turns them into public
        /// PanoramaStateChangedEventArgs using PanoramaStateMap.
        /// </summary>
        class PanoramaStateListener : IPanoramaStateListenerProxy, IListenerBridge<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStateChangedEventArgs>
        {
            public IEventInvokeQueue<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStateChangedEventArgs> EventInvokeQueue { get; set; }
            public EventHandler<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStateChangedEventArgs> EventHandler { get; set; }

            public override void onPanoramaStateChange(PanoramaStateUpdateEventProxy panoramaStateUpdate)
            {
                // The queue property is read once into a local so the null check and Enqueue use
                // the same reference; if no queue is set yet, the callback is dropped.
                var eventInvoker = EventInvokeQueue;
                if (eventInvoker == null)
                    return;

                eventInvoker.Enqueue(new Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStateChangedEventArgs(
                    PanoramaStateMap.Map.MapValueToKey(panoramaStateUpdate.getState())));
            }
        }

        class PanoramaImageListener : IPanoramaImageListenerProxy, IListenerBridge<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaUpdateEventArgs>
        {
            public IEventInvokeQueue<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaUpdateEventArgs> EventInvokeQueue { get; set; }
            public EventHandler<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaUpdateEventArgs> EventHandler { get; set; }

            public override void onPanoramaUpdate(PanoramaUpdateEventProxy panoramaUpdate)
            {
                // Uses the same single read and null check as the state listener; without a queue
                // the image notification is lost.
                var eventInvoker = EventInvokeQueue;
                if (eventInvoker == null)
                    return;

                // The proxy capture is wrapped by ImageCameraFeature.WrapCapture and paired with
                // the proxy's image index.
                eventInvoker.Enqueue(new Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaUpdateEventArgs(
                    ImageCameraFeature.WrapCapture(panoramaUpdate.getCapture()),
                    panoramaUpdate.getImageIndex()));
            }
        }

        class PanoramaStatusListener : IPanoramaStatusListenerProxy, IListenerBridge<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStatusUpdateEventArgs>
        {
            public IEventInvokeQueue<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStatusUpdateEventArgs> EventInvokeQueue { get; set; }
            public EventHandler<Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStatusUpdateEventArgs> EventHandler { get; set; }

            public override void onPanoramaStatusChange(PanoramaStatusUpdateEventProxy panoramaStatusUpdate)
            {
                // Uses the same single read and null check as the other listeners, so without a
                // queue the status update is dropped.
                var eventInvoker = EventInvokeQueue;
                if (eventInvoker == null)
                    return;

                // The status payload is an estimate, converted with the same ToPanoramaEstimate
                // that EstimatePanorama uses, so both report counts and times the same way.
                eventInvoker.Enqueue(new Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaStatusUpdateEventArgs(
                    PanoramaFeature.ToPanoramaEstimate(panoramaStatusUpdate.getEstimate())));
            }
        }
    }
}
