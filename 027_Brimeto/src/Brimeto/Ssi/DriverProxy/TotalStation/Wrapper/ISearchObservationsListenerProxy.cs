/*
 * Lets managed code receive search-observation callbacks from native code. The public constructor
 * creates a native listener, and SwigDirectorConnect hands native code one static delegate. It
 * also records this instance in a static table keyed by its native pointer. When native code calls
 * back, the static handler looks up the instance and calls its virtual observationSearch, so a
 * subclass override receives the event. Dispose removes the table entry before deleting the native
 * object.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public partial class ISearchObservationsListenerProxy : global::System.IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;
    /// <summary>
    /// Weak handle, so being registered for callbacks doesn't keep this wrapper alive.
    /// </summary>
    private GCHandle swigGCHandle;

    /// <summary>
    /// Its first argument is the native listener pointer, used as the table key; the second is the
    /// native event.
    /// </summary>
    public delegate void SwigDelegateISearchObservationsListenerProxy_0(IntPtr intPtr, IntPtr arg0);

    internal ISearchObservationsListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef GetHandleRef(ISearchObservationsListenerProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~ISearchObservationsListenerProxy() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            // The entry is removed before the native delete, so a callback that arrives afterwards
            // finds nothing and returns.
            swigDirectorDisconnect();
            NativeBindings.CSharp_delete_ISearchObservationsListenerProxy(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    public override bool Equals(object obj) {
      bool equal = false;
      if ((obj != null) && (obj is ISearchObservationsListenerProxy)) {
        global::System.IntPtr k = ((ISearchObservationsListenerProxy)obj).swigCPtr.Handle;
        global::System.IntPtr l = this.swigCPtr.Handle;

        long objPtr = k.ToInt64();
        long thisPtr = l.ToInt64();

        equal = (objPtr == thisPtr);
      }

      return equal;
    }

    public override int GetHashCode() {
      return ((int) swigCPtr.Handle.ToInt64());
    }

    public virtual void observationSearch(SearchObservationsEventProxy arg0) {
      NativeBindings.CSharp_ISearchObservationsListenerProxy_observationSearch(swigCPtr, SearchObservationsEventProxy.GetHandleRef(arg0));
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public ISearchObservationsListenerProxy() : this(NativeBindings.CSharp_new_ISearchObservationsListenerProxy(), true) {
      // The check comes before connecting, so a failed native construction never adds a table
      // entry.
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      SwigDirectorConnect();
    }

    private void SwigDirectorConnect() {
      ISearchObservationsListenerProxy self = this;
      GCHandle thisHandle = GCHandle.Alloc(this, GCHandleType.Weak);
      self.swigGCHandle = thisHandle;
      // The instance is registered only when this check passes for observationSearch with the
      // types in swigMethodTypes0.
      if (SwigDerivedClassHasMethod("observationSearch", swigMethodTypes0)) {
        lock (swigDelegateCache) {
          swigDelegateCache.Add(swigCPtr.Handle, thisHandle);
        }
      }
      NativeBindings.CSharp_ISearchObservationsListenerProxy_director_connect(swigCPtr, swigDelegate0);
    }

    private void swigDirectorDisconnect() {
      lock (swigDelegateCache) {
        swigDelegateCache.Remove(swigCPtr.Handle);
      }
    }

    private static void SwigDirectorobservationSearch(global::System.IntPtr intPtr, global::System.IntPtr arg0) {
      lock (swigDelegateCache) {
        if (!swigDelegateCache.TryGetValue(intPtr, out GCHandle resolveGCHandle)) return;
        ISearchObservationsListenerProxy target = (ISearchObservationsListenerProxy)resolveGCHandle.Target;
        // The weak handle's target is null once the wrapper has been collected, and the callback
        // is then dropped.
        if (target == null) return;
        // The event is wrapped with cMemoryOwn false, so disposing that wrapper never deletes the
        // native event. The handler runs while the table lock is held.
        target.observationSearch(new SearchObservationsEventProxy(arg0, false));
      }
    }

    /// <summary>
    /// Kept in a static field so the delegate passed to native code stays referenced for as long as
    /// the type is loaded.
    /// </summary>
    private static SwigDelegateISearchObservationsListenerProxy_0 swigDelegate0 = new SwigDelegateISearchObservationsListenerProxy_0(SwigDirectorobservationSearch);

    private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(SearchObservationsEventProxy) };
    private static global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle> swigDelegateCache = new global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle>();
  }

}
