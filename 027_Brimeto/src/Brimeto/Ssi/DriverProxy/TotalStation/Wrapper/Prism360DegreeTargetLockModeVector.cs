/*
 * Presents a native list of 360-degree prism target lock modes as an enumerable of
 * Prism360DegreeTargetLockModeProxy. Nothing is cached: Count calls size and the indexer calls
 * getitem every time, and the nested enumerator moves through indices using those two members. The
 * public constructor creates a native list owned by this wrapper. Errors reported by native code
 * surface through the NativeBindings.PendingException check after each call.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TotalStationTargets;

public class Prism360DegreeTargetLockModeVector : IEnumerable<Prism360DegreeTargetLockModeProxy>
 {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Prism360DegreeTargetLockModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null maps to a zero handle, so the native function gets a null pointer for it.
  /// </summary>
  internal static HandleRef GetCPtr(Prism360DegreeTargetLockModeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Prism360DegreeTargetLockModeVector() {
    Dispose();
  }

  /// <summary>
  /// Also reached from the finalizer. SuppressFinalize afterwards stops a second run after an
  /// explicit call.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_Prism360DegreeTargetLockModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Prism360DegreeTargetLockModeProxy this[int index]  {
    get  {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // size is unsigned; this cast gives the int that MoveNext and Current compare against.
      return (int)size();
    }
  }

  IEnumerator<Prism360DegreeTargetLockModeProxy> IEnumerable<Prism360DegreeTargetLockModeProxy>.GetEnumerator() {
    return new Prism360DegreeTargetLockModeVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new Prism360DegreeTargetLockModeVectorEnumerator(this);
  }

  /// <summary>
  /// This public typed overload lets foreach bind to the sealed enumerator directly, while the two
  /// explicit ones serve callers that use the interfaces.
  /// </summary>
  public Prism360DegreeTargetLockModeVectorEnumerator GetEnumerator() {
    return new Prism360DegreeTargetLockModeVectorEnumerator(this);
  }

  public sealed class Prism360DegreeTargetLockModeVectorEnumerator : IEnumerator<Prism360DegreeTargetLockModeProxy>
  , System.Collections.IEnumerator
   {
     private Prism360DegreeTargetLockModeVector collectionRef;
     private int currentIndex;
     private object currentObject;

     public Prism360DegreeTargetLockModeVectorEnumerator(Prism360DegreeTargetLockModeVector collection) {
       collectionRef = collection;
       currentIndex = -1;
       currentObject = null;
     }

     public Prism360DegreeTargetLockModeProxy Current {
       get {
         if (currentIndex == -1)
           throw new System.InvalidOperationException("Enumeration not started.");
         // Count is read again here, so this throws only if the list has shrunk below the current
         // index. After MoveNext returns false the index stays on the last item, so Current still
         // returns it.
         if (currentIndex > collectionRef.Count - 1)
           throw new System.InvalidOperationException("Enumeration finished.");
         return (Prism360DegreeTargetLockModeProxy)currentObject;
       }
     }
     object System.Collections.IEnumerator.Current {
       get {
         return Current;
       }
     }

     public bool MoveNext() {
       int size = collectionRef.Count;
       // With 2 items, successive calls move the index to 0 and then 1; the third call finds 2 < 2
       // false.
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
    uint ret = NativeBindings.Prism360DegreeTargetLockModeVector_size(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public Prism360DegreeTargetLockModeProxy getitem(int index) {
    int ret = NativeBindings.Prism360DegreeTargetLockModeVector_getitem(swigCPtr, index);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    // The native int is cast to the enum without checking that it names a defined member.
    return (Prism360DegreeTargetLockModeProxy)ret;
  }

  public Prism360DegreeTargetLockModeVector() : this(NativeBindings.new_Prism360DegreeTargetLockModeVector(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
