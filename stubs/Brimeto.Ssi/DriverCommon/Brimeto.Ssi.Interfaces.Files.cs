// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Files (the file feature;
// the file types are in Interfaces/Utilities.cs): folders, panoramas, permissions and progress.
// Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.IO;

namespace Brimeto.Ssi.Interfaces.Files
{
    [Flags]
    public enum FileSystemPermission
    {
        None = 0,
        Read = 1,
        Write = 2
    }

    public interface IFolderInfo : IFileInfo
    {
    }

    public interface IPanoramaFileInfo : IFileInfo
    {
        Stream Thumbnail(int id);
    }

    /// <summary>How far a transfer or listing has come, in percent, and for which file.</summary>
    public class FileProgressEventArgs : EventArgs
    {
        public FileProgressEventArgs(int progress, IFileInfo fileInfo)
        {
            Progress = progress;
            FileInfo = fileInfo;
        }

        public int Progress { get; private set; }

        public IFileInfo FileInfo { get; private set; }
    }

    /// <summary>The files kept on the instrument, browsed folder by folder.</summary>
    public interface ISsiInstrumentFiles : ISsiInterface
    {
        event EventHandler<FileProgressEventArgs> FileDownloadProgress;

        event EventHandler<FileProgressEventArgs> ReadFileListProgress;

        IEnumerable<IFileInfo> ReadFileList();

        void DownloadFile(IFileInfo srcFileInfo, string destFolderPath);

        void CancelDownload(IFileInfo srcFileInfo);

        void UploadFile(string srcFile, IFileInfo destFileInfo);

        void CancelUpload();

        void CopyFile(IFileInfo srcFileInfo, IFileInfo destFileInfo);

        void CancelCopy();

        void Rename(IFileInfo srcFileInfo, string newName);

        void DeleteFile(IFileInfo srcFileInfo);

        void DeleteAllFiles();

        void CancelDeleteAllFiles();

        void StepInto(IFolderInfo folderInfo);

        void StepBack();

        IFolderInfo CurrentFolder();
    }
}
