/*
 * Wraps a native sharpness parameter, reading its maximum and reading or writing its modifier
 * through NativeMethods. Ownership, disposal and pending-error handling work the same as in the
 * base capture-parameter proxy.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class ICaptureParameterSharpnessProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Public, unlike the base proxy's constructor. The getters in ICaptureParameterProxy call it
  /// with cMemoryOwn false.
  /// </summary>
  public ICaptureParameterSharpnessProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Public counterpart of getCPtr2: null becomes a zero handle.
  /// </summary>
  public static HandleRef getCPtr(ICaptureParameterSharpnessProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterSharpnessProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_ICaptureParameterSharpnessProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equality = false;
    if (obj is ICaptureParameterSharpnessProxy)
      equality = (((ICaptureParameterSharpnessProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equality;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Each getter reads a fresh value from native code on every call; nothing is cached here.
  /// </summary>
  public virtual int getMaxSharpnessValue() {
    int ret = NativeMethods.ICaptureParameterSharpnessProxy_getMaxSharpnessValue(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual int getSharpnessModifier() {
    int ret = NativeMethods.ICaptureParameterSharpnessProxy_getSharpnessModifier(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// The value goes straight to native code with no clamping against getMaxSharpnessValue. Any
  /// rejection surfaces as the pending exception checked next.
  /// </summary>
  public virtual void setSharpnessModifier(int sharpnessModifier) {
    NativeMethods.ICaptureParameterSharpnessProxy_setSharpnessModifier(swigCPtr, sharpnessModifier);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
