/*
 * Read-only managed view of a native vector of image capture parameters. Count and the indexer
 * call the native size and getitem functions on each use. The nested enumerator walks indices from
 * zero up to Count minus one through them. Items come back as non-owning wrappers, so disposing
 * one does not run delete_IImageCaptureParameterProxy on an element the vector holds.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class IImageCaptureParameterVector : global::System.Collections.Generic.IEnumerable<IImageCaptureParameterProxy>
{
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native vector.
  /// </summary>
  protected bool swigCMemOwn;

  internal IImageCaptureParameterVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IImageCaptureParameterVector obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IImageCaptureParameterVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IImageCaptureParameterVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }
  /// <summary>
  /// No bounds check is made here; the index goes straight to getitem.
  /// </summary>
  public IImageCaptureParameterProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // The native size is unsigned and is cast to int.
      return (int)Size();
    }
  }

  System.Collections.Generic.IEnumerator<IImageCaptureParameterProxy> System.Collections.Generic.IEnumerable<IImageCaptureParameterProxy>.GetEnumerator() {
    return new IImageCaptureParameterVectorEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IImageCaptureParameterVectorEnumerator(this);
  }

  public IImageCaptureParameterVectorEnumerator GetEnumerator() {
    return new IImageCaptureParameterVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class IImageCaptureParameterVectorEnumerator : global::System.Collections.Generic.IEnumerator<IImageCaptureParameterProxy>
    , global::System.IDisposable, global::System.Collections.IEnumerator
  {
    private IImageCaptureParameterVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public IImageCaptureParameterVectorEnumerator(IImageCaptureParameterVector collection) {
      collectionRef = collection;
      // -1 means before the first item, so MoveNext must be called before Current.
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public IImageCaptureParameterProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Count is read again here, so the check follows the vector's current native size.
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (IImageCaptureParameterProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // Size is re-read on each step; with Count 3 the index goes 0, 1, 2, and the fourth call
      // returns false, leaving the index at 2.
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        // Each step fetches a fresh wrapper from native code and caches it, so Current makes no
        // native call.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }

    /// <summary>
    /// Resets the position as Reset does; the vector itself is left untouched.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public uint Size() {
    uint ret = NativeMethods.IImageCaptureParameterVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public IImageCaptureParameterProxy getitem(int index) {
    global::System.IntPtr cPtr = NativeMethods.IImageCaptureParameterVector_getitem(swigCPtr, index);
    // A zero pointer gives null; otherwise the wrapper does not own the item. The pending-error
    // check runs after the wrapper is built.
    IImageCaptureParameterProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new IImageCaptureParameterProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// A vector built here is owned and deleted on Dispose; one built by the internal constructor
  /// owns its pointer only if asked to.
  /// </summary>
  public IImageCaptureParameterVector() : this(NativeMethods.new_IImageCaptureParameterVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
