namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
    using System;
    using System.Runtime.InteropServices;
    using TotalStationTargets;

    /// <summary>
    /// Represents a target.
    /// <remarks><para /><list type="bullet"><listheader><term>Supported languages</term></listheader><item><description>U<language/></description></item></list></remarks>
    /// <MTGroup>Instrument \ Main</MTGroup>
    /// <Api>Measurement</Api>
    /// </summary>
    public class ITargetProxy : IDisposable
    {
        /// <summary>
        /// Address of the wrapped native object; Zero once the object is disposed. The HandleRef
        /// keeps this wrapper alive for the duration of each native call it is passed to.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// True only when this wrapper created the native object and must delete it; wrappers
        /// returned by the get...Target methods are built with false and never delete.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Takes an existing native pointer; cMemoryOwn decides whether Dispose deletes it.
        /// </summary>
        internal ITargetProxy(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn =
                cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Lets the static casts accept null: a null wrapper is passed to native code as a zero
        /// pointer.
        /// </summary>
        internal static HandleRef GetHandleRef(ITargetProxy obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }

        /// <summary>
        /// Finalizer path for wrappers that were never disposed; Dispose already tolerates running
        /// after an explicit call.
        /// </summary>
        ~ITargetProxy()
        {
            Dispose();
        }

        /// <summary>
        /// Releases the native object owned by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            // Serialises a Dispose call against the finalizer or against another thread, so the
            // native object is deleted at most once.
            lock (this)
            {
                if (swigCPtr.Handle !=
                    IntPtr.Zero)
                {
                    // Non-owning wrappers only drop their pointer, leaving the native object to
                    // whoever owns it.
                    if (
                        swigCMemOwn)
                    {
                        // Cleared before the delete call, so a second Dispose cannot delete again
                        // even if the delete throws.
                        swigCMemOwn =
                            false;
                        NativeBindings.delete_ITargetProxy(swigCPtr);
                    }
                    // Zeroing the handle makes every later Dispose a no-op and makes Equals and
                    // GetHashCode treat the wrapper as null.
                    swigCPtr =
                        new HandleRef(null, IntPtr.Zero);
                }
                // Called on every path, including when the handle is already Zero, so a disposed
                // wrapper never reaches the finalizer.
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
            ITargetProxy t =
                obj as ITargetProxy;
            // Identity is the native address, so two wrappers around the same native object
            // compare equal. Two disposed wrappers both hold Zero and also compare equal.
            return t != null ? ((ITargetProxy)obj).swigCPtr.Handle == swigCPtr.Handle : false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Takes the low 32 bits of the address; any two wrappers that are Equal share the same
            // handle and therefore the same hash.
            return (int)swigCPtr.Handle.ToInt64();
        }

        /// <summary>
        /// Get the type of target. Used for proper casting to the real type
        /// </summary>
        public virtual TargetTypeProxy getTargetType()
        {
            // The native call reports failure through the pending-exception slot rather than by
            // throwing. That slot must be checked after every call, before the result is used.
            int ret = NativeBindings.ITargetProxy_getTargetType(swigCPtr);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            // The native value is cast without a range check; a value outside the TargetTypeProxy
            // members still yields an enum, just unnamed.
            return (TargetTypeProxy)ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IDirectReflexTargetProxy getDirectReflexTarget(ITargetProxy iObj)
        {
            // A native cast from the general target to this specific kind: a zero result means the
            // target is not of this kind, and the method returns null. A null iObj is sent as a
            // zero pointer.
            IntPtr cPtr = NativeBindings.ITargetProxy_getDirectReflexTarget(ITargetProxy.GetHandleRef(iObj));
            // The result is non-owning, so disposing it never deletes the native object; it is
            // valid only while the object behind iObj is.
            IDirectReflexTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IDirectReflexTargetProxy(cPtr, false);
            // The wrapper is built before the pending check, so on failure it is discarded; it
            // owns nothing, so nothing leaks.
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismTargetProxy getPrismTarget(ITargetProxy iObj)
        {
            // Returns null when the target is not a prism target; the same non-owning pattern as
            // getDirectReflexTarget.
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismAdvancedTargetProxy getPrismAdvancedTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismAdvancedTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismAdvancedTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismAdvancedTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimeto360PassiveTargetProxy getBrimeto360PassiveTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimeto360PassiveTarget(ITargetProxy.GetHandleRef(iObj));
            IBrimeto360PassiveTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimeto360PassiveTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimetoMultiTrackPassiveTargetProxy getBrimetoMultiTrackPassiveTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimetoMultiTrackPassiveTarget(ITargetProxy.GetHandleRef(iObj));
            IBrimetoMultiTrackPassiveTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimetoMultiTrackPassiveTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IDirectReflexAdvancedTargetProxy getDirectReflexAdvancedTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getDirectReflexAdvancedTarget(ITargetProxy.GetHandleRef(iObj));
            IDirectReflexAdvancedTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IDirectReflexAdvancedTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IDirectReflexHighPowerLaserTargetProxy getDirectReflexHighPowerLaserTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getDirectReflexHighPowerLaserTarget(ITargetProxy.GetHandleRef(iObj));
            IDirectReflexHighPowerLaserTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IDirectReflexHighPowerLaserTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismFinelockTargetProxy getPrismFinelockTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismFinelockTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismFinelockTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismFinelockTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismFinelockLongRangeTargetProxy getPrismFinelockLongRangeTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismFinelockLongRangeTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismFinelockLongRangeTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismFinelockLongRangeTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismLongRangeTargetProxy getPrismLongRangeTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismLongRangeTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismLongRangeTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismLongRangeTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismIdTargetProxy getPrismIdTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismIdTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismIdTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismIdTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimeto360MiniTargetProxy getBrimeto360MiniTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimeto360MiniTarget(ITargetProxy.GetHandleRef(iObj));
            IBrimeto360MiniTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimeto360MiniTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimeto360TargetProxy getBrimeto360Target(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimeto360Target(ITargetProxy.GetHandleRef(iObj));
            IBrimeto360TargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimeto360TargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimetoActiveTrack360TargetProxy getBrimetoActiveTrack360Target(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimetoActiveTrack360Target(ITargetProxy.GetHandleRef(iObj));
            IBrimetoActiveTrack360TargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimetoActiveTrack360TargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimetoMultiTrackTargetProxy getBrimetoMultiTrackTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimetoMultiTrackTarget(ITargetProxy.GetHandleRef(iObj));
            IBrimetoMultiTrackTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimetoMultiTrackTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IBrimetoMultiTrackMachineControlTargetProxy getBrimetoMultiTrackMachineControlTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getBrimetoMultiTrackMachineControlTarget(ITargetProxy.GetHandleRef(iObj));
            IBrimetoMultiTrackMachineControlTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IBrimetoMultiTrackMachineControlTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrismWithSizeTargetProxy getPrismWithSizeTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrismWithSizeTarget(ITargetProxy.GetHandleRef(iObj));
            IPrismWithSizeTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrismWithSizeTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static ICateye360DegreeTargetProxy getCateye360DegreeTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getCateye360DegreeTarget(ITargetProxy.GetHandleRef(iObj));
            ICateye360DegreeTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new ICateye360DegreeTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static ICateyeStickerTargetProxy getCateyeStickerTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getCateyeStickerTarget(ITargetProxy.GetHandleRef(iObj));
            ICateyeStickerTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new ICateyeStickerTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IPrism360DegreeTargetProxy getPrism360DegreeTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getPrism360DegreeTarget(ITargetProxy.GetHandleRef(iObj));
            IPrism360DegreeTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IPrism360DegreeTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IReflectiveFoilStickerTargetProxy getReflectiveFoilStickerTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getReflectiveFoilStickerTarget(ITargetProxy.GetHandleRef(iObj));
            IReflectiveFoilStickerTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IReflectiveFoilStickerTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }

        /// <summary>
        /// Attempts to return an instance of an interface
        /// </summary>
        /// <param name="iObj">Interface object to cast from</param>
        public static IGreenHighPowerLaserTargetProxy getGreenHighPowerLaserTarget(ITargetProxy iObj)
        {
            IntPtr cPtr = NativeBindings.ITargetProxy_getGreenHighPowerLaserTarget(ITargetProxy.GetHandleRef(iObj));
            IGreenHighPowerLaserTargetProxy ret = (cPtr == IntPtr.Zero) ? null : new IGreenHighPowerLaserTargetProxy(cPtr, false);
            if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
            return ret;
        }
    }
}
