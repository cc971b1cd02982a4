/*
 * Wraps a memory-mapped file so callers get view accessors through the IMemoryMappedViewAccessor
 * interface. Read-only or read-write access is fixed at construction, and the backing file can be
 * deleted when the wrapper is disposed.
 */
using System.Runtime.InteropServices;
using System.IO.MemoryMappedFiles;
using System.IO;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Files
{
	[CodeAttribute(Developers.Valsavel)]
	class MemoryMappedFileWrapper : IMemoryMappedFile
	{
		string _fullname;
		MemoryMappedFile _file;

		bool _readOnly;
		bool _deleteAfterDispose;

		public MemoryMappedFileWrapper(MemoryMappedFile file)
			: this(file, null, false, false) {
		}

		public MemoryMappedFileWrapper(MemoryMappedFile file, string fullname, bool readOnly = false, bool deleteAfterDispose = false)
		{
			_fullname = fullname;
			_file = file;
			_readOnly = readOnly;
			_deleteAfterDispose = deleteAfterDispose;
		}

		public IMemoryMappedViewAccessor CreateViewAccessor(long offset, long size)
		{
			return new MemoryMappedViewAccessorWrapper(_file.CreateViewAccessor(offset, size, _readOnly ? MemoryMappedFileAccess.Read : MemoryMappedFileAccess.ReadWrite));
		}

		public void Dispose()
		{
			if (_file != null)
			{
				_file.Dispose();
				_file = null;
			}
			// Deletion needs both the flag and a name, and the single-argument constructor passes
			// neither. The mapping is disposed before the file is deleted.
			if (_deleteAfterDispose && _fullname != null)
			{
				File.Delete(_fullname);
			}
		}

		public long GetSizeOf<T>()
			where T : struct
		{
			// Marshal.SizeOf gives the unmanaged size of T, which matches the layout the view
			// accessor reads and writes.
			return Marshal.SizeOf(typeof(T));
		}
	}
}
