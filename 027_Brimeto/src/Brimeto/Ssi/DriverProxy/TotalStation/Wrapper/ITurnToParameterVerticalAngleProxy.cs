/*
 * Wraps a native turn-to parameter that carries a vertical angle, exposing its parameter type and
 * angle through calls into NativeBindings. The constructor gives the base class the upcast pointer
 * and keeps the original pointer in its own handle for the calls of this type. Every native call
 * is followed by a PendingException check, so an error raised on the native side is rethrown here
 * as a managed exception. Dispose deletes the native object only if this wrapper owns it, then
 * chains to the base Dispose.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
	using global::System;
	using global::System.Runtime.InteropServices;
	
	public class ITurnToParameterVerticalAngleProxy : ITurnToParameterProxy
	{
		/// <summary>
		/// Pointer to the native object of this exact type, used for the vertical-angle calls; the
		/// base class stores the upcast pointer separately.
		/// </summary>
		private global::System.Runtime.InteropServices.HandleRef swigCPtr;
		
		/// <summary>
		/// The upcast converts cPtr into the base-class pointer that the base constructor stores,
		/// and cMemoryOwn goes to the base, which holds the swigCMemOwn flag.
		/// </summary>
		internal ITurnToParameterVerticalAngleProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterVerticalAngleProxy_SWIGUpcast(cPtr), cMemoryOwn)
		{
			this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}
		
		internal static global::System.Runtime.InteropServices.HandleRef GetHandle(ITurnToParameterVerticalAngleProxy obj)
		{
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}
		
		~ITurnToParameterVerticalAngleProxy()
		{
			Dispose();
		}
		
		public override void Dispose()
		{
			lock(this)
			{
				if (this.swigCPtr.Handle != global::System.IntPtr.Zero)
				{
					if (swigCMemOwn)
					{
						// Ownership is cleared before the delete, so a second Dispose, such as the
						// finalizer running after an explicit call, skips the native delete.
						swigCMemOwn = false;
						global::TotalStationTargets.NativeBindings.CSharp_delete_ITurnToParameterVerticalAngleProxy(this.swigCPtr);
					}
					this.swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
				base.Dispose();
			}
		}
		
		/// <summary>
		/// Equality compares native addresses only, so two wrappers around one native object are
		/// equal.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			bool equal = false;
			if (obj is ITurnToParameterVerticalAngleProxy) {
				equal = ((ITurnToParameterVerticalAngleProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();}
			return equal;
		}
		
		public override int GetHashCode()
		{
			// The 64-bit address is truncated to int; equal addresses still give equal hashes,
			// which is all Equals needs.
			return (int)swigCPtr.Handle.ToInt64();
		}
		
		public override TurnToParameterTypeProxy getTurnToParameterType() {
			int ret = global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterVerticalAngleProxy_getTurnToParameterType(this.swigCPtr);
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
			// The native call returns a plain int, which is cast straight to the enum without any
			// range check.
			return (TurnToParameterTypeProxy)ret;
		}
		
		public virtual double getVerticalAngle() {
			double ret = global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterVerticalAngleProxy_getVerticalAngle(swigCPtr);
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
			return ret;
		}
		
		public virtual void setVerticalAngle(double verticalAngle) {
			global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterVerticalAngleProxy_setVerticalAngle(swigCPtr, verticalAngle);
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
		}
		
	}
}
