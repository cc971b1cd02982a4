/*
 * Lets managed code read a native vector of FrameRateProxy values by index and iterate it with
 * foreach. Each access forwards the handle to NativeMethods and then rethrows any native error
 * left pending in NativeExceptionHelper. The nested enumerator tracks only an index and the last
 * item fetched, while the vector keeps the data. Disposal deletes the native vector only when this
 * instance owns it.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class FrameRateVector : IEnumerable<FrameRateProxy> , IEnumerable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FrameRateVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FrameRateVector obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~FrameRateVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The lock makes concurrent Dispose calls run one at a time, so only one of them can see a
      // non-zero owned handle and delete it.
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_FrameRateVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public FrameRateProxy this[int index]  => getitem(index);

  /// <summary>
  /// size returns uint, and this cast gives the int count that the enumerator compares indexes
  /// against.
  /// </summary>
  public int Count => (int)size();

  IEnumerator<FrameRateProxy> IEnumerable<FrameRateProxy>.GetEnumerator() {
    return new FrameRateVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new FrameRateVectorEnumerator(this);
  }

  public FrameRateVectorEnumerator GetEnumerator() {
    return new FrameRateVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class FrameRateVectorEnumerator : IEnumerator<FrameRateProxy>
    , System.Collections.IEnumerator
    {
    private FrameRateVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public FrameRateVectorEnumerator(FrameRateVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public FrameRateProxy Current {
      get {
        // An index of -1 is the state after construction, Reset or Dispose, before any successful
        // MoveNext.
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (FrameRateProxy)currentObject;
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
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        // The item is fetched once here and cached, so Current returns it without reading the item
        // again, although it still queries Count.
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

  public uint size() {
    uint ret = NativeMethods.FrameRateVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public FrameRateProxy getitem(int index) {
    // No managed bounds check is made, so an out-of-range index is left to the native call and the
    // pending-exception check.
    int ret = NativeMethods.FrameRateVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (FrameRateProxy)ret;
  }

  public FrameRateVector() : this(NativeMethods.new_FrameRateVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
}
}
