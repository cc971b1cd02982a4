namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Read-only view of a native list of measurement modes; Count and items are read from native code
/// on each access.
/// </summary>
public class MeasurementModeVector : IEnumerable<MeasurementModeProxy> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MeasurementModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(MeasurementModeVector obj) {
    if (obj != null) return obj.swigCPtr;
    else return new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Finalizer path; frees the native list only if this wrapper still owns it and Dispose has not
  /// already run.
  /// </summary>
  ~MeasurementModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    // Ownership is cleared before the native free and the handle zeroed after, so repeated Dispose
    // calls free the memory at most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationTargets.NativeBindings.CSharp_delete_MeasurementModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public MeasurementModeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<MeasurementModeProxy> IEnumerable<MeasurementModeProxy>.GetEnumerator() {
    return new MeasurementModeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new MeasurementModeVectorEnumerator(this);
  }

  public MeasurementModeVectorEnumerator GetEnumerator() {
    return new MeasurementModeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class MeasurementModeVectorEnumerator : System.Collections.Generic.IEnumerator<MeasurementModeProxy>, System.IDisposable {
    private MeasurementModeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public MeasurementModeVectorEnumerator(MeasurementModeVector collection) {
      this.collectionRef = collection;
      this.currentIndex = -1;
      this.currentObject = null;
    }

    public MeasurementModeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Count is read again here, so an item left past the current native size throws instead of
        // being returned.
        if (currentIndex > this.collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (MeasurementModeProxy)currentObject;
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // An empty list returns false at once, leaving Current to throw "Enumeration not started."
      int size = this.collectionRef.Count;
      bool moveOkay = this.currentIndex + 1 < size;
      if (moveOkay) {
        this.currentIndex++;
        this.currentObject = this.collectionRef[this.currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      this.currentIndex = -1;
      this.currentObject = null;
    }

    public void Dispose() {
      this.currentIndex = -1;
      this.currentObject = null;
    }
  }

  public uint size() {
    uint ret = TotalStationTargets.NativeBindings.CSharp_MeasurementModeVector_size(swigCPtr);
    // The native error flag must be taken straight after each call, or it would be thrown by some
    // later unrelated call.
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// No range check in managed code; an out-of-range index is reported through the pending native
  /// exception.
  /// </summary>
  public MeasurementModeProxy getitem(int index) {
    MeasurementModeProxy ret = (MeasurementModeProxy)TotalStationTargets.NativeBindings.CSharp_MeasurementModeVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Allocates an empty native list owned by this wrapper; a native failure throws after the handle
  /// has been stored.
  /// </summary>
  public MeasurementModeVector() : this(TotalStationTargets.NativeBindings.CSharp_new_MeasurementModeVector(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
