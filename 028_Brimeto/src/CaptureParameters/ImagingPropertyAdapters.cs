/*
 * Presents driver-side proxy objects through the vision imaging-property and capture-parameter
 * interfaces. ImagingPropertyAdapter stores the proxy and turns the proxy's property-type code
 * into an ImagingPropertyType through a two-way MappingTable. Most subclasses wrap the result of
 * their proxy type's static getContractProperty in a contract property object when they are
 * constructed, and their getters read from that object. Where a subclass overrides
 * UpdateFromProxy, it runs the empty base method first and then calls the inner object's
 * UpdateFromProxy. WhiteBalanceProperty and CaptureBrightnessParameter instead query their proxy
 * on every read, so they keep no values of their own.
 */
namespace CaptureParameters
{
    using System;

    using Brimeto.ContractsProxy.Bridge;
    using Brimeto.Ssi.DriverProxy.Common.Bridge;
    using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
    using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
    using Brimeto.Ssi.Interfaces.Vision.Image;
    using Brimeto.Ssi.Interfaces.Vision.Property;

    #region imaging property

    /// <summary>
    /// Base class
    /// </summary>
    abstract class ImagingPropertyAdapter : IImagingProperty, IProxyObjectHolder<IImagingPropertyProxy>
    {
        /// The underlying Java wrapper object object.
        IImagingPropertyProxy mProxyObject;

        /// get the underlying Java Proxy object
        public IImagingPropertyProxy ProxyObject
        {
            get
            {
                // Returns the proxy given to the constructor; the setter is private, so the
                // reference cannot be replaced after construction.
                return mProxyObject;
            }

            private set
            {
                mProxyObject = value;
            }
        }

        /// <summary>
        /// get imaging property type
        /// </summary>
        public virtual ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // Read from the proxy on every call and reverse-mapped, for example IPT_Flip from
                // the proxy resolves to ImagingPropertyType.Flip through the pair added in Fill; a
                // proxy code with no pair in the table has no key to return.
                return ImagingPropertyTypeMap.Map.MapValueToKey(ProxyObject.getImagingPropertyType());
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ImagingPropertyAdapter"/> class.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        protected ImagingPropertyAdapter(IImagingPropertyProxy proxy)
        {
            // No null check is made here, and every member that reads ProxyObject assumes it is
            // set; subclasses pass their typed proxy, which therefore also serves as an
            // IImagingPropertyProxy for the type lookup above.
            ProxyObject = proxy;
        }

        /// <summary>
        /// update the contained value
        /// </summary>
        public virtual void UpdateFromProxy()
        {
        }

        /// Map imaging property type to driver scope defined type
        internal class ImagingPropertyTypeMap : MappingTable<ImagingPropertyTypeMap, ImagingPropertyType, ImagingPropertyTypeProxy>
        {
            /// fill in the map
            protected override void Fill()
            {
                // Each Add pairs one interface value with one proxy value; all 22 pairs below use
                // distinct values on both sides, so the value-to-key lookup in ImagingPropertyType
                // has exactly one answer for each listed proxy code.
                this.Add(ImagingPropertyType.SerialNumber, ImagingPropertyTypeProxy.IPT_SerialNumber);
                this.Add(ImagingPropertyType.Aperture, ImagingPropertyTypeProxy.IPT_Aperture);
                this.Add(ImagingPropertyType.IntrinsicImage, ImagingPropertyTypeProxy.IPT_IntrinsicImage);
                this.Add(ImagingPropertyType.CameraRelativeToTelescope, ImagingPropertyTypeProxy.IPT_CameraRelativeToTelescope);
                this.Add(ImagingPropertyType.Intrinsic, ImagingPropertyTypeProxy.IPT_Intrinsic);
                this.Add(ImagingPropertyType.Flip, ImagingPropertyTypeProxy.IPT_Flip);
                this.Add(ImagingPropertyType.Orientation, ImagingPropertyTypeProxy.IPT_Orientation);
                this.Add(ImagingPropertyType.DigitalZoomStep, ImagingPropertyTypeProxy.IPT_DigitalZoomStep);
                this.Add(ImagingPropertyType.Lens, ImagingPropertyTypeProxy.IPT_Lens);
                this.Add(ImagingPropertyType.CameraSpecs, ImagingPropertyTypeProxy.IPT_CameraSpecs);
                this.Add(ImagingPropertyType.OpticalZoomStep, ImagingPropertyTypeProxy.IPT_OpticalZoomStep);
                this.Add(ImagingPropertyType.SlopeDistance, ImagingPropertyTypeProxy.IPT_SlopeDistance);
                this.Add(ImagingPropertyType.CameraID, ImagingPropertyTypeProxy.IPT_CameraID);

                // Adding a new property type needs a pair here as well, or ImagingPropertyType
                // cannot translate the new proxy code.
                this.Add(ImagingPropertyType.EdmRelativeToTelescope, ImagingPropertyTypeProxy.IPT_EdmRelativeToTelescope);
                this.Add(ImagingPropertyType.TelescopeRelativeToInstrument, ImagingPropertyTypeProxy.IPT_TelescopeRelativeToInstrument);
                this.Add(ImagingPropertyType.CalibrationDate, ImagingPropertyTypeProxy.IPT_CalibrationDate);
                this.Add(ImagingPropertyType.Exposure, ImagingPropertyTypeProxy.IPT_Exposure);
                this.Add(ImagingPropertyType.WhiteBalance, ImagingPropertyTypeProxy.IPT_WhiteBalance);
                this.Add(ImagingPropertyType.ExposureCompensation, ImagingPropertyTypeProxy.IPT_ExposureCompensation);
                this.Add(ImagingPropertyType.Calibration, ImagingPropertyTypeProxy.IPT_Calibration);
                this.Add(ImagingPropertyType.JpegSettings, ImagingPropertyTypeProxy.IPT_JpegSettings);
                this.Add(ImagingPropertyType.Distortion, ImagingPropertyTypeProxy.IPT_Distortion);
            }
        }
    }

