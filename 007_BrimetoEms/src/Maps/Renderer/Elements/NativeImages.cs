using System;
using System.IO;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Elements
{
    /// <summary>
    /// A bitmap of the platform.
    /// </summary>
    [Code(Developers.Peter)]
    public interface INativeImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
    }

    /// <summary>
    /// Makes platform bitmaps; the platform assembly exports it.
    /// </summary>
    [Code(Developers.Peter)]
    public interface INativeImageFactory
    {
        INativeImage CreateImageFromFile(string path);
        INativeImage CreateImageFromStream(Stream stream);
    }
}
