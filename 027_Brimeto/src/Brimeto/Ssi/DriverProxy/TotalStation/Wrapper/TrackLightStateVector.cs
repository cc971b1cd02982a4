/*
 * Presents a native sequence of TrackLightStateProxy items as an enumerable collection indexed
 * from 0. A wrapper owns its native object when it is created by the public constructor (through
 * acg), or when the internal constructor is told that it does. Dispose, called directly or by the
 * finalizer, hands an owned pointer to ach once and then zeroes the handle. size and getitem call
 * ace and acf, and turn any pending native exception into a thrown one.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class TrackLightStateVector : IEnumerable<TrackLightStateProxy> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal TrackLightStateVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(TrackLightStateVector obj) {
    if (obj != null) return obj.swigCPtr;
    else return new HandleRef(null, IntPtr.Zero);
  }

  ~TrackLightStateVector() {
    Dispose();
  }

  /// <summary>
  /// lock(this) keeps two concurrent Dispose calls from both passing the non-zero check and
  /// reaching ach.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationTargets.NativeBindings.ach(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs whether or not a handle was released, so after any explicit Dispose the finalizer is
      // skipped.
      GC.SuppressFinalize(this);
    }
  }

  public TrackLightStateProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<TrackLightStateProxy> IEnumerable<TrackLightStateProxy>.GetEnumerator() {
    return new TrackLightStateVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new TrackLightStateVectorEnumerator(this);
  }

  /// <summary>
  /// This public, non-interface GetEnumerator returns the concrete enumerator type, and foreach
  /// binds to it ahead of the interface versions.
  /// </summary>
  public TrackLightStateVectorEnumerator GetEnumerator() {
    return new TrackLightStateVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class TrackLightStateVectorEnumerator : System.Collections.Generic.IEnumerator<TrackLightStateProxy>, System.IDisposable {
    private TrackLightStateVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public TrackLightStateVectorEnumerator(TrackLightStateVector collection) {
      this.collectionRef = collection;
      this.currentIndex = -1;
      this.currentObject = null;
    }

    public TrackLightStateProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > this.collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (TrackLightStateProxy)currentObject;
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = this.collectionRef.Count;
      bool moveOkay = this.currentIndex + 1 < size;
      if (moveOkay) {
        this.currentIndex++;
        this.currentObject = this.collectionRef[this.currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Returns to the pre-start state, so Current throws until MoveNext succeeds again.
    /// </summary>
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
    uint ret = TotalStationTargets.NativeBindings.ace(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// No range check happens in this method. The index goes straight to acf, and any exception that
  /// call leaves pending is thrown instead of returning ret.
  /// </summary>
  public TrackLightStateProxy getitem(int index) {
    TrackLightStateProxy ret = (TrackLightStateProxy)TotalStationTargets.NativeBindings.acf(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public TrackLightStateVector() : this(TotalStationTargets.NativeBindings.acg(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
