namespace Brimeto.Ssi.Interfaces.Scanner {
    /// <summary>
    /// IDownloadOption
    /// </summary>
    public interface IDownloadOption {
        /// <summary>
        /// Auto Download File
        /// </summary>
        bool AutoDownloadFile { get; set; }
        /// <summary>
        /// Download folder for saving  the scanner file
        /// </summary>
        string DownloadFileFolder { get; set; }

    }
}
