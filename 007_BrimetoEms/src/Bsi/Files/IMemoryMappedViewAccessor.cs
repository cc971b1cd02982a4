/*
 * Disposable view over a mapped region, read and written at byte positions as single structs or
 * struct arrays; CanRead, CanWrite and Capacity tell what the view allows.
 */
using System;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Files
{
    [Code(Developers.Peter)]
    public interface IMemoryMappedViewAccessor : IDisposable
    {
        bool CanRead { get; }
        bool CanWrite { get; }
        long Capacity { get; }
        void Read<T>(long position, out T structure) where T : struct;
        int ReadArray<T>(long position, T[] array, int offset, int count) where T : struct;
        void Write<T>(long position, ref T structure) where T : struct;
        void WriteArray<T>(long position, T[] array, int offset, int count) where T : struct;
    }
}
