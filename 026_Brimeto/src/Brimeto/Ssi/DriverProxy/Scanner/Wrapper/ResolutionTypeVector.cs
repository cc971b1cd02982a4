using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {


/**
* @brief Wraps a vector of resolution-types. Dummy class for object oriented enum.
* Offers methods to extract the number of contained enums and each einzelnen enums
*/
public class ResolutionTypeVector : IEnumerable<ResolutionTypeProxy> {
  /// <summary>
  /// Native pointer paired with this wrapper so the GC keeps the wrapper alive for the duration of
  /// each native call that takes it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native vector; cleared before deletion so a second
  /// Dispose never deletes twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal ResolutionTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
  /// managed exception being thrown here.
  /// </summary>
  internal static HandleRef GetHandleRef(ResolutionTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: frees the native vector if Dispose was never called explicitly.
  /// </summary>
  ~ResolutionTypeVector() {
    Dispose();
  }

  /**
   * @brief Explicit dispose-call destroys the encapsulated resolution-type native object.
   */   
  public virtual void Dispose() {
    // Locking makes Dispose safe when the finalizer and an explicit call overlap; afterwards the
    // handle is zero and repeated calls do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_ResolutionTypeVector(swigCPtr);
        }
        // Zeroed even when the native memory is not owned, so this wrapper stops using the pointer
        // either way.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
 /**
    * @brief Access the enums in this container
    * @param[in] ulong holding index of requested resolution-type
    */    
  public ResolutionTypeProxy this[int index]  {
    get {
      return getitem(index);
    }
  }
 /**
   * @brief Get number of contained resolution-types
   * @return Number of contained resolution-types
   */  
  public int Count {
    get {
      // The native size is unsigned; a size above int.MaxValue would not fit this cast.
      return (int)GetSize();
    }
  }
/** @cond INTERNAL_ONLY */
  public sealed class ResolutionTypeVectorEnumerator : IEnumerator<ResolutionTypeProxy>
  {
	private ResolutionTypeVector collectionRef;
        private int currentIndex;
        private object currentObject;

        public ResolutionTypeVectorEnumerator(ResolutionTypeVector collection)
        {
	  collectionRef = collection;
          currentIndex = -1;
          currentObject = null;
        }
        public ResolutionTypeProxy Current
	{
	  get
	  {
	    // -1 means MoveNext has not yet succeeded, or Reset or Dispose has run.
	    if (currentIndex == -1)
		throw new InvalidOperationException("Enumeration not started.");
	    if (currentIndex > collectionRef.Count - 1) 
	        throw new InvalidOperationException("Enumeration finished.");
	    // Returns the value cached by MoveNext, not a fresh read of the vector.
	    return (ResolutionTypeProxy)currentObject;;
	  }
	}

	object System.Collections.IEnumerator.Current
	{
	 get
	  {
	    return (object)this.Current;
	  }
	}
	
	public bool MoveNext()
	{
	  // Count is read from native code on every step, so a vector that changes size during
	  // enumeration changes where the loop ends.
	  int size = collectionRef.Count;
          // Moves only while the next index is below the size; with an empty vector the first call
          // returns false.
          bool moveOkay = (currentIndex+1 < size)?true:false;
	  if(moveOkay)
	  {
	    currentIndex ++;
	    currentObject = collectionRef[currentIndex];

	  }
	  return moveOkay;
	}

	public void Reset()
	{
          currentIndex = -1;
          currentObject = null;
	}
	public void Dispose()
	{
          currentIndex = -1;
          currentObject = null;
	}
  }    
/** @endcond */
  /**
   * @brief Get enumerator instance for this container. (Implements the IEnumerable base interface)
   */  
System.Collections.Generic.IEnumerator<ResolutionTypeProxy> System.Collections.Generic.IEnumerable<ResolutionTypeProxy>.GetEnumerator() {
    return new ResolutionTypeVectorEnumerator(this);
}


System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new ResolutionTypeVectorEnumerator(this);
}


/**
   * @brief Get enumerator instance for this container. 
   */  
  public ResolutionTypeVectorEnumerator GetEnumerator() {
    return new ResolutionTypeVectorEnumerator(this);
  }

 /**
   * @brief Get number of contained resolution-types
   * @return Number of contained resolution-types
   */  

  public uint GetSize() {
    uint ret = ScannerInterop.ResolutionTypeVector_size(swigCPtr);
    // A native error is recorded in a pending state instead of crossing the boundary; it is
    // checked and rethrown here after every call.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

 /**
    * @brief Access the enums in this container
    * @param[in] ulong holding index of requested resolution-type
    */    

  public ResolutionTypeProxy getitem(int index) {
    // The native enum comes back as an int and is cast without range checking.
    int ret = ScannerInterop.ResolutionTypeVector_getitem(swigCPtr, index);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return (ResolutionTypeProxy)ret;
  }

  /// <summary>
  /// The vector created here is owned by this wrapper and is deleted on Dispose.
  /// </summary>
  public ResolutionTypeVector() : this(ScannerInterop.new_ResolutionTypeVector(), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }
}
}
