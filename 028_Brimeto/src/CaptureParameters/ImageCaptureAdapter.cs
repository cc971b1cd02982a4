/*
 * Wraps a driver capture proxy so callers can use it as an IImageCapture, translating between
 * interface enums and proxy enums through MappingTable subclasses. ProxyObject is typed as
 * ICaptureProxy, and image-specific calls go through CaptureProxy, which converts it to
 * IImageCaptureProxy on each use. Imaging properties are looked up in two steps: the interface
 * property type is mapped to the proxy type, then the raw proxy property is wrapped in a typed
 * class chosen by the requested type. Pixel data is pulled from the proxy on every Stream read,
 * while the capture time is read once and cached.
 */
using System;
using System.IO;

using Brimeto.ContractsProxy.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;

using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace CaptureParameters
{
    internal class ImageCaptureAdapter : IImageCapture, IProxyObjectHolder<ICaptureProxy>
    {
        /// <summary>
        /// Stays null until TimeStamp is first read. After that it is never cleared, so later
        /// changes on the proxy are not seen.
        /// </summary>
        private DateTime? _timeStampCache;

        private class ImageCaptureFormatMap : MappingTable<ImageCaptureFormatMap, ImageFormatType, ImageFormatTypeProxy>
        {
       
        }

        /// <summary>
        /// The image capture proxy is stored as an ICaptureProxy. CaptureProxy converts it back
        /// when image-specific calls are needed.
        /// </summary>
        public ImageCaptureAdapter(IImageCaptureProxy proxy)
        {
            ProxyObject = proxy;
        }

        public ImageCaptureAdapter(ICaptureProxy captureProxy)
        {
            ProxyObject = captureProxy;
        }

        /// <summary>
        /// Converts again on every access rather than keeping a typed reference, so ProxyObject
        /// stays the single stored handle.
        /// </summary>
        private IImageCaptureProxy CaptureProxy
        {
            get { return IImageCaptureProxy.getIImageCapture(ProxyObject); }
        }

        /// <summary>
        /// Only Image is mapped, because CaptureTypeProxy has no other member.
        /// </summary>
        public class CaptureTypeMap : MappingTable<CaptureTypeMap, CaptureType, CaptureTypeProxy>
        {
            protected override void Fill()
            {
                Add(CaptureType.Image, CaptureTypeProxy.CT_Image);
            }
        }

        public CaptureType CaptureType
        {
            get { return CaptureTypeMap.Map.MapValueToKey(ProxyObject.getCaptureType()); }
        }

        public DateTime TimeStamp
        {
            get
            {
                if (!_timeStampCache.HasValue)
                {
                    // The proxy value is read as seconds since 1970-01-01. For example, 86400
                    // gives 1970-01-02 00:00.
                    _timeStampCache = new DateTime(1970, 1, 1).AddSeconds(CaptureProxy.getTimeStamp());
                }
                // At this point _timeStampCache has to have valid value
                return _timeStampCache.Value;
            }
        }

        public bool HasProperty(ImagingPropertyType type)
        {
            // Types with no proxy counterpart are answered with false without calling the proxy.
            if (ImagingPropertyAdapter.ImagingPropertyTypeMap.Map.HasValueForKey(type))
            {
                return CaptureProxy.hasProperty(ImagingPropertyAdapter.ImagingPropertyTypeMap.Map.MapKeyToValue(type));
            }
            return false;
        }

        public bool HasProperty<TImagingProperty>(ImagingPropertyType<TImagingProperty> type) where TImagingProperty : IImagingProperty
        {
            return HasProperty((ImagingPropertyType)type);
        }

        public IImagingProperty GetProperty(ImagingPropertyType type)
        {
            // This lookup is not guarded by HasValueForKey the way HasProperty is.
            var prop = CaptureProxy.getProperty(ImagingPropertyAdapter.ImagingPropertyTypeMap.Map.MapKeyToValue(type));
            if (null == prop)
            {
                return null;
            }

            // The wrapper class and the proxy accessor are chosen by the requested type. Any type
            // not tested here returns null, even if the proxy returned a property.
            if (ImagingPropertyType.CameraSpecs == type) return new CameraSpecsProperty(IImagingPropertyProxy.getImagePropertyCameraSpecs(prop));
            if (ImagingPropertyType.Intrinsic == type) return new IntrinsicCalibrationProperty(IImagingPropertyProxy.getImagePropertyIntrinsic(prop));
            if (ImagingPropertyType.IntrinsicImage == type) return new IntrinsicImageProperty(IImagingPropertyProxy.getImagePropertyIntrinsicImage(prop));
            if (ImagingPropertyType.Distortion == type) return new IntrinsicDistortionProperty2(IImagingPropertyProxy.getImagePropertyIntrinsicDistortion(prop));
            if (ImagingPropertyType.CameraRelativeToTelescope == type) return new CameraRelativeToTelescopeProperty(IImagingPropertyProxy.getImagePropertyExtrinsicCameraRelativeToTelescope(prop));
            if (ImagingPropertyType.TelescopeRelativeToInstrument == type) return new TelescopeRelativeToInstrumentProperty(IImagingPropertyProxy.getImagePropertyExtrinsicTelescopeRelativeToInstrument(prop));
            if (ImagingPropertyType.WhiteBalance == type) return new WhiteBalanceProperty(IImagingPropertyProxy.getImagePropertyWhiteBalance(prop));
            if (ImagingPropertyType.Flip == type)  return new FlipProperty(IImagingPropertyProxy.getImagePropertyFlip(prop));
            if (ImagingPropertyType.DigitalZoomStep == type)  return new DigitalZoomStepProperty(IImagingPropertyProxy.getImagePropertyDigitalZoomStep(prop));
            if (ImagingPropertyType.OpticalZoomStep == type) return new OpticalZoomStepProperty(IImagingPropertyProxy.getImagePropertyOpticalZoomStep(prop));
            if (ImagingPropertyType.CameraID == type) return new CameraIdProperty(IImagingPropertyProxy.getCameraImagePropertyCameraId(prop));
            if (ImagingPropertyType.Orientation == type) return new OrientationProperty(IImagingPropertyProxy.getCameraImagePropertyOrientation(prop));
            return null;
        }

        public TImagingProperty GetProperty<TImagingProperty>(ImagingPropertyType<TImagingProperty> type) where TImagingProperty : class, IImagingProperty
        {
            // The cast passes null through. If the wrapper built for this type is not a
            // TImagingProperty, it throws InvalidCastException.
            return (TImagingProperty)GetProperty((ImagingPropertyType)type);
        }

        public Stream Stream
        {
            get
            {
                // The data is read in two steps: get the length, then have the proxy fill a buffer
                // of exactly that size.
                int streamSize = CaptureProxy.getStreamLength();
                if (streamSize <= 0)
                {
                    // An empty or negative length counts as having no image data.
                    throw new InvalidOperationException();
                }
                var data = new byte[streamSize];
                // A short or over-long copy is rejected instead of returning partial data.
                if (streamSize != CaptureProxy.getStream(data))
                {
                    throw new InvalidOperationException();
                }
                // Each read makes a new buffer and stream, which belong to the caller.
                return new MemoryStream(data);
            }
        }

        public int Width
        {
            get { return (int)CaptureProxy.getWidth(); }
        }

        public int Height
        {
            get { return (int)CaptureProxy.getHeight(); }
        }

        public ImageFormatType Format
        {
            get { return ImageCaptureFormatMap.Map.MapValueToKey(CaptureProxy.getFormat()); }
        }

        public ICaptureProxy ProxyObject { get; private set; }

        public void UpdateFromProxy()
        {

        }
    }
}
