/*
 * Disposable mapped region that hands out views by offset and size; GetSizeOf gives a struct's
 * size for sizing those views.
 */
using System;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Files
{
    [Code(Developers.Peter)]
    public interface IMemoryMappedFile : IDisposable
    {
        IMemoryMappedViewAccessor CreateViewAccessor(long offset, long size);

        long GetSizeOf<T>() where T : struct;
    }
}
