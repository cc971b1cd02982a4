/*
 * Forwards reads, writes and capability queries to a MemoryMappedViewAccessor, so single structs
 * and arrays of structs are copied to and from the mapped view at byte positions.
 */
using System.IO.MemoryMappedFiles;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Files
{
	[CodeAttribute(Developers.Valsavel)]
	class MemoryMappedViewAccessorWrapper : IMemoryMappedViewAccessor
	{
		MemoryMappedViewAccessor _accessor;

		public MemoryMappedViewAccessorWrapper(MemoryMappedViewAccessor accessor)
		{
			_accessor = accessor;
		}

		public bool CanRead
		{
			get { return _accessor.CanRead; }
		}

		public bool CanWrite
		{
			get { return _accessor.CanWrite; }
		}

		public long Capacity
		{
			get { return _accessor.Capacity; }
		}

		public void Read<T>(long position, out T structure) where T : struct
		{
			_accessor.Read(position, out structure);
		}

		public int ReadArray<T>(long position, T[] array,int offset,int count) where T : struct
		{
			// Returns the number of elements actually read, which can be fewer than count near the
			// end of the view.
			return _accessor.ReadArray(position, array, offset, count);
		}

		public void Write<T>(long position, ref T structure) where T : struct
		{
			_accessor.Write(position, ref structure);
		}

		public void WriteArray<T>(long position, T[] array, int offset, int count) where T : struct
		{
			_accessor.WriteArray(position, array, offset, count);
		}

		public void Dispose()
		{
			if (_accessor != null)
			{
				// Nulling the field makes a second Dispose a no-op; the other members called after
				// it throw NullReferenceException.
				_accessor.Dispose();
				_accessor = null;
			}
		}
	}
}
