/*
 * Supplies the shared part of a camera focus feature. Subclasses implement the hardware work:
 * SetFocus, GetFocus, FocusToDistance, GetCurrentFocusDistance, ChangeFocusMode and the
 * capture-parameter queries. This class wraps each of those operations in a Begin/End pair through
 * AsyncHelper, keeps the focus mode and the focus state, and raises FocusStateChanged when a
 * subclass assigns CurrentFocusState. Each Begin call returns an IAsyncResult, which is passed to
 * the matching End call to obtain the result.
 */
using System;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Focus;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Focus
{
  public abstract class CameraFeatureFocusBase :
      ICameraFeatureFocus
  {
    #region Field Declarations

    /// <summary>
    /// Private, so subclasses can change it only through the protected CurrentFocusState setter,
    /// and every such change notifies listeners.
    /// </summary>
    private FocusState currentState;
    /// <summary>
    /// Starts at the enum's default value and is changed only by the FocusMode setter, after
    /// ChangeFocusMode has returned.
    /// </summary>
    private FocusMode focusMode;

    #endregion


    #region Event Declaration

    /// <summary>
    /// Raised from the CurrentFocusState setter with the state that was just stored.
    /// </summary>
    public event EventHandler<FocusStateChangedEventArgs> FocusStateChanged;

    #endregion

    /// <summary>
    /// Moves the focus to a raw stepper position; BeginSetFocus runs it through AsyncHelper.
    /// </summary>
    public abstract void SetFocus (int stepperPosition);
    public abstract int GetFocus ();

    #region Properties of ICameraFeatureFocus

    /// <inheritdoc />
    public virtual FocusState CurrentFocusState 
    { 
      get { return currentState; } 
      // Raises the event on every assignment, even when the new state equals the old one.
      protected set
      {
        currentState = value;
        // Copying the delegate to a local means a handler removed on another thread between the
        // null check and the call cannot leave a null delegate to invoke.
        var handler = this.FocusStateChanged;
        if (handler != null)
          handler(this, new FocusStateChangedEventArgs (currentState));
      }
    }

    /// <inheritdoc />
    public FocusMode FocusMode    
    {
      get { return focusMode; }
      set 
      {
        // Assigning the mode already in effect does nothing, so ChangeFocusMode is not called for
        // it.
        if (focusMode != value)
        {
          // The subclass switches the hardware before the field is updated, so if ChangeFocusMode
          // throws, FocusMode still reports the old mode.
          this.ChangeFocusMode (value);
          focusMode = value;
        }
      }
    }

    protected abstract void ChangeFocusMode (FocusMode mode);

    /// <inheritdoc />
    public int MinimalStepperPosition { get; protected set; }

    /// <inheritdoc />
    public int MaximalStepperPosition { get; protected set; }

    /// <inheritdoc />
    public abstract void FocusToDistance(double distance);

    /// <summary>
    /// Gets the current focus distance.
    /// </summary>
    /// <returns>The current focus distance.</returns>
    public abstract double GetCurrentFocusDistance();

    #endregion
    #region Methods of ICameraFeatureFocus

    /// <inheritdoc />
    public IAsyncResult BeginSetFocus (int stepperPosition, AsyncCallback callback, object state)
    {
      // Hands the SetFocus delegate and the position to AsyncHelper; EndSetFocus expects the
      // IAsyncResult returned here.
      return AsyncHelper.BeginMethod (this.SetFocus, stepperPosition, callback, state);
    }

    /// <inheritdoc />
    public IAsyncResult BeginSetFocus (int stepperPosition, AsyncCallback callback)
    {
      // Overload without user state; it forwards null as the state.
      return this.BeginSetFocus (stepperPosition, callback, null);
    }

    /// <inheritdoc />
    public void EndSetFocus (IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod (asyncResult);
    }

    /// <inheritdoc />
    public IAsyncResult BeginGetFocus (AsyncCallback callback, object state)
    {
      return AsyncHelper.BeginMethod (this.GetFocus, callback, state);
    }

    /// <inheritdoc />
    public IAsyncResult BeginGetFocus (AsyncCallback callback)
    {
      return this.BeginGetFocus (callback, null);
    }

    /// <inheritdoc />
    public int EndGetFocus (IAsyncResult asyncResult)
    {
      // Returns the int stepper position that GetFocus produced for the call that started this
      // IAsyncResult.
      return AsyncHelper.EndMethod<int> (asyncResult);
    }

    /// <inheritdoc />
    public virtual IAsyncResult BeginFocusToDistance (double distance, AsyncCallback callback, object state)
    {
      // Virtual so a subclass can replace how distance focusing runs asynchronously; by default it
      // runs FocusToDistance through AsyncHelper, like the other operations.
      return AsyncHelper.BeginMethod (this.FocusToDistance, distance, callback, state);
    }

    /// <inheritdoc />
    public virtual IAsyncResult BeginFocusToDistance (double distance, AsyncCallback callback)
    {
      return this.BeginFocusToDistance (distance, callback, null);
    }

    /// <inheritdoc />
    public virtual void EndFocusToDistance (IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod (asyncResult);
    }

    /// <inheritdoc />
    public IAsyncResult BeginGetCurrentFocusDistance(System.AsyncCallback callback, object state)
    {
      return AsyncHelper.BeginMethod (this.GetCurrentFocusDistance, callback, state);
    }

    /// <inheritdoc />
    public IAsyncResult BeginGetCurrentFocusDistance(System.AsyncCallback callback)
    {
      return this.BeginGetCurrentFocusDistance (callback, null);
    }

    /// <inheritdoc />
    public double EndGetCurrentFocusDistance(System.IAsyncResult asyncResult)
    {
      return AsyncHelper.EndMethod<double> (asyncResult);
    }

    /// <inheritdoc />
    public CameraFeatureType FeatureType 
    {
      // Fixed value, so this feature always reports itself as the focus feature.
      get { return CameraFeatureType.Focus; }
    }

    /// <inheritdoc />
    public abstract bool IsSupported (CaptureParameterType captureParameterType);

    /// <inheritdoc />
    public abstract ICaptureParameter CreateCaptureParameter (CaptureParameterType type);

    /// <inheritdoc />
    public abstract System.Collections.Generic.IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes ();

    #endregion
  }
}
