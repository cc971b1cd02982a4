/*
 * Exposes a native list of observation proxies as a read-only .NET collection. Every member
 * forwards through swigCPtr to a NativeBindings call, then rethrows any exception the native side
 * left pending. The indexer and Count rest on getitem and size. The nested enumerator walks the
 * list with those two, so each step reads native memory. Dispose, also run from the finalizer,
 * frees the native list only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IObservationVector : System.Collections.Generic.IEnumerable<ITSObservationProxy>, System.Collections.IEnumerable {
  /// <summary>
  /// Native handle of the list; Dispose resets it to a zero handle, and later native calls receive
  /// that zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native list: the public constructor passes true, while
  /// wrappers built from an existing pointer may pass false.
  /// </summary>
  protected bool swigCMemOwn;

  internal IObservationVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass null into native calls without a
  /// null check.
  /// </summary>
  internal static HandleRef GetCPtr(IObservationVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IObservationVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Clearing swigCMemOwn before the delete and zeroing the handle after it turn a second call,
      // from the caller or the finalizer, into a no-op for native memory; the lock keeps two
      // threads from deleting the same list.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.CSharp_delete_IObservationVector(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public ITSObservationProxy this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<ITSObservationProxy> System.Collections.Generic.IEnumerable<ITSObservationProxy>.GetEnumerator() {
    return new IObservationVectorEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IObservationVectorEnumerator(this);
  }

  public IObservationVectorEnumerator GetEnumerator() {
    return new IObservationVectorEnumerator(this);
  }

  public uint size() {
    uint ret = NativeBindings.CSharp_IObservationVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public ITSObservationProxy getitem(int index) {
    IntPtr cPtr = NativeBindings.CSharp_IObservationVector_getitem(swigCPtr, index);
    // Each element is wrapped with ownership false, so disposing a returned proxy does not delete
    // the element the list still holds; a zero pointer comes back as null.
    ITSObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new ITSObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IObservationVector() : this(NativeBindings.CSharp_new_IObservationVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  // Type-safe enumerator
  public sealed class IObservationVectorEnumerator : System.Collections.Generic.IEnumerator<ITSObservationProxy>, System.Collections.IEnumerator
  {
    private IObservationVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public IObservationVectorEnumerator(IObservationVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public ITSObservationProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Count is read again here, so this branch fires only if the native list has shrunk below
        // currentIndex + 1 since the last MoveNext.
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (ITSObservationProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // For a list of 3, successive calls move the index from -1 to 0, 1 and 2 and return true;
      // the fourth tests 3 < 3, returns false and leaves the index at 2.
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }

    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }
}

}