    /// <summary>
    /// Camera-specs adapter whose only value, PixelSize, comes from a CameraProperty built from the
    /// proxy's contract property.
    /// </summary>
    class CameraSpecsProperty : ImagingPropertyAdapter, IImagePropertyCameraSpecs
    {
        /// The generic camera property object.
        private readonly CameraProperty mCameraSpecsContractPropertyObject;

        /// Initializes a new instance of the <see cref="CameraSpecsProperty"/> class.
        /// <param name="proxy">
        /// The proxy.
        /// </param>
        public CameraSpecsProperty(IImagePropertyCameraSpecsProxy proxy)
            : base(proxy)
        {
            // The contract object is created once; since the field is readonly, every later read
            // and every UpdateFromProxy call goes to this same instance for the adapter's
            // lifetime.
            mCameraSpecsContractPropertyObject = new CameraProperty(IImagePropertyCameraSpecsProxy.getContractProperty(proxy));
        }

        /// <summary>
        /// Forwards to the inner CameraProperty, so the value is whatever that object currently
        /// holds and is not read from the proxy here.
        /// </summary>
        public double PixelSize
        {
            get
            {
                return mCameraSpecsContractPropertyObject.PixelSize;
            }
        }

        public override void UpdateFromProxy()
        {
            // The base method runs before the inner object's update; the same order is used by
            // every override in this file.
            base.UpdateFromProxy();
            mCameraSpecsContractPropertyObject.UpdateFromProxy();
        }
    }

    /// <summary>
    /// Adapter for the camera's position and rotation relative to the telescope, read through an
    /// ExtrinsicCameraRelativeToTelescopeProperty.
    /// </summary>
    class CameraRelativeToTelescopeProperty : ImagingPropertyAdapter, IImagePropertyExtrinsicCameraRelativeToTelescope
    {
        /// The generic camera property object.
        private readonly ExtrinsicCameraRelativeToTelescopeProperty mExtrinsicCameraRelativeToTelescopeContractPropertyObject;

