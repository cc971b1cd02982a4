/*
 * Exposes a native vector of display-element types to .NET as a read-only, enumerable collection.
 * Every member calls TotalStationTargets.NativeBindings and then rethrows any exception left
 * pending by the native side. A pointer and an ownership flag decide whether Dispose or the
 * finalizer deletes the native vector, and the public constructor always creates an owned one.
 * Enumeration goes through the indexer, so each element is fetched from native code as the
 * enumerator advances.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{

using System;
using System.Runtime.InteropServices;

using System;
using System.Collections;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;

public class DisplayElementTypeVector : System.Collections.Generic.IEnumerable<DisplayElementTypeProxy> {
  private HandleRef swigCPtr;
  /// <summary>
  /// Only an owning wrapper deletes the native vector; the flag is cleared first, so deletion
  /// happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal DisplayElementTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(DisplayElementTypeVector obj) {
    // Passing null yields a zero handle, so native calls receive a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DisplayElementTypeVector() {
	  Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes Dispose calls on the same instance, and SuppressFinalize stops the
    // finalizer from running Dispose again.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        TotalStationTargets.NativeBindings.delete_DisplayElementTypeVector(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public DisplayElementTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // The native size is unsigned and is cast to int here.
      return (int)size();
    }
  }

  public DisplayElementTypeVectorEnumerator GetEnumerator() {
    return new DisplayElementTypeVectorEnumerator(this);
  }

  System.Collections.Generic.IEnumerator<DisplayElementTypeProxy> System.Collections.Generic.IEnumerable<DisplayElementTypeProxy>.GetEnumerator()
  {
    return new DisplayElementTypeVectorEnumerator(this);
  }

  IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new DisplayElementTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class DisplayElementTypeVectorEnumerator : System.Collections.Generic.IEnumerator<DisplayElementTypeProxy>, IDisposable, System.Collections.IEnumerator {
    private DisplayElementTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public DisplayElementTypeVectorEnumerator(DisplayElementTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public DisplayElementTypeProxy Current {
      get {
        // -1 means MoveNext has not yet succeeded. The next check compares against a freshly read
        // Count, so it fires only if the native vector has shrunk below the current index.
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (DisplayElementTypeProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        // The item is cached here, so Current returns it without fetching the element again.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    /// <summary>
    /// Returns to the before-first state, so the next MoveNext starts again at index 0.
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
    uint ret = TotalStationTargets.NativeBindings.DisplayElementTypeVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public DisplayElementTypeProxy getitem(int index) {
    DisplayElementTypeProxy ret = (DisplayElementTypeProxy)TotalStationTargets.NativeBindings.DisplayElementTypeVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Allocates a native vector that this wrapper owns, then rethrows any native error raised during
  /// creation.
  /// </summary>
  public DisplayElementTypeVector() : this(TotalStationTargets.NativeBindings.new_DisplayElementTypeVector(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
