/*
 * Wraps a native vector of stream-mode values behind an opaque pointer and exposes it as a
 * read-only, indexable, enumerable collection. Count and the indexer forward to size and getitem.
 * Each of those calls into NativeMethods and then rethrows any exception the native side left
 * pending. The nested enumerator walks the vector by index through the indexer, so every step
 * costs native calls. Dispose, called directly or from the finalizer, releases the native vector
 * only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
using System.Collections;
using System.Collections.Generic;
 

 public class VideoStreamModeVector : IEnumerable<VideoStreamModeProxy> 
  , IEnumerable
 {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper is responsible for deleting the native vector.
  /// </summary>
  protected bool swigCMemOwn;

  internal VideoStreamModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the native function receives a null pointer and no
  /// NullReferenceException is raised here.
  /// </summary>
  internal static HandleRef GetCPtr(VideoStreamModeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VideoStreamModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so a second Dispose, from the finalizer or a caller, cannot
          // delete the same vector twice.
          swigCMemOwn = false;
          NativeMethods.delete_VideoStreamModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public VideoStreamModeProxy this[int index]  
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
      // The native size is unsigned, and this unchecked cast turns a size above int.MaxValue into
      // a negative number.
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<VideoStreamModeProxy> System.Collections.Generic.IEnumerable<VideoStreamModeProxy>.GetEnumerator() {
    return new VideoStreamModeVectorEnumerator(this);
  }
  
  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new VideoStreamModeVectorEnumerator(this);
  }

  public VideoStreamModeVectorEnumerator GetEnumerator() {
    return new VideoStreamModeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class VideoStreamModeVectorEnumerator : System.Collections.Generic.IEnumerator<VideoStreamModeProxy> 
    , System.Collections.IEnumerator
   {
    private VideoStreamModeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public VideoStreamModeVectorEnumerator(VideoStreamModeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public VideoStreamModeProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (VideoStreamModeProxy)currentObject;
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
      // Count is read again on every step. With Count 2, the first two calls move the index from
      // -1 to 0 and then to 1, each returning true; the third finds 2 < 2 false and returns false.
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
    uint ret = NativeMethods.VideoStreamModeVector_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public VideoStreamModeProxy getitem(int index) {
    int ret = NativeMethods.VideoStreamModeVector_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (VideoStreamModeProxy)ret;
  }

  /// <summary>
  /// Adopts the pointer from the native constructor as owned, so Dispose will delete it.
  /// </summary>
  public VideoStreamModeVector() : this(NativeMethods.new_VideoStreamModeVector(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
