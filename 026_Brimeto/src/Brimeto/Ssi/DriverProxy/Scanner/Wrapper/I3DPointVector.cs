/*
 * Wraps a native vector of 3D points as a read-only, enumerable .NET collection. Count and the
 * indexer go through size() and getitem(). Each of those makes a native call and then rethrows any
 * exception the native side left pending. Items come back as new I3DPointProxy objects built over
 * the native pointer with false passed as the second argument. Native memory is deleted only by
 * this wrapper's Dispose, and only when the wrapper owns its pointer. Dispose runs either
 * explicitly or from the finalizer.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

using System.Collections;
using System.Collections.Generic;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

public class I3DPointVector : IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy>, IEnumerable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// The HandleRef ties the raw pointer to this wrapper, which keeps the wrapper alive during
  /// native calls. cMemoryOwn decides whether Dispose deletes the native vector.
  /// </summary>
  internal I3DPointVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(I3DPointVector obj) {
    // A null wrapper maps to a zero handle, so null can be passed to native calls.
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~I3DPointVector() {
    Dispose();
  }

  public virtual void Dispose() {
    // Ownership is cleared before the delete and the handle is then zeroed, so a repeated call
    // deletes nothing.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScannerWrapperPINVOKE.delete_I3DPointVector(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // size() returns a uint, and this unchecked cast turns values above int.MaxValue negative.
      return (int)size();
    }
  }

  IEnumerator<I3DPointProxy> IEnumerable<I3DPointProxy>.GetEnumerator() {
    return new I3DPointVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new I3DPointVectorEnumerator(this);
  }

  public I3DPointVectorEnumerator GetEnumerator() {
    return new I3DPointVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class I3DPointVectorEnumerator : IEnumerator<I3DPointProxy>, IDisposable, IEnumerator {
    private I3DPointVector collectionRef;

    public I3DPointVectorEnumerator(I3DPointVector collection) {
      collectionRef = collection;
      index = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy Current {
      get {
        if (index == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Count is read again here, so a vector that shrank below index+1 makes Current throw.
        if (index > collectionRef.Count - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        return (I3DPointProxy)currentObject;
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
      // With Count 2, index moves from -1 to 0 and then to 1. On the third call 2<2 is false, so
      // index stays at 1 and false is returned.
      bool moveOkay = (index+1 < size);
      if (moveOkay) {
        index++;
        currentObject = collectionRef[index];
      }
      return moveOkay;
    }

    public void Reset() {
      index = -1;
      currentObject = null;
    }

    public void Dispose() {
      index = -1;
      currentObject = null;
    }

    private int index;
    private object currentObject;
  }

  public uint size() {
    uint ret = ScannerWrapperPINVOKE.I3DPointVector_size(swigCPtr);
    if (ScannerWrapperPINVOKE.SWIGPendingException.Pending) throw ScannerWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy getitem(int index) {
    global::System.IntPtr cPtr = ScannerWrapperPINVOKE.I3DPointVector_getitem(swigCPtr, index);
    // A zero native pointer becomes null rather than a proxy.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy(cPtr, false);
    if (ScannerWrapperPINVOKE.SWIGPendingException.Pending) throw ScannerWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates an empty native vector that this wrapper owns and later deletes.
  /// </summary>
  public I3DPointVector() : this(ScannerWrapperPINVOKE.new_I3DPointVector(), true) {
    if (ScannerWrapperPINVOKE.SWIGPendingException.Pending) throw ScannerWrapperPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
