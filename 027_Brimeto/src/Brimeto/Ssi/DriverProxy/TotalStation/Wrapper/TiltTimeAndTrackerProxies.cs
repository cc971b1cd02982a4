/*
 * Wraps native tilt, time and tracker objects in managed proxy classes that forward each call to
 * NativeBindings through the native pointer they hold. Each derived proxy keeps its own typed
 * handle and hands an upcast pointer to its base proxy. Its Dispose frees the native object only
 * when it owns it, then chains to the base. Static getX helpers turn a base proxy into a derived
 * one that does not own the native object. After each getter, conversion and forwarding call, a
 * pending native error is taken and thrown as a managed exception. The listener class routes
 * native tilt-state callbacks back to managed subclasses through a static table of weak handles
 * keyed by native address.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ITiltCompensatorCalibrationProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy {
  /// <summary>
  /// The base proxy gets the pointer converted to its own type, while swigCPtr keeps it as this
  /// type, so calls at each level use a pointer of the matching type. cMemoryOwn goes to the base,
  /// which holds the ownership flag.
  /// </summary>
  internal ITiltCompensatorCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITiltCompensatorCalibrationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets a null proxy be passed to native calls: null maps to a zero handle instead of throwing.
  /// </summary>
  internal static HandleRef GetHandleRef(ITiltCompensatorCalibrationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, since Dispose suppresses finalization.
  /// </summary>
  ~ITiltCompensatorCalibrationProxy() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the native delete and the handle is zeroed after it, so a
  /// second call, including the finalizer's, deletes nothing. base.Dispose runs last so the base
  /// proxy releases its own handle too.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITiltCompensatorCalibrationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Two proxies are equal when they wrap the same native address, even if they are different
  /// managed objects. After disposal, every proxy of this type holds zero and compares equal to the
  /// others.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITiltCompensatorCalibrationProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITiltCompensatorCalibrationProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  /// <summary>
  /// Hashes the native address. In the default unchecked context the cast keeps only the low 32
  /// bits, so address 0x100000010 hashes to 16.
  /// </summary>
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Converts a container proxy into the calibration proxy for the same native object, and a zero
  /// native result gives null. The new proxy is created non-owning, so disposing it never deletes
  /// the native object.
  /// </summary>
  public static ITiltCompensatorCalibrationProxy getTiltCompensatorCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy iObj) {
    IntPtr cPtr = NativeBindings.getTiltCompensatorCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy.getCPtr(iObj));
    ITiltCompensatorCalibrationProxy ret = (cPtr == IntPtr.Zero) ? null : new ITiltCompensatorCalibrationProxy(cPtr, false);
    // If the native call left a pending error, it is taken and thrown here instead of returning
    // ret, even though a proxy may already have been built.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  private HandleRef swigCPtr;
}
/// <summary>
/// Reads trunnion and sighting values from a native observation and follows the same ownership,
/// equality and hashing rules as the calibration proxy.
/// </summary>
public class ITiltObservationProxy : ITSObservationProxy {
  internal ITiltObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITiltObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ITiltObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITiltObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITiltObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITiltObservationProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITiltObservationProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual double getTrunnion() {
    double ret = NativeBindings.ITiltObservationProxy_getTrunnion(swigCPtr);
    // The pending-error check comes before returning, so a value from a failed native call is
    // never handed back.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getSighting() {
    double ret = NativeBindings.ITiltObservationProxy_getSighting(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  private HandleRef swigCPtr;
}
/// <summary>
/// Exposes trunnion and sighting values of an instrument error, read with the same getter pattern
/// as the tilt observation.
/// </summary>
public class ITiltOffsetProxy : IInstrumentErrorProxy {
  internal ITiltOffsetProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITiltOffsetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ITiltOffsetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITiltOffsetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITiltOffsetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITiltOffsetProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITiltOffsetProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual double getTrunnion() {
    double ret = NativeBindings.ITiltOffsetProxy_getTrunnion(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getSighting() {
    double ret = NativeBindings.ITiltOffsetProxy_getSighting(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Uses the same conversion pattern as the calibration lookup, starting from an instrument error
  /// proxy and yielding a non-owning proxy or null.
  /// </summary>
  public static ITiltOffsetProxy getTiltOffset(IInstrumentErrorProxy iObj) {
    IntPtr cPtr = NativeBindings.getTiltOffset(IInstrumentErrorProxy.getCPtr(iObj));
    ITiltOffsetProxy ret = (cPtr == IntPtr.Zero) ? null : new ITiltOffsetProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  private HandleRef swigCPtr;
}
public partial class ITiltStateChangedListenerProxy : IDisposable {
  /// <summary>
  /// An owning listener removes itself from the callback table before its native object is deleted,
  /// so a later callback for that address finds no entry and returns. A non-owning one only clears
  /// its handle. Unlike the other proxies, there is no base to chain to.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          UnregisterFromCallbacks();
          NativeBindings.delete_ITiltStateChangedListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITiltStateChangedListenerProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITiltStateChangedListenerProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The default forwards the event to the native implementation. A subclass overrides this to
  /// receive events, and only such an override gets a table entry for native callbacks.
  /// </summary>
  public virtual void tiltStateChanged(TiltStateChangedEventProxy tiltStateChangedEvent) {
    NativeBindings.ITiltStateChangedListenerProxy_tiltStateChanged(swigCPtr, TiltStateChangedEventProxy.GetHandleRef(tiltStateChangedEvent));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Stores ownership itself because this class has no proxy base to hold it.
  /// </summary>
  internal ITiltStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ITiltStateChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITiltStateChangedListenerProxy() {
    Dispose();
  }

  /// <summary>
  /// Matches the native callback, which passes the listener's native address and the event's native
  /// address.
  /// </summary>
  public delegate void SwigDelegateITiltStateChangedListenerProxy_0(IntPtr intPtr, IntPtr tiltStateChangedEvent);

  /// <summary>
  /// Creates and owns a new native listener. Registration follows the pending-error check, so a
  /// failed construction throws before any table entry is added.
  /// </summary>
  public ITiltStateChangedListenerProxy() : this(NativeBindings.new_ITiltStateChangedListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    RegisterForCallbacks();
  }

  private void RegisterForCallbacks() {
    // The handle is weak, so the table does not keep the listener alive; once it is collected, its
    // callbacks are ignored.
    selfHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    // Only an instance for which SwigDerivedClassHasMethod reports
    // tiltStateChanged(TiltStateChangedEventProxy) is added. Other instances still hand over the
    // delegate below, but their callbacks find no entry.
    if (SwigDerivedClassHasMethod("tiltStateChanged", tiltStateChangedParamTypes)) {
      lock (ITiltStateChangedListenerProxy.gch)
        ITiltStateChangedListenerProxy.gch.Add(swigCPtr.Handle, selfHandle);
    }
    // The same static delegate is passed for every instance, and the callback tells instances
    // apart by the native address it receives.
    NativeBindings.csharp_override_tiltStateChangedFromSWIGStorageToSWIGhandler(swigCPtr, tiltStateChangedDelegate);
  }

  private void UnregisterFromCallbacks() {
    lock (ITiltStateChangedListenerProxy.gch)
      ITiltStateChangedListenerProxy.gch.Remove(swigCPtr.Handle);
  }

  /// <summary>
  /// Finds the managed listener by native address and skips unknown addresses and collected
  /// listeners. It wraps the event pointer in a non-owning proxy, so disposing that proxy leaves
  /// the native event alone. The listener's method runs while the table lock is held, so
  /// registration and unregistration on other threads wait until it returns.
  /// </summary>
  private static void OnNativeTiltStateChanged(IntPtr intPtr, IntPtr tiltStateChangedEvent) {
    GCHandle resolveCSharpObj = new GCHandle();
    lock (ITiltStateChangedListenerProxy.gch) {
      if (!ITiltStateChangedListenerProxy.gch.TryGetValue(intPtr, out resolveCSharpObj)) return;
      ITiltStateChangedListenerProxy target = (ITiltStateChangedListenerProxy)resolveCSharpObj.Target;
      if (target == null) return;
      target.tiltStateChanged(new TiltStateChangedEventProxy(tiltStateChangedEvent, false));
    }
  }

  /// <summary>
  /// Kept in a static field so the delegate stays reachable while native code holds its function
  /// pointer.
  /// </summary>
  private static SwigDelegateITiltStateChangedListenerProxy_0 tiltStateChangedDelegate = new SwigDelegateITiltStateChangedListenerProxy_0(OnNativeTiltStateChanged);
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Weak handle to this instance, stored in the table by RegisterForCallbacks.
  /// </summary>
  private GCHandle selfHandle;
  /// <summary>
  /// Parameter list used to check for an overriding tiltStateChanged.
  /// </summary>
  private static System.Type[] tiltStateChangedParamTypes = { typeof(TiltStateChangedEventProxy) };
  /// <summary>
  /// Shared by all listeners and guarded by locking on itself. It maps each native listener address
  /// to a weak handle to its managed proxy.
  /// </summary>
  private static System.Collections.Generic.Dictionary<IntPtr, GCHandle> gch = new System.Collections.Generic.Dictionary<IntPtr, GCHandle>();
}
/// <summary>
/// Exposes time values from a native observation, with the same ownership, equality and hashing
/// rules as the tilt proxies.
/// </summary>
public class ITimeObservationProxy : ITSObservationProxy {
  internal ITimeObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITimeObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ITimeObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITimeObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITimeObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITimeObservationProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITimeObservationProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Returns the native value as a double without converting it to a DateTime.
  /// </summary>
  public virtual double getTimeUtc() {
    double ret = NativeBindings.ITimeObservationProxy_getTimeUtc(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual long getTickCount() {
    long ret = NativeBindings.ITimeObservationProxy_getTickCount(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  private HandleRef swigCPtr;
}
public class ITrackerCollimationErrorProxy : ICollimationErrorProxy {
  internal ITrackerCollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITrackerCollimationErrorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ITrackerCollimationErrorProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITrackerCollimationErrorProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITrackerCollimationErrorProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITrackerCollimationErrorProxy) {
      equal = (swigCPtr.Handle.ToInt64() == ((ITrackerCollimationErrorProxy)obj).swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Uses the same conversion pattern, yielding a non-owning tracker collimation proxy, or null for
  /// a zero native result.
  /// </summary>
  public static ITrackerCollimationErrorProxy getTrackerCollimationError(IInstrumentErrorProxy iObj) {
    IntPtr cPtr = NativeBindings.getTrackerCollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    ITrackerCollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ITrackerCollimationErrorProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  private HandleRef swigCPtr;
}
}
