/*
 * Wraps a native vector of joystick turn types as a read-only enumerable collection. Count and the
 * indexer forward to the native size and getitem calls, and each item comes back as an int that is
 * cast to JoystickTurnTypeProxy. The nested enumerator walks the indices from 0 to Count - 1
 * through the indexer and rereads Count on every step. The public constructor creates and owns an
 * empty native vector, while the internal one wraps an existing pointer with the ownership it is
 * given.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
	using global::System;
	using global::System.Runtime.InteropServices;
	
	public class JoystickTurnTypeVector : global::System.Collections.Generic.IEnumerable<JoystickTurnTypeProxy> {
		private global::System.Runtime.InteropServices.HandleRef swigCPtr;
		protected bool swigCMemOwn;
		
		internal JoystickTurnTypeVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}
		
		internal static global::System.Runtime.InteropServices.HandleRef GetHandle(JoystickTurnTypeVector obj) {
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}
		
		~JoystickTurnTypeVector() {
			Dispose();
		}
		
		public virtual void Dispose() {
			lock(this) {
				if (swigCPtr.Handle != global::System.IntPtr.Zero) {
					if (swigCMemOwn) {
						// Ownership is cleared before the delete, so later calls, including the
						// finalizer, never delete twice.
						swigCMemOwn = false;
						global::TotalStationTargets.NativeBindings.CSharp_delete_JoystickTurnTypeVector(swigCPtr);
					}
					swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
			}
		}
		
		public JoystickTurnTypeProxy this[int index] {
			get {
				return getitem(index);
			}
		}
		
		public int Count {
			get {
				// The native size is unsigned; a value above int.MaxValue would turn negative in
				// this cast.
				return (int)size();
			}
		}
		
		global::System.Collections.Generic.IEnumerator<JoystickTurnTypeProxy> global::System.Collections.Generic.IEnumerable<JoystickTurnTypeProxy>.GetEnumerator() {
			return new JoystickTurnTypeVectorEnumerator(this);
		}
		
		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
			return new JoystickTurnTypeVectorEnumerator(this);
		}

		/// <summary>
		/// foreach binds to this public overload and gets the concrete enumerator type without
		/// going through the interfaces.
		/// </summary>
		public JoystickTurnTypeVectorEnumerator GetEnumerator() {
			return new JoystickTurnTypeVectorEnumerator(this);
		}
		
		// Type-safe enumerator
		public sealed class JoystickTurnTypeVectorEnumerator : global::System.Collections.Generic.IEnumerator<JoystickTurnTypeProxy>, global::System.Collections.IEnumerator {
			private JoystickTurnTypeVector collectionRef;
			private int currentIndex;
			private object currentObject;
			public JoystickTurnTypeVectorEnumerator(JoystickTurnTypeVector collection) {
				collectionRef = collection;
				// -1 marks the position before the first element, which Current rejects.
				currentIndex = -1;
				currentObject = null;
			}
			
			// Type-safe iterator Current
			public JoystickTurnTypeProxy Current {
				get {
				if (currentIndex == -1)
					throw new global::System.InvalidOperationException("Enumeration not started.");
				if (currentIndex > collectionRef.Count - 1)
					throw new global::System.InvalidOperationException("Enumeration finished.");
				return (JoystickTurnTypeProxy)currentObject;
				}
			}
			
			// Type-unsafe IEnumerator.Current
			object System.Collections.IEnumerator.Current {
				get {
					return Current;
				}
			}
			
			public bool MoveNext() {
				int size = collectionRef.Count;
				// Example with Count 2: index -1 moves to 0, then 0 moves to 1, then 1 + 1 < 2
				// fails, so MoveNext returns false and the index stays at 1.
				bool moveOkay = (currentIndex+1 < size) && (size != 0);
				if (moveOkay) {
					currentIndex++;
					// The item is fetched from native code once per step and cached, so later
					// reads of Current make no native call.
					currentObject = collectionRef[currentIndex];
				}
				return moveOkay;
			}
			
			public void Reset() {
				currentIndex = -1;
				currentObject = null;
			}
			
			/// <summary>
			/// Disposing only resets the position; the wrapped collection is left alone.
			/// </summary>
			public void Dispose() {
				currentIndex = -1;
				currentObject = null;
			}
		}
		
		public uint size() {
			uint ret = global::TotalStationTargets.NativeBindings.CSharp_JoystickTurnTypeVector_size(swigCPtr);
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
			return ret;
		}
		
		public JoystickTurnTypeProxy getitem(int index) {
			// Any error the native getitem reports is picked up on the next line and thrown as a
			// managed exception.
			int ret = global::TotalStationTargets.NativeBindings.CSharp_JoystickTurnTypeVector_getitem(swigCPtr, index);
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
			return (JoystickTurnTypeProxy)ret;
		}
		
		/// <summary>
		/// Creates a new, empty native vector that this wrapper owns and deletes in Dispose.
		/// </summary>
		public JoystickTurnTypeVector() : this(global::TotalStationTargets.NativeBindings.CSharp_new_JoystickTurnTypeVector(), true) {
			if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
		}
		
	}
}
