/*
 * Presents a native list of turn-to feature types as a read-only .NET collection with an indexer,
 * Count and foreach support. Count and the indexer call size and getitem, which query the native
 * list on each access and throw any exception native code left pending for this thread. The nested
 * enumerator walks indices 0 to Count-1. It rereads Count on every MoveNext and caches the element
 * it fetched, so Current makes no native call. Dispose and the finalizer free the native list only
 * when swigCMemOwn is set.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
  using System;
  using System.Runtime.InteropServices;
  using System.Collections;
  using System.Collections.Generic;
  using TotalStationTargets;
  
  public class TurnToFeatureTypeVector : IEnumerable<TurnToFeatureTypeProxy> {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    
    protected bool swigCMemOwn;
    
    internal TurnToFeatureTypeVector(nint cPtr, bool cMemoryOwn) {
      this.swigCMemOwn = cMemoryOwn;
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }
    
    internal static System.Runtime.InteropServices.HandleRef GetCPtr(TurnToFeatureTypeVector obj) {
      if ((object)(obj) is not null) {
        return obj.swigCPtr;
      }
      else {
        return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
    }
    
    ~TurnToFeatureTypeVector() {
      this.Dispose();
    }
    
    public virtual void Dispose() {
      lock(this) {
        if((System.IntPtr)(this.swigCPtr.Handle) != System.IntPtr.Zero) {
          if(this.swigCMemOwn) {
            this.swigCMemOwn = false;
            NativeBindings.delete_TurnToFeatureTypeVector(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
      }
    }
    
    public TurnToFeatureTypeProxy this[int index]  {
      get {
        return getitem(index);
      }
    }

    public int Count {
      get {
        return (int)size();
      }
    }
    
    IEnumerator<TurnToFeatureTypeProxy> IEnumerable<TurnToFeatureTypeProxy>.GetEnumerator() {
      return new TurnToFeatureTypeVectorEnumerator(this);
    }
    
        IEnumerator IEnumerable.GetEnumerator() {
      return new TurnToFeatureTypeVectorEnumerator(this);
    }
    
    /// <summary>
    /// foreach on the concrete type binds to this public method, while the two explicit ones serve
    /// interface-typed callers; each starts a fresh enumerator before the first element.
    /// </summary>
    public TurnToFeatureTypeVectorEnumerator GetEnumerator() {
      return new TurnToFeatureTypeVectorEnumerator(this);
    }

    public uint size() {
      uint ret = NativeBindings.TurnToFeatureTypeVector_size(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public TurnToFeatureTypeProxy getitem(int index) {
      // Native code returns the element as an int, which is cast to the enum without checking that
      // it names a defined member.
      int ret = NativeBindings.TurnToFeatureTypeVector_getitem(swigCPtr, index);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return (TurnToFeatureTypeProxy)ret;
    }

    public TurnToFeatureTypeVector() : 
            this(NativeBindings.new_TurnToFeatureTypeVector(), true) {
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }
    
        public sealed class TurnToFeatureTypeVectorEnumerator : IEnumerator<TurnToFeatureTypeProxy>, System.Collections.IEnumerator {
      
      private TurnToFeatureTypeVector collectionRef;
      private int currentIndex;
      private object currentObject;
      
      public TurnToFeatureTypeVectorEnumerator(TurnToFeatureTypeVector collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
      }
      
            public TurnToFeatureTypeProxy Current {
        get {
          if (currentIndex == -1)
            throw new System.InvalidOperationException("Enumeration not started.");
          // With Count 3, MoveNext stops at index 2, so this fires only if the native list has
          // shrunk since the last MoveNext.
          if (currentIndex > collectionRef.Count - 1)
            throw new System.InvalidOperationException("Enumeration finished.");
          return (TurnToFeatureTypeProxy)currentObject;
        }
      }
      
            object System.Collections.IEnumerator.Current {
        get {
          return Current;
        }
      }
      
      public bool MoveNext() {
        int size = collectionRef.Count;
        // Example with Count 2: the index moves from -1 to 0, then to 1; the third call finds 2 <
        // 2 false, returns false and leaves the index at 1.
        bool moveOkay = (currentIndex + 1 < size)? true: false;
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

      /// <summary>
      /// The enumerator holds no native resource, so Dispose only rewinds its state; the list
      /// itself stays alive.
      /// </summary>
      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }
    }
  }
}
