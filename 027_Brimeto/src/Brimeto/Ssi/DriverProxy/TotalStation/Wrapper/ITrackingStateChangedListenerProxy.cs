/*
 * Bridges native tracking-state notifications to managed subclasses that override
 * trackingStateChanged. Creating an instance through the public constructor allocates an owned
 * native listener and takes a weak GC handle. If the override exists, it records that handle in a
 * static table under the native address and registers a static callback with native code. The
 * callback finds the wrapper by address and invokes the override. Dispose unregisters the address
 * and then deletes the native listener. Equality and hashing use the native address.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
    using global::System.Runtime.InteropServices;
    
    public partial class ITrackingStateChangedListenerProxy : global::System.IDisposable {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        
        protected bool swigCMemOwn;
        
        private GCHandle gcHandle;
        
        /// <summary>
        /// Wrappers made through this constructor with cMemoryOwn false never connect and never
        /// delete the native object.
        /// </summary>
        internal ITrackingStateChangedListenerProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
            this.swigCMemOwn = cMemoryOwn;
            this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(ITrackingStateChangedListenerProxy obj) {
            return ((obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr);
        }
        
        ~ITrackingStateChangedListenerProxy() {
            this.Dispose();
        }
        
        public virtual void Dispose() {
            lock(this) {
                if ((this.swigCPtr.Handle != global::System.IntPtr.Zero)) {
                    if (this.swigCMemOwn) {
                        this.swigCMemOwn = false;
                        // Unregistering first prevents a late native callback from reaching this
                        // wrapper once its native object is gone.
                        this.SwigDirectorDisconnect();
                        global::TotalStationTargets.NativeBindings.CSharp_delete_ITrackingStateChangedListenerProxy(this.swigCPtr);
                    }
                    // Zeroing the pointer makes any later Dispose, including the finalizer's, a
                    // no-op apart from suppressing finalization.
                    this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
            }
        }
        
        public override bool Equals(object obj) {
            bool equal = false;
            if ((obj is ITrackingStateChangedListenerProxy)) {
                equal = (((ITrackingStateChangedListenerProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
            }
            return equal;
        }
        
        public override int GetHashCode() {
            return (int)this.swigCPtr.Handle.ToInt64();
        }
        
        public virtual void trackingStateChanged(TrackingStateChangedEventProxy arg0) {
            global::TotalStationTargets.NativeBindings.CSharp_ITrackingStateChangedListenerProxy_trackingStateChanged(this.swigCPtr, TrackingStateChangedEventProxy.GetHandleRef(arg0));
            if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) {
                throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
            }
        }
        
        /// <summary>
        /// If native creation left an exception pending, it is thrown here before any registration
        /// happens.
        /// </summary>
        public ITrackingStateChangedListenerProxy() : this(global::TotalStationTargets.NativeBindings.CSharp_new_ITrackingStateChangedListenerProxy(), true) {
            if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) {
                throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
            }
            this.SwigDirectorConnect();
        }
        
        private void SwigDirectorConnect() {
            GCHandle gcHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            this.gcHandle = gcHandle;
            // An instance whose runtime type does not override trackingStateChanged gets no table
            // entry, so native calls for it are ignored by the static callback.
            if (this.SwigDerivedClassHasMethod("trackingStateChanged", swigMethodTypes0)) {
                lock(directorHandles) {
                    directorHandles.Add(swigCPtr.Handle, this.gcHandle);
                }
            }
            global::TotalStationTargets.NativeBindings.CSharp_ITrackingStateChangedListenerProxy_director_connect(swigCPtr, swigDelegate0);
        }
        
        private void SwigDirectorDisconnect() {
            lock(directorHandles) {
                directorHandles.Remove(swigCPtr.Handle);
            }
        }
        
        /// <summary>
        /// The lookup by native address lets one static callback serve every connected listener.
        /// </summary>
        private static void SwigDirectorTrackingStateChanged(global::System.IntPtr intPtr, global::System.IntPtr arg0) {
            lock(directorHandles) {
                // Because the lock is held across the virtual call, a listener that blocks here
                // also blocks registration and removal for all other instances.
                if (!directorHandles.TryGetValue(intPtr, out GCHandle handle)) return;
                ITrackingStateChangedListenerProxy target = (ITrackingStateChangedListenerProxy)handle.Target;
                // The handle is weak, so a collected wrapper leaves a null target and the
                // notification is skipped.
                if (target == null) return;
                // The event wrapper is passed without ownership, so the native event is not
                // deleted from managed code.
                target.trackingStateChanged(new TrackingStateChangedEventProxy(arg0, false));
            }
        }
        
        /// <summary>
        /// The static field keeps this delegate reachable for as long as native code may call
        /// through it.
        /// </summary>
        private static TrackingStateChangedCallback swigDelegate0 = new TrackingStateChangedCallback(SwigDirectorTrackingStateChanged);
        
        private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(TrackingStateChangedEventProxy) };
        
        private static global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle> directorHandles = new global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle>();
        
        public delegate void TrackingStateChangedCallback(global::System.IntPtr intPtr, global::System.IntPtr arg0);
    }
}
