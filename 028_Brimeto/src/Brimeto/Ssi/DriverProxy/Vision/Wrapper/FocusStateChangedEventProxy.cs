/*
 * Wraps a native focus-state-changed event that carries one FocusStateProxy value, which is passed
 * as an int to native code on construction and converted back by getState. Equality and hashing
 * use the native pointer, so wrappers over the same native event compare equal.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using CaptureParameters;

public class FocusStateChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FocusStateChangedEventProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FocusStateChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~FocusStateChangedEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_FocusStateChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is FocusStateChangedEventProxy) {
      global::System.IntPtr objPtr = ((FocusStateChangedEventProxy)obj).swigCPtr.Handle;
      // Compares addresses, not the stored state, so two disposed wrappers both hold zero and
      // compare equal.
      equal = (objPtr.ToInt64() == swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // Truncating the 64-bit address to int still gives equal pointers equal hash codes, which is
    // all Equals needs.
    return (int)swigCPtr.Handle.ToInt64();
  }

  // State that has changed
  public FocusStateChangedEventProxy(Wrapper.FocusStateProxy state) : this(NativeMethods.new_FocusStateChangedEventProxy((int)state), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public Wrapper.FocusStateProxy getState() {
    // The state is read from native memory on each call and is not cached.
    int ret = NativeMethods.FocusStateChangedEventProxy_getState(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (Wrapper.FocusStateProxy)ret;
  }

}
}
