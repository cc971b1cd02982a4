/*
 * Exposes panorama overlap as a capture parameter. The overlap value is read from and written to
 * the panorama-overlap view of the stored proxy on every access, while its bounds are fixed in
 * this class.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{
    class PanoramaOverlapCaptureParameter : ICaptureParameterPanoramaOverlap, IPanoramicCaptureParameter, ICaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public PanoramaOverlapCaptureParameter(ICaptureParameterProxy proxyObject)
        {
            this.mObject = proxyObject;
            // The bounds are constants of this class, 0 to 100, rather than values read from the
            // proxy, so OverlapMinimum and OverlapMaximum report the same range for every proxy.
            mMaximum = 100;
            mMinimum = 0;
        }
        
        public CaptureParameterType Type
        {
            get { return CaptureParameterType.PanoramaOverlap; }
        }

        public int Overlap
        {
            get
            {
                ICaptureParameterPanoramaOverlapProxy captureParameterPanoramaOverlap = ICaptureParameterProxy.getCaptureParameterPanoramaOverlap(ProxyObject);
                return captureParameterPanoramaOverlap.getOverlap();
            }
            // The value goes to the proxy as given; the 0 to 100 bounds are only reported to
            // callers and not applied here, so 150 would be passed on unchanged.
            set
            {
                ICaptureParameterPanoramaOverlapProxy captureParameterPanoramaOverlap = ICaptureParameterProxy.getCaptureParameterPanoramaOverlap(ProxyObject);
                captureParameterPanoramaOverlap.setOverlap(value);
            }
        }

        public int OverlapMaximum
        {
            get { return mMaximum; }
        }

        public int OverlapMinimum
        {
            get { return mMinimum; }
        }

        private readonly int mMaximum;
        private readonly int mMinimum;
        private readonly ICaptureParameterProxy mObject;
        public ICaptureParameterProxy ProxyObject
        {
            get
            {
                return mObject;
            }
        }
     
        /// <summary>
        /// No state beyond the fixed bounds is held, so there is nothing to refresh.
        /// </summary>
        public void UpdateFromProxy()
        {
            //nothing to do here
        }
    }
}
