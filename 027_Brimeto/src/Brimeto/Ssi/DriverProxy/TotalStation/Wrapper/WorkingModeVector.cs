/*
 * Presents a native vector of working modes as a read-only enumerable of WorkingModeProxy values.
 * Count and the indexer call straight into native code on each use, returning each element as an
 * int cast to the enum. The nested enumerator rereads Count on every step, so a vector that
 * shrinks during enumeration ends it early. The parameterless constructor creates an empty native
 * vector that this wrapper owns and deletes on Dispose or finalization.
 */
using TotalStationTargets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class WorkingModeVector : IEnumerable<WorkingModeProxy>
 {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal WorkingModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(WorkingModeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WorkingModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_WorkingModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// No managed bounds check; an invalid index is left to the native getitem and surfaces as a
  /// rethrown pending exception.
  /// </summary>
  public WorkingModeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // Calls native size on every read; nothing is cached.
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<WorkingModeProxy> System.Collections.Generic.IEnumerable<WorkingModeProxy>.GetEnumerator() {
    return new WorkingModeVectorEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new WorkingModeVectorEnumerator(this);
  }

  /// <summary>
  /// The public method returns the concrete enumerator so foreach on a WorkingModeVector binds to
  /// it directly; the two explicit versions above serve interface callers.
  /// </summary>
  public WorkingModeVectorEnumerator GetEnumerator() {
    return new WorkingModeVectorEnumerator(this);
  }

// Type-safe enumerator
/// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
/// whenever the collection is modified. This has been done for changes in the size of the
/// collection but not when one of the elements of the collection is modified as it is a bit
/// tricky to detect unmanaged code that modifies the collection under our feet.
public sealed class WorkingModeVectorEnumerator : System.Collections.Generic.IEnumerator<WorkingModeProxy>
 {
    private WorkingModeVector collectionRef;
    /// <summary>
    /// -1 means before the first element; MoveNext advances it by one.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Element read during the last MoveNext; Current returns this cached value rather than
    /// rereading native memory.
    /// </summary>
    private object currentObject;
    public WorkingModeVectorEnumerator(WorkingModeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }
    public WorkingModeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Throws when the vector shrank after the last MoveNext: with Count 3 and index 2,
        // shrinking to 2 makes 2 > 1 true.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (WorkingModeProxy)currentObject;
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
      // With size 0 the first call returns false; with size 2 indexes 0 and 1 are read, and the
      // third call returns false leaving the index at 1, so Current still yields the last element.
      bool moveOkay = (currentIndex+1 < size) && (size != 0);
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

      /// <summary>
      /// Only resets position; the collection itself is not disposed.
      /// </summary>
      public void Dispose() {
          currentIndex = -1;
          currentObject = null;
      }
  }


  public uint size() {
    uint ret = NativeBindings.CSharp_WorkingModeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public WorkingModeProxy getitem(int index) {
    int ret = NativeBindings.CSharp_WorkingModeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    // Native elements arrive as ints and are cast to the enum with no range check.
    return (WorkingModeProxy)ret;
  }

  /// <summary>
  /// Empty native vector, owned by this wrapper.
  /// </summary>
  public WorkingModeVector() : this(NativeBindings.CSharp_new_WorkingModeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
