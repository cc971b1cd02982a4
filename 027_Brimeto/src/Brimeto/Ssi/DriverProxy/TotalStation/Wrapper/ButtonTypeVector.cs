/*
 * Wraps a native vector of button-type items so .NET code can count, index and enumerate it, and
 * forwards every operation through TotalStationTargets.NativeBindings. The wrapper keeps a native
 * pointer and an ownership flag, and Dispose or the finalizer deletes only a pointer it owns.
 * After each native call, any pending native exception is rethrown, so errors appear at the .NET
 * call site. The nested enumerator fetches items one at a time through the indexer.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{

using System;
using System.Runtime.InteropServices;

using System;
using System.Collections;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;

public class ButtonTypeVector : System.Collections.Generic.IEnumerable<ButtonTypeProxy> {
  /// <summary>
  /// HandleRef keeps this wrapper reachable until each native call that receives it has finished.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native vector; Dispose clears it before deleting, so a
  /// second Dispose does not delete again.
  /// </summary>
  protected bool swigCMemOwn;

  internal ButtonTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(ButtonTypeVector obj) {
    // A null wrapper becomes a zero handle, so native code receives a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ButtonTypeVector() {
	  Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        TotalStationTargets.NativeBindings.delete_ButtonTypeVector(swigCPtr);
      }
      // The handle is zeroed even when the pointer was not owned, so later calls on a disposed
      // wrapper pass a null pointer.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public ButtonTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  public ButtonTypeVectorEnumerator GetEnumerator() {
    return new ButtonTypeVectorEnumerator(this);
  }

  System.Collections.Generic.IEnumerator<ButtonTypeProxy> System.Collections.Generic.IEnumerable<ButtonTypeProxy>.GetEnumerator()
  {
    return new ButtonTypeVectorEnumerator(this);
  }

  IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new ButtonTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  public sealed class ButtonTypeVectorEnumerator : System.Collections.Generic.IEnumerator<ButtonTypeProxy>, IDisposable, System.Collections.IEnumerator {
    private ButtonTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public ButtonTypeVectorEnumerator(ButtonTypeVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public ButtonTypeProxy Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (ButtonTypeProxy)currentObject;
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
      // Count is read again on every step. With two items, successive calls move currentIndex from
      // -1 to 0 and then to 1, and the third call returns false without changing it.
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
    // Each size query goes to native code, and the next line rethrows any error that native code
    // left pending.
    uint ret = TotalStationTargets.NativeBindings.ButtonTypeVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public ButtonTypeProxy getitem(int index) {
    ButtonTypeProxy ret = (ButtonTypeProxy)TotalStationTargets.NativeBindings.ButtonTypeVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public ButtonTypeVector() : this(TotalStationTargets.NativeBindings.new_ButtonTypeVector(), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

}

}
