/*
 * Presents a native vector of panoramic capture parameters as a read-only enumerable. Count and
 * the indexer call the native size and getitem each time they are used. The nested enumerator
 * walks the indices through them and caches only the current item. Items come back as non-owning
 * proxies.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using global::CaptureParameters;

public class IPanoramicCaptureParameterVector :  IEnumerable<IPanoramicCaptureParameterProxy>
    {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for vectors created on this side, in which case Dispose deletes the native vector.
  /// </summary>
  protected bool swigCMemOwn;

  internal IPanoramicCaptureParameterVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPointer(IPanoramicCaptureParameterVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPanoramicCaptureParameterVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IPanoramicCaptureParameterVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

    public IPanoramicCaptureParameterProxy this[int index]  {
      get {
        // The index goes straight to native code with no managed bounds check.
        return getitem(index);
      }
  }

    public int Count {
      get {
        // The unsigned native size is cast to int.
        return (int)size();
      }
    }

/// <summary>
/// foreach binds to this public method and gets the concrete enumerator type.
/// </summary>
public IPanoramicCaptureParameterVectorEnumerator GetEnumerator() {
      return new IPanoramicCaptureParameterVectorEnumerator(this);
    }

    IEnumerator<IPanoramicCaptureParameterProxy> IEnumerable<IPanoramicCaptureParameterProxy>.GetEnumerator() {
      return new IPanoramicCaptureParameterVectorEnumerator(this);
    }
    IEnumerator IEnumerable.GetEnumerator() {
      return new IPanoramicCaptureParameterVectorEnumerator(this);
    }

    public sealed class IPanoramicCaptureParameterVectorEnumerator : IEnumerator<IPanoramicCaptureParameterProxy> {
      private IPanoramicCaptureParameterVector collectionRef;
      private int currentIndex;
      private object currentObject;

      public IPanoramicCaptureParameterVectorEnumerator(IPanoramicCaptureParameterVector collection) {
        collectionRef = collection;
        // -1 marks the position before the first element, which Current rejects.
        currentIndex = -1;
        currentObject = null;
      }

      public IPanoramicCaptureParameterProxy Current {
        get {
          if (currentIndex == -1)
              throw new InvalidOperationException("Enumeration not started.");
          // MoveNext never moves past Count - 1, so this throws only if the vector shrinks after
          // the last move.
          if (currentIndex > collectionRef.Count - 1)
            throw new InvalidOperationException("Enumeration finished.");
          return (IPanoramicCaptureParameterProxy)currentObject;
        }
    }

      object IEnumerator.Current {
        get {
          return Current;
        }
      }

      public bool MoveNext() {
        int size = collectionRef.Count;
        // Count is read on every call. With Count 2, the calls return true, true and then false,
        // and the index stays at 1.
        bool moveOkay = (currentIndex + 1 < size) ? true : false;
        if (moveOkay) {
          currentIndex++;
          // Each step fetches a new proxy through the indexer.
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
    uint ret = NativeMethods.IPanoramicCaptureParameterVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public IPanoramicCaptureParameterProxy getitem(int index) {
    IntPtr cPtr = NativeMethods.IPanoramicCaptureParameterVector_getitem(swigCPtr, index);
    // The proxy is non-owning, so disposing it leaves the element in the vector. A zero pointer
    // gives null.
    IPanoramicCaptureParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new IPanoramicCaptureParameterProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a new native vector that this proxy owns and deletes on Dispose.
  /// </summary>
  public IPanoramicCaptureParameterVector() : this(NativeMethods.new_IPanoramicCaptureParameterVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
