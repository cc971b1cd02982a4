/*
 * Adapts a driver-side camera proxy (ICameraProxy) to the ICamera interface. Enum values cross the
 * boundary through static mapping tables. Features obtained from the proxy are wrapped once and
 * cached by feature type. The capture-parameter members walk every public field of
 * CameraFeatureType, ask the camera whether it has that feature, and delegate to that feature. Two
 * static helpers convert capture parameters in each direction: WrapCaptureParameter turns a proxy
 * into the matching adapter, and ToCaptureParameterVector turns adapters back into their proxies.
 */
using System;
using System.Collections.Generic;
using Brimeto.ContractsProxy.Bridge;
using Brimeto.ContractsProxy.Contracts;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Bridge.Features.Vision;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Property;
using Brimeto.Ssi.DriverCommon;

namespace CaptureParameters
{
    internal class CameraAdapter : ICamera, IProxyObjectHolder<ICameraProxy>
    {
        /// <summary>
        /// Passed on to the video and panorama feature wrappers that GetFeature builds; the image
        /// feature wrapper does not receive it.
        /// </summary>
        private readonly ProxySensor m_ProxySensor;
        private IEnumerable<ICaptureParameter> m_Parameter; 

        /// <summary>
        /// Pairs each public CaptureParameterType with its proxy counterpart through twelve Add
        /// calls in Fill. A capture parameter type left out here has no proxy value to map to.
        /// </summary>
        internal class CaptureParameterTypeMap : Brimeto.Ssi.DriverCommon.MappingTable<CaptureParameterTypeMap, CaptureParameterType, CaptureParameterTypeProxy>
        {
            protected override void Fill()
            {
                Add(CaptureParameterType.WhiteBalance, CaptureParameterTypeProxy.CPT_WhiteBalance);
                Add(CaptureParameterType.Brightness, CaptureParameterTypeProxy.CPT_Brightness);
                Add(CaptureParameterType.OpticalZoom, CaptureParameterTypeProxy.CPT_OpticalZoom);
                Add(CaptureParameterType.PanoramaOverlap, CaptureParameterTypeProxy.CPT_PanoramaOverlap);
                Add(CaptureParameterType.Sharpness, CaptureParameterTypeProxy.CPT_Sharpness);
                Add(CaptureParameterType.VideoDigitalZoom, CaptureParameterTypeProxy.CPT_VideoDigitalZoom);
                Add(CaptureParameterType.VideoQuality, CaptureParameterTypeProxy.CPT_VideoQuality);
                Add(CaptureParameterType.VideoResolution, CaptureParameterTypeProxy.CPT_VideoResolution);
                Add(CaptureParameterType.FrameRateMaximum, CaptureParameterTypeProxy.CPT_FrameRateMaximum);
                Add(CaptureParameterType.ImageFormat, CaptureParameterTypeProxy.CPT_ImageFormat);
                Add(CaptureParameterType.Frame, CaptureParameterTypeProxy.CPT_Frame);
                Add(CaptureParameterType.ImageResolution, CaptureParameterTypeProxy.CPT_ImageResolution);
            }
        }

        private class ImagingPropertyTypeMap : Brimeto.Ssi.DriverCommon.MappingTable<ImagingPropertyTypeMap, ImagingPropertyType, ImagingPropertyTypeProxy>
        {
        }

        private class CameraFeatureTypeMap : Brimeto.ContractsProxy.Bridge.MappingTable<CameraFeatureTypeMap, CameraFeatureType, CameraFeatureTypeProxy>
        {
        }

        /// <summary>
        /// Cache of wrapped features keyed by feature type. Only non-null wrappers are stored, so
        /// repeated GetFeature calls for the same type return the same instance.
        /// </summary>
        private readonly Dictionary<CameraFeatureType, ICameraFeature> m_Features = new Dictionary<CameraFeatureType, ICameraFeature>();

        public CameraAdapter(ProxySensor proxySensor, ICameraProxy proxy)
        {
            m_ProxySensor = proxySensor;
            ProxyObject = proxy;
            // Starts as an empty list, so Parameter is not null until a caller assigns it.
            Parameter = new List<ICaptureParameter>();
        }

        public CameraInformation CameraInfo
        {
            get 
            {
                // Does a reverse lookup on each read: the proxy's camera-info value is mapped back
                // to its CameraInformation key, and nothing is cached.
                return (SsiVision.CameraInformationMap.Map.MapValueToKey(ProxyObject.getCameraInfo()));
            }
        }

        public bool HasProperty(ImagingPropertyType type)
        {
            // The && short-circuits, so the proxy is only queried when the type has a mapping.
            // Unmapped types give false.
            return (ImagingPropertyTypeMap.Map.HasValueForKey(type)
                    && ProxyObject.hasProperty(ImagingPropertyTypeMap.Map.MapKeyToValue(type)));
        }

