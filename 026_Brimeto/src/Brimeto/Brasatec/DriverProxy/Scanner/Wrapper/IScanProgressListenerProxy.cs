/*
 * Wraps a native scan progress listener so .NET code can both call it and receive its callbacks.
 * The public constructor creates and owns a native listener, then connects it. When a subclass
 * overrides onScanProgress, a weak handle to the wrapper goes into a static table keyed by the
 * native pointer. One static delegate is handed to native code; native progress events enter it,
 * and it finds the wrapper by pointer and calls the override. Dispose removes the table entry
 * before deleting the native listener, so the table stops mapping a pointer before that pointer is
 * freed.
 */
using App.Scanning;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	public class IScanProgressListenerProxy : IDisposable
	{
		/// <summary>
		/// Shape of the native callback: first the listener's own native pointer, which is the
		/// lookup key, then the pointer to the progress update.
		/// </summary>
		public delegate void SwigDelegateIScanProgressListenerProxy_0(System.IntPtr intPtr, System.IntPtr scanProgressUpdate);

		/// <summary>
		/// Wrapping the pointer with this object keeps the wrapper reachable while a native call
		/// that takes the pointer is running.
		/// </summary>
		private System.Runtime.InteropServices.HandleRef swigCPtr;

		/// <summary>
		/// True only when this wrapper must delete the native object; Dispose clears it before
		/// deleting, so deletion happens at most once.
		/// </summary>
		protected bool swigCMemOwn;

		/// <summary>
		/// Weak, so registration does not keep the listener alive; once it is collected, Target
		/// reads null and its callbacks are dropped.
		/// </summary>
		private GCHandle swigGCHandle;

		/// <summary>
		/// Kept in a static field so the delegate given to native code stays reachable for as long
		/// as the type is loaded.
		/// </summary>
		private static IScanProgressListenerProxy.SwigDelegateIScanProgressListenerProxy_0 swigDelegate0 = new IScanProgressListenerProxy.SwigDelegateIScanProgressListenerProxy_0(IScanProgressListenerProxy.SwigDirectorOnScanProgress);

		/// <summary>
		/// Parameter list an override must match exactly to count as handling progress callbacks.
		/// </summary>
		private static System.Type[] swigMethodTypes0 = new System.Type[]
		{
			typeof(ScanProgressUpdateProxy)
		};

		private static Dictionary<System.IntPtr, GCHandle> swigDirectors = new Dictionary<System.IntPtr, GCHandle>();

		internal IScanProgressListenerProxy(System.IntPtr cPtr, bool cMemoryOwn)
		{
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		internal static System.Runtime.InteropServices.HandleRef GetNativeHandle(IScanProgressListenerProxy obj)
		{
			if (obj != null)
			{
				return obj.swigCPtr;
			}
			return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
		}

		/// <summary>
		/// The finalizer takes the same Dispose path, so an owned native listener is still deleted
		/// when Dispose was never called.
		/// </summary>
		~IScanProgressListenerProxy()
		{
			this.Dispose();
		}

		public virtual void Dispose()
		{
			lock (this)
			{
				// A zero handle means the wrapper was already disposed, which makes repeated calls
				// and the later finalizer do nothing.
				if (this.swigCPtr.Handle != System.IntPtr.Zero)
				{
					// Non-owning wrappers only drop their pointer; owning ones also unregister and
					// delete the native listener.
					if (this.swigCMemOwn)
					{
						this.swigCMemOwn = false;
						this.SwigDirectorUnregister();
						ScannerInterop.DeleteIScanProgressListener(this.swigCPtr);
					}
					this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
				}
				System.GC.SuppressFinalize(this);
			}
		}

		public override bool Equals(object obj)
		{
			bool result;
			if (obj == null || !(obj is IScanProgressListenerProxy))
			{
				result = false;
			}
			else
			{
				// Equality is identity of the native pointer, so two wrappers around one native
				// listener compare equal.
				result = (((IScanProgressListenerProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
			}
			return result;
		}

		public override int GetHashCode()
		{
			// Hashes the same pointer so equal wrappers hash alike; on 64-bit the int cast keeps
			// only the low 32 bits.
			return (int)((System.IntPtr)this.swigCPtr.Handle).ToInt64();
		}

		public virtual void onScanProgress(ScanProgressUpdateProxy scanProgressUpdate)
		{
			// The base behaviour forwards to the native listener's own handler; a native error
			// flagged during the call is rethrown as a .NET exception.
			ScannerInterop.IScanProgressListenerOnScanProgress(this.swigCPtr, ScanProgressUpdateProxy.GetHandleRef(scanProgressUpdate));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}

		/// <summary>
		/// The native object is created and owned first; the error check runs before connecting, so
		/// a failed creation registers nothing.
		/// </summary>
		public IScanProgressListenerProxy() : this(ScannerInterop.NewIScanProgressListener(), true)
		{
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			this.SwigDirectorConnect();
		}

		private void SwigDirectorConnect()
		{
			this.swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
			// A plain base instance fails this check and is not added, so the static callback
			// finds no entry for it and returns.
			if (this.SwigDerivedClassHasMethod("onScanProgress", IScanProgressListenerProxy.swigMethodTypes0))
			{
				lock (IScanProgressListenerProxy.swigDirectors)
				{
					IScanProgressListenerProxy.swigDirectors.Add(this.swigCPtr.Handle, this.swigGCHandle);
				}
			}
			// The delegate is connected whether or not the wrapper was registered.
			ScannerInterop.IScanProgressListenerDirectorConnect(this.swigCPtr, IScanProgressListenerProxy.swigDelegate0);
		}

		private void SwigDirectorUnregister()
		{
			lock (IScanProgressListenerProxy.swigDirectors)
			{
				IScanProgressListenerProxy.swigDirectors.Remove(this.swigCPtr.Handle);
			}
		}

		private bool SwigDerivedClassHasMethod(string methodName, System.Type[] methodTypes)
		{
			// Uses the runtime type and includes non-public methods, so an override is found
			// whatever its accessibility.
			MethodInfo[] methods = base.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			MethodInfo methodInfo = null;
			MethodInfo[] array = methods;
			for (int i = 0; i < array.Length; i++)
			{
				MethodInfo methodInfo2 = array[i];
				if (methodInfo2.Name == methodName)
				{
					ParameterInfo[] parameters = methodInfo2.GetParameters();
					// Example: a subclass method onScanProgress(ScanProgressUpdateProxy) has one
					// parameter of the listed type and matches; an overload with two parameters is
					// skipped.
					if (parameters != null && parameters.Length == methodTypes.Length)
					{
						bool flag = true;
						for (int j = 0; j < parameters.Length; j++)
						{
							if (parameters[j].ParameterType != methodTypes[j])
							{
								flag = false;
								if (!flag)
								{
									break;
								}
							}
						}
						if (flag)
						{
							methodInfo = methodInfo2;
							break;
						}
					}
				}
			}
			// The match must come from a subclass of this class.
			return methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(typeof(IScanProgressListenerProxy));
		}

		/// <summary>
		/// Static entry point that native code calls; the update wrapper it builds does not own its
		/// pointer.
		/// </summary>
		private static void SwigDirectorOnScanProgress(System.IntPtr intPtr, System.IntPtr scanProgressUpdate)
		{
			GCHandle target;
			lock (IScanProgressListenerProxy.swigDirectors)
			{
				// An unknown pointer or a collected listener is ignored; the lock is held for the
				// whole listener call, so listener code runs while other callbacks and
				// registrations wait.
				if (!IScanProgressListenerProxy.swigDirectors.TryGetValue(intPtr, out target) || target.Target == null)
					return;
				((IScanProgressListenerProxy)target.Target).onScanProgress(new ScanProgressUpdateProxy(scanProgressUpdate, false));
			}
		}
	}
}
