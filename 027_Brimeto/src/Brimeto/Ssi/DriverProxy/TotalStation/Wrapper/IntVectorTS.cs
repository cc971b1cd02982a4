/*
 * Exposes a native list of ints as a read-only .NET collection. size and getitem call
 * NativeBindings through swigCPtr and rethrow any exception the native side left pending. The
 * indexer and Count build on those two, and the nested enumerator copies one value per MoveNext.
 * Dispose, which the finalizer also runs, deletes the native list only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IntVectorTS : System.Collections.Generic.IEnumerable<int>, System.Collections.IEnumerable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native list; the public constructor passes true.
  /// </summary>
  protected bool swigCMemOwn;

  internal IntVectorTS(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IntVectorTS obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntVectorTS() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Clearing the owner flag before the delete and zeroing the handle after it stop a second
      // Dispose or the finalizer from freeing the list again; the lock guards against concurrent
      // calls.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.CSharp_delete_IntVectorTS(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public int this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<int> System.Collections.Generic.IEnumerable<int>.GetEnumerator() {
    return new IntVectorTSEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IntVectorTSEnumerator(this);
  }

  public IntVectorTSEnumerator GetEnumerator() {
    return new IntVectorTSEnumerator(this);
  }

  public uint size() {
    uint ret = NativeBindings.CSharp_IntVectorTS_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public int getitem(int index) {
    // The index goes to native code unchanged; any error it raises there surfaces through the
    // pending-exception check that follows.
    int ret = NativeBindings.CSharp_IntVectorTS_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IntVectorTS() : this(NativeBindings.CSharp_new_IntVectorTS(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  // Type-safe enumerator
  public sealed class IntVectorTSEnumerator : System.Collections.Generic.IEnumerator<int>, System.Collections.IEnumerator
  {
    private IntVectorTS collectionRef;
    private int currentIndex;
    /// <summary>
    /// Holds the last value read, boxed as an object; Current unboxes it with an int cast.
    /// </summary>
    private object currentObject;

    public IntVectorTSEnumerator(IntVectorTS collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public int Current {
      get {
        // After construction, Reset or Dispose the index is -1, so Current throws here before
        // unboxing a null currentObject.
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (int)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // For a list of 4, calls return true at indexes 0 to 3; the fifth tests 4 < 4 and returns
      // false without reading the list.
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
