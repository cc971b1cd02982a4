/*
 * Exposes the instrument's storage as a file system. Permissions are derived fresh from the
 * instrument on every check, and downloads are tracked in a list so they can be cancelled per
 * file. Deleting or renaming projects and scan files works by looking up the instrument-side
 * numeric id that matches the file's name or path. The browsing position is a single remembered
 * folder that ReadFileList passes to the sensor, and uploading and copying end by throwing
 * UnauthorizedAccessException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiInstrumentFiles : SsiInstrumentFilesBase
    {
        private readonly XSeriesSensorImpl _sensor;
        /// <summary>
        /// Pairs each running download with its token source. CancelDownload finds entries by
        /// reference, so it must receive the same IFileInfo instance that DownloadFile got.
        /// </summary>
        private readonly List<Tuple<IFileInfo, CancellationTokenSource>> _cancellationTokenSourceDownloadList = new List<Tuple<IFileInfo, CancellationTokenSource>>();
        private CancellationTokenSource _cancellationTokenSourceDelete;
        /// <summary>
        /// Null until StepInto is called, and null again after StepBack, which returns to that
        /// state rather than to a parent folder.
        /// </summary>
        private IFolderInfo _currentFolder;

        public SsiInstrumentFiles(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        /// <summary>
        /// Queries the instrument four times on every read, so each permission check in this class
        /// is a round trip. Permission stays at its default unless storage is present, then becomes
        /// Read, and becomes Read plus Write only when the storage is also writable.
        /// </summary>
        public override FileSystemInformation FileSystemInformation
        {
            get
            {
                var fileSystemInformation = new FileSystemInformation
                {
                    AvailableFreeSpace = _sensor.Instrument.SdCardFreeSpace(),
                    TotalSize = _sensor.Instrument.TotalSize()
                };

                var isStoragePresent = _sensor.Instrument.StorageIsPresent();
                var isWritable = _sensor.Instrument.StorageIsWritable();

                if (isStoragePresent)
                    fileSystemInformation.Permission = FileSystemPermission.Read;

                if (isStoragePresent && isWritable)
                {
                    fileSystemInformation.Permission = FileSystemPermission.Read | FileSystemPermission.Write;
                }


                return fileSystemInformation;
            }
        }

        /// <summary>
        /// Driver needs to check for permissions and throw respective exceptions.
        /// </summary>
        /// <param name="srcFileInfo">Source file to download.</param>
        /// <param name="destFolderPath">Destination folder path</param>
        public override void DownloadFile(IFileInfo srcFileInfo, string destFolderPath)
        {
            // Arguments are checked before any instrument access; an empty destination folder is
            // rejected just like a null one.
            if (srcFileInfo == null)
            {
                throw new ArgumentNullException(nameof(srcFileInfo));
            }

            if (string.IsNullOrEmpty(destFolderPath))
            {
                throw new ArgumentException(nameof(destFolderPath));
            }

            // The connection is checked before the permission read below, which queries the
            // instrument afresh through FileSystemInformation.
            _sensor.CheckConnection();

            // only do this for the android driver (baked in security) (not windows)
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Read))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            var cancellationTokenSource = new CancellationTokenSource();
            var tuple = new Tuple<IFileInfo, CancellationTokenSource>(srcFileInfo, cancellationTokenSource);

            try
            {
                // Registered before the transfer starts so CancelDownload can reach it while the
                // download runs. The finally block removes it again, and removing an entry that
                // CancelDownload already took out is harmless because List.Remove just returns
                // false.
                _cancellationTokenSourceDownloadList.Add(tuple);

                // Projects go through the sensor, which receives the token and the progress
                // callback directly.
                if (srcFileInfo.Type == FileType.Project)
                {
                    _sensor.DownloadProject(destFolderPath, srcFileInfo, cancellationTokenSource.Token,
                        OnFileDownloadProgress);
                }
                else
                {
                    // Non-project files are written to the destination folder joined with a
                    // forward slash, so "out" and "a.tzf" give "out/a.tzf". Progress is reported
                    // per file through OnFileDownloadProgress.
                    _sensor.Instrument.DownloadFile(destFolderPath + "/" + srcFileInfo.Name, srcFileInfo.Path,
                        srcFileInfo.Name, cancellationTokenSource.Token,
                        progress => OnFileDownloadProgress(progress, srcFileInfo));
                }
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex);
            }
            finally
            {
                _cancellationTokenSourceDownloadList.Remove(tuple);
            }
        }

        public override void CancelDownload(IFileInfo srcFileInfo)
        {
            Tuple<IFileInfo, CancellationTokenSource> item = null;
            foreach (Tuple<IFileInfo, CancellationTokenSource> tup in _cancellationTokenSourceDownloadList)
            {
                if (tup.Item1 == srcFileInfo)
                {
                    item = tup;
                    break;
                }
            }

            // A file with no running download is ignored. Cancelling only signals the token, and
            // the download's own finally block still runs.
            if (item != null)
            {
                item.Item2.Cancel(throwOnFirstException: false);
                _cancellationTokenSourceDownloadList.Remove(item);
            }
        }

        public override IEnumerable<IFileInfo> ReadFileList()
        {
            _sensor.CheckConnection();
            _sensor.CheckSDCard(true);

            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Read))
            {
                throw new UnauthorizedAccessException();
            }

            try
            {
                // Lists the contents of the folder chosen with StepInto, or passes null when none
                // is set.
                return _sensor.ReadFileListInternal(_currentFolder, OnReadFileListProgress);
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to read file list.");
            }

            // Reached only if LogAndThrowException returns without throwing.
            return null;
        }

        public override void DeleteAllFiles()
        {
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Write))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            try
            {
                _cancellationTokenSourceDelete = new CancellationTokenSource();

                _sensor.Instrument.EraseSdCardStorage();
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to delete files.");
            }
        }

        public override void CancelDeleteAllFiles()
        {
            // Does nothing before the first DeleteAllFiles call, when no token source exists yet.
            _cancellationTokenSourceDelete?.Cancel(throwOnFirstException: false);
        }

        public override void UploadFile(string srcFile, IFileInfo destFileInfo)
        {
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Write))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            // Thrown whether or not the storage is writable, so an upload never completes.
            throw new UnauthorizedAccessException();
        }

        public override void CancelUpload()
        {
            throw new UnauthorizedAccessException();
        }

        public override void CopyFile(IFileInfo srcFileInfo, IFileInfo destFileInfo)
        {
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Write))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            throw new UnauthorizedAccessException();
        }

        public override void CancelCopy()
        {
            throw new UnauthorizedAccessException();
        }

        public override void Rename(IFileInfo srcFileInfo, string newName)
        {
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Write))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            // Checked after the permission check, so read-only storage is reported before missing
            // firmware support.
            if (!_sensor.Instrument.Capabilities.IsRenameSupported)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(),
                    new OperationNotSupportedException("Rename is not supported by this Firmware."));

            }

            try
            {
                // Only projects backed by XSeriesProjectInfo carry the id the instrument needs.
                // Any other file reaches the exception below, which the catch passes on with the
                // rename failure message.
                if (srcFileInfo.Type == FileType.Project && srcFileInfo is XSeriesProjectInfo projectInfo)
                {
                    _sensor.Instrument.RenameProject( newName, projectInfo.Id);
                }
                else
                {
                    throw new OperationNotSupportedException("Renaming files is not supported.");
                }
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to rename file.");
            }
        }

        public override void StepInto(IFolderInfo folderInfo)
        {
            _currentFolder = folderInfo;
        }

        public override void StepBack()
        {
            _currentFolder = null;
        }

        public override IFolderInfo CurrentFolder()
        {
            return _currentFolder;
        }

        public override void DeleteFile(IFileInfo srcFileInfo)
        {
            if (!FileSystemInformation.Permission.HasFlag(FileSystemPermission.Write))
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new UnauthorizedAccessException());
            }

            if (!_sensor.Instrument.Capabilities.IsDeleteSupported)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(),
                    new OperationNotSupportedException("Delete is not supported by this Firmware."));

            }

            try
            {
                switch (srcFileInfo.Type)
                {
                    case FileType.Project:
                        // A project that is not an IFolderInfo, or a scan that is not an
                        // IScanFileInfo below, falls through to break and nothing is deleted.
                        if (srcFileInfo is IFolderInfo folderInfo)
                        {
                            var id = CheckAndFindCorrespondingId(folderInfo);
                            _sensor.Instrument.DeleteProject(id);
                        }

                        break;
                    case FileType.Scan:
                    {
                        if (srcFileInfo is IScanFileInfo scanFileInfo)
                        {
                            // need to find in project file. match path/name with search tzf

                            var id = CheckAndFindCorrespondingId(scanFileInfo);

                            _sensor.Instrument.DeleteScanFile( id);
                        }

                        break;
                    }
                    case FileType.Panorama:
                        throw new OperationNotSupportedException(
                            "Deleting panorama files is not supported, try to delete the scan file instead.");
                    default:
                        throw new OperationNotSupportedException(
                            "Deleting files is not supported, try to delete the scan file instead.");
                }
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to delete file.");
            }
        }

        /// <summary>
        /// Looks up the instrument's numeric id for a project or scan file, using -1 as the
        /// not-found marker and throwing ArgumentOutOfRangeException when nothing matches. A value
        /// implementing both interfaces is treated as a folder because that case comes first.
        /// </summary>
        private int CheckAndFindCorrespondingId(IFileInfo fileInfo)
        {
            int id = -1;
            switch (fileInfo)
            {
                case IFolderInfo folderInfo:
                {
                    // find project id
                    var projectList = _sensor.Instrument.ReadProjectList();
                    foreach (var pl in projectList)
                    {
                        // Exact, case-sensitive name match; if several projects share a name, the
                        // first one wins.
                        if (string.Equals(pl.ProjectName, folderInfo.Name,
                            StringComparison.Ordinal))
                        {
                            id = pl.Id;
                            break;
                        }
                    }

                    break;
                }
                case IScanFileInfo scanFileInfo:
                {
                    // Lists the files of the project folder named by the scan's Path.
                    var scanFileList = _sensor.Instrument.ReadProjectFileList(scanFileInfo.Path);
                    foreach (var f in scanFileList)
                    {
                        // Tzf.File must equal the folder path and name joined by a slash, so Path
                        // "P1" and Name "s.tzf" must match "P1/s.tzf" exactly.
                        if (string.Equals(f.Tzf.File, scanFileInfo.Path + "/" + scanFileInfo.Name,
                            StringComparison.Ordinal))
                        {
                            id = f.Id;
                            break;
                        }
                    }

                    break;
                }
            }

            // Also reached when fileInfo is neither a folder nor a scan file, because id keeps its
            // initial -1.
            if (id == -1)
                throw new ArgumentOutOfRangeException(nameof(fileInfo));

            return id;
        }
    }
}
