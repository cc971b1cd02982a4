/*
 * Gives managed code read-only, indexed and enumerable access to a native list of radio modes.
 * Each element read calls getitem, which fetches an int from native code and casts it to
 * RadioModeProxy. The enumerator steps through positions 0 to Count-1 through the indexer. After
 * each native call, a pending native exception is thrown if one was set. The wrapper frees the
 * native list in Dispose or its finalizer when it owns it.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;

public class RadioModeVector : IEnumerable<RadioModeProxy>
 {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native list; the public constructor passes
  /// true.
  /// </summary>
  internal RadioModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(RadioModeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RadioModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_RadioModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// No bounds check happens here; the index goes straight to native getitem.
  /// </summary>
  public RadioModeProxy this[int index]  {
    get  {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  IEnumerator<RadioModeProxy> IEnumerable<RadioModeProxy>.GetEnumerator() {
    return new RadioModeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new RadioModeVectorEnumerator(this);
  }

  public RadioModeVectorEnumerator GetEnumerator() {
    return new RadioModeVectorEnumerator(this);
  }

  /// <summary>
  /// Holds only a position and the last item read; the vector itself holds the data.
  /// </summary>
  public sealed class RadioModeVectorEnumerator : IEnumerator<RadioModeProxy>
  , System.Collections.IEnumerator
   {
     private RadioModeVector collectionRef;
     private int currentIndex;
     private object currentObject;

     public RadioModeVectorEnumerator(RadioModeVector collection) {
       collectionRef = collection;
       currentIndex = -1;
       currentObject = null;
     }

     public RadioModeProxy Current {
       get {
         if (currentIndex == -1)
           throw new System.InvalidOperationException("Enumeration not started.");
         if (currentIndex > collectionRef.Count - 1)
           throw new System.InvalidOperationException("Enumeration finished.");
         return (RadioModeProxy)currentObject;
       }
     }
     object System.Collections.IEnumerator.Current {
       get {
         return Current;
       }
     }

     public bool MoveNext() {
       int size = collectionRef.Count;
       bool moveOkay = (currentIndex+1 < size) && (size > 0);
       if (moveOkay) {
         currentIndex++;
         currentObject = collectionRef[currentIndex];
       }
       return moveOkay;
     }

     /// <summary>
     /// Returns to the pre-start state, so the next MoveNext yields index 0 again.
     /// </summary>
     public void Reset() {
       currentIndex = -1;
       currentObject = null;
     }

     /// <summary>
     /// Releases nothing native; it only resets the position, as Reset does.
     /// </summary>
     public void Dispose() {
       currentIndex = -1;
       currentObject = null;
    }
  }

  public uint size() {
    uint ret = NativeBindings.RadioModeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public RadioModeProxy getitem(int index) {
    int ret = NativeBindings.RadioModeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (RadioModeProxy)ret;
  }

  /// <summary>
  /// A native error during creation is thrown here, after the chained constructor has already
  /// stored the pointer as owned.
  /// </summary>
  public RadioModeVector() : this(NativeBindings.new_RadioModeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
