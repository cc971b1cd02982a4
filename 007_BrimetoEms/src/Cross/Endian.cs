/*
 * Reports the machine byte order through BitConverter and reverses the bytes of 16, 32 and 64-bit
 * integers with masks and shifts. The Reverse methods never check the platform order.
 */
namespace Brimeto.Ems.Cross {
  using System;

  /// <summary>
  /// Handles endinan conversion of numberic types
  /// </summary>
  [Code(Developers.Peter)]
  public sealed class Endian {
    public static bool IsBig { get { return !BitConverter.IsLittleEndian; } }

    public static bool IsLittle { get { return BitConverter.IsLittleEndian; } }

    private Endian() {
    }

    public static ushort Reverse(ushort value) {
      uint num = (uint)value;
      // 0x1234 becomes 0x3412: the low byte moves up 8 bits and the high byte moves down.
      return (ushort)((num & 0xFF) << 8 | (num >> 8) & 0xFF);
    }

    public static uint Reverse(uint value) {
      // Each byte is masked and moved to its mirrored position, e.g. 0x11223344 becomes
      // 0x44332211.
      value = (value & 0x000000FF) << 24 | (value & 0x0000FF00) << 8 | (value & 0x00FF0000) >> 8 | (value & 0xFF000000) >> 24;
      return value;
    }

    public static ulong Reverse(ulong value) {
      value = (value & 0x00000000000000FF) << 56 | (value & 0x000000000000FF00) << 40 | (value & 0x0000000000FF0000) << 24 | (value & 0x00000000FF000000) << 08
          | (value & 0x000000FF00000000) >> 08 | (value & 0x0000FF0000000000) >> 24 | (value & 0x00FF000000000000) >> 40 | (value & 0xFF00000000000000) >> 56;
      return value;
    }

    public static short Reverse(short value) {
      int num = (int)value;
      // Widening sign-extends, and & 0xFF keeps only the old high byte; in the default unchecked
      // context, 0x1280 becomes 0x8012 as a negative short.
      return (short)((num & 0xFF) << 8 | (num >> 8) & 0xFF);
    }
  }
}
