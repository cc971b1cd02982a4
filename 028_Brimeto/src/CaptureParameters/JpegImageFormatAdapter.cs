/*
 * Exposes JPEG quality by converting the stored format proxy to its JPEG interface on every
 * access. Reads and writes go straight to the proxy, and nothing is cached.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image;
using Brimeto.Ssi.DriverCommon.Services;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CaptureParameters
{
    /// <summary>
    /// JPEG image format
    /// </summary>
    internal class JpegImageFormatAdapter : ImageFormatAdapter, IImageFormatJpeg
    {
        public JpegImageFormatAdapter(IImageFormatProxy imageFormatProxy)
            : base(imageFormatProxy)
        {
        }

        public IImageFormatJpegProxy JpegFormatProxy
        {
            get
            {
                return IImageFormatProxy.getIImageFormatJpeg(ProxyObject);
            }
        }

        /// <summary>
        /// No range check is done here, so the proxy alone decides which values are accepted.
        /// </summary>
        public double Quality
        {
            get { return JpegFormatProxy.getQuality(); }
            set { JpegFormatProxy.setQuality(value); }
        }
    }
}
