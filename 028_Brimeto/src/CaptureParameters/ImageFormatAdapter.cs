/*
 * Adapts a driver image format proxy to the shared ImageFormatBasic type. Before the constructor
 * body runs, the base constructor receives the proxy's format type translated through
 * ImageFormatTypeMap, and the proxy is kept for subclasses.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CaptureParameters
{
    internal class ImageFormatAdapter : ImageFormatBasic, IProxyObjectHolder<IImageFormatProxy>
    {
        private readonly IImageFormatProxy _proxyObject;

        /// <summary>
        /// The proxy is dereferenced in the base call, so a null argument fails there before the
        /// field is assigned.
        /// </summary>
        public ImageFormatAdapter(IImageFormatProxy imageFormatProxy) : base(MappingTable<ImageFormatTypeMap, ImageFormatType, ImageFormatTypeProxy>.Map.MapValueToKey(imageFormatProxy.getFormatType()))
        {
            _proxyObject = imageFormatProxy;
        }

        public IImageFormatProxy ProxyObject
        {
            get { return _proxyObject; }
        }

        public void UpdateFromProxy()
        {

        }

        public class ImageFormatTypeMap : MappingTable<ImageFormatTypeMap, ImageFormatType, ImageFormatTypeProxy>
        {


            /// <summary>
            /// Each of the six pairs maps one ImageFormatType to one ImageFormatTypeProxy, so
            /// lookups work in both directions.
            /// </summary>
            protected override void Fill()
            {
                Add(ImageFormatType.Bmp, ImageFormatTypeProxy.IFT_Bmp);
                Add(ImageFormatType.Jpeg, ImageFormatTypeProxy.IFT_Jpeg);
                Add(ImageFormatType.RgbaPixels32NoHeader, ImageFormatTypeProxy.IFT_RgbaPixels32NoHeader);
                Add(ImageFormatType.RgbTiff, ImageFormatTypeProxy.IFT_RGB_Tiff);
                Add(ImageFormatType.Raw, ImageFormatTypeProxy.IFT_Raw);
                Add(ImageFormatType.H264, ImageFormatTypeProxy.IFT_H264);
            }
        }
    }
}
