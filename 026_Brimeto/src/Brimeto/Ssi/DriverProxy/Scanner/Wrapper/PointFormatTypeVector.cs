/*
 * Presents a native vector of point format values as an indexed, enumerable managed sequence.
 * Count and the indexer call into ScannerInterop on every access. The nested enumerator walks
 * indices 0 to Count - 1 through the indexer and caches the item it fetched last. Native errors
 * are checked after every call and thrown as exceptions, and the wrapper deletes the native vector
 * on Dispose only when it owns it.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Collections.Generic;
	using App.Scanning;

	public class PointFormatTypeVector : IEnumerable<PointFormatTypeProxy>
	{
		private HandleRef swigCPtr;
		/// <summary>
		/// When this is true, Dispose deletes the native vector. The public constructor sets it,
		/// while the internal constructor takes it from the caller.
		/// </summary>
		protected bool swigCMemOwn;

		internal PointFormatTypeVector(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef GetHandle(PointFormatTypeVector obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~PointFormatTypeVector()
		{
			Dispose();
		}
	    
		/// <summary>
		/// The flag is cleared and the handle zeroed, so repeated calls and the later finalizer
		/// never delete the native vector twice.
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
						ScannerInterop.delete_PointFormatTypeVector(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
			}
		}

		public PointFormatTypeProxy this[System.Int32 index]
		{
			get
			{
				return getitem(index);
			}
		}

		/// <summary>
		/// Each read queries the native size again and narrows the unsigned result to int.
		/// </summary>
		public int Count
		{
			get
			{
				return (int)size();
			}
		}

		#region IEnumerable<PointFormatTypeProxy> Members

		IEnumerator<PointFormatTypeProxy> IEnumerable<PointFormatTypeProxy>.GetEnumerator()
		{
			return new PointFormatTypeVectorEnumerator(this);
		}

		#endregion

		#region IEnumerable Members

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new PointFormatTypeVectorEnumerator(this);
		}

		/// <summary>
		/// This public overload returns the concrete enumerator type, so foreach over the vector
		/// binds to it directly.
		/// </summary>
		public PointFormatTypeVectorEnumerator GetEnumerator()
		{
			return new PointFormatTypeVectorEnumerator(this);
		}

		// Type-safe enumerator
		public sealed class PointFormatTypeVectorEnumerator : System.Collections.Generic.IEnumerator<PointFormatTypeProxy>, System.Collections.IEnumerator
		{
			private PointFormatTypeVector collectionRef;
			private int currentIndex;
			private object currentObject;

			public PointFormatTypeVectorEnumerator(PointFormatTypeVector collection)
			{
				collectionRef = collection;
				currentIndex = -1;
				currentObject = null;
			}

			/// <summary>
			/// Returns the item cached by the last MoveNext instead of reading the vector again. It
			/// throws before the first MoveNext, and it throws when the index lies past the current
			/// Count.
			/// </summary>
			public PointFormatTypeProxy Current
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
					return (PointFormatTypeProxy)currentObject;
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
			/// Count is read again on each step, so the bound follows the native size. With two
			/// items, successive calls land on index 0 and then 1, and the third call returns false
			/// without moving.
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
			/// Only rewinds the enumerator, as Reset does, since the enumerator holds no native
			/// resource of its own.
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
			uint ret = ScannerInterop.PointFormatTypeVector_size(swigCPtr);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
		}
	    
		/// <summary>
		/// The index goes to native code unchanged, and any error recorded there for it is thrown
		/// here after the call.
		/// </summary>
		public PointFormatTypeProxy getitem(int index)
		{
			PointFormatTypeProxy ret = (PointFormatTypeProxy)ScannerInterop.PointFormatTypeVector_getitem(swigCPtr, index);
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
			return ret;
		}

		/// <summary>
		/// Creates a new native vector owned by this wrapper, then throws if that creation left an
		/// error pending.
		/// </summary>
		public PointFormatTypeVector() : this(ScannerInterop.new_PointFormatTypeVector(), true)
		{
			if (ScannerInterop.NativeExceptionState.Pending)
			{
				throw ScannerInterop.NativeExceptionState.Retrieve();
			}
		}
	}
}
