/*
 * A read-only managed view over a native vector of correction-value kinds. The wrapper holds a
 * handle to the native vector and frees it in Dispose or the finalizer, but only while it owns it.
 * size and getitem each make one native call and then rethrow any exception the native side left
 * pending. Count and the indexer build on those two calls. The nested enumerator walks indices
 * from 0 to Count-1 on the live native vector and caches each element as it advances.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class CorrectionValueTypeVector : global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerable<CorrectionValueTypeProxy>
 {
  /// <summary>
  /// Handle to the native vector; pairing it with this keeps the wrapper reachable during a native
  /// call, and it becomes zero after Dispose.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native vector: the public constructor passes true, and
  /// the internal one takes the caller's choice.
  /// </summary>
  protected bool swigCMemOwn;

  internal CorrectionValueTypeVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer instead of the
  /// managed side throwing.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CorrectionValueTypeVector obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CorrectionValueTypeVector() {
    Dispose();
  }

  /// <summary>
  /// The lock stops the finalizer and an explicit call from racing. Clearing the owner flag before
  /// the delete means the delete runs at most once. The handle is zeroed even when the memory was
  /// not owned, and SuppressFinalize runs either way.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationSsiProxyPINVOKE.delete_CorrectionValueTypeVector(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public CorrectionValueTypeVector() : this(TotalStationSsiProxyPINVOKE.new_CorrectionValueTypeVector__SWIG_0(), true) {
    // Errors raised in native code are stored as pending, and they are rethrown here once the call
    // returns.
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
  }
  public uint size() {
    uint ret = TotalStationSsiProxyPINVOKE.CorrectionValueTypeVector_size(swigCPtr);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CorrectionValueTypeProxy getitem(int index) {
    // The native side returns an int that is cast back to the enum unchecked, so a value outside
    // 0..4 passes through as is.
    int ret = (int)TotalStationSsiProxyPINVOKE.CorrectionValueTypeVector_getitem(swigCPtr, index);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return (CorrectionValueTypeProxy)ret;
  }

  public CorrectionValueTypeProxy this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  System.Collections.Generic.IEnumerator<CorrectionValueTypeProxy> System.Collections.Generic.IEnumerable<CorrectionValueTypeProxy>.GetEnumerator() {
    return new CorrectionValueTypeVectorEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new CorrectionValueTypeVectorEnumerator(this);
  }

  /// <summary>
  /// foreach binds to this public method and gets the concrete enumerator type; the two explicit
  /// versions above serve interface callers.
  /// </summary>
  public CorrectionValueTypeVectorEnumerator GetEnumerator() {
    return new CorrectionValueTypeVectorEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class CorrectionValueTypeVectorEnumerator : global::System.Collections.IEnumerator
    , global::System.Collections.Generic.IEnumerator<CorrectionValueTypeProxy>
  {
    private CorrectionValueTypeVector collectionRef;
    private int currentIndex;
    private object currentObject;

    public CorrectionValueTypeVectorEnumerator(CorrectionValueTypeVector collection) {
      collectionRef = collection;
      // -1 marks the position before the first element, and Current throws until MoveNext
      // succeeds.
      currentIndex = -1;
      currentObject = null;
    }

    // Type-safe iterator Current
    public CorrectionValueTypeProxy Current {
      get {
        if (currentIndex == -1) {
          throw new global::System.InvalidOperationException("Enumeration not started.");
        }
        // Count is read again on each access, so if the native vector has shrunk below the current
        // index, Current reports the enumeration as finished.
        if (currentIndex > collectionRef.Count - 1) {
          throw new global::System.InvalidOperationException("Enumeration finished.");
        }

        return (CorrectionValueTypeProxy)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // With size 3, the index advances -1→0→1→2 and each move returns true; at index 2, 3<3
      // fails, so the call returns false and the index stays at 2. Each element is fetched once
      // and cached, so reading Current makes no native call.
      bool moveOkay = (currentIndex + 1 < size) && (size > 0);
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
    /// Dispose does the same as Reset, so the enumerator can still be restarted with MoveNext after
    /// disposal.
    /// </summary>
    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    } 
  }

}

}
