/*
 * Wraps a native scan parameter set. Through it a caller reads and replaces the resolution, frame,
 * point format and output file path, lists the natively supported options, creates new resolution
 * and frame objects, and requests an estimate. Object getters and factory methods turn a zero
 * pointer into null and otherwise wrap the result with ownership false. List methods and
 * estimateScan instead pass true, so the returned wrappers take responsibility for the native
 * data. Enum values cross the boundary as plain int casts.
 */
using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

public class IScanParameterProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native parameter object on Dispose.
  /// </summary>
  protected bool swigCMemOwn;

  internal IScanParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(IScanParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IScanParameterProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IScanParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equals = false;
    if (obj != null && obj is IScanParameterProxy)
      equals = (((IScanParameterProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equals;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual IScanResolutionProxy getResolution() {
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_getResolution(swigCPtr);
    // Zero becomes null; otherwise the resolution is wrapped with ownership false.
    IScanResolutionProxy ret = (cPtr == IntPtr.Zero) ? null : new IScanResolutionProxy(cPtr, false);
    // The error check runs after wrapping; on a native error the non-owning wrapper is dropped and
    // the exception is thrown instead.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setResolution(IScanResolutionProxy resolution) {
    // A null resolution is sent as a zero pointer by GetNativeHandle.
    ScannerInterop.IScanParameterProxy_setResolution(swigCPtr, IScanResolutionProxy.GetNativeHandle(resolution));
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy getFrame() {
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_getFrame(swigCPtr);
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setFrame(Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy frame) {
    // The frame handle comes from IFrameProxy.getCPtr, the accessor of the shared frame wrapper.
    ScannerInterop.IScanParameterProxy_setFrame(swigCPtr, Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy.getCPtr(frame));
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual PointFormatTypeProxy getPointFormatType() {
    // The native int is cast directly to the enum, so a value with no named PointFormatTypeProxy
    // member still converts without error.
    PointFormatTypeProxy ret = (PointFormatTypeProxy)ScannerInterop.IScanParameterProxy_getPointFormatType(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setPointFormatType(PointFormatTypeProxy pointFormatType) {
    // The enum is sent as its underlying int value.
    ScannerInterop.IScanParameterProxy_setPointFormatType(swigCPtr, (int)pointFormatType);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual string getScanFilePath() {
    string ret = ScannerInterop.IScanParameterProxy_getScanFilePath(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setScanFilePath(string scanFilePath) {
    ScannerInterop.IScanParameterProxy_setScanFilePath(swigCPtr, scanFilePath);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual ResolutionTypeVector listAllScanResolutionTypes() {
    // True is passed as the ownership flag, unlike the object getters, so the returned vector is
    // responsible for the native list.
    ResolutionTypeVector ret = new ResolutionTypeVector(ScannerInterop.IScanParameterProxy_listAllScanResolutionTypes(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual IScanResolutionProxy createScanResolution(ResolutionTypeProxy resolutionType) {
    // The requested type crosses as an int; a zero result becomes null, and any other result is
    // wrapped with ownership false, like the getters.
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_createScanResolution(swigCPtr, (int)resolutionType);
    IScanResolutionProxy ret = (cPtr == IntPtr.Zero) ? null : new IScanResolutionProxy(cPtr, false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual FrameTypeVectorScanner listAllFrameTypes() {
    // Same ownership handling as listAllScanResolutionTypes.
    FrameTypeVectorScanner ret = new FrameTypeVectorScanner(ScannerInterop.IScanParameterProxy_listAllFrameTypes(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy createScanFrame(Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy scanFrameType) {
    // The frame type is cast to int; a zero result becomes null, and any other result is a
    // non-owning frame wrapper.
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_createScanFrame(swigCPtr, (int)scanFrameType);
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual PointFormatTypeVector listAllPointFormatTypes() {
    // Same ownership handling as the other list methods.
    PointFormatTypeVector ret = new PointFormatTypeVector(ScannerInterop.IScanParameterProxy_listAllPointFormatTypes(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual IScanEstimateProxy estimateScan() {
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_estimateScan(swigCPtr);
    // Unlike the other object results, the estimate is wrapped with ownership true, so
    // IScanEstimateProxy.Dispose or its finalizer deletes the native estimate.
    IScanEstimateProxy ret = (cPtr == IntPtr.Zero) ? null : new IScanEstimateProxy(cPtr, true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual IScanResolutionProxy getDefaultResolution() {
    // The default resolution is fetched by its own native call, separate from the current one
    // returned by getResolution; null and ownership handling are the same.
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_getDefaultResolution(swigCPtr);
    IScanResolutionProxy ret = (cPtr == IntPtr.Zero) ? null : new IScanResolutionProxy(cPtr, false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy getDefaultFrame() {
    // The default frame is fetched separately from getFrame and uses the same zero-to-null,
    // non-owning wrapping.
    IntPtr cPtr = ScannerInterop.IScanParameterProxy_getDefaultFrame(swigCPtr);
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}
}
