/*
 * Adapts imaging property proxies to the public image property interfaces. Each class wraps an
 * IImagingPropertyProxy through ImagingPropertyAdapter. On every read it converts ProxyObject to
 * the matching typed proxy view and returns that view's value. Nothing is stored, so each getter
 * call goes back to the proxy. FlipProperty also translates the proxy flip enum to FlipType
 * through a private mapping table.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace CaptureParameters
{
    internal class CameraIdProperty : ImagingPropertyAdapter, ICameraImagePropertyCameraId
    {
        public CameraIdProperty(IImagingPropertyProxy proxy) : base(proxy)
        {
        }

        public ImagingPropertyType ImagePropertyType
        {
            get
            {
                return ImagingPropertyType.CameraID;
            }
        }

        public int CameraId
        {
            get
            {
                // The typed camera-ID view is fetched again on each read rather than kept in a
                // field.
                var cameraImagePropertyCameraIdProxy = IImagingPropertyProxy.getCameraImagePropertyCameraId(ProxyObject);
                return cameraImagePropertyCameraIdProxy.getID();
            }
        }

        /// <summary>
        /// This explicit implementation routes the interface's ID member to CameraId, so both read
        /// the same proxy value.
        /// </summary>
        int ICameraImagePropertyCameraId.ID => CameraId;
    }

    internal class OrientationProperty : ImagingPropertyAdapter, ICameraImagePropertyOrientation
    {
        public OrientationProperty(IImagingPropertyProxy proxy) : base(proxy)
        {
        }        

        public override ImagingPropertyType ImagingPropertyType => ImagingPropertyType.Orientation;

        public string Orientation => IImagingPropertyProxy.getCameraImagePropertyOrientation(ProxyObject).getOrientation();
    }

    internal class FlipProperty : ImagingPropertyAdapter, IImagePropertyFlip
    {
        public FlipProperty(IImagingPropertyProxy proxy) : base(proxy)
        {
        }        

        public FlipType FlipType
        {
            get
            {
                FlipTypeProxy flipTypeProxy = IImagingPropertyProxy.getImagePropertyFlip(ProxyObject).getFlipType();
                // The table's shared Map instance converts the proxy value back to a FlipType with
                // MapValueToKey.
                var x = MappingTable<FlipTypeMap, FlipType, FlipTypeProxy>.Map;
                return x.MapValueToKey(flipTypeProxy);
            }
        }

        private class FlipTypeMap : MappingTable<FlipTypeMap, FlipType, FlipTypeProxy>
        {
            /// <summary>
            /// Exactly two pairs are registered, each mapped one to one; these entries are what the
            /// FlipType getter looks values up in.
            /// </summary>
            protected override void Fill()
            {
                Add(FlipType.HorizontalAndVertical, FlipTypeProxy.FT_HorizontalAndVertical);
                Add(FlipType.NotFlipped, FlipTypeProxy.FT_NotFlipped);
            }
        }
    }

    internal class DigitalZoomStepProperty : ImagingPropertyAdapter, IImagePropertyDigitalZoomStep
    {
        public DigitalZoomStepProperty(IImagingPropertyProxy proxy) : base(proxy)
        {
        }        

        public int ZoomStep
        {
            get
            {
                // The digital and optical zoom steps come from separate proxy views, although each
                // returns an int step.
                return IImagingPropertyProxy.getImagePropertyDigitalZoomStep(ProxyObject).getZoomStep();
            }
        }

    }

    internal class OpticalZoomStepProperty : ImagingPropertyAdapter, IImagePropertyOpticalZoomStep
    {
        public OpticalZoomStepProperty(IImagingPropertyProxy proxy) : base(proxy)
        {
        }        

        public int ZoomStep
        {
            get
            {
                return IImagingPropertyProxy.getImagePropertyOpticalZoomStep(ProxyObject).getZoomStep();
            }
        }

    }
}
