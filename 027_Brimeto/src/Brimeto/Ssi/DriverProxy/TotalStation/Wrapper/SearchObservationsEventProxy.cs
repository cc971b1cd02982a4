/*
 * Wraps a native event object that carries an observation container. The constructor takes a
 * TSObservationContainerProxy and passes its native pointer to the native constructor.
 * getObservation wraps the pointer it gets back in a TSObservationContainerProxy that does not own
 * it. Disposal, ownership and the pending-exception check work as in the other wrapper classes.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
  public class SearchObservationsEventProxy : IDisposable
  {
    /// <summary>
    /// Native pointer to the event object, paired with this wrapper; it becomes a zero pointer
    /// after Dispose.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose deletes the native event object.
    /// </summary>
    protected bool swigCMemOwn;

    internal SearchObservationsEventProxy(IntPtr cPtr, bool cMemoryOwn)
    {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef((object) this, cPtr);
    }

    internal static HandleRef GetHandleRef(SearchObservationsEventProxy obj)
    {
      if (obj == null)
        return new HandleRef((object) null, IntPtr.Zero);
      else
        return obj.swigCPtr;
    }

    ~SearchObservationsEventProxy()
    {
      this.Dispose();
    }

    public virtual void Dispose()
    {
      lock (this)
      {
        // A zero handle means the wrapper is already disposed, so repeated calls do nothing.
        if (this.swigCPtr.Handle != IntPtr.Zero)
        {
          if (this.swigCMemOwn)
          {
            // The flag is cleared before the delete so the object cannot be deleted twice.
            this.swigCMemOwn = false;
            NativeBindings.CSharp_delete_SearchObservationsEventProxy(this.swigCPtr);
          }
          this.swigCPtr = new HandleRef((object) null, IntPtr.Zero);
        }
        GC.SuppressFinalize((object) this);
      }
    }

    public override bool Equals(object obj)
    {
      SearchObservationsEventProxy observationsEventProxy = obj as SearchObservationsEventProxy;
      if (observationsEventProxy != null)
      {
        IntPtr handle = observationsEventProxy.swigCPtr.Handle;
        long int64_1 = handle.ToInt64();
        handle = this.swigCPtr.Handle;
        long int64_2 = handle.ToInt64();
        return int64_1 == int64_2;
      }
      else
        return false;
    }

    public override int GetHashCode()
    {
      return (int) this.swigCPtr.Handle.ToInt64();
    }

    /// <summary>
    /// This wrapper owns the new event object; only the observation's pointer, obtained through
    /// GetCPtr, is handed to the native side.
    /// </summary>
    public SearchObservationsEventProxy(TSObservationContainerProxy observation)
      : this(NativeBindings.CSharp_new_SearchObservationsEventProxy(TSObservationContainerProxy.GetCPtr(observation)), true)
    {
      if (!NativeBindings.PendingException.IsPending)
        return;
      throw NativeBindings.PendingException.TakePendingException();
    }

    public TSObservationContainerProxy getObservation()
    {
      // The returned wrapper is built with ownership false, so disposing it does not free the
      // native container; each call creates a new C# wrapper object.
      TSObservationContainerProxy observationContainerProxy = new TSObservationContainerProxy(NativeBindings.CSharp_SearchObservationsEventProxy_getObservation(this.swigCPtr), false);
      if (NativeBindings.PendingException.IsPending)
        throw NativeBindings.PendingException.TakePendingException();
      else
        return observationContainerProxy;
    }
  }
}
