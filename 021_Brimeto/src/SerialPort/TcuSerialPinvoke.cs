/* Generated File. Do not modify. */
using System.Runtime.InteropServices;

namespace Brimeto.SerialPort
{
	/// <summary>
	/// Declares entry points of the native TcuSerial library; every call except exist and open
	/// takes an int fd argument and returns an int.
	/// </summary>
	internal static class TcuSerialPinvoke
	{
		/// <summary>
		/// DllImport resolves the library on first call, so a missing library raises
		/// DllNotFoundException then, not at load.
		/// </summary>
		private const string DLL_NAME = "TcuSerial";

		#region [C Dll functions]

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_exist();

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_open();

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_close(int fd);

		/// <summary>
		/// parity is a char, and with CharSet.Ansi it is marshalled as a single byte.
		/// </summary>
		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_set_parameters(
			int fd,
			int baud_rate,
			int data_bits,
			int stop_bits,
			char parity);

		/// <summary>
		/// A byte[] is blittable, so it is pinned for the call and bytes the native read writes
		/// land in buffer; size should not exceed buffer.Length.
		/// </summary>
		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_read(int fd, byte[] buffer, int size, int timeout);

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_write(int fd, byte[] buffer, int size);

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_set_break(int fd, int enable);

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_set_dtr(int fd, int enable);

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_set_rts(int fd, int enable);

		/// <summary>
		/// The counter and stat arrays are pinned and filled by native code, so the caller must
		/// size them first.
		/// </summary>
		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_get_event_count(
			int fd, 
			int[] counter);

		[DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
		public static extern int tcu_serial_get_event_stat(
			int fd, 
			int[] stat);

		#endregion [C Dll functions]
	}
}
