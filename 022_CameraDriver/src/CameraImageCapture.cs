/*
 * Captures one image through the sensor's instrument and wraps it as a JPEG CapturedImage with
 * white balance, source settings, camera properties and camera state. The parameterless capture
 * reuses the camera's own image capture parameters, and every capture runs between CommandBegin
 * and CommandEnd on the sensor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CameraDriver
{
	internal class CameraImageCapture : CameraFeatureImageBase
	{
		public CameraImageCapture(CameraSensor sensor, SensorCamera camera)
		{
			this.sensor = sensor;
			this.camera = camera;
		}

		public override IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
		{
			yield return CaptureParameterType.Resolution;
			yield return CaptureParameterType.WhiteBalance;
			yield return CaptureParameterType.Exposure;
			yield return CaptureParameterType.Brightness;
			yield return CaptureParameterType.Compression;
		}

		protected override ICapture CaptureImageInternal()
		{
			// Keeps only the camera's parameters that are image capture parameters and passes them
			// to the overload.
			return CaptureImageInternal(this.camera.Parameter.OfType<IImageCaptureParameter>());
		}

		protected override ICapture CaptureImageInternal(IEnumerable<IImageCaptureParameter> captureParameters)
		{
			// CommandEnd in the finally block closes this command whether the capture succeeds or
			// throws.
			this.sensor.CommandBegin("CaptureImage");
			try
			{
				// Materialized once so the parameters are not enumerated again for each OfType
				// query.
				IImageCaptureParameter[] parameters = captureParameters.ToArray();
				ImageSourceSettings sourceSettings;
				Stream imageStream = this.sensor.Instrument.dm(parameters.OfType<ICaptureParameter>().ToArray(), this.camera.CameraInfo, out sourceSettings);
				// SingleOrDefault throws when two white balance parameters are given, and that
				// exception goes to the catch below. When none is given, Auto is used.
				ICaptureParameterWhiteBalance whiteBalance = parameters.OfType<ICaptureParameterWhiteBalance>().SingleOrDefault();
				WhiteBalanceType whiteBalanceType = whiteBalance != null ? whiteBalance.WhiteBalanceType : WhiteBalanceType.Auto;
				int cameraState = this.sensor.Instrument.dq(this.camera.CameraInfo);
				return new CapturedImage(ImageFormatType.Jpeg, imageStream, whiteBalanceType, sourceSettings, this.camera.Properties, this.sensor.Instrument.df(), cameraState, 0);
			}
			catch (Exception e)
			{
				this.sensor.LogAndThrowException(ILogger.GetMethodName("CaptureImageInternal"), e, "", "");
			}
			finally
			{
				this.sensor.CommandEnd();
			}
			// Reached only if LogAndThrowException returns without throwing.
			return null;
		}

		public override bool IsSupported(CaptureParameterType captureParameterType)
		{
			// Walks the fixed five-entry list again on every call.
			return this.ListSupportedCaptureParameterTypes().Contains(captureParameterType);
		}

		private readonly CameraSensor sensor;

		private readonly SensorCamera camera;
	}
}
