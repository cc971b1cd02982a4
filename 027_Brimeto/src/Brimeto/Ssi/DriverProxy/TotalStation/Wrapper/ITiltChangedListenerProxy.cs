namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using TotalStationTargets;
    
    /// <summary>
    /// Listener for Tilt Changed events.
    /// <remarks><para /><list type="bullet"><listheader><term>Supported languages</term></listheader><item><description>U<language/></description></item></list></remarks>
    /// <MTGroup>Instrument \ Main</MTGroup>
    /// <Api>Measurement</Api>
    /// </summary>
    public partial class ITiltChangedListenerProxy : IDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;
        /// <summary>
        /// Handle that keeps this listener reachable for the dispatcher; allocated in
        /// SwigDirectorConnect.
        /// </summary>
        private GCHandle gch;
        /// <summary>
        /// Native code calls back through this signature with the native listener address and the
        /// event pointer.
        /// </summary>
        public delegate void SwigDelegateITiltChangedListenerProxy_0(IntPtr intPtr, IntPtr tiltChangedEvent);
        
        internal ITiltChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }
        
        internal static HandleRef GetHandleRef(ITiltChangedListenerProxy obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
        
        ~ITiltChangedListenerProxy() {
            Dispose();
        }
        
        /// <summary>
        /// Releases the native object owned by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        // Removes this instance from the dispatch map so native callbacks can no
                        // longer reach it. The entry exists only for owning, directly constructed
                        // listeners.
                        SwigDirectorDisconnect();
                        // The native listener is deleted after the map entry is removed. Dispatch
                        // runs under the map lock, so no in-flight dispatch can reach it here.
                        NativeBindings.delete_ITiltChangedListenerProxy(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if both wrap the same native object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            ITiltChangedListenerProxy other = obj as ITiltChangedListenerProxy;
            return other != null ? ((ITiltChangedListenerProxy)obj).swigCPtr.Handle == swigCPtr.Handle : false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return (int)swigCPtr.Handle.ToInt64();
        }

        /// <summary>
        /// Event received by this listener
        /// </summary>
        /// <param name="tiltChangedEvent">The <see cref="T:Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltChangedEventProxy"/> instance containing the event data.</param>
        public virtual void tiltChanged(TiltChangedEventProxy tiltChangedEvent) {
            // The base implementation forwards the event to the native listener; subclasses
            // override this method to receive events in managed code.
            NativeBindings.ITiltChangedListenerProxy_tiltChanged(swigCPtr, TiltChangedEventProxy.GetHandleRef(tiltChangedEvent));
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ITiltChangedListenerProxy"/> class.
        /// </summary>
        public ITiltChangedListenerProxy() : this(NativeBindings.new_ITiltChangedListenerProxy(), true) {
            // Checked before connecting, so a failed native construction never registers a
            // director.
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            SwigDirectorConnect();
        }
        
        private void SwigDirectorConnect()
        {
            ITiltChangedListenerProxy self = this;
            // The GCHandle keeps this listener alive while native code may still call back into
            // it.
            GCHandle here = GCHandle.Alloc(this);
            self.gch = here;

            // This registers the map entry only when a subclass overrides tiltChanged with this
            // signature. Without an entry, a native callback for this listener fails the map
            // lookup.
            if (SwigDerivedClassHasMethod("tiltChanged", swigMethodTypes0)) {
                lock (gcHandleMap) {
                    gcHandleMap.Add(swigCPtr.Handle, gch);
                }
            }
            // A single static delegate serves every instance; the instance is found by native
            // address inside SwigDirectorTiltChanged.
            NativeBindings.ITiltChangedListenerProxy_director_connect(swigCPtr, swigDelegate0);
        }

        private void SwigDirectorDisconnect() {
            lock (gcHandleMap) {
                gcHandleMap.Remove(swigCPtr.Handle);
                if (gch.IsAllocated) gch.Free();
            }
        }
        
        
        /// <summary>
        /// Held in a static field so the garbage collector cannot collect the delegate while native
        /// code still holds its function pointer.
        /// </summary>
        private static SwigDelegateITiltChangedListenerProxy_0 swigDelegate0 = new SwigDelegateITiltChangedListenerProxy_0(SwigDirectorTiltChanged);
        
        
        private static Type[] swigMethodTypes0 = new Type[] { typeof(TiltChangedEventProxy) };
        
        
        /// <summary>
        /// Maps a native listener address to its managed wrapper; it is shared by all instances, so
        /// every access is locked.
        /// </summary>
        private static Dictionary<IntPtr, GCHandle> gcHandleMap = new Dictionary<IntPtr, GCHandle>();
        
        private static void SwigDirectorTiltChanged(IntPtr intPtr, IntPtr tiltChangedEvent) {
            GCHandle intPtrHandle;
            lock (gcHandleMap) {
                // Events are ignored if the address was never registered or has already been
                // disconnected.
                if (gcHandleMap.TryGetValue(intPtr, out intPtrHandle)) {
                    ((ITiltChangedListenerProxy)intPtrHandle.Target).tiltChanged(new TiltChangedEventProxy(tiltChangedEvent, false));
                }
            }
        }
    }
}
