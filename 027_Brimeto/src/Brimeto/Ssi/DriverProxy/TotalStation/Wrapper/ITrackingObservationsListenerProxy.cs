/*
 * Lets managed code receive tracking-observation callbacks from native code. A subclass overrides
 * observationTracked, and its public constructor creates an owned native listener and connects it.
 * During that connection a weak handle to the wrapper is stored in a static table keyed by the
 * native address, but only if the runtime type overrides the callback. A static delegate is
 * registered with native code. Native calls come back through that delegate, which looks up the
 * wrapper by address and invokes its override. Dispose removes the table entry before deleting the
 * native object.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
    using global::System.Runtime.InteropServices;
    
    public class ITrackingObservationsListenerProxy : global::System.IDisposable {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        
        protected bool swigCMemOwn;
        
        /// <summary>
        /// This handle is weak, so neither this field nor the static table keeps the wrapper alive.
        /// </summary>
        private GCHandle gcHandle;
        
        internal ITrackingObservationsListenerProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
            this.swigCMemOwn = cMemoryOwn;
            this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(ITrackingObservationsListenerProxy obj) {
            return ((obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr);
        }
        
        ~ITrackingObservationsListenerProxy() {
            this.Dispose();
        }
        
        public virtual void Dispose() {
            lock(this) {
                if ((this.swigCPtr.Handle != global::System.IntPtr.Zero)) {
                    if (this.swigCMemOwn) {
                        this.swigCMemOwn = false;
                        // The table entry is removed before the native delete, so a callback
                        // arriving afterwards finds no wrapper for the freed address and returns.
                        this.SwigDirectorDisconnect();
                        global::TotalStationTargets.NativeBindings.CSharp_delete_ITrackingObservationsListenerProxy(this.swigCPtr);
                    }
                    this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
            }
        }
        
        public override bool Equals(object obj) {
            bool equal = false;
            if ((obj is ITrackingObservationsListenerProxy)) {
                equal = (((ITrackingObservationsListenerProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
            }
            return equal;
        }
        
        public override int GetHashCode() {
            return (int)this.swigCPtr.Handle.ToInt64();
        }
        
        /// <summary>
        /// This base implementation forwards to the native method and rethrows any exception the
        /// native side left pending. Managed callbacks reach it only through a subclass override.
        /// </summary>
        public virtual void observationTracked(TrackingObservationsEventProxy arg0) {
            global::TotalStationTargets.NativeBindings.CSharp_ITrackingObservationsListenerProxy_observationTracked(this.swigCPtr, TrackingObservationsEventProxy.GetHandleRef(arg0));
            if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) {
                throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
            }
        }
        
        /// <summary>
        /// The native listener is created as owned by this wrapper. A pending native error is
        /// thrown before connecting, so a failed creation never registers.
        /// </summary>
        public ITrackingObservationsListenerProxy() : this(global::TotalStationTargets.NativeBindings.CSharp_new_ITrackingObservationsListenerProxy(), true) {
            if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) {
                throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
            }
            this.SwigDirectorConnect();
        }
        
        private void SwigDirectorConnect() {
            GCHandle gcHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            this.gcHandle = gcHandle;
            // Registration depends on the runtime type. A subclass overriding observationTracked
            // is added to the table. A plain instance is not, so the callback lookup will miss it.
            // Dictionary.Add throws if the same native address is already registered.
            if (this.SwigDerivedClassHasMethod("observationTracked", swigMethodTypes0)) {
                lock(directorHandles) {
                    directorHandles.Add(swigCPtr.Handle, this.gcHandle);
                }
            }
            // The delegate is passed even when nothing was registered. In that case the static
            // callback simply returns.
            global::TotalStationTargets.NativeBindings.CSharp_ITrackingObservationsListenerProxy_director_connect(swigCPtr, swigDelegate0);
        }
        
        private void SwigDirectorDisconnect() {
            lock(directorHandles) {
                directorHandles.Remove(swigCPtr.Handle);
            }
        }
        
        /// <summary>
        /// Finds an instance method with the exact name and parameter types. It returns true only
        /// if that method's declaring type is a subclass.
        /// </summary>
        private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
            System.Reflection.MethodInfo methodInfo = null;
            // GetType returns the runtime type, so an override declared in a subclass is found
            // with that subclass as its DeclaringType.
            System.Reflection.MethodInfo[] methodInfos = this.GetType().GetMethods(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic);
            // The search stops at the first method whose name and exact parameter types match.
            for (int i = 0; ((i < methodInfos.Length) && (methodInfo == null)); i++) {
                if (methodInfos[i].Name.Equals(methodName)) {
                    global::System.Reflection.ParameterInfo[] parameters = methodInfos[i].GetParameters();
                    if (((parameters != null) 
                                && (parameters.Length == methodTypes.Length))) {
                        bool parametersMatch = true;
                        for (int j = 0; ((j < parameters.Length) 
                                    && parametersMatch); j++) {
                            if ((parameters[j].ParameterType != methodTypes[j])) {
                                parametersMatch = false;
                            }
                        }
                        if (parametersMatch) {
                            methodInfo = methodInfos[i];
                        }
                    }
                }
            }
            if ((methodInfo == null)) {
                return false;
            }
            return methodInfo.DeclaringType.IsSubclassOf(typeof(ITrackingObservationsListenerProxy));
        }
        
        /// <summary>
        /// intPtr is the native listener's address, used as the key into directorHandles.
        /// </summary>
        private static void SwigDirectorObservationTracked(global::System.IntPtr intPtr, global::System.IntPtr arg0) {
            // The lock stays held while the override runs, so connects, disconnects and callbacks
            // of every instance of this class wait until it returns.
            lock(directorHandles) {
                if (!directorHandles.TryGetValue(intPtr, out GCHandle handle)) return;
                ITrackingObservationsListenerProxy target = (ITrackingObservationsListenerProxy)handle.Target;
                // A null target means the weakly held wrapper has already been collected, so the
                // call is dropped.
                if (target == null) return;
                // The event wrapper is built as non-owning, so disposing or finalizing it never
                // deletes the native event.
                target.observationTracked(new TrackingObservationsEventProxy(arg0, false));
            }
        }
        
        /// <summary>
        /// Holding the delegate in a static field keeps it from being garbage-collected while
        /// native code may still call it.
        /// </summary>
        private static ObservationTrackedCallback swigDelegate0 = new ObservationTrackedCallback(SwigDirectorObservationTracked);
        
        private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] { typeof(TrackingObservationsEventProxy) };
        
        /// <summary>
        /// This table is shared by all instances and maps each connected native listener address to
        /// its wrapper.
        /// </summary>
        private static global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle> directorHandles = new global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle>();
        
        public delegate void ObservationTrackedCallback(global::System.IntPtr intPtr, global::System.IntPtr arg0);
    }
}
