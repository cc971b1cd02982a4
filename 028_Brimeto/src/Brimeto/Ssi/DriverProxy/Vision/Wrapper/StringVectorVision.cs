/*
 * Presents a native vector of strings as a read-only managed collection, with every size and item
 * read going through NativeMethods. A pending native error is rethrown after each of those calls.
 * Count and the indexer forward to size and getitem, and the nested enumerator steps an index from
 * zero through them, fetching each string once per move. The native vector is deleted by Dispose,
 * or by the finalizer, only when this wrapper owns the pointer.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using CaptureParameters;

public class StringVectorVision : global::System.Collections.Generic.IEnumerable<string>
 {
  /// <summary>
  /// Native vector handle; Dispose replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set when this wrapper owns the native vector, as after the public constructor; it is cleared
  /// before the delete call so a second Dispose skips deletion.
  /// </summary>
  protected bool swigCMemOwn;

  internal StringVectorVision(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so native code receives a null pointer.
  /// </summary>
  internal static HandleRef GetCPtr(StringVectorVision obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringVectorVision() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_StringVectorVision(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string this[int index]  {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<string> global::System.Collections.Generic.IEnumerable<string>.GetEnumerator() {
    return new StringVectorVisionEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new StringVectorVisionEnumerator(this);
  }

  /// <summary>
  /// Returning the concrete enumerator type lets foreach call this method directly instead of an
  /// interface method.
  /// </summary>
  public StringVectorVisionEnumerator GetEnumerator() {
    return new StringVectorVisionEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class StringVectorVisionEnumerator : global::System.Collections.Generic.IEnumerator<string>
,   global::System.Collections.IEnumerator
   {
    private StringVectorVision collectionRef;
    private int currentIndex;
    private object currentObject;

    public StringVectorVisionEnumerator(StringVectorVision collection) {
      collectionRef = collection;
      // Starting at -1 means Current throws until MoveNext has succeeded once.
      currentIndex = -1;
      currentObject = null;
    }

    public string Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Because Count is queried anew, this triggers only when the vector lost items after the
        // last move: with the index at 4 and the size dropped to 4, Current throws.
        if (currentIndex > collectionRef.Count - 1)
          throw new InvalidOperationException("Enumeration finished.");
        return (string)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // The bound comes from a fresh native size call each time; at the end MoveNext returns false
      // and leaves the index unchanged.
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size);
      if (moveOkay) {
        currentIndex++;
        // The string is read once per move and kept in currentObject, which Current then returns
        // without another native call.
        currentObject = collectionRef[currentIndex];
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
    }

    public void Dispose() {
        // Resets the position only; the vector is left untouched.
        currentIndex = -1;
        currentObject = null;
    }
}

  public uint size() {
    uint ret = NativeMethods.StringVectorVision_size(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public string getitem(int index) {
    // The native string comes back as a managed string.
    string ret = NativeMethods.StringVectorVision_getitem(swigCPtr, index);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Allocates a new native vector owned by this wrapper.
  /// </summary>
  public StringVectorVision() : this(NativeMethods.new_StringVectorVision(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

}

}
