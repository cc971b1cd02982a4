/*
 * Asynchronous counterpart for a small subset of file operations: existence checks, directory
 * creation, opening streams and reading last-write times, each returned as a Task. The shorter
 * FileOpenAsync overload takes no FileShare.
 */
using System;
using System.IO;
using Brimeto.Ems.Cross;
using System.Threading.Tasks;
namespace Brimeto.Ems.Bsi.Files
{
    [Code(Developers.Peter)]
    public interface IIsolatedStorageFile
    {
        Task<bool> DirExistsAsync(string path);
        Task DirCreateAsync(string path);
        Task<Stream> FileOpenAsync(string path, FileMode mode, FileAccess access);
        Task<Stream> FileOpenAsync(string path, FileMode mode, FileAccess access, FileShare share);
        Task<bool> FileExistsAsync(string path);
        Task<DateTimeOffset> LastWriteTimeAsync(string path);
    }
}
