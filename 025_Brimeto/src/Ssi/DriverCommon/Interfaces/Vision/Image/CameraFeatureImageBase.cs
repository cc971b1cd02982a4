/*
 * Provides the shared part of a camera image feature. Subclasses implement the actual capture in
 * CaptureImageInternal and the capture-parameter queries, while this class refuses overlapping
 * captures by means of a busy flag and exposes Begin/End wrappers through AsyncHelper. Both
 * CaptureImage overloads share the one flag, and the asynchronous wrappers call CaptureImage, so
 * synchronous and asynchronous captures are guarded alike.
 */
using System;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using System.Collections.Generic;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// A helper class that implements common ICameraImageFeature methods.
  /// </summary>
  public abstract class CameraFeatureImageBase : 
      ICameraFeatureImage
  {
    #region Field Declarations

    /// <summary>
    /// True only while a CaptureImageInternal call is in progress; any capture started during that
    /// time gets SensorBusyException.
    /// </summary>
    private bool busy = false;

    #endregion

    public abstract bool IsSupported (CaptureParameterType captureParameterType);

    public abstract ICaptureParameter CreateCaptureParameter (CaptureParameterType type);

    public abstract IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes ();

    protected abstract ICapture CaptureImageInternal (IEnumerable<IImageCaptureParameter> captureParameters);

    protected abstract ICapture CaptureImageInternal();


    #region Properties of ICameraImageFeature

    /// <inheritdoc />
    public Brimeto.Ssi.Interfaces.Vision.Camera.CameraFeatureType FeatureType 
    {
      get { return CameraFeatureType.Image; }
    }

    #endregion


    #region Methods of ICamera

    /// <inheritdoc />
    public ICapture CaptureImage ()
    {
      // Checked before the try block, so a rejected call does not reach the finally block and
      // clear the flag that the running capture set.
      if (this.busy)
        throw new SensorBusyException ("Capture image already running");

      try
      {
        this.busy = true;
        return CaptureImageInternal();
      }
      finally
      {
        // Cleared in finally, so a capture that throws does not leave the feature busy for good.
        this.busy = false;
      }
    }

    /// <inheritdoc />
    public ICapture CaptureImage (IEnumerable<IImageCaptureParameter> captureParameters)
    {
      if (this.busy)
        throw new SensorBusyException ("Capture image already running");

      try
      {
        this.busy = true;
        return CaptureImageInternal (captureParameters);
      }
      finally
      {
        this.busy = false;
      }
    }

    #endregion
    #region Methods of ICameraFeatureBase


    public virtual IAsyncResult BeginCaptureImage (AsyncCallback callback, object state)
    {
      // Runs through CaptureImage rather than CaptureImageInternal, so the busy check also applies
      // to asynchronous captures.
      return AsyncHelper.BeginMethod<ICapture> (this.CaptureImage, callback, state);
    }

    public virtual IAsyncResult BeginCaptureImage (IEnumerable<IImageCaptureParameter> captureParameters, AsyncCallback callback, object state)
    {
      // Passes the parameter list to AsyncHelper together with the CaptureImage overload that
      // takes it.
      return AsyncHelper.BeginMethod<IEnumerable<IImageCaptureParameter>, ICapture> (this.CaptureImage, captureParameters, callback, state);
    }

    public virtual ICapture EndCaptureImage (IAsyncResult asyncResult)
    {
      // Returns the ICapture produced by whichever BeginCaptureImage overload started this call.
      return AsyncHelper.EndMethod<ICapture> (asyncResult);
    }

    #endregion
  }
}
