using System.IO;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.Vision.Bridge.Features.Vision
{
    /// <summary>
    /// The rest of SsiVision: a decoded 32bpp frame as a bitmap stream. FrameHeader is the bitmap's
    /// file header (kind "BM", file length, two reserved words, offset of the pixels) and
    /// ImageHeader its 40-byte info header (header size, width, height, planes, bits per pixel,
    /// compression, image size, resolutions and colour counts).
    /// </summary>
    public partial class SsiVision
    {
        private static Stream CreateBitmapStream(int width, int height, byte[] pixels)
        {
            int headersSize = Marshal.SizeOf<FrameHeader>() + Marshal.SizeOf<ImageHeader>();
            int imageSize = width * height * 4;
            var frameHeader = new FrameHeader { kind = 0x4D42, length = headersSize + imageSize, timestamp = headersSize };
            // A negative height keeps the decoder's rows top-down.
            var imageHeader = new ImageHeader { left = Marshal.SizeOf<ImageHeader>(), top = width, right = -height, bottom = 1, depth = 32, format = imageSize };

            var stream = new MemoryStream(headersSize + imageSize);
            Write(stream, frameHeader);
            Write(stream, imageHeader);
            stream.Write(pixels, 0, imageSize);
            stream.Position = 0;
            return stream;
        }

        private static void Write<T>(Stream stream, T header) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf<T>()];
            MemoryMarshal.Write(bytes, in header);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
