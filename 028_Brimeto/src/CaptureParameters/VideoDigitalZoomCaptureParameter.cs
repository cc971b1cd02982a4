/*
 * Exposes video digital zoom as a capture parameter that, unlike the optical zoom one, is offered
 * only for video capture. The step count, the current step and the magnification per step are
 * forwarded to the video-digital-zoom view of the stored proxy. That view is fetched anew on each
 * access, and nothing is cached.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{    
    class VideoDigitalZoomCaptureParameter : ICaptureParameterVideoDigitalZoom, IVideoCaptureParameter, ICaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public VideoDigitalZoomCaptureParameter(ICaptureParameterProxy proxy)
        {
            ProxyObject = proxy;
        }

        public CaptureParameterType Type
        {
            get { return CaptureParameterType.VideoDigitalZoom; }
        }

        public int NumberOfSteps
        {
            get
            {
                ICaptureParameterVideoDigitalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterVideoDigitalZoom(ProxyObject);
                return captureParameterVideoDigitalZoom.getNumberOfSteps();
            }
        }

        public int ZoomStep
        {
            get
            {
                ICaptureParameterVideoDigitalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterVideoDigitalZoom(ProxyObject);
                return captureParameterVideoDigitalZoom.getZoomStep();
            }
            // The step is passed on unchanged; nothing here keeps it within NumberOfSteps.
            set
            {
                ICaptureParameterVideoDigitalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterVideoDigitalZoom(ProxyObject);
                captureParameterVideoDigitalZoom.setZoomStep(value);
            }

        }
        
        /// <summary>
        /// Magnification is looked up for the given step, which need not be the current ZoomStep.
        /// </summary>
        public double GetMagnification(int zoomStep)
        {
            ICaptureParameterVideoDigitalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterVideoDigitalZoom(ProxyObject);
            return captureParameterVideoDigitalZoom.getMagnification(zoomStep);
        }

        /// <summary>
        /// Set only by the constructor; other code can read it through IProxyObjectHolder but
        /// cannot replace it.
        /// </summary>
        public ICaptureParameterProxy ProxyObject
        {
            private set;
            get;
        }
        public void UpdateFromProxy()
        {
            //nothing to do here
        }
    }
}
