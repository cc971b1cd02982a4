/*
 * Exposes a native list of instrument face values as a read-only .NET collection. Every call goes
 * through swigCPtr to NativeBindings and rethrows any exception the native side left pending. The
 * native side returns each item as an int, which getitem casts to InstrumentFaceProxy. The
 * indexer, Count and the nested enumerator all build on getitem and size. The native list is freed
 * once, by Dispose or the finalizer, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class InstrumentFaceVector : System.Collections.Generic.IEnumerable<InstrumentFaceProxy>, System.Collections.IEnumerable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native list; the public parameterless constructor sets
  /// it to true.
  /// </summary>
  protected bool swigCMemOwn;

  internal InstrumentFaceVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(InstrumentFaceVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~InstrumentFaceVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The owner flag is cleared before the delete and the handle is zeroed after it, so repeated
      // calls free nothing twice; the lock keeps concurrent calls apart.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.CSharp_delete_InstrumentFaceVector(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public InstrumentFaceProxy this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<InstrumentFaceProxy> System.Collections.Generic.IEnumerable<InstrumentFaceProxy>.GetEnumerator() {
    return new InstrumentFaceVectorEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new InstrumentFaceVectorEnumerator(this);
  }

  public InstrumentFaceVectorEnumerator GetEnumerator() {
    return new InstrumentFaceVectorEnumerator(this);
  }

  public uint size() {
    uint ret = NativeBindings.CSharp_InstrumentFaceVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public InstrumentFaceProxy getitem(int index) {
    // The native call returns a plain int; the pending-exception check runs before the cast, so a
    // failed read throws instead of returning a converted value.
    int ret = NativeBindings.CSharp_InstrumentFaceVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (InstrumentFaceProxy)ret;
  }

  public InstrumentFaceVector() : this(NativeBindings.CSharp_new_InstrumentFaceVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  // Type-safe enumerator
  public sealed class InstrumentFaceVectorEnumerator : System.Collections.Generic.IEnumerator<InstrumentFaceProxy>, System.Collections.IEnumerator
  {
    private InstrumentFaceVector collectionRef;
    private int currentIndex;
    /// <summary>
    /// Holds the value read by the last successful MoveNext as an object; Current casts it back to
    /// InstrumentFaceProxy.
    /// </summary>
    private object currentObject;

    public InstrumentFaceVectorEnumerator(InstrumentFaceVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public InstrumentFaceProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Count is fetched again on each access, so this branch fires only if the native list has
        // shrunk below currentIndex + 1 since the last MoveNext.
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (InstrumentFaceProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // The size is reread on every step: for a list of 2 the index goes -1, 0, 1, then 1 + 1 < 2
      // fails and the index stays at 1.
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
