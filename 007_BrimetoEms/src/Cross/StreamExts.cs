namespace Brimeto.Ems.Cross {
  using System.IO;

  /// <summary>
  /// Stream Extensions
  /// </summary>
  [Code(Developers.Peter)]
  public static class StreamExts {
    /// <summary>
    /// Convert a <see cref="Stream"/> to a <see langword="byte"/> array.
    /// </summary>
    /// <param name="stream">Input Stream to convert to <see langword="byte"/> array.</param>
    /// <returns>A <see langword="byte"/> array.</returns>
    public static byte[] ToBytes(this Stream stream) {
      // MemoryStream.ToArray returns the whole contents, whatever the current Position.
      if (stream is MemoryStream) return ((MemoryStream)stream).ToArray();

      using (MemoryStream memory = new MemoryStream()) {
        // Other streams are copied from the current Position to the end, which leaves them read to
        // the end.
        stream.CopyTo(memory);
        return memory.ToArray();
      }
    }
  }
}
