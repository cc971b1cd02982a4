/*
 * Exposes an isolated storage store scoped by user, domain and assembly behind async-shaped
 * methods for directory and file checks, creation, opening and timestamps. Each method does its
 * work synchronously and returns an already completed task, so errors are thrown at the call
 * rather than stored in the task.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Files;
using System.Composition;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Files
{
    [CodeAttribute(Developers.Valsavel)]
    [Export(typeof(IIsolatedStorageFile))]
    [Shared]
    class IsolatedStoreageFilePlat : IIsolatedStorageFile
    {
        readonly IsolatedStorageFile isolatedStorageFile;

        /// <summary>
        /// The composition container uses this constructor; the other one lets a caller supply its
        /// own store.
        /// </summary>
        [ImportingConstructor]
        public IsolatedStoreageFilePlat()
            : this(IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null))
        {
        }

        public IsolatedStoreageFilePlat(IsolatedStorageFile isolatedStorageFile)
        {
            this.isolatedStorageFile = isolatedStorageFile;
        }

        public Task<bool> DirExistsAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.DirectoryExists(path));
        }

        public Task DirCreateAsync(string path)
        {
            isolatedStorageFile.CreateDirectory(path);
			// Returns a completed Task<bool> typed as plain Task; the true value carries no
			// meaning.
			return Task.FromResult<bool>(true);
        }

        public Task<Stream> FileOpenAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(isolatedStorageFile.OpenFile(path, mode, access));
        }

        public Task<Stream> FileOpenAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(isolatedStorageFile.OpenFile(path, mode, access, share));
        }

        public Task<bool> FileExistsAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.FileExists(path));
        }

        public Task<System.DateTimeOffset> LastWriteTimeAsync(string path)
        {
            return Task.FromResult(isolatedStorageFile.GetLastWriteTime(path));
        }

        public void Dispose()
        {
            // The store is closed before it is disposed; the null check covers a store passed in
            // as null.
            if (isolatedStorageFile != null)
            {
                isolatedStorageFile.Close();
                isolatedStorageFile.Dispose();
            }
        }
    }
}
