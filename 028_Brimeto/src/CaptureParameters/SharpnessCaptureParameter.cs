/*
 * Exposes sharpness as a capture parameter offered for general, image, panoramic and video
 * capture. Every read and write is forwarded to the sharpness view of the stored capture-parameter
 * proxy. That view is fetched anew on each access and nothing is cached, so values are whatever
 * the proxy returns at that moment.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{
    class SharpnessCaptureParameter : ICaptureParameterSharpness, IGeneralCaptureParameter, IImageCaptureParameter, ICaptureParameter, IPanoramicCaptureParameter, IVideoCaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public SharpnessCaptureParameter(ICaptureParameterProxy proxy)
        {
            mObject = proxy;
        }
        public CaptureParameterType Type
        {
            get { return CaptureParameterType.Sharpness; }
        }
        /// <summary>
        /// The upper limit comes from the proxy on each call rather than being fixed here, so it
        /// can differ between proxies.
        /// </summary>
        public int MaxSharpnessValue
        {
            get
            {
                ICaptureParameterSharpnessProxy captureParameterSharpnessProxy = ICaptureParameterProxy.getCaptureParameterSharpness(ProxyObject);
                return captureParameterSharpnessProxy.getMaxSharpnessValue();
            }
        }

        public int SharpnessModifier
        {
            get
            {
                ICaptureParameterSharpnessProxy captureParameterSharpnessProxy = ICaptureParameterProxy.getCaptureParameterSharpness(ProxyObject);
                return captureParameterSharpnessProxy.getSharpnessModifier();
            }
            // Forwarded as given; nothing here checks it against MaxSharpnessValue.
            set
            {
                ICaptureParameterSharpnessProxy captureParameterSharpnessProxy = ICaptureParameterProxy.getCaptureParameterSharpness(ProxyObject);
                captureParameterSharpnessProxy.setSharpnessModifier(value);
            }
        }
        private readonly ICaptureParameterProxy mObject;
        public ICaptureParameterProxy ProxyObject
        {
            get
            {
                return mObject;
            }
        }

        /// <summary>
        /// All values are read live from the proxy, so there is nothing to refresh.
        /// </summary>
        public void UpdateFromProxy()
        {
            //nothing to do here
        }
    }
}