        /// Initializes a new instance of the <see cref="CameraRelativeToTelescopeProperty"/> class.
        public CameraRelativeToTelescopeProperty(IImagePropertyExtrinsicCameraRelativeToTelescopeProxy proxy)
            : base(proxy)
        {
            // Built once from the proxy's contract property; this class has no UpdateFromProxy
            // override, so calling UpdateFromProxy on it runs only the empty base method and does
            // not call into this object.
            mExtrinsicCameraRelativeToTelescopeContractPropertyObject = new ExtrinsicCameraRelativeToTelescopeProperty(IImagePropertyExtrinsicCameraRelativeToTelescopeProxy.getContractProperty(proxy));
        }
        /// <summary>
        /// The six position and rotation getters below each forward one like-named value from the
        /// inner object unchanged.
        /// </summary>
        public double CameraPositionX
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraPositionX;
            }
        }

        public double CameraPositionY
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraPositionY;
            }
        }

        public double CameraPositionZ
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraPositionZ;
            }
        }

        public double CameraRotationX
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraRotationX;
            }
        }

        public double CameraRotationY
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraRotationY;
            }
        }

        public double CameraRotationZ
        {
            get
            {
                return mExtrinsicCameraRelativeToTelescopeContractPropertyObject.CameraRotationZ;
            }
        }
    }

	/// <summary>
	/// Adapter for the telescope's position and rotation relative to the instrument, read through
	/// an ExtrinsicTelescopeRelativeToInstrumentProperty.
	/// </summary>
	class TelescopeRelativeToInstrumentProperty : ImagingPropertyAdapter, IImagePropertyExtrinsicTelescopeRelativeToInstrument
	{
		/// The generic property object.
		private readonly ExtrinsicTelescopeRelativeToInstrumentProperty mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject;

        /// Initializes a new instance of the <see cref="TelescopeRelativeToInstrumentProperty"/> class.
        public TelescopeRelativeToInstrumentProperty(IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy proxy) : base(proxy)
        {
            // Created once from the proxy's contract property; like
            // CameraRelativeToTelescopeProperty, this class does not override UpdateFromProxy, so
            // that call reaches only the empty base method.
            mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject = new ExtrinsicTelescopeRelativeToInstrumentProperty(IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy.getContractProperty(proxy));
        }

        /// <summary>
        /// PositionX through RotationZ each forward the like-named value of the inner object
        /// without conversion.
        /// </summary>
        public double PositionX
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.PositionX;
            }
        }

        public double PositionY
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.PositionY;
            }
        }

        public double PositionZ
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.PositionZ;
            }
        }

        public double RotationX
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.RotationX;
            }
        }

        public double RotationY
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.RotationY;
            }
        }

        public double RotationZ
        {
            get
            {
                return mExtrinsicTelescopeRelativeToInstrumentContractPropertyObject.RotationZ;
            }
        }
	}

    /// <summary>
    /// Adapter for intrinsic calibration values, which it reads through an IntrinsicProperty built
    /// from the proxy.
    /// </summary>
    class IntrinsicCalibrationProperty : ImagingPropertyAdapter, IImagePropertyIntrinsic
    {
        /// The generic intrinsic property object.
        private readonly IntrinsicProperty mIntrinsicContractPropertyObject;

        /// Initializes a new instance of the <see cref="IntrinsicCalibrationProperty"/> class.
        public IntrinsicCalibrationProperty(IImagePropertyIntrinsicProxy proxy)
            : base(proxy)
        {
            // Made once per adapter; all five getters below read this instance.
            mIntrinsicContractPropertyObject = new IntrinsicProperty(IImagePropertyIntrinsicProxy.getContractProperty(proxy));
        }

        /// <summary>
        /// Width and height are integers, while the principal-distance and principal-point values
        /// are doubles, exactly as the inner object supplies them.
        /// </summary>
        public int WidthInPixel
        {
            get
            {
                return mIntrinsicContractPropertyObject.WidthInPixel;
            }
        }

        public int HeightInPixel
        {
            get
            {
                return mIntrinsicContractPropertyObject.HeightInPixel;
            }
        }

        public double PrincipalDistanceInPixel
        {
            get
            {
                return mIntrinsicContractPropertyObject.PrincipalDistanceInPixel;
            }
        }

        public double PrincipalPointColumnInPixel
        {
            get
            {
                return mIntrinsicContractPropertyObject.PrincipalPointColumnInPixel;
            }
        }

        public double PrincipalPointRowInPixel
        {
            get
            {
                return mIntrinsicContractPropertyObject.PrincipalPointRowInPixel;
            }
        }

        public override void UpdateFromProxy()
        {
            base.UpdateFromProxy();

            // Calls UpdateFromProxy on the IntrinsicProperty, so later getter reads return
            // whatever values it holds after that call.
            mIntrinsicContractPropertyObject.UpdateFromProxy();
        }
    }

    /// <summary>
    /// Adapter for distortion values, read through an IntrinsicDistortionProperty built from the
    /// proxy.
    /// </summary>
    class IntrinsicDistortionProperty2 : ImagingPropertyAdapter, IImagePropertyIntrinsicDistortion
    {
        /// The generic intrinsic distortion property object.
        private readonly IntrinsicDistortionProperty mIntrinsicDistortionContractPropertyObject;

        /// Initializes a new instance of the <see cref="IntrinsicDistortionProperty2"/> class.
        public IntrinsicDistortionProperty2(IImagePropertyIntrinsicDistortionProxy proxy)
            : base(proxy)
        {
            // Created once and held for the adapter's lifetime; every getter in this class reads
            // it.
            mIntrinsicDistortionContractPropertyObject = new IntrinsicDistortionProperty(IImagePropertyIntrinsicDistortionProxy.getContractProperty(proxy));
        }

        /// <summary>
        /// Returns the inner object's LensType as it stands, with no mapping step, unlike the type
        /// lookups elsewhere in this file.
        /// </summary>
        public Brimeto.Contracts.SpatialImaging.LensType Lens
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.Lens;
            }
        }

        public double AngularMagnification
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.AngularMagnification;
            }
        }

        /// <summary>
        /// Symmetric2, Symmetric4, Symmetric6 and Symmetric8 each return the like-named value of
        /// the inner object unchanged.
        /// </summary>
        public double Symmetric2
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.Symmetric2;
            }
        }

        public double Symmetric4
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.Symmetric4;
            }
        }

        public double Symmetric6
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.Symmetric6;
            }
        }

        public double Symmetric8
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.Symmetric8;
            }
        }

        /// <summary>
        /// AsymmetricRow and AsymmetricCol are forwarded unchanged as well.
        /// </summary>
        public double AsymmetricRow
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.AsymmetricRow;
            }
        }

        public double AsymmetricCol
        {
            get
            {
                return mIntrinsicDistortionContractPropertyObject.AsymmetricCol;
            }
        }

        public override void UpdateFromProxy()
        {
            // Runs the base method first, then calls UpdateFromProxy on the distortion object.
            base.UpdateFromProxy();

            // update distortion parameter
            mIntrinsicDistortionContractPropertyObject.UpdateFromProxy();
        }
    }

    /// <summary>
    /// Adapter for image size and source-region values, read through an ImageProperty built from
    /// the proxy.
    /// </summary>
    class IntrinsicImageProperty : ImagingPropertyAdapter, IImagePropertyIntrinsicImage
    {
        /// The generic image property object.
        private readonly ImageProperty mImageContractPropertyObject;

        /// Initializes a new instance of the <see cref="IntrinsicImageProperty"/> class.
        public IntrinsicImageProperty(IImagePropertyIntrinsicImageProxy proxy)
            : base(proxy)
        {
            // Created once; the six integer getters below all read this instance.
            mImageContractPropertyObject = new ImageProperty(IImagePropertyIntrinsicImageProxy.getContractProperty(proxy));
        }

        public int ImageWidth
        {
            get
            {
                return mImageContractPropertyObject.ImageWidth;
            }
        }

        public int ImageHeight
        {
            get
            {
                return mImageContractPropertyObject.ImageHeight;
            }
        }

        /// <summary>
        /// The four Source values are forwarded as the inner object reports them, and no check here
        /// relates them to ImageWidth or ImageHeight.
        /// </summary>
        public int SourceColumnInPixel
        {
            get
            {
                return mImageContractPropertyObject.SourceColumnInPixel;
            }
        }

        public int SourceRowInPixel
        {
            get
            {
                return mImageContractPropertyObject.SourceRowInPixel;
            }
        }

        public int SourceWidthInPixel
        {
            get
            {
                return mImageContractPropertyObject.SourceWidthInPixel;
            }
        }

        public int SourceHeightInPixel
        {
            get
            {
                return mImageContractPropertyObject.SourceHeightInPixel;
            }
        }

        public override void UpdateFromProxy()
        {
            // Base first, then the inner ImageProperty, keeping the same order as the other
            // overrides.
            base.UpdateFromProxy();

            mImageContractPropertyObject.UpdateFromProxy();
        }
    }

    /// <summary>
    /// White-balance adapter that reads its value straight from the proxy instead of through a
    /// contract property object.
    /// </summary>
    class WhiteBalanceProperty : ImagingPropertyAdapter, IImagePropertyWhiteBalance
    {
        /// The underlying Java whiteBalance property object.
        private readonly IImagePropertyWhiteBalanceProxy mWhiteBalancePropertyProxyObject;

        /// Initializes a new instance of the <see cref="WhiteBalanceProperty"/> class.
        public WhiteBalanceProperty(IImagePropertyWhiteBalanceProxy proxy)
            : base(proxy)
        {
            // Keeps a second reference with the white-balance proxy type, so getWhiteBalanceType
            // can be called without casting the base ProxyObject.
            mWhiteBalancePropertyProxyObject = proxy;
        }

        public WhiteBalanceType WhiteBalanceType
        {
            get
            {
                // Queried on each read and reverse-mapped through WhiteBalanceTypeMap; because
                // nothing is cached, this class needs no UpdateFromProxy override.
                return WhiteBalanceTypeMap.Map.MapValueToKey(mWhiteBalancePropertyProxyObject.getWhiteBalanceType());
            }
        }

        #region WhiteBalanceTypeMap
        /// Map white balance type to driver scope defined type
        class WhiteBalanceTypeMap : MappingTable<WhiteBalanceTypeMap, WhiteBalanceType, WhiteBalanceTypeProxy>
        {
            /// fill in the map
            protected override void Fill()
            {
                // The five pairs use distinct values on both sides; any other proxy white-balance
                // code has no entry in this table.
                this.Add(WhiteBalanceType.Automatic, WhiteBalanceTypeProxy.WBT_Automatic);
                this.Add(WhiteBalanceType.Cloudy, WhiteBalanceTypeProxy.WBT_Cloudy);
                this.Add(WhiteBalanceType.Daylight, WhiteBalanceTypeProxy.WBT_Daylight);
                this.Add(WhiteBalanceType.LightBulb, WhiteBalanceTypeProxy.WBT_LightBulb);
                this.Add(WhiteBalanceType.Neon, WhiteBalanceTypeProxy.WBT_Neon);
            }
        }
        #endregion

    }

    #endregion

    #region Capture parameter

    /// <summary>
    /// brightness capture parameter
    /// </summary>
    class CaptureBrightnessParameter : ICaptureParameterBrightness, IProxyObjectHolder<ICaptureParameterProxy>
    {

        /// <summary>
        /// The Java proxy object (driver object).
        /// </summary>
        readonly ICaptureParameterProxy mProxyObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureBrightnessParameter"/> class.
        /// </summary>
        /// <param name="proxy">
        /// The proxy.
        /// </param>
        public CaptureBrightnessParameter(ICaptureParameterProxy proxy)
        {
            // Stored without a null check; every brightness member dereferences it through
            // ProxyObject.
            mProxyObject = proxy;
        }


        /// <summary>
        /// get capture parameter type
        /// </summary>
        public CaptureParameterType Type
        {
            get
            {
                // Always Brightness, whatever the proxy holds, because this class only handles
                // brightness parameters.
                return CaptureParameterType.Brightness;
            }
        }


        /// <summary>
        /// get min brightness
        /// </summary>
        public int MinBrightness
        {
            get
            {
                // Each read calls the static getCaptureParameterBrightness on ProxyObject and then
                // reads from the object it returns; no value is kept between calls.
                return ICaptureParameterProxy.getCaptureParameterBrightness(this.ProxyObject).getMinBrightness();
            }
        }


        /// <summary>
        /// get max brightness
        /// </summary>
        public int MaxBrightness
        {
            get
            {
                // Obtained the same way as MinBrightness, so each read makes two calls through the
                // proxy.
                return ICaptureParameterProxy.getCaptureParameterBrightness(this.ProxyObject).getMaxBrightness();
            }
        }

        /// <summary>
        /// get or set brightness value
        /// </summary>
        public int Brightness
        {
            get
            {
                // Read fresh from the proxy on every access.
                return ICaptureParameterProxy.getCaptureParameterBrightness(this.ProxyObject).getBrightness();
            }

            set
            {
                // Writes directly through the proxy; no check against MinBrightness or
                // MaxBrightness is made here.
                ICaptureParameterProxy.getCaptureParameterBrightness(this.ProxyObject).setBrightness(value);
            }
        }

        /// <summary>
        /// update data
        /// </summary>
        public void UpdateFromProxy()
        {
        }

        /// <summary>
        /// The proxy wrapper for ICaptureParameter.proxy.
        /// </summary>
        /// <value> The ProxyObject. </value>
        public ICaptureParameterProxy ProxyObject
        {
            get 
            { 
                // Same reference as the readonly field, which is set once in the constructor and
                // never changed afterwards.
                return mProxyObject; 
            }
        }
    }
    #endregion
}
