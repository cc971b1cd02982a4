/*
 * Holds the scan-management settings for the download-file mode: a validated instrument folder
 * name and the next scan id. The folder setter rejects values longer than 255 characters and
 * values containing any of : * ? < > | \ / ". It reports every offending character it finds.
 */
using System;
using System.Text.RegularExpressions;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class ManagementInternalStorage : IManagementInternalStorage
    {
        public ManagementInternalStorage()
        {
            InstrumentFileFolder = string.Empty;
            DownloadFile = new DownloadOption();
        }
        public ScanManageType ScanManageType { get { return ScanManageType.DownloadFile; } }
        public string InstrumentFileFolder
        {
            get { return _instrumentFileFolder; }
            set
            {
                // An empty string passes both checks, which is why the constructor can assign
                // string.Empty through this setter.
                if (value.Length > 255)
                {
                    throw new ArgumentException("This value should not longer than 255 characters.", nameof(InstrumentFileFolder));
                }
                var matches = Regex.Matches(value, "[:*?<>|\\\\/\"]");
                if (matches.Count > 0)
                {
                    // Builds one entry per match, in order and including repeats. For example, the
                    // input "a:b*c" gives ":, *, ".
                    string invalidChars= "";
                    for (int i = 0; i< matches.Count; i++)
                    {
                        var match = matches[i];
                        invalidChars = invalidChars + match.Value + ", ";
                    }
                    throw new InvalidCharacterException(invalidChars);
                }
                _instrumentFileFolder = value;
            }
        }

        public int NextScanId { get; set; }

        private string _instrumentFileFolder;

        private IDownloadOption DownloadFile { get; }
    }
}
