/*
 * Exposes video quality as a capture parameter for video capture only. The quality value is
 * forwarded to the video-quality view of the stored capture-parameter proxy on every read and
 * write.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{
    class VideoQualityCaptureParameter : ICaptureParameterVideoQuality, IVideoCaptureParameter, ICaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public VideoQualityCaptureParameter(ICaptureParameterProxy proxy)
        {
            mObject = proxy;
        }

        public CaptureParameterType Type
        {
            get { return CaptureParameterType.VideoQuality; }
        }

        /// <summary>
        /// Quality is a double, unlike the integer values of the other parameters, and both
        /// accessors fetch the proxy view anew. No range is checked on set.
        /// </summary>
        public double Quality
        {
            get
            {
                ICaptureParameterVideoQualityProxy captureParameterVideoQuality = ICaptureParameterProxy.getCaptureParameterVideoQuality(ProxyObject);
                return captureParameterVideoQuality.getVideoQuality();
            }
            set
            {
                ICaptureParameterVideoQualityProxy captureParameterVideoQuality = ICaptureParameterProxy.getCaptureParameterVideoQuality(ProxyObject);
                captureParameterVideoQuality.setVideoQuality(value);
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
        /// Quality is never cached, so there is nothing to refresh.
        /// </summary>
        public void UpdateFromProxy()
        {
            //nothing to do here
        }
    }
}
