// The SWIG proxies of the typed image properties: each is an IImagingPropertyProxy, reached from a
// property of that type through the cast getters of IImagingPropertyProxy; the calibration properties
// hand out their contract property (Brimeto.ContractsProxy.Contracts).
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using Brimeto.ContractsProxy.Contracts;

/// <summary>
/// Camera-id property. It reads an int id through its own pointer, while the constructor hands the
/// upcast pointer to IImagingPropertyProxy.
/// </summary>
public class ICameraImagePropertyCameraIdProxy : IImagingPropertyProxy {
  /// <summary>
  /// Pointer used for getID. The base class keeps the upcast pointer to the same native object for
  /// the type query and Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast runs before this object's handle exists, so it takes a raw IntPtr. Ownership goes
  /// to the base flag, and this class has no Dispose or finalizer of its own.
  /// </summary>
  public ICameraImagePropertyCameraIdProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ICameraImagePropertyCameraIdProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICameraImagePropertyCameraIdProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual int getID() {
    // The id is called through this class's pointer rather than the base one. A pending native
    // error is thrown instead of the id.
    int ret = global::CaptureParameters.NativeMethods.ICameraImagePropertyCameraIdProxy_getID(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Orientation property; getOrientation returns a managed string copied from native code.
/// </summary>
public class ICameraImagePropertyOrientationProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public ICameraImagePropertyOrientationProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ICameraImagePropertyOrientationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICameraImagePropertyOrientationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual string getOrientation() {
    // How the string is marshaled (ANSI, native buffer released by the marshaler) is fixed by the
    // P/Invoke declaration, not by this method.
    string ret = global::CaptureParameters.NativeMethods.ICameraImagePropertyOrientationProxy_getOrientation(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Flip property; its flip type arrives from native code as an int.
/// </summary>
public class IImagePropertyFlipProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyFlipProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyFlipProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyFlipProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual FlipTypeProxy getFlipType() {
    // No range check: an int with no named FlipTypeProxy member is returned as is.
    FlipTypeProxy ret = (FlipTypeProxy)global::CaptureParameters.NativeMethods.IImagePropertyFlipProxy_getFlipType(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Digital zoom-step property. Its shape matches the optical one below, but each calls its own
/// native entry through its own pointer.
/// </summary>
public class IImagePropertyDigitalZoomStepProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyDigitalZoomStepProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyDigitalZoomStepProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyDigitalZoomStepProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual int getZoomStep() {
    // The step comes back as a plain int; no range is applied on this side.
    int ret = global::CaptureParameters.NativeMethods.IImagePropertyDigitalZoomStepProxy_getZoomStep(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Optical zoom-step property; reached only through getImagePropertyOpticalZoomStep, which returns
/// null when the property is not of this kind.
/// </summary>
public class IImagePropertyOpticalZoomStepProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyOpticalZoomStepProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyOpticalZoomStepProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyOpticalZoomStepProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual int getZoomStep() {
    int ret = global::CaptureParameters.NativeMethods.IImagePropertyOpticalZoomStepProxy_getZoomStep(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Camera-specs property. Unlike the properties above, it exposes data only through the static
/// getContractProperty.
/// </summary>
public class IImagePropertyCameraSpecsProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyCameraSpecsProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyCameraSpecsProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyCameraSpecsProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Static, taking the proxy as an argument. A null proxy becomes a zero handle through getCPtr
  /// instead of raising NullReferenceException as an instance call would.
  /// </summary>
  public static CameraPropertyProxy getContractProperty(IImagePropertyCameraSpecsProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyCameraSpecsProxy_getContractProperty(getCPtr(proxy));
    // The contract proxy is created with false, so disposing it deletes nothing. It is null when
    // native code returns zero.
    CameraPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new CameraPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Intrinsic property; it hands out an IntrinsicPropertyProxy from the contracts namespace.
/// </summary>
public class IImagePropertyIntrinsicProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyIntrinsicProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyIntrinsicProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static IntrinsicPropertyProxy getContractProperty(IImagePropertyIntrinsicProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicProxy_getContractProperty(getCPtr(proxy));
    // Created with false, so this wrapper never deletes the native contract object.
    IntrinsicPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new IntrinsicPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Intrinsic-image property; its contract property is an ImagePropertyProxy.
/// </summary>
public class IImagePropertyIntrinsicImageProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyIntrinsicImageProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicImageProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyIntrinsicImageProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static ImagePropertyProxy getContractProperty(IImagePropertyIntrinsicImageProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicImageProxy_getContractProperty(getCPtr(proxy));
    // A zero pointer gives null, so callers must test the result before use.
    ImagePropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new ImagePropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Intrinsic-distortion property, with the same static, borrowing getter pattern.
/// </summary>
public class IImagePropertyIntrinsicDistortionProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyIntrinsicDistortionProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicDistortionProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyIntrinsicDistortionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static IntrinsicDistortionPropertyProxy getContractProperty(IImagePropertyIntrinsicDistortionProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyIntrinsicDistortionProxy_getContractProperty(getCPtr(proxy));
    // Borrowed like the other contract properties: disposing the returned wrapper only clears its
    // handle.
    IntrinsicDistortionPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new IntrinsicDistortionPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Extrinsic property for the camera relative to the telescope; the wrapper reaches its contract
/// property through the typed pointer kept here.
/// </summary>
public class IImagePropertyExtrinsicCameraRelativeToTelescopeProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyExtrinsicCameraRelativeToTelescopeProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyExtrinsicCameraRelativeToTelescopeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static ExtrinsicCameraRelativeToTelescopePropertyProxy getContractProperty(IImagePropertyExtrinsicCameraRelativeToTelescopeProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyExtrinsicCameraRelativeToTelescopeProxy_getContractProperty(getCPtr(proxy));
    // Zero from native code yields null rather than a wrapper around a null pointer.
    ExtrinsicCameraRelativeToTelescopePropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new ExtrinsicCameraRelativeToTelescopePropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

/// <summary>
/// Extrinsic property for the telescope relative to the instrument, following the same two-pointer
/// layout as the other typed properties.
/// </summary>
public class IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static ExtrinsicTelescopeRelativeToInstrumentPropertyProxy getContractProperty(IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy proxy) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy_getContractProperty(getCPtr(proxy));
    // As with every getter in this file, the pending error is checked after the wrapper is built.
    // On failure the unowned wrapper is dropped and the exception is thrown.
    ExtrinsicTelescopeRelativeToInstrumentPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new ExtrinsicTelescopeRelativeToInstrumentPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
