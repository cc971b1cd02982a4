/*
 * Builds the capture parameter object for one requested type from the camera settings passed in.
 * Each setting is translated to its key through the X-Series maps.
 */
using System;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class CameraDefault
    {
        /// <summary>
        /// The capture parameter of the type, holding the instrument's imaging setting. The
        /// parameters of a panorama file are its camera's dynamic range and the panorama's overlap.
        /// </summary>
        internal ICaptureParameter CreateCaptureParameterInternal(CaptureParameterType captureParameterType,
            WhiteBalanceMode whiteBalanceMode, bool isAutoExposure, NumberOfMosaicImages mosaicImages, bool isHdr)
        {
            // Each case uses only the argument it needs and ignores the others, so callers can
            // pass all current settings for every type.
            switch (captureParameterType)
            {
                case CaptureParameterType.ExposureMode:
                    // Here the current key comes first, while the white-balance constructor takes
                    // the list of keys first.
                    return new CaptureParameterPanoramaExposureMode(AutoExposureMap.Map.MapValueToKey(isAutoExposure), AutoExposureMap.Map.Keys);
                case CaptureParameterType.WhiteBalance:
                    return new CaptureParameterWhiteBalance(WhiteBalanceMap.Map.Keys, WhiteBalanceMap.Map.MapValueToKey(whiteBalanceMode));
                case CaptureParameterType.FirstMosaicOverlap:
                case CaptureParameterType.Panorama:
                    // FirstMosaicOverlap and Panorama fall through to the same overlap parameter,
                    // which is built from mosaicImages.
                    return new CaptureParameterPanoramaOverlap(OverlapMap.Map.MapValueToKey(mosaicImages), 0, 2);
                case CaptureParameterType.ManualDynamicRange:
                case CaptureParameterType.Camera:
                    return new CaptureParameterDynamicRange(isHdr ? DynamicRange.Hdr : DynamicRange.Normal);
                default:
                    throw new NotSupportedException($"Capture parameter type {captureParameterType} is not supported.");
            }
        }
    }
}