        public bool HasProperty2<TImagingProperty>(ImagingPropertyType<TImagingProperty> type)
            where TImagingProperty : class, IImagingProperty
        {
            return (ImagingPropertyTypeMap.Map.HasValueForKey(type)
                    && ProxyObject.hasProperty(ImagingPropertyTypeMap.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// Returns null in two cases: the type has no mapping, or the proxy returns a property
        /// whose reported type is neither camera ID nor orientation.
        /// </summary>
        public IImagingProperty GetProperty(ImagingPropertyType type)
        {
            if (!ImagingPropertyTypeMap.Map.HasValueForKey(type))
                return null;

            var internalProperty = ProxyObject.getProperty(ImagingPropertyTypeMap.Map.MapKeyToValue(type));
            ImagingPropertyTypeProxy internalType = internalProperty.getImagingPropertyType();
            // The switch uses the type reported by the returned proxy property, not the requested
            // type, and builds the wrapper from it.
            switch (internalType)
            {
                case ImagingPropertyTypeProxy.IPT_CameraID:
                    return new CameraIdProperty(IImagingPropertyProxy.getCameraImagePropertyCameraId(internalProperty));
                case ImagingPropertyTypeProxy.IPT_Orientation:
                    return new OrientationProperty(IImagingPropertyProxy.getCameraImagePropertyOrientation(internalProperty));
            }
            return null;
        }

        public TImagingProperty GetProperty<TImagingProperty>(ImagingPropertyType<TImagingProperty> type)
            where TImagingProperty : class, IImagingProperty
        {
            if (!ImagingPropertyTypeMap.Map.HasValueForKey(type))
                return default(TImagingProperty);

            var internalProperty = ProxyObject.getProperty(ImagingPropertyTypeMap.Map.MapKeyToValue(type));
            ImagingPropertyTypeProxy internalType = internalProperty.getImagingPropertyType();
            switch (internalType)
            {
                case ImagingPropertyTypeProxy.IPT_CameraID:
                    // The as cast gives null when the built wrapper is not a TImagingProperty. For
                    // example, a camera-ID property requested through an orientation-typed key
                    // comes back as null.
                    return new CameraIdProperty(IImagingPropertyProxy.getCameraImagePropertyCameraId(internalProperty)) as TImagingProperty;
                case ImagingPropertyTypeProxy.IPT_Orientation:
                    return new OrientationProperty(IImagingPropertyProxy.getCameraImagePropertyOrientation(internalProperty)) as TImagingProperty;
            }
            return default(TImagingProperty);
        }

        public bool HasFeature(CameraFeatureType type)
        {
            // Unlike HasProperty, this does not check HasValueForKey before mapping, so the type
            // is converted directly and passed to the proxy.
            return ProxyObject.hasFeature(CameraFeatureTypeMap.Map.MapKeyToValue(type));
        }

        public bool HasFeature2<TCameraFeature>(CameraFeatureType<TCameraFeature> type)
            where TCameraFeature : class, ICameraFeature
        {
            return HasFeature(type);
        }

        public ICameraFeature GetFeature(CameraFeatureType type)
        {
            // A cache hit returns here without calling the proxy again.
            if (m_Features.ContainsKey(type))
                return m_Features[type];

            var internalCameraFeatre = ProxyObject.getFeature(CameraFeatureTypeMap.Map.MapKeyToValue(type));

            // A null from the proxy is returned as is and not cached, so the next call asks the
            // proxy again.
            if (internalCameraFeatre == null)
                return null;

            ICameraFeature cameraFeature;

            // Only Video, Image and Panoramic get a wrapper. Any other feature type ends as null
            // and is not cached.
            if (type == CameraFeatureType.Video)
            {
                cameraFeature = new VideoFeature(m_ProxySensor, ICameraFeatureProxy.getCameraFeatureVideo(internalCameraFeatre));
            }
            else if (type == CameraFeatureType.Image)
            {
                cameraFeature = new ImageCameraFeature(ICameraFeatureProxy.getCameraFeatureImage(internalCameraFeatre));
            }
            else if (type == CameraFeatureType.Panoramic)
            {
                cameraFeature = new PanoramaFeature(m_ProxySensor, ICameraFeatureProxy.getCameraFeaturePanorama(internalCameraFeatre));
            }
            else
            {
                cameraFeature = null;
            }
            if (cameraFeature != null)
                m_Features[type] = cameraFeature;

            return cameraFeature;
        }

        public TCameraFeature GetFeature<TCameraFeature>(CameraFeatureType<TCameraFeature> type)
            where TCameraFeature : class, ICameraFeature
        {
            // This is a direct cast, so a cached feature of a different class throws
            // InvalidCastException instead of returning null.
            return (TCameraFeature)GetFeature(type);
        }

        #region ICameraFeatureCollection implementation

        public bool IsSupported(CaptureParameterType captureParameterType)
        {
            // GetFields returns the public fields of CameraFeatureType, and each is read with
            // GetValue(null) as a static value. The loop therefore checks every feature type
            // declared there, in reflection order.
            var typeFields = typeof (CameraFeatureType).GetFields();

            for (var i = 0; i < typeFields.Length; i++)
            {
                var cft = (CameraFeatureType) typeFields[i].GetValue(null);

                if (!HasFeature(cft))
                    continue;

                // The loop stops at the first feature that supports the type. GetFeature caches
                // the wrapper it builds along the way.
                if (GetFeature(cft).IsSupported(captureParameterType))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the parameter through the first present feature, in field order, that supports
        /// the type. If two features both support it, the earlier field decides which one builds
        /// the parameter.
        /// </summary>
        public ICaptureParameter CreateCaptureParameter(CaptureParameterType captureParameterType)
        {
            var typeFields = typeof (CameraFeatureType).GetFields();

            for (var i = 0; i < typeFields.Length; i++)
            {
                var cft = (CameraFeatureType) typeFields[i].GetValue(null);

                if (!HasFeature(cft))
                    continue;

                var cameraFeature = GetFeature(cft);

                if (cameraFeature.IsSupported(captureParameterType))
                    return cameraFeature.CreateCaptureParameter(captureParameterType);
            }
            // This is reached when no present feature supports the type, including when the camera
            // reports no features at all.
            throw new NotSupportedException(string.Format("The capture parameter type {0} is not supported.", captureParameterType));
        }

        /// <summary>
        /// Merges the supported types of all present features into one list without duplicates,
        /// keeping first-seen order. For example, a video feature listing [Brightness,
        /// VideoQuality] and an image feature listing [Brightness, ImageFormat] yield [Brightness,
        /// VideoQuality, ImageFormat].
        /// </summary>
        public IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
        {
            var captureParameterTypeList = new List<CaptureParameterType>();
            var typeFields = typeof (CameraFeatureType).GetFields();

            for (var i = 0; i < typeFields.Length; i++)
            {
                var cft = (CameraFeatureType) typeFields[i].GetValue(null);

                if (!HasFeature(cft))
                    continue;

                foreach (var captureParameterType in GetFeature(cft).ListSupportedCaptureParameterTypes())
                {
                    // List.Contains is a linear scan, which is enough for the small number of
                    // capture parameter types.
                    if (!captureParameterTypeList.Contains(captureParameterType))
                        captureParameterTypeList.Add(captureParameterType);
                }
            }
            return captureParameterTypeList;
        }

        /// <summary>
        /// A plain get/set pair around m_Parameter. The setter accepts any value, including null,
        /// and does no copying or validation.
        /// </summary>
        public IEnumerable<ICaptureParameter> Parameter
        {
            get { return (m_Parameter); }
            set { m_Parameter = value; }
        }

        /// <summary>
        /// Chooses the adapter class from the type the proxy reports. Frame gets the generic
        /// CaptureParameterAdapter, and each other mapped type gets its own class.
        /// </summary>
        internal static ICaptureParameter WrapCaptureParameter(ICaptureParameterProxy captureParameterProxy)
        {
            var type = captureParameterProxy.getType();

            switch (type)
            {
                case CaptureParameterTypeProxy.CPT_WhiteBalance:
                    return new WhiteBalanceCaptureParameterAdapter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_Brightness:
                    return new CaptureBrightnessParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_Frame:
                    return new CaptureParameterAdapter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_OpticalZoom:
                    return new OpticalZoomCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_PanoramaOverlap:
                    return new PanoramaOverlapCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_Sharpness:
                    return new SharpnessCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_VideoDigitalZoom:
                    return new VideoDigitalZoomCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_VideoQuality:
                    return new VideoQualityCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_VideoResolution:
                    return new VideoCaptureParameterAdapter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_FrameRateMaximum:
                    return new FrameRateMaximumCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_ImageResolution:
                    return new ImageResolutionCaptureParameter(captureParameterProxy);
                case CaptureParameterTypeProxy.CPT_ImageFormat:
                    return new ImageFormatCaptureParameter(captureParameterProxy);
                default:
                    // Any proxy type without a case here fails with an SsiException carrying code
                    // -1, instead of returning null.
                    throw new SsiException("captureParameterProxy is not supported", -1);
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the private setter keeps callers from swapping the
        /// proxy. It also fulfils IProxyObjectHolder.
        /// </summary>
        public ICameraProxy ProxyObject { get; private set; }

        #endregion

        /// <summary>
        /// Reverses WrapCaptureParameter for a batch. Every parameter must expose its proxy through
        /// IProxyObjectHolder&lt;ICaptureParameterProxy&gt;, and the result keeps the input order.
        /// </summary>
        public static ICaptureParameterVector ToCaptureParameterVector(IEnumerable<ICaptureParameter> parameters)
        {
            var proxies = new ICaptureParameterVector();

            foreach (var captureParameter in parameters)
            {
                var captureParameterProxyHolder = captureParameter as IProxyObjectHolder<ICaptureParameterProxy>;

                // A null element also fails this check, because as yields null, so it raises the
                // same exception. The partly filled vector is discarded when this exception is
                // thrown.
                if (captureParameterProxyHolder != null)
                    proxies.Add(captureParameterProxyHolder.ProxyObject);
                else
                    throw new SsiException("Unknown ICaptureParameter subclass", -1);
            }
            return proxies;
        }

        /// <summary>
        /// Has no body, so calling it leaves cached features and Parameter unchanged.
        /// </summary>
        public void UpdateFromProxy()
        {
        }
    }
}
