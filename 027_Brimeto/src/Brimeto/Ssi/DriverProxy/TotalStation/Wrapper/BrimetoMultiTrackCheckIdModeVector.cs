/*
 * Exposes a native sequence of BrimetoMultiTrackCheckIdModeProxy items to .NET code as an
 * IEnumerable, holding only a pointer and an ownership flag. The public constructor asks abi for a
 * new native object and takes ownership of it. The internal constructor adopts an existing pointer
 * with whatever ownership the caller states. Reads go through size and getitem, which rethrow any
 * exception the native side left pending, and the nested enumerator walks the indexes through
 * those same calls.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class BrimetoMultiTrackCheckIdModeVector : IEnumerable<BrimetoMultiTrackCheckIdModeProxy> {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose passes the pointer to abj. The flag is cleared before that call, so the
  /// call happens at most once per instance.
  /// </summary>
  protected bool swigCMemOwn;

  internal BrimetoMultiTrackCheckIdModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(BrimetoMultiTrackCheckIdModeVector obj) {
    if (obj != null) return obj.swigCPtr;
    else return new HandleRef(null, IntPtr.Zero);
  }

  ~BrimetoMultiTrackCheckIdModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationTargets.NativeBindings.abj(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public BrimetoMultiTrackCheckIdModeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  /// <summary>
  /// Casts the unsigned native size to int. Under default unchecked arithmetic, a size above
  /// int.MaxValue would come out negative.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<BrimetoMultiTrackCheckIdModeProxy> IEnumerable<BrimetoMultiTrackCheckIdModeProxy>.GetEnumerator() {
    return new BrimetoMultiTrackCheckIdModeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new BrimetoMultiTrackCheckIdModeVectorEnumerator(this);
  }

  public BrimetoMultiTrackCheckIdModeVectorEnumerator GetEnumerator() {
    return new BrimetoMultiTrackCheckIdModeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class BrimetoMultiTrackCheckIdModeVectorEnumerator : System.Collections.Generic.IEnumerator<BrimetoMultiTrackCheckIdModeProxy>, System.IDisposable {
    private BrimetoMultiTrackCheckIdModeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public BrimetoMultiTrackCheckIdModeVectorEnumerator(BrimetoMultiTrackCheckIdModeVector collection) {
      this.collectionRef = collection;
      this.currentIndex = -1;
      this.currentObject = null;
    }

    /// <summary>
    /// A failed MoveNext leaves currentIndex on the last element, so reading Current after the end
    /// still returns that element. The finished exception is thrown only if Count has since dropped
    /// to currentIndex or below.
    /// </summary>
    public BrimetoMultiTrackCheckIdModeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > this.collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (BrimetoMultiTrackCheckIdModeProxy)currentObject;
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

    public void Reset() {
      this.currentIndex = -1;
      this.currentObject = null;
    }

    /// <summary>
    /// Only resets the position; the vector and its native memory stay alive.
    /// </summary>
    public void Dispose() {
      this.currentIndex = -1;
      this.currentObject = null;
    }
  }

  public uint size() {
    uint ret = TotalStationTargets.NativeBindings.abg(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public BrimetoMultiTrackCheckIdModeProxy getitem(int index) {
    BrimetoMultiTrackCheckIdModeProxy ret = (BrimetoMultiTrackCheckIdModeProxy)TotalStationTargets.NativeBindings.abh(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The pending check runs after the chained constructor has already stored the pointer with
  /// ownership set. If it throws, a non-zero pointer still goes through Dispose from the finalizer.
  /// </summary>
  public BrimetoMultiTrackCheckIdModeVector() : this(TotalStationTargets.NativeBindings.abi(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
