/*
 * Wraps a native event object that carries one turning state. The constructor hands the enum to
 * native code as its int value, and getTurningState casts the returned int back to the enum. Each
 * call is followed by a rethrow of any exception native code left pending for this thread.
 * swigCMemOwn decides whether Dispose or the finalizer deletes the native object, and Equals and
 * GetHashCode compare native addresses rather than states.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
  using TotalStationTargets;
  
  public class TurningStateChangedEventProxy : System.IDisposable {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    
    protected bool swigCMemOwn;
    
    internal TurningStateChangedEventProxy(nint cPtr, bool cMemoryOwn) {
      this.swigCMemOwn = cMemoryOwn;
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }
    
    internal static System.Runtime.InteropServices.HandleRef GetCPtr(TurningStateChangedEventProxy obj) {
      if ((object)(obj) is not null) {
        return obj.swigCPtr;
      }
      else {
        return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
    }
    
    ~TurningStateChangedEventProxy() {
      this.Dispose();
    }
    
    public virtual void Dispose() {
      lock(this) {
        if((System.IntPtr)(this.swigCPtr.Handle) != System.IntPtr.Zero) {
          if(this.swigCMemOwn) {
            this.swigCMemOwn = false;
            NativeBindings.delete_TurningStateChangedEventProxy(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
      }
    }
    
    /// <summary>
    /// Two events that carry the same state but were built separately hold different native
    /// objects, so they compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
      bool? result = null;
      if (this == obj) {
        result = true;
      }
      TurningStateChangedEventProxy other = obj as TurningStateChangedEventProxy;
      if (other == null) {
        result = false;
      }
      if (result == null) {
        result = (other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
      }
      return (bool)result;
    }
    
    public override int GetHashCode() {
      // The hash keeps the low 32 bits of the native address, so it agrees with Equals.
      return (int)swigCPtr.Handle.ToInt64();
    }
    
    public TurningStateChangedEventProxy(TurningStateProxy turningState) : 
            this(NativeBindings.new_TurningStateChangedEventProxy((int)turningState), true) {
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public TurningStateProxy getTurningState() {
      // The int from native code is cast without checking that it is a defined TurningStateProxy
      // value.
      TurningStateProxy ret = (TurningStateProxy)NativeBindings.TurningStateChangedEventProxy_getTurningState(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }
  }
}
