// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Files: the
// instrument-files feature base and the file-system summary it reports.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Files;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Files
{
    public class FileSystemInformation
    {
        public FileSystemPermission Permission { get; set; }

        public ulong AvailableFreeSpace { get; set; }

        public ulong TotalSize { get; set; }
    }

    public abstract class SsiInstrumentFilesBase : ISsiInstrumentFiles
    {
        public event EventHandler<FileProgressEventArgs> FileDownloadProgress;

        public event EventHandler<FileProgressEventArgs> ReadFileListProgress;

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.InstrumentFiles; }
        }

        public abstract FileSystemInformation FileSystemInformation { get; }

        public abstract IEnumerable<IFileInfo> ReadFileList();

        public abstract void DownloadFile(IFileInfo srcFileInfo, string destFolderPath);

        public abstract void CancelDownload(IFileInfo srcFileInfo);

        public abstract void UploadFile(string srcFile, IFileInfo destFileInfo);

        public abstract void CancelUpload();

        public abstract void CopyFile(IFileInfo srcFileInfo, IFileInfo destFileInfo);

        public abstract void CancelCopy();

        public abstract void Rename(IFileInfo srcFileInfo, string newName);

        public abstract void DeleteFile(IFileInfo srcFileInfo);

        public abstract void DeleteAllFiles();

        public abstract void CancelDeleteAllFiles();

        public abstract void StepInto(IFolderInfo folderInfo);

        public abstract void StepBack();

        public abstract IFolderInfo CurrentFolder();

        protected void OnFileDownloadProgress(int progress, IFileInfo fileInfo)
        {
            FileDownloadProgress?.Invoke(this, new FileProgressEventArgs(progress, fileInfo));
        }

        protected void OnReadFileListProgress(int progress, IFileInfo fileInfo)
        {
            ReadFileListProgress?.Invoke(this, new FileProgressEventArgs(progress, fileInfo));
        }
    }
}
