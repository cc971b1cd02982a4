/*
 * Wraps a natively held sequence of Brimeto360CheckIdModeProxy items as a read-only .NET
 * enumerable. The instance keeps the native pointer in swigCPtr and whether it owns that pointer
 * in swigCMemOwn. Every read goes through size or getitem, which call NativeBindings and then
 * rethrow any exception the native side left pending. Count, the indexer and the nested enumerator
 * are all built on those two methods.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class Brimeto360CheckIdModeVector : IEnumerable<Brimeto360CheckIdModeProxy> {
  /// <summary>
  /// The pointer is wrapped in a HandleRef tied to this object, which keeps the wrapper from being
  /// collected while a native call that takes the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Brimeto360CheckIdModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass a vector that may be null to a native call: null maps to a zero
  /// handle instead of throwing.
  /// </summary>
  internal static HandleRef GetHandleRef(Brimeto360CheckIdModeVector obj) {
    if (obj != null) return obj.swigCPtr;
    else return new HandleRef(null, IntPtr.Zero);
  }

  ~Brimeto360CheckIdModeVector() {
    Dispose();
  }

  /// <summary>
  /// Only the first call made while the handle is non-zero reaches abn, and only if this instance
  /// owns the memory. Later calls, including the one from the finalizer, find a zero handle and
  /// just suppress finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationTargets.NativeBindings.abn(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Brimeto360CheckIdModeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  /// <summary>
  /// Reads the native size on every access, so each enumerator step also makes a native call.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<Brimeto360CheckIdModeProxy> IEnumerable<Brimeto360CheckIdModeProxy>.GetEnumerator() {
    return new Brimeto360CheckIdModeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new Brimeto360CheckIdModeVectorEnumerator(this);
  }

  public Brimeto360CheckIdModeVectorEnumerator GetEnumerator() {
    return new Brimeto360CheckIdModeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class Brimeto360CheckIdModeVectorEnumerator : System.Collections.Generic.IEnumerator<Brimeto360CheckIdModeProxy>, System.IDisposable {
    private Brimeto360CheckIdModeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public Brimeto360CheckIdModeVectorEnumerator(Brimeto360CheckIdModeVector collection) {
      this.collectionRef = collection;
      this.currentIndex = -1;
      this.currentObject = null;
    }

    public Brimeto360CheckIdModeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > this.collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (Brimeto360CheckIdModeProxy)currentObject;
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// Count is re-read on each step. With two items, the index moves from -1 to 0 and then to 1.
    /// On the next call the test 1+1&lt;2 fails, so the index stays at 1 and false is returned.
    /// </summary>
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

    public void Dispose() {
      this.currentIndex = -1;
      this.currentObject = null;
    }
  }

  public uint size() {
    uint ret = TotalStationTargets.NativeBindings.abk(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public Brimeto360CheckIdModeProxy getitem(int index) {
    Brimeto360CheckIdModeProxy ret = (Brimeto360CheckIdModeProxy)TotalStationTargets.NativeBindings.abl(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public Brimeto360CheckIdModeVector() : this(TotalStationTargets.NativeBindings.abm(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
