/*
 * Describes files on the instrument: a plain file, a project folder, a scan file and a panorama
 * file. Each subclass hides Type with new and lists IFileInfo again, which re-implements the
 * interface. Calls made through the interfaces therefore report the subclass's FileType, while a
 * reference typed as XSeriesFileInfo still reports FileType.File. Image and thumbnail content is
 * fetched only when asked for, through delegates the creator assigns.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Vision;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class XSeriesFileInfo : IFileInfo
    {
        public FileType Type { get; } = FileType.File;
        public string Path { get; set; }
        public string Name { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// A uint, so sizes up to 4294967295 bytes fit.
        /// </summary>
        public uint Size { get; set; }
        public int Id { get; set; }
    }

    internal class XSeriesProjectInfo : XSeriesFileInfo, IFolderInfo, IFileInfo
    {
        public new FileType Type { get; } = FileType.ProjectFolder;
        public Guid ProjectUuid { get; set; }
        public int NextProjectScanID { get; set; }

        /// <summary>
        /// Must be assigned before ProjectImage is called; invoking a null delegate throws
        /// NullReferenceException.
        /// </summary>
        internal Func<System.IO.Stream> ProjectImageFunction;
        public System.IO.Stream ProjectImage()
        {
            return ProjectImageFunction();
        }
        public IEnumerable<string> FilesInside { get; set; }
    }

    internal partial class XSeriesScanFileInfo : XSeriesFileInfo, IScanFileInfo, IFileInfo
    {
        /// <summary>
        /// Redeclared as in the other subclasses, so callers using IScanFileInfo or IFileInfo see
        /// ScanFile.
        /// </summary>
        public new FileType Type { get; } = FileType.ScanFile;
        public int ScanId { get; set; }
        public IScanParameter ScanParameter { get; set; }

        /// <summary>
        /// Must be assigned before PreviewImage is called, or the call throws.
        /// </summary>
        internal Func<System.IO.Stream> PreviewImageFunction;
        public System.IO.Stream PreviewImage()
        {
            return PreviewImageFunction();
        }
    }

    internal class XSeriesPanoramaFileInfo : XSeriesFileInfo, IPanoramaFileInfo, IFileInfo
    {
        public new FileType Type { get; } = FileType.PanoramaFile;
        public int PanoramaId { get; set; }
        public int NumberOfCaptures { get; set; }

        internal Func<int, System.IO.Stream> ThumbnailFunction;
        public System.IO.Stream Thumbnail(int id)
        {
            // Valid ids run from 0 to NumberOfCaptures - 1. With 4 captures, ids 0 to 3 pass and 4
            // throws; with 0 captures, every id throws before the delegate is reached.
            if (id < 0 || id >= NumberOfCaptures)
                throw new ArgumentOutOfRangeException();
            return ThumbnailFunction(id);
        }

        public IEnumerable<Interfaces.Vision.CaptureParameter.ICaptureParameter> PanoramaParameter { get; set; }
    }
}
