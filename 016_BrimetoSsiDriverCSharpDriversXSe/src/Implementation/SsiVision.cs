/*
 * Presents the instrument's vision interface with exactly one camera, the visual camera. A single
 * CameraDefault is built in the constructor and returned on every GetCamera call for that id, so
 * all callers share one camera object. Any other id is refused with NotSupportedException. H.264
 * decoding is not offered, and DecodeH264Frame always throws OperationNotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ssi.Interfaces.Vision;
using Brimeto.Ssi.Interfaces.Vision.Camera;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiVision : ISsiVision
    {
        private readonly ICamera _cameraDefault;
        public SsiVision(XSeriesSensorImpl sensor)
        {
            _cameraDefault = new CameraDefault(sensor, CameraInformation.CameraVisual);
        }

        /// <summary>
        /// Fixed at Vision for every instance.
        /// </summary>
        public InterfaceType InterfaceType { get; } = InterfaceTypeVision.Vision;
        public IEnumerable<CameraInformation> ListAvailableCameras()
        {
            yield return CameraInformation.CameraVisual;
        }

        public bool HasCamera(CameraInformation cameraInformation)
        {
            // Kept consistent with ListAvailableCameras and GetCamera, which accept the same
            // single id.
            return cameraInformation == CameraInformation.CameraVisual;
        }

        public ICamera GetCamera(CameraInformation cameraId)
        {
            if (cameraId == CameraInformation.CameraVisual)
                return _cameraDefault;
            
            throw new NotSupportedException($"Camera id {cameraId} is not supported.");
        }

        public Stream DecodeH264Frame(byte[] h264buffer, int width, int height)
        {
            throw new Brimeto.Ssi.OperationNotSupportedException("DecodeH264Frame is not supported");
        }
    }
}
