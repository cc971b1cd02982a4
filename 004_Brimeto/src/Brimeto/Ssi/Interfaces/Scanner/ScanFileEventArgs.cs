using System;
using Brimeto.Ssi.Interfaces.Files;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Event arguments used for <see cref="ISsiScanner.ScanFile"/>.
    /// </summary>
    public class ScanFileEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of <see cref="ScanFileEventArgs"/> without any <see cref="ScanFileInfo"/>.
        /// </summary>
        public ScanFileEventArgs() {}

        /// <summary>
        /// Creates an instance of <see cref="ScanFileEventArgs"/> with the <paramref name="scanFileInfo"/>.
        /// </summary>
        /// <param name="scanFileInfo">Information about the scan file</param>
        public ScanFileEventArgs(IFileInfo scanFileInfo)
        {
            // The value is stored as given with no null check, so a null here leaves ScanFileInfo
            // null just as the parameterless constructor does.
            ScanFileInfo = scanFileInfo;
        }

        /// <summary>
        /// Information about the scan file.
        /// </summary>
        public IFileInfo ScanFileInfo { get; private set; }
    }
}
