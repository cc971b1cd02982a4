/*
 * Manages one native observation container through a pointer held in a HandleRef, so managed code
 * can build one empty, from an observation vector or as a copy, and read its observations back.
 * Every native call is followed by a check of NativeBindings.PendingException, so an error the
 * native side reported on this thread is thrown right after the call. Dispose and the finalizer
 * share one path that deletes the native object only when swigCMemOwn is set and then zeroes the
 * handle, so later calls do nothing.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
  using TotalStationTargets;
  
  public class TSObservationContainerProxy : System.IDisposable {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    
    /// <summary>
    /// True when this wrapper must delete the native object; wrappers over borrowed pointers are
    /// built with false and never free it.
    /// </summary>
    protected bool swigCMemOwn;
    
    internal TSObservationContainerProxy(nint cPtr, bool cMemoryOwn) {
      this.swigCMemOwn = cMemoryOwn;
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }
    
    internal static System.Runtime.InteropServices.HandleRef GetCPtr(TSObservationContainerProxy obj) {
      // A null wrapper maps to a zero pointer, so native calls receive null instead of this method
      // throwing.
      if ((object)(obj) is not null) {
        return obj.swigCPtr;
      }
      else {
        return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
    }
    
    ~TSObservationContainerProxy() {
      this.Dispose();
    }
    
    public virtual void Dispose() {
      lock(this) {
        if((System.IntPtr)(this.swigCPtr.Handle) != System.IntPtr.Zero) {
          if(this.swigCMemOwn) {
            this.swigCMemOwn = false;
            NativeBindings.delete_TSObservationContainerProxy(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
      }
    }
    
    /// <summary>
    /// Wrappers are equal when they hold the same native address; two disposed wrappers both hold
    /// zero and so compare equal.
    /// </summary>
    public override bool Equals(object obj) {
      bool? result = null;
      if (this == obj) {
        result = true;
      }
      TSObservationContainerProxy other = obj as TSObservationContainerProxy;
      if (other == null) {
        result = false;
      }
      if (result == null) {
        result = (other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
      }
      return (bool)result;
    }
    
    public override int GetHashCode() {
      return (int)swigCPtr.Handle.ToInt64();
    }
    
    public TSObservationContainerProxy(IObservationVector observations) : 
            this(NativeBindings.new_TSObservationContainerProxy__SWIG_0(IObservationVector.GetCPtr(observations)), true) {
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }
    
    public TSObservationContainerProxy() : 
            this(NativeBindings.new_TSObservationContainerProxy__SWIG_1(), true) {
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public IObservationVector getObservations() {
      // Passing true makes the returned vector own its native memory, so the caller should dispose
      // it.
      IObservationVector ret = new IObservationVector(NativeBindings.TSObservationContainerProxy_getObservations(swigCPtr), true);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public TSObservationContainerProxy(TSObservationContainerProxy copyMe) : 
            this(NativeBindings.new_TSObservationContainerProxy__SWIG_2(TSObservationContainerProxy.GetCPtr(copyMe)), true) {
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }
  }
}
