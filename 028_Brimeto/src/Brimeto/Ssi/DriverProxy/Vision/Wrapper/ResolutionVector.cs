/*
 * Presents a native vector of ResolutionProxy items as a read-only managed collection, reading its
 * size and items through NativeMethods and rethrowing any pending native error after each call.
 * The indexer and Count forward to getitem and size, and the nested enumerator walks indices
 * upward from zero through them. Each foreach step therefore crosses into native code twice.
 * Native memory is released by Dispose, or by the finalizer, only when this wrapper owns the
 * pointer.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class ResolutionVector : global::System.Collections.Generic.IEnumerable<ResolutionProxy>
 {
  /// <summary>
  /// Handle to the native vector; after Dispose it holds IntPtr.Zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native vector, as after the public constructor; it is
  /// cleared before deletion so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal ResolutionVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, so callers can pass a missing vector to native code without
  /// checking it first.
  /// </summary>
  internal static HandleRef GetCPtr(ResolutionVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ResolutionVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_ResolutionVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ResolutionProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<ResolutionProxy> global::System.Collections.Generic.IEnumerable<ResolutionProxy>.GetEnumerator() {
    return new ResolutionVectorEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new ResolutionVectorEnumerator(this);
  }

  /// <summary>
  /// This public, class-typed GetEnumerator lets foreach bind directly, without going through the
  /// explicit interface versions above, which build the same enumerator.
  /// </summary>
  public ResolutionVectorEnumerator GetEnumerator() {
    return new ResolutionVectorEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class ResolutionVectorEnumerator : global::System.Collections.Generic.IEnumerator<ResolutionProxy>
,   global::System.Collections.IEnumerator
   {
    private ResolutionVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public ResolutionVectorEnumerator(ResolutionVector collection) {
      collectionRef = collection;
      // -1 marks the position before the first item; the first successful MoveNext sets it to 0.
      currentIndex = -1;
      currentObject = null;
    }

    public ResolutionProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Count is read again here, so this fires only if the vector shrank after the last
        // MoveNext: with 3 items and the index at 2, a native removal down to 2 items makes
        // Current throw instead of returning the cached item.
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (ResolutionProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // Size is re-read on every step, so items appended natively during enumeration are still
      // visited; when the move fails, the index stays where it was.
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        // The item is fetched once here and cached, so repeated reads of Current make no native
        // call.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }

    public void Dispose() {
        // Resets only the position; the vector itself is neither disposed nor released.
        currentIndex = -1;
        currentObject = null;
    }
}

  public uint size() {
    uint ret = NativeMethods.ResolutionVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public ResolutionProxy getitem(int index) {
    ResolutionProxy ret = (ResolutionProxy)NativeMethods.ResolutionVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a fresh native vector that this wrapper owns and deletes on Dispose.
  /// </summary>
  public ResolutionVector() : this(NativeMethods.new_ResolutionVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
