/*
 * Wraps a native preset-type resolution object so managed code can read, set and list its preset
 * types. Each method passes the held pointer to a ScannerInterop entry point. It then rethrows any
 * error NativeExceptionState holds for the current thread. The preset enum crosses the boundary as
 * a plain int.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IResolutionPresetProxy : IScanResolutionProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer after the native upcast, while this class keeps the raw cPtr for its
  /// own preset calls. cMemoryOwn decides whether Dispose may delete the native object.
  /// </summary>
  public IResolutionPresetProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.IResolutionPresetProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IResolutionPresetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IResolutionPresetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the flag before the delete means a second Dispose, such as the finalizer's,
          // never deletes the same native object twice.
          swigCMemOwn = false;
          ScannerInterop.delete_IResolutionPresetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual PresetTypeProxy getPresetType() {
    PresetTypeProxy ret = (PresetTypeProxy)ScannerInterop.IResolutionPresetProxy_getPresetType(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setPresetType(PresetTypeProxy presetType) {
    ScannerInterop.IResolutionPresetProxy_setPresetType(swigCPtr, (int)presetType);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual PresetTypeVector listSupportedPresetTypes() {
    IntPtr cPtr = ScannerInterop.IResolutionPresetProxy_listSupportedPresetTypes(swigCPtr);
    // A zero pointer yields null; otherwise the new vector wrapper is told it owns the native
    // list. The error check runs only after wrapping.
    PresetTypeVector ret = (cPtr == IntPtr.Zero) ? null : new PresetTypeVector(cPtr, true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}

}
