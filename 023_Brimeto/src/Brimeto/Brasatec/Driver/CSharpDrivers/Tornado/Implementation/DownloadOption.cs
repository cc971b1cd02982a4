/*
 * Stores two scanner download settings, an auto-download flag and a target folder path, through
 * plain properties that accept any value without checks.
 */
namespace Brimeto.Ssi.Driver.CSharpDrivers.Tornado.Implementation
{
    public class DownloadOption : Interfaces.Scanner.IDownloadOption
    {
        private bool autoDownloadFile;

        public DownloadOption()
        {
        }

        public bool AutoDownloadFile
        {
            get => autoDownloadFile;
            set => autoDownloadFile = value;
        }

        public string DownloadFileFolder
        {
            get => downloadFileFolder;
            set => downloadFileFolder = value;
        }

        /// <summary>
        /// Stays null until assigned, since no default folder is set here.
        /// </summary>
        private string downloadFileFolder;
    }
}
