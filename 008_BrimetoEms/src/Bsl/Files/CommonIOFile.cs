using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems.Bsi.Files;
using System.Threading;
using Brimeto.Ems.Cross;
using System.Composition;
using System.Threading.Tasks;

namespace Brimeto.Ems.Bsl.Files
{
    /// <summary>
    /// Responsible for getting paths in a standard file system.
    /// Only general functions
    /// </summary>
		
    [Shared]
    [CodeAttribute(Developers.Valsavel)]
    [Export(typeof(ICommonIOFile))]
    class CommonIOFile : ICommonIOFile
    {
        /// <summary>
        /// Gets total length of all files in a path
        /// </summary>
        public static long GetFileLengths(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return 0;
            }
            string[] files = Directory.GetFiles(directory);
            // Directory was already checked to exist, so this branch is normally taken; an empty
            // folder still returns 0.
            if (directory.Length > 0)
            {
                long total = 0;
                // Files are measured in parallel, so the shared total is only changed through
                // Interlocked.Add.
                Parallel.ForEach(files,
                    new Action<string>(
                        (fileName) =>
                        {
                            // Opening each file throws if it cannot be read or is deleted after
                            // listing, and that aborts the whole sum.
                            using (Stream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                            {
                                long add_length = fs.Length;
                                Interlocked.Add(ref total, add_length);
                            }
                        }
                        ));
                return total;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Create a directory
        /// </summary>
        /// <param name="path">Directory path</param>
        public void DirCreate(string path)
        {
            System.IO.Directory.CreateDirectory(path);
        }

        public void DirMove(string sourceDirName, string destDirName)
        {
            Directory.Move(sourceDirName, destDirName);
        }

        /// <summary>
        /// Delete directory
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <param name="recursive">All sub folders</param>
        public void DirDelete(string path, bool recursive = true)
        {
            Directory.Delete(path, recursive);
        }
        /// <summary>
        /// Checks if directory exist
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <returns>Dir exist = true</returns>
        public bool DirExists(string path)
        {
            return Directory.Exists(path);
        }
        /// <summary>
        /// Gets last write time of a directory
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <returns>Last write time</returns>
        public DateTimeOffset DirLastWriteTime(string path)
        {
            // The local last-write time becomes an offset in the local time zone.
            var dt = Directory.GetLastWriteTime(path);
            return new DateTimeOffset(dt);
        }
        /// <summary>
        /// Get a list of sub directories in one directory
        /// </summary>
        /// <param name="path">Path of directory</param>
        /// <returns>Collection of directory strings</returns>
        public IEnumerable<string> DirSubDirectories(string path)
        {
            // Enumeration is lazy, so a missing directory or an access error surfaces when the
            // result is iterated.
            return Directory.EnumerateDirectories(path);
        }
        /// <summary>
        /// Get a list of files in the directory path
        /// </summary>
        /// <param name="path">Path of directory</param>
        /// <returns>Collection of file paths</returns>
        public IEnumerable<string> DirSubFiles(string path)
        {
            return Directory.EnumerateFiles(path);
        }

		/// <summary>
		/// Get a list of files in the directory path
		/// </summary>
		/// <param name="path">Path of directory</param>
		/// <returns>Collection of file paths</returns>
		public IEnumerable<string> DirSubFiles(string path, string searchPattern)
		{
			return Directory.EnumerateFiles(path, searchPattern);
		}
		
		/// <summary>
		/// Opens stream for a file
		/// </summary>
		/// <param name="path">File path</param>
		/// <param name="mode">FILE open mode see <see cref="System.IO.FileMode"/></param>
		/// <param name="access"><see cref="FileAccess"/></param>
		/// <param name="share"><see cref="FileShare"/></param>
		/// <exception cref="FileNotFoundException"> if file doesn't exist</exception>
		/// <exception cref="IOException"> if error with file <see cref="FileStream"/></exception>
		/// <returns>Opened stream</returns>
		public Stream FileOpen(string path, FileMode mode, FileAccess access, FileShare share = FileShare.None)
        {
            return File.Open(path, mode, access, share);
        }

        /// <summary>
        /// Reads all bytes of a file
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>File content</returns>
        public byte[] FileReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }


        /// <summary>
        /// Reads all text of a file
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>Returns all text</returns>
        public string FileReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Moves a file to a new file destination
        /// </summary>
        /// <param name="sourceFileName">Source path and file name</param>
        /// <param name="destFileName">Destination path and file name</param>
        public void FileMove(string sourceFileName, string destFileName)
        {
            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="path">Path of the file to delete</param>
        public void FileDelete(string path)
        {
            File.Delete(path);
        }
        /// <summary>
        /// Checks if a file exists
        /// </summary>
        /// <param name="path">Path of the file</param>
        /// 
		public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Gets last writing time of a file
        /// </summary>
        /// <param name="path">Path of the file</param>
        public DateTimeOffset FileLastWriteTime(string path)
        {
            var dt = File.GetLastWriteTime(path);
            return new DateTimeOffset(dt);
        }

    }
}
