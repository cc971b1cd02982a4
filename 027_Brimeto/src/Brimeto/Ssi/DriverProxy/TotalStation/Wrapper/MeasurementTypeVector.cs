/*
 * Exposes a native list of measurement types as a read-only managed sequence. Count and the
 * indexer each make a fresh native call through size and getitem. The nested enumerator walks
 * indices 0 to Count-1 through the indexer, so foreach makes one native read per element. A
 * pending native exception is thrown after each call. The native list is freed by Dispose or the
 * finalizer when this wrapper owns it.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;

public class MeasurementTypeVector : IEnumerable<MeasurementTypeProxy>
 {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MeasurementTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so native functions receive a null pointer rather than a
  /// managed NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef GetCPtr(MeasurementTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MeasurementTypeVector() {
    Dispose();
  }

  /// <summary>
  /// The class does not list IDisposable, so this runs by a direct call or from the finalizer. The
  /// cleared ownership flag and the zeroed handle stop a second delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_MeasurementTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public MeasurementTypeProxy this[int index]  {
    get  {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // Narrows the native unsigned size to int.
      return (int)size();
    }
  }

  IEnumerator<MeasurementTypeProxy> IEnumerable<MeasurementTypeProxy>.GetEnumerator() {
    return new MeasurementTypeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new MeasurementTypeVectorEnumerator(this);
  }

  public MeasurementTypeVectorEnumerator GetEnumerator() {
    return new MeasurementTypeVectorEnumerator(this);
  }

  public sealed class MeasurementTypeVectorEnumerator : IEnumerator<MeasurementTypeProxy>
  , System.Collections.IEnumerator
   {
     private MeasurementTypeVector collectionRef;
     private int currentIndex;
     private object currentObject;

     public MeasurementTypeVectorEnumerator(MeasurementTypeVector collection) {
       collectionRef = collection;
       // -1 means not started, so Current throws until MoveNext succeeds.
       currentIndex = -1;
       currentObject = null;
     }

     public MeasurementTypeProxy Current {
       get {
         if (currentIndex == -1)
           throw new System.InvalidOperationException("Enumeration not started.");
         if (currentIndex > collectionRef.Count - 1)
           throw new System.InvalidOperationException("Enumeration finished.");
         return (MeasurementTypeProxy)currentObject;
       }
     }
     object System.Collections.IEnumerator.Current {
       get {
         return Current;
       }
     }

     /// <summary>
     /// Count is re-read on every call. For example, with 3 items the index moves -1→0→1→2, and the
     /// fourth call finds 3 &lt; 3 false, returns false and leaves the index at 2. With 0 items the
     /// first call returns false.
     /// </summary>
     public bool MoveNext() {
       int size = collectionRef.Count;
       bool moveOkay = (currentIndex+1 < size) && (size > 0);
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
    uint ret = NativeBindings.MeasurementTypeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public MeasurementTypeProxy getitem(int index) {
    int ret = NativeBindings.MeasurementTypeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (MeasurementTypeProxy)ret;
  }

  public MeasurementTypeVector() : this(NativeBindings.new_MeasurementTypeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
