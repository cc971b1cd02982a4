/*
 * Exposes a native vector of StatusLightTypeProxy values as a read-only .NET collection that can
 * be indexed and enumerated. The wrapper holds the native address in swigCPtr. When swigCMemOwn is
 * set, it deletes the native vector once, on Dispose or finalization. Count and the indexer reach
 * the native side through size and getitem. After each native call, any exception the native side
 * left pending is rethrown. The nested enumerator walks indices from 0 to Count-1 and calls the
 * indexer once per step.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper{
public class StatusLightTypeVector : IEnumerable<StatusLightTypeProxy>, System.Collections.IEnumerable 
 {
  /// <summary>
  /// Native address of the vector. HandleRef keeps this wrapper reachable while a native call is
  /// using it. After Dispose it is replaced with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// A true cMemoryOwn makes this wrapper responsible for deleting the native vector. A false value
  /// leaves freeing to the native owner.
  /// </summary>
  internal StatusLightTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass a missing vector to native code
  /// without a null check of their own.
  /// </summary>
  internal static HandleRef GetCPtr(StatusLightTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  ~StatusLightTypeVector() {
    Dispose();
  }
  /// <summary>
  /// Ownership is cleared before the delete, so a second call, such as an explicit Dispose followed
  /// by the finalizer, cannot delete twice. The handle is zeroed even when the vector was not
  /// owned.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_StatusLightTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }
    
  public StatusLightTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }
  
  /// <summary>
  /// Narrows the native unsigned size to int. It calls size() on every read and never caches the
  /// value.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<StatusLightTypeProxy> IEnumerable<StatusLightTypeProxy>.GetEnumerator()
  {
      return (new StatusLightTypeVectorEnumerator(this));
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
      return (new StatusLightTypeVectorEnumerator(this));
  }

  public StatusLightTypeVectorEnumerator GetEnumerator() {
    return new StatusLightTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class StatusLightTypeVectorEnumerator : IEnumerator<StatusLightTypeProxy>, System.IDisposable, System.Collections.IEnumerator
   {
    private StatusLightTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    /// <summary>
    /// An index of -1 means "before the first element", so MoveNext must run before Current can be
    /// read.
    /// </summary>
    public StatusLightTypeVectorEnumerator(StatusLightTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public StatusLightTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Count is read again here, so an index past the current native size reports the
        // enumeration as finished.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (StatusLightTypeProxy)currentObject;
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
      // With size 3, successive calls move currentIndex from -1 to 0, 1 and 2, returning true each
      // time. The next call fails 2+1<3, returns false and leaves the index at 2.
      bool moveOkay = (currentIndex+1 < size) && (size != 0);
      if (moveOkay) {
        currentIndex++;
        // The element is fetched once per step and kept, so reading Current does not call getitem
        // again.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }
    
    /// <summary>
    /// Only resets the position. The vector belongs to the collection and is not released here.
    /// </summary>
    public void Dispose()
    {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public uint size() {
    uint ret = NativeBindings.CSharp_StatusLightTypeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// No range check is done on this side. An out-of-range index is handled by the native getitem,
  /// and any error surfaces through the pending-exception check.
  /// </summary>
  public StatusLightTypeProxy getitem(int index) {
    StatusLightTypeProxy ret = (StatusLightTypeProxy)NativeBindings.CSharp_StatusLightTypeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Creates an empty native vector owned by this wrapper, so Dispose or the finalizer will delete
  /// it.
  /// </summary>
  public StatusLightTypeVector() : this(NativeBindings.CSharp_new_StatusLightTypeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}
}
