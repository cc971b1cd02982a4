/*
 * Reports that scans are managed through external storage, with a settable folder path that starts
 * as null.
 */
using Brimeto.Ssi.Interfaces.Scanner;

namespace CameraDriver
{
    internal class ScanManagement : IScanManagement, IManagementExternalStorage
    {
        public ScanManageType ScanManageType
        {
            get
            {
                return ScanManageType.ExternalStorage;
            }
        }

        public string ScanFileFolder { get; set; }
    }
}
