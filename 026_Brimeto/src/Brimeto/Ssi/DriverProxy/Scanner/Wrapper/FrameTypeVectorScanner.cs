/*
 * Presents a native vector of frame types as a read-only managed collection. Count and the indexer
 * call native size and getitem on every access. The nested enumerator walks indices from zero and
 * re-reads Count on each MoveNext instead of taking a snapshot. Each native call is followed by a
 * check of the pending native error state, which is rethrown as a managed exception, and Dispose
 * frees the native vector only when this wrapper owns it.
 */
using System; using System.IO; using System.Collections; using System.Collections.Generic; using System.Runtime.InteropServices; using App.Scanning;
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper{

public class FrameTypeVectorScanner : 
 
    IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy> 
{
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// With ownership false, Dispose only clears the handle and leaves the native vector alive.
  /// </summary>
  internal FrameTypeVectorScanner(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(FrameTypeVectorScanner obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FrameTypeVectorScanner() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_FrameTypeVectorScanner(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy this[int index]  {
    get { return getitem(index); }
  }

  public int Count {
    // Goes to native code each time, so a loop that tests Count crosses the boundary once per
    // iteration.
    get { return (int) size(); }
  }

            public sealed class FrameTypeVectorScannerEnumerator : System.Collections.Generic.IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy>, System.IDisposable {

    private FrameTypeVectorScanner collectionRef;
    private int index;
    private object currentObject;
    
    public FrameTypeVectorScannerEnumerator(FrameTypeVectorScanner collection) {
            this.collectionRef = collection;
            index = -1;
            currentObject = null;
        }
   
        
        public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy Current {
            get {
                // Trace with Count 3: MoveNext moves index to 0, 1 and 2. The fourth call finds 3
                // < 3 false and leaves index at 2, so the finished check only trips if the vector
                // shrank meanwhile.
                if (index == -1)
                    throw new System.InvalidOperationException("Enumeration not started.");
                if (index > collectionRef.Count - 1)
                    throw new System.InvalidOperationException("Enumeration finished.");
                return (Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy)currentObject;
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
            bool moveOkay = (index + 1 < size);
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

/// <summary>
/// Only resets the position; disposing the enumerator does not dispose the collection.
/// </summary>
public void Dispose() {
            index = -1;
            currentObject = null;
        }
}


   IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy> IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy>.GetEnumerator() {
        return new FrameTypeVectorScannerEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return new FrameTypeVectorScannerEnumerator(this);
    }

    /// <summary>
    /// This public overload returns the concrete enumerator, so foreach binds to it directly; the
    /// two interface versions above return the same enumerator.
    /// </summary>
    public FrameTypeVectorScannerEnumerator GetEnumerator() {
        return new FrameTypeVectorScannerEnumerator(this);
    }

  public uint size() {
    uint ret = ScannerInterop.FrameTypeVectorScanner_size(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy getitem(int index) {
    // The object returned by the native getitem is cast straight to FrameTypeProxy, and the error
    // check runs only after the cast.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy ret = (Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy)ScannerInterop.FrameTypeVectorScanner_getitem(swigCPtr, index);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates an empty native vector owned by this wrapper.
  /// </summary>
  public FrameTypeVectorScanner() : this(ScannerInterop.new_FrameTypeVectorScanner(), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

}

}
