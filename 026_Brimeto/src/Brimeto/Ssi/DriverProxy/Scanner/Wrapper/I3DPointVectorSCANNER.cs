/*
 * Exposes a native vector of 3D points as a read-only managed collection of point wrappers. Count
 * and the indexer call native size and getitem on each access. The nested enumerator steps through
 * indices from zero and re-reads Count on every MoveNext, so changes to the vector during a loop
 * are seen. Native errors are checked after each call and rethrown as managed exceptions, and
 * Dispose frees the native vector only when owned.
 */
using System; using System.IO; using System.Collections; using System.Collections.Generic; using System.Runtime.InteropServices; using App.Scanning;
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper{

public class I3DPointVectorSCANNER : 
 
    IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy> 
{
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal I3DPointVectorSCANNER(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(I3DPointVectorSCANNER obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// On the finalizer path this reuses Dispose, which suppresses further finalization once it has
  /// run.
  /// </summary>
  ~I3DPointVectorSCANNER() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_I3DPointVectorSCANNER(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy this[int index]  {
    get { return getitem(index); }
  }

  public int Count {
    get { return (int) size(); }
  }

            public sealed class I3DPointVectorSCANNEREnumerator : System.Collections.Generic.IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy>, System.IDisposable {

    private I3DPointVectorSCANNER collectionRef;
    private int index;
    /// <summary>
    /// Held as object and cast back in Current; it stays null until the first successful MoveNext.
    /// </summary>
    private object currentObject;
    
    public I3DPointVectorSCANNEREnumerator(I3DPointVectorSCANNER collection) {
            this.collectionRef = collection;
            index = -1;
            currentObject = null;
        }
   
        
        public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy Current {
            get {
                if (index == -1)
                    throw new System.InvalidOperationException("Enumeration not started.");
                if (index > collectionRef.Count - 1)
                    throw new System.InvalidOperationException("Enumeration finished.");
                return (Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy)currentObject;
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
            // Example: with Count 2 and index -1, the test 0 < 2 passes, so index becomes 0 and
            // element 0 is fetched. At index 1 the test 2 < 2 fails and nothing changes.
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
/// Leaves the vector untouched; only the enumerator position resets.
/// </summary>
public void Dispose() {
            index = -1;
            currentObject = null;
        }
}


   IEnumerator<Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy> IEnumerable<Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy>.GetEnumerator() {
        return new I3DPointVectorSCANNEREnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return new I3DPointVectorSCANNEREnumerator(this);
    }

    public I3DPointVectorSCANNEREnumerator GetEnumerator() {
        return new I3DPointVectorSCANNEREnumerator(this);
    }

  public uint size() {
    uint ret = ScannerInterop.I3DPointVectorSCANNER_size(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy getitem(int index) {
    // Each call builds a new wrapper around the element pointer, passing false as the ownership
    // flag so the vector keeps ownership of the element. A zero pointer yields null.
    global::System.IntPtr cPtr = ScannerInterop.I3DPointVectorSCANNER_getitem(swigCPtr, index);
    Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.I3DPointProxy(cPtr, false);
    // This check runs after wrapping, so on a native error the new wrapper is dropped and the
    // exception propagates.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// Allocates an empty native vector that this wrapper owns and frees on Dispose.
  /// </summary>
  public I3DPointVectorSCANNER() : this(ScannerInterop.new_I3DPointVectorSCANNER(), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

}

}
