/*
 * Wraps a native scan resolution object behind a .NET handle that is released either explicitly or
 * by the finalizer. Instance calls pass the held pointer to the interop layer and afterwards
 * rethrow any native error it flagged. clone yields a new wrapper that owns its native copy. The
 * static getters instead return wrappers of specific resolution kinds taken from an existing
 * resolution; these never delete their native object.
 */
using App.Scanning;
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	public class IScanResolutionProxy : IDisposable
	{
		/// <summary>
		/// Pairing the pointer with this object keeps the wrapper reachable during each native
		/// call.
		/// </summary>
		private System.Runtime.InteropServices.HandleRef swigCPtr;

		/// <summary>
		/// Decides whether Dispose deletes the native object; it is false for the wrappers returned
		/// by the static getters.
		/// </summary>
		protected bool swigCMemOwn;

		internal IScanResolutionProxy(System.IntPtr cPtr, bool cMemoryOwn)
		{
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		/// <summary>
		/// Lets the static getters accept null: a null wrapper becomes a zero handle instead of a
		/// null dereference.
		/// </summary>
		internal static System.Runtime.InteropServices.HandleRef GetNativeHandle(IScanResolutionProxy obj)
		{
			if (obj != null)
			{
				return obj.swigCPtr;
			}
			return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
		}

		~IScanResolutionProxy()
		{
			this.Dispose();
		}

		public virtual void Dispose()
		{
			lock (this)
			{
				// Ownership is cleared before deleting and the handle is zeroed afterwards, so a
				// second call, or the finalizer after an explicit Dispose, does nothing.
				if (this.swigCPtr.Handle != System.IntPtr.Zero)
				{
					if (this.swigCMemOwn)
					{
						this.swigCMemOwn = false;
						ScannerInterop.DeleteIScanResolution(this.swigCPtr);
					}
					this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
				}
				System.GC.SuppressFinalize(this);
			}
		}

		public override bool Equals(object obj)
		{
			bool result;
			if (obj == null || !(obj is IScanResolutionProxy))
			{
				result = false;
			}
			else
			{
				// Wrappers are equal when they hold the same native pointer, whatever their
				// ownership.
				result = (((IScanResolutionProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
			}
			return result;
		}

		public override int GetHashCode()
		{
			return (int)((System.IntPtr)this.swigCPtr.Handle).ToInt64();
		}

		public virtual ResolutionTypeProxy getResolutionType()
		{
			// The native value is cast straight to the enum; the error check comes after the cast,
			// and the value is discarded if an error was flagged.
			ResolutionTypeProxy result = (ResolutionTypeProxy)ScannerInterop.IScanResolutionGetResolutionType(this.swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public virtual IScanResolutionProxy clone()
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionClone(this.swigCPtr);
			// Owned, because clone makes a new native object that the caller must Dispose or leave
			// to the finalizer; a zero pointer gives null.
			IScanResolutionProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IScanResolutionProxy(intPtr, true) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public static IResolutionAngularProxy getResolutionAngular(IScanResolutionProxy iObj)
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionGetResolutionAngular(IScanResolutionProxy.GetNativeHandle(iObj));
			// Not owned, so disposing the result never deletes the native object; a zero pointer
			// gives null rather than a wrapper.
			IResolutionAngularProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IResolutionAngularProxy(intPtr, false) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public static IResolutionPresetProxy getResolutionPreset(IScanResolutionProxy iObj)
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionGetResolutionPreset(IScanResolutionProxy.GetNativeHandle(iObj));
			IResolutionPresetProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IResolutionPresetProxy(intPtr, false) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public static IResolutionSpatialProxy getResolutionSpatial(IScanResolutionProxy iObj)
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionGetResolutionSpatial(IScanResolutionProxy.GetNativeHandle(iObj));
			// Same pattern as the other getters: a non-owning wrapper, null on a zero pointer, and
			// the error check after the wrapper is built.
			IResolutionSpatialProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IResolutionSpatialProxy(intPtr, false) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public static IResolutionTimeBasedProxy getResolutionTimeBased(IScanResolutionProxy iObj)
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionGetResolutionTimeBased(IScanResolutionProxy.GetNativeHandle(iObj));
			IResolutionTimeBasedProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IResolutionTimeBasedProxy(intPtr, false) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}

		public static IResolutionSpeedProxy getResolutionSpeed(IScanResolutionProxy iObj)
		{
			System.IntPtr intPtr = ScannerInterop.IScanResolutionGetResolutionSpeed(IScanResolutionProxy.GetNativeHandle(iObj));
			// Like the other static getters, this passes a zero handle to native code when iObj is
			// null.
			IResolutionSpeedProxy result = (!(intPtr == System.IntPtr.Zero)) ? new IResolutionSpeedProxy(intPtr, false) : null;
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return result;
		}
	}
}
