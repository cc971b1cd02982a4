/*
 * Wraps a native vector of capture parameters as a read-only C# collection that can be indexed,
 * counted and enumerated. Each instance holds a native pointer and an ownership flag. Dispose, or
 * the finalizer, releases the native vector only when this wrapper owns it, and always clears the
 * pointer afterwards. Count and the indexer call size and getitem, which query native code on
 * every call and rethrow any exception it left pending. The nested enumerator steps through
 * indices from zero using the indexer, so each step is a native call that sees the vector's
 * current size.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class IVideoCaptureParameterVector : IEnumerable<IVideoCaptureParameterProxy>, IEnumerable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer; cMemoryOwn decides whether Dispose deletes the native
  /// vector.
  /// </summary>
  internal IVideoCaptureParameterVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(IVideoCaptureParameterVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IVideoCaptureParameterVector() {
    Dispose();
  }

  /// <summary>
  /// Clearing the ownership flag before the delete, under the instance lock, stops a second Dispose
  /// or the finalizer from deleting the same native vector twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_IVideoCaptureParameterVector(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public IVideoCaptureParameterProxy this[int index] { get { return getitem(index); } }

  /// <summary>
  /// The native unsigned size is cast to int, so a size above int.MaxValue would become negative.
  /// </summary>
  public int Count { get { return (int)size(); } }

  IEnumerator<IVideoCaptureParameterProxy> IEnumerable<IVideoCaptureParameterProxy>.GetEnumerator() {
  return new IVideoCaptureParameterVectorEnumerator(this);
  }
  
  IEnumerator IEnumerable.GetEnumerator() {
    return new IVideoCaptureParameterVectorEnumerator(this);
  }

  public IVideoCaptureParameterVectorEnumerator GetEnumerator() {
    return new IVideoCaptureParameterVectorEnumerator(this);
  }

  public uint size() {
    uint ret = NativeMethods.IVideoCaptureParameterVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public IVideoCaptureParameterProxy getitem(int index) {
    IntPtr cPtr = NativeMethods.IVideoCaptureParameterVector_getitem(swigCPtr, index);
    // Items are wrapped without ownership of the native element, and a zero pointer gives null.
    // The pending-exception check runs after wrapping, so a native error still throws.
    IVideoCaptureParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new IVideoCaptureParameterProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a new native vector that this wrapper owns.
  /// </summary>
  public IVideoCaptureParameterVector() : this(NativeMethods.new_IVideoCaptureParameterVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
  
  public sealed class IVideoCaptureParameterVectorEnumerator : System.Collections.Generic.IEnumerator<IVideoCaptureParameterProxy>,  System.IDisposable , System.Collections.IEnumerator {
    public IVideoCaptureParameterVectorEnumerator(IVideoCaptureParameterVector collection) {
      this.collection = collection;
      currentIndex = -1;
      currentObject = null;
    }
    
    public IVideoCaptureParameterProxy Current {
      get {
        // currentIndex is -1 before the first MoveNext and after Reset or Dispose.
        if(currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Count is read again here, so if the native vector shrinks after a MoveNext, Current
        // throws even though currentObject is still set.
        if (currentIndex > collection.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (IVideoCaptureParameterProxy)currentObject;
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }
    
    public bool MoveNext() {
      int size = this.collection.Count;
      // Example: with Count 3 and currentIndex 2, the test 3 < 3 is false, so the index stays at 2
      // and false is returned.
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        currentObject = this.collection[currentIndex];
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

    private IVideoCaptureParameterVector collection;
    private int currentIndex;
    private object currentObject;
  }
}

}
