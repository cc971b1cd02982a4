/*
 * Gives .NET code indexed, counted and enumerable read access to a native vector of
 * TargetTypeProxy values. The wrapper stores the native pointer in swigCPtr and, if swigCMemOwn is
 * set, deletes the vector once when disposed or finalized. Count uses size and the indexer uses
 * getitem. Both call NativeBindings and rethrow any exception the native side left pending. The
 * nested enumerator moves an index forward and reads one element per step through the indexer.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper{
public class TargetTypeVector : IEnumerable<TargetTypeProxy>, System.Collections.IEnumerable 
 {
  /// <summary>
  /// Native pointer to the vector, wrapped so that this object cannot be collected while native
  /// code is using it. It is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps a pointer received from native code. The ownership flag decides whether Dispose deletes
  /// it.
  /// </summary>
  internal TargetTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// Converts a possibly null wrapper into a handle for native calls, using a zero pointer for
  /// null.
  /// </summary>
  internal static HandleRef GetCPtr(TargetTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  ~TargetTypeVector() {
    Dispose();
  }
  /// <summary>
  /// Clearing swigCMemOwn first keeps a later call from deleting the same native vector again.
  /// Zeroing the handle marks the wrapper as disposed.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TargetTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }
    
  public TargetTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }
  
  /// <summary>
  /// Not cached: each read calls size() and casts the unsigned native count to int.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<TargetTypeProxy> IEnumerable<TargetTypeProxy>.GetEnumerator()
  {
      return (new TargetTypeVectorEnumerator(this));
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
      return (new TargetTypeVectorEnumerator(this));
  }

  /// <summary>
  /// The public, strongly typed GetEnumerator lets foreach use the nested enumerator directly. Each
  /// call starts a new cursor.
  /// </summary>
  public TargetTypeVectorEnumerator GetEnumerator() {
    return new TargetTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class TargetTypeVectorEnumerator : IEnumerator<TargetTypeProxy>, System.IDisposable, System.Collections.IEnumerator
   {
    private TargetTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    /// <summary>
    /// Index -1 marks the position before the first element, and Current throws until MoveNext has
    /// succeeded.
    /// </summary>
    public TargetTypeVectorEnumerator(TargetTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public TargetTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Compares against the current native count, so a cursor left past the end after the
        // vector shrinks reports that enumeration is finished.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (TargetTypeProxy)currentObject;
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
      // The cursor advances only if index+1 is still below the size. An empty vector returns false
      // on the first call.
      bool moveOkay = (currentIndex+1 < size) && (size != 0);
      if (moveOkay) {
        currentIndex++;
        // The element is read once per step and held in currentObject.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Resets the cursor to -1 so the next MoveNext starts over at index 0.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }
    
    /// <summary>
    /// Clears only the cursor. The native vector stays with its collection.
    /// </summary>
    public void Dispose()
    {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Gets the native element count and rethrows a pending native exception before returning it.
  /// </summary>
  public uint size() {
    uint ret = NativeBindings.CSharp_TargetTypeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// There is no managed bounds check. The index goes straight to native getitem, whose failures
  /// are raised through the pending-exception check.
  /// </summary>
  public TargetTypeProxy getitem(int index) {
    TargetTypeProxy ret = (TargetTypeProxy)NativeBindings.CSharp_TargetTypeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Creates an empty native vector that this wrapper owns, throwing if the native side reported an
  /// error.
  /// </summary>
  public TargetTypeVector() : this(NativeBindings.CSharp_new_TargetTypeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}
}
