/*
 * Wraps a native scan state listener and routes its native state-change callbacks to .NET
 * overrides of onScanStateChange. The public constructor creates an owned native listener and
 * connects it. When the subclass check passes, a weak handle is entered in a static table keyed by
 * the native pointer. One static delegate is given to native code; it looks up the pointer and
 * calls the override. Dispose removes the entry before deleting the native listener.
 */
using App.Scanning;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	public partial class IScanStateListenerProxy : IDisposable
	{
		public delegate void SwigDelegateIScanStateListenerProxy_0(System.IntPtr intPtr, System.IntPtr scanStateUpdate);

		private System.Runtime.InteropServices.HandleRef swigCPtr;

		protected bool swigCMemOwn;

		/// <summary>
		/// Weak, so being registered does not keep the listener alive; a collected listener's
		/// callbacks are skipped.
		/// </summary>
		private GCHandle swigGCHandle;

		/// <summary>
		/// The static field keeps the delegate that native code calls reachable, so it is not
		/// collected while native code may still call it.
		/// </summary>
		private static IScanStateListenerProxy.SwigDelegateIScanStateListenerProxy_0 swigDelegate0 = new IScanStateListenerProxy.SwigDelegateIScanStateListenerProxy_0(IScanStateListenerProxy.SwigDirectorOnScanStateChange);

		private static System.Type[] swigMethodTypes0 = new System.Type[]
		{
			typeof(ScanStateUpdateProxy)
		};

		/// <summary>
		/// Shared by all instances and guarded by locking on the dictionary itself; the keys are
		/// native listener pointers.
		/// </summary>
		private static Dictionary<System.IntPtr, GCHandle> swigDirectors = new Dictionary<System.IntPtr, GCHandle>();

		internal IScanStateListenerProxy(System.IntPtr cPtr, bool cMemoryOwn)
		{
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		internal static System.Runtime.InteropServices.HandleRef GetNativeHandle(IScanStateListenerProxy obj)
		{
			if (obj != null)
			{
				return obj.swigCPtr;
			}
			return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
		}

		~IScanStateListenerProxy()
		{
			this.Dispose();
		}

		public virtual void Dispose()
		{
			lock (this)
			{
				if (this.swigCPtr.Handle != System.IntPtr.Zero)
				{
					if (this.swigCMemOwn)
					{
						this.swigCMemOwn = false;
						// Unregistering first means the table no longer maps a pointer that is
						// about to be freed.
						this.SwigDirectorUnregister();
						ScannerInterop.DeleteIScanStateListener(this.swigCPtr);
					}
					this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
				}
				System.GC.SuppressFinalize(this);
			}
		}

		public override bool Equals(object obj)
		{
			bool result;
			if (obj == null || !(obj is IScanStateListenerProxy))
			{
				result = false;
			}
			else
			{
				// Equality is by native pointer, so distinct wrappers of one native listener are
				// equal.
				result = (((IScanStateListenerProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
			}
			return result;
		}

		public override int GetHashCode()
		{
			return (int)((System.IntPtr)this.swigCPtr.Handle).ToInt64();
		}

		public virtual void onScanStateChange(ScanStateUpdateProxy scanStateUpdate)
		{
			// The default forwards to the native listener's own handler and turns a flagged native
			// error into a thrown exception.
			ScannerInterop.IScanStateListenerOnScanStateChange(this.swigCPtr, ScanStateUpdateProxy.GetHandleRef(scanStateUpdate));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}

		public IScanStateListenerProxy() : this(ScannerInterop.NewIScanStateListener(), true)
		{
			// Checked before connecting, so a failed native creation is never registered or
			// connected.
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			this.SwigDirectorConnect();
		}

		private void SwigDirectorConnect()
		{
			this.swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
			if (this.SwigDerivedClassHasMethod("onScanStateChange", IScanStateListenerProxy.swigMethodTypes0))
			{
				lock (IScanStateListenerProxy.swigDirectors)
				{
					IScanStateListenerProxy.swigDirectors.Add(this.swigCPtr.Handle, this.swigGCHandle);
				}
			}
			// The delegate is handed to native code whether or not the listener was registered.
			ScannerInterop.IScanStateListenerDirectorConnect(this.swigCPtr, IScanStateListenerProxy.swigDelegate0);
		}

		private void SwigDirectorUnregister()
		{
			lock (IScanStateListenerProxy.swigDirectors)
			{
				IScanStateListenerProxy.swigDirectors.Remove(this.swigCPtr.Handle);
			}
		}

		/// <summary>
		/// Native code calls this static method with the listener's pointer, which is the key into
		/// the table.
		/// </summary>
		private static void SwigDirectorOnScanStateChange(System.IntPtr intPtr, System.IntPtr scanStateUpdate)
		{
			GCHandle target;
			lock (IScanStateListenerProxy.swigDirectors)
			{
				// A pointer with no entry or a collected listener is ignored; the update wrapper
				// does not own its pointer, so it is valid only during the call.
				if (!IScanStateListenerProxy.swigDirectors.TryGetValue(intPtr, out target) || target.Target == null)
					return;
				((IScanStateListenerProxy)target.Target).onScanStateChange(new ScanStateUpdateProxy(scanStateUpdate, false));
			}
		}
	}
}
