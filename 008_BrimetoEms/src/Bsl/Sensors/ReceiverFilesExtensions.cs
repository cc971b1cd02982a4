/*
 * Turns the receiver's file import, delete and cancel calls into return codes, so that any
 * exception becomes RXSENSOR_CMD_FAILED. Import and delete both go through Run. Run first finds
 * the named entry among the files ListReceiverFiles returns for PendingFiles, and acts on it only
 * if it is there.
 */
using System;
using System.Linq;

using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// The receiver's file calls by file name, with the result as a return code: the file not on
    /// the receiver gives NotFoundFile, a call the receiver fails RXSENSOR_CMD_FAILED.
    /// </summary>
    internal static class ReceiverFilesExtensions
    {
        public static ReturnCode ImportFile(this ISsiReceiverFiles receiverFiles, string fileName, string destinationPath)
        {
            // The lambda captures destinationPath, so Run only has to pass in the ReceiverFile it
            // found.
            return Run(receiverFiles, fileName, file => receiverFiles.ImportReceiverFile(file, destinationPath));
        }

        public static ReturnCode DeleteFile(this ISsiReceiverFiles receiverFiles, string fileName)
        {
            return Run(receiverFiles, fileName, receiverFiles.DeleteReceiverFile);
        }

        public static ReturnCode CancelCurrentTransfers(this ISsiReceiverFiles receiverFiles)
        {
            try
            {
                // Cancel does no lookup, so it succeeds whenever CancelImports returns without
                // throwing.
                receiverFiles.CancelImports();
                return ReturnCode.Success;
            }
            catch (Exception)
            {
                return ReturnCode.RXSENSOR_CMD_FAILED;
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive FileName and acts on the first match, ignoring any
        /// duplicates after it. An exception during the lookup is also reported as
        /// RXSENSOR_CMD_FAILED.
        /// </summary>
        private static ReturnCode Run(ISsiReceiverFiles receiverFiles, string fileName, Action<ReceiverFile> call)
        {
            try
            {
                var file = receiverFiles.ListReceiverFiles(receiverFiles.PendingFiles).FirstOrDefault(f => f.FileName == fileName);
                if (file == null)
                {
                    return ReturnCode.NotFoundFile;
                }
                call(file);
                return ReturnCode.Success;
            }
            catch (Exception)
            {
                return ReturnCode.RXSENSOR_CMD_FAILED;
            }
        }
    }
}
