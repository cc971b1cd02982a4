/*
 * Lets managed code receive turn-to state change notifications from native code. The public
 * constructor creates the native listener, and SetupDirectors then records this instance in a
 * static map keyed by its native pointer, but only when a subclass overrides turnToStateChanged,
 * and hands the native side a shared static delegate. When native code fires,
 * SwigDirectorturnToStateChanged looks the pointer up, resolves the weak handle and calls the
 * override with a non-owning event wrapper. Dispose removes the map entry before the native object
 * is deleted.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
	using global::System;
	using global::System.Runtime.InteropServices;
	
	public class ITurnToStateChangedListenerProxy : global::System.IDisposable
	{
		/// <summary>
		/// Native code passes the listener's own native pointer first, which serves as the lookup
		/// key, and the event pointer second.
		/// </summary>
		public delegate void TurnToStateChangedCallback(global::System.IntPtr intPtr, global::System.IntPtr turnToStateChangedEvent);
	
		/// <summary>
		/// This constructor does not call SetupDirectors, so a wrapper built through it is never
		/// entered in swigDirectorMethods.
		/// </summary>
		internal ITurnToStateChangedListenerProxy(global::System.IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}
		
		internal static global::System.Runtime.InteropServices.HandleRef GetHandle(ITurnToStateChangedListenerProxy obj)
		{
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}
		
		~ITurnToStateChangedListenerProxy()
		{
			Dispose();
		}
		
		public virtual void Dispose()
		{
			lock(this)
			{
				if (swigCPtr.Handle != global::System.IntPtr.Zero)
				{
					if (swigCMemOwn)
					{
						swigCMemOwn = false;
						// Disconnect comes before the native delete, while swigCPtr still holds
						// the key used in swigDirectorMethods.
						SwigDirectorDisconnect();
						global::TotalStationTargets.NativeBindings.CSharp_delete_ITurnToStateChangedListenerProxy(swigCPtr);
					}
					swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
			}
		}
		
		public override bool Equals(System.Object obj)
		{
			bool equal = false;
			if (obj is ITurnToStateChangedListenerProxy) {
				equal = ((ITurnToStateChangedListenerProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();}
			return equal;
		}
		
		public override int GetHashCode()
		{
			return (int)swigCPtr.Handle.ToInt64();
		}
		
		/// <summary>
		/// The base implementation forwards the event back to the native listener; subclasses
		/// override it to receive callbacks.
		/// </summary>
		public virtual void turnToStateChanged(TurnToStateChangedEventProxy turnToStateChangedEvent) {
			global::TotalStationTargets.NativeBindings.CSharp_ITurnToStateChangedListenerProxy_turnToStateChanged(swigCPtr, TurnToStateChangedEventProxy.GetHandleRef(turnToStateChangedEvent));
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
		}
		
		/// <summary>
		/// The native object exists before SetupDirectors runs, so swigCPtr already holds the
		/// address used as the map key.
		/// </summary>
		public ITurnToStateChangedListenerProxy() : this(global::TotalStationTargets.NativeBindings.CSharp_new_ITurnToStateChangedListenerProxy(), true) {
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
			SetupDirectors();
		}
		
		private void SetupDirectors()
		{
			// A weak handle lets the listener be collected even though the static map refers to
			// it; once it has been collected, callbacks for it are dropped.
			swigGCHandle = global::System.Runtime.InteropServices.GCHandle.Alloc(this, global::System.Runtime.InteropServices.GCHandleType.Weak);
			// A plain instance of this class is not registered, so native callbacks for it return
			// without doing anything.
			if (SwigDerivedClassHasMethod("turnToStateChanged", swigMethodTypes0)) {
				lock(swigDirectorMethods) {
					swigDirectorMethods.Add(swigCPtr.Handle, swigGCHandle);
				}
			}
			// The delegate is connected whether or not registration happened.
			global::TotalStationTargets.NativeBindings.CSharp_ITurnToStateChangedListenerProxy_director_connect(swigCPtr, swigDelegate0);
		}
		
		private void SwigDirectorDisconnect()
		{
			lock(swigDirectorMethods) {
				swigDirectorMethods.Remove(swigCPtr.Handle);
			}
		}
		
		/// <summary>
		/// Looks for a method with this exact name and parameter list, then checks that it is
		/// declared on a subclass.
		/// </summary>
		private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes)
		{
			const global::System.Reflection.BindingFlags methodFlags = global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance;
			global::System.Reflection.MethodInfo methodInfo = null;
			global::System.Type type = GetType();
			// GetMethods also returns public methods inherited from base classes, so the base's
			// own turnToStateChanged is among the candidates.
			foreach (global::System.Reflection.MethodInfo mInfo in type.GetMethods(methodFlags))
				if (mInfo.Name == methodName) {
					global::System.Reflection.ParameterInfo[] methodParams = mInfo.GetParameters();
					if ((methodParams != null) && (methodParams.Length == methodTypes.Length)) {
						bool methodResult = true;
						for (int i = 0; methodResult && (i < methodParams.Length); ++i)
							if (methodParams[i].ParameterType != methodTypes[i])
								methodResult = false;  						
						if (methodResult) {
							methodInfo = mInfo;
							break; 
						} 
					} 
				} 
			// Example: a subclass overriding turnToStateChanged(TurnToStateChangedEventProxy)
			// yields a match declared on that subclass, so the result is true; without an
			// override, the match is declared on ITurnToStateChangedListenerProxy itself and
			// IsSubclassOf gives false.
			return (methodInfo != null) && methodInfo.DeclaringType.IsSubclassOf(typeof(ITurnToStateChangedListenerProxy));
		}
		
		/// <summary>
		/// Held in a static field, so the one delegate shared by every instance stays reachable for
		/// as long as native code may call it.
		/// </summary>
		private static TurnToStateChangedCallback swigDelegate0 = new TurnToStateChangedCallback(SwigDirectorturnToStateChanged);
		private static Type[] swigMethodTypes0 = new Type[] { typeof(TurnToStateChangedEventProxy) };
		/// <summary>
		/// Shared by all instances across threads, so every read and write takes a lock on it.
		/// </summary>
		private static System.Collections.Generic.Dictionary<IntPtr, GCHandle> swigDirectorMethods = new System.Collections.Generic.Dictionary<IntPtr, GCHandle>();
		private static void SwigDirectorturnToStateChanged(global::System.IntPtr intPtr, global::System.IntPtr turnToStateChangedEvent) {
			GCHandle gch;
			lock(swigDirectorMethods) {
				// Ignores a pointer that was never registered or was already disconnected, and a
				// collected listener.
				if (!swigDirectorMethods.TryGetValue(intPtr, out gch)) return;
				ITurnToStateChangedListenerProxy target = (ITurnToStateChangedListenerProxy)gch.Target;
				if (target == null) return;
				// The event wrapper is built as non-owning, so it never frees the native event;
				// because the call runs inside the lock, a concurrent Dispose waits until it
				// returns.
				target.turnToStateChanged(new TurnToStateChangedEventProxy(turnToStateChangedEvent, false));
			}
		}
		
		private GCHandle swigGCHandle;
		protected bool swigCMemOwn;
		private HandleRef swigCPtr;
	}
}
