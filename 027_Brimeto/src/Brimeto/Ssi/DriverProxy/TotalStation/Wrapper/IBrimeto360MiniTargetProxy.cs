/*
 * Wraps a native mini-target object for managed code. The constructor hands an upcast pointer to
 * the base wrapper and keeps the original pointer here for this type's own native calls. Dispose
 * deletes the native object only while this wrapper owns it, clears the pointer, and then lets the
 * base wrapper release its part. The finalizer runs the same Dispose path. Equality and hashing
 * compare native addresses, not managed identity.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
    using global::System;
    using global::System.Runtime.InteropServices;
    
    public class IBrimeto360MiniTargetProxy : IPrismIdTargetProxy {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        
        /// <summary>
        /// The base receives the pointer converted to the base type, while this field keeps the
        /// unconverted one, so each layer holds the address its own native functions expect.
        /// </summary>
        internal IBrimeto360MiniTargetProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : 
                base(global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360MiniTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(IBrimeto360MiniTargetProxy obj) {
            return ((obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr);
        }
        
        ~IBrimeto360MiniTargetProxy() {
            this.Dispose();
        }
        
        public override void Dispose() {
            lock(this) {
                // A zero handle marks an already disposed wrapper, so a second Dispose or a later
                // finalizer skips the native delete.
                if ((this.swigCPtr.Handle != global::System.IntPtr.Zero)) {
                    if (this.swigCMemOwn) {
                        // The flag is cleared before the delete, so a repeated call cannot delete
                        // the same native object twice.
                        this.swigCMemOwn = false;
                        global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimeto360MiniTargetProxy(this.swigCPtr);
                    }
                    this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
                base.Dispose();
            }
        }
        
        public override bool Equals(object obj) {
            bool equal = false;
            if ((obj is IBrimeto360MiniTargetProxy)) {
                equal = (((IBrimeto360MiniTargetProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
            }
            return equal;
        }
        
        public override int GetHashCode() {
            // The cast keeps only the low 32 bits of the address, so distinct objects can share a
            // hash, but equal wrappers always produce the same one.
            return (int)this.swigCPtr.Handle.ToInt64();
        }
    }
}
