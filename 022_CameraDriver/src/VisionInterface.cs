/*
 * Exposes the sensor's cameras through a vision interface. The constructor asks the instrument
 * which capabilities it supports and builds one camera object for each available camera, leaving
 * the others null. Images, calibration updates and panorama state go to one camera chosen by id.
 * Errors and status packets go to the front, tele, NIR and both color cameras, skipping null ones.
 * ListAvailableCameras queries the instrument again on every lookup, so GetCamera checks the
 * current features rather than the set seen at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Brimeto.Ssi.Driver.SXSeries;
using Brimeto.Ssi.Interfaces.Vision;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace CameraDriver
{
    internal class VisionInterface : ISsiVision, Brimeto.Ssi.ISsiInterface
    {
        /// <summary>
        /// Panorama color camera; the front camera also receives it in its constructor, so it must
        /// be built before _front.
        /// </summary>
        private readonly PanoramaCamera2 _color;
        private readonly ColorCameraNir _nir;
        private readonly ColorCameraTele _tele;
        private readonly ColorCameraRGB _color2;
        private readonly FrontCamera _front;
        private readonly LineLaserCamera _lineLaser;
        private readonly CameraSensor _sensor;
        private H264Decoder _h264Decoder = new H264Decoder();

        public VisionInterface(CameraSensor sensor)
        {
            _sensor = sensor;
            // Materialized once so the six Contains checks below share one query of the instrument
            // instead of re-running the iterator each time.
            var cameras = ListAvailableCameras().ToArray();
            _color = cameras.Contains(CameraInformation.Color) ? new PanoramaCamera2(_sensor, CameraInformation.Color) : null;
            _tele = cameras.Contains(CameraInformation.Tele) ? new ColorCameraTele(_sensor, CameraInformation.Tele) : null;
            _nir = cameras.Contains(CameraInformation.Nir) ? new ColorCameraNir(_sensor, CameraInformation.Nir) : null;
            _color2 = cameras.Contains(CameraInformation.Color2) ? new ColorCameraRGB(_sensor, CameraInformation.Color2) : null;
            // Passes _color, which is null when the color capability is missing, so the front
            // camera can be built without a panorama camera.
            _front = cameras.Contains(CameraInformation.Front) ? new FrontCamera(_sensor, CameraInformation.Front, _color) : null;
            _lineLaser = cameras.Contains(CameraInformation.LineLaser) ? new LineLaserCamera(_sensor, CameraInformation.LineLaser) : null;
        }

        public IEnumerable<CameraInformation> ListAvailableCameras()
        {
            bool color = _sensor.Instrument.IsFeatureSupported(CapabilityId.Color);
            bool nir = _sensor.Instrument.IsFeatureSupported(CapabilityId.ColorExternal1);
            bool tele = _sensor.Instrument.IsFeatureSupported(CapabilityId.Tele);
            bool lineLaser = _sensor.Instrument.IsFeatureSupported(CapabilityId.Line);
            bool color2 = _sensor.Instrument.IsFeatureSupported(CapabilityId.ColorExternal2);

            // Front has no capability of its own and is reported whenever color, NIR or tele is
            // supported; with only tele supported the sequence is Front, Tele.
            if (color || nir || tele)
                yield return CameraInformation.Front;
            if (tele)
                yield return CameraInformation.Tele;
            if (nir)
                yield return CameraInformation.Nir;
            if (color)
                yield return CameraInformation.Color;
            if (lineLaser)
                yield return CameraInformation.LineLaser;
            if (color2)
                yield return CameraInformation.Color2;
        }

        public bool HasCamera(CameraInformation cameraInformation)
        {
            return ListAvailableCameras().Any(c => c == cameraInformation);
        }

        /// <summary>
        /// Can return null: HasCamera re-queries the instrument, so a camera that is reported now
        /// but was absent at construction leaves its field null.
        /// </summary>
        public ICamera GetCamera(CameraInformation cameraId)
        {
            if (!HasCamera(cameraId))
                throw new ArgumentException("Unknown cameraId.");

            switch (cameraId)
            {
                case CameraInformation.Color:
                    return _color;
                case CameraInformation.Tele:
                    return _tele;
                case CameraInformation.Nir:
                    return _nir;
                case CameraInformation.Color2:
                    return _color2;
                case CameraInformation.Front:
                    return _front;
                case CameraInformation.LineLaser:
                    return _lineLaser;
                default:
                    throw new ArgumentException("Unknown cameraId.");
            }
        }

        internal void ProcessImage(CameraInformation cameraId, byte[] image,
            ImageSourceSettings imageProperties)
        {
            // GetCamera throws for ids the instrument does not report, so an image for an
            // unsupported camera raises an ArgumentException instead of being dropped.
            var camera = GetCamera(cameraId);
            if (camera != null)
                ((ImagingCameraBase)camera).OnImageAvailable(image, imageProperties);
        }

        internal void HandleError(Brimeto.Ssi.SsiException exception)
        {
            _front?.OnException(exception);
            _tele?.OnException(exception);
            _nir?.OnException(exception);
            _color?.OnException(exception);
            _color2?.OnException(exception);
        }

        internal void ApplyUpdate(PacketItem update)
        {
            _front?.OnCameraStatus(update);
            _tele?.OnCameraStatus(update);
            _nir?.OnCameraStatus(update);
            _color?.OnCameraStatus(update);
            _color2?.OnCameraStatus(update);
        }

        internal void ApplyUpdateFromStream(PacketItem update, Stream stream)
        {
            _front?.OnCameraStatus(update, stream);
            _tele?.OnCameraStatus(update, stream);
            _nir?.OnCameraStatus(update, stream);
            _color?.OnCameraStatus(update, stream);
            _color2?.OnCameraStatus(update, stream);
        }

        internal void SetPanoramaState(CameraInformation cameraInformation,
            PanoramaState state)
        {
            var colorCamera = GetCamera(cameraInformation);
            // Asks for the panorama feature only after HasFeature confirms it, so cameras without
            // panorama support silently ignore the state.
            if (colorCamera != null && ((ImagingCameraBase)colorCamera).HasFeature(CameraFeatureType.Panoramic))
            {
                ((CameraPanoramaFeature)colorCamera.GetFeature<ICameraFeaturePanorama>(CameraFeatureType.Panoramic)).OnPanoramaState(state);
            }
        }

        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeVision.Vision;

        internal void StopCamera(CameraInformation cameraId)
        {
            // Throws through GetCamera for an unreported id; a found camera is cast to
            // SensorCamera and its calibration is updated rather than being closed.
            var camera = GetCamera(cameraId);
            if (camera != null)
                ((SensorCamera)camera).UpdateCalibration();
        }

        public void StopAll()
        {
            // Closes every non-null camera, including the line laser; the two color cameras are
            // closed through their ImagingCameraBase type.
            _front?.Close();
            _tele?.Close();
            _nir?.Close();
            if (_color != null)
                ((ImagingCameraBase)_color).Close();
            if (_color2 != null)
                ((ImagingCameraBase)_color2).Close();
            _lineLaser?.Close();
        }

        public void StartPrimaryCamera()
        {
            // Resets the focus of the panorama color camera only, and does nothing when that
            // camera is absent.
            _color?.ResetFocus();
        }

        public Stream DecodeH264Frame(byte[] h264buffer, int width, int height)
        {
            // Every call goes to the single decoder created with this object and receives only the
            // buffer.
            return _h264Decoder.Decode(h264buffer);
        }
    }
}
