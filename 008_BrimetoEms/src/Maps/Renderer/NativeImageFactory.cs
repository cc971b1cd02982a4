using System.Composition;
using System.IO;
using Android.Graphics;
using Brimeto.Ems.Maps.Renderer.Elements;

namespace Brimeto.Ems.Maps.Renderer
{
    /// <summary>
    /// The platform's bitmaps for the map: images decoded from files and streams (tiles, symbols).
    /// </summary>
    [Export(typeof(INativeImageFactory))]
    class NativeImageFactory : INativeImageFactory
    {
        /// <summary>Null when the file is missing or cannot be decoded.</summary>
        public INativeImage CreateImageFromFile(string path)
        {
            return NativeImage.From(BitmapFactory.DecodeFile(path));
        }

        public INativeImage CreateImageFromStream(Stream stream)
        {
            return NativeImage.From(BitmapFactory.DecodeStream(stream));
        }
    }

    /// <summary>
    /// An Android bitmap as a map image; disposing recycles it.
    /// </summary>
    class NativeImage : INativeImage
    {
        public NativeImage(Bitmap bitmap) { Bitmap = bitmap; }

        public static NativeImage From(Bitmap bitmap)
        {
            return bitmap == null ? null : new NativeImage(bitmap);
        }

        public Bitmap Bitmap { get; private set; }
        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }

        public void Dispose()
        {
            Bitmap.Recycle();
        }
    }
}
