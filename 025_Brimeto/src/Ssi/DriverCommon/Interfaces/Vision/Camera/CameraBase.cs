/*
 * Answers lookups of a camera's properties, features and capture parameters. Properties and
 * features come from the derived class and are enumerated afresh on each lookup, which returns the
 * first item whose type equals the key or throws ArgumentException; the generic overloads reuse
 * these lookups and cast the result. Capture parameter support and CreateCaptureParameter both
 * read _parameter, so assigning Parameter changes both at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Camera
{
    /// <summary>
    /// Base for cameras: the driver lists the camera's properties and features; the capture
    /// parameters set last are kept here, and their types are the ones the camera supports.
    /// </summary>
    public abstract class CameraBase : ICamera
    {
        /// <summary>
        /// Starts empty, not null, so before any assignment no type is supported and
        /// CreateCaptureParameter throws NotSupportedException.
        /// </summary>
        private IEnumerable<ICaptureParameter> _parameter = Enumerable.Empty<ICaptureParameter>();

        protected CameraBase(CameraInformation cameraInfo)
        {
            CameraInfo = cameraInfo;
        }

        public CameraInformation CameraInfo { get; private set; }

        public abstract IEnumerable<IImagingProperty> Properties { get; }

        protected abstract IEnumerable<ICameraFeature> Features { get; }

        public virtual IEnumerable<ICaptureParameter> Parameter
        {
            get { return _parameter; }
            // A null assignment becomes an empty sequence, so _parameter, which is written only
            // here and in its initializer, is never null.
            set { _parameter = value ?? Enumerable.Empty<ICaptureParameter>(); }
        }

        public bool HasProperty(ImagingPropertyType type)
        {
            // The static object.Equals defers to ImagingPropertyType's own Equals, and a property
            // whose type is null is compared without throwing; when types repeat, the first match
            // in enumeration order wins.
            return Properties.Any(p => Equals(p.ImagingPropertyType, type));
        }

        public IImagingProperty GetProperty(ImagingPropertyType type)
        {
            var property = Properties.FirstOrDefault(p => Equals(p.ImagingPropertyType, type));
            if (property == null)
                throw new ArgumentException("The camera has no such property.", "type");
            return property;
        }

        public TImagingProperty GetProperty<TImagingProperty>(ImagingPropertyType<TImagingProperty> type) where TImagingProperty : class, IImagingProperty
        {
            // The result cast is checked: a found property that is not a TImagingProperty raises
            // InvalidCastException, while a missing one still gives GetProperty's
            // ArgumentException.
            return (TImagingProperty)GetProperty((ImagingPropertyType)type);
        }

        public bool HasFeature(CameraFeatureType type)
        {
            return Features.Any(f => Equals(f.FeatureType, type));
        }

        public ICameraFeature GetFeature(CameraFeatureType type)
        {
            var feature = Features.FirstOrDefault(f => Equals(f.FeatureType, type));
            if (feature == null)
                throw new ArgumentException("The camera has no such feature.", "type");
            return feature;
        }

        public TCameraFeature GetFeature<TCameraFeature>(CameraFeatureType<TCameraFeature> type) where TCameraFeature : class, ICameraFeature
        {
            return (TCameraFeature)GetFeature((CameraFeatureType)type);
        }

        public bool IsSupported(CaptureParameterType captureParameterType)
        {
            return ListSupportedCaptureParameterTypes().Contains(captureParameterType);
        }

        /// <summary>The types of the capture parameters the camera holds.</summary>
        public virtual IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
        {
            // Repeated types collapse: parameters typed A, A, B give A, B.
            return _parameter.Select(p => p.Type).Distinct();
        }

        /// <summary>The held capture parameter of the type.</summary>
        public virtual ICaptureParameter CreateCaptureParameter(CaptureParameterType captureParameterType)
        {
            // Returns an element of the held sequence rather than building one; when several
            // parameters share the type, the first one is returned.
            var parameter = _parameter.FirstOrDefault(p => p.Type == captureParameterType);
            if (parameter == null)
                throw new NotSupportedException(string.Format("Capture parameter type {0} is not supported.", captureParameterType));
            return parameter;
        }
    }
}
