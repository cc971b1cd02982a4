/*
 * Base for a camera on the sensor that caches its imaging properties and calibration from the
 * instrument at construction. The constructor first fills ImagingProperties from the instrument.
 * UpdateCalibration then reads the Intrinsic entry from that list to request georeferencing, and
 * only after that is the image capture feature created. Properties exposes this same list, so
 * later calls to UpdateCalibration are visible through it.
 */
namespace CameraDriver
{
	using System.Collections.Generic;
	using System.Linq;

	using Brimeto.Contracts.SpatialImaging;
	using Brimeto.Ssi;
	using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Camera;
	using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property;
	using Brimeto.Ssi.Interfaces.Vision.Camera;
	using Brimeto.Ssi.Interfaces.Vision.Image;
	using Brimeto.Ssi.Interfaces.Vision.Property;

	internal abstract class SensorCamera : Brimeto.Ssi.DriverCommon.Interfaces.Vision.Camera.CameraBase
	{
		protected readonly CameraSensor Sensor;
		public readonly ICameraFeatureImage Image;

		public abstract IEnumerable<Resolution> Resolutions { get; }

		protected readonly IList<IImagingProperty> ImagingProperties = new List<IImagingProperty>();

		protected SensorCamera(CameraSensor sensor, CameraInformation cameraId): base(cameraId)
		{
			this.Sensor = sensor;
			// Order matters here: UpdateCalibration looks up the Intrinsic property, which is only
			// present after the properties have been retrieved.
			RetrieveAndCachedCameraProperties();
			UpdateCalibration();
			Image = new CameraImageCapture(sensor, this);
		}

		public override IEnumerable<IImagingProperty> Properties
		{
			get { return ImagingProperties; }
		}

		protected override IEnumerable<ICameraFeature> Features
		{
			get
			{
				// Image is the only feature reported.
				yield return this.Image;
			}
		}

		private void RetrieveAndCachedCameraProperties()
		{
			IEnumerable<IImagingProperty> allProperties = new List<IImagingProperty>();
			// An SsiException leaves the list empty, so the camera is built without imaging
			// properties. Other exceptions propagate out of the constructor.
			try
			{
				allProperties = CapturedImage.ConvertToIImageSensorProperties(Sensor.Instrument.GetCameraProperty(this.CameraInfo));
			}
			catch (Brimeto.Ssi.SsiException exception)
			{
			}

			foreach (var imageSensorProperty in allProperties)
			{
				var importProperty = imageSensorProperty;
				if (this.HasProperty(importProperty.ImagingPropertyType))
				{
					this.ImagingProperties.Remove(importProperty);
				}

				this.ImagingProperties.Add(importProperty);
			}
		}

		public void UpdateCalibration()
		{
			var intrinsic = default(CalibrationValues);
			double cameraWidth = 0.0;
			double focalLength = 0.0;
			var intrinsicProperty2 = this.ImagingProperties.ToList().FirstOrDefault(p => p.ImagingPropertyType == ImagingPropertyType.Intrinsic) as IImagePropertyIntrinsic;
			// Without an Intrinsic property, the principal distance passed to the instrument is
			// 0.0.
			var principalDistance = intrinsicProperty2 != null ? intrinsicProperty2.PrincipalDistanceInPixel : 0.0;
			
			// On SsiException, width and focal length stay at 0.0, and a calibration with those
			// values is still stored.
			try
			{
				this.Sensor.Instrument.GetImageGeoref(this.CameraInfo, principalDistance, out intrinsic);
				cameraWidth = intrinsic.cameraWidth;
				focalLength = intrinsic.focalLength;
			}
			catch (SsiException exception)
			{
			}

			// Iterates a copy so that entries can be removed from ImagingProperties. Every
			// existing Calibration entry is dropped, leaving exactly one after the Add below.
			var properties = this.ImagingProperties.ToList();
			foreach (var prop in properties)
			{
				if (prop.ImagingPropertyType == ImagingPropertyType.Calibration)
				{
					this.ImagingProperties.Remove(prop);
				}
			}

			this.ImagingProperties.Add(new CameraImagePropertyCalibration(cameraWidth, focalLength));
		}
	}
}
