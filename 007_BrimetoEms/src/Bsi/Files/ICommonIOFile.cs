/*
 * Synchronous file-system contract split into Dir and File operations on path strings, with
 * last-write times given as DateTimeOffset so they carry a UTC offset.
 */
using System;
using System.IO;
using Brimeto.Ems.Cross;
using System.Collections.Generic;
namespace Brimeto.Ems.Bsi.Files
{
    [Code(Developers.Peter)]
    public interface ICommonIOFile
    {
        void DirCreate(string path);
        void DirMove(string sourceDirName, string destDirName);
        /// <summary>
        /// recursive defaults to true, so passing only a path also asks for the directory's
        /// contents to be removed.
        /// </summary>
        void DirDelete(string path, bool recursive = true);
        bool DirExists(string path);
        DateTimeOffset DirLastWriteTime(string path);
        IEnumerable<string> DirSubDirectories(string path);
        IEnumerable<string> DirSubFiles(string path);
        IEnumerable<string> DirSubFiles(string path, string searchPattern);
        /// <summary>
        /// The returned Stream is disposable and should be disposed by the caller; share defaults
        /// to FileShare.None, which declines sharing the file with other openers.
        /// </summary>
        Stream FileOpen(string path, FileMode mode, FileAccess access, FileShare share = FileShare.None);
        byte[] FileReadAllBytes(string path);
        string FileReadAllText(string path);
        void FileMove(string sourceFileName, string destFileName);
        void FileDelete(string path);
        bool FileExists(string path);
        DateTimeOffset FileLastWriteTime(string path);
    }
}
