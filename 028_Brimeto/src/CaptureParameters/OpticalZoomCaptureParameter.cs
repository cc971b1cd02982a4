/*
 * Exposes optical zoom as a capture parameter by forwarding the step count, the current step and
 * the magnification per step to the optical-zoom view of a capture-parameter proxy. Nothing is
 * cached: each access fetches that view from the stored proxy and returns or writes the value
 * directly, so every read goes to the proxy.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{
    class OpticalZoomCaptureParameter : ICaptureParameterOpticalZoom, IGeneralCaptureParameter, IImageCaptureParameter, ICaptureParameter, IPanoramicCaptureParameter, IVideoCaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public OpticalZoomCaptureParameter(ICaptureParameterProxy proxy)
        {
            ProxyObject = proxy;
        }
        public CaptureParameterType Type
        {
            get
            { return CaptureParameterType.OpticalZoom; }
        }

        public int NumberOfSteps
        {
            get
            {
                ICaptureParameterOpticalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterOpticalZoom(ProxyObject);
                return captureParameterVideoDigitalZoom.getNumberOfSteps();
            }
        }
        public int ZoomStep
        {
            get
            {
                ICaptureParameterOpticalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterOpticalZoom(ProxyObject);
                return captureParameterVideoDigitalZoom.getZoomStep();
            }
            // The setter forwards the value unchanged; nothing here checks it against
            // NumberOfSteps.
            set
            {
                ICaptureParameterOpticalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterOpticalZoom(ProxyObject);
                captureParameterVideoDigitalZoom.setZoomStep(value);
            }

        }

        /// <summary>
        /// Takes any step index, not only the current ZoomStep, so callers can compare
        /// magnifications before changing the step.
        /// </summary>
        public double GetMagnification(int zoomStep)
        {
            ICaptureParameterOpticalZoomProxy captureParameterVideoDigitalZoom = ICaptureParameterProxy.getCaptureParameterOpticalZoom(ProxyObject);
            return captureParameterVideoDigitalZoom.getMagnification(zoomStep);
        }

        /// <summary>
        /// Set only in the constructor; the private setter keeps outside code from replacing it.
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
