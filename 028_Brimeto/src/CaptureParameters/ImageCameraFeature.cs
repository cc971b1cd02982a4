using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CaptureParameters
{
/// <summary>
/// <para>Camera feature proxy for an image camera driver</para>
/// </summary>
internal class ImageCameraFeature : CameraFeature, ICameraFeatureImage
    {
        /// <summary>
        /// Holds the same object passed to the base constructor, typed as the image proxy so the
        /// capture methods can be called without casting ProxyObject.
        /// </summary>
        readonly ICameraFeatureImageProxy m_proxyObject;

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <param name="proxy"/>
        public ImageCameraFeature(ICameraFeatureImageProxy proxy)
            : base(CameraFeatureType.Image, proxy)
        {
            m_proxyObject = proxy;
        }

        /// <summary>
        /// <para>Captures an image using the default captures parameters of the camera driver.</para>
        /// </summary>
        /// <returns>
        /// <para>Returns a new capture object, which contains the captured image and additional information collected from the driver.</para>
        /// </returns>
        public ICapture CaptureImage()
        {
            return WrapCapture(m_proxyObject.captureImage());
        }

        /// <summary>
        /// <para>Captures an image using the provided capture parameters.</para>
        /// </summary>
        /// <param name="captureParameters">Provides the capture parameters</param>
        /// <returns>
        /// <para>Returns a new capture object, which contains the captured image and additional information collected from the driver.</para>
        /// </returns>
        public ICapture CaptureImage(IEnumerable<IImageCaptureParameter> captureParameters)
        {
            // Parameters are converted to the driver's vector form before the capture call; how a
            // null or empty sequence is handled depends on CameraAdapter.
            ICaptureParameterVector captureParameterVector = CameraAdapter.ToCaptureParameterVector(captureParameters);

            return WrapCapture(m_proxyObject.captureImage(captureParameterVector));
        }

        /// <summary>
        /// <para>Converts capture ptoxy object to a <see cref="ICapture"/></para>
        /// </summary>
        /// <param name="captureProxy"/>
        /// <returns>
        /// <para>Returns a new capture object, which contains the captured image and additional information collected from the driver.</para>
        /// </returns>
        internal static ICapture WrapCapture(ICaptureProxy captureProxy)
        {
            // Only image captures are wrapped; any other capture type gives null, so callers of
            // both CaptureImage overloads must handle a null result. The adapter receives a clone
            // rather than the driver's own capture object.
            return captureProxy.getCaptureType() == CaptureTypeProxy.CT_Image
                ? (ICapture)new ImageCaptureAdapter(captureProxy.clone()) : null;
        }

        /// <summary>
        /// <para>Starts an asynchronous operation to capture the image to enable the transfer of the image to be overlapped with other operations. The capture of the image might consume some time over the expected processing time.</para>
        /// </summary>
        /// <param name="callback">Callback to be passed to the capture function.</param>
        /// <param name="state">Opaque object to be passed to the capture method.</param>
        /// <returns>
        /// <para>Status of the asynchronous operation.</para>
        /// </returns>
        public IAsyncResult BeginCaptureImage(AsyncCallback callback, Object state)
        {
            // The lambda calls the blocking CaptureImage, so the background work is the same
            // capture done synchronously; the result is collected through EndCaptureImage.
            return AsyncHelper.BeginMethod<ICapture>(() => CaptureImage(), callback, state);
        }

        /// <summary>
        /// <para>Starts an asynchronous operation to capture the image to enable the transfer of the image to be overlapped with other operations. The capture of the image might consume some time over the expected processing time.</para>
        /// </summary>
        /// <param name="captureParameters">Capture parameters to set to the driver object before begining capture from camera.</param>
        /// <param name="callback">Callback to be passed to the capture function.</param>
        /// <param name="state">Opaque object to be passed to the capture method.</param>
        /// <returns>
        /// <para>Status of the asynchronous operation.</para>
        /// </returns>
        public IAsyncResult BeginCaptureImage(IEnumerable<IImageCaptureParameter> captureParameters, AsyncCallback callback, Object state)
        {
            // The parameter sequence is captured by the lambda and read only when the background
            // work runs, so changes to it before then are seen by the capture.
            return AsyncHelper.BeginMethod<ICapture>(() => CaptureImage(captureParameters), callback, state);
        }

        /// <summary>
        /// <para>Finishes the capture of the image. This function will block until the image transfer has been completed.</para>
        /// </summary>
        /// <param name="asyncResult">Specifies the asynchronous operation.</param>
        /// <returns>
        /// <para>Image captured.</para>
        /// </returns>
        public ICapture EndCaptureImage(IAsyncResult asyncResult)
        {
            // Blocks until the operation started by BeginCaptureImage has finished; asyncResult
            // must come from one of the BeginCaptureImage overloads on this instance.
            return AsyncHelper.EndMethod<ICapture>(asyncResult);
        }
    }
}
