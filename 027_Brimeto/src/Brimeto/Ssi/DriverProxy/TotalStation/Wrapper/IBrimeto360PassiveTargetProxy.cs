/*
 * Wraps a native passive-target object for managed code, layered on the advanced prism wrapper.
 * The constructor gives the base a pointer upcast to the base type and stores the original pointer
 * for this type. Dispose deletes the native object once, and only when this wrapper owns it, then
 * zeroes the pointer and calls the base Dispose inside the same lock. The finalizer reuses
 * Dispose. Equality and hash code both derive from the stored native address.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
    using global::System;
    using global::System.Runtime.InteropServices;
    
    public class IBrimeto360PassiveTargetProxy : IPrismAdvancedTargetProxy {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        
        /// <summary>
        /// When cMemoryOwn is false, as for objects handed out by native code, Dispose never
        /// deletes the native object and only drops the pointer.
        /// </summary>
        internal IBrimeto360PassiveTargetProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : 
                base(global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360PassiveTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(IBrimeto360PassiveTargetProxy obj) {
            return ((obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr);
        }
        
        ~IBrimeto360PassiveTargetProxy() {
            this.Dispose();
        }
        
        public override void Dispose() {
            lock(this) {
                // After the first Dispose the handle is zero, so later calls only suppress
                // finalization and forward to the base.
                if ((this.swigCPtr.Handle != global::System.IntPtr.Zero)) {
                    if (this.swigCMemOwn) {
                        this.swigCMemOwn = false;
                        global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimeto360PassiveTargetProxy(this.swigCPtr);
                    }
                    this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
                // The base Dispose runs even when this layer had nothing left to free, so the base
                // wrapper always gets its own chance to release its pointer.
                base.Dispose();
            }
        }
        
        public override bool Equals(object obj) {
            bool equal = false;
            if ((obj is IBrimeto360PassiveTargetProxy)) {
                // Equality uses the derived-type address, so it only matches another
                // IBrimeto360PassiveTargetProxy.
                equal = (((IBrimeto360PassiveTargetProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
            }
            return equal;
        }
        
        public override int GetHashCode() {
            // Truncating the 64-bit address to int can make different objects collide, which is
            // allowed for hashing because Equals still compares the full address.
            return (int)this.swigCPtr.Handle.ToInt64();
        }
    }
}
