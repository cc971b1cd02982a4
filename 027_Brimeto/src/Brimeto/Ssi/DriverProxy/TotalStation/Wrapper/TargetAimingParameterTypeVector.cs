/*
 * Presents a native vector of TargetAimingParameterTypeProxy values as a .NET collection that
 * supports indexing and foreach. swigCPtr carries the native address, and swigCMemOwn decides
 * whether this wrapper deletes the vector when it is disposed or finalized. Every element read
 * goes through getitem, and every size read goes through size. Both call NativeBindings and then
 * throw any exception left pending by that call. Enumeration is a cursor over indices 0 to Count-1
 * that fetches one element per MoveNext.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper{
public class TargetAimingParameterTypeVector : IEnumerable<TargetAimingParameterTypeProxy>, System.Collections.IEnumerable 
 {
  /// <summary>
  /// Holds the native vector address together with this wrapper, so the wrapper is not collected
  /// during a native call. It becomes a zero handle once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer. cMemoryOwn tells Dispose whether it must delete the native
  /// vector or merely forget it.
  /// </summary>
  internal TargetAimingParameterTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// Lets other wrapper code pass this vector to native functions. A null argument becomes a zero
  /// handle.
  /// </summary>
  internal static HandleRef GetCPtr(TargetAimingParameterTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  ~TargetAimingParameterTypeVector() {
    Dispose();
  }
  /// <summary>
  /// Runs under a lock so that concurrent Dispose calls see one consistent state. Once the handle
  /// is zero, further calls do nothing but suppress finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TargetAimingParameterTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }
    
  public TargetAimingParameterTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }
  
  /// <summary>
  /// Recomputed by a native call on every access. The unsigned native size is cast to int.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  /// <summary>
  /// All three GetEnumerator forms return a fresh cursor starting before the first element, so
  /// separate loops do not share a position.
  /// </summary>
  IEnumerator<TargetAimingParameterTypeProxy> IEnumerable<TargetAimingParameterTypeProxy>.GetEnumerator()
  {
      return (new TargetAimingParameterTypeVectorEnumerator(this));
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
      return (new TargetAimingParameterTypeVectorEnumerator(this));
  }

  public TargetAimingParameterTypeVectorEnumerator GetEnumerator() {
    return new TargetAimingParameterTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class TargetAimingParameterTypeVectorEnumerator : IEnumerator<TargetAimingParameterTypeProxy>, System.IDisposable, System.Collections.IEnumerator
   {
    private TargetAimingParameterTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    /// <summary>
    /// Keeps a reference to the collection, so the element reads go to the live native vector
    /// rather than a snapshot.
    /// </summary>
    public TargetAimingParameterTypeVectorEnumerator(TargetAimingParameterTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public TargetAimingParameterTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Throws once the cursor is beyond the last index of the vector as it currently stands. It
        // is reached, for example, after the vector shrinks under an active enumeration.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (TargetAimingParameterTypeProxy)currentObject;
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
      // For an empty vector, size is 0 and currentIndex+1 is 0, so the test fails at once and the
      // first MoveNext returns false.
      bool moveOkay = (currentIndex+1 < size) && (size != 0);
      if (moveOkay) {
        currentIndex++;
        // Stores the fetched element so Current can return it without another native round trip.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Puts the cursor back before the first element, so the next MoveNext yields index 0 again.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }
    
    /// <summary>
    /// Clears the cursor state only. The collection's native vector is unaffected.
    /// </summary>
    public void Dispose()
    {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Asks the native vector for its element count and rethrows a pending native exception before
  /// handing back the value.
  /// </summary>
  public uint size() {
    uint ret = NativeBindings.CSharp_TargetAimingParameterTypeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Passes the index to the native side unchanged and casts the returned value to the proxy type.
  /// Index validation happens natively and is reported through the pending exception.
  /// </summary>
  public TargetAimingParameterTypeProxy getitem(int index) {
    TargetAimingParameterTypeProxy ret = (TargetAimingParameterTypeProxy)NativeBindings.CSharp_TargetAimingParameterTypeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Allocates a new, empty native vector and takes ownership of it. Any native error raised during
  /// construction is thrown from this constructor.
  /// </summary>
  public TargetAimingParameterTypeVector() : this(NativeBindings.CSharp_new_TargetAimingParameterTypeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}
}
