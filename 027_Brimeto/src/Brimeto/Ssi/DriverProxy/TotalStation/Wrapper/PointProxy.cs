/*
 * Wraps a native integer point with X and Y properties. Either constructor allocates a native
 * point that this wrapper owns. Each property get or set goes straight to native memory with no
 * managed copy, and a pending native exception is thrown after every call. Dispose or the
 * finalizer frees the native point.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class PointProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PointProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(PointProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PointProxy() {
    Dispose();
  }

  /// <summary>
  /// Deletes only owned memory. The flag and handle are cleared, so repeated calls do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_PointProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Identity is the native address. Two wrappers over the same point are equal, and so are any two
  /// disposed wrappers, since both hold zero.
  /// </summary>
  public override bool Equals(object obj) {
    return obj is PointProxy && ((PointProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle;
  }

  /// <summary>
  /// The hash comes from the same handle value that Equals compares, so equal wrappers hash alike.
  /// </summary>
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public PointProxy() : this(NativeBindings.new_PointProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Values are passed on as given; no range check happens here.
  /// </summary>
  public PointProxy(int x, int y) : this(NativeBindings.new_PointProxy(x, y), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public int X {
    set {
      NativeBindings.PointProxy_X_set(swigCPtr, value);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    } 
    get {
      int ret = NativeBindings.PointProxy_X_get(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    } 
  }

  public int Y {
    set {
      NativeBindings.PointProxy_Y_set(swigCPtr, value);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    } 
    get {
      int ret = NativeBindings.PointProxy_Y_get(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    } 
  }

}

}
