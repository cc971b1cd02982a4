/*
 * Exposes a native vector of preset values as an indexed, enumerable managed sequence. Size and
 * element reads go through ScannerInterop on each access, and each such call is followed by a
 * pending-error check that throws. The nested enumerator steps through indices with the indexer
 * and keeps the last fetched item. Whether Dispose deletes the native vector depends on the
 * ownership flag given at construction.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Collections.Generic;
	using App.Scanning;

	public class PresetTypeVector : IEnumerable<PresetTypeProxy>
	{
		private HandleRef swigCPtr;
		/// <summary>
		/// Set to true by the public constructor and to the caller's choice by the internal one.
		/// Dispose deletes the native vector only when this is true.
		/// </summary>
		protected bool swigCMemOwn;

		internal PresetTypeVector(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef GetHandle(PresetTypeVector obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~PresetTypeVector()
		{
			Dispose();
		}
		
		/// <summary>
		/// Clearing the flag before the delete and zeroing the handle afterwards makes later calls,
		/// including the finalizer's, do nothing natively.
		/// </summary>
		public virtual void Dispose()
		{
			lock (this)
			{
				if (swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwn)
					{
						swigCMemOwn = false;
						ScannerInterop.delete_PresetTypeVector(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
			}
		}

		public PresetTypeProxy this[System.Int32 index]
		{
			get
			{
				return getitem(index);
			}
		}

		/// <summary>
		/// Every read asks native code for the size and casts the unsigned value to int.
		/// </summary>
		public int Count
		{
			get
			{
				return (int)size();
			}
		}

		#region IEnumerable<PresetTypeProxy> Members

		IEnumerator<PresetTypeProxy> IEnumerable<PresetTypeProxy>.GetEnumerator()
		{
			return new PresetTypeVectorEnumerator(this);
		}

		#endregion

		#region IEnumerable Members

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new PresetTypeVectorEnumerator(this);
		}

		public PresetTypeVectorEnumerator GetEnumerator()
		{
			return new PresetTypeVectorEnumerator(this);
		}

		// Type-safe enumerator
		public sealed class PresetTypeVectorEnumerator : System.Collections.Generic.IEnumerator<PresetTypeProxy>, System.Collections.IEnumerator
		{
			private PresetTypeVector collectionRef;
			private int currentIndex;
			private object currentObject;

			public PresetTypeVectorEnumerator(PresetTypeVector collection)
			{
				collectionRef = collection;
				currentIndex = -1;
				currentObject = null;
			}

			/// <summary>
			/// Before any MoveNext the index is -1 and this throws. After a move it returns the
			/// cached item without another native read, unless the vector has since shrunk below
			/// the index.
			/// </summary>
			public PresetTypeProxy Current
			{
				get
				{
					if (currentIndex == -1)
					{
						throw new InvalidOperationException("Enumeration not started.");
					}
					if (currentIndex > collectionRef.Count - 1)
					{
						throw new InvalidOperationException("Enumeration finished.");
					}
					return (PresetTypeProxy)currentObject;
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}

			/// <summary>
			/// The limit is taken from Count on every call. For an empty vector, (-1 + 1) &lt; 0 is
			/// false, so the first call returns false and Current keeps throwing.
			/// </summary>
			public bool MoveNext()
			{
				int size = collectionRef.Count;
				bool moveOkay = (currentIndex + 1) < size;
				if (moveOkay)
				{
					currentIndex++;
					currentObject = collectionRef[currentIndex];
				}
				return moveOkay;
			}

			public void Reset()
			{
				currentIndex = -1;
				currentObject = null;
			}
			
			/// <summary>
			/// Resets the position exactly as Reset does, because no native handle belongs to the
			/// enumerator.
			/// </summary>
			public void Dispose()
			{
				currentIndex = -1;
				currentObject = null;
			}
		}

		#endregion
	    
		public uint size()
		{
			uint ret = ScannerInterop.PresetTypeVector_size(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
	    }
	    
		/// <summary>
		/// The result is returned only after the pending-error check, so a native failure for this
		/// index throws instead of returning a value.
		/// </summary>
		public PresetTypeProxy getitem(int index)
		{
			PresetTypeProxy ret = (PresetTypeProxy)ScannerInterop.PresetTypeVector_getitem(swigCPtr, index);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
	    }
	    
		/// <summary>
		/// The new native vector is owned by this wrapper, and an error pending after its creation
		/// is thrown from the constructor.
		/// </summary>
		public PresetTypeVector() : this(ScannerInterop.new_PresetTypeVector(), true)
		{
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	}
}
