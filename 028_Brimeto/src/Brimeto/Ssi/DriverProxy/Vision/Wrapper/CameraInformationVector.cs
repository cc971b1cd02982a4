/*
 * Exposes a native vector of CameraInformationProxy values as a read-only managed collection that
 * can be indexed, counted and enumerated. Count and the indexer call NativeMethods through the
 * stored handle, and after each native call NativeExceptionHelper.Pending is checked so that a
 * native failure surfaces as a managed exception. The nested enumerator copies nothing up front
 * and asks Count and the indexer on every step. The native vector is deleted only by an owning
 * instance, from Dispose or from the finalizer.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class CameraInformationVector : IEnumerable<CameraInformationProxy> , IEnumerable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the garbage collector until a native call that
  /// received the pointer returns.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CameraInformationVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CameraInformationVector obj) {
    // A null wrapper becomes a zero pointer, so callers can pass null through to native code
    // without it being dereferenced here.
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CameraInformationVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so even if that call throws, a later Dispose
          // only zeroes the handle and never deletes twice.
          swigCMemOwn = false;
          NativeMethods.delete_CameraInformationVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public CameraInformationProxy this[int index]  => getitem(index);

  public int Count => (int)size();

  IEnumerator<CameraInformationProxy> IEnumerable<CameraInformationProxy>.GetEnumerator() {
    return new CameraInformationVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new CameraInformationVectorEnumerator(this);
  }

  public CameraInformationVectorEnumerator GetEnumerator() {
    return new CameraInformationVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class CameraInformationVectorEnumerator : IEnumerator<CameraInformationProxy>
    , System.Collections.IEnumerator
    {
    private CameraInformationVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public CameraInformationVectorEnumerator(CameraInformationVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public CameraInformationProxy Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // MoveNext never moves the index past Count - 1, so this fires only if the vector shrank
        // after the last MoveNext, for example if Count falls from 3 to 1 while the index is 2.
        if (currentIndex > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (CameraInformationProxy)currentObject;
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
    uint ret = NativeMethods.CameraInformationVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public CameraInformationProxy getitem(int index) {
    int ret = NativeMethods.CameraInformationVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (CameraInformationProxy)ret;
  }

  public CameraInformationVector() : this(NativeMethods.new_CameraInformationVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
}
}
