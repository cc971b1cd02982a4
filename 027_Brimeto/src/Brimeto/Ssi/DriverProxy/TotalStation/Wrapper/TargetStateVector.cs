/*
 * Makes a native vector of TargetStateProxy values usable from .NET through an indexer, Count and
 * foreach. The native address is kept in swigCPtr. If swigCMemOwn is true, the vector is deleted
 * on the first Dispose, whether explicit or from the finalizer. size and getitem are the only
 * paths to native data, and each rethrows an exception pending from its native call. The
 * enumerator advances an index and pulls each element through the indexer, so it always reads the
 * live vector.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper{
public class TargetStateVector : IEnumerable<TargetStateProxy>, System.Collections.IEnumerable 
 {
  /// <summary>
  /// Native vector address. HandleRef ties it to this wrapper so the wrapper stays alive during
  /// native calls. It is zeroed by Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Used when native code hands back a vector. cMemoryOwn says whether deleting it is this
  /// wrapper's job.
  /// </summary>
  internal TargetStateVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  /// <summary>
  /// Returns a zero handle for null, so passing no vector to native code is expressed as a null
  /// pointer.
  /// </summary>
  internal static HandleRef GetCPtr(TargetStateVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  ~TargetStateVector() {
    Dispose();
  }
  /// <summary>
  /// The ownership flag is reset before deletion so the native delete runs at most once.
  /// Finalization is suppressed even if the handle was already zero.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TargetStateVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }
    
  public TargetStateProxy this[int index]  {
    get {
      return getitem(index);
    }
  }
  
  /// <summary>
  /// Count calls size() each time and casts the unsigned native result to int.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  /// <summary>
  /// Each enumeration gets its own cursor object starting at index -1.
  /// </summary>
  IEnumerator<TargetStateProxy> IEnumerable<TargetStateProxy>.GetEnumerator()
  {
      return (new TargetStateVectorEnumerator(this));
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
      return (new TargetStateVectorEnumerator(this));
  }

  public TargetStateVectorEnumerator GetEnumerator() {
    return new TargetStateVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class TargetStateVectorEnumerator : IEnumerator<TargetStateProxy>, System.IDisposable, System.Collections.IEnumerator
   {
    private TargetStateVector collectionRef;
    private int currentIndex;
    private object currentObject;

    /// <summary>
    /// The cursor starts before the first element. currentObject stays null until MoveNext
    /// succeeds.
    /// </summary>
    public TargetStateVectorEnumerator(TargetStateVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public TargetStateProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Because Count is re-read, this reports "finished" when the vector has fewer elements
        // than the cursor position.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (TargetStateProxy)currentObject;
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
      // Steps only while the next index is below the size. For example, with 2 elements the cursor
      // goes to 0 and 1, then the third call returns false.
      bool moveOkay = (currentIndex+1 < size) && (size != 0);
      if (moveOkay) {
        currentIndex++;
        // Reads the element once here and caches it for Current.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Returns the cursor to its starting state so enumeration can begin again from index 0.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }
    
    /// <summary>
    /// Only forgets the cursor position. Releasing the native vector is left to the collection's
    /// own Dispose.
    /// </summary>
    public void Dispose()
    {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Reads the native element count, then throws any exception the native call left pending.
  /// </summary>
  public uint size() {
    uint ret = NativeBindings.CSharp_TargetStateVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Hands the index to native code without a managed range check and casts the result to
  /// TargetStateProxy. Errors come back as pending exceptions.
  /// </summary>
  public TargetStateProxy getitem(int index) {
    TargetStateProxy ret = (TargetStateProxy)NativeBindings.CSharp_TargetStateVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Constructs an empty native vector owned by this wrapper and throws if the native constructor
  /// reported an error.
  /// </summary>
  public TargetStateVector() : this(NativeBindings.CSharp_new_TargetStateVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}
}
