/*
 * Translates the instrument's imaging settings to and from the generic capture-parameter model for
 * the camera. Reading Parameter rebuilds the list from the instrument, with one parameter per
 * supported type. Writing Parameter stores the list and sends it to the instrument as four values:
 * auto exposure, white balance mode, first mosaic overlap and HDR. Three mapping tables convert
 * between the public parameter values and the instrument's values. The supported types are the
 * base ones plus white balance, exposure mode and first mosaic overlap, and also manual dynamic
 * range when the instrument reports HDR support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Panorama;
using Brimeto.Ssi.Interfaces.Vision.Property;
using PanoramaExposureMode = Brimeto.Ssi.Interfaces.Vision.Panorama.PanoramaExposureMode;
using WhiteBalanceMode = Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data.WhiteBalanceMode;
using WhiteBalanceType = Brimeto.Ssi.Interfaces.Vision.Image.WhiteBalanceType;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class CameraDefault : CameraBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public CameraDefault(XSeriesSensorImpl sensor, CameraInformation cameraInfo)
            : base(cameraInfo)
        {
            _sensor = sensor;
            Properties = new List<IImagingProperty>();
            Features = new List<ICameraFeature>();
        }

        public override IEnumerable<IImagingProperty> Properties { get; }
        protected override IEnumerable<ICameraFeature> Features { get; }

        public override IEnumerable<ICaptureParameter> Parameter
        { 
            get
            {
                // GetImagingSettings is a lazy iterator, so the instrument is queried each time
                // the returned sequence is enumerated, not when this getter runs.
                base.Parameter = GetImagingSettings();
                return base.Parameter;
            }
            set
            {
                base.Parameter = value;
                // The value is stored before it is sent, so base.Parameter keeps it even if the
                // instrument call fails.
                SetImagingSettings(value);
            }
        }

        private IEnumerable<ICaptureParameter> GetImagingSettings()
        {
            // Runs once per enumeration, before the loop, so every CreateCaptureParameter call
            // below reads values after this update.
            _sensor.Instrument.UpdateVisionParameter();
            foreach (var type in ListSupportedCaptureParameterTypes())
            {
                yield return CreateCaptureParameter(type);
            }
        }

        private void SetImagingSettings(IEnumerable<ICaptureParameter> parameter)
        {
            // These are the defaults for any parameter missing from the list. Every call sends all
            // four values, so leaving a type out resets it. For example, a list holding only a
            // Daylight white balance sends auto exposure true, mode_3, _6Pos_15Pics and HDR false.
            var autoExposure = true;
            var hdr = false;
            var whiteBalance = WhiteBalanceMode.mode_1;
            var firstMosaicOverlay = Data.NumberOfMosaicImages._6Pos_15Pics;

            // Materialises the sequence once, so the four lookups below do not enumerate it again.
            var captureParameters = parameter as ICaptureParameter[] ?? parameter.ToArray();

            // SingleOrDefault throws InvalidOperationException when the list holds more than one
            // parameter of this type. The cast expects the matching parameter to implement the
            // exposure-mode interface.
            var autoExp = (ICaptureParameterPanoramaExposureMode)captureParameters.SingleOrDefault(
                p => p.Type == CaptureParameterType.ExposureMode);
            if (autoExp != null)
            {
                autoExposure = AutoExposureMap.Map.MapKeyToValue(autoExp.ExposureMode);
            }
            var whiteBalanceParam =
                (ICaptureParameterWhiteBalance)captureParameters.SingleOrDefault(p => p.Type == CaptureParameterType.WhiteBalance);
            if (whiteBalanceParam != null)
            {
                whiteBalance = WhiteBalanceMap.Map.MapKeyToValue(whiteBalanceParam.WhiteBalanceType);
            }
            var firstMosaic =
                (ICaptureParameterPanoramaOverlap)captureParameters.SingleOrDefault(p => p.Type == CaptureParameterType.FirstMosaicOverlap);
            if (firstMosaic != null)
            {
                firstMosaicOverlay = OverlapMap.Map.MapKeyToValue(firstMosaic.Overlap);
            }
            var hdrParam = (ICaptureParameterDynamicRange)captureParameters.SingleOrDefault(
                p => p.Type == CaptureParameterType.ManualDynamicRange);
            {
                // HDR is on only for DynamicRange.Hdr, and any other dynamic range turns it off.
                if (hdrParam != null) hdr = hdrParam.DynamicRange == DynamicRange.Hdr;
            }
            // When the sensor or its instrument is null, nothing is sent.
            _sensor?.Instrument?.SetImagingSettings(autoExposure, whiteBalance, firstMosaicOverlay,hdr);
        }

        public override IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
        {
            // The base types come first, and each addition is appended only if it is absent, so no
            // type appears twice.
            var supported = base.ListSupportedCaptureParameterTypes().ToList();
            if (!supported.Contains(CaptureParameterType.WhiteBalance))
            {
                supported.Add(CaptureParameterType.WhiteBalance);
            }
            if (!supported.Contains(CaptureParameterType.ExposureMode))
            {
                supported.Add(CaptureParameterType.ExposureMode);
            }
            if (!supported.Contains(CaptureParameterType.FirstMosaicOverlap))
            {
                supported.Add(CaptureParameterType.FirstMosaicOverlap);
            }
            // Manual dynamic range is offered only when the instrument reports HDR support, and
            // that capability is read on every call.
            if (!supported.Contains(CaptureParameterType.ManualDynamicRange) && _sensor.Instrument.Capabilities.IsHdrSupported)
            {
                supported.Add(CaptureParameterType.ManualDynamicRange);
            }
            return supported;
        }

        public override ICaptureParameter CreateCaptureParameter(CaptureParameterType captureParameterType)
        {
            var isAutoExposure = true;
            var whiteBalanceMode = WhiteBalanceMode.mode_1;
            var mosaicImagesEnum = Data.NumberOfMosaicImages._6Pos_15Pics;
            var isHdr = false;
            // If the sensor or instrument is null, the call is skipped and the defaults above are
            // used; otherwise the instrument's current values replace them. All four values are
            // read even though only one parameter is built.
            _sensor?.Instrument?.GetImagingSettings(out isAutoExposure, out whiteBalanceMode, out mosaicImagesEnum, out isHdr);
            return CreateCaptureParameterInternal(captureParameterType, whiteBalanceMode, isAutoExposure, mosaicImagesEnum, isHdr);
        }
    }
}
