/*
 * Presents a native vector of white-balance values, reached through an opaque pointer, as a
 * read-only collection that can be indexed and enumerated. Count and the indexer call size and
 * getitem. Each of those invokes NativeMethods and rethrows an exception if the native side left
 * one pending. The nested enumerator fetches one element per step through the indexer. The native
 * vector is deleted by Dispose, from user code or the finalizer, and only if this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
using System.Collections;
using System.Collections.Generic;
 

 public class WhiteBalanceTypeVector : IEnumerable<WhiteBalanceTypeProxy> 
  , IEnumerable
 {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set when this wrapper must delete the native vector; Dispose clears it before deleting.
  /// </summary>
  protected bool swigCMemOwn;

  internal WhiteBalanceTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives a zero handle for null, so native code sees a null pointer instead of an exception being
  /// thrown here.
  /// </summary>
  internal static HandleRef GetCPtr(WhiteBalanceTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WhiteBalanceTypeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_WhiteBalanceTypeVector(swigCPtr);
        }
        // Zeroing the handle makes every later Dispose skip this block, owned or not.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public WhiteBalanceTypeProxy this[int index]  
  {
    get 
    {
      return getitem(index);
    } 
  }

  public int Count
  {
    get 
    {
      // size returns an unsigned value; the unchecked cast turns anything above int.MaxValue
      // negative.
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<WhiteBalanceTypeProxy> System.Collections.Generic.IEnumerable<WhiteBalanceTypeProxy>.GetEnumerator() {
    return new WhiteBalanceTypeVectorEnumerator(this);
  }
  
  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new WhiteBalanceTypeVectorEnumerator(this);
  }

  public WhiteBalanceTypeVectorEnumerator GetEnumerator() {
    return new WhiteBalanceTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class WhiteBalanceTypeVectorEnumerator : System.Collections.Generic.IEnumerator<WhiteBalanceTypeProxy> 
    , System.Collections.IEnumerator
   {
    private WhiteBalanceTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public WhiteBalanceTypeVectorEnumerator(WhiteBalanceTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public WhiteBalanceTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (WhiteBalanceTypeProxy)currentObject;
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
      // Count is re-read each time, so each step makes two native calls. With Count 1, the first
      // call moves the index from -1 to 0 and returns true; the second finds 1 < 1 false and
      // returns false.
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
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
  

  public uint size() {
    uint ret = NativeMethods.WhiteBalanceTypeVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public WhiteBalanceTypeProxy getitem(int index) {
    int ret = NativeMethods.WhiteBalanceTypeVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (WhiteBalanceTypeProxy)ret;
  }

  /// <summary>
  /// The pointer from the native constructor is taken as owned, so this wrapper is responsible for
  /// deleting it.
  /// </summary>
  public WhiteBalanceTypeVector() : this(NativeMethods.new_WhiteBalanceTypeVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
