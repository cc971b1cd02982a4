/*
 * Runs two camera sessions over the XNP connection: the primary (CCB) session is held in
 * ActiveSession and the plummet session in StandbySession, and GetCameraController picks one of
 * them from a CameraInformation value. InitializePlummetCamera registers a device handler and
 * hooks the capture and FiEvent handlers, and the release methods undo those steps and dispose the
 * session. Still capture checks a normalized brightness window, sets the zoom window, then
 * captures into a MemoryStream while watching connection state changes. Starting video sends a
 * zoom step, turns video mode on and applies the picture settings in a fixed order; stopping turns
 * video mode off and clears queued capture work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Core.FileTransfer;
using Brimeto.Core.XnpProtocol;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Driver.XNPCommon;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Xnp.Common.HelpClasses;
using Brimeto.Xnp.Wrapper;

namespace CameraDriver
{
	internal partial class SallyCameraDriver : SallnicusInstrument
	{
		/// <summary>
		/// Throws if the CCB handler was never set or was already released. Events are detached
		/// before the handler is unregistered and the session disposed.
		/// </summary>
		internal void ReleaseCcbCamera()
		{
			if (ccbDeviceHandler == null)
			{
				throw new InvalidOperationException("CCB camera Device handler object must not be null.");
			}
			ccbDeviceHandler.FiEvent -= gb;
			ActiveSession.ImageCaptured -= EnqueueCaptureWork;
			// Unregistering is only attempted while connected; when disconnected the handler
			// reference is just dropped.
			if (deviceContext.XnpConnection.IsConnected)
			{
				deviceContext.XnpConnection.UnregisterClient(ccbDeviceHandler);
			}
			ccbDeviceHandler = null;
			if (ActiveSession != null)
			{
				ActiveSession.Dispose();
				ActiveSession = null;
			}
		}

		internal void InitializePlummetCamera()
		{
			// Any earlier plummet session is disposed first, so a second call replaces the
			// controller instead of leaving the old one subscribed.
			if (StandbySession != null)
			{
				StandbySession.Dispose();
				StandbySession = null;
			}
			// The connection hands back the plummet handler through the out parameter, and the new
			// controller wraps that handler.
			deviceContext.XnpConnection.RegisterClient((byte)24, 0u, out plummetDeviceHandler, true);
			StandbySession = new CameraController(plummetDeviceHandler, new LogModelAdapter());
			// These two subscriptions are the ones ReleasePlummetCamera removes, so both methods
			// must keep the same handlers.
			StandbySession.ImageCaptured += EnqueueCaptureWork;
			plummetDeviceHandler.FiEvent += gb;
		}

		internal void ReleasePlummetCamera()
		{
			if (plummetDeviceHandler == null)
			{
				throw new InvalidOperationException("Plummet camera device handler object must not be null.");
			}
			plummetDeviceHandler.FiEvent -= gb;
			StandbySession.ImageCaptured -= EnqueueCaptureWork;
			if (deviceContext.XnpConnection.IsConnected)
			{
				deviceContext.XnpConnection.UnregisterClient(plummetDeviceHandler);
			}
			plummetDeviceHandler = null;
			if (StandbySession != null)
			{
				StandbySession.Dispose();
				StandbySession = null;
			}
		}

		/// <summary>
		/// Only Plummet selects StandbySession; Primary and every other value get ActiveSession,
		/// which may be null if that session is not set up.
		/// </summary>
		private CameraController GetCameraController(CameraInformation cameraId)
		{
			CameraController result = ActiveSession;
			if (cameraId == CameraInformation.Plummet)
			{
				result = StandbySession;
			}
			return result;
		}

		internal CameraIntrinsics2 ReadCameraIntrinsics(CameraInformation cameraId)
		{
			CameraIntrinsics2 result = new CameraIntrinsics2();
			// The initial instance is replaced by the out value. A failed request is turned into
			// an exception through MapToException.
			IRequestInfo requestInfo = GetCameraController(cameraId).ReadCameraIntrinsic(ToCameraId(cameraId), out result);
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "Read camera intrinsic values failed;", Connection.RootCauses);
			}
			return result;
		}

		internal Stream CaptureImage(ICaptureParameter[] captureParameters, CameraInformation cameraId, out ImageSourceSettings imageProperties)
		{
			// SingleOrDefault throws if more than one brightness window parameter is supplied.
			ICaptureParameterBrightnessReferenceWindow captureParameterBrightnessReferenceWindow = captureParameters.OfType<ICaptureParameterBrightnessReferenceWindow>().SingleOrDefault();
			// Without a window parameter these defaults cover the whole image and just pass the
			// bounds check: 0.5 + 1.0/2 = 1.0, which is not greater than 1.0.
			double normalizedCenterColumn = 0.5;
			double normalizedCenterRow = 0.5;
			double normalizedWindowSize = 1.0;
			if (captureParameterBrightnessReferenceWindow != null)
			{
				normalizedCenterColumn = captureParameterBrightnessReferenceWindow.NormalizedCenterColumn;
				normalizedCenterRow = captureParameterBrightnessReferenceWindow.NormalizedCenterRow;
				normalizedWindowSize = captureParameterBrightnessReferenceWindow.NormalizedWindowSize;
			}
			// The window must lie inside the unit square. Example: center column 0.8 with size 0.5
			// gives 0.8 + 0.25 = 1.05 and is rejected; center 0.3 with size 0.6 gives 0.3 - 0.3 =
			// 0 and passes.
			if (normalizedCenterRow + normalizedWindowSize / 2.0 > 1.0 || normalizedCenterColumn + normalizedWindowSize / 2.0 > 1.0 || normalizedCenterRow - normalizedWindowSize / 2.0 < 0.0 || normalizedCenterColumn - normalizedWindowSize / 2.0 < 0.0)
			{
				throw new ArgumentOutOfRangeException("captureParameters", captureParameterBrightnessReferenceWindow, "Brightness window exceeds the image size.");
			}
			string fileName = null;
			// The window size is sent as a percentage, so 0.5 becomes 50.
			IRequestInfo requestInfo = GetCameraController(cameraId).SetZoomWindow(ToCameraId(cameraId), normalizedWindowSize * 100.0, normalizedCenterColumn, normalizedCenterRow);
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "Capture image failed;", Connection.RootCauses);
			}
			CaptureRequest captureRequest = BuildCaptureSettings(captureParameters, ToCameraId(cameraId));
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Position = 0L;
			BinaryWriter imageData = new BinaryWriter(memoryStream);
			bool dataTransferErrorOccured = false;
			// Any connection state change during the capture call sets the flag. It only decides
			// the exception type when the capture request fails.
			EventHandler<ConnectionStateChangedEventArgs> eventHandler = delegate
			{
				dataTransferErrorOccured = true;
			};
			deviceContext.ConnectionStateChanged += eventHandler;
			requestInfo = GetCameraController(cameraId).CaptureImage(captureRequest, out imageProperties, out fileName, ref imageData);
			deviceContext.ConnectionStateChanged -= eventHandler;
			if (!requestInfo.IsOk)
			{
				// A state change during a failed capture is reported as a link loss rather than as
				// the device's error status.
				if (dataTransferErrorOccured)
				{
					throw new NotConnectedException("Linkdown occured during command.");
				}
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "Capture image failed;", Connection.RootCauses);
			}
			// Rewound so the caller reads the image from its first byte; the caller owns the
			// returned stream.
			memoryStream.Position = 0L;
			return memoryStream;
		}

		/// <summary>
		/// Video must already be streaming. Zoom is applied first and only when a zoom parameter is
		/// present; a failed zoom returns at once without sending the other settings.
		/// </summary>
		internal IRequestInfo ApplyVideoParameters(IVideoCaptureParameter[] captureParameters, CameraInformation cameraId)
		{
			CameraController cameraController = default(CameraController);
			CameraId xnpCameraId = default(CameraId);
			IRequestInfo result = new RequestInfo(RequestStatus.Ok);
			if (!GetCameraController(cameraId).IsStreaming)
			{
				throw new NotSupportedModeException("Video not running!");
			}
			ICaptureParameterVideoDigitalZoom captureParameterVideoDigitalZoom = captureParameters.OfType<ICaptureParameterVideoDigitalZoom>().SingleOrDefault();
			if (captureParameterVideoDigitalZoom != null)
			{
				cameraController = GetCameraController(cameraId);
				xnpCameraId = ToCameraId(cameraId);
				result = cameraController.ZoomVideo(xnpCameraId, (int)GetZoomStep(captureParameterVideoDigitalZoom));
			}
			if (!result.IsOk)
			{
				return result;
			}
			result = ApplyCaptureParameters(captureParameters, cameraId);
			return result;
		}

		public void GetZoomRange(CameraInformation cameraId, out int min, out int max)
		{
			CameraController cameraController = GetCameraController(cameraId);
			CameraId xnpCameraId = ToCameraId(cameraId);
			// The limits come from the selected controller; cameraSettings.b is passed through
			// unchanged.
			cameraController.GetZoomLimits(xnpCameraId, cameraSettings.b, out min, out max);
		}

		public int GetCameraState(CameraInformation cameraId)
		{
			// Returns only the controller's current zoom step.
			return GetCameraController(cameraId).CurrentZoomStep;
		}

		/// <summary>
		/// Sends brightness, zoom window, sharpness, white balance and JPEG quality in that order
		/// and returns the first failed request. Omitted parameters are not skipped but reset to
		/// defaults (brightness 0, sharpness 0, white balance Auto). The zoom window is the
		/// exception and is sent only when given.
		/// </summary>
		private IRequestInfo ApplyCaptureParameters(IVideoCaptureParameter[] captureParameters, CameraInformation cameraId)
		{
			CameraController cameraController = GetCameraController(cameraId);
			CameraId xnpCameraId = ToCameraId(cameraId);
			ICaptureParameterBrightness brightnessParameter = captureParameters.OfType<ICaptureParameterBrightness>().SingleOrDefault();
			int brightness = brightnessParameter != null ? brightnessParameter.Brightness : 0;
			// The brightness is narrowed to a 16-bit signed value before it is sent.
			IRequestInfo requestInfo = cameraController.ChangeVideoBrightness(xnpCameraId, (TS16)(short)brightness);
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			ICaptureParameterBrightnessReferenceWindow referenceWindow = captureParameters.OfType<ICaptureParameterBrightnessReferenceWindow>().SingleOrDefault();
			if (referenceWindow != null)
			{
				double normalizedCenterColumn = referenceWindow.NormalizedCenterColumn;
				double normalizedCenterRow = referenceWindow.NormalizedCenterRow;
				double normalizedWindowSize = referenceWindow.NormalizedWindowSize;
				requestInfo = cameraController.SetZoomWindow(xnpCameraId, normalizedWindowSize * 100.0, normalizedCenterColumn, normalizedCenterRow);
			}
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			ICaptureParameterSharpness sharpnessParameter = captureParameters.OfType<ICaptureParameterSharpness>().SingleOrDefault();
			int sharpness = sharpnessParameter != null ? sharpnessParameter.SharpnessModifier : 0;
			requestInfo = cameraController.ChangeVideoSharpness(xnpCameraId, (TU16)(ushort)sharpness);
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			ICaptureParameterWhiteBalance whiteBalanceParameter = captureParameters.OfType<ICaptureParameterWhiteBalance>().SingleOrDefault();
			WhiteBalanceType whiteBalance = whiteBalanceParameter != null ? whiteBalanceParameter.WhiteBalanceType : WhiteBalanceType.Auto;
			requestInfo = cameraController.ChangeVideoWhiteBalance(xnpCameraId, ToWhiteBalanceMode(whiteBalance));
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			// Default quality depends on the link: 0.3 over Cirronet, otherwise 0.5. It is sent as
			// a percentage, so 0.3 becomes 30.
			double quality = deviceContext.XnpConnection.UsesCirronet ? 0.3 : 0.5;
			ICaptureParameterVideoQuality qualityParameter = captureParameters.OfType<ICaptureParameterVideoQuality>().SingleOrDefault();
			if (qualityParameter != null)
			{
				quality = qualityParameter.Quality;
			}
			// The JPEG quality call returns nothing checked here, so the returned result is the
			// white balance request.
			cameraController.SetJpegQuality((int)(quality * 100.0));
			return requestInfo;
		}

		/// <summary>
		/// Starts video at zoom step 1 and stops it again right away. Video mode, the streaming
		/// flag and capture settings are left untouched.
		/// </summary>
		internal void PrepareCamera(CameraInformation camera)
		{
			IRequestInfo requestInfo = GetCameraController(camera).StartVideo(ToCameraId(camera), 1);
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, Connection.RootCauses);
			}
			requestInfo = GetCameraController(camera).StopVideo(ToCameraId(camera));
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, Connection.RootCauses);
			}
		}

		internal void StartVideo(IEnumerable<IVideoCaptureParameter> captureParameters, CameraInformation cameraId)
		{
			IVideoCaptureParameter[] parameters = captureParameters.ToArray();
			ICaptureParameterVideoDigitalZoom zoomParameter = parameters.OfType<ICaptureParameterVideoDigitalZoom>().SingleOrDefault();
			// The plummet camera always starts at zoom step 4 and ignores any zoom parameter.
			// Other cameras use GetZoomStep, which may receive null when no zoom parameter is
			// given.
			int zoomStep = cameraId == CameraInformation.Plummet ? 4 : (int)GetZoomStep(zoomParameter);
			IRequestInfo requestInfo = GetCameraController(cameraId).StartVideo(ToCameraId(cameraId), zoomStep);
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, Connection.RootCauses);
			}
			// Video mode is switched on after the start succeeds and before the settings are
			// applied. A settings failure throws after the mode is already on.
			SetVideoEnabled(true);
			requestInfo = ApplyCaptureParameters(parameters, cameraId);
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, Connection.RootCauses);
			}
			// Removing before adding keeps exactly one subscription when StartVideo is called
			// repeatedly on the same controller.
			GetCameraController(cameraId).LogTextReceived -= ResetInternal;
			GetCameraController(cameraId).LogTextReceived += ResetInternal;
			// Only the primary camera sets this flag, but StopVideo clears it for either camera.
			if (cameraId == CameraInformation.Primary)
			{
				cameraSettings.i = true;
			}
		}

		/// <summary>
		/// Reads a file over deviceHandler into memory. The writer is flushed before rewinding so
		/// any buffered bytes reach the stream.
		/// </summary>
		private Stream ReadDeviceFile(FileArea area, string fileName)
		{
			FileTransferDevice fileTransferDevice = new FileTransferDevice(deviceHandler, new LogModelAdapter());
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(memoryStream);
			fileTransferDevice.ReadFileFromDevice(area, fileName, writer);
			writer.Flush();
			memoryStream.Position = 0L;
			return memoryStream;
		}

		private void SetVideoEnabled(bool on)
		{
			// VideoMode.d turns video on and VideoMode.a turns it off; fz sends the request.
			VideoModeRequest request = new VideoModeRequest(on ? VideoMode.d : VideoMode.a);
			fz(request);
		}

		internal void ResetInternalInterface()
		{
			// Stops all activity on the internal vision interface.
			deviceContext.GetInterfaceInternal<VisionInterface>().StopAll();
		}

		internal void StopVideo(CameraInformation cameraId)
		{
			CameraController cameraController = GetCameraController(cameraId);
			// Returns quietly when the camera is not streaming, so calling this again has no
			// effect.
			if (!cameraController.IsStreaming)
			{
				return;
			}
			IRequestInfo requestInfo = cameraController.StopVideo(ToCameraId(cameraId));
			if (!requestInfo.IsOk)
			{
				throw deviceContext.MapToException(requestInfo.Status, requestInfo.ErrorInfo, Connection.RootCauses);
			}
			// Runs only after a successful stop: video mode is switched off, the streaming flag
			// cleared, pending capture work dropped and the active sequence released.
			SetVideoEnabled(false);
			cameraSettings.i = false;
			captureQueue.ClearWorkItems();
			activeSequence = null;
		}
	}
}
