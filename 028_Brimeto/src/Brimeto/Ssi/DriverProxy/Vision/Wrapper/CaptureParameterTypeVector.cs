/*
 * Presents a natively stored list of CaptureParameterTypeProxy values to managed code for
 * indexing, counting and foreach loops. The wrapper holds only a handle: size and getitem forward
 * to NativeMethods and rethrow any native error recorded in NativeExceptionHelper before they
 * return. Enumeration goes through the nested enumerator, which reads items one index at a time.
 * Whether Dispose frees native memory depends on the ownership flag set at construction.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class CaptureParameterTypeVector : IEnumerable<CaptureParameterTypeProxy> , IEnumerable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The public constructor sets this to true because it allocates the vector, while the internal
  /// constructor takes the value from its caller, so a borrowed vector is left alone.
  /// </summary>
  protected bool swigCMemOwn;

  internal CaptureParameterTypeVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CaptureParameterTypeVector obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CaptureParameterTypeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_CaptureParameterTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public CaptureParameterTypeProxy this[int index]  => getitem(index);

  public int Count => (int)size();

  IEnumerator<CaptureParameterTypeProxy> IEnumerable<CaptureParameterTypeProxy>.GetEnumerator() {
    return new CaptureParameterTypeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new CaptureParameterTypeVectorEnumerator(this);
  }

  /// <summary>
  /// Returning the concrete enumerator lets foreach bind to this public method by pattern rather
  /// than through the interface.
  /// </summary>
  public CaptureParameterTypeVectorEnumerator GetEnumerator() {
    return new CaptureParameterTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class CaptureParameterTypeVectorEnumerator : IEnumerator<CaptureParameterTypeProxy>
    , System.Collections.IEnumerator
    {
    private CaptureParameterTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public CaptureParameterTypeVectorEnumerator(CaptureParameterTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public CaptureParameterTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (CaptureParameterTypeProxy)currentObject;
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
      // With an empty vector Count is 0, so the first call compares 0 < 0, returns false and
      // leaves the index at -1.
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

    /// <summary>
    /// Only resets the cursor; the vector itself is neither disposed nor released here.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public uint size() {
    uint ret = NativeMethods.CaptureParameterTypeVector_size(swigCPtr);
    // The pending flag is read right after the call, before ret is handed back.
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public CaptureParameterTypeProxy getitem(int index) {
    int ret = NativeMethods.CaptureParameterTypeVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (CaptureParameterTypeProxy)ret;
  }

  /// <summary>
  /// An instance made here owns its native vector, so its Dispose or finalizer deletes it.
  /// </summary>
  public CaptureParameterTypeVector() : this(NativeMethods.new_CaptureParameterTypeVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
}
}
