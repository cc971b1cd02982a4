/*
 * Wraps a native scanner object in a managed class. Each instance keeps the native address in
 * swigCPtr and forwards every scanner call to ScannerInterop with that handle. Right after each
 * call it checks NativeExceptionState and throws whatever error the native side left pending. The
 * base class gets the upcast address of the same object with the same ownership flag, so each
 * level releases its own part in Dispose. Listener and parameter proxies go in as native handles,
 * and returned native addresses are wrapped in new proxies whose ownership is chosen per call.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	using System;
	using System.Runtime.InteropServices;
	using App.Scanning;

	public class ISsiScannerProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy
	{
		private HandleRef swigCPtr;

		/// <summary>
		/// The base receives the address converted to the base interface, while this class keeps
		/// the original address for its own scanner calls.
		/// </summary>
		internal ISsiScannerProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.SWIGISsiScannerProxyUpcast(cPtr), cMemoryOwn)
		{
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// A null wrapper maps to a zero handle, so callers can pass null through to native code
		/// without checking it first.
		/// </summary>
		internal static HandleRef GetHandle(ISsiScannerProxy obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~ISsiScannerProxy()
		{
			Dispose();
		}
	    
		/// <summary>
		/// The ownership flag is cleared before the native delete and the handle is zeroed after
		/// it. A second Dispose, whether from user code or the finalizer, then finds a zero handle
		/// and deletes nothing. A wrapper built with ownership false only forgets the address.
		/// </summary>
		public override void Dispose()
		{
			lock (this)
			{
				if (swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwn)
					{
						swigCMemOwn = false;
						ScannerInterop.delete_ISsiScannerProxy(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
				base.Dispose();
			}
		}
	    
		/// <summary>
		/// Equality is by native address, so two wrappers made separately around the same native
		/// scanner compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			ISsiScannerProxy other = obj as ISsiScannerProxy;
			if (other == null)
			{
				return false;
			}
			return other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
		}
	    
		/// <summary>
		/// The hash comes from the same address, so wrappers that are equal under Equals also hash
		/// alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)swigCPtr.Handle.ToInt64();
		}
	    
		#region Methods
	    
		/// <summary>
		/// As in every method here, the pending-error check runs after the native call returns, so
		/// a native failure reaches the caller as a thrown exception rather than as a return value.
		/// </summary>
		public virtual void addScanDataListener(IScanDataListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_addScanDataListener(swigCPtr, IScanDataListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void removeScanDataListener(IScanDataListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_removeScanDataListener(swigCPtr, IScanDataListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void addScanProgressListener(IScanProgressListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_addScanProgressListener(swigCPtr, IScanProgressListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void removeScanProgressListener(IScanProgressListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_removeScanProgressListener(swigCPtr, IScanProgressListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void addScanStateListener(IScanStateListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_addScanStateListener(swigCPtr, IScanStateListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void removeScanStateListener(IScanStateListenerProxy listener)
		{
			ScannerInterop.ISsiScannerProxy_removeScanStateListener(swigCPtr, IScanStateListenerProxy.GetNativeHandle(listener));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		/// <summary>
		/// The native result is cast to ScanStateProxy but returned only after the pending-error
		/// check, so a failed call throws instead of yielding a state.
		/// </summary>
		public virtual ScanStateProxy getScanningState()
		{
			ScanStateProxy ret = (ScanStateProxy)ScannerInterop.ISsiScannerProxy_getScanningState(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
	    }
	    
		public virtual void startScan(IScanParameterProxy scanParameter)
		{
			ScannerInterop.ISsiScannerProxy_startScan(swigCPtr, IScanParameterProxy.GetNativeHandle(scanParameter));
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void stopScan()
		{
			ScannerInterop.ISsiScannerProxy_stopScan(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void suspendScan()
		{
			ScannerInterop.ISsiScannerProxy_suspendScan(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual void resumeScan()
		{
			ScannerInterop.ISsiScannerProxy_resumeScan(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	    
		public virtual IScanParameterProxy createScanParameter()
		{
			// The returned proxy owns its native parameter object because ownership is passed as
			// true, so disposing or finalizing it deletes that object. A zero address yields null.
			IntPtr cPtr = ScannerInterop.ISsiScannerProxy_createScanParameter(swigCPtr);
			IScanParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new IScanParameterProxy(cPtr, true);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
	    }
	    
		#endregion
		#region Static Methods
	    
		/// <summary>
		/// The proxy is built with ownership false, so disposing the returned scanner does not
		/// delete the native object reached through iObj. A zero address yields null.
		/// </summary>
		public static ISsiScannerProxy getSsiScanner(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj)
		{
			IntPtr cPtr = ScannerInterop.ISsiScannerProxy_getSsiScanner(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
			ISsiScannerProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiScannerProxy(cPtr, false);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
	    }
	    
		#endregion
	}
}
