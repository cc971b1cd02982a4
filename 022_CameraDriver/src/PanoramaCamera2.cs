/*
 * Camera that adds a focus feature and fixed imaging properties to the imaging base class. The
 * constructor creates the focus object over the sensor and adds serial-number and orientation
 * properties. It then loads the autofocus calibration from the instrument. That calibration can be
 * reloaded later by calling ReplaceAutoFocusCalibration again, which swaps out the old calibration
 * property and then calls UpdateCalibration.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Focus;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Panorama;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace CameraDriver
{
    internal sealed class PanoramaCamera2 : ImagingCameraBase
    {
        private readonly CameraFocus focusManager;

        public PanoramaCamera2(CameraSensor sensor, CameraInformation cameraId)
            : base(sensor, cameraId, new[] { PanoramaResolution.P360x240 })
        {
            focusManager = new CameraFocus(sensor, this);

            ImagingProperties.Add(new CameraImagePropertySerialNumber(Sensor.Instrument.SerialNumber));
            ImagingProperties.Add(new CameraImagePropertyOrientation("Centrical"));

            ReplaceAutoFocusCalibration();
        }

        protected override IEnumerable<ICameraFeature> Features
        {
            get
            {
                // Copies the base features into a new list, so the focus object is appended
                // without changing the base sequence.
                var featuresCollection = base.Features.ToList();
                featuresCollection.Add(focusManager);

                return featuresCollection;
            }
        }

        public override IEnumerable<Resolution> SupportedResolutions
        {
            get
            {
                // Only the five-megapixel resolution is reported here, separate from the panorama
                // resolution passed to the base constructor.
                yield return Resolution.FiveMP2592x1944;
            }
        }

        public void ResetFocus()
        {
            focusManager.SetFocusState(FocusState.OutOfFocus);
        }

        public void ReplaceAutoFocusCalibration()
        {
            var calibrationIndex = 0d;
            var autoFocusCalibration = 0d;

            try
            {
                // If this read throws SsiException, both values stay 0, so a calibration property
                // holding zeros is still added.
                Sensor.Instrument.GetCalibrationParameters(out calibrationIndex, out autoFocusCalibration);
            }
            catch (SsiException)
            {
            }

            // Need to remove autofocus property before adding the new current calibration
            foreach (var imagingProperty in ImagingProperties.ToList())
            {
                // The loop walks a ToList snapshot, so removing items here does not break the
                // enumeration.
                if (imagingProperty.ImagingPropertyType == ImagingPropertyType.AutoFocusCalibration)
                {
                    ImagingProperties.Remove(imagingProperty);
                }
            }

            ImagingProperties.Add(new CameraImagePropertyAutoFocusCalibration(calibrationIndex, autoFocusCalibration));

            ((SensorCamera)this).UpdateCalibration();
        }
    }
}
