/*
 * Wraps a capture-parameter proxy as the image-format capture parameter, converting between
 * ImageFormatType and ImageFormatTypeProxy values through the ImageFormatTypeMap mapping table in
 * both directions. Each call fetches the image-format view of the stored proxy anew. Proxies
 * coming out are wrapped as adapters by the private CreateImageFormat, and adapters going in are
 * unwrapped to their ProxyObject. The current format is cached in mImageFormat after a set or
 * after a read that produced an adapter.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common;


namespace CaptureParameters
{
    class ImageFormatCaptureParameter : ICaptureParameterImageFormat, IImageCaptureParameter, ICaptureParameter, IPanoramicCaptureParameter, IProxyObjectHolder<ICaptureParameterProxy>
    {
        public ImageFormatCaptureParameter(ICaptureParameterProxy proxy)
        {
            mObject = proxy;
        }

        public CaptureParameterType Type
        {
            get { return CaptureParameterType.ImageFormat; }
        }

        /// <summary>
        /// Runs lazily as an iterator: the proxy is queried only when enumeration starts, and again
        /// on each new enumeration. Each proxy value is mapped back to its ImageFormatType key.
        /// </summary>
        public IEnumerable<ImageFormatType> ListSupportedImageFormatTypes()
        {
            ImageFormatTypeVector vector = ICaptureParameterProxy.getCaptureParameterImageFormat(ProxyObject).listSupportedImageFormatTypes();

            foreach (ImageFormatTypeProxy item in vector)
            {
                yield return MappingTable<ImageFormatAdapter.ImageFormatTypeMap, ImageFormatType, ImageFormatTypeProxy>.Map.MapValueToKey(item);
            }
        }

        public bool IsSupported(ImageFormatType imageFormatType)
        {
            ICaptureParameterImageFormatProxy captureParameterImageFormat = ICaptureParameterProxy.getCaptureParameterImageFormat(ProxyObject);
            return captureParameterImageFormat.isSupported(MappingTable<ImageFormatAdapter.ImageFormatTypeMap, ImageFormatType, ImageFormatTypeProxy>.Map.MapKeyToValue(imageFormatType));
        }

        /// <summary>
        /// Maps the type to its proxy value and asks the proxy to build a format. A format that the
        /// wrapper does not recognise comes back as null and is reported as an ArgumentException on
        /// type.
        /// </summary>
        public IImageFormat CreateImageFormat(ImageFormatType type)
        {
            ICaptureParameterImageFormatProxy captureParameterImageFormat = ICaptureParameterProxy.getCaptureParameterImageFormat(ProxyObject);
            IImageFormat imageFormat = CreateImageFormat(captureParameterImageFormat.createImageFormat(MappingTable<ImageFormatAdapter.ImageFormatTypeMap, ImageFormatType, ImageFormatTypeProxy>.Map.MapKeyToValue(type)));
            if (imageFormat == null)
            {
                throw new ArgumentException("Unsupported Image format type.", "type");
            }
            return imageFormat;
        }

        /// <summary>
        /// JPEG is the only format type wrapped; every other type yields null, which callers must
        /// handle.
        /// </summary>
        private IImageFormat CreateImageFormat(IImageFormatProxy imageFormatProxy)
        {
            switch (imageFormatProxy.getFormatType())
            {
                case ImageFormatTypeProxy.IFT_Jpeg:
                    return new JpegImageFormatAdapter(imageFormatProxy);
            }

            return null;
        }

        public IImageFormat ImageFormat
        {
            get
            {
                // Returns the cached adapter if there is one. Otherwise it reads the proxy's
                // current format, falling back to a clone of the default format rather than the
                // default object itself.
                IImageFormat imageFormat = mImageFormat;
                if (imageFormat == null)
                {
                    ICaptureParameterImageFormatProxy captureParameterImageFormat = ICaptureParameterProxy.getCaptureParameterImageFormat(ProxyObject);
                    IImageFormatProxy imageFormatProxy = captureParameterImageFormat.getImageFormat();
                    if (imageFormatProxy == null)
                    {
                        imageFormatProxy = captureParameterImageFormat.getDefaultImageFormat();
                        imageFormatProxy = (IImageFormatProxy)imageFormatProxy.clone();
                    }
                    mImageFormat = CreateImageFormat(imageFormatProxy);
                    // The format that was read, or the cloned default, is written back to the
                    // proxy. If it is not JPEG the cache stays null, and the next read repeats
                    // this lookup.
                    captureParameterImageFormat.setImageFormat(imageFormatProxy);
                }
                return mImageFormat;
            }
            set
            {
                // Only JPEG adapters are accepted. Anything else, including null, throws before
                // the cache or the proxy is touched.
                if (value is JpegImageFormatAdapter == false)
                {
                    throw new ArgumentException("Unknown ImageFormat subclass");
                }
                else
                {
                    mImageFormat = value;
                    ICaptureParameterImageFormatProxy captureParameterImageFormat = ICaptureParameterProxy.getCaptureParameterImageFormat(ProxyObject);
                    JpegImageFormatAdapter imageFormatProxy = value as JpegImageFormatAdapter;
                    captureParameterImageFormat.setImageFormat(imageFormatProxy.ProxyObject);
                }
            }
        }

        private IImageFormat mImageFormat;
        private readonly ICaptureParameterProxy mObject;
        public ICaptureParameterProxy ProxyObject
        {
            get
            {
                return mObject;
            }
        }
      
        /// <summary>
        /// Leaves mImageFormat as it is, so a format later changed on the proxy by other means is
        /// not seen through a cached ImageFormat.
        /// </summary>
        public void UpdateFromProxy()
        {
            //nothing to do here
        }
    }
}
