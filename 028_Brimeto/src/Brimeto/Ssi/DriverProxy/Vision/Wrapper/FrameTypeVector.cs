/*
 * Wraps a native vector whose elements are the shared FrameTypeProxy type from the Common wrapper
 * namespace, giving managed code indexed access, a count and foreach support. Reads go through
 * NativeMethods with the stored handle and rethrow any native error pending in
 * NativeExceptionHelper. The nested enumerator pulls one element per MoveNext through the indexer.
 * Disposing the vector during a loop leaves the enumerator calling native code with a zero handle.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class FrameTypeVector : IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy> , IEnumerable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FrameTypeVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FrameTypeVector obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an owning instance that was never disposed still deletes its
  /// native vector when it is collected.
  /// </summary>
  ~FrameTypeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_FrameTypeVector(swigCPtr);
        }
        // The handle is zeroed for non-owning wrappers too, so after Dispose no instance points at
        // the native vector any longer.
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy this[int index]  => getitem(index);

  public int Count => (int)size();

  IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy> IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy>.GetEnumerator() {
    return new FrameTypeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new FrameTypeVectorEnumerator(this);
  }

  public FrameTypeVectorEnumerator GetEnumerator() {
    return new FrameTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class FrameTypeVectorEnumerator : IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy>
    , System.Collections.IEnumerator
    {
    private FrameTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public FrameTypeVectorEnumerator(FrameTypeVector collection) {
      // Holding the vector reference keeps the wrapper, and with it the native memory, from being
      // finalized while the enumerator is reachable.
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy)currentObject;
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
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Returns to the state before enumeration started, so the next MoveNext begins again at index
    /// 0.
    /// </summary>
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
    uint ret = NativeMethods.FrameTypeVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy getitem(int index) {
    int ret = NativeMethods.FrameTypeVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // The int from native code is converted to the element type by an explicit cast.
    return (Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy)ret;
  }

  /// <summary>
  /// Allocates a new native vector and marks it as owned; if the native call flags an error, the
  /// exception is thrown after the handle has already been stored.
  /// </summary>
  public FrameTypeVector() : this(NativeMethods.new_FrameTypeVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
}
}
